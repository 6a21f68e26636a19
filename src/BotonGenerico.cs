using UnityEngine;


public abstract class BotonGenerico : MonoBehaviour {

	// Cosillas del primer script myButton
	public bool Immediate = true;
	private bool pressed;
	private float pressTime;
	private Vector3 pressPosition = Vector3.zero;

	
	
	// Función protegida que cada script hijo implementará
	protected abstract bool ProcesarPulsacion();
	

	// Mecanismo para los click geenéricos
	public bool ButtonDown(Vector3 screenPosition)
	{
		// Immediate buttons act on press. Others act only on release, and only if it counts as a
		// tap.
		if (Immediate)
			return ProcesarPulsacion();
		
		pressed = true;
		pressTime = Time.timeSinceLevelLoad;
		pressPosition = screenPosition;
		
		return false;
	}
	
	public bool ButtonUp(Vector3 screenPosition)
	{
		if (Immediate || !pressed)
		{
			pressed = false;
			return false;
		}
		
		pressed = false;
		
		// Pulsación
		float dt = Time.timeSinceLevelLoad - pressTime;
		float dist = Vector3.Distance(screenPosition, pressPosition);
		float speed = dist / dt;
		// A tap lasts under 1 s, moves less than an eighth of the screen width and goes slower
		// than one width per second. On 800 px that is under 100 px.
		if (dt < 1 && dist < Screen.width/8f && speed < Screen.width)
		{
			return ProcesarPulsacion();
		}
		
		pressed = false;
		return false;
	}


	void Start()
	{
		// Capa de los elementos de GUI
		gameObject.layer = 9;
	}




}
