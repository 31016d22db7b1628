using System;

/// <summary>
/// A timed boss: the rubies to collect (bossFinalScore) within the duration, and the win rewards.
/// </summary>
[Serializable]
public class DefBoss
{
	public int defId;
	public string name;
	public string vsPortraitSpriteName;
	public float durationSeconds;
	public int bossFinalScore;
	public int rubyReward;
	public int statBonusPlayerStatTypeDefId;
	public double statBonusValue;

	[NonSerialized]
	public DataBoss bossData;

	public float DurationInSeconds()
	{
		return durationSeconds;
	}
}
