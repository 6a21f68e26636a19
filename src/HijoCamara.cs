using UnityEngine;

public class HijoCamara : MonoBehaviour {

	private Transform _transform;
	
	
	// Use this for initialization
	void Start () {

		_transform = Camera.main.transform;
		// Assigning the parent keeps the world position, so the object keeps its offset and
		// follows the camera.
		this.gameObject.transform.parent = _transform;
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
