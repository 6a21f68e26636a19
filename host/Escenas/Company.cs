/*
 * Builds the scene that comes after the loading screen. It holds the logo, with its music and a
 * voice source handed to LogoScript, and a GameManager filled from Datos (categories with their
 * variants, game colours, puzzles and cards), with IAPManager on the same object. It also adds a
 * MusicManager whose music sources each sit on a child object, plus its effect clips, and an
 * AdManager given a fixed id string for each platform slot. The seconds passed to Fuente and Clip
 * set each clip's length.
 */
using UnityEngine;

/// <summary>
/// Stand-in for the "company" scene: the logo with its music and voice, and the managers that live
/// on through every scene (GameManager, MusicManager, AdManager), with IAPManager beside the
/// GameManager.
/// </summary>
public static class Company
{
    public static void Construir()
    {
        Escena.Camara(true);

        GameObject logo = Escena.Objeto("Logo");
        Escena.Dibujo(logo, "logo");
        Escena.Fuente(logo, "MusicaLogo", 4f);
        logo.Con<LogoScript>()._vozEntrada = Escena.Fuente(Escena.Objeto("VozLogo", logo.transform), "VozLogo", 2f);

        GameObject gmObjeto = Escena.Objeto("GameManager");
        GameManager gm = gmObjeto.Con<GameManager>();
        gm.Categorias = new CategoriaSO[Datos.Categorias.Length];
        // Datos.Categorias and Datos.Variantes are paired by index. Category i gets row i of the
        // variants, so both arrays must keep the same length and order.
        for (int i = 0; i < gm.Categorias.Length; i++) gm.Categorias[i] = Datos.Categoria(Datos.Categorias[i], Datos.Variantes[i]);
        gm.Colores = Datos.ColoresJuego();
        // The puzzles reuse the category form: each puzzle name becomes a variant with a 400-pixel
        // square image.
        gm.Puzles = Datos.Categoria("Puzles", Datos.Puzles);
        gm.cromos = Datos.Cromos;
        gmObjeto.Con<IAPManager>();

        GameObject mmObjeto = Escena.Objeto("MusicManager");
        MusicManager mm = mmObjeto.Con<MusicManager>();
        mm.MenuMusic = Escena.Fuente(Escena.Objeto("MenuMusic", mmObjeto.transform), "MusicaMenu", 60f);
        mm.PuzzleMusic = Escena.Fuente(Escena.Objeto("PuzzleMusic", mmObjeto.transform), "MusicaJuego", 60f);
        mm.PuzzleTutorial = Escena.Fuente(Escena.Objeto("PuzzleTutorial", mmObjeto.transform), "MusicaTutorial", 60f);
        mm.SelectionMusic = new AudioSource[3];
        // Three selection tracks are built, with clips "MusicaEscenario0" to "MusicaEscenario2".
        for (int i = 0; i < 3; i++) mm.SelectionMusic[i] = Escena.Fuente(Escena.Objeto("SelectionMusic" + i, mmObjeto.transform), "MusicaEscenario" + i, 60f);
        mm.Victory = Escena.Fuente(Escena.Objeto("Victory", mmObjeto.transform), "Victoria", 3f);
        mm.Derrota = Escena.Fuente(Escena.Objeto("Derrota", mmObjeto.transform), "Derrota", 3f);
        mm.PostVictory = Escena.Fuente(Escena.Objeto("PostVictory", mmObjeto.transform), "PostVictoria", 30f);
        mm.Efectos = Escena.Fuente(Escena.Objeto("Efectos", mmObjeto.transform), null);
        // Fuente always assigns a clip, here one built with a null name, so this line clears it
        // and leaves Efectos with a source but no clip.
        mm.Efectos.clip = null;
        mm.Animalejos = new[] { Escena.Clip("Leon"), Escena.Clip("Perro"), Escena.Clip("Cerdo"), Escena.Clip("Gato"), Escena.Clip("Susto") };
        mm.Alegria = new[] { Escena.Clip("Alegria1"), Escena.Clip("Alegria2") };
        mm.Decepcion = new[] { Escena.Clip("Decepcion") };
        mm.Comiendo = new[] { Escena.Clip("Comiendo") };
        mm.RisaBuddy = new[] { Escena.Clip("RisaBuddy") };
        mm.Costalada = Escena.Clip("Costalada");
        mm.Pompa = Escena.Clip("Pompa");
        mm.BuddyEsperando = Escena.Clip("BuddyEsperando");
        mm.CocoExplosion = Escena.Clip("CocoExplosion");
        mm.Whoses = Escena.Clip("Whoses");
        mm.Silbato = Escena.Clip("Silbato");
        mm.BraraFen = Escena.Clip("BraraFen");
        mm.Acierto = Escena.Clip("Acierto");
        mm.Error = Escena.Clip("Error");

        AdManager ad = Escena.Objeto("AdManager").Con<AdManager>();
        ad.AndroidBannerId = "banner-android";
        ad.AndroidInterstitialId = "intersticial-android";
        ad.AndroidRewardVideoId = "video-android";
        ad.AndroidUnityGameId = "unity-android";
        ad.iOSBannerId = "banner-ios";
        ad.iOSInterstitialId = "intersticial-ios";
        ad.iOSUnityGameId = "unity-ios";
    }
}
