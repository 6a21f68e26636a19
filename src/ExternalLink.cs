/*
 * A MonoBehaviour whose Awake is empty, so attaching it has no runtime effect.
 */
using UnityEngine;

public class ExternalLink : MonoBehaviour
{
    #region Private Methods

    private void Awake()
    {
    }

    #endregion
}
