using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One row in the digger shop list: buys one, several or as many levels as affordable for a single
/// digger, reveals its upgrade icons as they unlock, and fires static events on first purchase and
/// on upgrade unlocks.
/// </summary>
public class DiggerListItem : BaseListItem
{
		
		
	public delegate void DiggerFirstLevelPurchased( int diggerDefId );
	public static event DiggerFirstLevelPurchased OnDiggerFirstLevelPurchased;
	
	
	public delegate void DiggerUpgradeUnlocked();
	public static event DiggerUpgradeUnlocked OnDiggerUpgradeUnlocked;
	
	
	public tk2dUIItem uiItem;
	public tk2dSlicedSprite bgSprite;
	public tk2dSprite iconSprite;
	public tk2dUIItem upgradeButtonUiItem;
	public TMPro.TextMeshPro upgradeButtonLabel;
	public TMPro.TextMeshPro costLabel;
	public UpDownDisabledButton upgradeUpDownDisabledButton;
	public TMPro.TextMeshPro nameLabel;
	public TMPro.TextMeshPro damageLabel;
	public TMPro.TextMeshPro levelLabel;
	public List<DiggerUpgradeIcon> diggerUpgradeIcons;
	
	
	private DefDigger mDiggerDef;
	private DataDigger mDiggerData;
	private int mNumUpgradeDefs;
	private int mMaxShownIconIndex = -1;
	
	
	private void OnEnable()
	{
		uiItem.OnClick += HandleItemClicked;
		upgradeButtonUiItem.OnClick += HandleUpgradeButtonClicked;
	}
	
	
	private void OnDisable()
	{
		uiItem.OnClick -= HandleItemClicked;
		upgradeButtonUiItem.OnClick -= HandleUpgradeButtonClicked;
	}
	
	
	/// <summary>
	/// Must run before the row is used, since every other member reads mDiggerDef and mDiggerData
	/// set here. Labels for damage and level stay hidden while the digger is still at level 0.
	/// </summary>
	public void Initialize( DefDigger diggerDef )
	{
		mDiggerDef = diggerDef;
		mDiggerData = diggerDef.diggerData;
		mNumUpgradeDefs = mDiggerDef.diggerUpgradeDefs.Count;
		iconSprite.SetSprite(diggerDef.iconName);
		nameLabel.text = mDiggerDef.name;
		
		if( mDiggerData.level == 0 )
		{
			damageLabel.gameObject.SetActive(false);
			levelLabel.gameObject.SetActive(false);
		}
		else
		{
			damageLabel.gameObject.SetActive(true);
			levelLabel.gameObject.SetActive(true);
		}
		
		InitializeDiggerUpgradeIcons();
		RefreshUi();
		MoneyModified(Singleton<PlayerDataManager>.Instance.curMoney);
	}
	
	
	/// <summary>
	/// Icons past the number of upgrade defs stay hidden. Locked upgrades are initialized but
	/// hidden, so RefreshUpgradeIconsUi can reveal them later.
	/// </summary>
	private void InitializeDiggerUpgradeIcons()
	{
		for( int i = 0; i < diggerUpgradeIcons.Count; i++ )
		{
			DiggerUpgradeIcon icon = diggerUpgradeIcons[i];
			
			if( i < mNumUpgradeDefs )
			{
				icon.gameObject.SetActive(true);
				icon.Initialize(mDiggerDef.diggerUpgradeDefs[i]);
				if( !mDiggerDef.diggerUpgradeDefs[i].diggerUpgradeData.isUnlocked )
				{
					icon.gameObject.SetActive(false);
				}
			}
			else
			{
				icon.gameObject.SetActive(false);
			}
		}
		
		RefreshUpgradeIconsUi();
	}
	
	
	private void HandleItemClicked()
	{
		SoundEffect.Play("button_click");
		PopupDataDiggerDetails popupData = new PopupDataDiggerDetails(Singleton<DefDataManager>.Instance.GetDiggerDef(mDiggerDef.defId), UiTransitionType.None);
		Singleton<PopupManager>.Instance.ShowPopupOnStack<PopupDiggerDetails>(popupData, true, 0.8f);
	}
	
	
	private void HandleUpgradeButtonClicked()
	{
		// The level count and the cost are both read before the level changes, because the cost
		// depends on the current level. Reading them afterwards would charge for the next levels
		// instead.
		int numLevelsWillBuy = CalculateNumLevelsWillBuy(Singleton<PlayerDataManager>.Instance.curMoney);
		
		int preLevel = mDiggerData.level;
		double moneySpent = diggerUpgradeCost;
		mDiggerData.level += numLevelsWillBuy;
		
		Singleton<PlayerDataManager>.Instance.ModifyStat(GameStatType.DIGGER_LEVELS_PURCHASED, numLevelsWillBuy);
		
		if( preLevel == 0 )
		{
			// when transitioning from a level 0 to 1, fire an event for it since we need to unlock diggers or any other unlock digger stuffs
			if( OnDiggerFirstLevelPurchased != null )
			{
				OnDiggerFirstLevelPurchased(mDiggerDef.defId);
			}
			
			if( Constants.LOG_ANALYTICS )
			{
				Singleton<AnalyticsManager>.Instance.LogDiggerPurchaseFunnel(mDiggerDef);
			}
			
			damageLabel.gameObject.SetActive(true);
			levelLabel.gameObject.SetActive(true);
		}

        // The stat is compared against 4.9 and 19.9 rather than 5 and 20, so a stored value just
        // under the whole number still passes.
        if (Singleton<PlayerDataManager>.Instance.ReadStat(GameStatType.DIGGER_LEVELS_PURCHASED) > 4.9) // since at level upgrades can be bought with maxtap
		{
			Singleton<TutorialManager>.Instance.ShowTutorialOnlyTryOnce(
				TutorialType.CLICK_DIGGER_FOR_DETAILS,
				bgSprite.transform.GetPositionX() - bgSprite.GetSpriteWidth() / 2,
				bgSprite.transform.GetPositionY() - bgSprite.GetSpriteHeight() / 2 + 12f
			);
		}
        if (Singleton<PlayerDataManager>.Instance.ReadStat(GameStatType.DIGGER_LEVELS_PURCHASED)>19.9)
		{
			Singleton<TutorialManager>.Instance.ShowTutorialOnlyTryOnce(TutorialType.BUY_MULTIPLE_LEVELS_BUTTON);
		}
		
		// Unlock the digger upgrades if this purchase unlocked any more, also make sure if the max level was reached it will unlock all remaining ones for it
		if( !mDiggerDef.allUpgradesUnlocked )
		{
			// first test the common use case where only one level has been bought
			bool isUpgradeUnlocked = false;
			// In the single-level case only the upgrade unlocked at exactly the new level is
			// checked. Upgrades for skipped levels are handled by the loop branch.
			if( numLevelsWillBuy == 1 && mDiggerDef.UpgradeUnlockedAtLevel(mDiggerData.level) )
			{
				DefDiggerUpgrade unlockedUpgradeDef = mDiggerDef.DiggerUpgradeDefUnlockedAtLevel(mDiggerData.level);
				DataDiggerUpgrade unlockedUpgradeData = unlockedUpgradeDef.diggerUpgradeData;
				unlockedUpgradeData.isUnlocked = true;
				isUpgradeUnlocked = true;
			}
			// if more than one get bought then test in a loop
			else
			{
				int numUpgrades = mDiggerDef.diggerUpgradeDefs.Count;
				for( int i = 0; i < numUpgrades; i++ )
				{
					DefDiggerUpgrade upgradeDef = mDiggerDef.diggerUpgradeDefs[i];
					DataDiggerUpgrade upgradeData = upgradeDef.diggerUpgradeData;
					if( !upgradeData.isUnlocked )
					{
						if( upgradeDef.unlockLevel <= mDiggerData.level )
						{
							upgradeData.isUnlocked = true;
							isUpgradeUnlocked = true;
						}
						else
						{
							break;
						}
					}
				}
			}
			
			if( isUpgradeUnlocked )
			{
				RefreshUpgradeIconsUi();
				if( !Singleton<PlayerDataManager>.Instance.FlagIsSet(FlagType.SHOW_PURCHASE_ALL_DIGGER_UPGRADES_LIST_ITEM) )
				{
					Singleton<PlayerDataManager>.Instance.SetFlag(FlagType.SHOW_PURCHASE_ALL_DIGGER_UPGRADES_LIST_ITEM);
				}
				if( OnDiggerUpgradeUnlocked != null )
				{
					OnDiggerUpgradeUnlocked();
				}
			}
		}
		
		
		// DPS is recalculated after the level and unlock changes so it includes them. Money is
		// spent last, using the cost captured before the level went up.
		ClickGame.Instance.player.RecalculateDps();
		Singleton<PlayerDataManager>.Instance.SpendMoney(moneySpent);
		RefreshUi();
	}
	
	
	/// <summary>
	/// Rebuilds the button state, label and cost for the current buy quantity. The button is
	/// disabled when money is below the total cost, including the case where the max-buy mode falls
	/// back to one unaffordable level.
	/// </summary>
	public void MoneyModified( double totalMoney )
	{
		double totalCost = diggerUpgradeCost;
		upgradeUpDownDisabledButton.disabled = totalMoney < totalCost;
		
		Player player = ClickGame.Instance.player;
		int numLevelsWillBuy = CalculateNumLevelsWillBuy(totalMoney);
		double damageIncrease = Helpers.CalculateDpsIncrease(numLevelsWillBuy, mDiggerData.level, mDiggerDef.baseDps, mDiggerDef.dpsMultiplier);
		// The previewed gain applies the same per-digger and global multipliers as the damage
		// label in RefreshUi, and is rounded the same way.
		damageIncrease = System.Math.Round(damageIncrease * player.DpsMultiplierForDigger(mDiggerDef.defId) * player.totalDiggerDamageMultiplier);
		if( numLevelsWillBuy == 1 )
		{
			if( mDiggerData.level == 0 )
			{
				upgradeButtonLabel.text = L.Get("DiggerUpgradeButtonLabelUnlock").Replace("[damage]", damageIncrease.SpecialFormat());
			}
			else
			{
				upgradeButtonLabel.text = L.Get("DiggerUpgradeButtonLabelOneLevel").Replace("[damage]", damageIncrease.SpecialFormat());
			}
		}
		else
		{
			int newLevel = mDiggerData.level + numLevelsWillBuy;
			upgradeButtonLabel.text = L.Get("DiggerUpgradeButtonLabelMultipleLevels").Replace("[level]", newLevel.ToString()).Replace("[damage]", damageIncrease.SpecialFormat());
		}
		
		costLabel.text = totalCost.SpecialFormat();
	}
	
	
	public override float GetWidth()
	{
		return bgSprite.dimensions.x * transform.localScale.x;
	}
	
	
	public override float GetHeight()
	{
		return bgSprite.dimensions.y * transform.localScale.y;
	}
	
	
	public int diggerDefId
	{
		get { return mDiggerDef.defId; }
	}
	
	
	/// <summary>
	/// Cost of the levels the button will buy, with the global digger cost reduction applied. For
	/// example, a base total of 1000 with a reduction of 0.9 gives 900.
	/// </summary>
	private double diggerUpgradeCost
	{
		get
		{
			int numLevelsWillBuy = ClickGame.Instance.buyQuantityAmount;
			
			double totalCost = 0;
			switch( numLevelsWillBuy )
			{
				// max levels, to calculate this we have to calculate the max number of upgrades we can buy with how much money we have
				case -1:
					// Max mode uses the current money in PlayerDataManager, not the amount passed
					// to MoneyModified, so the cost and the level count only agree when these two
					// are the same.
					int numLevelsCanBuy = Helpers.CalculateNumLevelUpsCanBuy(Singleton<PlayerDataManager>.Instance.curMoney, mDiggerData.level, mDiggerDef.baseCost, mDiggerDef.costMultiplier);
					// if we can't even afford 1 level up, set the cost equal to that of 1 level up
					if( numLevelsCanBuy == 0 )
					{
						totalCost = mDiggerData.upgradeCost;
					}
					// otherwise (max can be 240)
					else
					{
						totalCost = Helpers.CalculateTotalLevelUpCost(numLevelsCanBuy, mDiggerData.level, mDiggerDef.baseCost, mDiggerDef.costMultiplier); 
					}
					break;
					
				// if 1, we don't need to calculate it with a function, just return the value on the data
				case 1:
					totalCost = mDiggerData.upgradeCost;
					break;
					
				// if other then just use a function to calculate it (don't need the function being called if 1)
				default:
					totalCost = Helpers.CalculateTotalLevelUpCost(numLevelsWillBuy, mDiggerData.level, mDiggerDef.baseCost, mDiggerDef.costMultiplier);
					break;
			}
			
			return totalCost * Singleton<ClickGame>.Instance.player.allDiggersLevelUpCostReduction;
		}
	}
	
	
	/// <summary>
	/// A buyQuantityAmount of -1 means buy as many as affordable. Any other value is returned
	/// unchanged, without checking that the player can afford it.
	/// </summary>
	private int CalculateNumLevelsWillBuy( double playerTotalMoney )
	{
		int numLevelsWillBuy = ClickGame.Instance.buyQuantityAmount;
		
		// if we are trying to buy the max levels then re-calculate the numLevelsWillBuy value to be correct
		if( numLevelsWillBuy == -1 )
		{
			int numLevelsCanBuy = Helpers.CalculateNumLevelUpsCanBuy(playerTotalMoney, mDiggerData.level, mDiggerDef.baseCost, mDiggerDef.costMultiplier);
			// if we can't even afford 1 level up, we make it look like we can afford 1 (which will disable the button)
			if( numLevelsCanBuy == 0 )
			{
				return 1;
			}
			// otherwise set it to this
			else
			{
				return numLevelsCanBuy;
			}
		}
		
		return numLevelsWillBuy;
	}
	
	
	public override void RefreshUi()
	{
		Player player = ClickGame.Instance.player;
		damageLabel.text = L.Get("DiggerDamage").Replace("[num]", System.Math.Round(mDiggerData.currentDpsNoMultipliers * player.DpsMultiplierForDigger(mDiggerDef.defId) * player.totalDiggerDamageMultiplier).SpecialFormat());
		levelLabel.text = L.Get("DiggerLevel").Replace("[num]", mDiggerData.level.ToString());
		MoneyModified(Singleton<PlayerDataManager>.Instance.curMoney);
	}
	
	
	/// <summary>
	/// mMaxShownIconIndex only grows, so icons that have been revealed are never hidden again here.
	/// An index up to numUnlockedDiggerUpgrades is treated as visible, which is one past the count.
	/// </summary>
	public void RefreshUpgradeIconsUi()
	{
		int maxIconIndexToShow = mDiggerDef.numUnlockedDiggerUpgrades;
		for( int i = 0; i < mNumUpgradeDefs; i++ )
		{
			DiggerUpgradeIcon icon = diggerUpgradeIcons[i];
			if( i <= maxIconIndexToShow )
			{
				if( i > mMaxShownIconIndex )
				{
					icon.gameObject.SetActive(true);
					mMaxShownIconIndex = i;
				}
				
				diggerUpgradeIcons[i].RefreshUi();
			}
		}
	}
}
