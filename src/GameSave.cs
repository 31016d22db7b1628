using System;
using System.Collections.Generic;

/// <summary>
/// Everything saved for one player. Holds one data entry per def (DefDataManager.LinkPlayerData
/// adds the missing ones); stats are indexed by GameStatType, flags and tutorials are lists of set
/// values.
/// </summary>
[Serializable]
public class GameSave
{
	public string uniqueId;
	public double money;
	public double fossils;
	public double pendingPrestigeFossils;
	public int diamonds;
	public int rubies;
	public int curLayerId;
	public int activePlanetDefId;
	public bool rubyPackPurchased;
	public bool starterPackPurchased;
	public bool noAdsPackPurchased;
	public bool allowAnalytics;
	public int numEarthwormsDroppedDiamonds;
	public List<double> stats;
	public List<int> flags;
	public List<int> viewedTutorials;
	public List<DataDigger> diggerData;
	public List<DataDiggerUpgrade> diggerUpgradeData;
	public List<DataHero> heroData;
	public List<DataAchievement> achievementData;
	public List<DataAdReward> adRewardData;
	public List<DataBoss> bossData;
	public List<DataPlanet> planetData;

	public GameSave()
	{
	}

	/// <summary>
	/// A new player: values from the game defs and a data entry for every def.
	/// </summary>
	public void InitWithDefaults( string uniqueId )
	{
		DefDataManager defDataManager = Singleton<DefDataManager>.Instance;

		this.uniqueId = uniqueId;
		money = defDataManager.startMoney;
		activePlanetDefId = 0;
		allowAnalytics = true;
		stats = new List<double>();
		flags = new List<int>();
		viewedTutorials = new List<int>();
		diggerData = new List<DataDigger>();
		diggerUpgradeData = new List<DataDiggerUpgrade>();
		heroData = new List<DataHero>();
		achievementData = new List<DataAchievement>();
		adRewardData = new List<DataAdReward>();
		bossData = new List<DataBoss>();
		planetData = new List<DataPlanet>();

		defDataManager.LinkPlayerData(this);
	}
}
