/*
 * Stores game settings and progress in PlayerPrefs, each value with a check string so that edited
 * values are noticed and reset. Every public property and Get/Set pair builds a key name and goes
 * through Existe to read or Guardar to write. Guardar saves the value under its key and, under the
 * key plus CK, the Base64 SHA-1 of the value, a per-install string from Inicializar, the key name
 * and a fixed suffix. Leer recomputes that hash from the stored value and, on a mismatch, replaces
 * the value with the fallback and saves it again. Booleans are kept as 1 or 0.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class DatosJuego : MonoBehaviour
{
    /// <summary>
    /// Nos dice si el juego ha sido valorado ya o no
    /// </summary>
    public static bool Valorado
    {
        // Booleans read true only for the stored value 1; a value reset by a failed check takes
        // the default given here, 0.
        get { return (Existe("Valorado", 0) == 1) ? true : false; }
        set { Guardar("Valorado", value ? 1 : 0); }
    }

    public static bool Cinematica
    {
        get { return (Existe("Cinematica",0) == 1)? true : false;}
        set {Guardar("Cinematica", value? 1 : 0);}
    }

    public static bool Sonido
    {
        // Sonido is the one flag whose default is 1, so it reads as on until it is turned off.
        get { return (Existe("Sonido", 1) == 1) ? true : false; }
        set { Guardar("Sonido", value ? 1 : 0); }
    }

    /// <summary>
    /// Nos dice si el usuario es consciente de lo que es el conteo
    /// </summary>
    public static bool ComprobarConteoExplicado
    {
        get { return (Existe("ComprobarConteoExplicado",0) == 1) ? true : false; }
        set { Guardar("ComprobarConteoExplicado", value ? 1 : 0); }
    }

    public static bool SabeCambiarDeEscena
    {
        get { return (Existe("SabeCambiarDeEscena", 0) == 1) ? true : false; }
        set { Guardar("SabeCambiarDeEscena", value ? 1 : 0); }
    }

    public static bool TutoCambiarDeEscenaPendiente
    {
        get { return (Existe("TutoCambiarDeEscenaPendiente", 0) == 1) ? true : false; }
        set { Guardar("TutoCambiarDeEscenaPendiente", value ? 1 : 0); }
    }

    public static int Nivel
    {
        // Defaults to -1 when the key is absent or its check fails.
        get { return Existe("Nivel", -1); }
        set { Guardar("Nivel", value); }
    }

    public static int Edad
    {
        get { return Existe("Edad", 0); }
        set { Guardar("Edad", value); }
    }

    public static string Idioma
    {
        get
        {
            string language = "en";
            // The system language is only looked up when no language has been stored yet, and it
            // then becomes the saved default. When a stored value fails its check, language is
            // still en, so the reset falls back to English.
            if(!PlayerPrefs.HasKey("Idioma"))
                switch (Application.systemLanguage)
                {
                    case SystemLanguage.Spanish:
                        language = "es";
                        break;
                    case SystemLanguage.Italian:
                        language = "it";
                        break;
                    case SystemLanguage.French:
                        language = "fr";
                        break;
                    case SystemLanguage.German:
                        language = "de";
                        break;
                    case SystemLanguage.Finnish:
                        language = "fi";
                        break;
                    case SystemLanguage.Portuguese:
                        language = "pt";
                        break;
                    case SystemLanguage.Swedish:
                        language = "sv";
                        break;
                    case SystemLanguage.Russian:
                        language = "ru";
                        break;
                    case SystemLanguage.Norwegian:
                        language = "no";
                        break;
                    case SystemLanguage.Danish:
                        language = "da";
                        break;
                    case SystemLanguage.Korean:
                        language = "ko";
                        break;
                    case SystemLanguage.Chinese:
                    case SystemLanguage.ChineseSimplified:
                        language = "cs";
                        break;
                    case SystemLanguage.ChineseTraditional:
                        language = "ct";
                        break;
                    default:
                        language = "en";
                        break;
                }

            return Existe("Idioma", language);
        }
        set { Guardar("Idioma", value); }
    }

    public static int IndicarNuevoJuegoPendiente
    {
        get { return Existe("IndicarNuevoJuegoPendiente", 0); }
        set { Guardar("IndicarNuevoJuegoPendiente", value); }
    }

    public static int Estrellas
    {
        get { return Existe("Estrellas", 0); }
        set { Guardar("Estrellas", value); }
    }

    public static bool Premium
    {
        get { return (Existe("Premium", 0) == 1) ? true : false; }
        set { Guardar("Premium", value ? 1 : 0); }
    }

    public static bool GetCromo(string cromo)
    {
        string nombrePP = "Cromo_" + cromo;
        return (Existe(nombrePP, 0) == 1) ? true : false;
    }

    public static void SetCromo(string cromo, bool valor)
    {
        string nombrePP = "Cromo_" + cromo;
        Guardar(nombrePP, valor ? 1 : 0);
    }

    public static int GetDificultad(string prueba, int escenario, int nivel, 
    int valorPorDefecto = 1)
    {
        // The key is the plain concatenation of the parts: for example, prueba "A", escenario 2,
        // nivel 3 gives Diff_A23.
        string nombrePP = "Diff_" + prueba + escenario.ToString() + nivel.ToString();
        return Existe(nombrePP, valorPorDefecto);
    }

    public static void SetDificultad(string prueba, int escenario, int nivel, int valor)
    {
        string nombrePP = "Diff_" + prueba + escenario.ToString() + nivel.ToString();
        Guardar(nombrePP, valor);
    }

    public static bool GetJugado(int order)
    {
        string nombrePP = "Jugado_" + order.ToString();
        return (Existe(nombrePP, 0) == 1) ? true : false;
    }

    public static void SetJugado(int order, int valor = 1)
    {
        string nombrePP = "Jugado_" + order.ToString();
        Guardar(nombrePP, valor);
    }

    private static string Inicializar()
    {
        if (!PlayerPrefs.HasKey("Juego"))
        {
            byte[] aleatorio = new byte[4];
            using (RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider())
                rng.GetBytes(aleatorio);
            // The remainder lies in 0 to 99,998,999, so numero lies in 1000 to 99,999,999.
            int numero = 1000 + (int)(BitConverter.ToUInt32(aleatorio, 0) % (100000000 - 1000));
            SHA1CryptoServiceProvider provider = new SHA1CryptoServiceProvider();
            // Only the Base64 SHA-1 of the random number is kept, and every later check reuses it.
            // Removing the Juego key therefore makes every stored check string mismatch, and each
            // value resets to its default on its next read.
            string valor = Convert.ToBase64String(provider.ComputeHash(Encoding.UTF8.GetBytes(numero.ToString())));
            PlayerPrefs.SetString("Juego", valor);
        }
        return PlayerPrefs.GetString("Juego");
    }
    private static void Guardar(string nombrePP, int valor)
    {
        string claveInicial = Inicializar();
        SHA1CryptoServiceProvider provider = new SHA1CryptoServiceProvider();
        string claveControl;
        // The hashed text is the value's decimal form, the install string, the key name and a
        // fixed suffix, joined with no separators; Leer must build the same text for the check to
        // pass.
        claveControl = Convert.ToBase64String(provider.ComputeHash(Encoding.UTF8.GetBytes(valor.ToString() + claveInicial + nombrePP + "EG")));
        PlayerPrefs.SetInt(nombrePP, valor);
        PlayerPrefs.SetString((nombrePP + "CK"), claveControl);
    }
    private static void Guardar(string nombrePP, string valor)
    {
        string claveInicial = Inicializar();
        SHA1CryptoServiceProvider provider = new SHA1CryptoServiceProvider();
        string claveControl;

        claveControl = Convert.ToBase64String(provider.ComputeHash(Encoding.UTF8.GetBytes(valor + claveInicial + nombrePP + "EG")));
        PlayerPrefs.SetString(nombrePP, valor);
        PlayerPrefs.SetString((nombrePP + "CK"), claveControl);
    }
    private static int Leer(string nombrePP, int fallbackValue)
    {
        // Existe writes the key before calling this, so GetInt finds a stored value rather than
        // its own default.
        int No = PlayerPrefs.GetInt(nombrePP);
        string claveInicial = Inicializar();
        SHA1CryptoServiceProvider provider = new SHA1CryptoServiceProvider();
        string claveControl = Convert.ToBase64String(provider.ComputeHash(Encoding.UTF8.GetBytes(No.ToString() + claveInicial + nombrePP + "EG")));
        string claveControlPP = PlayerPrefs.GetString(nombrePP + "CK");
        // A mismatch covers both an edited value and a missing or edited CK entry.
        if (claveControl != claveControlPP)
        {
            No = fallbackValue;
            // Rewriting the fallback with a fresh check string means the next read passes without
            // resetting again.
            Guardar(nombrePP, No);
        }
        return No;
    }
    private static string Leer(string nombrePP, string fallbackValue)
    {
        string No = PlayerPrefs.GetString(nombrePP);
        string claveInicial = Inicializar();
        SHA1CryptoServiceProvider provider = new SHA1CryptoServiceProvider();
        // String values are hashed exactly as stored, so this text matches the one Guardar used.
        string claveControl = Convert.ToBase64String(provider.ComputeHash(Encoding.UTF8.GetBytes(No + claveInicial + nombrePP + "EG")));
        string claveControlPP = PlayerPrefs.GetString(nombrePP + "CK");
        if (claveControl != claveControlPP)
        {
            No = fallbackValue;
            Guardar(nombrePP, No);
        }
        return No;
    }
    private static int Existe(string nombrePP, int valorPorDefecto)
    {

        // A key seen for the first time is written with its default and check, so the Leer that
        // follows passes.
        if (!PlayerPrefs.HasKey(nombrePP))
        {
            Guardar(nombrePP, valorPorDefecto);
        }
        return Leer(nombrePP, valorPorDefecto);
    }
    private static string Existe(string nombrePP, string valorPorDefecto)
    {
        if (!PlayerPrefs.HasKey(nombrePP))
        {
            Guardar(nombrePP, valorPorDefecto);
        }
        return Leer(nombrePP, valorPorDefecto);
    }
}
