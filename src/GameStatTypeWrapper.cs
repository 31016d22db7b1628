using System;

/// <summary>
/// Display text of a game stat value: play time as a duration, everything else as a count.
/// </summary>
public static class GameStatTypeWrapper
{
    public static string FormatValueForDisplay(int gameStatType, double value)
    {
        switch (gameStatType)
        {
            case GameStatType.PLAY_TIME:
                // Play time is kept in seconds.
                return Helpers.FormatTimeDaysHoursMinutesAndSeconds((int)value);
            default:
                return Math.Floor(value).SpecialFormat();
        }
    }
}
