/// <summary>
/// Asks whether to pay a cost in a currency, showing the cost beside the currency icon. Either
/// button closes the dialog, then runs its callback; the caller does the spending.
/// </summary>
public class DialogYesNoCurrency : DialogBase
{
	public tk2dUIItem noButton;
	public tk2dUIItem yesButton;
	public TMPro.TextMeshPro bodyLabel;
	public TMPro.TextMeshPro costLabel;
	public tk2dSprite currencyIconSprite;
	public TMPro.TextMeshPro noButtonLabel;
	public TMPro.TextMeshPro yesButtonLabel;
	
	
	private DialogDataYesNoCurrency mData;
	
	
	private void OnEnable()
	{
		noButton.OnClick += HandleNoClicked;
		yesButton.OnClick += HandleYesClicked;
	}
	
	
	private void OnDisable()
	{
		noButton.OnClick -= HandleNoClicked;
		yesButton.OnClick -= HandleYesClicked;
	}
	
	
	public override void SetData( IGuiData theDialogData )
	{
		base.SetData(theDialogData);
		mData = theDialogData as DialogDataYesNoCurrency;
		
		bodyLabel.text = mData.body;
		costLabel.text = mData.cost.ToString();
		// e.g. "currency_icon_diamond"
		currencyIconSprite.SetSprite("currency_icon_" + mData.currency.ToString().ToLower());
		noButtonLabel.text = mData.noText;
		yesButtonLabel.text = mData.yesText;
	}
	
	
	private void HandleNoClicked()
	{
		CloseDialog();
		// The no callback is optional.
		if( mData.noCallback != null )
		{
			mData.noCallback();
		}
	}
	
	
	private void HandleYesClicked()
	{
		CloseDialog();
		mData.yesCallback();
	}
}
