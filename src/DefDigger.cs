using System;
using System.Collections.Generic;

/// <summary>
/// A digger's cost and damage curves. Its upgrade defs are attached by DefDataManager, in unlock
/// level order.
/// </summary>
[Serializable]
public class DefDigger
{
	public int defId;
	public string name;
	public string description;
	public string iconName;
	public double baseCost;
	public double costMultiplier;
	public double baseDps;
	public double dpsMultiplier;

	[NonSerialized]
	public List<DefDiggerUpgrade> diggerUpgradeDefs;
	[NonSerialized]
	public DataDigger diggerData;

	public bool UpgradeUnlockedAtLevel( int level )
	{
		return DiggerUpgradeDefUnlockedAtLevel(level) != null;
	}

	/// <summary>
	/// The upgrade whose unlock level is exactly this level, or null.
	/// </summary>
	public DefDiggerUpgrade DiggerUpgradeDefUnlockedAtLevel( int level )
	{
		foreach( DefDiggerUpgrade upgradeDef in diggerUpgradeDefs )
		{
			if( upgradeDef.unlockLevel == level )
			{
				return upgradeDef;
			}
		}
		return null;
	}

	public int numUnlockedDiggerUpgrades
	{
		get
		{
			int count = 0;
			foreach( DefDiggerUpgrade upgradeDef in diggerUpgradeDefs )
			{
				if( upgradeDef.diggerUpgradeData.isUnlocked )
				{
					count ++;
				}
			}
			return count;
		}
	}

	public bool allUpgradesUnlocked
	{
		get { return numUnlockedDiggerUpgrades == diggerUpgradeDefs.Count; }
	}
}
