using System;
using System.Collections.Generic;

/// <summary>
/// Root of Resources/GameDefs.txt, read with JsonUtility by DefDataManager.
/// </summary>
[Serializable]
public class GameDefs
{
	public List<DefDigger> diggers;
	public List<DefDiggerUpgrade> diggerUpgrades;
	public List<DefHero> heroes;
	public List<DefAchievement> achievements;
	public List<DefAdReward> adRewards;
	public List<DefBoss> bosses;
	public List<DefPlanet> planets;
	public List<DefDiamondBoost> diamondBoosts;
	public List<DefCashStoreItem> cashStoreItems;
	/// <summary>
	/// Base value of each PlayerStatType, indexed by the enum value.
	/// </summary>
	public List<double> playerStatBaseValues;
	public double startMoney;
	public double damageBonusPerFossilPercent;
}
