/*
 * Tests saving and loading: a full round trip of the game state, falling back through the normal
 * PlayerPrefs key, the backup key and then the save files, what happens when every write fails as
 * on a full disk, and applying a pending base64 save. StartAgain boots on the same data folder
 * without quitting, so only what was already written is loaded.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests
{
    /// <summary>
    /// The save file's path in the data folder; its backup has the same name with _bak before the
    /// extension.
    /// </summary>
    private static string saveFile { get { return Game.dataPath + "/save.ttd"; } }

    // A new start on the same data folder with no quit before it, so nothing is saved on the way.
    private static void StartAgain()
    {
        Game.Boot(1080, 1920, Game.dataPath);
    }

    [Fact]
    public void ASecondStartRestoresWhatTheFirstSaved()
    {
        Game.Boot();
        Game.data.AddMoney(1e4);
        Game.game.gameHud.diggerListItems[1].upgradeButtonUiItem.SimulateClick();
        Game.game.player.SetClickDamage(1e9);
        Game.Tap();
        Game.Frames(60);
        Game.data.AddDiamonds(3);
        Game.data.AddRubies(4);
        Game.data.AddPendingPrestigeFossils(2);
        Game.data.PurchaseCashStoreItem(Singleton<DefDataManager>.Instance.GetCashStoreItemDef(1));
        double money = Game.data.curMoney;
        // Pausing the app writes both PlayerPrefs keys and both save files.
        Host.SendAppPause(true);
        Assert.True(PlayerPrefs.HasKey(GameSaveManager.PLAYER_PREFS_NORMAL_KEY_NAME));
        Assert.True(PlayerPrefs.HasKey(GameSaveManager.PLAYER_PREFS_BACKUP_KEY_NAME));
        Assert.True(File.Exists(saveFile));
        Assert.True(File.Exists(saveFile.Replace(".ttd", "_bak.ttd")));

        StartAgain();
        Assert.Equal(money, Game.data.curMoney);
        Assert.Equal(1, Singleton<DefDataManager>.Instance.GetDiggerDef(1).diggerData.level);
        // The one strong tap broke a single layer, so depth 1 and one tap are restored.
        Assert.Equal(1, Game.game.curLayerId);
        Assert.Equal(1d, Game.data.ReadStat(GameStatType.TAPS));
        Assert.True(Game.data.FlagIsSet(FlagType.PRIVACY_POLICY_ACCEPTED));
        Assert.Equal(3, Game.data.curDiamonds);
        Assert.Equal(4, Game.data.curRubies);
        // The 2 pending fossils that were added plus 0.1 from the broken layer give 2.1.
        Assert.Equal(2.1d, Game.data.curPendingPrestigeFossils, 6);
        Assert.True(Game.data.starterPackPurchased);
        // Buying cash store item 1 sets the starter pack and the Gold hero skin, and both come
        // back after the restart.
        Assert.Equal("Gold", Game.game.hero.GetComponent<SkeletonAnimation>().skeleton.skinName);
        Assert.NotNull(Game.Find<Digger>());
        Assert.Null(Game.Find<PopupPrivacyConfirmation>());
    }

    [Fact]
    public void ASaveFallsBackFromTheNormalKeyToTheBackupKeyThenToTheFiles()
    {
        Game.Boot();
        Game.data.AddMoney(7d);
        Game.data.Save();
        // Corrupts only the normal key, so the load has to come from the backup key.
        PlayerPrefs.SetString(GameSaveManager.PLAYER_PREFS_NORMAL_KEY_NAME, "not a save");
        PlayerPrefs.Save();
        StartAgain();
        Assert.Equal(7d, Game.data.curMoney);
        // The backup key is written back to the normal key.
        Assert.NotEqual("not a save", PlayerPrefs.GetString(GameSaveManager.PLAYER_PREFS_NORMAL_KEY_NAME));

        Game.data.AddMoney(1d);
        Game.data.Save();
        // With all PlayerPrefs gone, the money has to come back from the save files.
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
        StartAgain();
        Assert.Equal(8d, Game.data.curMoney);

        Game.data.AddMoney(1d);
        Game.data.Save();
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
        // With PlayerPrefs gone and the main file corrupted, 9 is still loaded, from the backup
        // file.
        File.WriteAllText(saveFile, "not a save");
        StartAgain();
        Assert.Equal(9d, Game.data.curMoney);
    }

    [Fact]
    public void OnAFullDiskTheMessageShowsOnceSavesStopAndFramesGoOn()
    {
        Game.Boot();
        foreach (string name in new[] { "save.ttd", "save_bak.ttd", "PlayerPrefs.json" })
        {
            string path = Path.Combine(Game.dataPath, name);
            File.Delete(path);
            // Linking each file to /dev/full makes every write to it fail as it would on a full
            // disk.
            File.CreateSymbolicLink(path, "/dev/full");
        }
        try
        {
            Host.SendAppPause(true);
            Host.SendAppPause(false);
            Assert.True(GameSaveManager.SAVES_DISABLED_DUE_TO_NO_DISK_SPACE);
            // The failed writes are logged, not thrown.
            Assert.Contains(Host.errors, e => e.StartsWith("PlayerPrefs.Save"));
            Assert.Contains(Host.errors, e => e.Contains("IOException"));
            // The expected errors are cleared here, because every Frames call asserts that the
            // error list is empty.
            Host.errors.Clear();

            // Once saves are disabled, another pause logs nothing new and exactly one message
            // popup shows the low-memory text.
            Host.SendAppPause(true);
            Game.Frames(60);
            Assert.Empty(Host.errors);
            Assert.Single(Object.FindObjectsOfType<PopupMessageOneButton>());
            Assert.Equal(L.Get("ReleaseBuildErrorMessageLowMemory"), Game.Find<PopupMessageOneButton>().messageLabel.text);
        }
        finally
        {
            // The static flag is reset, so that later tests in the same process can save again.
            GameSaveManager.SAVES_DISABLED_DUE_TO_NO_DISK_SPACE = false;
        }
    }

    [Fact]
    public void PendingBase64SaveDataIsAppliedBeforeTheGameStarts()
    {
        Game.Boot();
        Game.data.AddMoney(5d);
        string exported = Game.data.GetCurrentGameSaveAsBase64();
        Game.data.AddMoney(100d);

        // Data that is not valid base64 is ignored: the money stays at 105 and the bad text is not
        // stored as the normal key.
        PlayerDataManager.pendingBase64SaveData = "%%% not base64";
        Singleton<SceneManagerFentatra>.Instance.ChangeScene("ClickGame", false);
        Game.Frames(2);
        Assert.Equal(105d, Game.data.curMoney);
        Assert.NotEqual("%%% not base64", PlayerPrefs.GetString(GameSaveManager.PLAYER_PREFS_NORMAL_KEY_NAME));

        PlayerDataManager.pendingBase64SaveData = exported;
        // Changing scene applies the pending export from when the money was 5, then clears the
        // pending field.
        Singleton<SceneManagerFentatra>.Instance.ChangeScene("ClickGame", false);
        Game.Frames(2);
        Assert.Equal(5d, Game.data.curMoney);
        Assert.Null(PlayerDataManager.pendingBase64SaveData);
    }
}
