/*
 * Drives the Buddy character. While BuddyMovimiento is set, it glides along x each frame; it stops
 * when it enters the "ColliderBuddy" trigger, and BuddyVolver turns it back. Sound hooks play
 * through the music manager only when the menu's current Escenario matches this object's
 * escenario, or when there is no menu manager.
 */
using UnityEngine;

public class BuddyAnimations : MonoBehaviour
{
	private MusicManager _mm;
	private MenuManager _menuManager;
	private GameObject _pompero;
	public bool BuddyMovimiento;
	private Animator _anim;
	private float _velocidad = 1.4f;
	public int escenario;

	private float Direccion = 1f;

	private void Start()
	{
		// Managers are cached only when a GameManager exists; otherwise _menuManager stays null
		// and every scenario check passes.
		if (GameManager.Instance)
		{
			_menuManager = MenuManager.Instance;
			_mm = MusicManager.Instance;
		}
		
		_pompero = GameObject.Find ("BuddyPompero");

		_anim = GetComponent<Animator> ();
	}

	void Update()
	{
		if(BuddyMovimiento)
		{
			Vector3 buddyposteorica = new Vector3(transform.position.x + _velocidad,transform.position.y, transform.position.z);
			// A Lerp with Time.deltaTime as t moves about _velocidad units per second: at 60 fps,
			// 1.4 * 0.016 is about 0.022 units per frame.
			Vector3 nuevaposicion = Vector3.Lerp(transform.position, buddyposteorica, Time.deltaTime);
			transform.position = nuevaposicion;
		}
	}

	public void CaerCoco(int i)
	{
	}

	public void BuddyRisa()
	{		
		if (_menuManager == null || _menuManager.Escenario == escenario)
			_mm.PlayRisaBuddy();
	}
	public void BuddyCostalada()
	{
		if (_menuManager == null || _menuManager.Escenario == escenario)
			_mm.PlayCostalada();
	}
	public void BuddyComiendo()
	{
		if (_menuManager == null || _menuManager.Escenario == escenario)
			_mm.PlayComiendo();
	}
	public void BuddyPompa()
	{
		if (_menuManager == null || _menuManager.Escenario == escenario)
			_mm.PlayPompa ();
	}
	public void BuddyEsperando()
	{
		// Unlike the other hooks, this one compares against scenario -1 instead of this object's
		// escenario.
		if(_menuManager == null || _menuManager.Escenario == -1)
			_mm.PlayBuddyEsperando();
	}

	public void PomperoLayer(int ordeninlayer)
	{
		_pompero.GetComponent<SpriteRenderer>().sortingOrder = ordeninlayer;
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if(other.gameObject.name == "ColliderBuddy")
		{
			BuddyMovimiento = false;
			_anim.SetTrigger ("ToParado");
		}
	}

	private void SoltarPompa()
	{
		Debug.Log ("Se está intentando soltar una pompa, antes lo hacía stage2manager");
	}

	public void BuddyVolver()
	{
		// Each call negates the speed and multiplies it by 1.5, so 1.4 becomes -2.1 and then 3.15.
		// It also mirrors the x scale and fires "Pasear".
		_velocidad = _velocidad * -1.5f;
		BuddyMovimiento = true;
		transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
		_anim.SetTrigger("Pasear");
	}
}
