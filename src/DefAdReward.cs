using System;

/// <summary>
/// A reward that fills up after a number of rewarded ad views.
/// </summary>
[Serializable]
public class DefAdReward
{
	public int defId;
	public int numAdsRequired;

	[NonSerialized]
	public DataAdReward adRewardData;
}
