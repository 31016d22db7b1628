using System;

/// <summary>
/// A special ad offer, only named in analytics.
/// </summary>
[Serializable]
public class DefAdOffer
{
	public int defId;
}
