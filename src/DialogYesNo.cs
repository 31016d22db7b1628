/// <summary>
/// A question with no and yes buttons. Either button closes the dialog, then runs its callback.
/// </summary>
public class DialogYesNo : DialogBase
{
	public tk2dUIItem noButton;
	public tk2dUIItem yesButton;
	public TMPro.TextMeshPro headingLabel;
	public TMPro.TextMeshPro bodyLabel;
	public TMPro.TextMeshPro noButtonLabel;
	public TMPro.TextMeshPro yesButtonLabel;
	
	
	private DialogDataYesNo mData;
	
	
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
		mData = theDialogData as DialogDataYesNo;
		
		headingLabel.text = mData.heading;
		bodyLabel.text = mData.body;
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
