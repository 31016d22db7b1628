using System;

/// <summary>
/// The hero's cost and click damage curves. The hero starts (and restarts after a Big Bang) at
/// startLevel.
/// </summary>
[Serializable]
public class DefHero
{
	public int defId;
	public string name;
	public string iconName;
	public int startLevel;
	public double baseCost;
	public double costMultiplier;
	public double damagePerLevel;
	public double damageMultiplier;

	[NonSerialized]
	public DataHero heroData;

	/// <summary>
	/// Click damage at the level, growing by damageMultiplier per level when applyDamageMultiplier,
	/// otherwise linear in the level.
	/// </summary>
	public double totalClickDamageAtLevel( int level, bool applyDamageMultiplier )
	{
		return Helpers.CalculateClickDamage(level, damagePerLevel, applyDamageMultiplier ? damageMultiplier : 1d);
	}
}
