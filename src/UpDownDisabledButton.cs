using UnityEngine;

/// <summary>
/// The look and state of a button that can be turned off. It sits on the button's object; while
/// disabled the tk2dUIItem there is disabled, so it delivers no clicks, and its sprite is greyed.
/// </summary>
public class UpDownDisabledButton : MonoBehaviour
{
	private static readonly Color DISABLED_COLOR = new Color(0.5f, 0.5f, 0.5f, 1f);
	
	
	public tk2dBaseSprite buttonSprite;
	
	
	private bool mDisabled;
	
	
	public bool disabled
	{
		get { return mDisabled; }
		set
		{
			mDisabled = value;
			GetComponent<tk2dUIItem>().enabled = !value;
			buttonSprite.color = value ? DISABLED_COLOR : Color.white;
		}
	}
}
