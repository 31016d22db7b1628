/*
 * Drives the shop through the booted game and checks the result of each purchase. Each test boots
 * a fresh game, adds money, presses buttons with SimulateClick and then checks digger or hero
 * levels, money, damage per second, unlocked and bought upgrades, popups and tutorial state. The
 * expected numbers come from the same Helpers cost functions, and the last test checks those
 * functions directly at their edges. Game.Frames and Game.Tap advance frames and dismiss callouts
 * where a popup must close or sprites must be sorted.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests
{
    [Fact]
    public void TheDiggerRowBuysAsManyLevelsAsAffordableAndUnlocksUpgrades()
    {
        Game.Boot();
        // The first row of the digger list; its definition, looked up by the row's id, holds the
        // level and upgrade state that the clicks change.
        DiggerListItem row = Game.game.gameHud.diggerListItems[0];
        DefDigger def = Singleton<DefDataManager>.Instance.GetDiggerDef(row.diggerDefId);

        // Too little money: the button is disabled and a click buys nothing.
        Assert.True(row.upgradeUpDownDisabledButton.disabled);
        row.upgradeButtonUiItem.SimulateClick();
        Assert.Equal(0, def.diggerData.level);

        Game.data.AddMoney(5000d);
        Assert.False(row.upgradeUpDownDisabledButton.disabled);
        // Three presses step the buy quantity to -1, and the click below is then expected to buy
        // exactly the number of levels CalculateNumLevelUpsCanBuy allows for 5000 money from level
        // 0.
        Game.game.gameHud.buyQuantityButton.SimulateClick();
        Game.game.gameHud.buyQuantityButton.SimulateClick();
        Game.game.gameHud.buyQuantityButton.SimulateClick();
        Assert.Equal(-1, Game.game.buyQuantityAmount);
        // The expected levels, cost and DPS gain are computed before the click, while the level is
        // still 0, from the same def values the purchase uses.
        int levels = Helpers.CalculateNumLevelUpsCanBuy(5000d, 0, def.baseCost, def.costMultiplier);
        double cost = Helpers.CalculateTotalLevelUpCost(levels, 0, def.baseCost, def.costMultiplier);
        double previewDps = Helpers.CalculateDpsIncrease(levels, 0, def.baseDps, def.dpsMultiplier);
        int purchased = -1;
        // The event is static, so the handler is removed right after the click and does not stay
        // attached to later purchases.
        DiggerListItem.DiggerFirstLevelPurchased handler = id => purchased = id;
        DiggerListItem.OnDiggerFirstLevelPurchased += handler;
        row.upgradeButtonUiItem.SimulateClick();
        DiggerListItem.OnDiggerFirstLevelPurchased -= handler;

        Assert.Equal(levels, def.diggerData.level);
        // Compared to 6 decimal places because the cost is a sum of powers held in doubles.
        Assert.Equal(5000d - cost, Game.data.curMoney, 6);
        Assert.Equal(def.defId, purchased);
        Assert.Equal(previewDps, def.diggerData.currentDpsNoMultipliers, 6);
        Assert.True(Game.game.player.dps > 0d);
        Assert.NotNull(Game.Find<Digger>());
        // Every upgrade up to the new level unlocks at once, and its icon shows.
        foreach (DefDiggerUpgrade upgrade in def.diggerUpgradeDefs)
        {
            // An upgrade is unlocked exactly when its unlockLevel is at or below the bought level;
            // with 10 levels bought, an upgrade at unlockLevel 10 is unlocked and one at 25 is
            // not.
            Assert.Equal(upgrade.unlockLevel <= levels, upgrade.diggerUpgradeData.isUnlocked);
        }
        Assert.True(row.diggerUpgradeIcons[0].gameObject.activeSelf);
        Assert.True(Game.data.FlagIsSet(FlagType.SHOW_PURCHASE_ALL_DIGGER_UPGRADES_LIST_ITEM));
        Assert.True(Game.data.TutorialHasBeenViewed(TutorialType.CLICK_DIGGER_FOR_DETAILS));
        Assert.True(Game.data.TutorialHasBeenViewed(TutorialType.BUY_MULTIPLE_LEVELS_BUTTON));
    }

    [Fact]
    public void AnUpgradeIsBoughtInTheDiggerDetails()
    {
        Game.Boot();
        DiggerListItem row = Game.game.gameHud.diggerListItems[0];
        DefDigger def = Singleton<DefDataManager>.Instance.GetDiggerDef(row.diggerDefId);
        Game.data.AddMoney(1e6);
        Game.game.buyQuantityAmount = 100;
        row.upgradeButtonUiItem.SimulateClick();
        // DPS and money are read after the bulk buy, so the checks below measure only the upgrade
        // purchase.
        double dps = Game.game.player.dps;
        double money = Game.data.curMoney;

        // Clicking the row body, not its buy button, opens the details popup, which holds one list
        // row per upgrade of the def and a DiggerForDetailsPopup child.
        row.uiItem.SimulateClick();
        PopupDiggerDetails popup = Game.Find<PopupDiggerDetails>();
        Assert.Equal(def.name, popup.diggerNameLabel.text);
        Assert.NotNull(popup.GetComponentInChildren<DiggerForDetailsPopup>());
        DiggerUpgradeListItem upgradeRow = popup.scrollingList.listItems[0];
        Assert.Equal(def.diggerUpgradeDefs.Count, popup.scrollingList.listItems.Count);
        upgradeRow.purchaseButtonUiItem.SimulateClick();
        DefDiggerUpgrade upgrade = def.diggerUpgradeDefs[0];
        Assert.True(upgrade.diggerUpgradeData.isPurchased);
        // Money falls by exactly the upgrade's cost, and the popup's money label shows the new
        // amount in SpecialFormat.
        Assert.Equal(money - upgrade.cost, Game.data.curMoney, 6);
        Assert.True(Game.game.player.dps > dps);
        Assert.Equal(Game.data.curMoney.SpecialFormat(), popup.moneyLabel.text);
        // A bought upgrade cannot be bought again.
        Assert.True(upgradeRow.purchaseUpDownDisabledButton.disabled);

        // The tutorial callout from the purchase keeps Escape until a tap hides it.
        Assert.True(Singleton<CalloutManager>.Instance.calloutIsShowing);
        // While the callout shows, Escape leaves the popup open through the next frame; only after
        // Game.Tap does Escape close it together with its DiggerForDetailsPopup.
        Host.QueueKeyDown(KeyCode.Escape);
        Game.Frames(1);
        Assert.NotNull(Game.Find<PopupDiggerDetails>());
        Game.Tap();
        Host.QueueKeyDown(KeyCode.Escape);
        Game.Frames(1);
        Assert.Null(Game.Find<PopupDiggerDetails>());
        Assert.Null(Game.Find<DiggerForDetailsPopup>());
        // Reopening builds a new DiggerForDetailsPopup child, so closing leaves the next popup
        // complete.
        row.uiItem.SimulateClick();
        Assert.NotNull(Game.Find<PopupDiggerDetails>().GetComponentInChildren<DiggerForDetailsPopup>());
    }

    [Fact]
    public void TheDiggerRowShowsTheUpgradeBoughtInItsDetailsPopup()
    {
        Game.Boot();
        DiggerListItem row = Game.game.gameHud.diggerListItems[0];
        Game.data.AddMoney(1e6);
        Game.game.buyQuantityAmount = 100;
        row.upgradeButtonUiItem.SimulateClick();
        // The row's damage text and first icon colour are captured before the upgrade; the icon is
        // not white until that upgrade is bought.
        string rowDps = row.damageLabel.text;
        Assert.NotEqual(Color.white, row.diggerUpgradeIcons[0].iconSprite.color);

        row.uiItem.SimulateClick();
        PopupDiggerDetails popup = Game.Find<PopupDiggerDetails>();
        popup.scrollingList.listItems[0].purchaseButtonUiItem.SimulateClick();
        string popupDps = popup.diggerDpsLabel.text;
        Assert.NotEqual(rowDps, popupDps);
        // The tap hides the purchase callout before the close button is clicked, and one frame
        // lets the close finish; then the row must show the popup's DPS text and a white icon.
        Game.Tap();
        popup.closeButton.SimulateClick();
        Game.Frames(1);

        Assert.Null(Game.Find<PopupDiggerDetails>());
        Assert.Equal(popupDps, row.damageLabel.text);
        Assert.Equal(Color.white, row.diggerUpgradeIcons[0].iconSprite.color);
    }

    [Fact]
    public void TheHeroAndABoughtDiggerDrawAnExtraSpriteInYOrder()
    {
        Game.Boot();
        Game.data.AddMoney(1e3);
        Game.game.gameHud.diggerListItems[0].upgradeButtonUiItem.SimulateClick();
        Game.Frames(1);
        // The hero and the digger bought with 1000 money each have exactly one extra sprite, whose
        // order is screen height minus the marker's y, truncated, and equals the skeleton
        // renderer's order; height 1920 with a marker at y 400.5 gives 1519.
        foreach (Component character in new Component[] { Game.game.hero, Game.Find<Digger>() })
        {
            DiggerExtraSprite extra = Assert.Single(character.GetComponentsInChildren<DiggerExtraSprite>());
            Assert.Equal((int)(Helpers.ScreenExtents.height - extra.YSortMarker.transform.GetPositionY()), extra.sprite.SortingOrder);
            Assert.Equal(character.GetComponent<SkeletonAnimation>().GetComponent<Renderer>().sortingOrder, extra.sprite.SortingOrder);
        }
    }

    [Fact]
    public void HeroLevelsRaiseTheClickDamage()
    {
        Game.Boot();
        HeroListItem row = Game.game.gameHud.heroListItems[0];
        DefHero def = Singleton<DefDataManager>.Instance.GetHeroDefs()[0];
        Game.data.AddMoney(1e5);
        double damage = Game.game.player.clickDamage;
        int level = -1;
        HeroListItem.HeroLevelIncreased handler = l => level = l;
        HeroListItem.OnHeroLevelIncreased += handler;
        // One click at the default quantity lifts the hero to level 2; with quantity 10 the next
        // click reaches 12, so the event reports 12 and the stat counts 11 levels bought (1 + 10).
        row.upgradeButtonUiItem.SimulateClick();
        Assert.Equal(2, def.heroData.level);
        Assert.Contains(Social.reportedScores, s => s.Value == 0);
        Game.game.buyQuantityAmount = 10;
        row.upgradeButtonUiItem.SimulateClick();
        HeroListItem.OnHeroLevelIncreased -= handler;
        Assert.Equal(12, level);
        Assert.Equal(11d, Game.data.ReadStat(GameStatType.PROSPECTOR_LEVELS_PURCHASED));
        Assert.True(Game.data.FlagIsSet(FlagType.SHOW_HERO_SKILL_LIST_ITEMS));
        // Click damage is the def's damage at level 12 times the player's total hero damage
        // multiplier.
        Assert.Equal(def.totalClickDamageAtLevel(12, true) * Game.game.player.totalHeroDamageMultiplier, Game.game.player.clickDamage, 6);
        Assert.True(Game.game.player.clickDamage > damage);
    }

    [Fact]
    public void LevelCostsAtTheirEdges()
    {
        // 14.99 is below the first level's cost of 15 · 1.07^0 = 15, so no level can be bought.
        Assert.Equal(0, Helpers.CalculateNumLevelUpsCanBuy(14.99, 0, 15d, 1.07));
        double three = Helpers.CalculateTotalLevelUpCost(3, 4, 15d, 1.07);
        // Buying from level L starts at base · multiplier^L, so three levels from level 4 cost 15
        // · (1.07^4 + 1.07^5 + 1.07^6); exactly that sum buys 3 levels and one cent less buys 2.
        Assert.Equal(15d * (System.Math.Pow(1.07, 4) + System.Math.Pow(1.07, 5) + System.Math.Pow(1.07, 6)), three, 9);
        Assert.Equal(3, Helpers.CalculateNumLevelUpsCanBuy(three, 4, 15d, 1.07));
        Assert.Equal(2, Helpers.CalculateNumLevelUpsCanBuy(three - 0.01, 4, 15d, 1.07));
        // Zero levels add zero DPS whatever the current level.
        Assert.Equal(0d, Helpers.CalculateDpsIncrease(0, 3, 1d, 1.02));
    }
}
