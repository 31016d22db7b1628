/// <summary>
/// What the player watches a rewarded ad for (sent to analytics).
/// </summary>
public enum RewardedAdReason
{
    IncreaseRubyDropRate
}
