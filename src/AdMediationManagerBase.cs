/// <summary>
/// Holds one IAdMediationManager, creating and initializing an AdMediationManagerMobile in Awake
/// and exposing it through the static manager property. OnEnable and OnDisable forward to it, so
/// Awake must run first.
/// </summary>
public class AdMediationManagerBase : PersistentSingleton<AdMediationManagerBase>
{
    protected IAdMediationManager mManager;

    public static IAdMediationManager manager
    {
        get
        {
            return Singleton<AdMediationManagerBase>.Instance.mManager;
        }
    }

    public override void Awake()
    {
        base.Awake();
        Singleton<AdMediationManagerBase>.Instance.mManager = new AdMediationManagerMobile();
        Singleton<AdMediationManagerBase>.Instance.mManager.Init();
    }

    public void OnEnable()
    {
        mManager.OnEnable();
    }

    public void OnDisable()
    {
        mManager.OnDisable();
    }

    public void OnDestroy()
    {
    }
}
