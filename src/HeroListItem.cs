using UnityEngine;

/// <summary>
/// One row in the hero shop list. It mirrors DiggerListItem's buy flow, but the changes go to click
/// damage and to hero-skill visibility flags.
/// </summary>
public class HeroListItem : BaseListItem
{
	
	
	public delegate void HeroLevelIncreased( int heroLevel );
	public static event HeroLevelIncreased OnHeroLevelIncreased;
	
	
	public tk2dSlicedSprite bgSprite;
	public tk2dSprite iconSprite;
	public tk2dUIItem upgradeButtonUiItem;
	public TMPro.TextMeshPro upgradeButtonLabel;
	public TMPro.TextMeshPro costLabel;
	public UpDownDisabledButton upgradeUpDownDisabledButton;
	public TMPro.TextMeshPro nameLabel;
	public TMPro.TextMeshPro damageLabel;
	public TMPro.TextMeshPro levelLabel;
	
	
	private DefHero mHeroDef;
	private DataHero mHeroData;
	
	
	private void OnEnable()
	{
		upgradeButtonUiItem.OnClick += HandleUpgradeButtonClicked;
	}
	
	
	private void OnDisable()
	{
		upgradeButtonUiItem.OnClick -= HandleUpgradeButtonClicked;
	}
	
	
	public void Initialize( DefHero heroDef )
	{
		mHeroDef = heroDef;
		mHeroData = heroDef.heroData;
		iconSprite.SetSprite(heroDef.iconName);
		nameLabel.text = mHeroDef.name;
		RefreshUi();
		MoneyModified(Singleton<PlayerDataManager>.Instance.curMoney);
	}
	
	
	private void HandleUpgradeButtonClicked()
	{
		// As with diggers, the level count and the cost are both captured before the level goes
		// up, so the charge matches the levels that were previewed.
		int numLevelsWillBuy = CalculateNumLevelsWillBuy(Singleton<PlayerDataManager>.Instance.curMoney);
		double moneySpent = heroUpgradeCost;
		mHeroData.level += numLevelsWillBuy;
		
		Singleton<PlayerDataManager>.Instance.ModifyStat(GameStatType.PROSPECTOR_LEVELS_PURCHASED, numLevelsWillBuy);
		
		// At level 4 or above the hero-skill rows are unlocked once. The flag is only set, never
		// cleared.
		if( mHeroData.level > 3.9 && !Singleton<PlayerDataManager>.Instance.FlagIsSet(FlagType.SHOW_HERO_SKILL_LIST_ITEMS) )
		{
			Singleton<PlayerDataManager>.Instance.SetFlag(FlagType.SHOW_HERO_SKILL_LIST_ITEMS);
		}
		if (mHeroData.level> 19.9)
		{
			Singleton<TutorialManager>.Instance.ShowTutorialOnlyTryOnce(TutorialType.BUY_MULTIPLE_LEVELS_BUTTON);
		}
		
		if( OnHeroLevelIncreased != null )
		{
			OnHeroLevelIncreased(mHeroData.level);
		}

		// TutorialHasBeenViewed is checked first so that the position math and the call are
		// skipped once the tutorial has been seen.
		if( Singleton<PlayerDataManager>.Instance.FlagIsSet(FlagType.SHOW_HERO_SKILL_LIST_ITEMS) && !Singleton<PlayerDataManager>.Instance.TutorialHasBeenViewed(TutorialType.UNLOCK_SKILLS) )
		{
			Singleton<TutorialManager>.Instance.ShowTutorialOnlyTryOnce(
				TutorialType.UNLOCK_SKILLS,
				bgSprite.transform.GetPositionX() + 112f,
				bgSprite.transform.GetPositionY() - bgSprite.GetSpriteHeight() - 45f
			);
		}
		
		// Reports a score of 0 to a leaderboard once the hero reaches level 2 for a player who has
		// never prestiged. With multi-level buys that skip level 2, this line is not reached.
		if( mHeroData.level == 2 && Singleton<PlayerDataManager>.Instance.ReadStat(GameStatType.NUM_TIMES_PRESTIGED) < 0.1 )
		{
			GameCenterManagerBase.manager.ReportScoreForCategory(0, GameCenterLeaderboardType.GetLeaderboardTypeName("numtimesbigbang"));
		}
		
		// Click damage is set from the new level before the money is spent, so the player's damage
		// is already updated when the money-change handlers run.
		ClickGame.Instance.player.SetClickDamage(mHeroDef.totalClickDamageAtLevel(mHeroData.level, true));
		Singleton<PlayerDataManager>.Instance.SpendMoney(moneySpent);
		RefreshUi();
	}
	
	
	public void MoneyModified( double totalMoney )
	{
		double totalCost = heroUpgradeCost;
		upgradeUpDownDisabledButton.disabled = totalMoney < totalCost;
		
		int numLevelsWillBuy = CalculateNumLevelsWillBuy(totalMoney);
		double damageIncrease = Helpers.CalculateDamageIncrease(numLevelsWillBuy, mHeroData.level, mHeroDef.damagePerLevel, mHeroDef.damageMultiplier);
		damageIncrease = System.Math.Round(damageIncrease * ClickGame.Instance.player.totalHeroDamageMultiplier);
		if( numLevelsWillBuy == 1 )
		{
			upgradeButtonLabel.text = L.Get("HeroUpgradeButtonLabelOneLevel").Replace("[damage]", damageIncrease.SpecialFormat());
		}
		else
		{
			int newLevel = mHeroData.level + numLevelsWillBuy;
			upgradeButtonLabel.text = L.Get("HeroUpgradeButtonLabelMultipleLevels").Replace("[level]", newLevel.ToString()).Replace("[damage]", damageIncrease.SpecialFormat());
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
	
	
	/// <summary>
	/// Same cost rules as the digger's cost, but scaled by the hero-specific cost reduction.
	/// </summary>
	private double heroUpgradeCost
	{
		get
		{
			int numLevelsWillBuy = ClickGame.Instance.buyQuantityAmount;
			
			double totalCost = 0;
			switch( numLevelsWillBuy )
			{
				// max levels, to calculate this we have to calculate the max number of upgrades we can buy with how much money we have
				case -1:
					int numLevelsCanBuy = Helpers.CalculateNumLevelUpsCanBuy(Singleton<PlayerDataManager>.Instance.curMoney, mHeroData.level, mHeroDef.baseCost, mHeroDef.costMultiplier);
					// if we can't even afford 1 level up, set the cost equal to that of 1 level up
					if( numLevelsCanBuy == 0 )
					{
						totalCost = mHeroData.upgradeCost;
					}
					// otherwise (max can be 240)
					else
					{
						totalCost = Helpers.CalculateTotalLevelUpCost(numLevelsCanBuy, mHeroData.level, mHeroDef.baseCost, mHeroDef.costMultiplier); 
					}
					break;
					
				// if 1, we don't need to calculate it with a function, just return the value on the data
				case 1:
					totalCost = mHeroData.upgradeCost;
					break;
					
				// if other then just use a function to calculate it (don't need the function being called if 1)
				default:
					totalCost = Helpers.CalculateTotalLevelUpCost(numLevelsWillBuy, mHeroData.level, mHeroDef.baseCost, mHeroDef.costMultiplier);
					break;
			}
			
			return totalCost * ClickGame.Instance.player.heroLevelUpCostReduction;
		}
	}
	
	
	private int CalculateNumLevelsWillBuy( double playerTotalMoney )
	{
		int numLevelsWillBuy = ClickGame.Instance.buyQuantityAmount;
		
		// if we are trying to buy the max levels then re-calculate the numLevelsWillBuy value to be correct
		if( numLevelsWillBuy == -1 )
		{
			int numLevelsCanBuy = Helpers.CalculateNumLevelUpsCanBuy(playerTotalMoney, mHeroData.level, mHeroDef.baseCost, mHeroDef.costMultiplier);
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
        damageLabel.text = L.Get("HeroDamage").Replace("[num]", System.Math.Round(mHeroData.currentClickDamage * ClickGame.Instance.player.totalHeroDamageMultiplier).SpecialFormat());
        levelLabel.text = L.Get("HeroLevel").Replace("[num]", mHeroData.level.ToString());
		MoneyModified(Singleton<PlayerDataManager>.Instance.curMoney);
	}
}
