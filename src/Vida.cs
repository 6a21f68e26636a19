/*
 * Life icon that, after DestruirVida, is tossed with random leftward drift and spin, falls under
 * constant gravity in Update for two seconds, then hides its sprite.
 */
using UnityEngine;

public class Vida : MonoBehaviour
{
    const float _gravedad = 30;
    float _tiempoCayendo;

    bool _cayendo;
    Vector3 _pos;
    Vector3 _angles;

    float _velocidadHorizontal = -1;
    float _velocidadVertical = 5;
    float _velocidadAngular = 180;

    void Update()
    {
        if (_cayendo)
        {
            // Starting upward at 5 with gravity 30, it rises about 0.17 s, and by two seconds y =
            // 10 - 60 = -50.
            if (_tiempoCayendo < 2)
            {
                _tiempoCayendo += Time.deltaTime;

                _velocidadVertical -= _gravedad * Time.deltaTime;

                _pos.x += _velocidadHorizontal * Time.deltaTime;
                _pos.y += _velocidadVertical * Time.deltaTime;
                _angles.z += _velocidadAngular * Time.deltaTime;

                transform.position = _pos;
                transform.eulerAngles = _angles;
            }
            else
            {
                _cayendo = false;
                Ocultar();
            }
        }
    }

    public void Ocultar(bool valor = true)
    {
        gameObject.GetComponent<SpriteRenderer>().enabled = !valor;
    }

    public void DestruirVida()
    {
        _velocidadHorizontal = Random.Range(-3f, -1f);
        _velocidadAngular = Random.Range(180f, 700f);
        _pos = transform.position;
        _angles = transform.eulerAngles;
        _cayendo = true;

    }

}
