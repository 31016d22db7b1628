using System;

/// <summary>
/// A message with one okay button; onClosed runs after the dialog closes.
/// </summary>
public class DialogDataMessageOneButton : IGuiData
{
	public string message;
	public UiTransitionType transitionType;
	public Action onClosed;
	
	
	public DialogDataMessageOneButton( string message, UiTransitionType transitionType, Action onClosed )
	{
		this.message = message;
		this.transitionType = transitionType;
		this.onClosed = onClosed;
	}
}
