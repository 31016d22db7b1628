/*
 * Tests the boss popup from opening to claiming its rewards: reaching a boss's ruby target,
 * letting its timer run out, keeping collected rubies across a restart, the rewarded-ad ruby boost
 * and the ruby pack purchase. Each test boots a fresh game, opens the popup through the HUD button
 * and drives it with simulated clicks and frames. Static popup events are subscribed only around
 * the step that raises them, so the handlers do not carry over into later tests. Game state is
 * read back through the player, the boss manager and the saved data.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;
using Xunit;

public class BossTests
{
    /// <summary>
    /// Clicks the HUD button and runs one frame before searching, so the popup's object exists when
    /// it is looked up.
    /// </summary>
    private static PopupBosses OpenBosses()
    {
        Game.game.gameHud.bossesButton.SimulateClick();
        Game.Frames(1);
        return Game.Find<PopupBosses>();
    }

    [Fact]
    public void ABossWonWithRubiesIsClaimedFromThePopup()
    {
        Game.Boot();
        PopupBosses popup = OpenBosses();
        DefBoss boss = Singleton<DefDataManager>.Instance.GetBossDefs()[0];
        // A fresh game shows the first boss's number and, as its ruby target, that boss's final
        // score.
        Assert.Equal("1/2", popup.bossNumberLabel.text);
        Assert.Equal(boss.bossFinalScore.ToString(), popup.bossRubiesLabel.text);
        Assert.True(popup.rewardWinStatBonusSprite.gameObject.activeSelf);
        Assert.True(popup.rewardsLabel.gameObject.activeSelf);
        double rubyChance = Game.game.player.ReadStat(PlayerStatType.EarthwormRubyDropPercentChance);

        List<string> events = new List<string>();
        // The handlers record their names, so the order in which the two dialogs close can be
        // checked afterwards.
        PopupBosses.BossRewardsDialogClosed rewardsClosed = () => events.Add("rewards");
        PopupBosses.BossesPopupClosed popupClosed = () => events.Add("popup");
        PopupBosses.OnBossRewardsDialogClosed += rewardsClosed;
        PopupBosses.OnBossesPopupClosed += popupClosed;
        // Dropping exactly the final score reaches the target; from then on the boss manager stops
        // allowing rubies until the reward is claimed.
        Game.game.CreateItemDrops(ItemDropType.RUBY, boss.bossFinalScore);
        Assert.Equal(boss.bossFinalScore.ToString(), popup.playerRubiesLabel.text);
        Assert.False(Game.game.bossManager.allowRubies);
        Game.Find<DialogClaimBossRewards>().claimButton.SimulateClick();
        // The static events are detached before the asserts, so a failing assert cannot leave the
        // handlers attached for later tests.
        PopupBosses.OnBossRewardsDialogClosed -= rewardsClosed;
        PopupBosses.OnBossesPopupClosed -= popupClosed;

        // The rewards dialog closes first and the popup after it.
        Assert.Equal(new[] { "rewards", "popup" }, events);
        Assert.Null(Game.Find<PopupBosses>());
        Assert.Equal(1, boss.bossData.numTimesCompleted);
        // The player keeps the rubies that were dropped and also gets the boss's ruby reward on
        // top of them.
        Assert.Equal(boss.bossFinalScore + boss.rubyReward, Game.data.curRubies);
        // A won boss raises the earthworm ruby chance by 5 points, and the raise lasts after the
        // claim.
        Assert.Equal(rubyChance + 5d, Game.game.player.ReadStat(PlayerStatType.EarthwormRubyDropPercentChance));
        Assert.Contains(Analytics.events, e => e.name == "BossCompletedStatsNew");
        Assert.Equal(1, Game.game.bossManager.currentBossDef.defId);
        Assert.True(Game.game.bossManager.allowRubies);
        // Reopening shows the rewards summary button once a boss has been completed.
        Assert.True(OpenBosses().rewardsSummaryButton.gameObject.activeSelf);
    }

    [Fact]
    public void ABossLostWaitsForTheOpenDialogAndUnclaimedRewardsShowNextTime()
    {
        Game.Boot();
        PopupBosses popup = OpenBosses();
        DefBoss boss = Game.game.bossManager.currentBossDef;
        // Opens the watch-ad dialog and leaves it open, so that the claim dialog has to wait
        // behind it.
        popup.increaseRubyDropChanceWithAdButton.SimulateClick();
        // 61 frames of 60 seconds each add up to 3660 seconds, so the boss's timer reaches zero.
        Game.Frames(61, 60f);
        Assert.True(Game.game.bossManager.bossRewardsReadyToClaim);
        Assert.False(Game.game.bossManager.playerWon);
        Assert.Null(Game.Find<DialogClaimBossRewards>());
        Assert.Equal("00:00:00", popup.timeRemainingLabel.text);
        // Declining the ad closes that dialog, and within two frames the claim dialog appears.
        Game.Find<DialogYesNoWatchAd>().noButton.SimulateClick();
        Game.Frames(2);
        Assert.NotNull(Game.Find<DialogClaimBossRewards>());
        Assert.Contains(Analytics.events, e => e.name == "BossFailedStats");

        // Closed unclaimed, the rewards show when the popup opens again; the boss then restarts.
        Singleton<ModalDialogManager>.Instance.CloseDialog();
        // Escape closes the popup while the rewards are still unclaimed.
        Host.QueueKeyDown(KeyCode.Escape);
        Game.Frames(1);
        Assert.Null(Game.Find<PopupBosses>());
        OpenBosses();
        Game.Frames(2);
        Game.Find<DialogClaimBossRewards>().claimButton.SimulateClick();
        Assert.Same(boss, Game.game.bossManager.currentBossDef);
        Assert.Equal(0, boss.bossData.numTimesCompleted);
        // A lost boss restarts as the same boss, with no completion counted and its full duration
        // back on the timer.
        Assert.Equal(boss.DurationInSeconds(), boss.bossData.timeRemainingS);
    }

    [Fact]
    public void TheCollectedRubiesOfABossLastIntoASecondRun()
    {
        Game.Boot();
        // Rubies are dropped before the restart, so the count has to survive a save and a reload.
        Game.game.CreateItemDrops(ItemDropType.RUBY, 17);
        Game.Restart();
        Assert.Equal(17, Game.game.bossManager.bossRubies);

        OpenBosses();
        // The timer runs out in the second run, and the frames after it give the claim dialog time
        // to open.
        Game.Frames(61, 60f);
        Game.Frames(2);
        DialogClaimBossRewards dialog = Game.Find<DialogClaimBossRewards>();
        Assert.Contains("17", dialog.descLabel.text);
        dialog.claimButton.SimulateClick();
        // Claiming the rewards empties the boss manager's ruby count.
        Assert.Equal(0, Game.game.bossManager.bossRubies);
    }

    [Fact]
    public void TheAdBoostRaisesTheRubyChanceUntilItsCooldownEnds()
    {
        Game.Boot();
        PopupBosses popup = OpenBosses();
        double chance = Game.game.player.ReadStat(PlayerStatType.EarthwormRubyDropPercentChance);
        popup.increaseRubyDropChanceWithAdButton.SimulateClick();
        // Accepting the ad applies the boost after one frame.
        Game.Find<DialogYesNoWatchAd>().yesButton.SimulateClick();
        Game.Frames(1);
        // The ad adds 20 points to the ruby chance while it is active.
        Assert.Equal(chance + 20d, Game.game.player.ReadStat(PlayerStatType.EarthwormRubyDropPercentChance));
        Assert.True(popup.increaseRubyDropChanceWithAdsButtonUpDownDisabledButton.disabled);
        Assert.Contains("30", popup.increaseRubyDropChanceWithAdButtonLabel.text);
        Assert.Contains(Analytics.events, e => e.name == "RewardedAdReason");
        // While the cooldown runs, the button is disabled and clicking it opens no ad dialog.
        popup.increaseRubyDropChanceWithAdButton.SimulateClick();
        Assert.Null(Game.Find<DialogYesNoWatchAd>());

        // 31 frames of 60 seconds each take the time past the cooldown whose label showed 30, and
        // the ruby chance falls back to its earlier value.
        Game.Frames(31, 60f);
        Assert.False(popup.increaseRubyDropChanceWithAdsButtonUpDownDisabledButton.disabled);
        Assert.Equal(chance, Game.game.player.ReadStat(PlayerStatType.EarthwormRubyDropPercentChance));

        // With no ad ready, clicking the button shows a one-button message instead of the ad
        // dialog.
        Advertisement.testReady = false;
        popup.increaseRubyDropChanceWithAdButton.SimulateClick();
        Assert.NotNull(Game.Find<DialogMessageOneButton>());
    }

    [Fact]
    public void TheRubyPackIsGrantedOnlyWhenTheStorePays()
    {
        Game.Boot();
        PopupBosses popup = OpenBosses();
        popup.buyRubyPackButton.SimulateClick();
        // Nothing was approved in the store, so the purchase grants nothing and the popup stays
        // open.
        Game.Find<DialogBuyRubyPack>().purchaseButton.SimulateClick();
        Assert.False(Game.data.rubyPackPurchased);
        Assert.NotNull(Game.Find<PopupBosses>());

        popup.buyRubyPackButton.SimulateClick();
        // Only after the store approves the next purchase is the pack granted; the popup then
        // closes and the hero switches to the Ruby skin.
        Store.TestApproveNextPurchase();
        Game.Find<DialogBuyRubyPack>().purchaseButton.SimulateClick();
        Assert.True(Game.data.rubyPackPurchased);
        Assert.Null(Game.Find<PopupBosses>());
        Assert.Equal("Ruby", Game.game.hero.GetComponent<SkeletonAnimation>().skeleton.skinName);
        Assert.Contains(Analytics.events, e => e.name == "InAppPurchaseAll");
        // The purchase is saved, so it is still set after the app starts again.
        Game.Restart();
        Assert.True(Game.data.rubyPackPurchased);
    }
}
