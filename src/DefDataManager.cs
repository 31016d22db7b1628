using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads the game definitions from Resources/GameDefs.txt and links each def to its player data.
/// </summary>
public class DefDataManager : Singleton<DefDataManager>
{
	private const string GAME_DEFS_RESOURCE_NAME = "GameDefs";

	private GameDefs mGameDefs;

	private void Awake()
	{
		RegisterInstance();
		TextAsset defsText = Resources.Load<TextAsset>(GAME_DEFS_RESOURCE_NAME);
		mGameDefs = JsonUtility.FromJson<GameDefs>(defsText.text);

		// Each digger gets its own upgrades, cheapest unlock first.
		foreach( DefDigger diggerDef in mGameDefs.diggers )
		{
			diggerDef.diggerUpgradeDefs = mGameDefs.diggerUpgrades.FindAll(u => u.diggerDefId == diggerDef.defId);
			diggerDef.diggerUpgradeDefs.Sort((a, b) => a.unlockLevel.CompareTo(b.unlockLevel));
		}
	}

	public List<DefDigger> GetDiggerDefs()
	{
		return mGameDefs.diggers;
	}

	public DefDigger GetDiggerDef( int defId )
	{
		return mGameDefs.diggers.Find(d => d.defId == defId);
	}

	public List<DefHero> GetHeroDefs()
	{
		return mGameDefs.heroes;
	}

	public List<DefAchievement> GetAchievementDefs()
	{
		return mGameDefs.achievements;
	}

	public List<DefAdReward> GetAdRewardDefs()
	{
		return mGameDefs.adRewards;
	}

	public List<DefBoss> GetBossDefs()
	{
		return mGameDefs.bosses;
	}

	public DefPlanet GetPlanetDef( int defId )
	{
		return mGameDefs.planets.Find(d => d.defId == defId);
	}

	public DefDiamondBoost GetDiamondBoostDef( int index )
	{
		return mGameDefs.diamondBoosts[index];
	}

	public DefCashStoreItem GetCashStoreItemDef( int index )
	{
		return mGameDefs.cashStoreItems[index];
	}

	public int totalAchievementPointsAvailable
	{
		get
		{
			int total = 0;
			foreach( DefAchievement def in mGameDefs.achievements )
			{
				total += def.achievementPoints;
			}
			return total;
		}
	}

	public double GetPlayerStatBaseValue( PlayerStatType type )
	{
		return mGameDefs.playerStatBaseValues[(int)type];
	}

	public double startMoney
	{
		get { return mGameDefs.startMoney; }
	}

	/// <summary>
	/// Damage bonus each fossil gives, in percent.
	/// </summary>
	public double damageBonusPerFossilPercent
	{
		get { return mGameDefs.damageBonusPerFossilPercent; }
	}

	/// <summary>
	/// Links every def to its data in the save, both ways. A def with no data in the save (a new
	/// save, or a def added after it was made) gets a new entry with the starting values.
	/// </summary>
	public void LinkPlayerData( GameSave save )
	{
		foreach( DefDigger def in mGameDefs.diggers )
		{
			DataDigger data = save.diggerData.Find(d => d.diggerDefId == def.defId);
			if( data == null )
			{
				data = new DataDigger(def);
				save.diggerData.Add(data);
			}
			data.diggerDef = def;
			def.diggerData = data;
		}

		foreach( DefDiggerUpgrade def in mGameDefs.diggerUpgrades )
		{
			DataDiggerUpgrade data = save.diggerUpgradeData.Find(d => d.diggerUpgradeDefId == def.defId);
			if( data == null )
			{
				data = new DataDiggerUpgrade(def);
				save.diggerUpgradeData.Add(data);
			}
			data.diggerUpgradeDef = def;
			def.diggerUpgradeData = data;
		}

		foreach( DefHero def in mGameDefs.heroes )
		{
			DataHero data = save.heroData.Find(d => d.heroDefId == def.defId);
			if( data == null )
			{
				data = new DataHero(def);
				save.heroData.Add(data);
			}
			data.heroDef = def;
			def.heroData = data;
		}

		foreach( DefAchievement def in mGameDefs.achievements )
		{
			DataAchievement data = save.achievementData.Find(d => d.achievementDefId == def.defId);
			if( data == null )
			{
				data = new DataAchievement(def);
				save.achievementData.Add(data);
			}
			data.achievementDef = def;
			def.achievementData = data;
		}

		// Only the first ad reward starts unlocked; watching ads unlocks the next ones.
		for( int i = 0; i < mGameDefs.adRewards.Count; i++ )
		{
			DefAdReward def = mGameDefs.adRewards[i];
			DataAdReward data = save.adRewardData.Find(d => d.adRewardDefId == def.defId);
			if( data == null )
			{
				data = new DataAdReward(def, i == 0);
				save.adRewardData.Add(data);
			}
			data.adRewardDef = def;
			def.adRewardData = data;
		}

		foreach( DefBoss def in mGameDefs.bosses )
		{
			DataBoss data = save.bossData.Find(d => d.bossDefId == def.defId);
			if( data == null )
			{
				data = new DataBoss(def);
				save.bossData.Add(data);
			}
			data.bossDef = def;
			def.bossData = data;
		}

		foreach( DefPlanet def in mGameDefs.planets )
		{
			DataPlanet data = save.planetData.Find(d => d.planetDefId == def.defId);
			if( data == null )
			{
				data = new DataPlanet(def);
				save.planetData.Add(data);
			}
			data.planetDef = def;
			def.planetData = data;
		}
	}
}
