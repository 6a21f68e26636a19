/*
 * Spins the object about its Z axis at rotateSpeed degrees per second.
 */
using UnityEngine;

public class Load : MonoBehaviour
{
    public float rotateSpeed = 80f;

    Vector3 vectorForward = Vector3.forward;

    void Update()
    {
        transform.Rotate(vectorForward * Time.deltaTime * rotateSpeed);
    }
}
