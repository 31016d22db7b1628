using System;

/// <summary>
/// The ruby pack store item to offer; onClosed runs when the dialog closes, bought or not.
/// </summary>
public class DialogDataBuyRubyPack : IGuiData
{
	public DefCashStoreItem cashStoreItemDef;
	public UiTransitionType transitionType;
	public Action onClosed;
	
	
	public DialogDataBuyRubyPack( DefCashStoreItem cashStoreItemDef, UiTransitionType transitionType, Action onClosed )
	{
		this.cashStoreItemDef = cashStoreItemDef;
		this.transitionType = transitionType;
		this.onClosed = onClosed;
	}
}
