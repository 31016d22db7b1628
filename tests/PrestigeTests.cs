/*
 * Tests prestige: the popup's fossil and damage previews, what a prestige keeps and what it
 * resets, doubling the fossils for diamonds or being sent to the diamond store when there are too
 * few, and a free-diamonds page that pays out when the app comes back. OpenPrestige boots the
 * game, checks that prestige stays locked until fossils are pending, adds them and opens the
 * details popup.
 */
using UnityEngine;
using UnityEngine.Analytics;
using Xunit;

public class PrestigeTests
{
    private static PopupPrestigeDetails OpenPrestige(double pendingFossils)
    {
        Game.Boot();
        HeroPrestigeListItem row = Game.game.gameHud.heroPrestigeListItem;
        // With no pending fossils, the prestige button is disabled and its locked label mentions
        // 1.
        Assert.True(row.prestigeUpDownDisabledButton.disabled);
        Assert.Contains("1", row.prestigeButtonLabelLocked.text);
        // Adding pending fossils unlocks the button without running any frames.
        Game.data.AddPendingPrestigeFossils(pendingFossils);
        Assert.False(row.prestigeUpDownDisabledButton.disabled);
        row.prestigeButtonUiItem.SimulateClick();
        return Game.Find<PopupPrestigeDetails>();
    }

    [Fact]
    public void APrestigeBanksTheFossilsAndStartsANewRun()
    {
        PopupPrestigeDetails popup = OpenPrestige(4d);
        Assert.Equal("4", popup.pendingFossilCountLabel.text);
        Assert.Equal("8", popup.totalFossilsAfterPrestigeLabel2.text);
        // The damage multiplier is 1 plus 0.1 per fossil: 4 fossils give 1.40, and the doubled 8
        // give 1.80.
        Assert.Contains("1.40", popup.totalDamageIncreaseAfterPrestigeLabel.text);
        Assert.Contains("1.80", popup.totalDamageIncreaseAfterPrestigeLabel2.text);
        Game.data.AddDiamonds(7);
        Assert.Equal("7", popup.playerDiamondsLabel.text);
        Game.data.AddMoney(1e4);
        // Upgrades a digger and taps twice, so the reset has levels and current-game taps to
        // clear.
        Game.game.gameHud.diggerListItems[0].upgradeButtonUiItem.SimulateClick();
        Game.Tap(2);
        double taps = Game.data.ReadStat(GameStatType.TAPS);

        popup.yesButton.SimulateClick();
        Game.Frames(2);
        Assert.Null(Game.Find<PopupPrestigeDetails>());
        Assert.Contains(Analytics.events, e => e.name == "PrestigeStats");
        Assert.Equal(4d, Game.data.curFossils);
        Assert.Equal(0d, Game.data.curPendingPrestigeFossils);
        Assert.Equal(1d, Game.data.ReadStat(GameStatType.NUM_TIMES_PRESTIGED));
        // The prestige resets money, digger levels, current-game taps and depth, but keeps
        // lifetime taps, diamonds and the banked fossils.
        Assert.Equal(0d, Game.data.curMoney);
        Assert.Equal(0, Singleton<DefDataManager>.Instance.GetDiggerDefs()[0].diggerData.level);
        Assert.Equal(0d, Game.data.ReadStat(GameStatType.CUR_GAME_TAPS));
        Assert.Equal(taps, Game.data.ReadStat(GameStatType.TAPS));
        Assert.Equal(7, Game.data.curDiamonds);
        Assert.Equal(0, Game.game.curLayerId);
        // The 4 banked fossils give a hero damage multiplier of 1.4.
        Assert.Equal(1.4d, Game.game.player.totalHeroDamageMultiplier, 6);
        Assert.Null(Game.Find<Digger>());
    }

    [Fact]
    public void DoubleFossilsCostDiamondsOrOfferTheStore()
    {
        PopupPrestigeDetails popup = OpenPrestige(3d);
        popup.yesButtonDoubleFossils.SimulateClick();
        DialogYesNo offer = Game.Find<DialogYesNo>();
        // With no diamonds, agreeing to the offer closes the prestige popup and opens the diamond
        // store in its place.
        offer.yesButton.SimulateClick();
        Game.Frames(1);
        Assert.Null(Game.Find<PopupPrestigeDetails>());
        Assert.Null(Game.Find<DialogYesNo>());
        Assert.NotNull(Game.Find<PopupDiamondStore>());
        Singleton<PopupManager>.Instance.DismissPopup();

        Game.data.AddDiamonds(60);
        Game.game.gameHud.heroPrestigeListItem.prestigeButtonUiItem.SimulateClick();
        Game.Find<PopupPrestigeDetails>().yesButtonDoubleFossils.SimulateClick();
        Game.Find<DialogYesNoCurrency>().yesButton.SimulateClick();
        Game.Frames(2);
        // Out of 60 diamonds, 10 are left, so doubling cost 50 here; the 3 pending fossils are
        // banked as 6.
        Assert.Equal(10, Game.data.curDiamonds);
        Assert.Equal(6d, Game.data.curFossils);
        Assert.Contains(Analytics.events, e => e.name == "DoubleFossilsBigBang");
    }

    [Fact]
    public void AFreeDiamondsPageRewardsOnceWhenTheAppComesBack()
    {
        Game.Boot();
        PopupDiamondStore store = Singleton<PopupManager>.Instance.ShowPopupOnStack<PopupDiamondStore>(new PopupDataDiamondStore(UiTransitionType.None), true, 0.8f);
        Assert.Equal(3, store.listItems.Count);
        store.listItems[1].actionButtonUiItem.SimulateClick();
        // The second item opens its page's URL and gives nothing yet.
        Assert.Equal(Constants.URL_FACEBOOK, Application.openedUrls[Application.openedUrls.Count - 1]);
        Host.SendAppPause(true);
        // Pausing and then resuming the app gives the free diamonds, sets the flag and closes the
        // store.
        Host.SendAppPause(false);
        Assert.Equal(FreeDiamondsListItem.NUM_FREE_DIAMONDS, Game.data.curDiamonds);
        Assert.True(Game.data.FlagIsSet(FlagType.LIKED_ON_FACEBOOK));
        Assert.Null(Game.Find<PopupDiamondStore>());

        // The claimed page is not offered again; the other two stack without a gap.
        store = Singleton<PopupManager>.Instance.ShowPopupOnStack<PopupDiamondStore>(new PopupDataDiamondStore(UiTransitionType.None), true, 0.8f);
        Assert.Equal(2, store.listItems.Count);
        string facebook = L.Get("FreeDiamondsFacebookDesc").Replace("[num]", FreeDiamondsListItem.NUM_FREE_DIAMONDS.ToString());
        Assert.DoesNotContain(store.listItems, r => r.descLabel.text == facebook);
        // Each row sits one row height plus the vertical gap below the row above it.
        float step = store.listItems[0].GetHeight() + store.itemGapVertical;
        Assert.Equal(store.listItems[0].transform.localPosition.y - step, store.listItems[1].transform.localPosition.y, 3);
    }
}
