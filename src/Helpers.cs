using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Screen measures, prefab instancing, the level-up formulas and text formatting.
/// </summary>
public static class Helpers
{
    // A screen taller than this ratio (height / width) has a notch at the top.
    private const float IPHONE_X_MIN_SCREEN_RATIO = 2.1f;

    public static bool isIphoneX
    {
        get
        {
            return (float)Screen.height / Screen.width > IPHONE_X_MIN_SCREEN_RATIO;
        }
    }

    /// <summary>
    /// The screen in world units: pixels divided by the asset scale, e.g. 1080 x 1920 at 3x gives
    /// 360 x 640.
    /// </summary>
    public static Rect ScreenExtents
    {
        get
        {
            return new Rect(0f, 0f, (float)Screen.width / Constants.TEXTURE_QUALITY, (float)Screen.height / Constants.TEXTURE_QUALITY);
        }
    }

    public static float ScreenExtentsWidth
    {
        get { return ScreenExtents.width; }
    }

    public static float ScreenExtentsHeight
    {
        get { return ScreenExtents.height; }
    }

    public static float ScreenCenterX
    {
        get { return ScreenExtentsWidth / 2f; }
    }

    public static float ScreenCenterY
    {
        get { return ScreenExtentsHeight / 2f; }
    }

    public static T CreateInstance<T>(GameObject prefab, Transform parent, bool worldPositionStays = true) where T : Component
    {
        GameObject go = UnityEngine.Object.Instantiate(prefab, parent, worldPositionStays);
        return go.GetComponent<T>();
    }

    /// <summary>
    /// Instantiates the prefab of that name from Resources, under parent or at the root.
    /// </summary>
    public static T CreateInstance<T>(string prefabName, Transform parent = null) where T : Component
    {
        GameObject prefab = Resources.Load<GameObject>(prefabName);
        GameObject go = (parent != null) ? UnityEngine.Object.Instantiate(prefab, parent) : UnityEngine.Object.Instantiate(prefab);
        return go.GetComponent<T>();
    }

    public static void ShuffleFisherYates<T>(List<T> list)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            int j = UnityEngine.Random.Range(0, i + 1);
            T temp = list[i];
            list[i] = list[j];
            list[j] = temp;
        }
    }

    /// <summary>
    /// True with the given chance, e.g. 0.2 is true one time in five.
    /// </summary>
    public static bool ChanceRoll(double chance01)
    {
        return UnityEngine.Random.value < chance01;
    }

    #region level-up formulas
    /// <summary>
    /// Cost of going from level to level + 1.
    /// </summary>
    public static double CalculateLevelUpCost(int level, double baseCost, double costMultiplier)
    {
        return baseCost * Math.Pow(costMultiplier, level);
    }

    /// <summary>
    /// Cost of the numLevels levels after curLevel, each priced by CalculateLevelUpCost.
    /// </summary>
    public static double CalculateTotalLevelUpCost(int numLevels, int curLevel, double baseCost, double costMultiplier)
    {
        double total = 0d;
        for (int i = 0; i < numLevels; i++)
        {
            total += CalculateLevelUpCost(curLevel + i, baseCost, costMultiplier);
        }
        return total;
    }

    /// <summary>
    /// The most levels whose total cost (summed as CalculateTotalLevelUpCost does) fits in money.
    /// </summary>
    public static int CalculateNumLevelUpsCanBuy(double money, int curLevel, double baseCost, double costMultiplier)
    {
        int numLevels = 0;
        double total = 0d;
        while (true)
        {
            double nextTotal = total + CalculateLevelUpCost(curLevel + numLevels, baseCost, costMultiplier);
            if (nextTotal > money)
            {
                return numLevels;
            }
            total = nextTotal;
            numLevels++;
        }
    }

    /// <summary>
    /// Damage per second of a digger at a level: 0 at level 0, then baseDps * level grown by
    /// dpsMultiplier for each level after the first.
    /// </summary>
    public static double CalculateDps(int level, double baseDps, double dpsMultiplier)
    {
        return level == 0 ? 0d : baseDps * level * Math.Pow(dpsMultiplier, level - 1);
    }

    public static double CalculateDpsIncrease(int numLevels, int curLevel, double baseDps, double dpsMultiplier)
    {
        return CalculateDps(curLevel + numLevels, baseDps, dpsMultiplier) - CalculateDps(curLevel, baseDps, dpsMultiplier);
    }

    /// <summary>
    /// Tap damage of the hero at a level, the same shape as CalculateDps.
    /// </summary>
    public static double CalculateClickDamage(int level, double damagePerLevel, double damageMultiplier)
    {
        return level == 0 ? 0d : damagePerLevel * level * Math.Pow(damageMultiplier, level - 1);
    }

    public static double CalculateDamageIncrease(int numLevels, int curLevel, double damagePerLevel, double damageMultiplier)
    {
        return CalculateClickDamage(curLevel + numLevels, damagePerLevel, damageMultiplier) - CalculateClickDamage(curLevel, damagePerLevel, damageMultiplier);
    }
    #endregion

    #region formatting
    /// <summary>
    /// withUnits gives "1h 5m 3s" (leading zero units left out), otherwise a clock "1:05:03" or
    /// "5:03" when under an hour.
    /// </summary>
    public static string FormatTimeHoursMinutesAndSeconds(int seconds, bool withUnits)
    {
        int hours = seconds / 3600;
        int minutes = (seconds % 3600) / 60;
        int secs = seconds % 60;
        if (withUnits)
        {
            if (hours > 0)
            {
                return string.Format("{0}h {1}m {2}s", hours, minutes, secs);
            }
            if (minutes > 0)
            {
                return string.Format("{0}m {1}s", minutes, secs);
            }
            return string.Format("{0}s", secs);
        }
        if (hours > 0)
        {
            return string.Format("{0}:{1:00}:{2:00}", hours, minutes, secs);
        }
        return string.Format("{0}:{1:00}", minutes, secs);
    }

    /// <summary>
    /// "2d 03:04:05", or "03:04:05" when under a day.
    /// </summary>
    public static string FormatTimeDaysHoursMinutesAndSeconds(int seconds)
    {
        int days = seconds / 86400;
        int hours = (seconds % 86400) / 3600;
        int minutes = (seconds % 3600) / 60;
        int secs = seconds % 60;
        string clock = string.Format("{0:00}:{1:00}:{2:00}", hours, minutes, secs);
        return days > 0 ? string.Format("{0}d {1}", days, clock) : clock;
    }

    /// <summary>
    /// e.g. 1234 gives "1,234 m".
    /// </summary>
    public static string GetFormattedDepth(int meters)
    {
        return meters.ToString("N0", CultureInfo.InvariantCulture) + " m";
    }
    #endregion
}
