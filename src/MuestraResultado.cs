/*
 * Shows a result text with a tick sprite only for correct answers, toggled by the animator's
 * "Visible" flag.
 */
using UnityEngine;

public class MuestraResultado : MonoBehaviour {

    Animator _animator;
    EasyFontTextMesh _texto;
    SpriteRenderer _spriteTick;

    void Awake() {
        _animator = GetComponent<Animator>();
        _texto = GetComponent<EasyFontTextMesh>();
        // true also finds the tick when its child object is inactive.
        _spriteTick = GetComponentInChildren<SpriteRenderer>(true);
    }

    public void Mostrar(string resultado, bool correcto) {
        _texto.Text = resultado;
        _spriteTick.enabled = correcto;
        _animator.SetBool("Visible", true);
    }

    public void Ocultar() {
        _animator.SetBool("Visible", false);
    }

}
