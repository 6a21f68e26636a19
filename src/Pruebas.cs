using UnityEngine;
using UnityEngine.Rendering;

// Ejecucion en el editor
#if UNITY_EDITOR
using UnityEditor;
#endif

public class Pruebas : MonoBehaviour
{
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
