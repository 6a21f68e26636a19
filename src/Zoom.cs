using UnityEngine;

public class Zoom : MonoBehaviour {



	private bool _zooming;
	private float _progress;
	public float ZoomTime = 1;
	private Vector3 _posicionInicial;
	private float _sizeInicial;


	private Vector3 _posicionFinal;
	private float _sizeFinal;

	// Delegate & event para el final del zoom
	public delegate void ZoomEndAction();

	/// <summary>
	/// Called when zoom ends
	/// </summary>
	public static event ZoomEndAction ZoomEndEvent;

	private Parallax _parallax;

	// Use this for initialization
	void Start () {
		
		_parallax = GetComponent <Parallax>();
	}
	
	// Update is called once per frame
	void Update () {
		// Si estamos haciendo zoom
		if (_zooming)
		{
			// Progress runs from 0 to 1 over ZoomTime seconds. With ZoomTime 2 that is 0.5 per
			// second.
			_progress = Mathf.MoveTowards (_progress, 1, Time.deltaTime/ZoomTime);

			// Empezamos zoom
			Vector3 posicionAnterior = this.transform.position;
			
			transform.position = Vector3.Lerp (_posicionInicial, _posicionFinal, _progress);

			// Mover el Parallax
			_parallax.MoveLayers(transform.position - posicionAnterior);

			this.GetComponent <Camera>().orthographicSize = Mathf.Lerp(_sizeInicial, _sizeFinal, _progress);
			
			// MoveTowards lands exactly on 1, so the equality check is reached.
			if (_progress == 1)
			{
				_zooming = false;
				_progress = 0;
				
				// Se lanza evento
				ZoomEndEvent();
			}
		}
	}

	public void ZoomStart (Vector3 _destino, float _cameraSize)
	{
		_posicionInicial = this.transform.position;
		_sizeInicial = this.GetComponent<Camera>().orthographicSize;

		// Nos movemos con la misma Z de la cámara
		_posicionFinal = new Vector3(_destino.x, _destino.y, -10f);
	
		_sizeFinal = _cameraSize;
		
		// A zoomear...
		_zooming = true;
	}
	
	
}
