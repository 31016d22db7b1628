using System;

[Serializable]
public class DataBoss
{
	public int bossDefId;
	public int numTimesCompleted;
	public float timeRemainingS;
	public bool isBossTimeOver;

	[NonSerialized]
	public DefBoss bossDef;

	public DataBoss( DefBoss def )
	{
		bossDefId = def.defId;
	}
}
