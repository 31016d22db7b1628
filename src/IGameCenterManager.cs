/// <summary>
/// Platform game services: leaderboard scores and achievement progress.
/// </summary>
public interface IGameCenterManager
{
    void ReportScoreForCategory(long score, string category);
    void ReportAchievementProgress(string gameCenterId, double percent);
}
