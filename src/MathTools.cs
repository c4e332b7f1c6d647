/*
 * Static helpers for time strings and small Roman numerals.
 */
using UnityEngine;

public class MathTools : MonoBehaviour
{

    /// <summary>
    /// Formats seconds as zero-padded minutes and seconds: 125.7 gives 2 and 5, so "02:05".
    /// Negative input gives "--:--", and minutes above 9 are printed without padding.
    /// </summary>
    public static string formatTime(float elapsed)
    {
        if (elapsed < 0)
        {
            return "--:--";
        }
        int minutes = Mathf.FloorToInt(elapsed / 60F);
        int seconds = Mathf.FloorToInt(elapsed % 60F);
        string niceTime = minutes <= 9 ? "0" : string.Empty;
        niceTime = string.Concat(niceTime, minutes, ":");
        niceTime += (seconds <= 9 ? "0" : string.Empty) + seconds;
        return niceTime;
    }

    /// <summary>
    /// Only 1 to 5 map to numerals; every other value, including 0, returns "I".
    /// </summary>
    public static string GetRomanNumber(int n)
    {
        switch (n)
        {
            case 1:
                return "I";
            case 2:
                return "II";
            case 3:
                return "III";
            case 4:
                return "IV";
            case 5:
                return "V";
            default:
                return "I";
        }
    }
}
