/*
 * For players who are not premium, this fills the label with the store's local price two seconds
 * after start. While the price is still empty and a GameManager exists, it shows "..." and tries
 * again every 10 s.
 */
using UnityEngine;

public class EtiquetaPrecio : MonoBehaviour
{
	void Start()
	{
		if (!GameManager.Instance || !GameManager.Instance.Premium)
		{
			Invoke("MostrarPrecio", 2.0f);
		}
	}

	void MostrarPrecio()
	{
		if (IAPManager.Instance)
		{
			string precio = IAPManager.Instance.PrecioLocal;
			if (precio != string.Empty)
			{
				// Precio local
				GetComponent<EasyFontTextMesh>().Text = precio;
			}
			else if (GameManager.Instance)
			{
				// Precio aún no disponible
				GetComponent<EasyFontTextMesh>().Text = "...";
				if (!GameManager.Instance.Premium)
				{
					Invoke("MostrarPrecio", 10.0f);
				}
			}
		}
	}
}
