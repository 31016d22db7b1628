using UnityEngine;

/// <summary>
/// Shows one callout at a time: a short text pointing at a spot on screen, until the next tap.
/// Popups leave Escape to an open callout.
/// </summary>
public class CalloutManager : Singleton<CalloutManager>
{
	private TMPro.TextMeshPro mCalloutLabel;
	
	
	/// <summary>
	/// Shows the text at the world position x, y, replacing any callout already shown.
	/// </summary>
	public void ShowCallout( string text, float x, float y )
	{
		if( mCalloutLabel == null )
		{
			mCalloutLabel = Helpers.CreateInstance<TMPro.TextMeshPro>("Callout", transform);
		}
		
		mCalloutLabel.text = text;
		mCalloutLabel.transform.SetPositionXY(x, y);
		mCalloutLabel.gameObject.SetActive(true);
	}
	
	
	private void Update()
	{
		if( calloutIsShowing && Input.GetMouseButtonDown(0) )
		{
			mCalloutLabel.gameObject.SetActive(false);
		}
	}
	
	
	public bool calloutIsShowing
	{
		get { return mCalloutLabel != null && mCalloutLabel.gameObject.activeSelf; }
	}
}
