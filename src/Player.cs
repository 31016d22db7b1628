using System.Collections.Generic;

/// <summary>
/// The player's damage and money figures: tap damage, digger damage per second and the multipliers
/// from achievements, fossils, digger upgrades and won bosses.
/// </summary>
public class Player
{
    public delegate void DpsModified();
    public static event DpsModified OnDpsModified;

    public delegate void DiggerDamageMultiplierModified();
    public static event DiggerDamageMultiplierModified OnDiggerDamageMultiplierModified;

    public delegate void HeroDamageMultiplierModified();
    public static event HeroDamageMultiplierModified OnHeroDamageMultiplierModified;

    private double mClickDamageNoMultipliers;
    private double mDps;
    // Achievement bonuses are fractions, e.g. 0.25 for a 25% reward.
    private double mDamageMultiplierAchievements;
    private double mMoneyMultiplierAchievements;
    private double mRubyDropChanceAdBonusPercent;

    public Player()
    {
        ApplyAchievementBonuses();
        DefHero heroDef = Singleton<DefDataManager>.Instance.GetHeroDefs()[0];
        SetClickDamage(heroDef.totalClickDamageAtLevel(heroDef.heroData.level, true));
        RecalculateDps();
    }

    /// <summary>
    /// Adds up the rewards of every achievement level already cleared, as AchievementManager adds
    /// them when a level is cleared.
    /// </summary>
    private void ApplyAchievementBonuses()
    {
        mDamageMultiplierAchievements = 0d;
        mMoneyMultiplierAchievements = 0d;
        List<DataAchievement> achievementDataList = Singleton<PlayerDataManager>.Instance.gameSave.achievementData;
        foreach (DataAchievement data in achievementDataList)
        {
            DefAchievement def = data.achievementDef;
            for (int level = 0; level < data.level; ++level)
            {
                double statBonus = def.GetRewardValue(level) / 100.0;
                switch ((PlayerStatType)def.playerStatTypeDefId)
                {
                    case PlayerStatType.DamageMultiplierAchievements:
                        mDamageMultiplierAchievements += statBonus;
                        break;
                    case PlayerStatType.MoneyMultiplierAchievements:
                        mMoneyMultiplierAchievements += statBonus;
                        break;
                }
            }
        }
    }

    public void ModifyDamageMultiplierAchievements(double delta)
    {
        mDamageMultiplierAchievements += delta;
        DamageMultipliersModified();
    }

    public void ModifyMoneyMultiplierAchievements(double delta)
    {
        mMoneyMultiplierAchievements += delta;
    }

    /// <summary>
    /// Call after anything the damage multipliers read has changed (fossils, won bosses); tells the
    /// listeners and recalculates the dps.
    /// </summary>
    public void DamageMultipliersModified()
    {
        if (OnDiggerDamageMultiplierModified != null)
        {
            OnDiggerDamageMultiplierModified();
        }
        if (OnHeroDamageMultiplierModified != null)
        {
            OnHeroDamageMultiplierModified();
        }
        RecalculateDps();
    }

    /// <summary>
    /// Sums every owned digger's damage with its upgrade multiplier and the global digger multiplier.
    /// </summary>
    public void RecalculateDps()
    {
        double multiplier = totalDiggerDamageMultiplier;
        double dps = 0d;
        foreach (DefDigger diggerDef in Singleton<DefDataManager>.Instance.GetDiggerDefs())
        {
            if (diggerDef.diggerData.level > 0)
            {
                dps += diggerDef.diggerData.currentDpsNoMultipliers * DpsMultiplierForDigger(diggerDef.defId) * multiplier;
            }
        }
        mDps = dps;
        if (OnDpsModified != null)
        {
            OnDpsModified();
        }
    }

    /// <summary>
    /// The product of the digger's purchased upgrades, e.g. two x2 upgrades give 4.
    /// </summary>
    public double DpsMultiplierForDigger(int diggerDefId)
    {
        double multiplier = 1d;
        foreach (DefDiggerUpgrade upgradeDef in Singleton<DefDataManager>.Instance.GetDiggerDef(diggerDefId).diggerUpgradeDefs)
        {
            if (upgradeDef.diggerUpgradeData.isPurchased)
            {
                multiplier *= upgradeDef.dpsMultiplier;
            }
        }
        return multiplier;
    }

    /// <summary>
    /// The hero's damage before the hero damage multiplier.
    /// </summary>
    public void SetClickDamage(double clickDamage)
    {
        mClickDamageNoMultipliers = clickDamage;
    }

    /// <summary>
    /// Base value from the game data plus the bonuses of won bosses. The two multiplier stats are
    /// fractions (data percents / 100) plus the achievement bonuses; the ruby chance also takes the
    /// watched-ad boost while it lasts.
    /// </summary>
    public double ReadStat(PlayerStatType type)
    {
        double value = Singleton<DefDataManager>.Instance.GetPlayerStatBaseValue(type);
        foreach (DefBoss bossDef in Singleton<DefDataManager>.Instance.GetBossDefs())
        {
            if (bossDef.bossData.numTimesCompleted > 0 && (PlayerStatType)bossDef.statBonusPlayerStatTypeDefId == type)
            {
                value += bossDef.statBonusValue;
            }
        }
        switch (type)
        {
            case PlayerStatType.DamageMultiplierAchievements:
                return value / 100.0 + mDamageMultiplierAchievements;
            case PlayerStatType.MoneyMultiplierAchievements:
                return value / 100.0 + mMoneyMultiplierAchievements;
            case PlayerStatType.EarthwormRubyDropPercentChance:
                return value + mRubyDropChanceAdBonusPercent;
            default:
                return value;
        }
    }

    /// <summary>
    /// Set by BossManager while the watched-ad boost runs, back to 0 when it ends.
    /// </summary>
    public void SetRubyDropChanceAdBonusPercent(double percent)
    {
        mRubyDropChanceAdBonusPercent = percent;
    }

    public double clickDamage { get { return mClickDamageNoMultipliers * totalHeroDamageMultiplier; } }

    public double dps { get { return mDps; } }

    public double damageBonusPerFossilPercent { get { return Singleton<DefDataManager>.Instance.damageBonusPerFossilPercent; } }

    public double totalFossilDamageBonusPercent { get { return damageBonusPerFossilPercent; } }

    /// <summary>
    /// 1 + fossils * bonus per fossil, e.g. 30 fossils at 10% give 4.
    /// </summary>
    private double fossilDamageMultiplier
    {
        get { return 1d + Singleton<PlayerDataManager>.Instance.curFossils * (totalFossilDamageBonusPercent / 100d); }
    }

    public double totalDiggerDamageMultiplier
    {
        get { return (1d + ReadStat(PlayerStatType.DamageMultiplierAchievements)) * fossilDamageMultiplier; }
    }

    public double totalHeroDamageMultiplier
    {
        get { return (1d + ReadStat(PlayerStatType.DamageMultiplierAchievements)) * fossilDamageMultiplier; }
    }

    public double totalMoneyMultiplier
    {
        get { return 1d + ReadStat(PlayerStatType.MoneyMultiplierAchievements); }
    }

    // Nothing in the game data lowers level-up costs.
    public double allDiggersLevelUpCostReduction { get { return 1d; } }

    public double heroLevelUpCostReduction { get { return 1d; } }
}
