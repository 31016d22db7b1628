using System;

/// <summary>
/// A yes/no question about paying cost of a currency. The no callback may be null.
/// </summary>
public class DialogDataYesNoCurrency : IGuiData
{
	public ItemDropType currency;
	public int cost;
	public string body;
	public Action noCallback;
	public Action yesCallback;
	public string noText;
	public string yesText;
	
	
	public DialogDataYesNoCurrency( ItemDropType currency, int cost, string body, Action noCallback, Action yesCallback, string noText, string yesText )
	{
		this.currency = currency;
		this.cost = cost;
		this.body = body;
		this.noCallback = noCallback;
		this.yesCallback = yesCallback;
		this.noText = noText;
		this.yesText = yesText;
	}
}
