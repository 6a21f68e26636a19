/*
 * Each stage registers itself by stageNumber in a shared static dictionary, shows its lock
 * according to premium status, answers whether a game in it may open, and lays itself out against
 * the right edge of the screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class StageManager : MonoBehaviour {
	public static Dictionary<int, StageManager> stageManagers = null;

	public int stageNumber;
	public bool soloPremium;
	public int estrellasDesbloqueo;
	public int primerJuego; //indice del primer juego en coleccion

	public GameObject candado;
	private Animator animCandado;
	
	private bool desbloqueado;
	public bool Desbloqueado{
		set{
			desbloqueado = value;
			if(candado != null){
				candado.SetActive(!desbloqueado);
			}
		}
		get{
			return desbloqueado;
		}
	}

	/// <summary>
	/// A stage that wakes later with the same number replaces the earlier entry.
	/// </summary>
	private void Awake(){
		if(stageManagers == null){
			stageManagers = new Dictionary<int, StageManager>();	
		}
		if(stageManagers.ContainsKey(stageNumber)){
			stageManagers[stageNumber] = this;
		}else{
			stageManagers.Add(stageNumber, this);	
		}
	}

	private void Start () {
		ComprobarDesbloqueo();
		if(candado != null){
			animCandado = candado.GetComponent<Animator>();
		}
	}

	/// <summary>
	/// The stage stays locked when there is no GameManager, or when it is premium-only and the
	/// player is not premium.
	/// </summary>
	public bool ComprobarDesbloqueo(){
		bool desbloqueado = false;
		if(GameManager.Instance != null){
			if(soloPremium && !GameManager.Instance.Premium){
				desbloqueado = false;
			}else{
				desbloqueado = true;
			}
		}
		Desbloqueado = desbloqueado;
		
		return desbloqueado;
		
	}

	public bool IntentarAbrirJuego(int numeroJuego){
		if(desbloqueado){
			return true;
		}else if(animCandado != null){
			animCandado.SetTrigger("MostrarMensaje");
		}
		
		return false;
	}

	/// <summary>
	/// Children are stretched from the right edge by screenWidth / 16: with width 20 and camera x
	/// 0, a child at x 2 moves to 10 - 8 × 1.25 = 0. The lock goes to the screen's left edge.
	/// </summary>
	public void ColocarStage(Vector3 cameraPosition, float screenWidth){
		Vector3 nuevaPos = cameraPosition;
		float escala = screenWidth / 16.0f;
		float screenRight = cameraPosition.x + (screenWidth / 2.0f);
		nuevaPos.z = 0.0f;
		nuevaPos.y = 0.0f;
		nuevaPos.x = screenRight;
		transform.position = nuevaPos;

		StageAlignment[] items = gameObject.GetComponentsInChildren<StageAlignment>();
		foreach(StageAlignment sa in items){
			nuevaPos = sa.transform.position;
			nuevaPos.x = screenRight - (screenRight - nuevaPos.x) * escala;
			sa.transform.position = nuevaPos;
		}

		//poner el cadado a la misma posición que tendría si se estuviera creando a 1
		if(candado != null){
			nuevaPos = candado.transform.position;
			nuevaPos.x = screenRight - screenWidth;
			candado.transform.position = nuevaPos;
		}
	}


}
