using UnityEngine;

public class Fundido : MonoBehaviour {
	
	public Color FadeColor;
	public Texture FadeTexture;			// Textura para el fundido (sol, circular)
	public float Alpha = 1;				// Cuando Alpha = 0, la textura no se ve
	
	void OnGUI() {
		// Draws the texture over the whole screen, tinted with FadeColor at opacity Alpha. Skipped
		// once Alpha reaches 0.
		if (Alpha > 0f) {
			GUI.color = new Color(FadeColor.r, FadeColor.g, FadeColor.b, Alpha);
			GUI.DrawTexture (new Rect (0, 0, Screen.width, Screen.height), FadeTexture);
		}
	}
	
}
