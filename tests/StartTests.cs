/*
 * Boots the game and checks startup: the startup scene makes persistent managers, switches to the
 * click-game scene after the logo, and picks texture quality from the screen size. A save whose
 * version is newer than the game's brings up a message that names both versions.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void StartupCreatesTheManagersAndRunsClickGame()
    {
        Game.Boot(1080, 1920, null, false, 60);
        // The managers are made while the logo shows; the scene changes only after the last fade.
        Assert.True(Singleton<PlayerDataManager>.exists);
        Assert.NotNull(Game.Find<SceneStartup>());
        // At the 60 fps target, 5 * 60 frames covers five seconds, after which the click-game
        // scene must have replaced the startup scene.
        Game.Frames(5 * 60);
        // The shorter side of 1080 gives quality 3, and the platform name is that number followed
        // by "x".
        Assert.Equal(3, Constants.TEXTURE_QUALITY);
        Assert.Equal("3x", tk2dSystem.CurrentPlatform);
        Assert.Equal(60, Application.targetFrameRate);
        Assert.True(Singleton<PlayerDataManager>.exists);
        // Both managers hang under the same "Persistent" parent.
        Transform persistent = Singleton<PlayerDataManager>.Instance.transform.parent;
        Assert.Equal("Persistent", persistent.name);
                Assert.Same(persistent, Singleton<IapManager>.Instance.transform.parent);
        Assert.NotNull(Game.Find<SceneClickGame>());
        Assert.Null(Game.Find<SceneStartup>());
        Assert.NotNull(Game.game.player);
        Assert.True(Singleton<SpriteCollectionManager>.Instance.SpriteCollectionCurrentlyLoaded(SpriteCollectionType.Planet));
        Assert.Equal("bg_music", Game.data.curSongName);
        // A first run asks for the privacy confirmation.
        Assert.NotNull(Game.Find<PopupPrivacyConfirmation>());
    }

    [Theory]
    [InlineData(320, 480, 1)]
    [InlineData(900, 1600, 2)]
    [InlineData(1440, 2560, 4)]
    public void AssetQualityFollowsTheShorterSide(int width, int height, int quality)
    {
        // The cases map shorter sides of 320, 900 and 1440 to qualities 1, 2 and 4.
        Game.Boot(width, height);
        Assert.Equal(quality, Constants.TEXTURE_QUALITY);
        Assert.Equal(quality + "x", tk2dSystem.CurrentPlatform);
    }

    [Fact]
    public void ANewerSaveShowsTheVersionMessage()
    {
        Game.Boot();
        // Version 9 is saved and the game restarted, so the message must mention 9, 8 and the game
        // version, with no "[" left in the text.
        Game.data.accountData.gameSaveVersion = 9;
        Game.data.Save();
        Game.Restart();
        PopupMessageOneButton message = Game.Find<PopupMessageOneButton>();
        Assert.NotNull(message);
        Assert.Contains("9", message.messageLabel.text);
        Assert.Contains("8", message.messageLabel.text);
        Assert.Contains("v" + Constants.GAME_VERSION, message.messageLabel.text);
        Assert.DoesNotContain("[", message.messageLabel.text);
    }
}
