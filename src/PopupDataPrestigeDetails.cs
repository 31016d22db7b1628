/// <summary>
/// Opens PopupPrestigeDetails; the popup reads everything else from the player data.
/// </summary>
public class PopupDataPrestigeDetails : IGuiData
{
	public UiTransitionType transitionType;
	
	
	public PopupDataPrestigeDetails( UiTransitionType transitionType )
	{
		this.transitionType = transitionType;
	}
}
