/*
 * Plays rewarded video ads through Unity Ads and grants ad rewards. Init starts the SDK when the
 * platform supports it and builds a priority list of ad networks. PlayIncentivizedVideo stores the
 * caller's callback and shows the first ready network. The show result then reaches AdFinished,
 * which invokes that callback once with whether a reward was earned. On a reward, AdFinished
 * counts the watch, advances the first unlocked ad-reward tier that is not yet claimable, and
 * raises OnRewardedVideoWatched. All audio is paused while an ad plays.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;

public class AdMediationManagerMobile : IAdMediationManager
{
    public delegate void RewardedVideoWatched();
    public static event RewardedVideoWatched OnRewardedVideoWatched;

    // unity ads
    private string gameId = "YOUR_UNITY_ADS_GAME_ID"; // android production game id
    private string mUnityAdsZone = "rewardedVideo";

    /// <summary>
    /// The outer list is tried in order. Networks inside one inner list share a priority and are
    /// shuffled in place on each request. It holds one tier containing only Unity Ads.
    /// </summary>
    private List<List<RewardedAdType>> mAdTypePriorities;

    private Action<bool> mOnAdFinishedCallback;
    /// <summary>
    /// Set false at every request and true only by a Finished result, so skipped or failed ads
    /// grant nothing.
    /// </summary>
    private bool mGiveReward;

    private float mMusicVolume;
    private float mSoundVolume;

    public void OnEnable()
    {
    }

    public void OnDisable()
    {
    }

    public void Init()
    {
        if( Advertisement.isSupported )
        {
            Advertisement.Initialize( gameId );
        }

        AssignAdTypePriorities();
    }

    void AssignAdTypePriorities()
    {
        mAdTypePriorities = new List<List<RewardedAdType>>();

        mAdTypePriorities.Add( new List<RewardedAdType>{ RewardedAdType.UnityAds } );
    }

    public void PlayIncentivizedVideo(Action<bool> onAdFinishedCallback)
    {
        mOnAdFinishedCallback = onAdFinishedCallback;
        mGiveReward = false;

        foreach( List<RewardedAdType> adTypes in mAdTypePriorities )
        {
            if( adTypes.Count > 1 )
            {
                Helpers.ShuffleFisherYates( adTypes );
            }
        }

        for( int i = 0; i < mAdTypePriorities.Count; i ++ )
        {
            for( int j = 0; j < mAdTypePriorities[i].Count; j ++ )
            {
                RewardedAdType adType = mAdTypePriorities[i][j];

                switch( adType )
                {
                    case RewardedAdType.UnityAds:
                        if( Advertisement.IsReady( mUnityAdsZone ) )
                        {
                            PlayIncentivizedVideoUnityAds();
                            // Returns without finishing the request; the stored callback runs
                            // later from UnityAdsHandleShowResult.
                            return;
                        }
                        break;
                    
                    default:
                        Debug.LogError( "AdMediationManagerMobile.PlayIncentivizedVideo encountered unhandled ad type {0} TODO: ADS: add a case for this ad type!", adType );
                        break;
                }
            }
        }

        // No network was ready, so the caller's callback fires at once with false.
        AdFinished( false );
    }

    /// <summary>
    /// This overload leaves mOnAdFinishedCallback as it was, so AdFinished invokes whatever
    /// callback an earlier request stored, if any.
    /// </summary>
    public void PlayIncentivizedVideo( RewardedAdType adType )
    {
        mGiveReward = false;

        switch( adType )
        {
            case RewardedAdType.UnityAds:
                PlayIncentivizedVideoUnityAds();
                break;
        }
    }

    void PlayIncentivizedVideoUnityAds()
    {
        // If the zone is not ready, nothing is shown and no result callback ever arrives.
        if( Advertisement.IsReady( mUnityAdsZone ) )
        {
            Singleton<PlayerDataManager>.Instance.ResetPrevDateTime();
        
            MuteAudio();

            if( Constants.LOG_ANALYTICS )
            {
                Singleton<AnalyticsManager>.Instance.LogRewardedAdBegin( RewardedAdType.UnityAds );
            }

            ShowOptions options = new ShowOptions();
            // Unity Ads calls this with the outcome once the ad closes, which unpauses audio and
            // completes the request.
            options.resultCallback = UnityAdsHandleShowResult;

            Advertisement.Show( mUnityAdsZone, options );
        }
    }

    private void UnityAdsHandleShowResult( ShowResult result )
    {
        switch( result )
        {
            case ShowResult.Finished:
                mGiveReward = true;
                break;
            case ShowResult.Skipped:
                break;
            case ShowResult.Failed:
                break;
        }

        UnmuteAudio();
        AdFinished( mGiveReward );
    }

    public bool isAdAvailable
    {
        get
        {
            // Returns true for owners of the no-ads pack even when no video is ready.
            if( Singleton<PlayerDataManager>.Instance.noAdsPackPurchased )
            {
                return true;
            }

            if( Advertisement.IsReady( mUnityAdsZone ) )
            {
                return true;
            }

            return false;
        }
    }

    /// <summary>
    /// Grants the reward without showing any ad by finishing with true.
    /// </summary>
    public void NoAdsPackFakeAdFinished(Action<bool> onAdFinishedCallback)
    {
        mOnAdFinishedCallback = onAdFinishedCallback;
        AdFinished( true );
    }

    //AFTER THE USER WATCHES THE VIDEO
    private void AdFinished(bool giveReward)
    {
        if( giveReward )
        {
            Singleton<PlayerDataManager>.Instance.ModifyStat( GameStatType.ADS_WATCHED, 1 );

            int adsWatched = (int)Singleton<PlayerDataManager>.Instance.ReadStat( GameStatType.ADS_WATCHED );
            // Logs the funnel at every tenth watch, for example at counts 10, 20 and 30.
            if( adsWatched % 10 == 0 && Constants.LOG_ANALYTICS )
            {
                Singleton<AnalyticsManager>.Instance.LogAdsWatchedFunnel( adsWatched );
            }
            
            List<DefAdReward> defs = Singleton<DefDataManager>.Instance.GetAdRewardDefs();
            // Only the first def that is unlocked and not yet claimable receives this watch; the
            // break after it stops the search.
            for( int i = 0; i < defs.Count; i++ )
            {
                DefAdReward def = defs[i];
                DataAdReward data = def.adRewardData;
                
                if( data.unlocked && !data.availableToClaim )
                {
                    data.numAdsWatched ++;

                    // If this watch made the tier claimable and it is not the last def, the
                    // lowest-index reward data that is neither unlocked nor claimable gets
                    // unlocked.
                    if( data.availableToClaim && i < defs.Count - 1 )
                    {
                        // unlock next one
                        for( int j = 0; j < defs.Count; j ++ )
                        {
                            DataAdReward nextData = Singleton<PlayerDataManager>.Instance.GetAdRewardData( j );

                            if( !nextData.unlocked && !nextData.availableToClaim )
                            {
                                nextData.unlocked = true;
                                break;
                            }
                        }
                    }

                    break;
                }
            }
            
            if( OnRewardedVideoWatched != null )
            {
                OnRewardedVideoWatched();
            }
        }
        
        // Cleared after invoking so a later result cannot fire the same callback again.
        if( mOnAdFinishedCallback != null )
        {
            mOnAdFinishedCallback( giveReward );
            mOnAdFinishedCallback = null;
        }
    }

    //MUTES SOUND WHILE AN AD IS PLAYING
    private void MuteAudio()
    {
        AudioListener.pause = true;
    }

    //UNMUTES SOUND AFTER AN AD HAS PLAYED
    private void UnmuteAudio()
    {
        AudioListener.pause = false;
    }

    #region GDPR Compliance
    /// <summary>
    /// Sends consent as granted to Unity Ads through its "gdpr" metadata. The method takes no
    /// argument, so the value sent is fixed.
    /// </summary>
    public void SetGdprCompliance()
    {
        // UnityAds
        var gdprMetaData = new MetaData( "gdpr" );
        gdprMetaData.Set( "consent", "true" );
        Advertisement.SetMetaData( gdprMetaData );
        Session.Log( "GDPR consent set" );
    }
    #endregion
}
