using UnityEngine;

/// <summary>
/// Stand-in for the "creditos" scene: CreditosManager with the Animator of its exit animation, and
/// the button (or Escape) that goes back to the menu.
/// </summary>
public static class Creditos
{
    public static void Construir()
    {
        Escena.Camara(true);
        Escena.Entrada();
        GameObject manager = Escena.Objeto("CreditosManager");
        manager.Con<Animator>();
        manager.Con<CreditosManager>();
        Escena.Texto("TextoCreditos", manager.transform, "Buddy School", 0, 1);
        Escena.Boton<BotonCreditos>("BotonCreditos", null, 7, -4).Entrada = "atras";
    }
}
