/*
 * Contract for a rewarded-video provider: lifecycle hooks, consent setup, an availability flag and
 * playing videos.
 */
using System;

/// <summary>
/// Platform rewarded-ad manager, owned by AdMediationManagerBase.
/// </summary>
public interface IAdMediationManager
{
    void Init();
    void OnEnable();
    void OnDisable();
    bool isAdAvailable { get; }
    void SetGdprCompliance();
    /// <summary>
    /// One overload reports the outcome through a bool callback; the other takes only an ad type.
    /// </summary>
    void PlayIncentivizedVideo(Action<bool> onAdFinishedCallback);
    void PlayIncentivizedVideo(RewardedAdType adType);
    void NoAdsPackFakeAdFinished(Action<bool> onAdFinishedCallback);
}
