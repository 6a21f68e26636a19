using UnityEngine;

public class BotonCinematica : BotonGenerico {


	private bool mostrando;
	private SpriteRenderer _sr;
	private BoxCollider _collider;
	private float _tiempoMostrado;

	private Vector3 _colliderOffset;
	private Vector3 _colliderSize;



	void Awake()
	{
		_sr = this.GetComponent <SpriteRenderer>();
		_collider = this.GetComponent <BoxCollider>();
		_colliderOffset = _collider.center;
		_colliderSize = _collider.size;

	}
	

	/// <summary>
	/// The first tap reveals the button and grows its collider to 1.5 units, centred. A second tap
	/// within 1 s loads the menu.
	/// </summary>
	protected override bool ProcesarPulsacion()
	{

		if (!mostrando)
		{
			mostrando = true;
			_tiempoMostrado = 0;

			// Mostrar
			_sr.enabled = true;
			_collider.center = Vector3.zero;
			_collider.size = Vector3.one * 1.5f;
		}
		else
		{
			// Cargar nivel
			CinematicaManager.Instance.CargarMenu ();
		}
			
		return true;
	}

	// Update is called once per frame
	void Update () {
		
		// Se esconde en timeout o con un click
		if (mostrando)
		{
			// Que está el timer a contar
			_tiempoMostrado += Time.deltaTime;

			// Se oculta si ha pasado 1 sg
			if (_tiempoMostrado > 1 )
			{
				// Restores the collider saved in Awake, so a hidden button keeps its original hit
				// area.
				mostrando = false;

				// Ocultamos
				_collider.center = _colliderOffset;
				_collider.size = _colliderSize;
				_sr.enabled = false;
			}
		}


	}
}
