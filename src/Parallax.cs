using UnityEngine;

[System.Serializable]
public class ParallaxLayer{

	public Transform BackgroundLayer;		// Layer del fondo que se moverá
	public float MovementRate;				// Ratio al que se moverá

}

public class Parallax : MonoBehaviour {
	
	public ParallaxLayer[] ParallaxLayers;	// Todos los layers con los que movernos

	

	/// <summary>
	/// Each layer moves by the given delta times MovementRate. A delta of 2 at rate 0.5 moves it 1
	/// unit. Rate 1 moves with the camera; rate 0 stays put.
	/// </summary>
	public void MoveLayers(Vector3 _movement)
	{
		foreach (ParallaxLayer layer in ParallaxLayers) {
			
			// Movemos la capa según su factor de movimiento
			layer.BackgroundLayer.Translate(_movement*layer.MovementRate);
		}
	}
	


}
