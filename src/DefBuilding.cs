using System;

/// <summary>
/// A building, only named in analytics.
/// </summary>
[Serializable]
public class DefBuilding
{
	public int defId;
}
