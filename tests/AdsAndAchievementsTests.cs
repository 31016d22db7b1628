using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;
using Xunit;

public class AdsAndAchievementsTests
{
    [Fact]
    public void RewardedVideosCreditTheAdRewardsOnlyWhenFinished()
    {
        Game.Boot();
        List<DefAdReward> rewards = Singleton<DefDataManager>.Instance.GetAdRewardDefs();
        List<bool> results = new List<bool>();
        int watched = 0;
        AdMediationManagerMobile.RewardedVideoWatched handler = () => watched++;
        AdMediationManagerMobile.OnRewardedVideoWatched += handler;

        AdMediationManagerBase.manager.PlayIncentivizedVideo(results.Add);
        Assert.Equal(1d, Game.data.ReadStat(GameStatType.ADS_WATCHED));
        Assert.True(rewards[0].adRewardData.availableToClaim);
        Assert.True(rewards[1].adRewardData.unlocked);
        Assert.False(AudioListener.pause);
        Assert.Contains(Analytics.events, e => e.name == "RewardedAdBegin");

        Advertisement.testNextResult = ShowResult.Skipped;
        AdMediationManagerBase.manager.PlayIncentivizedVideo(RewardedAdType.UnityAds);
        Advertisement.testNextResult = ShowResult.Skipped;
        AdMediationManagerBase.manager.PlayIncentivizedVideo(results.Add);
        Advertisement.testNextResult = ShowResult.Failed;
        AdMediationManagerBase.manager.PlayIncentivizedVideo(results.Add);
        Advertisement.testReady = false;
        Assert.False(AdMediationManagerBase.manager.isAdAvailable);
        AdMediationManagerBase.manager.PlayIncentivizedVideo(results.Add);
        Assert.Equal(1d, Game.data.ReadStat(GameStatType.ADS_WATCHED));
        Assert.Equal(0, rewards[1].adRewardData.numAdsWatched);

        // The no-ads pack gives the reward with no video.
        AdMediationManagerBase.manager.NoAdsPackFakeAdFinished(results.Add);
        AdMediationManagerMobile.OnRewardedVideoWatched -= handler;
        Assert.Equal(new[] { true, false, false, false, true }, results);
        Assert.Equal(2, watched);
        Assert.Equal(1, rewards[1].adRewardData.numAdsWatched);
    }

    [Fact]
    public void AchievementsLevelUpFromStatsAndSyncAtTheGameCenterLevel()
    {
        Game.Boot();
        DefAchievement taps = Singleton<DefDataManager>.Instance.GetAchievementDefs().First(a => a.gameStatTypeDefId == GameStatType.TAPS);
        Assert.Equal(100d, taps.requiredValue);
        double multiplier = Game.game.player.totalHeroDamageMultiplier;

        // One stat change may clear several levels at once.
        Game.data.ModifyStat(GameStatType.TAPS, 1000d);
        Assert.Equal(2, taps.achievementData.level);
        Assert.Equal(10000d, taps.requiredValue);
        Assert.Equal(multiplier + (taps.GetRewardValue(0) + taps.GetRewardValue(1)) / 100d, Game.game.player.totalHeroDamageMultiplier, 6);
        Assert.Equal(0d, Game.data.ReadStat(GameStatType.ACHIEVEMENT_POINTS));
        Assert.Empty(Social.reportedProgress);

        Game.data.ModifyStat(GameStatType.TAPS, 9000d);
        Assert.Equal(taps.levelForGameCenter, taps.achievementData.level);
        Assert.Equal(taps.achievementPoints, Game.data.ReadStat(GameStatType.ACHIEVEMENT_POINTS));
        Assert.Contains(Social.reportedProgress, p => p.Key == taps.gameCenterId && p.Value == 100d);
        Assert.True(taps.achievementData.completeInGameCenter);
        Assert.Contains(Analytics.events, e => e.name == "AchievementComplete");

        // Levels already cleared are applied again when the game starts.
        multiplier = Game.game.player.totalHeroDamageMultiplier;
        Game.Restart();
        Assert.Equal(multiplier, Game.game.player.totalHeroDamageMultiplier, 6);
    }

    [Fact]
    public void PlaySendsThePrestigeUnlockPlanetFunnelAndBossFunnelEvents()
    {
        Game.Boot();
        Game.game.player.SetClickDamage(1e9);
        for (int i = 0; i < 10; i++)
        {
            Game.Tap(2);
            Game.Frames(60);
        }
        Assert.Equal(10, Game.data.curLayerId);
        Assert.Equal(Enumerable.Range(1, 10).Cast<object>(), Analytics.events.Where(e => e.name == "Planet0PercentComplete").Select(e => e.data["PercentComplete"]));
        Assert.False(Game.game.gameHud.heroPrestigeListItem.prestigeUpDownDisabledButton.disabled);
        Assert.Single(Analytics.events, e => e.name == "PrestigeUnlocked");

        DefBoss boss = Game.game.bossManager.currentBossDef;
        Game.game.CreateItemDrops(ItemDropType.RUBY, boss.bossFinalScore);
        Assert.Equal(boss.defId, Assert.Single(Analytics.events, e => e.name == "BossFunnel").data["BossDefId"]);
    }

    [Fact]
    public void BulkAdsFunnelIsSentOnceAndAnalyticsFollowsTheSwitches()
    {
        Game.Boot();
        Game.data.ModifyStat(GameStatType.ADS_WATCHED, 25d);
        Game.data.SetFlag(FlagType.SUBMIT_BULK_ADS_WATCHED_ANALYTICS);
        Game.data.Save();
        Game.Restart();
        Assert.Equal(2, Analytics.events.Count(e => e.name == "AdWatchedFunnel"));
        Assert.False(Game.data.FlagIsSet(FlagType.SUBMIT_BULK_ADS_WATCHED_ANALYTICS));

        Constants.ALLOW_ANALYTICS = false;
        try
        {
            Game.Restart();
            Assert.False(Singleton<AnalyticsManager>.exists);
            Assert.False(Constants.LOG_ANALYTICS);
        }
        finally
        {
            Constants.ALLOW_ANALYTICS = true;
        }
    }
}
