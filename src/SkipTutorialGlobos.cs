using UnityEngine;

/// <summary>
/// Jumps the balloon tutorial to its end; reports failure when no balloon manager exists.
/// </summary>
public class SkipTutorialGlobos : BotonGenerico {

	protected override bool ProcesarPulsacion() {
        if (GlobosManager.Instance != null) {
            GlobosManager.Instance.SaltarTutorial();
            return true;
        }

        return false;
    }
}
