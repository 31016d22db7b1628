/// <summary>
/// A message with one okay button, which closes the dialog and then runs the data's callback.
/// </summary>
public class DialogMessageOneButton : DialogBase
{
	public tk2dUIItem okayButton;
	public TMPro.TextMeshPro messageLabel;
	
	
	private DialogDataMessageOneButton mData;
	
	
	private void OnEnable()
	{
		okayButton.OnClick += HandleOkayClicked;
	}
	
	
	private void OnDisable()
	{
		okayButton.OnClick -= HandleOkayClicked;
	}
	
	
	public override void SetData( IGuiData theDialogData )
	{
		base.SetData(theDialogData);
		mData = theDialogData as DialogDataMessageOneButton;
		
		messageLabel.text = mData.message;
	}
	
	
	private void HandleOkayClicked()
	{
		CloseDialog();
		mData.onClosed();
	}
}
