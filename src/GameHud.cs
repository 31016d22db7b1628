using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's bottom HUD: the digger shop list, the hero list with the prestige row, the buy
/// quantity button, the bosses and planet progress buttons and the money label.
/// </summary>
public class GameHud : MonoBehaviour
{
	public tk2dSlicedSprite listsBgSprite;
	public GameObject diggerListParent;
	public GameObject heroListParent;
	public tk2dUIItem buyQuantityButton;
	public TMPro.TextMeshPro buyQuantityLabel;
	public tk2dUIItem bossesButton;
	public tk2dUIItem planetProgressButton;
	public TMPro.TextMeshPro moneyLabel;
	
	
	public List<DiggerListItem> diggerListItems = new List<DiggerListItem>();
	public List<HeroListItem> heroListItems = new List<HeroListItem>();
	// A property, so the prefab gives it no blank row before Init makes the real one.
	public HeroPrestigeListItem heroPrestigeListItem { get; private set; }
	
	
	private void OnEnable()
	{
		buyQuantityButton.OnClick += HandleBuyQuantityClicked;
		bossesButton.OnClick += HandleBossesClicked;
		planetProgressButton.OnClick += HandlePlanetProgressClicked;
		PlayerDataManager.OnMoneyModified += HandleMoneyModified;
		PopupDiggerDetails.OnDiggerDetailsPopupClosed += HandleDiggerDetailsPopupClosed;
	}
	
	
	private void OnDisable()
	{
		buyQuantityButton.OnClick -= HandleBuyQuantityClicked;
		bossesButton.OnClick -= HandleBossesClicked;
		planetProgressButton.OnClick -= HandlePlanetProgressClicked;
		PlayerDataManager.OnMoneyModified -= HandleMoneyModified;
		PopupDiggerDetails.OnDiggerDetailsPopupClosed -= HandleDiggerDetailsPopupClosed;
	}
	
	
	/// <summary>
	/// Called once by ClickGame after the player and the definitions are ready: makes one row per
	/// digger and per hero, then the prestige row under the heroes, each list stacked downwards.
	/// </summary>
	public void Init()
	{
		float y = 0f;
		List<DefDigger> diggerDefs = Singleton<DefDataManager>.Instance.GetDiggerDefs();
		for( int i = 0; i < diggerDefs.Count; i++ )
		{
			DiggerListItem diggerListItem = Helpers.CreateInstance<DiggerListItem>("DiggerListItem", diggerListParent.transform);
			diggerListItem.Initialize(diggerDefs[i]);
			y = PlaceListItem(diggerListItem, y);
			diggerListItems.Add(diggerListItem);
		}
		
		y = 0f;
		List<DefHero> heroDefs = Singleton<DefDataManager>.Instance.GetHeroDefs();
		for( int i = 0; i < heroDefs.Count; i++ )
		{
			HeroListItem heroListItem = Helpers.CreateInstance<HeroListItem>("HeroListItem", heroListParent.transform);
			heroListItem.Initialize(heroDefs[i]);
			y = PlaceListItem(heroListItem, y);
			heroListItems.Add(heroListItem);
		}
		
		heroPrestigeListItem = Helpers.CreateInstance<HeroPrestigeListItem>("HeroPrestigeListItem", heroListParent.transform);
		heroPrestigeListItem.Initialize();
		PlaceListItem(heroPrestigeListItem, y);
		
		RefreshBuyQuantityLabel();
		moneyLabel.text = Singleton<PlayerDataManager>.Instance.curMoney.SpecialFormat();
	}
	
	
	/// <summary>
	/// Rows are centred on their position: the row goes half its height below y. Returns the y
	/// of its bottom edge, where the next row starts.
	/// </summary>
	private float PlaceListItem( BaseListItem listItem, float y )
	{
		float height = listItem.GetHeight();
		listItem.transform.SetLocalPositionY(y - height / 2f);
		return y - height;
	}
	
	
	/// <summary>
	/// Re-reads every digger and hero row, e.g. after the buy quantity or the levels changed.
	/// </summary>
	public void RefreshUi()
	{
		for( int i = 0; i < diggerListItems.Count; i++ )
		{
			diggerListItems[i].RefreshUi();
		}
		for( int i = 0; i < heroListItems.Count; i++ )
		{
			heroListItems[i].RefreshUi();
		}
	}
	
	
	/// <summary>
	/// An upgrade bought in the details popup changes that digger's DPS and icons, so its row is
	/// read again when the popup closes.
	/// </summary>
	private void HandleDiggerDetailsPopupClosed( int diggerDefId )
	{
		DiggerListItem diggerListItem = diggerListItems.Find(item => item.diggerDefId == diggerDefId);
		if( diggerListItem != null )
		{
			diggerListItem.RefreshUi();
			diggerListItem.RefreshUpgradeIconsUi();
		}
	}
	
	
	private void HandleBuyQuantityClicked()
	{
		ClickGame.Instance.CycleBuyQuantity();
		RefreshBuyQuantityLabel();
		RefreshUi();
	}
	
	
	private void RefreshBuyQuantityLabel()
	{
		int buyQuantityAmount = ClickGame.Instance.buyQuantityAmount;
		if( buyQuantityAmount == -1 )
		{
			buyQuantityLabel.text = L.Get("HudBuyQuantityMax");
		}
		else
		{
			buyQuantityLabel.text = L.Get("HudBuyQuantity").Replace("[num]", buyQuantityAmount.ToString());
		}
	}
	
	
	private void HandleBossesClicked()
	{
		PopupDataBosses popupData = new PopupDataBosses { bossDef = ClickGame.Instance.bossManager.currentBossDef };
		Singleton<PopupManager>.Instance.ShowPopupOnStack<PopupBosses>(popupData, true, 0.8f);
	}
	
	
	private void HandlePlanetProgressClicked()
	{
		PopupDataPlanetProgress popupData = new PopupDataPlanetProgress { planetDef = Singleton<PlayerDataManager>.Instance.activePlanetDef };
		Singleton<PopupManager>.Instance.ShowPopupOnStack<PopupPlanetProgress>(popupData, true, 0.8f);
	}
	
	
	private void HandleMoneyModified( double totalMoney, double deltaMoney )
	{
		moneyLabel.text = totalMoney.SpecialFormat();
		for( int i = 0; i < diggerListItems.Count; i++ )
		{
			diggerListItems[i].MoneyModified(totalMoney);
		}
		for( int i = 0; i < heroListItems.Count; i++ )
		{
			heroListItems[i].MoneyModified(totalMoney);
		}
	}
}
