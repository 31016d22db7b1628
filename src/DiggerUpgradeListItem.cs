/*
 * Shows one digger upgrade as a list row with its icon, name, description, cost and a purchase
 * button, and keeps the button's disabled state in step with the player's money. Initialize stores
 * the upgrade definition and its data record, fills the fixed labels, then calls RefreshUi and
 * MoneyModified. RefreshUi and MoneyModified both test the three row states in the same order:
 * purchased, then unlocked but not bought, then locked.
 */
using UnityEngine;

public class DiggerUpgradeListItem : BaseListItem
{
	public tk2dSlicedSprite bgSprite;
	public tk2dSprite iconSprite;
	public GameObject claimCheckmark;
	public tk2dBaseSprite darkOverlaySprite;
	public tk2dUIItem purchaseButtonUiItem;
	public TMPro.TextMeshPro purchaseButtonLabel;
	public TMPro.TextMeshPro costLabel;
	public UpDownDisabledButton purchaseUpDownDisabledButton;
	public TMPro.TextMeshPro nameLabel;
	public TMPro.TextMeshPro descriptionLabel;
	
	
	private DefDiggerUpgrade mDiggerUpgradeDef;
	private DataDiggerUpgrade mDiggerUpgradeData;
	
	
	/// <summary>
	/// The click handler is attached only while the row is enabled and removed in OnDisable.
	/// </summary>
	private void OnEnable()
	{
		purchaseButtonUiItem.OnClick += HandlePurchaseButtonClicked;
	}
	
	
	private void OnDisable()
	{
		purchaseButtonUiItem.OnClick -= HandlePurchaseButtonClicked;
	}
	
	
	public void Initialize( DefDiggerUpgrade diggerUpgradeDef )
	{
		mDiggerUpgradeDef = diggerUpgradeDef;
		mDiggerUpgradeData = diggerUpgradeDef.diggerUpgradeData;
		iconSprite.SetSprite(diggerUpgradeDef.iconName);
		nameLabel.text = mDiggerUpgradeDef.name;
		claimCheckmark.SetActive(mDiggerUpgradeData.isPurchased);
		RefreshUi();
		MoneyModified(Singleton<PlayerDataManager>.Instance.curMoney);
	}
	
	
	/// <summary>
	/// The checkmark is shown straight after the purchase call, without reading isPurchased again.
	/// </summary>
	private void HandlePurchaseButtonClicked()
	{
		Singleton<PlayerDataManager>.Instance.PurchaseDiggerUpgrade(mDiggerUpgradeDef, true);
		claimCheckmark.SetActive(true);
		RefreshUi();
	}
	
	
	/// <summary>
	/// Purchased is tested before unlocked, so a bought upgrade stays disabled whatever the money.
	/// Only an unlocked, unbought upgrade compares money with cost: with 99 money and a cost of
	/// 100, the button is disabled.
	/// </summary>
	public void MoneyModified( double totalMoney )
	{
		if( mDiggerUpgradeData.isPurchased )
		{
			purchaseUpDownDisabledButton.disabled = true;
		}
		else if( !mDiggerUpgradeData.isUnlocked )
		{
			purchaseUpDownDisabledButton.disabled = true;
		}
		else
		{
			purchaseUpDownDisabledButton.disabled = totalMoney < mDiggerUpgradeDef.cost;
		}
	}
	
	
	public override float GetWidth()
	{
		return bgSprite.dimensions.x * transform.localScale.x;
	}
	
	
	public override float GetHeight()
	{
		return bgSprite.dimensions.y * transform.localScale.y;
	}
	
	
	/// <summary>
	/// When purchased, the button is hidden and the cost reads "0". When locked, the dark overlay
	/// is shown and the button label names the unlock level.
	/// </summary>
	public override void RefreshUi()
	{
		descriptionLabel.text = mDiggerUpgradeDef.description;
		
		if( mDiggerUpgradeData.isPurchased )
		{
			purchaseButtonUiItem.gameObject.SetActive(false);
			darkOverlaySprite.gameObject.SetActive(false);
			costLabel.text = "0";
		}
		else if( mDiggerUpgradeData.isUnlocked )
		{
			purchaseButtonLabel.text = L.Get("DiggerUpgradeItemButtonLabel");
			darkOverlaySprite.gameObject.SetActive(false);
			costLabel.text = mDiggerUpgradeDef.cost.SpecialFormat();
		}
		else
		{
			purchaseButtonLabel.text = L.Get("DiggerUpgradeItemButtonLabelLocked").Replace("[level]", mDiggerUpgradeDef.unlockLevel.ToString());
			darkOverlaySprite.gameObject.SetActive(true);
			costLabel.text = mDiggerUpgradeDef.cost.SpecialFormat();
		}
	}
}
