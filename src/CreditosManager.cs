/*
 * Runs the credits screen: pressing Escape, or calling VolverAlMenu, fires the animator's exit
 * trigger and loads the Menu scene 1.5 seconds later, after which the _saliendo flag makes further
 * Escape presses do nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CreditosManager : MonoBehaviour
{
    // Singleton del CreditosManager
    private static CreditosManager s_creditosManager = null;
    public static CreditosManager Instance { get { return s_creditosManager; } }

    private string _escena;
    private Animator _animator;
    private bool _saliendo = false;
    
    private void Awake() {
        s_creditosManager = this;
    }
    
    void Start()
    {
        _animator = this.GetComponent<Animator>();
    }

    void Update()
    {
        if (!_saliendo)
            if (Input.GetKeyDown(KeyCode.Escape)) VolverAlMenu();
    }

    public void VolverAlMenu() {
        _animator.SetTrigger("IrAEscena");
        _escena = "Menu";
        // Invoke finds CargarEscena by its name string, so renaming that method stops the delayed
        // scene load without any compile error.
        Invoke("CargarEscena", 1.5f);
        _saliendo = true;
    }

    public void CargarEscena() {
        SceneManager.LoadScene(_escena);
    }
}
