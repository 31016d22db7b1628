/// <summary>
/// The ad networks that can play a rewarded video.
/// </summary>
public enum RewardedAdType
{
    UnityAds
}
