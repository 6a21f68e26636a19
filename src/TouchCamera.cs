using UnityEngine;
using System.Collections;

/// <summary>
/// Horizontal drag camera driven by one finger or the mouse. On release it glides to the closest
/// position MenuManager gives.
/// </summary>
public class TouchCamera : MonoBehaviour {
	
	public bool active = true;

	private static TouchCamera s_touchCamera = null;
	
	public static TouchCamera Instance
	{
		get
		{
			return s_touchCamera;
		}
	}
	
	//
	// Halt the camera
	//
	
	public float minPosition;
	public float maxSpeed = 2.0F;		// Maximum drag speed
	public float autoSpeed = 20.0F;		// Speed to target when releasing the mouse
	public float maxPosition = 100;
	private float maxMovement;
	private float dragPoint;

	private Vector3 cameraPosition;
	private float lastMovement = 0;
	private float lastSpeed = 0;

	/// <summary>
	/// -1 means not dragging. The mouse uses 0.
	/// </summary>
	private int fingerId = -1;		// ID of the finger being used for drag
	

	void Awake()
	{
		s_touchCamera = this;
	}
	
	
	void Update()
	{
		if (!active)
		{
			// Dejamos de arrastrar
			fingerId = -1;
			
			// Paramos cualquier movimiento
			StopAllCoroutines();
		}
		else
			if (fingerId < 0)
			{
				// No estamos arrastrando, mirar si hay toque
				foreach (Touch touch in Input.touches) {
					if (touch.phase == TouchPhase.Began) {
						// Empezamos a arrastrar
						fingerId = touch.fingerId;
						Press(touch.position);
						break;
					}
				}
				
				
				// Si no hay hilos, comprobar raton
				if (fingerId < 0 && Input.GetMouseButtonDown(0))
				{
					fingerId = 0;
					Press(Input.mousePosition);
					
					return;
				}
			}
			else
			{
				// Actualizar o soltar
				bool found = false;
				
				// comprobar hilos (dedos en movimiento)
				foreach (Touch touch in Input.touches)
					if (touch.fingerId == fingerId)
				{
					found = true;
					
					// Seguir arrastrando
					if(touch.phase == TouchPhase.Ended) 
					{
						Release();
					}
					else
					{
						Drag(touch.position);
					}
					
					break;
				}
				
				
				if (!found)
				{
					// The button-up frame still counts as a drag; Release happens on the next
					// frame.
					if (Input.GetMouseButton(0) || Input.GetMouseButtonUp(0))
					{
						Drag(Input.mousePosition);
					}
					else
					{
						Release();
					}
				}
			}
		
		
	}

	


	// Presionar y arrastrar
	void Press(Vector3 pressPosition)
	{
		// ScreenToWorldPoint needs a distance from the camera in z; only the resulting x is used.
		pressPosition.z = 10;
		this.dragPoint = Camera.main.ScreenToWorldPoint(pressPosition).x;
		StopAllCoroutines();
	}

	void Drag(Vector3 dragPosition)
	{
		dragPosition.z = 10;
		this.cameraPosition = transform.position;
		this.maxMovement = this.maxSpeed * Time.deltaTime;
		// dragPoint is fixed at press, so the camera moves until the grabbed world point is back
		// under the finger. Each step is capped at maxSpeed × deltaTime: 2 at 60 fps is about
		// 0.033.
		this.lastMovement = Mathf.Clamp(this.dragPoint - Camera.main.ScreenToWorldPoint(dragPosition).x, -this.maxMovement, this.maxMovement);
		this.lastSpeed = this.lastMovement / Time.deltaTime;
		// The camera never leaves [minPosition, maxPosition].
		this.cameraPosition.x = Mathf.Clamp(this.cameraPosition.x + this.lastMovement, this.minPosition, this.maxPosition);
		transform.position = this.cameraPosition;

	}


	// Soltar el dedo del mapa
	void Release()
	{
		// Dejamos de arrastrar
		this.fingerId = -1;
		
		// Movimiento automático
		if (active)
		{
			// Posición del objetivo
			float targetPosition = 0;
			
			// Posición del objetivo con el delta actual
			float targetSpeedPosition = (this.lastSpeed * 0.5f);
			
			// Calculate the closest point
            if (active)
			{
				// Calcular el punto mas cercano
				if (MenuManager.Instance.GetClosestPosition(transform.position.x + targetSpeedPosition, out targetPosition))
					StartCoroutine(GoToPosition(targetPosition));
			}
		}
	}
	
	public void GoToOtherPosition(float targetPosition)
	{
		// Dejamos de arrastrar
		this.fingerId = -1;
		
		// Movimiento automático
		if (active)
		{
			// Movimiento al objetivo dado, en lugar de uno anterior que siga en marcha
			this.lastSpeed = 0;
			// Stops any glide still running, so only one coroutine moves the camera.
			StopAllCoroutines();
			StartCoroutine(GoToPosition(targetPosition));
		}
	}

	IEnumerator GoToPosition(float targetPosition)
	{

		// Frame de espera para no mezclar la info del frame anterior
		yield return null;
		
		// Objetivo
		float speed = Mathf.Clamp(Mathf.Abs(this.lastSpeed), this.autoSpeed, this.maxSpeed);
        this.lastSpeed = 0;
        
		do
		{
			// Prepare for movement
			this.cameraPosition = transform.position;

			// Move
			this.cameraPosition.x = Mathf.MoveTowards(this.cameraPosition.x, targetPosition, speed * Time.deltaTime);
			transform.position = this.cameraPosition;

			// Wait
			yield return null;
		}
		while(Mathf.Abs(transform.position.x - targetPosition) > 0.01f);

		// End with a precise positioning
		this.cameraPosition = transform.position;
		// The loop stops within 0.01 of the target; this snaps the camera exactly onto it.
		this.cameraPosition.x = targetPosition;
		transform.position = this.cameraPosition;
		
	}

}
