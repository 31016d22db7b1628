/// <summary>
/// Shown when a boss fight ends: a win shows the boss's ruby reward, a loss the rubies collected
/// during the fight. Claim hands the rewards out, closes the dialog, then runs the data's callback.
/// </summary>
public class DialogClaimBossRewards : DialogBase
{
	public tk2dUIItem claimButton;
	public TMPro.TextMeshPro headingLabel;
	public TMPro.TextMeshPro descLabel;
	
	
	private DialogDataClaimBossRewards mData;
	
	
	private void OnEnable()
	{
		claimButton.OnClick += HandleClaimClicked;
	}
	
	
	private void OnDisable()
	{
		claimButton.OnClick -= HandleClaimClicked;
	}
	
	
	public override void SetData( IGuiData theDialogData )
	{
		base.SetData(theDialogData);
		mData = theDialogData as DialogDataClaimBossRewards;
		
		headingLabel.text = L.Get("BossRewardsHeading");
		if( mData.playerWon )
		{
			descLabel.text = L.Get("BossWonDesc").Replace("[boss]", mData.bossDef.name).Replace("[num]", mData.bossDef.rubyReward.ToString());
		}
		else
		{
			descLabel.text = L.Get("BossLostDesc").Replace("[boss]", mData.bossDef.name).Replace("[num]", Singleton<ClickGame>.Instance.bossManager.bossRubies.ToString());
		}
	}
	
	
	private void HandleClaimClicked()
	{
		Singleton<ClickGame>.Instance.bossManager.ClaimRewards();
		CloseDialog();
		mData.onClosed();
	}
}
