using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The Menu scene through the host: main menu, stages, the return from a game, shop and decoration.</summary>
public class MenuTests : Prueba
{
    // Starts the host with the cinematic seen (and an age and level, if given) and waits for the menu.
    private void EnMenu(int edad = 0, int nivel = -1)
    {
        DatosJuego.Cinematica = true;
        if (edad > 0)
        {
            DatosJuego.Edad = edad;
            DatosJuego.Nivel = nivel;
        }
        Arrancar();
        Engine.Wait(5f);
    }

    [Fact]
    public void Arranque_ElMenuPrincipalSaleSinErrores()
    {
        EnMenu();
        Assert.Equal("Menu", Engine.ActiveSceneName);
        Assert.Contains("[analitica] MenuCargado", Salida.ToString());
        Assert.Equal(-30f, Camera.main.transform.position.x);
        Assert.Null(Anfitrion.Buscar("HUDStages"));
        Assert.Null(Anfitrion.Buscar("BotonNivel"));
        Assert.False(TouchCamera.Instance.active);
        Assert.Equal(5, StageManager.stageManagers.Count);
        Assert.Equal(20f, Anfitrion.Buscar("Fondo0").transform.position.x, 2);
        Assert.Equal(20f + 10 * 1280f / 720f + 4, Anfitrion.Buscar("Fondo1").transform.position.x, 2);
        Assert.Equal("0", ContadorEstrellas.Instance.TextoNumeroEstrellas.Text);
        Assert.Empty(Engine.Errors);
    }
}
