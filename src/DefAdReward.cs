using System;

/// <summary>
/// A reward that fills up after a number of rewarded ad views. rewardType is an ItemDropType name.
/// </summary>
[Serializable]
public class DefAdReward
{
	public int defId;
	public int numAdsRequired;
	public string rewardType;
	public int rewardAmount;

	[NonSerialized]
	public DataAdReward adRewardData;
}
