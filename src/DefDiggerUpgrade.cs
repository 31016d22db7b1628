using System;

/// <summary>
/// An upgrade of one digger, unlocked at a digger level and bought once for its cost.
/// </summary>
[Serializable]
public class DefDiggerUpgrade
{
	public int defId;
	public int diggerDefId;
	public string name;
	public string description;
	public string iconName;
	public double cost;
	public int unlockLevel;
	public double dpsMultiplier;

	[NonSerialized]
	public DataDiggerUpgrade diggerUpgradeData;
}
