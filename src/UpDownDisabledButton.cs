using UnityEngine;

/// <summary>
/// The look and state of a button that can be turned off. While disabled its tk2dUIItem is
/// disabled, so it delivers no clicks, and its sprite is greyed.
/// </summary>
public class UpDownDisabledButton : MonoBehaviour
{
	private static readonly Color DISABLED_COLOR = new Color(0.5f, 0.5f, 0.5f, 1f);
	
	
	public tk2dUIItem uiItem;
	public tk2dBaseSprite buttonSprite;
	
	
	private bool mDisabled;
	
	
	public bool disabled
	{
		get { return mDisabled; }
		set
		{
			mDisabled = value;
			uiItem.enabled = !value;
			buttonSprite.color = value ? DISABLED_COLOR : Color.white;
		}
	}
}
