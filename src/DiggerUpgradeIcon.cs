using UnityEngine;

/// <summary>
/// A small icon for one digger upgrade on a DiggerListItem. It is dark while locked, dimmed while
/// unlocked but not bought, and full colour once purchased.
/// </summary>
public class DiggerUpgradeIcon : MonoBehaviour
{
	private static readonly Color LOCKED_COLOR = new Color(0.2f, 0.2f, 0.2f, 1f);
	private static readonly Color UNLOCKED_COLOR = new Color(0.6f, 0.6f, 0.6f, 1f);
	
	
	public tk2dSprite iconSprite;
	
	
	private DefDiggerUpgrade mDiggerUpgradeDef;
	
	
	public void Initialize( DefDiggerUpgrade diggerUpgradeDef )
	{
		mDiggerUpgradeDef = diggerUpgradeDef;
		iconSprite.SetSprite(diggerUpgradeDef.iconName);
		RefreshUi();
	}
	
	
	public void RefreshUi()
	{
		DataDiggerUpgrade data = mDiggerUpgradeDef.diggerUpgradeData;
		if( data.isPurchased )
		{
			iconSprite.color = Color.white;
		}
		else if( data.isUnlocked )
		{
			iconSprite.color = UNLOCKED_COLOR;
		}
		else
		{
			iconSprite.color = LOCKED_COLOR;
		}
	}
}
