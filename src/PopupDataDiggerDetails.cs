/// <summary>
/// Opens PopupDiggerDetails for one digger.
/// </summary>
public class PopupDataDiggerDetails : IGuiData
{
	public DefDigger diggerDef;
	public UiTransitionType transitionType;
	
	
	public PopupDataDiggerDetails( DefDigger diggerDef, UiTransitionType transitionType )
	{
		this.diggerDef = diggerDef;
		this.transitionType = transitionType;
	}
}
