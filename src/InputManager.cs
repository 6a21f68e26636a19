/*
 * Each frame, this component forwards Escape to the current LevelManager and routes left-button or
 * touch presses and releases to the BotonGenerico components under the pointer. With an
 * orthographic main camera it tests 2D colliders at the pointer's world point. Otherwise it casts
 * a 3D ray up to 20 units long. Both paths are filtered by _mascaraBotones. Touches are scanned
 * only in frames with no mouse press or release. For each event, the first button whose ButtonDown
 * or ButtonUp returns true ends the scan, so buttons stacked behind it get nothing.
 */
using UnityEngine;

public class InputManager : MonoBehaviour
{
    private static InputManager s_inputManager = null;

    public static InputManager Instance
    {
        get { return s_inputManager; }
    }

  	/// <summary>
  	/// Each Awake overwrites the static reference, so Instance points at the most recently awakened
  	/// InputManager.
  	/// </summary>
  	void Awake()
  	{
  		s_inputManager = this;
  	}

    public LayerMask _mascaraBotones;

    void Update()
    {
        // The null check matters because LevelManager.Instance is only set once some LevelManager
        // has run Awake.
        if (Input.GetKeyDown(KeyCode.Escape) && LevelManager.Instance) LevelManager.Instance.EscapePulsado();

        // Orthographic cameras use the 2D physics path; perspective cameras use 3D raycasts in the
        // else branch.
        if (Camera.main.orthographic)
        {
            if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonUp(0))
            {
                // Converting to Vector2 drops the depth, which is enough for an orthographic view
                // where depth does not change the point hit.
                Vector2 posicion = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                Collider2D[] botones = Physics2D.OverlapPointAll(posicion, _mascaraBotones);
                foreach (var boton in botones)
                {
                    if (boton)
                    {
                        BotonGenerico ptrBoton = boton.GetComponent<BotonGenerico>();
                        if (ptrBoton)
                        {
                            // If ButtonDown returns false, the next collider at the same point is
                            // offered the event. When press and release land in the same frame,
                            // the Up test still runs for a button that declined the Down.
                            if (Input.GetMouseButtonDown(0) && ptrBoton.ButtonDown(Input.mousePosition))
                                break;
                            if (Input.GetMouseButtonUp(0) && ptrBoton.ButtonUp(Input.mousePosition))
                                break;
                        }
                    }
                }

            }
            else
            {
                // Only touches that begin or end trigger buttons; moved and stationary touches are
                // ignored.
                foreach (var item in Input.touches)
                {
                    if (item.phase == TouchPhase.Began || item.phase == TouchPhase.Ended)
                    {
                        Vector2 posicion = Camera.main.ScreenToWorldPoint(item.position);
                        Collider2D[] botones = Physics2D.OverlapPointAll(posicion, _mascaraBotones);
                        foreach (var boton in botones)
                        {
                            if (boton)
                            {
                                BotonGenerico ptrBoton = boton.GetComponent<BotonGenerico>();
                                if (ptrBoton)
                                {
                                    if (item.phase == TouchPhase.Began && ptrBoton.ButtonDown(item.position))
                                        break;
                                    if (item.phase == TouchPhase.Ended && ptrBoton.ButtonUp(item.position))
                                        break;
                                }
                            }
                        }
                    }
                }


            }
        }
        else
        {
            if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonUp(0))
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                // RaycastAll returns hits in no guaranteed order, so the button that stops the
                // loop is not necessarily the nearest one.
                RaycastHit[] botones = Physics.RaycastAll(ray, 20, _mascaraBotones);
                foreach (var boton in botones)
                {
                    BotonGenerico ptrBoton = boton.collider.GetComponent<BotonGenerico>();
                    if (ptrBoton)
                    {
                        if (Input.GetMouseButtonDown(0) && ptrBoton.ButtonDown(Input.mousePosition))
                            break;
                        if (Input.GetMouseButtonUp(0) && ptrBoton.ButtonUp(Input.mousePosition))
                            break;
                    }

                }

            }
            else
            {
                // Same touch handling as the orthographic branch, but using a 3D ray per touch.
                foreach (var item in Input.touches)
                {
                    if (item.phase == TouchPhase.Began || item.phase == TouchPhase.Ended)
                    {
                        Ray ray = Camera.main.ScreenPointToRay(item.position);
                        RaycastHit[] botones = Physics.RaycastAll(ray, 20, _mascaraBotones);
                        foreach (var boton in botones)
                        {
                            BotonGenerico ptrBoton = boton.collider.GetComponent<BotonGenerico>();
                            if (ptrBoton)
                            {
                                if (item.phase == TouchPhase.Began && ptrBoton.ButtonDown(item.position))
                                    break;
                                if (item.phase == TouchPhase.Ended && ptrBoton.ButtonUp(item.position))
                                    break;
                            }

                        }
                    }
                }
            }
        }

    }
}
