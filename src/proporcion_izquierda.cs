/*
 * Moves the object by 2.4 units for each unit the screen aspect falls below 1.77. A 4:3 screen
 * (1.333) moves it about 1.05 right, and wider screens move it left.
 */
using UnityEngine;

public class proporcion_izquierda : MonoBehaviour {

	public float proportion;
	public float diferenciaiphone5;
	public float traslado;

	public float tamanohorizontal;
	public float tamanovertical;


	void Awake () {
		tamanohorizontal = Screen.width;
		tamanovertical = Screen.height;

		proportion = tamanohorizontal / tamanovertical;
		diferenciaiphone5 = 1.77f - proportion;
		traslado = diferenciaiphone5 * 2.4f; // Esto es en unidades de Unity.

		transform.position = new Vector3 (transform.position.x + traslado, transform.position.y, transform.position.z);//  La nueva posicion.
	}
}
