using UnityEngine;
using System;

[CreateAssetMenu(fileName = "categoria", menuName = "DradeTixTools/Categoría", order = 5)]
public class CategoriaSO : ScriptableObject
{
    public string NombreCategoria;

    public VarianteSO[] Variantes;

    public VarianteSO ElementoAlAzar()
    {

        // Variantes must not be empty. The int Range excludes its upper bound, so every index
        // drawn is valid.
        return Variantes[UnityEngine.Random.Range(0, Variantes.Length)];
    }

    public CategoriaSO Sorteo()
    {
        int numElementos = Variantes.Length;
        // This is a shuffled copy holding the same VarianteSO references. The original order is
        // left untouched.
        int[] sorteo = Sorteos.SorteoPosiciones(numElementos);
        CategoriaSO categoriaSorteada = new CategoriaSO();
        categoriaSorteada.NombreCategoria = NombreCategoria;
        categoriaSorteada.Variantes = new VarianteSO[numElementos];

        for (int i = 0; i < numElementos; i++)
        {
            categoriaSorteada.Variantes[i] = Variantes[sorteo[i]];
        }
        return categoriaSorteada;
    }


    /// <summary>
    /// Realiza un sorteo que devuelve una CategoriaSO nueva con un número `parejas` de variantes.
    /// </summary>
    /// <param name="parejas">Número de parejas a sacar de la Categoría</param>
    /// <returns>CategoríaSO que contiene `parejas` de variantes dispuestas de forma aleatoria, dos a dos</returns>
    public CategoriaSO SorteoMemory(int parejas)
    {
        // Each index 0..parejas-1 comes out exactly twice. For example, 3 pairs might give
        // 2,0,1,1,2,0.
        int[] sorteo = Sorteos.SorteoPosiciones(parejas, 1);

        // Only the first `parejas` variants are used, and the name is not copied.
        CategoriaSO categoriaSorteada = new CategoriaSO();
        
        categoriaSorteada.Variantes = new VarianteSO[parejas * 2];

        // i = numero de variantes nuevas; parejas = numero de variantes originales;
        for (int i = 0; i < parejas *2; i ++)
        {
            categoriaSorteada.Variantes[i] = Variantes[sorteo[i]];
        }
        return categoriaSorteada;
    }

}
