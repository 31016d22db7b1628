/*
 * Saves one hero's level, starting at its definition's start level; click damage and next-level
 * cost come from that definition.
 */
using System;

[Serializable]
public class DataHero
{
	public int heroDefId;
	public int level;

	/// <summary>
	/// Not saved, so it must be linked again after loading before either property is read.
	/// </summary>
	[NonSerialized]
	public DefHero heroDef;

	public DataHero( DefHero def )
	{
		heroDefId = def.defId;
		level = def.startLevel;
	}

	public double currentClickDamage
	{
		get { return heroDef.totalClickDamageAtLevel(level, true); }
	}

	/// <summary>
	/// Cost of the next single level.
	/// </summary>
	public double upgradeCost
	{
		get { return Helpers.CalculateTotalLevelUpCost(1, level, heroDef.baseCost, heroDef.costMultiplier); }
	}
}
