/*
 * Helpers for the screens: the text of prices, amounts and timers, and the share the collection
 * progress bar shows.
 */
using System.Globalization;

public static class GameHelper
{
    private static readonly string[] Suffixes = { "", "K", "M", "B", "T", "Qa", "Qi", "Sx", "Sp", "Oc", "No", "Dc" };

    /// <summary>
    /// Below 1000 the value is written with at most one decimal: 2.8, 560. From 1000 up, a short
    /// form divides by thousands and adds a suffix with at most two decimals (1.35K, 40M); the
    /// full form writes the whole number with thousands separators (1,350).
    /// </summary>
    public static string FormatPrice(double value, bool shortForm = false)
    {
        if (value < 1000.0)
        {
            return value.ToString("0.#", CultureInfo.InvariantCulture);
        }

        if (!shortForm)
        {
            return System.Math.Floor(value).ToString("#,0", CultureInfo.InvariantCulture);
        }

        int suffix = 0;
        while (value >= 1000.0 && suffix < Suffixes.Length - 1)
        {
            value /= 1000.0;
            suffix++;
        }
        return (System.Math.Floor(value * 100.0) / 100.0).ToString("0.##", CultureInfo.InvariantCulture) + Suffixes[suffix];
    }

    /// <summary>
    /// The share of the universe's cats the player has opened, from 0 to 1.
    /// </summary>
    public static float GetFakeAmountProgressOpenedCat()
    {
        int countCats = CatsAndUniversesDB.GetCountCatsInUniverse(PlayerData.PlayerProgressData.GetActualUniverse);
        return (float)PlayerData.PlayerProgressData.GetCountOpenedCats() / countCats;
    }

    /// <summary>
    /// Hours, minutes and seconds as a timer shows them: 01:05:09.
    /// </summary>
    public static string GetTimeStringLikeTimer(int hours, int minutes, int seconds)
    {
        return string.Format("{0:00}:{1:00}:{2:00}", hours, minutes, seconds);
    }
}
