/*
 * Holds one digger upgrade's saved unlock and purchase flags, keyed by its definition's id.
 */
using System;

[Serializable]
public class DataDiggerUpgrade
{
	public int diggerUpgradeDefId;
	public bool isUnlocked;
	public bool isPurchased;

	[NonSerialized]
	public DefDiggerUpgrade diggerUpgradeDef;

	public DataDiggerUpgrade( DefDiggerUpgrade def )
	{
		diggerUpgradeDefId = def.defId;
	}
}
