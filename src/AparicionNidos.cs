/*
 * Slides this object along y toward posVisible or posInvisible at velocidad units per second,
 * keeping x and z. A request that matches the current state is ignored; otherwise any running
 * slide stops and a new one starts from wherever the object is now.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AparicionNidos : MonoBehaviour
{ 
    bool _visible = true;
    public float posVisible;
    public float velocidad = 5;
    public float posInvisible = -3;

    public void MostrarNidos()
    {
        MoverNidos(true);
    }
    public void OcultarNidos()
    {
        MoverNidos(false);
    }
    public void MoverNidos(bool visible)
    {
        // _visible starts true, so a first MostrarNidos call moves nothing.
        if (_visible != visible)
        {
            _visible = visible;
            StopAllCoroutines();
            StartCoroutine(Mover());
        }
    }
    IEnumerator Mover()
    {
        Vector3 pos = transform.position;
        Vector3 targetPos = pos;
        targetPos.y = _visible ? posVisible : posInvisible;
        do
        {
            yield return null;
            pos = Vector3.MoveTowards(pos, targetPos, velocidad * Time.deltaTime);
            transform.position = pos;
        }
        while (Vector3.Distance(pos, targetPos) > .01f);
    }

}
