using System;

/// <summary>
/// A heading, a body and two buttons. The no callback may be null.
/// </summary>
public class DialogDataYesNo : IGuiData
{
	public string heading;
	public string body;
	public Action noCallback;
	public Action yesCallback;
	public string noText;
	public string yesText;
	
	
	public DialogDataYesNo( string heading, string body, Action noCallback, Action yesCallback, string noText, string yesText )
	{
		this.heading = heading;
		this.body = body;
		this.noCallback = noCallback;
		this.yesCallback = yesCallback;
		this.noText = noText;
		this.yesText = yesText;
	}
}
