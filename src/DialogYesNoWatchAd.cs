/// <summary>
/// Offers a rewarded ad. Yes closes the dialog and plays the ad, whose result goes to the data's
/// callback; no closes it and reports that no ad was watched.
/// </summary>
public class DialogYesNoWatchAd : DialogBase
{
	public tk2dUIItem noButton;
	public tk2dUIItem yesButton;
	public TMPro.TextMeshPro headingLabel;
	public TMPro.TextMeshPro bodyLabel;
	
	
	private DialogDataYesNoWatchAd mData;
	
	
	private void OnEnable()
	{
		noButton.OnClick += HandleNoClicked;
		yesButton.OnClick += HandleYesClicked;
	}
	
	
	private void OnDisable()
	{
		noButton.OnClick -= HandleNoClicked;
		yesButton.OnClick -= HandleYesClicked;
	}
	
	
	public override void SetData( IGuiData theDialogData )
	{
		base.SetData(theDialogData);
		mData = theDialogData as DialogDataYesNoWatchAd;
		
		headingLabel.text = mData.heading;
		bodyLabel.text = mData.body;
	}
	
	
	private void HandleNoClicked()
	{
		CloseDialog();
		mData.onClosed(false);
	}
	
	
	private void HandleYesClicked()
	{
		CloseDialog();
		
		if( Constants.LOG_ANALYTICS )
		{
			Singleton<AnalyticsManager>.Instance.LogRewardedAdReason(mData.reason);
		}
		
		// No-ads pack owners get the reward without a video.
		if( Singleton<PlayerDataManager>.Instance.noAdsPackPurchased )
		{
			AdMediationManagerBase.manager.NoAdsPackFakeAdFinished(mData.onClosed);
		}
		else
		{
			AdMediationManagerBase.manager.PlayIncentivizedVideo(mData.onClosed);
		}
	}
}
