using System;

[Serializable]
public class DataDigger
{
	public int diggerDefId;
	public int level;

	[NonSerialized]
	public DefDigger diggerDef;

	public DataDigger( DefDigger def )
	{
		diggerDefId = def.defId;
	}

	/// <summary>
	/// Damage per second at the current level, before any multipliers.
	/// </summary>
	public double currentDpsNoMultipliers
	{
		get { return Helpers.CalculateDps(level, diggerDef.baseDps, diggerDef.dpsMultiplier); }
	}

	/// <summary>
	/// Cost of the next single level.
	/// </summary>
	public double upgradeCost
	{
		get { return Helpers.CalculateTotalLevelUpCost(1, level, diggerDef.baseCost, diggerDef.costMultiplier); }
	}
}
