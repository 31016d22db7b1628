using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The list of a digger's upgrades in PopupDiggerDetails: one DiggerUpgradeListItem per upgrade,
/// stacked downwards from the top of the visible area with itemGapVertical between rows. Rows
/// hear about money changes through this list.
/// </summary>
public class DiggerUpgradesScrollingList : MonoBehaviour
{
	public float itemGapVertical = 5f;
	
	
	private List<DiggerUpgradeListItem> mListItems = new List<DiggerUpgradeListItem>();
	private float mVisibleAreaLength;
	
	
	private void OnEnable()
	{
		PlayerDataManager.OnMoneyModified += HandleMoneyModified;
	}
	
	
	private void OnDisable()
	{
		PlayerDataManager.OnMoneyModified -= HandleMoneyModified;
	}
	
	
	public void SetDiggerDef( DefDigger diggerDef )
	{
		for( int i = 0; i < diggerDef.diggerUpgradeDefs.Count; i++ )
		{
			DiggerUpgradeListItem listItem = Helpers.CreateInstance<DiggerUpgradeListItem>("DiggerUpgradeListItem", transform);
			listItem.Initialize(diggerDef.diggerUpgradeDefs[i]);
			mListItems.Add(listItem);
		}
		
		LayoutItems();
	}
	
	
	/// <summary>
	/// The height of the area the rows show in; the first row sits at its top.
	/// </summary>
	public void SetVisibleAreaLength( float length )
	{
		mVisibleAreaLength = length;
		LayoutItems();
	}
	
	
	/// <summary>
	/// Rows are centred on their position, so each goes half its height below the previous row's bottom.
	/// </summary>
	private void LayoutItems()
	{
		float y = mVisibleAreaLength - itemGapVertical;
		for( int i = 0; i < mListItems.Count; i++ )
		{
			float height = mListItems[i].GetHeight();
			mListItems[i].transform.SetLocalPositionY(y - height / 2f);
			y -= height + itemGapVertical;
		}
	}
	
	
	private void HandleMoneyModified( double totalMoney, double deltaMoney )
	{
		for( int i = 0; i < mListItems.Count; i++ )
		{
			mListItems[i].MoneyModified(totalMoney);
		}
	}
	
	
	public List<DiggerUpgradeListItem> listItems
	{
		get { return mListItems; }
	}
}
