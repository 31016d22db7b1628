using UnityEngine;

/// <summary>
/// Game services through the platform's Social API. A reported achievement is recorded as synced
/// once the service accepts it.
/// </summary>
public class GameCenterManagerMobile : IGameCenterManager
{
    public void ReportScoreForCategory(long score, string category)
    {
        Social.ReportScore(score, category, success => {
            Session.Log("GameCenter score {0} for {1} reported: {2}", score, category, success);
        });
    }

    public void ReportAchievementProgress(string gameCenterId, double percent)
    {
        Social.ReportProgress(gameCenterId, percent, success => {
            Session.Log("GameCenter achievement {0} at {1}% reported: {2}", gameCenterId, percent, success);
            if (success)
            {
                Singleton<PlayerDataManager>.Instance.achievementManager.RecordAchievementSyncSuccess(gameCenterId);
            }
        });
    }
}
