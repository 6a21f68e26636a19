using UnityEngine;

/// <summary>
/// Lets the player choose how many puzzle pieces to use, by tapping raycast buttons with up, down
/// and play.
/// </summary>
public class SelectorPiezas : MonoBehaviour {

	public LayerMask _mascaraBotones;							// Capa botones
	
	public int NumeroPiezas										// Propiedad: número de piezas
	{
		get{ return _numeroPiezas;}
		set{ _numeroPiezas = value; _textoNumeroPiezas.Text = _numeroPiezas.ToString(); }
	}
	
	public EasyFontTextMesh _textoNumeroPiezas;					// Texto del número de piezas
	
	int _indice = 0;											// Índice en el vector de posibles número de piezas
	public int[] _opciones = {6, 8, 12, 16, 20 , 24};			// Posibles número de piezas (no pueden ser tantos)
	
	bool _activo = true;										// Si el usuario puede pulsar los botones
	int _numeroPiezas = 6;										// Número de piezas

	//--------------------------------
	// MONOOBJ METHODS
	//--------------------------------
	void Start()
	{
        // Nivel de dificultad
        if (GameManager.Instance)
        {
            int nivel = GameManager.Instance.Nivel;
            int dif = DatosJuego.GetDificultad("memory", 0, nivel, 0);

            if (GameObject.Find("DidacticoManager"))
                _indice = Mathf.Min(3, nivel * 2 + dif);
            else
                _indice = nivel * 2 + dif;
            
            NumeroPiezas = _opciones[_indice];
        }
	}
	
	void Update()
	{
		if (_activo)
		{
			// FUENTE: http://docs.unity3d.com/Documentation/ScriptReference/Input-touches.html
			// Y Stage3Manager, que lo tenía resuelto. Esperemos que ahora va bien

			// Mouse
			if (Input.GetMouseButtonDown(0))
			{
				// Controlamos si hacemos click que sea en un botón 
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		        RaycastHit hitInfo;
				LayerMask mask = _mascaraBotones;
		        // Only colliders in _mascaraBotones within 20 units of the camera count.
		        if (Physics.Raycast(ray, out hitInfo, 20, mask))
				{
					ProcesarPulsacion(hitInfo);
				}
			}
			foreach(Touch touch in Input.touches)
			{
				// Touches fire on release, while the mouse fires on press.
				if (touch.phase == TouchPhase.Ended)
			    {
					Ray ray = Camera.main.ScreenPointToRay(touch.position);
			        RaycastHit hitInfo;
					LayerMask mask = _mascaraBotones;
			        if (Physics.Raycast(ray, out hitInfo, 20, mask))
					{
						ProcesarPulsacion(hitInfo);
					}
				}
			}
		}
	}

	// Si hicimos click en algún botón, lo procesamos
	void ProcesarPulsacion(RaycastHit _hitInfo)
	{
		// Buttons are identified by GameObject name, so renaming them in the scene breaks this.
		if (_hitInfo.transform.name == "BtnBajarPiezas")
		{
			CambiarPiezas(- 1);
		}
		else if (_hitInfo.transform.name == "BtnSubirPiezas")
		{
			CambiarPiezas(1);
		}
		else if (_hitInfo.transform.name == "BotonPlay")
		{
            // Aviso al que corresponda
            if (MemoryManager.Instance)
                MemoryManager.Instance.FinSeleccionPiezas(_indice);
            if (MosaicoManager.Instance)
                MosaicoManager.Instance.FinSeleccionPiezas(_indice);
            if (DidacticoManager.Instance)
                DidacticoManager.Instance.FinSeleccionPiezas(_indice); 
		}
	}
	
	void CambiarPiezas(int direccion)
	{
		// Clamped to the array bounds, so presses at either end do nothing.
		_indice = Mathf.Max(0, Mathf.Min(_opciones.Length - 1, _indice + direccion));
		NumeroPiezas = _opciones[_indice];
	}
}
