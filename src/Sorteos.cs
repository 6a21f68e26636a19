using UnityEngine;

/// <summary>
/// Random draws without or with limited repetition.
/// </summary>
public class Sorteos : MonoBehaviour {

    /// <summary>
    /// En realidad el nombre de este metodo es un poco erroneo, pues lo que devuelve son una especie
    /// de coordenadas aleatorias del 0 a numElementos-1. Siempre devuelve tantas como numElementos,
    /// pero se pueden repetir los elementos hasta repeticiones veces.
    /// </summary>
    /// <param name="numElementos">Imagina que sacas N cartas de una baraja francesa. Pones este parámetro a 52 - N.</param>
    /// <param name="repeticiones">Número de veces que quieres que se repita un elemento. Valdrá 0 por defecto.</param>
    /// <returns>Un array de tamaño igual a numElementos con los índices en los que está cada valor representado de 0 a numElementos-1</returns>
	public static int[] SorteoPosiciones(int numElementos, int repeticiones = 0)
    {
        // Every value may appear repeticiones + 1 times, and there are exactly that many slots per
        // value. So the result is a shuffle where each value appears exactly that often. Zero
        // elements give an empty array.
        int total = numElementos * (repeticiones + 1);
        int[] sorteo = new int[total];
        int r = 0;
        bool sigue = false;
        int apariciones = 0;
        for (int i = 0; i < total; i++)
        {
            do
            {
                // A draw is rejected and retried when its value is already used up. Later slots
                // need more retries, since fewer values are still free.
                r = UnityEngine.Random.Range(0, numElementos);
                sigue = false;
                apariciones = 0;
                for (int j = 0; j < i; j++)
                {
                    if (sorteo[j] == r)
                    {
                        apariciones++;
                        if (apariciones > repeticiones)
                        {
                            sigue = true;
                            break;
                        }
                    }
                }
            } while (sigue);

            sorteo[i] = r;
        }

        return sorteo;
    }
}
