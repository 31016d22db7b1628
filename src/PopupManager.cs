using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the stack of open popups. Only the top one is interactive; a dark overlay sits behind it
/// when it asked for one.
/// </summary>
public class PopupManager : Singleton<PopupManager>
{
	private const float DARK_OVERLAY_OFFSET_Z = 1f;
	
	
	private List<PopupBase> mPopupStack = new List<PopupBase>();
	private List<float> mOverlayAlphas = new List<float>();
	private tk2dSlicedSprite mDarkOverlaySprite;
	
	
	/// <summary>
	/// Makes the popup from the prefab named after T, puts it on top of the stack and hands it the data.
	/// An overlayAlpha is only used when showDarkOverlay is true.
	/// </summary>
	public T ShowPopupOnStack<T>( IGuiData data, bool showDarkOverlay, float overlayAlpha ) where T : PopupBase
	{
		if( mDarkOverlaySprite == null )
		{
			mDarkOverlaySprite = Helpers.CreateInstance<tk2dSlicedSprite>("PopupDarkOverlay", transform);
		}
		
		T popup = Helpers.CreateInstance<T>(typeof(T).Name, transform);
		mPopupStack.Add(popup);
		mOverlayAlphas.Add(showDarkOverlay ? overlayAlpha : 0f);
		RefreshDarkOverlay();
		
		popup.SetData(data);
		return popup;
	}
	
	
	/// <summary>
	/// Destroys the top popup. Does nothing when no popup is open.
	/// </summary>
	public void DismissPopup()
	{
		if( mPopupStack.Count == 0 )
		{
			return;
		}
		
		PopupBase popup = mPopupStack[mPopupStack.Count - 1];
		RemovePopup(popup);
		Destroy(popup.gameObject);
	}
	
	
	/// <summary>
	/// Takes a popup off the stack without destroying it; PopupBase calls this when it is destroyed.
	/// </summary>
	public void RemovePopup( PopupBase popup )
	{
		int index = mPopupStack.IndexOf(popup);
		if( index < 0 )
		{
			return;
		}
		
		mPopupStack.RemoveAt(index);
		mOverlayAlphas.RemoveAt(index);
		RefreshDarkOverlay();
	}
	
	
	private void RefreshDarkOverlay()
	{
		if( mPopupStack.Count == 0 || mOverlayAlphas[mOverlayAlphas.Count - 1] <= 0f )
		{
			mDarkOverlaySprite.gameObject.SetActive(false);
			return;
		}
		
		// Cover the whole screen just behind the top popup.
		PopupBase top = mPopupStack[mPopupStack.Count - 1];
		mDarkOverlaySprite.gameObject.SetActive(true);
		mDarkOverlaySprite.color = new Color(0f, 0f, 0f, mOverlayAlphas[mOverlayAlphas.Count - 1]);
		mDarkOverlaySprite.dimensions = new Vector2(Helpers.ScreenExtentsWidth, Helpers.ScreenExtentsHeight);
		mDarkOverlaySprite.transform.SetPositionXY(Helpers.ScreenCenterX, Helpers.ScreenCenterY);
		mDarkOverlaySprite.transform.SetPositionZ(top.transform.position.z + DARK_OVERLAY_OFFSET_Z);
	}
	
	
	public PopupBase topPopup
	{
		get { return mPopupStack.Count > 0 ? mPopupStack[mPopupStack.Count - 1] : null; }
	}
	
	
	public bool popupIsShowing
	{
		get { return mPopupStack.Count > 0; }
	}
}
