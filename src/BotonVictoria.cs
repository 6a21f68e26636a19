/*
 * Press handling: calls the level manager's IrAMenu with _escena, then shows an interstitial ad.
 */
using UnityEngine;

public class BotonVictoria : BotonGenerico
{
	public string _escena;

	protected override bool ProcesarPulsacion( )
	{
		LevelManager.Instance.IrAMenu( _escena );
		AdManager.Instance.ShowInterstitial();
        return true;
    }
}
