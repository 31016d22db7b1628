/// <summary>
/// Persistent owner of the platform game services manager, reached through the static manager
/// property.
/// </summary>
public class GameCenterManagerBase : Singleton<GameCenterManagerBase>
{
    private IGameCenterManager mManager;

    public static IGameCenterManager manager
    {
        get
        {
            return Singleton<GameCenterManagerBase>.Instance.mManager;
        }
    }

    private void Awake()
    {
        mManager = new GameCenterManagerMobile();
    }

    /// <summary>
    /// The banner shown when an achievement level is reached; the platform shows none here, so it
    /// is logged.
    /// </summary>
    public void ShowAchievementCompleteNotification(DefAchievement def)
    {
        Session.Log("Achievement level reached: {0} ({1})", def.defId, def.description);
    }
}
