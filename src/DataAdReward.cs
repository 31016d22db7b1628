using System;

[Serializable]
public class DataAdReward
{
	public int adRewardDefId;
	public bool unlocked;
	public int numAdsWatched;

	[NonSerialized]
	public DefAdReward adRewardDef;

	public DataAdReward( DefAdReward def, bool startUnlocked )
	{
		adRewardDefId = def.defId;
		unlocked = startUnlocked;
	}

	/// <summary>
	/// True once enough ads have been watched for this reward.
	/// </summary>
	public bool availableToClaim
	{
		get { return unlocked && numAdsWatched >= adRewardDef.numAdsRequired; }
	}
}
