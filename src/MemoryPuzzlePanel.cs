/*
 * Flip toggles a target between 0 and 1. Update moves the progress toward it at 2 per second,
 * mapping it to a 0–180° Y rotation, so one flip takes half a second.
 */
using UnityEngine;

public class MemoryPuzzlePanel : MonoBehaviour
{

    public int Content;

    float objetivo;
    float progreso;
    float velocidad = 2f;

    public void Flip()
    {
        objetivo = objetivo == 0 ? 1 : 0;
    }

    void Update()
    {
        if (objetivo != progreso)
        {
            progreso = Mathf.MoveTowards(progreso, objetivo, velocidad * Time.deltaTime);
            transform.eulerAngles = new Vector3(0, 180f * progreso, 0);
        }

    }
}
