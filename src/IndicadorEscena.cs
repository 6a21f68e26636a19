/*
 * Write-only properties: Visible turns the pivot object on or off, and LuzEncendida lights only
 * the light at the given index and localizes the matching stageNames entry. Both arrays must
 * therefore cover that index.
 */
using UnityEngine;

public class IndicadorEscena : MonoBehaviour
{
	public GameObject pivoteElementos;
	public Localizator stageTitle;
	public SpriteRenderer[] luces;
	public string[] stageNames;

	public bool Visible
	{
		set	{
				pivoteElementos.SetActive(value);
			}
	}
	
	public int LuzEncendida
	{
		set	{
				for (int i = 0; i < luces.Length; ++i)
				{
					luces[i].enabled = (i == value);
				}

				// Para localizar, si no lo hace automáticamente
				stageTitle.Localizar(stageNames[value]);
			}
	}
}
