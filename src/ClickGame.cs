using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The dig itself: taps and owned diggers damage the current dirt layer, a destroyed layer pays its
/// money and fossils and the tiles scroll to the next one; also spawns earthworms, ticks the bosses
/// and runs the Big Bang. Created from the "ClickGame" prefab by SceneClickGame.
/// </summary>
public class ClickGame : Singleton<ClickGame>
{
    public delegate void PlanetCompleted(DefPlanet planetDef);
    public static event PlanetCompleted OnPlanetCompleted;

    // A layer destroyed quicker than this scrolls away with the fast transition.
    private const float MAX_LAYER_TIME_FOR_FAST_DIGGING_S = 1f;
    private const float SECONDS_WITHOUT_TAPS_BEFORE_SLEEPING = 10f;
    private const float MIN_SECONDS_BETWEEN_EARTHWORMS = 20f;
    private const float MAX_SECONDS_BETWEEN_EARTHWORMS = 30f;
    // Every third earthworm clicked drops diamonds instead of coins.
    private const int EARTHWORMS_PER_DIAMOND_DROP = 3;

    // Diggers stand in rows on the ground above the first layer, in digger def order.
    private const int DIGGERS_PER_ROW = 5;
    private const float DIGGERS_START_X = 60f;
    private const float DIGGERS_GAP_X = 60f;
    private const float DIGGERS_OFFSET_FROM_TOP_OF_SCREEN = 180f;
    private const float DIGGERS_GAP_Y = 20f;
    private const float EARTHWORM_MIN_X = 40f;
    private const float EARTHWORM_MAX_X = 320f;
    private const float EARTHWORM_OFFSET_FROM_TOP_OF_SCREEN = 215f;

    public Hero hero;
    public IsoTileHandler isoTileHandler;
    public DirtTopArea dirtTopArea;
    public GameHud gameHud;
    public GameObject charactersParent;

    private Player mPlayer;
    private BossManager mBossManager;
    private PlanetTimeline mPlanetTimeline;
    private DirtLayerLogic mDirtLayerLogic;
    private int mBuyQuantityAmount = 1;

    private bool mWaitingForNextLayer;
    private float mCurLayerTimeS;
    private float mTimeSinceLastTapS;
    private bool mSleeping;

    private Earthworm mEarthwormPrefab;
    private Earthworm mCurEarthworm;
    private float mTimeUntilNextEarthwormS;

    private Dictionary<int, Digger> mDiggersByDefId = new Dictionary<int, Digger>();

    private void Awake()
    {
        RegisterInstance();
        DefPlanet planetDef = Singleton<PlayerDataManager>.Instance.activePlanetDef;
        mPlanetTimeline = new PlanetTimeline(planetDef);
        mDirtLayerLogic = new DirtLayerLogic(planetDef, curLayerId);
        mPlayer = new Player();
        mBossManager = new BossManager(mPlayer);
        mEarthwormPrefab = Resources.Load<Earthworm>("Earthworm");
        mTimeUntilNextEarthwormS = Random.Range(MIN_SECONDS_BETWEEN_EARTHWORMS, MAX_SECONDS_BETWEEN_EARTHWORMS);
    }

    private void OnEnable()
    {
        IsoTileHandler.OnDirtLayerDestroyed += HandleDirtLayerDestroyed;
        DiggerListItem.OnDiggerFirstLevelPurchased += HandleDiggerFirstLevelPurchased;
    }

    private void OnDisable()
    {
        IsoTileHandler.OnDirtLayerDestroyed -= HandleDirtLayerDestroyed;
        DiggerListItem.OnDiggerFirstLevelPurchased -= HandleDiggerFirstLevelPurchased;
    }

    private void Start()
    {
        gameHud.Init();
        isoTileHandler.Init(curLayerId, mPlanetTimeline, dirtTopArea);
        // The hero stands where the prefab placed it; its extra sprites sort from there, as a
        // digger's do once it is placed.
        hero.UpdateExtraSpritesSortingOrder();

        foreach (DefDigger diggerDef in Singleton<DefDataManager>.Instance.GetDiggerDefs())
        {
            if (diggerDef.diggerData.level > 0)
            {
                CreateDigger(diggerDef.defId);
            }
        }

        if (!Singleton<PlayerDataManager>.Instance.FlagIsSet(FlagType.PRIVACY_POLICY_ACCEPTED))
        {
            Singleton<PopupManager>.Instance.ShowPopupOnStack<PopupPrivacyConfirmation>(null, true, 0.8f);
        }
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0) && !Singleton<PopupManager>.Instance.popupIsShowing && !Singleton<ModalDialogManager>.Instance.dialogIsShowing)
        {
            HandleTap();
        }

        if (mPlayer.dps > 0d)
        {
            DealDamage(mPlayer.dps * Time.deltaTime);
        }

        if (!mWaitingForNextLayer)
        {
            mCurLayerTimeS += Time.deltaTime;
        }

        // The hero dozes off once, after a while without taps; the next tap wakes it with a dig.
        mTimeSinceLastTapS += Time.deltaTime;
        if (!mSleeping && mTimeSinceLastTapS >= SECONDS_WITHOUT_TAPS_BEFORE_SLEEPING)
        {
            mSleeping = true;
            hero.PlaySleepAnimation();
        }

        UpdateEarthworms();
        mBossManager.Tick(Time.deltaTime);
    }

    private void OnApplicationPause(bool paused)
    {
        mBossManager.OnApplicationPause(paused);
    }

    private void HandleTap()
    {
        Singleton<PlayerDataManager>.Instance.ModifyStat(GameStatType.TAPS, 1d);
        Singleton<PlayerDataManager>.Instance.ModifyStat(GameStatType.CUR_GAME_TAPS, 1d);
        hero.PlayDigAnimation();
        mTimeSinceLastTapS = 0f;
        mSleeping = false;
        DealDamage(mPlayer.clickDamage);
    }

    /// <summary>
    /// Damage dealt while the destroyed layer scrolls away is lost.
    /// </summary>
    private void DealDamage(double damage)
    {
        if (mWaitingForNextLayer)
        {
            return;
        }
        if (mDirtLayerLogic.DealDamage(damage))
        {
            DirtLayerDestroyed();
        }
    }

    private void DirtLayerDestroyed()
    {
        PlayerDataManager playerDataManager = Singleton<PlayerDataManager>.Instance;
        playerDataManager.AddMoney(mDirtLayerLogic.moneyRawValueNoObsidianOrFinalLayerInAreaMultipliers * mPlayer.totalMoneyMultiplier);
        playerDataManager.ModifyStat(GameStatType.TOTAL_GROUND_LAYERS_DESTROYED, 1d);
        playerDataManager.ModifyStat(GameStatType.CUR_GAME_NORMAL_GROUND_LAYERS_DESTROYED, 1d);
        playerDataManager.AddPendingPrestigeFossils(mPlanetTimeline.planetDef.fossilsPerLayer);

        // Past the last diggable layer the depth stays at the bottom; the layers below it repeat it.
        if (curLayerId < mPlanetTimeline.numDiggableLayers)
        {
            playerDataManager.curLayerId = curLayerId + 1;
            if (curLayerId == mPlanetTimeline.numDiggableLayers)
            {
                PlanetComplete();
            }
        }

        mWaitingForNextLayer = true;
        isoTileHandler.DestroyBlockLayer(mCurLayerTimeS < MAX_LAYER_TIME_FOR_FAST_DIGGING_S);
    }

    private void PlanetComplete()
    {
        DefPlanet planetDef = mPlanetTimeline.planetDef;
        DataPlanet planetData = planetDef.planetData;
        planetData.currentlyComplete = true;
        planetData.numTimesCompleted++;

        if (Constants.LOG_ANALYTICS)
        {
            Singleton<AnalyticsManager>.Instance.LogPlanetComplete(planetDef);
            if (planetData.numTimesCompleted == 1)
            {
                Singleton<AnalyticsManager>.Instance.LogPlanetCompleteFirstTime(planetDef);
            }
        }

        if (OnPlanetCompleted != null)
        {
            OnPlanetCompleted(planetDef);
        }
    }

    private void HandleDirtLayerDestroyed()
    {
        mDirtLayerLogic.SetLayer(curLayerId);
        mWaitingForNextLayer = false;
        mCurLayerTimeS = 0f;
    }

    private void HandleDiggerFirstLevelPurchased(int diggerDefId)
    {
        CreateDigger(diggerDefId);
    }

    private void CreateDigger(int diggerDefId)
    {
        if (mDiggersByDefId.ContainsKey(diggerDefId))
        {
            return;
        }
        List<DefDigger> diggerDefs = Singleton<DefDataManager>.Instance.GetDiggerDefs();
        int index = diggerDefs.IndexOf(Singleton<DefDataManager>.Instance.GetDiggerDef(diggerDefId));

        Digger digger = Helpers.CreateInstance<Digger>("Digger", charactersParent.transform);
        digger.transform.SetLocalPositionXY(DIGGERS_START_X + (index % DIGGERS_PER_ROW) * DIGGERS_GAP_X,
                                            Helpers.ScreenExtentsHeight - DIGGERS_OFFSET_FROM_TOP_OF_SCREEN - (index / DIGGERS_PER_ROW) * DIGGERS_GAP_Y);
        digger.Init(diggerDefId);
        digger.UpdateExtraSpritesSortingOrder();
        mDiggersByDefId.Add(diggerDefId, digger);
    }

    /// <summary>
    /// One earthworm at a time; the wait for the next starts once the last one has gone back down.
    /// </summary>
    private void UpdateEarthworms()
    {
        if (mCurEarthworm != null && mCurEarthworm.gameObject.activeSelf)
        {
            return;
        }
        mTimeUntilNextEarthwormS -= Time.deltaTime;
        if (mTimeUntilNextEarthwormS > 0f)
        {
            return;
        }
        mTimeUntilNextEarthwormS = Random.Range(MIN_SECONDS_BETWEEN_EARTHWORMS, MAX_SECONDS_BETWEEN_EARTHWORMS);

        PlayerDataManager playerDataManager = Singleton<PlayerDataManager>.Instance;
        double earthwormsClicked = playerDataManager.ReadStat(GameStatType.EARTHWORMS_CLICKED);

        mCurEarthworm = ObjectPool.Spawn(mEarthwormPrefab, charactersParent.transform);
        mCurEarthworm.transform.SetLocalPositionXY(Random.Range(EARTHWORM_MIN_X, EARTHWORM_MAX_X), Helpers.ScreenExtentsHeight - EARTHWORM_OFFSET_FROM_TOP_OF_SCREEN);
        // E.g. with 2 clicked and none dropped yet, this one would be the third and drops diamonds;
        // it keeps being offered until one is clicked.
        mCurEarthworm.SetDropDiamonds(earthwormsClicked + 1d >= (playerDataManager.numEarthwormsDroppedDiamonds + 1) * EARTHWORMS_PER_DIAMOND_DROP);
        mCurEarthworm.ShowTutorial(earthwormsClicked < 0.5d);
    }

    /// <summary>
    /// Earthworm and free diamond rewards go straight into the player's currencies; rubies also
    /// count for the running boss.
    /// </summary>
    public void CreateItemDrops(ItemDropType type, double amount, Vector3 localPosition = default(Vector3))
    {
        switch (type)
        {
            case ItemDropType.DIAMOND:
                Singleton<PlayerDataManager>.Instance.AddDiamonds((int)amount);
                break;
            case ItemDropType.COIN:
                Singleton<PlayerDataManager>.Instance.AddMoney(amount);
                break;
            case ItemDropType.RUBY:
                Singleton<PlayerDataManager>.Instance.AddRubies((int)amount);
                mBossManager.AddBossRubies((int)amount);
                break;
        }
    }

    /// <summary>
    /// Big Bang: banks the pending fossils (doubled when paid for), resets the run and reloads the
    /// scene, which builds a fresh ClickGame from layer 0.
    /// </summary>
    public void Prestige(bool doubleFossils)
    {
        double fossilsGained = Singleton<PlayerDataManager>.Instance.curPendingPrestigeFossils;
        if (doubleFossils)
        {
            fossilsGained *= 2d;
        }
        Singleton<PlayerDataManager>.Instance.PrestigeReset(fossilsGained);
        mPlayer.DamageMultipliersModified();
        Singleton<SceneManagerFentatra>.Instance.ChangeScene(SceneType.ClickGame.ToString(), false);
    }

    /// <summary>
    /// 1, 10, 100, then as many as affordable (-1), then back to 1.
    /// </summary>
    public void CycleBuyQuantity()
    {
        switch (mBuyQuantityAmount)
        {
            case 1:
                mBuyQuantityAmount = 10;
                break;
            case 10:
                mBuyQuantityAmount = 100;
                break;
            case 100:
                mBuyQuantityAmount = -1;
                break;
            default:
                mBuyQuantityAmount = 1;
                break;
        }
    }

    public int buyQuantityAmount
    {
        get { return mBuyQuantityAmount; }
        set { mBuyQuantityAmount = value; }
    }

    public Player player { get { return mPlayer; } }
    public BossManager bossManager { get { return mBossManager; } }
    public PlanetTimeline planetTimeline { get { return mPlanetTimeline; } }
    public DirtLayerLogic dirtLayerLogic { get { return mDirtLayerLogic; } }
    public int curLayerId { get { return Singleton<PlayerDataManager>.Instance.curLayerId; } }
}
