using System;
using System.Collections.Generic;

/// <summary>
/// Runs the timed bosses one after another: while a boss runs, earthworms may drop rubies, counted
/// in the boss's saved data; collecting bossFinalScore rubies before the time is up wins, running
/// out of time loses. Either way the rewards wait for ClaimRewards, which starts the next boss (or
/// the same one again after a loss).
/// A finished boss keeps isBossTimeOver set until claimed, with time left only if it was won.
/// Also counts down the watched-ad ruby drop boost and the cooldown of its offer.
/// </summary>
public class BossManager
{
    public delegate void BossFinished(bool playerWon);
    public static event BossFinished OnBossFinished;

    public delegate void ApplicationResumed();
    public static event ApplicationResumed OnApplicationResumed;

    // Added to the earthworm ruby drop chance (percent) while the watched-ad boost lasts.
    private const double RUBY_DROP_CHANCE_INCREASE_FROM_AD_PERCENT = 20d;

    private Player mPlayer;
    private float mTimeUntilShowAdOfferS;
    private float mRubyDropIncreaseTimeRemainingS;
    private DateTime mPausedDateTime;

    public BossManager(Player player)
    {
        mPlayer = player;
        StartBossIfNeeded();
    }

    /// <summary>
    /// The first boss not yet beaten; once all are beaten the last one is fought again.
    /// </summary>
    public DefBoss currentBossDef
    {
        get
        {
            List<DefBoss> bossDefs = Singleton<DefDataManager>.Instance.GetBossDefs();
            foreach (DefBoss bossDef in bossDefs)
            {
                if (bossDef.bossData.numTimesCompleted == 0)
                {
                    return bossDef;
                }
            }
            return bossDefs[bossDefs.Count - 1];
        }
    }

    /// <summary>
    /// A boss with no time left that is not over has not been started yet: it gets its full time.
    /// </summary>
    private void StartBossIfNeeded()
    {
        DefBoss bossDef = currentBossDef;
        DataBoss bossData = bossDef.bossData;
        if (!bossData.isBossTimeOver && bossData.timeRemainingS <= 0f)
        {
            bossData.timeRemainingS = bossDef.DurationInSeconds();
            bossData.numRubiesCollected = 0;
        }
    }

    public void Tick(float deltaTimeS)
    {
        if (mTimeUntilShowAdOfferS > 0f)
        {
            mTimeUntilShowAdOfferS = Math.Max(0f, mTimeUntilShowAdOfferS - deltaTimeS);
        }

        if (mRubyDropIncreaseTimeRemainingS > 0f)
        {
            mRubyDropIncreaseTimeRemainingS -= deltaTimeS;
            if (mRubyDropIncreaseTimeRemainingS <= 0f)
            {
                mRubyDropIncreaseTimeRemainingS = 0f;
                mPlayer.SetRubyDropChanceAdBonusPercent(0d);
            }
        }

        if (allowRubies)
        {
            DataBoss bossData = currentBossDef.bossData;
            bossData.timeRemainingS -= deltaTimeS;
            if (bossData.timeRemainingS <= 0f)
            {
                bossData.timeRemainingS = 0f;
                FinishBoss(false);
            }
        }
    }

    /// <summary>
    /// Counts rubies collected while the boss runs; reaching the boss's score wins it.
    /// </summary>
    public void AddBossRubies(int numRubies)
    {
        if (!allowRubies)
        {
            return;
        }
        DefBoss bossDef = currentBossDef;
        bossDef.bossData.numRubiesCollected += numRubies;
        if (bossDef.bossData.numRubiesCollected >= bossDef.bossFinalScore)
        {
            FinishBoss(true);
        }
    }

    private void FinishBoss(bool playerWon)
    {
        DefBoss bossDef = currentBossDef;
        bossDef.bossData.isBossTimeOver = true;

        if (Constants.LOG_ANALYTICS)
        {
            if (playerWon)
            {
                float durationHours = (bossDef.DurationInSeconds() - bossDef.bossData.timeRemainingS) / 3600f;
                Singleton<AnalyticsManager>.Instance.LogBossCompleted(bossDef, durationHours);
                if (bossDef.bossData.numTimesCompleted == 0)
                {
                    Singleton<AnalyticsManager>.Instance.LogBossFunnel(bossDef, bossDef.defId);
                }
            }
            else
            {
                Singleton<AnalyticsManager>.Instance.LogBossFailed(bossDef);
            }
        }

        if (OnBossFinished != null)
        {
            OnBossFinished(playerWon);
        }
    }

    /// <summary>
    /// A win counts the boss, gives its ruby reward and, the first time, its stat bonus (Player
    /// reads it from the won bosses). Then the next boss starts; after a loss the same one restarts.
    /// </summary>
    public void ClaimRewards()
    {
        DefBoss bossDef = currentBossDef;
        DataBoss bossData = bossDef.bossData;
        bool won = playerWon;
        bossData.isBossTimeOver = false;
        bossData.timeRemainingS = 0f;

        if (won)
        {
            bossData.numTimesCompleted++;
            Singleton<PlayerDataManager>.Instance.AddRubies(bossDef.rubyReward);
            if (bossData.numTimesCompleted == 1)
            {
                mPlayer.DamageMultipliersModified();
            }
        }

        StartBossIfNeeded();
    }

    /// <summary>
    /// Boosts the earthworm ruby drop chance for as long as the offer's cooldown.
    /// </summary>
    public void ApplyRubyDropIncreaseFromAdEffect()
    {
        mRubyDropIncreaseTimeRemainingS = Constants.MIN_SECONDS_BETWEEN_BOSS_RUBY_DROP_INCREASE_AD_OFFERS;
        mPlayer.SetRubyDropChanceAdBonusPercent(RUBY_DROP_CHANCE_INCREASE_FROM_AD_PERCENT);
    }

    public void ResetAdTimeOffer()
    {
        mTimeUntilShowAdOfferS = Constants.MIN_SECONDS_BETWEEN_BOSS_RUBY_DROP_INCREASE_AD_OFFERS;
    }

    /// <summary>
    /// Passed on by ClickGame. The time spent away counts against the boss and the ad timers.
    /// </summary>
    public void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            mPausedDateTime = DateTime.Now;
        }
        else
        {
            Tick((float)(DateTime.Now - mPausedDateTime).TotalSeconds);
            if (OnApplicationResumed != null)
            {
                OnApplicationResumed();
            }
        }
    }

    /// <summary>
    /// Rubies drop only while the current boss is running.
    /// </summary>
    public bool allowRubies { get { return !currentBossDef.bossData.isBossTimeOver; } }

    public bool bossRewardsReadyToClaim { get { return currentBossDef.bossData.isBossTimeOver; } }

    public bool playerWon
    {
        get
        {
            DataBoss bossData = currentBossDef.bossData;
            return bossData.isBossTimeOver && bossData.timeRemainingS > 0f;
        }
    }

    public int bossRubies { get { return currentBossDef.bossData.numRubiesCollected; } }

    public bool showIncreaseRubyDropChanceAdOffer { get { return mTimeUntilShowAdOfferS <= 0f; } }

    public float timeUntilShowRubyDropChanceIncreaseAdOfferS { get { return mTimeUntilShowAdOfferS; } }
}
