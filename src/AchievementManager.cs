/*
 * Tracks achievement levels against game stats and applies each level's reward to the player when
 * a stat reaches the required value. CacheValues must run first: it builds one lookup from stat
 * type to achievements not yet at max level, and one from Game Center id to achievement.
 * CheckAchievementProgress reads one stat from the player data manager and levels up every
 * matching achievement as far as the value allows. It adds achievement points and starts a Game
 * Center sync at the configured level, and drops maxed achievements from the stat lookup.
 * RecordAchievementSyncSuccess later marks the sync as done.
 */
using System.Collections.Generic;

public class AchievementManager
{
	public delegate void AchievementLeveledUp();
	
	/// <summary>
	/// Raised at most once per CheckAchievementProgress call, after every achievement for the stat
	/// has been processed.
	/// </summary>
	public static event AchievementLeveledUp OnAchievementLeveledUp;
    
    PlayerDataManager mPlayerDataManager;

    /// <summary>
    /// Only achievements below max level are listed, and empty lists are removed, so a missing key
    /// means nothing is left to check for that stat.
    /// </summary>
    Dictionary<int, List<DataAchievement>> mAchievementDataByGameStatType;
	/// <summary>
	/// Entries stay here after an achievement reaches max level, so sync results can still be
	/// recorded for it.
	/// </summary>
	Dictionary<string, DataAchievement> mAchievementDataByGameCenterId;

	public AchievementManager()
	{
        mPlayerDataManager = Singleton<PlayerDataManager>.Instance;
	}

	/// <summary>
	/// Rebuilds both lookups from scratch. Dictionary.Add throws if two tracked achievements share
	/// a gameCenterId.
	/// </summary>
	public void CacheValues( List<DataAchievement> achievementDataList )
	{
		mAchievementDataByGameStatType = new Dictionary<int, List<DataAchievement>>();
		mAchievementDataByGameCenterId = new Dictionary<string, DataAchievement>();

		foreach( DataAchievement data in achievementDataList )
		{
			DefAchievement def = data.achievementDef;

			if( !data.atMaxLevel )
			{
				if( !mAchievementDataByGameStatType.ContainsKey( def.gameStatTypeDefId ) )
				{
					mAchievementDataByGameStatType.Add( def.gameStatTypeDefId, new List<DataAchievement>() );
				}

				mAchievementDataByGameStatType[def.gameStatTypeDefId].Add( data );
			}

			if( def.trackedInGameCenter )
			{
				mAchievementDataByGameCenterId.Add( def.gameCenterId, data );
			}
		}
	}

	/// <summary>
	/// Unknown ids are ignored. completeInGameCenter turns true only once the level has reached
	/// levelForGameCenter, and it is never cleared here.
	/// </summary>
	public void RecordAchievementSyncSuccess( string achievementId )
	{
		if( mAchievementDataByGameCenterId.ContainsKey( achievementId ) )
		{
			DataAchievement data = mAchievementDataByGameCenterId[achievementId];
			DefAchievement def = data.achievementDef;

			data.syncedInGameCenter = true;
			if( !data.completeInGameCenter && data.level >= def.levelForGameCenter )
			{
				data.completeInGameCenter = true;
			}
		}
	}

	/// <summary>
	/// The lookups are null until CacheValues has run.
	/// </summary>
	public void CheckAchievementProgress( int gameStatType )
	{
		if( !mAchievementDataByGameStatType.ContainsKey( gameStatType ) )
		{
			return;
		}

        double currentValue = mPlayerDataManager.ReadStat( gameStatType );

		bool leveledUp = false;
		List<DataAchievement> dataList = mAchievementDataByGameStatType[gameStatType];

		// Walks backwards so RemoveAt on a maxed entry does not shift entries still to be visited.
		for( int i = dataList.Count - 1; i >= 0; i -- )
		{
			DataAchievement data = dataList[i];
            // Reset for every achievement of this stat, whether or not it levels up in this call.
            data.syncedInGameCenter = false;
            DefAchievement def = data.achievementDef;

			// could be multiple choices
            while( !data.atMaxLevel && currentValue + REQUIRED_VALUE_THRESHHOLD >= def.requiredValue )
			{
                // Each pass of the enclosing loop pays the reward for the current level and then
                // increments the level. Passes stop at max level or once currentValue plus
                // REQUIRED_VALUE_THRESHHOLD falls below def.requiredValue, so a stat of 99.995
                // meets a requirement of 100.
                double statBonus = def.GetRewardValue( data.level );
				switch( (PlayerStatType)def.playerStatTypeDefId )
                {
                    case PlayerStatType.DamageMultiplierAchievements:
                        // Rewards are percentages: a reward of 25 is passed to the player as 0.25.
                        statBonus = statBonus / 100.0;
                        Singleton<ClickGame>.Instance.player.ModifyDamageMultiplierAchievements( statBonus );
                        break;
                    case PlayerStatType.MoneyMultiplierAchievements:
                        statBonus = statBonus / 100.0;
                        Singleton<ClickGame>.Instance.player.ModifyMoneyMultiplierAchievements( statBonus );
                        break;
                    default:
                        // Unhandled stat types apply nothing, but the level still advances below.
                        Debug.LogError( "AchievementManager.CheckAchievementProgress - no case to handle player stat type {0} for achievement {1}, IMPORTANT: also make sure to add handling in Player.ApplyAchievementBonuses!!!", def.playerStatTypeDefId, def.defId );
                        break;
                }

                Session.Log("Achievement level {0} complete: def ID: {1} ({2}), required value: {3}, current value: {4}, stat bonus: {5}", data.level, def.defId, def.description, def.requiredValue, currentValue, statBonus);
				
				data.level ++;

                // Only the level-up that lands exactly on levelForGameCenter adds points and
                // syncs; every other level-up just shows the in-game notification.
                if( data.level == def.levelForGameCenter ) // complete and show on game center
                {
                    if( Constants.LOG_ANALYTICS )
	                {
	                    Singleton<AnalyticsManager>.Instance.LogAchievementComplete( def );
	                }
                                        
                    mPlayerDataManager.ModifyAchievementPointsStat( def.achievementPoints );
                    
                    Session.Log("GameCenter achievement complete: {0} ({1}), achievement points: {2}/{3}, required level: {4}, current level: {5}", def.defId, def.gamecenterDescription, mPlayerDataManager.ReadStat( GameStatType.ACHIEVEMENT_POINTS ), Singleton<DefDataManager>.Instance.totalAchievementPointsAvailable, def.levelForGameCenter, data.level);

                    data.SyncWithGameCenter();
                }
                else
                {
                    Singleton<GameCenterManagerBase>.Instance.ShowAchievementCompleteNotification( def );
                }
				
				if( data.atMaxLevel )
				{
					dataList.RemoveAt(i);
				}
				
				leveledUp = true;
			}
		}

		// Removing the key makes later calls for this stat return before reading it.
		if( dataList.Count == 0 )
		{
			mAchievementDataByGameStatType.Remove( gameStatType );
		}

		if( leveledUp && OnAchievementLeveledUp != null )
		{
			OnAchievementLeveledUp();
		}
	}

	public void CheckAchievementProgressAddedInUpdate()
	{
	}

    const double REQUIRED_VALUE_THRESHHOLD = 0.01;
}
