using System;
using System.Globalization;

/// <summary>
/// Short money format: at most two decimals, cut, at every size, with K, M, B or T from 1,000 on,
/// e.g. 0.666 gives 0.66, 460 gives 460 and 1234 gives 1.23K.
/// </summary>
public static class NumbersTools
{
    private static readonly string[] Suffixes = { "", "K", "M", "B", "T" };

    public static string Format(double value)
    {
        int unit = 0;
        while (Math.Abs(value) >= 1000 && unit < Suffixes.Length - 1)
        {
            value /= 1000;
            unit++;
        }

        // Cut, not rounded, so 999,999 stays 999.99K rather than 1000K; the inner rounding only
        // drops floating-point noise such as 459.99999999999994 for 400 x 1.15.
        double shown = Math.Floor(Math.Round(value * 100, 6)) / 100;
        return shown.ToString("0.##", CultureInfo.InvariantCulture) + Suffixes[unit];
    }
}
