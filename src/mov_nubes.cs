/*
 * Drifts left at 0.1 units per second, wrapping from below x -18 back to x 15.
 */
using UnityEngine;

public class mov_nubes : MonoBehaviour {
	private void Update () {
		transform.position += Vector3.left * 0.1f * Time.deltaTime;
		if(transform.position.x < -18.0f){
			transform.position = new Vector3(15.0f, transform.position.y, transform.position.z);
		}
	}
}
