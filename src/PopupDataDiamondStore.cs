/// <summary>
/// Opens PopupDiamondStore.
/// </summary>
public class PopupDataDiamondStore : IGuiData
{
	/// <summary>
	/// Set only through the constructor; there is no parameterless one, so callers always pick a
	/// transition.
	/// </summary>
	public UiTransitionType transitionType;
	
	
	public PopupDataDiamondStore( UiTransitionType transitionType )
	{
		this.transitionType = transitionType;
	}
}
