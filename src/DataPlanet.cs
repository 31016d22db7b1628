using System;

[Serializable]
public class DataPlanet
{
	public int planetDefId;
	/// <summary>
	/// Deepest layer reached, on a 0-100 scale.
	/// </summary>
	public float furthestPercentComplete;
	public bool currentlyComplete;
	public int numTimesCompleted;
	public int bestLayerId;

	[NonSerialized]
	public DefPlanet planetDef;

	public DataPlanet( DefPlanet def )
	{
		planetDefId = def.defId;
	}
}
