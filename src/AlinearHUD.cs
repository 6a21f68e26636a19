using UnityEngine;

public class AlinearHUD : MonoBehaviour {

	public bool Izquierda = true;
	public float Distancia = 1;

	// Use this for initialization
	void Start () {

		// Dirección en la que se desplaza la plataforma
		float direccion = 1;
		if (Izquierda)
			direccion = -1;

		// Calculamos la mitad del ancho de la pantalla en mundo
		Camera cam = Camera.main;
		float aspect= cam.aspect;
		// Half the screen width in world units is aspect × orthographicSize. For example, aspect
		// 1.5 and size 5 give 7.5, so Distancia 1 on the left puts x at -6.5.
		float mitadAnchoPantalla = aspect * cam.orthographicSize;
		
		// Alinear hud al centro
		Vector3 posHud = this.transform.position;
		posHud.x =  (mitadAnchoPantalla - Distancia) * direccion;
		this.transform.position = posHud;


		// Como solo se ajusta en el principio...eliminamos el script							
		Invoke ("EliminarScript", 1);
	}



	public void EliminarScript()
	{
		Destroy (this);
	}


	

}
