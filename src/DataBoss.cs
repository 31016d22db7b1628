using System;

[Serializable]
public class DataBoss
{
	public int bossDefId;
	public int numTimesCompleted;
	public float timeRemainingS;
	public bool isBossTimeOver;
	// Rubies collected during the current fight; reset when the boss starts again.
	public int numRubiesCollected;

	[NonSerialized]
	public DefBoss bossDef;

	public DataBoss( DefBoss def )
	{
		bossDefId = def.defId;
	}
}
