using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Compact number text for money and damage: 999 → "999", 1234 → "1.23K", 1.5e6 → "1.5M", then
/// B, T and two-letter suffixes aa, ab ... zz for every further factor of 1000.
/// </summary>
public static class DoubleExtensions
{
    // Suffix of each power of 1000; index 0 is no suffix.
    private static List<string> mSuffixes;

    public static void Init()
    {
        mSuffixes = new List<string> { string.Empty, "K", "M", "B", "T" };
        for (char first = 'a'; first <= 'z'; first++)
        {
            for (char second = 'a'; second <= 'z'; second++)
            {
                mSuffixes.Add(string.Concat(first, second));
            }
        }
    }

    public static string SpecialFormat(this double value)
    {
        if (mSuffixes == null)
        {
            Init();
        }
        if (value < 0d)
        {
            return "-" + (-value).SpecialFormat();
        }
        if (value < 1000d)
        {
            // Cut (not rounded) to two decimals, so 999.999 stays below "1K".
            return (Math.Floor(value * 100d + 1e-9) / 100d).ToString("0.##", CultureInfo.InvariantCulture);
        }
        int group = (int)Math.Floor(Math.Log10(value) / 3d);
        double scaled = value / Math.Pow(1000d, group);
        // Float error can leave the scaled value just under 1 or at 1000; move to the right group.
        if (scaled < 1d)
        {
            group--;
            scaled *= 1000d;
        }
        else if (scaled >= 1000d)
        {
            group++;
            scaled /= 1000d;
        }
        // Three significant digits, cut: 1.23, 12.3, 123.
        string text;
        if (scaled < 10d)
        {
            text = (Math.Floor(scaled * 100d + 1e-9) / 100d).ToString("0.##", CultureInfo.InvariantCulture);
        }
        else if (scaled < 100d)
        {
            text = (Math.Floor(scaled * 10d + 1e-9) / 10d).ToString("0.#", CultureInfo.InvariantCulture);
        }
        else
        {
            text = Math.Floor(scaled + 1e-9).ToString("0", CultureInfo.InvariantCulture);
        }
        return text + mSuffixes[group];
    }
}
