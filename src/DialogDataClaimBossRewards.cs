using System;

/// <summary>
/// The boss that just finished and whether the player won it; onClosed runs after the rewards are claimed.
/// </summary>
public class DialogDataClaimBossRewards : IGuiData
{
	public DefBoss bossDef;
	public bool playerWon;
	public Action onClosed;
	public UiTransitionType transitionType;
	
	
	public DialogDataClaimBossRewards( DefBoss bossDef, bool playerWon, Action onClosed, UiTransitionType transitionType )
	{
		this.bossDef = bossDef;
		this.playerWon = playerWon;
		this.onClosed = onClosed;
		this.transitionType = transitionType;
	}
}
