/*
 * Keeps the loaded save in memory and changes its currencies, stats, flags, tutorials and purchase
 * state, raising the matching static event after each currency or purchase change. Awake registers
 * the singleton, opens or creates the save file, links it to the defs and builds a new
 * AchievementManager; LinkSaveData repeats that linking when a pending base64 save replaces the
 * data. Stats change through ModifyStat, which grows the stats list as needed and asks the
 * achievement manager to check that stat, so resets and per-frame play time can also complete
 * achievements. Pausing saves and stamps the time, resuming reports the seconds since then, and
 * purchases and prestige save at once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Owns the player's save: currencies, stats, flags, tutorials and the data linked to every def.
/// Raises static events after each currency change and saves on pause, quit and purchases.
/// </summary>
public class PlayerDataManager : Singleton<PlayerDataManager>
{
	/// <summary>
	/// Raised on resume with the seconds since the pause (or since the last ResetPrevDateTime) and
	/// the current local time.
	/// </summary>
	public delegate void ApplicationResumed( float elapsedTimeS, DateTime curDateTime );
	public static event ApplicationResumed OnApplicationResumed;

	public delegate void FossilsModified();
	public static event FossilsModified OnFossilsModified;

	public delegate void DiamondsModified( int totalDiamonds, int deltaDiamonds );
	public static event DiamondsModified OnDiamondsModified;

	public delegate void MoneyModified( double totalMoney, double deltaMoney );
	public static event MoneyModified OnMoneyModified;

	public delegate void RubiesModified( int totalRubies, int deltaRubies );
	public static event RubiesModified OnRubiesModified;

	public delegate void RubyPackPurchased();
	public static event RubyPackPurchased OnRubyPackPurchased;

	public delegate void StarterPackPurchased();
	public static event StarterPackPurchased OnStarterPackPurchased;

	/// <summary>
	/// Appended straight to Application.persistentDataPath, which is why it starts with a slash.
	/// </summary>
	private const string SAVE_FILE_NAME = "/save.ttd";

	/// <summary>
	/// Base64 save data to apply on the next CheckAndLoadPendingBase64SaveData (debug menu, tests).
	/// </summary>
	public static string pendingBase64SaveData;

	public DataAccount accountData;
	public GameSave gameSave;
	public AchievementManager achievementManager;

	private GameSaveManager mGameSaveManager;
	private DateTime mPrevDateTime;
	private string mCurSongName;

	private void Awake()
	{
		// Registered first: the AchievementManager made below reads Instance.
		RegisterInstance();
		mGameSaveManager = new GameSaveManager(Application.persistentDataPath + SAVE_FILE_NAME);
		// Read before CreateNewSaveData, so a brand new save is written to disk once it has been
		// linked.
		bool isNewSave = !mGameSaveManager.dataExists;
		if( isNewSave )
		{
			Session.Log("PlayerDataManager - no save data found, creating new save data");
			mGameSaveManager.CreateNewSaveData(Constants.GAME_SAVE_VERSION);
		}

		LinkSaveData();
		// Starts the pause clock at launch, so a resume with no pause before it measures from
		// here.
		mPrevDateTime = DateTime.Now;

		if( isNewSave )
		{
			Save();
		}
	}

	/// <summary>
	/// Takes the save manager's data, links it to the defs and rebuilds the achievement cache.
	/// </summary>
	private void LinkSaveData()
	{
		accountData = mGameSaveManager.accountData;
		gameSave = mGameSaveManager.gameSave;
		Singleton<DefDataManager>.Instance.LinkPlayerData(gameSave);

		achievementManager = new AchievementManager();
		achievementManager.CacheValues(gameSave.achievementData);
	}

	/// <summary>
	/// Counts play time in seconds while the game runs.
	/// </summary>
	private void Update()
	{
		// Time.deltaTime is seconds since the last frame, so this stat sums seconds, and the
		// achievement check for play time runs every frame.
		ModifyStat(GameStatType.PLAY_TIME, Time.deltaTime);
	}

	private void OnApplicationPause( bool paused )
	{
		if( paused )
		{
			mPrevDateTime = DateTime.Now;
			Save();
			Session.Log("PlayerDataManager - app paused, game saved");
		}
		else
		{
			DateTime now = DateTime.Now;
			// Measured with the wall clock, not game time, so time spent in the background counts.
			float elapsedTimeS = (float)(now - mPrevDateTime).TotalSeconds;
			mPrevDateTime = now;
			if( OnApplicationResumed != null )
			{
				OnApplicationResumed(elapsedTimeS, now);
			}
		}
	}

	private void OnApplicationQuit()
	{
		Save();
	}

	public void Save()
	{
		mGameSaveManager.Save(true);
	}

	public string GetCurrentGameSaveAsBase64()
	{
		return mGameSaveManager.GetCurrentGameSaveAsBase64();
	}

	/// <summary>
	/// Applies pendingBase64SaveData once. Data that does not read back leaves the current save.
	/// </summary>
	public void CheckAndLoadPendingBase64SaveData()
	{
		if( string.IsNullOrEmpty(pendingBase64SaveData) )
		{
			return;
		}

		DataAccount injectedAccountData = null;
		GameSave injectedGameSave = null;
		// Decoded into throwaway objects only to test the string; InjectSaveData does the real
		// load.
		bool readsBack = GameSaveManager.ExtractSaveDataFromBase64String(pendingBase64SaveData, ref injectedAccountData, ref injectedGameSave);

		if( readsBack )
		{
			mGameSaveManager.InjectSaveData(pendingBase64SaveData);
			Session.Log("PlayerDataManager - loaded pending base64 save data");
			// Replaces accountData, gameSave and achievementManager with new objects, so
			// references taken before the load point at the old data.
			LinkSaveData();
		}
		else
		{
			Session.Log("PlayerDataManager - pending base64 save data could not be read, keeping the current save");
		}

		// Cleared in both branches so a later call does not apply the same string again.
		pendingBase64SaveData = null;
	}

	public bool saveDataIsNewerThanGameSaveVersion
	{
		// True when the stored save was written by a newer game than this build's
		// Constants.GAME_SAVE_VERSION.
		get { return accountData.gameSaveVersion > Constants.GAME_SAVE_VERSION; }
	}

	public int gameSaveVersion
	{
		get { return accountData.gameSaveVersion; }
	}

	public void ResetPrevDateTime()
	{
		mPrevDateTime = DateTime.Now;
	}

	#region stats, flags and tutorials
	public double ReadStat( int gameStatType )
	{
		// Stats past the end of a shorter stored list read as 0 instead of throwing.
		if( gameStatType < gameSave.stats.Count )
		{
			return gameSave.stats[gameStatType];
		}
		return 0;
	}

	public void ModifyStat( int gameStatType, double amount )
	{
		// Pads with zeros up to the index, e.g. Count 3 and stat 5 adds entries 3, 4 and 5.
		while( gameSave.stats.Count <= gameStatType )
		{
			gameSave.stats.Add(0);
		}
		gameSave.stats[gameStatType] += amount;
		// Runs for every change, including the prestige resets made through SetStat.
		achievementManager.CheckAchievementProgress(gameStatType);
	}

	public void ModifyAchievementPointsStat( int achievementPoints )
	{
		ModifyStat(GameStatType.ACHIEVEMENT_POINTS, achievementPoints);
	}

	public bool FlagIsSet( FlagType flag )
	{
		return gameSave.flags.Contains((int)flag);
	}

	public void SetFlag( FlagType flag )
	{
		// Keeps each flag stored once.
		if( !FlagIsSet(flag) )
		{
			gameSave.flags.Add((int)flag);
		}
	}

	public void ClearFlag( FlagType flag )
	{
		gameSave.flags.Remove((int)flag);
	}

	public bool TutorialHasBeenViewed( TutorialType tutorial )
	{
		return gameSave.viewedTutorials.Contains((int)tutorial);
	}

	public void SetTutorialViewed( TutorialType tutorial )
	{
		if( !TutorialHasBeenViewed(tutorial) )
		{
			gameSave.viewedTutorials.Add((int)tutorial);
		}
	}
	#endregion

	#region currencies
	public double curMoney
	{
		get { return gameSave.money; }
	}

	public double curFossils
	{
		get { return gameSave.fossils; }
	}

	public double curPendingPrestigeFossils
	{
		get { return gameSave.pendingPrestigeFossils; }
	}

	public int curDiamonds
	{
		get { return gameSave.diamonds; }
	}

	public int curRubies
	{
		get { return gameSave.rubies; }
	}

	public void AddMoney( double amount )
	{
		gameSave.money += amount;
		if( OnMoneyModified != null )
		{
			// Listeners get the new total and the signed change.
			OnMoneyModified(gameSave.money, amount);
		}
	}

	public void SpendMoney( double amount )
	{
		// The balance is not checked here; the caller decides whether amount is affordable.
		gameSave.money -= amount;
		if( OnMoneyModified != null )
		{
			// The delta is negated so listeners can tell spending from earning by its sign.
			OnMoneyModified(gameSave.money, -amount);
		}
	}

	public void AddDiamonds( int amount )
	{
		gameSave.diamonds += amount;
		// Counting the stat first means an achievement can complete before the diamond event
		// fires.
		ModifyStat(GameStatType.DIAMONDS_EARNED, amount);
		if( OnDiamondsModified != null )
		{
			OnDiamondsModified(gameSave.diamonds, amount);
		}
	}

	public void SpendDiamonds( int amount )
	{
		gameSave.diamonds -= amount;
		ModifyStat(GameStatType.DIAMONDS_SPENT, amount);
		if( OnDiamondsModified != null )
		{
			OnDiamondsModified(gameSave.diamonds, -amount);
		}
	}

	public void AddRubies( int amount )
	{
		// Rubies have no earned stat, unlike diamonds.
		gameSave.rubies += amount;
		if( OnRubiesModified != null )
		{
			OnRubiesModified(gameSave.rubies, amount);
		}
	}

	public void AddPendingPrestigeFossils( double amount )
	{
		// Fossils of the current run wait here until PrestigeReset banks them.
		gameSave.pendingPrestigeFossils += amount;
		if( OnFossilsModified != null )
		{
			OnFossilsModified();
		}
	}
	#endregion

	#region planet, bosses and ad rewards
	public DefPlanet activePlanetDef
	{
		get { return Singleton<DefDataManager>.Instance.GetPlanetDef(gameSave.activePlanetDefId); }
	}

	public DataPlanet activePlanetData
	{
		get { return activePlanetDef.planetData; }
	}

	/// <summary>
	/// The layer being dug on the active planet. Going deeper than ever before also moves the
	/// planet's best layer and furthest percent.
	/// </summary>
	public int curLayerId
	{
		get { return gameSave.curLayerId; }
		set
		{
			gameSave.curLayerId = value;
			DataPlanet planetData = activePlanetData;
			if( value > planetData.bestLayerId )
			{
				planetData.bestLayerId = value;
				// Truncated so that going from 24.9 to 25.0 counts as a new whole percent.
				int previousPercent = (int)planetData.furthestPercentComplete;
				// Float division, e.g. layer 10 of 40 diggable layers gives 25; clamped to 100
				// once the layer reaches the last one.
				planetData.furthestPercentComplete = Math.Min(100f, 100f * value / activePlanetDef.numDiggableLayers);
				// The funnel hears each new whole percent of the furthest progress.
				int percent = (int)planetData.furthestPercentComplete;
				if( Constants.LOG_ANALYTICS && percent > previousPercent )
				{
					Singleton<AnalyticsManager>.Instance.LogPlanetPercentCompleteFunnel(activePlanetDef, percent);
				}
			}
		}
	}

	public DataBoss GetBossData( int index )
	{
		// index is a position in GetBossDefs, not a def id.
		return Singleton<DefDataManager>.Instance.GetBossDefs()[index].bossData;
	}

	public DataAdReward GetAdRewardData( int index )
	{
		return Singleton<DefDataManager>.Instance.GetAdRewardDefs()[index].adRewardData;
	}

	public int numEarthwormsDroppedDiamonds
	{
		get { return gameSave.numEarthwormsDroppedDiamonds; }
	}

	public void IncrementNumEarthwormsDroppedDiamonds()
	{
		gameSave.numEarthwormsDroppedDiamonds ++;
	}
	#endregion

	#region purchases
	public bool rubyPackPurchased
	{
		get { return gameSave.rubyPackPurchased; }
	}

	public bool starterPackPurchased
	{
		get { return gameSave.starterPackPurchased; }
	}

	public bool noAdsPackPurchased
	{
		get { return gameSave.noAdsPackPurchased; }
	}

	/// <summary>
	/// Marks the pack bought (by its productId), tells listeners and saves.
	/// </summary>
	public void PurchaseCashStoreItem( DefCashStoreItem def )
	{
		switch( def.productId )
		{
			case DefCashStoreItem.PRODUCT_ID_RUBY_PACK:
				gameSave.rubyPackPurchased = true;
				if( OnRubyPackPurchased != null )
				{
					OnRubyPackPurchased();
				}
				break;
			case DefCashStoreItem.PRODUCT_ID_STARTER_PACK:
				gameSave.starterPackPurchased = true;
				if( OnStarterPackPurchased != null )
				{
					OnStarterPackPurchased();
				}
				break;
			case DefCashStoreItem.PRODUCT_ID_NO_ADS_PACK:
				gameSave.noAdsPackPurchased = true;
				// No event for the no-ads pack; its state is read through noAdsPackPurchased.
				break;
			default:
				// An unknown product changes no flag but the save below still runs.
				Debug.LogError("PlayerDataManager.PurchaseCashStoreItem - no case for product {0}", def.productId);
				break;
		}
		// Saved at once so a paid purchase is on disk even if the app closes next.
		Save();
	}

	/// <summary>
	/// As with digger levels, the money is spent last, so the money listeners see the upgrade bought.
	/// </summary>
	public void PurchaseDiggerUpgrade( DefDiggerUpgrade def, bool spendMoney )
	{
		def.diggerUpgradeData.isPurchased = true;
		// RecalculateDps reads isPurchased, so the flag has to be set before this call.
		ClickGame.Instance.player.RecalculateDps();
		// When spendMoney is false the upgrade is granted without touching money or raising
		// OnMoneyModified.
		if( spendMoney )
		{
			SpendMoney(def.cost);
		}
		Save();
	}
	#endregion

	/// <summary>
	/// Big Bang: banks the fossils and starts the run over (money, levels, upgrades, layer and the
	/// current-run stats).
	/// </summary>
	public void PrestigeReset( double fossilsGained )
	{
		gameSave.fossils += fossilsGained;
		gameSave.pendingPrestigeFossils = 0;
		// e.g. startMoney 50 and money 1200 give a delta of -1150, which the money event then
		// carries.
		double moneyDelta = Singleton<DefDataManager>.Instance.startMoney - gameSave.money;
		gameSave.money += moneyDelta;

		foreach( DataDigger data in gameSave.diggerData )
		{
			data.level = 0;
		}
		foreach( DataDiggerUpgrade data in gameSave.diggerUpgradeData )
		{
			// Unlocked is cleared too, so upgrades have to be unlocked again in the new run.
			data.isUnlocked = false;
			data.isPurchased = false;
		}
		foreach( DataHero data in gameSave.heroData )
		{
			data.level = data.heroDef.startLevel;
		}

		// Written to gameSave directly rather than through curLayerId, so the planet's best layer
		// and furthest percent are kept.
		gameSave.curLayerId = 0;
		activePlanetData.currentlyComplete = false;

		// Run-only stats go back to 0; lifetime stats are left as they are.
		SetStat(GameStatType.CUR_GAME_TAPS, 0);
		SetStat(GameStatType.CUR_GAME_NORMAL_GROUND_LAYERS_DESTROYED, 0);
		SetStat(GameStatType.CUR_GAME_OBSIDIAN_LAYERS_DESTROYED, 0);
		ModifyStat(GameStatType.NUM_TIMES_PRESTIGED, 1);

		// Events come after every field is reset, so listeners read the new run's state.
		if( OnFossilsModified != null )
		{
			OnFossilsModified();
		}
		if( OnMoneyModified != null )
		{
			OnMoneyModified(gameSave.money, moneyDelta);
		}
		Save();
	}

	private void SetStat( int gameStatType, double value )
	{
		// Sets by adding the difference, e.g. a stat at 120 set to 0 adds -120, so achievement
		// checks still run.
		ModifyStat(gameStatType, value - ReadStat(gameStatType));
	}

	public bool allowAnalytics
	{
		get { return gameSave.allowAnalytics; }
	}

	public string curSongName
	{
		get { return mCurSongName; }
	}

	/// <summary>
	/// There is no audio device here: the song is only remembered and logged.
	/// </summary>
	public void PlaySong( string songName )
	{
		// curSongName returns null until the first call.
		mCurSongName = songName;
		Session.Log("PlayerDataManager.PlaySong {0}", songName);
	}
}
