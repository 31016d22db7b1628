using UnityEngine;

/// <summary>
/// A bar that fills from its left edge: the bar sprite is scaled along x by the amount.
/// </summary>
public class ProgressBarSimple : MonoBehaviour
{
	public tk2dBaseSprite barSprite;
	
	
	private float mAmount;
	
	
	/// <summary>
	/// Sets the filled part, from 0 (empty) to 1 (full); values outside are clamped.
	/// </summary>
	public void SetAmount( float amount01 )
	{
		mAmount = Mathf.Clamp01(amount01);
		Vector3 scale = barSprite.transform.localScale;
		barSprite.transform.localScale = new Vector3(mAmount, scale.y, scale.z);
	}
	
	
	public float amount
	{
		get { return mAmount; }
	}
}
