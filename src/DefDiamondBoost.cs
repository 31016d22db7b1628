using System;

/// <summary>
/// A boost bought with diamonds, e.g. double fossils on a Big Bang.
/// </summary>
[Serializable]
public class DefDiamondBoost
{
	public int defId;
	public string name;
	public int diamondCost;
}
