using UnityEngine;

/// <summary>
/// Shows one modal dialog at a time above the popups, with an optional dark overlay behind it.
/// </summary>
public class ModalDialogManager : Singleton<ModalDialogManager>
{
	private const float DARK_OVERLAY_OFFSET_Z = 1f;
	
	
	private DialogBase mCurrentDialog;
	private string mCurrentDialogName;
	private tk2dSlicedSprite mDarkOverlaySprite;
	
	
	/// <summary>
	/// Makes the dialog from the prefab named after T and hands it the data; dialogName is only
	/// for the log. A dialog already open is closed first. With a delay the dialog counts as
	/// showing at once but appears after delay seconds.
	/// </summary>
	public T ShowDialog<T>( string dialogName, IGuiData data, bool showDarkOverlay, float overlayAlpha, float delay = 0f ) where T : DialogBase
	{
		CloseDialog();
		
		if( mDarkOverlaySprite == null )
		{
			mDarkOverlaySprite = Helpers.CreateInstance<tk2dSlicedSprite>("DialogDarkOverlay", transform);
		}
		
		T dialog = Helpers.CreateInstance<T>(typeof(T).Name, transform);
		mCurrentDialog = dialog;
		mCurrentDialogName = dialogName;
		Session.Log("ModalDialogManager showing dialog: {0}", dialogName);
		
		dialog.transform.SetPositionXY(Helpers.ScreenCenterX, Helpers.ScreenCenterY);
		mDarkOverlaySprite.gameObject.SetActive(showDarkOverlay);
		if( showDarkOverlay )
		{
			mDarkOverlaySprite.color = new Color(0f, 0f, 0f, overlayAlpha);
			mDarkOverlaySprite.dimensions = new Vector2(Helpers.ScreenExtentsWidth, Helpers.ScreenExtentsHeight);
			mDarkOverlaySprite.transform.SetPositionXY(Helpers.ScreenCenterX, Helpers.ScreenCenterY);
			mDarkOverlaySprite.transform.SetPositionZ(dialog.transform.position.z + DARK_OVERLAY_OFFSET_Z);
		}
		
		dialog.SetData(data);
		
		if( delay > 0f )
		{
			dialog.gameObject.SetActive(false);
			this.CallActionDelayed(() =>
			{
				// Skipped when the dialog was closed during the delay.
				if( mCurrentDialog == dialog )
				{
					dialog.gameObject.SetActive(true);
				}
			}, delay);
		}
		
		return dialog;
	}
	
	
	/// <summary>
	/// Destroys the open dialog. Does nothing when none is open, so a callback may call it again.
	/// </summary>
	public void CloseDialog()
	{
		if( mCurrentDialog == null )
		{
			return;
		}
		
		Session.Log("ModalDialogManager closing dialog: {0}", mCurrentDialogName);
		DialogBase dialog = mCurrentDialog;
		mCurrentDialog = null;
		mCurrentDialogName = null;
		mDarkOverlaySprite.gameObject.SetActive(false);
		Destroy(dialog.gameObject);
	}
	
	
	public bool dialogIsShowing
	{
		get { return mCurrentDialog != null; }
	}
}
