/*
 * Shows a tappable cross-promotion icon for one of four apps, identified by ids 1–4, from inside
 * the app whose id is in thisApp. Start hides the promo depending on a stored age key, then calls
 * lookpromo. lookpromo takes the id from the remote setting "promocionintensiva". When that is
 * zero, it picks by stored age and by the "enlaceN" flags, which mark apps already clicked. A
 * click saves that flag, sends an analytics event, opens the link and runs lookpromo again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class promocioncruzadaManager : MonoBehaviour {


	public Sprite IconMonter;
	public Sprite IconDinoTim;
	public Sprite IconBuddySchool;
	public Sprite IconMathLand;


	public int thisApp; // 1 Monter, 2 DinoTim, 3 BuddySchool, 4 Matland.
	public SpriteRenderer icon;
	public GameObject text1;
	public GameObject text2;
	public SpriteRenderer bg;

	BotonEntrada boton;
	string enlace;

	Vector3 _escalaInicial;
	/// <summary>
	/// Zero means no app chosen yet. Values outside 1–4 leave the icon sprite and button entry
	/// unchanged.
	/// </summary>
	int appToPromo;
	/// <summary>
	/// Stays 0 when the age key is missing, so a missing age falls into the under-6 branch.
	/// </summary>
	int edad;

	/// <summary>
	/// Each flag is 1 once the player has clicked the promo for app id N.
	/// </summary>
	int enlace1;
	int enlace2;
	int enlace3;
	int enlace4;
    
    
	void Start () 
	{
		_escalaInicial = transform.localScale;
        
        
		if(thisApp == 1)	// monter
		{
			// For id 1 the promo hides when "one_edad" is absent. Ids 2–4 hide only when their age
			// key exists and holds 0.
			if(PlayerPrefs.HasKey("one_edad"))
			{
                
			}
			else
			{
				icon.enabled = false;
				GetComponent<BoxCollider2D>().enabled  = false;
			}
		}
		else if(thisApp == 2)	// dinotim
		{
			if(PlayerPrefs.HasKey("Edad") && PlayerPrefs.GetInt("Edad") == 0)
			{
				icon.enabled = false;
				GetComponent<BoxCollider2D>().enabled  = false;
				text1.SetActive(false);
				text2.SetActive(false);
				bg.enabled = false;
			}
		}
		else if(thisApp == 3)	// buddyschool
		{
			
			boton = GetComponent<BotonEntrada>( );
			if(PlayerPrefs.HasKey("Edad") && PlayerPrefs.GetInt("Edad") == 0)
			{
				icon.enabled = false;
				GetComponent<BoxCollider2D>().enabled  = false;
				text1.SetActive(false);
				text2.SetActive(false);
				bg.enabled = false;
			}
		}
		else if(thisApp == 4)	// mathland
		{
			if(PlayerPrefs.HasKey("Age") && PlayerPrefs.GetInt("Age") == 0)
			{
				icon.enabled = false;
				GetComponent<BoxCollider2D>().enabled  = false;
				text1.SetActive(false);
				text2.SetActive(false);
				bg.enabled = false;
			}
		}


		// Runs even when the promo was hidden, so the sprite and entry are still set.
		lookpromo();




	}



	public void lookpromo()
	{
		appToPromo = 0;
        

		// A nonzero remote value skips the age-based choice entirely. The default of 0 applies
		// when the setting is absent.
		appToPromo = RemoteSettings.GetInt("promocionintensiva",0);

		if(PlayerPrefs.HasKey("enlace1"))
		{
			enlace1 = PlayerPrefs.GetInt("enlace1");
		}
		if(PlayerPrefs.HasKey("enlace2"))
		{
			enlace2 = PlayerPrefs.GetInt("enlace2");
		}	
		if(PlayerPrefs.HasKey("enlace3"))
		{
			enlace3 = PlayerPrefs.GetInt("enlace3");
		}	
		if(PlayerPrefs.HasKey("enlace4"))
		{
			enlace4 = PlayerPrefs.GetInt("enlace4");
		}
			
        
        
		// Example for thisApp 1: age 5 with enlace2 set fails the first test. It then passes edad
		// < 8 with enlace3 unset, so app 3 is chosen.
		if(appToPromo == 0)
		{
            
			if(thisApp == 1) 	// monter
			{
				if(PlayerPrefs.HasKey("one_edad"))
				{
					edad = PlayerPrefs.GetInt("one_edad");
				}
				if(edad < 6 && enlace2 != 1)
				{
					appToPromo = 2;
				}
				else if(edad < 8 && enlace3 != 1)
				{
					appToPromo = 3;
				}
				else if(enlace4 !=  1)
				{
					appToPromo = 4;
				}
				else
				{
					// The int overload excludes the upper bound, giving 1–4, which can include
					// this app itself.
					appToPromo = Random.Range(1,5);
				}
			}
			else if(thisApp == 2) 	// dinotim
			{
				if(PlayerPrefs.HasKey("Edad"))
				{
					edad = PlayerPrefs.GetInt("Edad");
				}	
                
				if(edad < 6 && enlace3 != 1)
				{
					appToPromo = 3;
				}
				else if(edad < 8 && enlace1 != 1)
				{
					appToPromo = 1;
				}
				else if(enlace4 !=  1)
				{
					appToPromo = 4;
				}
				else
				{
					appToPromo = Random.Range(1,5);
				}
                
			}
			else if(thisApp == 3) 	// buddyschool
			{

				if(PlayerPrefs.HasKey("Edad"))
				{
					edad = PlayerPrefs.GetInt("Edad");
				}	
                
				if(edad < 6 && enlace2 != 1)
				{
					appToPromo = 2;
				}
				else if(edad < 8 && enlace1 != 1)
				{
					appToPromo = 1;
				}
				else if(enlace4 !=  1)
				{
					appToPromo = 4;
				}
				else
				{
					appToPromo = Random.Range(1,5);
				}

				boton.Entrada = "enlacea" + appToPromo;

			}
			else if(thisApp == 4) 	// mathland
			{

				if(PlayerPrefs.HasKey("Age"))
				{
					edad = PlayerPrefs.GetInt("Age");
				}

                
				if(edad < 6 && enlace2 != 1)
				{
					appToPromo = 2;
				}
				else if(edad < 8 && enlace3 != 1)
				{
					appToPromo = 3;
				}
				else if(enlace1 !=  1)
				{
					appToPromo = 1;
				}
				else
				{
					appToPromo = Random.Range(1,5);
				}
                
			}
		}

        
		// The entry string is "enlacea" plus the id, e.g. "enlacea2".
		if(appToPromo == 1)
		{
            
			icon.sprite = IconMonter;
			boton.Entrada = "enlacea" + appToPromo;

		}
		else if(appToPromo == 2)
		{
			icon.sprite = IconDinoTim;
			boton.Entrada = "enlacea" + appToPromo;
		}
		else if(appToPromo == 3)
		{
			icon.sprite = IconBuddySchool;
			boton.Entrada = "enlacea" + appToPromo;
		}
		else if(appToPromo == 4)
		{
			icon.sprite = IconMathLand;
			boton.Entrada = "enlacea" + appToPromo;
		}

	}

	void OnMouseDown()
	{
		// For id 3 a click does nothing here.
		if(thisApp != 3)
		{
			if(appToPromo == 1)
			{
				PlayerPrefs.SetInt("enlace1",1);
				Analytics.CustomEvent("Enlace", new Dictionary<string, object>
					{
						{ "Enlace", "MonsterNumbers"}
					});
			}
			else if(appToPromo == 2)
			{
				PlayerPrefs.SetInt("enlace2",1);
				Analytics.CustomEvent("Enlace", new Dictionary<string, object>
					{
						{ "Enlace", "DinoTim"}
					});
			}
			else if(appToPromo == 3)
			{
				PlayerPrefs.SetInt("enlace3",1);
				Analytics.CustomEvent("Enlace", new Dictionary<string, object>
					{
						{ "Enlace", "BuddySchool"}
					});
			}
			else if(appToPromo == 4)
			{
				PlayerPrefs.SetInt("enlace4",1);
				Analytics.CustomEvent("Enlace", new Dictionary<string, object>
					{
						{ "Enlace", "MathLand"}
					});
			}
			Application.OpenURL (enlace);

			// Re-picks so the flag just saved excludes the clicked app, unless the remote override
			// is set.
			lookpromo();
		}
	}
}
