using System;

/// <summary>
/// Asks to watch a rewarded ad. onClosed gets true only when the ad was watched to the end.
/// </summary>
public class DialogDataYesNoWatchAd : IGuiData
{
	public string heading;
	public string body;
	public RewardedAdReason reason;
	public Action<bool> onClosed;
	public UiTransitionType transitionType;
	
	
	public DialogDataYesNoWatchAd( string heading, string body, RewardedAdReason reason, Action<bool> onClosed, UiTransitionType transitionType )
	{
		this.heading = heading;
		this.body = body;
		this.reason = reason;
		this.onClosed = onClosed;
		this.transitionType = transitionType;
	}
}
