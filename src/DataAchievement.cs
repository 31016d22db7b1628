using System;

[Serializable]
public class DataAchievement
{
	public int achievementDefId;
	public int level;
	public bool syncedInGameCenter;
	public bool completeInGameCenter;

	[NonSerialized]
	public DefAchievement achievementDef;

	public DataAchievement( DefAchievement def )
	{
		achievementDefId = def.defId;
	}

	public bool atMaxLevel
	{
		get { return level >= achievementDef.numLevels; }
	}

	/// <summary>
	/// Reports progress toward the game center level; the report callback marks it synced.
	/// </summary>
	public void SyncWithGameCenter()
	{
		if( !achievementDef.trackedInGameCenter )
		{
			return;
		}

		double percent = Math.Min(100.0, level * 100.0 / achievementDef.levelForGameCenter);
		GameCenterManagerBase.manager.ReportAchievementProgress(achievementDef.gameCenterId, percent);
	}
}
