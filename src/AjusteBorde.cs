/*
 * Places the object once, at start, a fixed distance inside the left or right edge of the main
 * camera's view, measured at the object's own depth.
 */
using UnityEngine;

public class AjusteBorde : MonoBehaviour {
    public enum Lado { derecho, izquierdo };
    public float _distancia;

    public Lado _lado = Lado.izquierdo;

    // Use this for initialization
    void Start () {
        Vector3 temp = transform.position;

        float aspect = Camera.main.aspect;
        float sizeLimit;
        if (Camera.main.orthographic) {
            sizeLimit = Camera.main.orthographicSize;
        } else {
            float distance = Mathf.Abs(Camera.main.transform.position.z - temp.z);
            // Half the visible height at the object's depth, e.g. a 60° field of view at distance
            // 10 gives tan(30°)·10 ≈ 5.77.
            sizeLimit = Mathf.Tan((Camera.main.fieldOfView * .5f * Mathf.Deg2Rad)) * distance;
        }

        // Half-width is half-height times aspect: size 5, aspect 1.6, _distancia 1 on the left
        // gives x = -(8 - 1) = -7 from the camera.
        temp.x = (_lado == Lado.derecho ? 1 : -1) * (sizeLimit * aspect - _distancia) + Camera.main.transform.position.x;
        transform.position = temp;
    }
}
