/*
 * Sends gameplay, monetisation and progress events to Unity Analytics, with one public Log method
 * per event. Each method writes its values into a dictionary field that InitDictionaries creates
 * once, reuses that dictionary on every call, and passes it to Analytics.CustomEvent. Most values
 * are read from the PlayerDataManager singleton at call time, so an event records the player's
 * totals at the moment it is logged. Awake must build the dictionaries before any Log method runs,
 * including the catch-up AdWatchedFunnel events that Awake itself may send when a player-data flag
 * asks for them.
 */
using System.Collections.Generic;
using System;
using UnityEngine.Analytics;

public class AnalyticsManager : PersistentSingleton<AnalyticsManager>
{
	/// <summary>
	/// Each dictionary field holds one event's parameters, and its keys are fixed in
	/// InitDictionaries. Every Log method overwrites each key of its own dictionary before sending,
	/// so the string.Empty placeholders never reach an event and no value carries over from an
	/// earlier call.
	/// </summary>
	Dictionary<string, object> mRewardedAdBeginDictionary;
	Dictionary<string, object> mRewardedAdReasonDictionary;
	Dictionary<string, object> mSpecialAdOfferDictionary;
	Dictionary<string, object> mAchievementCompleteDictionary;
	Dictionary<string, object> mInAppPurchaseDictionary;
	Dictionary<string, object> mDiamondBoostPurchaseDictionary;
	Dictionary<string, object> mPrestigeStatsDictionary;
	Dictionary<string, object> mPrestigeUnlockedStatsDictionary;
	Dictionary<string, object> mPlanetCompletedDictionary;
	Dictionary<string, object> mPlanetCompletedFirstTimeDictionary;
	Dictionary<string, object> mPlanetProgressFunnelDictionary;
	Dictionary<string, object> mBuildingSkippedDictionary;
	Dictionary<string, object> mAdRewardSkippedDictionary;
	Dictionary<string, object> mPayForDoubleFossilsOnBigBangDictionary;
	Dictionary<string, object> mDiggerFunnelDictionary;
	Dictionary<string, object> mAdsWatchedFunnelDictionary;
	Dictionary<string, object> mBossFunnelDictionary;
	Dictionary<string, object> mBossCompletedStatsDictionary;
	Dictionary<string, object> mBossFailedStatsDictionary;

	public override void Awake()
	{
		base.Awake();
		// This has to come before the funnel catch-up below, because LogAdsWatchedFunnel writes
		// into mAdsWatchedFunnelDictionary, which is null until this runs.
		InitDictionaries();

		// check for any delayed AdsWatched funnel analytics
		if (Singleton<PlayerDataManager>.Instance.FlagIsSet(FlagType.SUBMIT_BULK_ADS_WATCHED_ANALYTICS))
		{
			int adsWatched = (int)Singleton<PlayerDataManager>.Instance.ReadStat(GameStatType.ADS_WATCHED);

			// it's possible that they're done a ton of extra test editor cheat watches
			if(adsWatched <= 1000)
			{
				// Sends one event per full multiple of ten already reached: with 35 ads watched it
				// sends 10, 20 and 30, and with fewer than 10 it sends none.
				for(int i = 10; i <= adsWatched; i += 10)
				{
					LogAdsWatchedFunnel(i);
				}
			}

			// Cleared whether or not any events were sent, so the replay happens only once for
			// each time the flag is set.
			Singleton<PlayerDataManager>.Instance.ClearFlag(FlagType.SUBMIT_BULK_ADS_WATCHED_ANALYTICS);
		}
	}

	#region analytics logging functions

	/// <summary>
	/// Creates every event dictionary with its fixed key set. The string.Empty values are
	/// placeholders that each Log method replaces before sending.
	/// </summary>
	void InitDictionaries()
	{
		mRewardedAdBeginDictionary = new Dictionary<string, System.Object>() {
			{ "AdType", string.Empty }
		};

		mRewardedAdReasonDictionary = new Dictionary<string, System.Object>() {
			{ "AdReason", string.Empty }
		};

		mSpecialAdOfferDictionary = new Dictionary<string, System.Object>() {
			{ "PlayerChoice", string.Empty }
		};

		mAchievementCompleteDictionary = new Dictionary<string, System.Object>() {
			{ "AchievementDefId", string.Empty }
		};

		mInAppPurchaseDictionary = new Dictionary<string, System.Object>() {
			{ "IapId", string.Empty }
		};

		mDiamondBoostPurchaseDictionary = new Dictionary<string, System.Object>() {
			{ "DiamondBoostDefId", string.Empty }
		};

		mPrestigeStatsDictionary = new Dictionary<string, System.Object>() {
			{ "NormalGroundLayersDestroyed", string.Empty },
			{ "ObsidianLayersDestroyed", string.Empty },
			{ "NumTaps", string.Empty }
		};

		mPrestigeUnlockedStatsDictionary = new Dictionary<string, System.Object>() {
			{ "CurFossils", string.Empty },
			{ "TotalTaps", string.Empty },
			{ "AdsWatched", string.Empty },
			{ "DiamondsEarned", string.Empty },
			{ "DiamondsSpent", string.Empty },
			{ "PlayTimeMinutes", string.Empty }
		};

		mPlanetCompletedDictionary = new Dictionary<string, System.Object>() {
			{ "PlanetDefId", string.Empty }
		};

		mPlanetCompletedFirstTimeDictionary = new Dictionary<string, System.Object>() {
			{ "PlanetDefId", string.Empty },
			{ "CurFossils", string.Empty },
			{ "FossilsSpent", string.Empty},
			{ "DiamondsSpent", string.Empty},
			{ "CurDiamonds", string.Empty},
			{ "TotalTaps", string.Empty},
			{ "LayersDestroyed", string.Empty},
			{ "BigBangs", string.Empty},
			{ "AdsWatched", string.Empty},
			{ "PlayTimeMinutes", string.Empty}
		};

		mPlanetProgressFunnelDictionary = new Dictionary<string, System.Object>() {
			{ "PercentComplete", string.Empty}
		};

		mBuildingSkippedDictionary = new Dictionary<string, System.Object>() {
			{ "BuildingDefId", string.Empty},
			{ "DiamondsPaid", string.Empty},
			{ "LevelSkipped", string.Empty},
			{ "AdsWatched", string.Empty}
		};

		mAdRewardSkippedDictionary = new Dictionary<string, System.Object>() {
			{ "AdRewardDefId", string.Empty},
			{ "DiamondsPaid", string.Empty},
			{ "AdsWatched", string.Empty},
		};

		mPayForDoubleFossilsOnBigBangDictionary = new Dictionary<string, System.Object>() {
			{ "DiamondsPaid", string.Empty},
			{ "BaseFossils", string.Empty}
		};

		mDiggerFunnelDictionary = new Dictionary<string, System.Object>() {
			{ "DiggerDefId", string.Empty}
		};

		mAdsWatchedFunnelDictionary = new Dictionary<string, System.Object>() {
			{ "AdsWatched", string.Empty}
		};

		mBossFunnelDictionary = new Dictionary<string, System.Object>() {
			{ "BossDefId", string.Empty}
		};

		mBossCompletedStatsDictionary = new Dictionary<string, System.Object>() {
			{ "BossDefId", string.Empty},
			{ "Rubies", string.Empty},
			{ "CurFossils", string.Empty},
			{ "FossilsSpent", string.Empty},
			{ "DiamondsSpent", string.Empty},
			{ "CurDiamonds", string.Empty},
			{ "LayersDestroyed", string.Empty},
			{ "BigBangs", string.Empty},
			{ "AdsWatched", string.Empty},
			{ "DurationHours", string.Empty}
		};

		mBossFailedStatsDictionary = new Dictionary<string, System.Object>() {
			{ "BossDefId", string.Empty},
			{ "Rubies", string.Empty},
			{ "CurFossils", string.Empty},
			{ "FossilsSpent", string.Empty},
			{ "DiamondsSpent", string.Empty},
			{ "CurDiamonds", string.Empty},
			{ "LayersDestroyed", string.Empty},
			{ "BigBangs", string.Empty},
			{ "AdsWatched", string.Empty},
			{ "PlayTimeMinutes", string.Empty}
		};
	}

	public void LogRewardedAdBegin(RewardedAdType rewardedAdType)
	{
		// The enum is sent by its name through ToString, not by its number.
		mRewardedAdBeginDictionary["AdType"] = rewardedAdType.ToString();
		Analytics.CustomEvent("RewardedAdBegin", mRewardedAdBeginDictionary);
	}

	public void LogRewardedAdReason(RewardedAdReason rewardedAdReason)
	{
		mRewardedAdReasonDictionary["AdReason"] = rewardedAdReason.ToString();
		Analytics.CustomEvent("RewardedAdReason", mRewardedAdReasonDictionary);
	}

	public void LogSpecialAdOffer(DefAdOffer adOfferDef, bool playerAccepted)
	{
		// Packs the choice into one string made of defId, an underscore, then the bool's ToString
		// text, so offer 4 accepted is sent as 4_True and declined as 4_False.
		mSpecialAdOfferDictionary["PlayerChoice"] = adOfferDef.defId + "_" + playerAccepted;
		Analytics.CustomEvent("SpecialAdOffer", mSpecialAdOfferDictionary);
	}

	public void LogAchievementComplete(DefAchievement achievementDef)
	{
		// Definition ids get a letter prefix that marks their kind, so achievement 7 is sent as
		// A7. The other Log methods do the same with ID, DB, P, B, AR and L.
		mAchievementCompleteDictionary["AchievementDefId"] = "A" + achievementDef.defId;
		Analytics.CustomEvent("AchievementComplete", mAchievementCompleteDictionary);
	}

	public void LogInAppPurchase(DefCashStoreItem cashStoreItemDef, string storeItemId, decimal amount, string currencyCode)
	{
		mInAppPurchaseDictionary["IapId"] = "ID" + cashStoreItemDef.defId;
		// The same IapId dictionary feeds two custom events, one for all purchases and one named
		// for Google Play. Analytics.Transaction then records the store item id, price and
		// currency code separately.
		Analytics.CustomEvent("InAppPurchaseAll", mInAppPurchaseDictionary);
		Analytics.CustomEvent("InAppPurchaseGooglePlay", mInAppPurchaseDictionary);
		Analytics.Transaction(storeItemId, amount, currencyCode);
	}

	public void LogDiamondBoostPurchaseComplete(DefDiamondBoost diamondBoostDef)
	{
		mDiamondBoostPurchaseDictionary["DiamondBoostDefId"] = "DB" + diamondBoostDef.defId;
		Analytics.CustomEvent("DiamondBoostPurchase", mDiamondBoostPurchaseDictionary);
	}

	/// <summary>
	/// Sends the CUR_GAME counts rather than the lifetime TAPS and ground-layer totals that the
	/// other events send.
	/// </summary>
	public void LogPlayerPrestiged()
	{
		PlayerDataManager playerDataManager = Singleton<PlayerDataManager>.Instance;
		mPrestigeStatsDictionary["NormalGroundLayersDestroyed"] = playerDataManager.ReadStat(GameStatType.CUR_GAME_NORMAL_GROUND_LAYERS_DESTROYED);
		mPrestigeStatsDictionary["ObsidianLayersDestroyed"] = playerDataManager.ReadStat(GameStatType.CUR_GAME_OBSIDIAN_LAYERS_DESTROYED);
		mPrestigeStatsDictionary["NumTaps"] = playerDataManager.ReadStat(GameStatType.CUR_GAME_TAPS);
		Analytics.CustomEvent("PrestigeStats", mPrestigeStatsDictionary);
	}

	public void LogPrestigeUnlocked()
	{
		mPrestigeUnlockedStatsDictionary["CurFossils"] = Singleton<PlayerDataManager>.Instance.curFossils;
		mPrestigeUnlockedStatsDictionary["TotalTaps"] = Singleton<PlayerDataManager>.Instance.ReadStat(GameStatType.TAPS);
		mPrestigeUnlockedStatsDictionary["AdsWatched"] = Singleton<PlayerDataManager>.Instance.ReadStat(GameStatType.ADS_WATCHED);
		mPrestigeUnlockedStatsDictionary["DiamondsEarned"] = Singleton<PlayerDataManager>.Instance.ReadStat(GameStatType.DIAMONDS_EARNED);
		mPrestigeUnlockedStatsDictionary["DiamondsSpent"] = Singleton<PlayerDataManager>.Instance.ReadStat(GameStatType.DIAMONDS_SPENT);
		// Divides the PLAY_TIME stat by 60 and rounds with Math.Round's default round-to-even
		// rule: 150 gives 2.5, which is sent as 2, while 210 gives 3.5, sent as 4.
		// LogPlanetCompleteFirstTime and LogBossFailed use the same conversion.
		mPrestigeUnlockedStatsDictionary["PlayTimeMinutes"] = Math.Round(Singleton<PlayerDataManager>.Instance.ReadStat(GameStatType.PLAY_TIME) / 60);
		Analytics.CustomEvent("PrestigeUnlocked", mPrestigeUnlockedStatsDictionary);
	}

	public void LogPlanetComplete(DefPlanet planetDef)
	{
		mPlanetCompletedDictionary["PlanetDefId"] = "P" + planetDef.defId;
		Analytics.CustomEvent("PlanetComplete", mPlanetCompletedDictionary);
	}

	public void LogPlanetCompleteFirstTime(DefPlanet planetDef)
	{
		// Mixes current balances (curFossils, curDiamonds) with lifetime spent and earned stats,
		// so the snapshot shows both what the player holds and what they have used.
		mPlanetCompletedFirstTimeDictionary["PlanetDefId"] = "P" + planetDef.defId;
		mPlanetCompletedFirstTimeDictionary["CurFossils"] = Singleton<PlayerDataManager>.Instance.curFossils;
		mPlanetCompletedFirstTimeDictionary["FossilsSpent"] = Singleton<PlayerDataManager>.Instance.ReadStat(GameStatType.FOSSILS_SPENT);
		mPlanetCompletedFirstTimeDictionary["DiamondsSpent"] = Singleton<PlayerDataManager>.Instance.ReadStat(GameStatType.DIAMONDS_SPENT);
		mPlanetCompletedFirstTimeDictionary["CurDiamonds"] = Singleton<PlayerDataManager>.Instance.curDiamonds;
		mPlanetCompletedFirstTimeDictionary["TotalTaps"] = Singleton<PlayerDataManager>.Instance.ReadStat(GameStatType.TAPS);
		mPlanetCompletedFirstTimeDictionary["LayersDestroyed"] = Singleton<PlayerDataManager>.Instance.ReadStat(GameStatType.TOTAL_GROUND_LAYERS_DESTROYED);
		mPlanetCompletedFirstTimeDictionary["BigBangs"] = Singleton<PlayerDataManager>.Instance.ReadStat(GameStatType.NUM_TIMES_PRESTIGED);
		mPlanetCompletedFirstTimeDictionary["AdsWatched"] = Singleton<PlayerDataManager>.Instance.ReadStat(GameStatType.ADS_WATCHED);
		mPlanetCompletedFirstTimeDictionary["PlayTimeMinutes"] = Math.Round(Singleton<PlayerDataManager>.Instance.ReadStat(GameStatType.PLAY_TIME) / 60);
		Analytics.CustomEvent("PlanetCompleteFirstTime", mPlanetCompletedFirstTimeDictionary);
	}

	public void LogPlanetPercentCompleteFunnel(DefPlanet planetDef, int percentComplete)
	{
		mPlanetProgressFunnelDictionary["PercentComplete"] = percentComplete;
		// Builds a separate event name for each planet, so defId 3 produces
		// Planet3PercentComplete, and only the percentage travels as a parameter.
		string analyticsEventName = string.Format("Planet{0}PercentComplete", planetDef.defId);
		Analytics.CustomEvent(analyticsEventName, mPlanetProgressFunnelDictionary);
	}

	public void LogBuildingPaidToSkip(DefBuilding buildingDef, int diamondsPaid, int levelSkipped)
	{
		// diamondsPaid and levelSkipped come from the caller, while AdsWatched is read here as the
		// lifetime total at the time of the skip.
		mBuildingSkippedDictionary["BuildingDefId"] = "B" + buildingDef.defId;
		mBuildingSkippedDictionary["DiamondsPaid"] = diamondsPaid;
		mBuildingSkippedDictionary["LevelSkipped"] = levelSkipped;
		mBuildingSkippedDictionary["AdsWatched"] = Singleton<PlayerDataManager>.Instance.ReadStat(GameStatType.ADS_WATCHED);
		Analytics.CustomEvent("BuildingSkipped", mBuildingSkippedDictionary);
	}

	public void LogAdRewardPaidToSkip(DefAdReward adRewardDef, int diamondsPaid)
	{
		mAdRewardSkippedDictionary["AdRewardDefId"] = "AR" + adRewardDef.defId;
		mAdRewardSkippedDictionary["DiamondsPaid"] = diamondsPaid;
		mAdRewardSkippedDictionary["AdsWatched"] = Singleton<PlayerDataManager>.Instance.ReadStat(GameStatType.ADS_WATCHED);
		Analytics.CustomEvent("AdRewardSkipped", mAdRewardSkippedDictionary);
	}

	public void LogPayForDoubleFossilsOnBigBang(int diamondsPaid, double baseFossils)
	{
		// Both values come straight from the caller; nothing here reads player data.
		mPayForDoubleFossilsOnBigBangDictionary["DiamondsPaid"] = diamondsPaid;
		mPayForDoubleFossilsOnBigBangDictionary["BaseFossils"] = baseFossils;
		Analytics.CustomEvent("DoubleFossilsBigBang", mPayForDoubleFossilsOnBigBangDictionary);
	}

	public void LogDiggerPurchaseFunnel(DefDigger diggerDef)
	{
		// Unlike the other id fields, the digger id is stored with no letter prefix, as whatever
		// type defId has.
		mDiggerFunnelDictionary["DiggerDefId"] = diggerDef.defId;
		Analytics.CustomEvent("DiggerPurchased", mDiggerFunnelDictionary);
	}

	public void LogAdsWatchedFunnel(int adsWatched)
	{
		// Takes the funnel step value itself, such as 10 or 20 from the Awake replay, and sends it
		// unchanged.
		mAdsWatchedFunnelDictionary["AdsWatched"] = adsWatched;
		Analytics.CustomEvent("AdWatchedFunnel", mAdsWatchedFunnelDictionary);
	}

	public void LogBossFunnel(DefBoss bossDef, int valueToSubmit)
	{
		mBossFunnelDictionary["BossDefId"] = valueToSubmit;
		Analytics.CustomEvent("BossFunnel", mBossFunnelDictionary);
	}

	/// <summary>
	/// Builds the same snapshot as LogBossFailed except for the last field: here it is the caller's
	/// durationHours, and there it is PlayTimeMinutes from the stat.
	/// </summary>
	public void LogBossCompleted(DefBoss bossDef, float durationHours)
	{
		PlayerDataManager playerDataManager = Singleton<PlayerDataManager>.Instance;
		mBossCompletedStatsDictionary["BossDefId"] = "L" + bossDef.defId;
		mBossCompletedStatsDictionary["Rubies"] = playerDataManager.curRubies;
		mBossCompletedStatsDictionary["CurFossils"] = playerDataManager.curFossils;
		mBossCompletedStatsDictionary["FossilsSpent"] = playerDataManager.ReadStat(GameStatType.FOSSILS_SPENT);
		mBossCompletedStatsDictionary["DiamondsSpent"] = playerDataManager.ReadStat(GameStatType.DIAMONDS_SPENT);
		mBossCompletedStatsDictionary["CurDiamonds"] = playerDataManager.curDiamonds;
		mBossCompletedStatsDictionary["LayersDestroyed"] = playerDataManager.ReadStat(GameStatType.TOTAL_GROUND_LAYERS_DESTROYED);
		mBossCompletedStatsDictionary["BigBangs"] = playerDataManager.ReadStat(GameStatType.NUM_TIMES_PRESTIGED);
		mBossCompletedStatsDictionary["AdsWatched"] = playerDataManager.ReadStat(GameStatType.ADS_WATCHED);
		mBossCompletedStatsDictionary["DurationHours"] = durationHours;
		Analytics.CustomEvent("BossCompletedStatsNew", mBossCompletedStatsDictionary);
	}

	public void LogBossFailed(DefBoss bossDef)
	{
		PlayerDataManager playerDataManager = Singleton<PlayerDataManager>.Instance;
		// Uses the same L prefix as LogBossCompleted, so the completed and failed events share the
		// same id values.
		mBossFailedStatsDictionary["BossDefId"] = "L" + bossDef.defId;
		mBossFailedStatsDictionary["Rubies"] = playerDataManager.curRubies;
		mBossFailedStatsDictionary["CurFossils"] = playerDataManager.curFossils;
		mBossFailedStatsDictionary["FossilsSpent"] = playerDataManager.ReadStat(GameStatType.FOSSILS_SPENT);
		mBossFailedStatsDictionary["DiamondsSpent"] = playerDataManager.ReadStat(GameStatType.DIAMONDS_SPENT);
		mBossFailedStatsDictionary["CurDiamonds"] = playerDataManager.curDiamonds;
		mBossFailedStatsDictionary["LayersDestroyed"] = playerDataManager.ReadStat(GameStatType.TOTAL_GROUND_LAYERS_DESTROYED);
		mBossFailedStatsDictionary["BigBangs"] = playerDataManager.ReadStat(GameStatType.NUM_TIMES_PRESTIGED);
		mBossFailedStatsDictionary["AdsWatched"] = playerDataManager.ReadStat(GameStatType.ADS_WATCHED);
		mBossFailedStatsDictionary["PlayTimeMinutes"] = Math.Round(playerDataManager.ReadStat(GameStatType.PLAY_TIME) / 60);
		Analytics.CustomEvent("BossFailedStats", mBossFailedStatsDictionary);
	}

	#endregion
}
