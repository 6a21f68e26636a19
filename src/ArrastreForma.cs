/*
 * Lets a piece be grabbed and dragged. If the piece is left idle before it is placed, it slides
 * back to a stored spot, and it plays a scale pulse when told it is placed. Agarrar records the
 * offset from the pointer and asks the PuzzleManager to bring the piece to the front. Arrastrar
 * moves the piece and refreshes the idle timer. Update then runs one state per frame: celebration
 * first, then the idle check, then the slide home.
 */
using UnityEngine;

[RequireComponent(typeof(MeshCollider))]
public class ArrastreForma : MonoBehaviour
{
    Vector3 screenPoint;
    Vector3 offset;
    float posicion_raton_x, posicion_raton_y;
    bool celebrando;
    float progresoCelebracion;
    Vector3 escalaInicial;
    bool volviendo;
    bool moviendo;
    bool colocada;
    Vector3 posInicial;
    float ultimoMovimiento;
    const float tiempoReposo = 2; // al cabo de 2 segundos si no se movió el usuario vuelve al sitio
    PuzzleManager _pm;
    void Start()
    {
        _pm = GameObject.Find("PuzzleManager").GetComponent<PuzzleManager>();
        escalaInicial = transform.localScale;
    }

    public void Agarrar(Vector3 posicion)
    {
        // Keeping this offset lets Arrastrar place the piece relative to the grab point instead of
        // snapping its origin onto the pointer.
        offset = transform.position - (posicion);
        _pm.TraerAlFrente(gameObject);
    }

    public bool GetVolviendo() { return volviendo; }
    void Update()
    {
        if (celebrando)
        {
            progresoCelebracion = Mathf.MoveTowards(progresoCelebracion, 2, Time.deltaTime * 6f);
            // The factor 2 - (p-1)^2 is 1 at p=0, 2 at p=1 and 1 again at p=2, so the scale
            // doubles and returns over about a third of a second.
            transform.localScale = escalaInicial  * (2f - (progresoCelebracion-1) * (progresoCelebracion - 1));
            if (progresoCelebracion == 2)
            {
                celebrando = false;
                progresoCelebracion = 0;
            }
        }
        else
            if (moviendo && !colocada)
        {
            if (ultimoMovimiento + tiempoReposo < Time.timeSinceLevelLoad)
            {
                volviendo = true;
                moviendo = false;
            }
        }
        else if (volviendo)
        {
            transform.position = Vector3.MoveTowards(transform.position, posInicial, Time.deltaTime * 20f);
            if ((transform.position - posInicial).magnitude < 0.01f)
            {
                volviendo = false;
            }
        }
    }

    public void ActualizaPosicionInicial()
    {
        posInicial = transform.position;
    }

	public void Celebrar()
    {
        celebrando = true;
        volviendo = false;
        colocada = true;
    }

    public void Arrastrar(Vector3 posicion)
    {
        moviendo = true;
        volviendo = false;
        ultimoMovimiento = Time.timeSinceLevelLoad;
        transform.position = posicion + offset;
    }
}
