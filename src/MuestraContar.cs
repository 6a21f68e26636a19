/*
 * Shows a centred row of counting pictures from a pool of _maximoElementos hidden sprites created
 * at Start. Setting NumeroElementos picks one random themed sprite, shows that many and hides the
 * rest.
 */
using UnityEngine;

public class MuestraContar : MonoBehaviour {

    public GameObject _prefabElemento;
    int numElementos;
    public int _maximoElementos = 9;
    GameObject[] elementos;
    float _espacio = .9f;

    GameManager _gm;

    // Use this for initialization
    void Start() {
        _gm = GameManager.Instance;

        elementos = new GameObject[_maximoElementos];


        for (int i = 0; i < _maximoElementos; i++) {
            GameObject instanciado = Instantiate(_prefabElemento, Vector3.zero, Quaternion.identity, transform);
            instanciado.GetComponent<SpriteRenderer>().enabled = false;
            elementos[i] = instanciado;

        }
    }

    public int NumeroElementos {
        get { return numElementos; }
        set {
            numElementos = value;

            Sprite tematica = _gm.ElementoAlAzar(_gm.Tematica).ImagenContar;
            Vector3 pos = Vector3.zero;
            // Items spread across 7.5 units: 5 items give spacing 1.5 and offset 2, so x = -3,
            // -1.5, 0, 1.5, 3.
            float offset = (numElementos - 1) / 2f;
            _espacio = 7.5f / numElementos;
            for (int i = 0; i < elementos.Length; i++) {
                SpriteRenderer elemento = elementos[i].GetComponent<SpriteRenderer>();

                // Counts above the pool size show only _maximoElementos items.
                if (i < numElementos) {
                    elemento.enabled = true;
                    elemento.sprite = tematica;

                    pos.x = (i - offset) * _espacio;

                    elemento.transform.localPosition = pos;

                } else {
                    elemento.enabled = false;
                }


            }

        }
    }
}
