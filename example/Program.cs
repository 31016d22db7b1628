/*
 * Runs the game from the command line in place of the Unity engine. Main picks a scene,
 * SceneStartup unless an argument names another, and Start prepares a 1080 x 1920 screen, a save
 * folder and a builder for each scene name. Start has to run before LoadScene, since the names are
 * only registered there. Builders create the scene's root inactive, fill its component's public
 * fields (the test grids through reflection) and then activate it. The startup scene is driven by
 * PlaySession and every other scene by PlayTileScene, each printing what the game holds
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The host: plays the engine's part. It sets the screen and the data folder, registers what each
/// scene holds, loads the first scene and runs frames, delivering taps and clicks as a player would.
/// </summary>
public static class Program
{
    /// <summary>
    /// One frame's worth of game time; frame counts below are written as seconds times 60, so 6 *
    /// 60 is six seconds.
    /// </summary>
    public const float FRAME_TIME = 1f / 60f;

    public static void Main(string[] args)
    {
        // Any name other than SceneStartup, ClickGame included, is played with the tile routine.
        string sceneName = args.Length > 0 ? args[0] : "SceneStartup";
        Start(1080, 1920, Path.Combine(AppContext.BaseDirectory, "save"));
        SceneManager.LoadScene(sceneName);
        if (sceneName == "SceneStartup")
        {
            PlaySession();
        }
        else
        {
            PlayTileScene();
        }
    }

    /// <summary>
    /// What the engine does before the first scene: screen, data folder and the scenes' contents.
    /// </summary>
    public static void Start(int screenWidth, int screenHeight, string dataPath)
    {
        Host.Reset();
        Host.SetScreen(screenWidth, screenHeight);
        // CreateDirectory leaves an existing folder alone, so saves from an earlier run are kept.
        Directory.CreateDirectory(dataPath);
        Application.persistentDataPath = dataPath;
        Host.RegisterScene("SceneStartup", BuildStartupScene);
        // This scene holds only SceneClickGame, which creates the game from its prefab.
        Host.RegisterScene("ClickGame", () => new GameObject("SceneClickGame").AddComponent<SceneClickGame>());
        Host.RegisterScene("IsoTilesTest", BuildIsoTilesTestScene);
        Host.RegisterScene("IsoTilesFullTestWithBg", BuildIsoTilesFullTestScene);
    }

    private static void BuildStartupScene()
    {
        GameObject splash = new GameObject("SplashSprite");
        GameObject scene = new GameObject("SceneStartup");
        // Kept inactive while its fields are set, so that, as in Unity, the component's Awake and
        // OnEnable see them only when SetActive(true) wakes it.
        scene.SetActive(false);
        SceneStartup startup = scene.AddComponent<SceneStartup>();
        startup.splashSprite = splash.AddComponent<tk2dSpriteFromTexture>();
        // Points the startup scene at the ClickGame entry registered in Start.
        startup.sceneToLoad = SceneType.ClickGame;
        scene.SetActive(true);
    }

    /// <summary>
    /// Sets public fields by name and returns the same component so the call can wrap AddComponent.
    /// A name with no public field makes GetField return null and SetValue throw. Each boxed value
    /// must match its field's type, so 6 stays an int and -25f a float.
    /// </summary>
    private static T AddGridValues<T>(T test) where T : MonoBehaviour
    {
        // The grid values the test scenes hold: a 5 x 5 layer of 100 x 100 tiles.
        foreach (var pair in new Dictionary<string, object> {
            { "numLayers", 6 }, { "numRows", 5 }, { "numColumns", 5 }, { "tileRowGapY", -25f }, { "tileGapX", 50f },
            { "tileGapY", -25f }, { "layerGapY", 60f }, { "highestSortingOrder", 1000 } })
        {
            typeof(T).GetField(pair.Key).SetValue(test, pair.Value);
        }
        return test;
    }

    private static void BuildIsoTilesTestScene()
    {
        GameObject scene = new GameObject("IsoTilesTest");
        scene.SetActive(false);
        IsoTilesTest test = AddGridValues(scene.AddComponent<IsoTilesTest>());
        test.tilesParent = new GameObject("Tiles");
        test.isoTilePrefab = Resources.Load<GameObject>("IsoTile");
        test.tileSpriteName = "dirt_1";
        scene.SetActive(true);
    }

    private static void BuildIsoTilesFullTestScene()
    {
        GameObject scene = new GameObject("IsoTilesFullTestWithBg");
        scene.SetActive(false);
        IsoTilesFullTestWithBg test = AddGridValues(scene.AddComponent<IsoTilesFullTestWithBg>());
        test.tilesParent = new GameObject("Tiles");
        test.isoTilePrefab = Resources.Load<GameObject>("IsoTile");
        test.tunnelWallOverlay = new GameObject("TunnelWallOverlay");
        test.dirtBgParent = new GameObject("DirtBg");
        test.dirtBgSprites = MakeTiles("DirtBg", 3, test.dirtBgParent.transform);
        test.leftWallSprites = MakeTiles("LeftWall", 4, test.tunnelWallOverlay.transform);
        test.rightWallSprites = MakeTiles("RightWall", 4, test.tunnelWallOverlay.transform);
        scene.SetActive(true);
    }

    private static List<tk2dBaseSprite> MakeTiles(string name, int count, Transform parent)
    {
        List<tk2dBaseSprite> tiles = new List<tk2dBaseSprite>();
        // With count 3, entries 0, 1 and 2 sit at local y 200, 100 and 0.
        for (int i = 0; i < count; i++)
        {
            GameObject tile = new GameObject(name + i);
            tile.transform.SetParent(parent);
            // Top first: the scene moves entry 0 to the bottom when it scrolls past.
            tile.transform.localPosition = new Vector3(0f, (count - i - 1) * 100f, 0f);
            tiles.Add(tile.AddComponent<tk2dTiledSprite>());
        }
        return tiles;
    }

    private static string StripPositions(List<tk2dBaseSprite> tiles)
    {
        // Reads world y, not local, sorted low to high, so the printout shows where the strips
        // have scrolled whatever order the list is in.
        return string.Join(", ", tiles.Select(t => t.transform.position.y).OrderBy(y => y));
    }

    private static void PlayTileScene()
    {
        // Two frames before the first tap, then eight taps half a second (30 frames) apart.
        Host.RunFrames(2, FRAME_TIME);
        for (int i = 0; i < 8; i++)
        {
            Host.QueueMouseDown(0);
            Host.RunFrames(30, FRAME_TIME);
        }
        Console.WriteLine("Tile scene: {0} tiles", UnityEngine.Object.FindObjectsOfType<tk2dSprite>().Length);
        // Null in the plain IsoTilesTest scene, which only gets the sprite count.
        IsoTilesFullTestWithBg full = UnityEngine.Object.FindObjectOfType<IsoTilesFullTestWithBg>();
        if (full != null)
        {
            Console.WriteLine("Background at y {0}; walls at y {1}", StripPositions(full.dirtBgSprites), StripPositions(full.leftWallSprites));
        }
    }

    /// <summary>
    /// A short session: the splash, the privacy confirmation, taps, one digger level, frames, the
    /// app sent to the background and back.
    /// </summary>
    private static void PlaySession()
    {
        // Six seconds of frames for the splash before the popup is looked for.
        Host.RunFrames(6 * 60, FRAME_TIME);
        PopupPrivacyConfirmation privacy = UnityEngine.Object.FindObjectOfType<PopupPrivacyConfirmation>();
        // The popup only appears while the privacy flag is unset in the save, so a rerun with the
        // same folder skips it.
        if (privacy != null)
        {
            privacy.acceptButton.SimulateClick();
            privacy.yesButton.SimulateClick();
        }
        // Taps until the first digger can be bought, as a player would.
        DiggerListItem digger = UnityEngine.Object.FindObjectOfType<GameHud>().diggerListItems[0];
        // At most 300 taps of 6 frames each, 30 seconds of game time; the loop ends sooner once
        // the upgrade button is no longer disabled.
        for (int i = 0; i < 300 && digger.upgradeUpDownDisabledButton.disabled; i++)
        {
            Host.QueueMouseDown(0);
            Host.RunFrames(6, FRAME_TIME);
        }
        PlayerDataManager data = Singleton<PlayerDataManager>.Instance;
        Console.WriteLine("Money {0:0.##}, layer {1}", data.curMoney, data.curLayerId);
        // Buys the digger's next level, then ten seconds pass so its damage can dig.
        digger.upgradeButtonUiItem.SimulateClick();
        Host.RunFrames(10 * 60, FRAME_TIME);
        Console.WriteLine("Money {0:0.##}, layer {1}, digger 0 level {2}", data.curMoney, data.curLayerId, Singleton<DefDataManager>.Instance.GetDiggerDef(0).diggerData.level);
        // Sent back to back, so the time away that BossManager adds on resume is close to zero.
        Host.SendAppPause(true);
        Host.SendAppPause(false);
        Host.RunFrames(10, FRAME_TIME);
        Host.Quit();
    }
}
