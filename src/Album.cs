using UnityEngine;

/// <summary>
/// Sheets come in pairs: an even index is the front face of a paper, the next odd index its back.
/// _pagina is always even and points at the front face now on top.
/// </summary>
public class Album : MonoBehaviour
{
    // Variables del inspector
    public Transform[] _hojas;  // orden de delante hacia atrás

    // Variables privadas
    int _pagina; // pagina actual
    /// <summary>
    /// Each paper's renderers get their own sortingOrder band of this width, so sprites inside one
    /// sheet keep their relative order while whole sheets stack.
    /// </summary>
    const int _orderInLayerBase = 1000;
    const int _separacion = 1000;

    ColeccionablesManager _manager;

    // Variables de control de la animación de pasar página
    bool _girando, _volteado;
    float _progresoEfecto = 0, _angulo, _anguloInicial;
    float _anguloObjetivo = 180;
    const float _velocidadGiro = 1;

    // Variables de ayuda para los giros de las páginas
    Transform _hojaDesapareciendo, _hojaApareciendo;
    int paginasAPasar;
    GameManager _gm;

    // Métodos de MonoBehaviour
    void Start()
    {
        _gm = GameManager.Instance;
        if (_gm)
        {
            _manager = GameObject.Find("ColeccionablesManager").GetComponent<ColeccionablesManager>();

            // Ordenar los sorting order de los hijos que tengan renderers
            int order1 = _orderInLayerBase + Mathf.CeilToInt((_hojas.Length - 1) / 2) * _separacion, order2 = _orderInLayerBase + 500;
            // Lo hago de dos en dos porque cada par de hojas está relacionado
            for (int i = 0; i < _hojas.Length; i += 2)
            {
                int j = i + 1;
                // Ordenamos los elementos de la hoja para que estén por delante del fondo
                OrdenarHijos(_hojas[i], order1);
                // Hacemos hijo a la hoja
                _hojas[i].parent = transform;
                _hojas[i].localPosition = Vector3.zero;
                if (j < _hojas.Length)
                {
                    OrdenarHijos(_hojas[j], order2);
                    // Hacemos hijo a la hoja
                    _hojas[j].parent = transform;
                    _hojas[j].localPosition = Vector3.zero;
                }
                order1 -= _separacion; // La parte de atrás del papel reciclado
                order2 += _separacion; // La parte de delante del papel reciclado
            }

            // Extra automatic turns after the first one, so the album can open several pages in.
            paginasAPasar = _gm.PaginasAPasar;
            AbrirPagina(0);
            // The first turn is delayed so the album is seen closed before it opens.
            Invoke("PasarPagina", 1.2f);
        }
    }

    public void PasarPagina()
    {
        PasarPagina(1);
    }

    // Update is called once per frame
    void Update()
    {
        if (_girando)
        {
            _progresoEfecto = Mathf.MoveTowards(_progresoEfecto, 1, Time.deltaTime * _velocidadGiro);
            // Halfway through the 180 degree turn the paper is edge-on, so swapping which face is
            // active here hides the switch.
            if (!_volteado && _progresoEfecto > .49f)
            {
                _volteado = true;
                _hojaDesapareciendo.gameObject.active = false;
                _hojaApareciendo.gameObject.active = true;
            }
            if (_progresoEfecto > .9999f)
            {
                _progresoEfecto = 1;
                _girando = false;
            }
            _angulo = Mathf.Lerp(_anguloInicial, _anguloObjetivo, _progresoEfecto);
            _hojaApareciendo.eulerAngles = new Vector3(0, _angulo, 0);
            // The leaving face is kept 180 degrees from the arriving one, as the two sides of the
            // same paper.
            _hojaDesapareciendo.eulerAngles = new Vector3(0, _angulo + 180, 0);
            // si hemos terminado pasamos página otra vez
            if (!_girando)
            {
                // Chained turns go on before the manager is told, so the buttons only reappear
                // once the last turn ends.
                // Extra turns that the album has no pages for are dropped.
                if (paginasAPasar > 0 && _pagina + 2 < _hojas.Length)
                {
                    paginasAPasar--;
                    PasarPagina(1);
                }
                else
                {
                    paginasAPasar = 0;
                    // Last page means no further pair, as PasarPagina refuses a forward turn: with
                    // 5 sheets _pagina stops at 4, and 4 + 2 >= 5; with 4 sheets at 2.
                    _manager.FinPasarPagina(_pagina == 0, _pagina + 2 >= _hojas.Length);
                }
            }
        }
    }
    // Métodos propios

    public void PasarPagina(int sentido)
    {
        if (!_girando)
        {
            // A forward turn needs a next front face at _pagina+2; with 4 sheets it is refused
            // from page 2. A refused turn leaves _girando false, so FinPasarPagina is not called
            // for it.
            if (sentido > 0 && _pagina + 2 < _hojas.Length)
            {
                _hojaDesapareciendo = _hojas[_pagina];
                _hojaApareciendo = _hojas[_pagina + 1];
                _pagina += 2;
                _progresoEfecto = 0;
                _anguloInicial = -180;
                _anguloObjetivo = 0;
                _volteado = false;
                _girando = true;
            }
            else if (sentido < 0 && _pagina - 2 >= 0)
            {
                _hojaDesapareciendo = _hojas[_pagina - 1];
                _hojaApareciendo = _hojas[_pagina - 2];
                _pagina -= 2;
                _progresoEfecto = 0;
                _anguloInicial = 180;
                _anguloObjetivo = 0;
                _volteado = false;
                _girando = true;
            }
            // ajustar colliders
            AjustarColliders();
        }
    }
    private void AjustarColliders()
    {
        bool activo = false;
        for (int i = 0; i < _hojas.Length; i++)
        {
            // Only the visible spread takes taps: the current front face and the back face of the
            // paper turned just before it.
            activo = i == _pagina || i == _pagina - 1;
            foreach (BoxCollider c in _hojas[i].GetComponentsInChildren<BoxCollider>())
            {
                c.enabled = activo;
            }
        }
    }
    private void AbrirPagina(int num)
    {
        // Clamped to 0.._hojas.Length and rounded up to even: 3 opens at 4.
        num = Mathf.Max(Mathf.Min(num, _hojas.Length), 0);
        _pagina = Mathf.CeilToInt(num / 2f) * 2;
        for (int i = 0; i < _hojas.Length; i += 2)
        {
            int j = i + 1;
            // Front faces before _pagina belong to turned papers and are hidden; back faces are
            // shown only for turned papers.
            if (i >= _pagina)
            {
                MostrarHoja(_hojas[i], true);
            }
            else
            {
                MostrarHoja(_hojas[i], false);
            }
            if (j < _hojas.Length)
            {
                if (j >= _pagina)
                {
                    // active = false
                    MostrarHoja(_hojas[j], false);
                }
                else
                {
                    MostrarHoja(_hojas[j], true);
                }
            }
        }
        AjustarColliders();
    }
    private void MostrarHoja(Transform hoja, bool visible = true)
    {
        hoja.gameObject.SetActive(visible);
        Vector3 angles = hoja.eulerAngles;
        angles.y = visible ? 0 : 180;
        hoja.eulerAngles = angles;
    }
    private void OrdenarHijos(Transform hoja, int ordenBase)
    {
        foreach (SpriteRenderer p in hoja.GetComponentsInChildren<SpriteRenderer>())
        {
            // Adds to the existing order, so calling this twice on the same sheet would shift it
            // by two bands.
            p.sortingOrder = p.sortingOrder + ordenBase;
        }
        foreach (EasyFontTextMesh txt in hoja.GetComponentsInChildren<EasyFontTextMesh>())
        {
            txt.SortingLayerOrder = txt.SortingLayerOrder + ordenBase;
            txt.RefreshMeshEditor();
        }

    }
}
