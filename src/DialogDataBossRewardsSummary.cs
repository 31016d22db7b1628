/// <summary>
/// Opens DialogBossRewardsSummary, which reads every boss def itself.
/// </summary>
public class DialogDataBossRewardsSummary : IGuiData
{
	public UiTransitionType transitionType;
	
	
	public DialogDataBossRewardsSummary( UiTransitionType transitionType )
	{
		this.transitionType = transitionType;
	}
}
