using UnityEngine;

/// <summary>
/// Base of the modal dialogs that ModalDialogManager shows one at a time above the popups.
/// </summary>
public class DialogBase : MonoBehaviour
{
	protected IGuiData mDialogData;
	
	
	/// <summary>
	/// Called by ModalDialogManager right after the dialog is made.
	/// </summary>
	public virtual void SetData( IGuiData theDialogData )
	{
		mDialogData = theDialogData;
	}
	
	
	/// <summary>
	/// Buttons close the dialog through here before running their callback, so the callback may open another dialog.
	/// </summary>
	protected void CloseDialog()
	{
		Singleton<ModalDialogManager>.Instance.CloseDialog();
	}
}
