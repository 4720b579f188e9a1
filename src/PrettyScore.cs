/*
 * Formats a score as a whole number below 1000, otherwise as thousands with a k or millions with
 * an m, each with one decimal.
 */
using UnityEngine;

public static class PrettyScore {
    public static string BeautifyScore(float score)
    {
        if (score < 1000f)
        {
            return score.ToString("0"); //smaller than 1 000
        }
        else if (score < 1000000f)
        {
            float x = score / 1000f;
            return x.ToString("0.0") + "k"; //between 1 000 - 1 000 000
        }
        else
        {
            float x = score / 1000000f;
            return x.ToString("0.0") + "m"; //bigger than 1 000 000
        }
    }
}
