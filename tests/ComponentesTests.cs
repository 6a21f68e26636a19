/*
 * Builds by hand the objects for components that no scene starts, then steps the host's frames
 * with Engine.Frame and Engine.Wait. Checks the positions, sizes, callbacks and prints these
 * components produce.
 */
using UnityEngine;
using Xunit;

/// <summary>Components that no scene of the code starts, run through their public calls.</summary>
public class ComponentesTests : Prueba
{
    [Fact]
    public void Zoom_MueveYAcercaLaCamaraYLasCapasYAvisaAlAcabar()
    {
        Camera camara = new GameObject("Main Camera").AddComponent<Camera>();
        camara.tag = "MainCamera";
        camara.transform.position = new Vector3(0, 0, -10);
        GameObject fondo = new GameObject("Fondo");
        Parallax parallax = camara.gameObject.AddComponent<Parallax>();
        parallax.ParallaxLayers = new[] { new ParallaxLayer { BackgroundLayer = fondo.transform, MovementRate = 0.5f } };
        Zoom zoom = camara.gameObject.AddComponent<Zoom>();
        zoom.ZoomTime = 2;
        int avisos = 0;
        Zoom.ZoomEndAction aviso = () => avisos++;
        // ZoomEndEvent is static, so the handler is removed in finally to keep it from firing in
        // later tests.
        Zoom.ZoomEndEvent += aviso;
        try
        {
            Engine.Frame();
            zoom.ZoomStart(new Vector3(4, 2, 0), 2.5f);
            Engine.Wait(1f);
            // Halfway through the 2 s zoom the camera is near x = 2 on its way to 4, so it moves
            // over time, not at once.
            Assert.InRange(camara.transform.position.x, 1.8f, 2.2f);
            Assert.Equal(0, avisos);
            Engine.Wait(1.1f);
            Assert.Equal(new Vector3(4, 2, -10), camara.transform.position);
            Assert.Equal(2.5f, camara.orthographicSize, 3);
            // The layer moves by MovementRate times the camera's travel: 0.5 × (4, 2) = (2, 1).
            Assert.Equal(new Vector3(2, 1, 0), fondo.transform.position);
            Assert.Equal(1, avisos);
        }
        finally { Zoom.ZoomEndEvent -= aviso; }
    }

    [Fact]
    public void AnimationConfetti_LanzaLosTresConfetis()
    {
        ParticleSystem[] confetis = new ParticleSystem[3];
        for (int i = 0; i < 3; i++) confetis[i] = new GameObject("Confetti" + (i + 1)).AddComponent<ParticleSystem>();
        Animation_Confetti confeti = new GameObject("Celebracion").AddComponent<Animation_Confetti>();
        Engine.Frame();
        confeti.ActivarConfetti();
        Assert.All(confetis, c => Assert.True(c.isPlaying));
        // Starting a particle system prints [particulas] with its object's name to Salida.
        Assert.Contains("[particulas] Confetti3", Salida.ToString());
    }
}
