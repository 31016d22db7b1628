using UnityEngine;

/// <summary>
/// Base of the full-screen popups that PopupManager stacks. Popups lay out in screen units with
/// their origin at the bottom left corner of the screen.
/// </summary>
public class PopupBase : MonoBehaviour
{
	private const float FULL_SCREEN_POPUP_MARGIN_Y = 5f;
	
	
	protected IGuiData mPopupData;
	
	
	protected virtual void Awake()
	{
		// Put the popup's origin on the bottom left of the screen, where its layout starts.
		transform.SetPositionXY(Helpers.ScreenCenterX - Helpers.ScreenExtentsWidth / 2f, Helpers.ScreenCenterY - Helpers.ScreenExtentsHeight / 2f);
	}
	
	
	/// <summary>
	/// Called by PopupManager right after the popup is made. The data may be null for popups that need none.
	/// </summary>
	public virtual void SetData( IGuiData thePopupData )
	{
		mPopupData = thePopupData;
	}
	
	
	/// <summary>
	/// Height left for a popup that fills the screen, keeping a margin at the top and bottom and
	/// the notch space on an iPhone X. A 640 high screen gives 630.
	/// </summary>
	protected float CalculateFullScreenPopupHeightToUse()
	{
		float height = Helpers.ScreenExtentsHeight - FULL_SCREEN_POPUP_MARGIN_Y * 2f;
		if( Helpers.isIphoneX )
		{
			height -= Constants.IPHONE_X_UI_OFFSET_Y;
		}
		return height;
	}
	
	
	protected virtual void OnDestroy()
	{
		// A popup destroyed with its scene, rather than through DismissPopup, still leaves the stack.
		if( Singleton<PopupManager>.exists )
		{
			Singleton<PopupManager>.Instance.RemovePopup(this);
		}
	}
}
