/*
 * Moves the object horizontally once, in Awake, by an amount scaled to how far the screen's
 * width-to-height ratio falls below 1.77. The izquierda flag moves it right; otherwise it moves
 * left.
 */
using UnityEngine;

/**
 * @brief	Proporcion alineacioder.
 */

public class proporcion_alineacioder : MonoBehaviour {
    public bool izquierda = false;
    float proportion;
    float diferenciaiphone5;
    float traslado;
    float tamanohorizontal;
    float tamanovertical;


    /**
	 * @brief	Awakes this instance
	 */
    void Awake()
    {
        tamanohorizontal = Screen.width;
        tamanovertical = Screen.height;

        proportion = tamanohorizontal / tamanovertical;
        diferenciaiphone5 = 1.77f - proportion;
        // For example, 1024x768 gives 1.333, a difference of 0.437 and a shift of about 2.58
        // units. A screen wider than 1.77 gives a negative shift.
        traslado = diferenciaiphone5 * 5.915f;
        if (izquierda == true)
            transform.position = new Vector3(transform.position.x + traslado, transform.position.y, transform.position.z);
        else
            transform.position = new Vector3(transform.position.x - traslado, transform.position.y, transform.position.z);
    }

    /**
	 * @brief	Updates this instance
	 */
    void Update () {
	}
}
