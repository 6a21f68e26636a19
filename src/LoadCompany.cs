/*
 * Spins the _loading object while the "company" scene loads in the background. The scene is held
 * back from activating until CargaRetardada releases it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class LoadCompany : MonoBehaviour
{
    private AsyncOperation operation;
    public GameObject _loading;
    public float rotateSpeed = 80;
    private Vector3 vectorForward = Vector3.forward;

    private void Start()
    {
        StartCoroutine(Rotar());
        operation = SceneManager.LoadSceneAsync("company");

        // With activation disabled, the load finishes but the scene does not switch until
        // CargaRetardada sets this back to true.
        operation.allowSceneActivation = false;
    }

    private IEnumerator Rotar()
    {
        while (true)
        {
            // This rotates about the Z axis at rotateSpeed degrees per second, independent of
            // frame rate.
            _loading.transform.Rotate(vectorForward * Time.deltaTime * rotateSpeed);
            yield return null;
        }
    }

    public void CargaRetardada()
    {
        operation.allowSceneActivation = true;
    }

}
