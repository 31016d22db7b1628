/// <summary>
/// Leaderboard ids. The game names a leaderboard by a short key; the platform id adds the prefix.
/// </summary>
public class GameCenterLeaderboardType
{
    private const string LEADERBOARD_ID_PREFIX = "leaderboard.";

    public static string GetLeaderboardTypeName(string key)
    {
        return LEADERBOARD_ID_PREFIX + key;
    }
}
