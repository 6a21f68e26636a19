/*
 * Arrow marker for the last game played, placed from the static fields EscenarioUltimoJuego and
 * BotonUltimoJuego. Instance is set in Awake and cleared on disable.
 */
using UnityEngine;

public class IndicadorUltimoJuego : MonoBehaviour 
{
	private SpriteRenderer[] spriteRenderers;
	public static int EscenarioUltimoJuego = 0;
	private Animator animator;
	public static Transform BotonUltimoJuego;
	
	public static IndicadorUltimoJuego Instance;

	void Awake()
	{
		Instance = this;
	}
	
	// Use this for initialization
	void Start()
	{
		spriteRenderers = GetComponentsInChildren<SpriteRenderer>();
		animator = GetComponent<Animator>();
	}
	
	void OnDisable()
	{
		Instance = null;
	}
	
	// Muestra las flechas
	public void ActivateArrows()
	{
		// Se encarga de posicionar las flechas en el botón correcto
		if(BotonUltimoJuego != null)
			transform.position = BotonUltimoJuego.position;
		
		// The renderers and animator are enabled here, so the arrows show only once this method is
		// called.
		foreach(SpriteRenderer sr in spriteRenderers)
		{
			sr.enabled = true;
		}
		
		animator.enabled = true;

		MenuManager.Instance.MoverAEscenario(EscenarioUltimoJuego);

		// The position is copied again after MoverAEscenario, so it matches the button's position
		// after that call.
		if(BotonUltimoJuego != null)
			transform.position = BotonUltimoJuego.position;
	}
}
