/*
 * A ScriptableObject asset that configures one exercise family: which operation it uses, a theme,
 * and per-difficulty ranges for up to three operands, plus speed and element-count settings. Every
 * array has six slots and is indexed by a difficulty from 0 to 5. SortearOperacion reads the slots
 * for one difficulty, draws random operands within those ranges, and returns both the answer and
 * the expression text. The two string properties give a fixed symbol and a fixed sample expression
 * for the chosen operation.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "paramOperacion", menuName = "DradeTixTools/Parámetros de operación", order = 7)]
public class AjusteParametrosSO : ScriptableObject
{
    /// <summary>
    /// Selects which branch SortearOperacion takes. colores matches no branch there, so it yields
    /// result 0 and a blank expression.
    /// </summary>
    public TipoOperacion tipoOperacion;
    public Tema tema;

    [Space(20)]
    public int[] operando1Min = new int[6];
    public int[] operando1Max = new int[6];

    [Space(20)]
    public int[] operando2Min = new int[6];
    public int[] operando2Max = new int[6];

    [Space(20)]
    public int[] operando3Min = new int[6];
    public int[] operando3Max = new int[6];

    [Space(20)]
    public int[] velocidad = new int[6];
    /// <summary>
    /// RelojManager caps this value at its own limit of visible answer options.
    /// </summary>
    public int[] numeroElementos = new int[6];      //reloj

    /// <summary>
    /// Returns a fixed symbol for each operation type. colores, and any other value, gives a single
    /// space.
    /// </summary>
    public string SimboloOperacion
    {
        get
        {
            if (tipoOperacion == TipoOperacion.conteo) return "...";
            else if (tipoOperacion == TipoOperacion.suma) return "+";
            else if (tipoOperacion == TipoOperacion.resta) return "-";
            else if (tipoOperacion == TipoOperacion.multiplicacion) return "x";
            else if (tipoOperacion == TipoOperacion.division) return ":";
            else if (tipoOperacion == TipoOperacion.combinadas) return "+-";
            else return " ";

        }
    }

    public string OperacionEjemplo
    {
        get
        {
            if (tipoOperacion == TipoOperacion.conteo) return "3 ";
            else if (tipoOperacion == TipoOperacion.suma) return "2 + 1 =";
            else if (tipoOperacion == TipoOperacion.resta) return "4 - 1 =";
            else if (tipoOperacion == TipoOperacion.multiplicacion) return "3 x 1 =";
            else if (tipoOperacion == TipoOperacion.division) return "9 : 3 =";
            else if (tipoOperacion == TipoOperacion.combinadas) return "2+4-3 =";
            else return " ";
        }
    }

    public enum TipoOperacion
    {
        conteo,
        suma,
        resta,
        multiplicacion,
        division,
        combinadas,
        colores
    }


    public enum Tema
    {
        animales,
        transportes,
        frutas
    }

    /// <summary>
    /// Draws one exercise at the given difficulty (0 to 5), which indexes every range array. With
    /// limitar set, ranges are narrowed so the answer stays near 12 or below. signoIgual appends "
    /// =" to the text. espacios puts spaces around the operator, except for combinadas, which
    /// always uses the compact form.
    /// </summary>
    public void SortearOperacion(int dificultad, out int resultado, out string operacion, bool limitar, bool signoIgual = true, bool espacios = true)
    {
        // inicializacion
        operacion = " ";
        resultado = 0;

        // valores aleatorios de los operandos en caso de conteo
        if (tipoOperacion == TipoOperacion.conteo)
        {
            // The counting case returns early, so signoIgual and espacios have no effect here, and
            // the text is just the number followed by a space.
            resultado = Random.Range(operando1Min[dificultad], operando1Max[dificultad]);
            operacion = resultado.ToString() + " ";     // PARA LA ESCENA DEL RELOJ
            return;
        }

        // Unity's integer Random.Range excludes its upper bound, so the +1 makes operando1Max
        // reachable.
        int operando1 = Random.Range(operando1Min[dificultad], operando1Max[dificultad] + 1);
        int operando2, operando3;

        // tratamiento de las distintas operaciones
        if (tipoOperacion == TipoOperacion.suma)
        {
            // For example, operando1 = 9 and operando2Max = 10 give an operando2 range of [min,
            // 3], so the sum is at most 12.
            if (limitar)
                operando2 = Random.Range(operando2Min[dificultad], Mathf.Min(operando2Max[dificultad], 12 - operando1) + 1);
            else
                operando2 = Random.Range(operando2Min[dificultad], operando2Max[dificultad] + 1);


            if (espacios)
                operacion = operando1.ToString() + " + " + operando2.ToString();
            else
                operacion = operando1.ToString() + "+" + operando2.ToString();
            resultado = operando1 + operando2;
        }
        else if (tipoOperacion == TipoOperacion.division)
        {
            if (limitar)
                operando2 = Random.Range(operando2Min[dificultad], Mathf.Min(operando2Max[dificultad], 12) + 1);
            else
                operando2 = Random.Range(operando2Min[dificultad], operando2Max[dificultad] + 1);

            // The dividend is built as a product, so the division is always exact. For example,
            // operando1 = 3 and operando2 = 4 display "12 : 3" with answer 4.
            int dividendo = operando1 * operando2;
            if (espacios)
                operacion = dividendo.ToString() + " : " + operando1.ToString();
            else
                operacion = dividendo.ToString() + ":" + operando1.ToString();
            resultado = operando2;
        }
        else if (tipoOperacion == TipoOperacion.resta)
        {
            // Subtraction draws the subtrahend first and then redraws operando1 above it, so the
            // result is at least 1.
            operando2 = UnityEngine.Random.Range(operando2Min[dificultad], operando2Max[dificultad] + 1);

            // The first operando1 draw acts only as an anchor for the cap. For example, a first
            // draw of 5, operando2 = 4 and a max of 20 give a range of 5 to 17.
            if (limitar)
                operando1 = UnityEngine.Random.Range(operando2 + 1, Mathf.Min(operando1Max[dificultad], operando1 + 12) + 1);
            else
                operando1 = UnityEngine.Random.Range(operando2 + 1, operando1Max[dificultad] + 1);

            if (espacios)
                operacion = operando1.ToString() + " - " + operando2.ToString();
            else
                operacion = operando1.ToString() + "-" + operando2.ToString();
            resultado = operando1 - operando2;
        }
        else if (tipoOperacion == TipoOperacion.combinadas)
        {
            operando2 = UnityEngine.Random.Range(operando2Min[dificultad], operando2Max[dificultad] + 1);
            int operando12 = operando1 + operando2;
            // The upper bound operando12 keeps the result at or above 0. With limitar, the lower
            // bound operando12 - 12 keeps it at or below 12. For example, 7 + 8 = 15 gives
            // operando3 >= 3.
            if (limitar)
                operando3 = UnityEngine.Random.Range(Mathf.Max(operando12 - 12, operando3Min[dificultad]), Mathf.Min(operando3Max[dificultad], operando12) + 1);
            else
                operando3 = UnityEngine.Random.Range(operando3Min[dificultad], Mathf.Min(operando3Max[dificultad], operando12) + 1);

            operacion = operando1.ToString() + "+" + operando2.ToString() + "-" + operando3.ToString();
            resultado = operando12 - operando3;
        }
        else if (tipoOperacion == TipoOperacion.multiplicacion)
        {
            // Integer division caps the product at 12. For example, operando1 = 5 gives 12 / 5 =
            // 2, so operando2 <= 2 and the product is at most 10. The operando1 > 0 test avoids
            // dividing by zero.
            if (operando1 > 0 && limitar)
                operando2 = UnityEngine.Random.Range(operando2Min[dificultad], Mathf.Min(operando2Max[dificultad], 12 / operando1) + 1);
            else
                operando2 = UnityEngine.Random.Range(operando2Min[dificultad], operando2Max[dificultad] + 1);

            if (espacios)
                operacion = operando1.ToString() + " x " + operando2.ToString();
            else
                operacion = operando1.ToString() + "x" + operando2.ToString();
            resultado = operando1 * operando2;
        }

        // This is reached for every type except counting, including colores, which ends up as "
        // =".
        if (signoIgual) operacion = operacion + " =";
    }


}
