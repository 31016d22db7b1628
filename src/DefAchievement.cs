using System;
using System.Collections.Generic;

/// <summary>
/// An achievement with one required value and one reward per level, over a single game stat.
/// </summary>
[Serializable]
public class DefAchievement
{
	public int defId;
	public int gameStatTypeDefId;
	public int playerStatTypeDefId;
	public string description;
	public string gamecenterDescription;
	public bool trackedInGameCenter;
	public string gameCenterId;
	public int levelForGameCenter;
	public int achievementPoints;
	public List<double> requiredValues;
	public List<double> rewardValues;

	[NonSerialized]
	public DataAchievement achievementData;

	public int numLevels
	{
		get { return requiredValues.Count; }
	}

	/// <summary>
	/// Value needed to clear the linked data's current level (the last level's value once maxed).
	/// </summary>
	public double requiredValue
	{
		get { return requiredValues[Math.Min(achievementData.level, requiredValues.Count - 1)]; }
	}

	/// <summary>
	/// Reward for clearing the given level, a percentage for the multiplier stats.
	/// </summary>
	public double GetRewardValue( int level )
	{
		return rewardValues[level];
	}
}
