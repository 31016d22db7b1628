/*
 * Tests digging and the scenes that lay out the tiles: taps that break layers and count stats, a
 * fixed set of tile layer objects that are reused as the player goes deeper, completing a planet,
 * pooled earthworms that drop coins or diamonds, and the layout of the two tile test scenes. Each
 * test boots a fresh game and moves it forward with taps, frames and simulated clicks, then reads
 * the results from the saved data, the game and the scene objects it finds.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using Xunit;

public class DigTests
{
    [Fact]
    public void TapsDigThroughLayersAndTheTileLayersRecycle()
    {
        Game.Boot();
        // Three taps count toward both the lifetime tap total and the current game's total, and
        // they put the hero into the dig animation.
        Game.Tap(3);
        Assert.Equal(3d, Game.data.ReadStat(GameStatType.TAPS));
        Assert.Equal(3d, Game.data.ReadStat(GameStatType.CUR_GAME_TAPS));
        Assert.Equal("dig", Game.game.hero.GetComponent<SkeletonAnimation>().state.currentAnimationName);

        // Strong taps break a layer each; the next layer takes damage once the old one has scrolled.
        Game.game.player.SetClickDamage(1e9);
        // This is three more layers than there are layer objects, so the loop can only pass if
        // broken layers are reused lower down.
        int layers = Game.game.isoTileHandler.GetComponentsInChildren<IsoTileBlockLayer>().Length + 3;
        double money = Game.data.curMoney;
        for (int i = 0; i < layers; i++)
        {
            Game.Tap();
            Game.Tap();
            // One second of frames after each pair of taps lets the broken layer finish scrolling
            // before the next one is hit.
            Game.Frames(60);
        }
        Assert.Equal(layers, Game.game.curLayerId);
        Assert.Equal(layers, Game.data.ReadStat(GameStatType.TOTAL_GROUND_LAYERS_DESTROYED));
        // Each broken layer adds 0.1 pending fossils; for example, 10 layers give 1.0.
        Assert.Equal(layers * 0.1, Game.data.curPendingPrestigeFossils, 6);
        Assert.True(Game.data.curMoney > money);

        // From the top of the screen down, the layers show consecutive ids from the current one,
        // and the top one draws over the rest.
        IsoTileBlockLayer[] byHeight = Game.game.isoTileHandler.GetComponentsInChildren<IsoTileBlockLayer>()
            .OrderByDescending(l => l.transform.position.y).ToArray();
        for (int i = 0; i < byHeight.Length; i++)
        {
            // Sorted from the top of the screen down, the layer at index i must have id layers + i
            // and that layer's tile sprite.
            Assert.Equal(layers + i, byHeight[i].layerId);
            Assert.Equal(Game.game.planetTimeline.GetTileSpriteNameForLayer(layers + i), byHeight[i].tileSpriteName);
        }
        // The top layer's lowest sorting order is still above every block of the layer under it,
        // so it draws over it.
        Assert.True(byHeight[0].blocks.Min(b => b.SortingOrder) > byHeight[1].blocks.Max(b => b.SortingOrder));

        // The hero falls asleep without taps.
        Game.Frames(11 * 60);
        Assert.Equal("sleep", Game.game.hero.GetComponent<SkeletonAnimation>().state.currentAnimationName);
    }

    [Fact]
    public void TheLastDiggableLayerCompletesThePlanet()
    {
        Game.Boot();
        DefPlanet completed = null;
        ClickGame.PlanetCompleted handler = def => completed = def;
        ClickGame.OnPlanetCompleted += handler;
        // Sets the player on the last diggable layer, so one tap with overwhelming damage finishes
        // the planet.
        Game.data.curLayerId = Game.game.planetTimeline.numDiggableLayers - 1;
        Game.game.player.SetClickDamage(1e12);
        Game.Tap();
        ClickGame.OnPlanetCompleted -= handler;
        // The completion event passes the active planet's definition, and the planet is marked
        // complete.
        Assert.Same(Game.data.activePlanetDef, completed);
        Assert.True(Game.data.activePlanetData.currentlyComplete);
        Assert.Contains(Analytics.events, e => e.name == "PlanetComplete");
        Assert.Contains(Analytics.events, e => e.name == "PlanetCompleteFirstTime");
    }

    private static Earthworm WaitForEarthworm()
    {
        // Polls in steps of six 0.1-second frames, for at most 400 steps or 240 seconds of game
        // time, and returns null if no earthworm appears.
        for (int i = 0; i < 400 && Game.Find<Earthworm>() == null; i++)
        {
            Game.Frames(6, 0.1f);
        }
        return Game.Find<Earthworm>();
    }

    [Fact]
    public void EarthwormsDropCoinsOrDiamondsAndGoBackWhenLeftAlone()
    {
        Game.Boot();
        Earthworm worm = WaitForEarthworm();
        Assert.True(worm.fingerPointerSprite.gameObject.activeSelf);
        Game.Frames(60);
        double money = Game.data.curMoney;
        // The coin reward is the raw money value times 1.5, rounded, and never less than 1; a raw
        // value of 0.4 rounds to 1, and a raw value of 10 gives 15.
        double coins = System.Math.Max(1d, System.Math.Round(Game.game.dirtLayerLogic.moneyRawValueNoObsidianOrFinalLayerInAreaMultipliers * 1.5d));
        worm.uiItem.SimulateClick();
        // The worm is clicked twice but pays out once, so the earthworms-clicked count stays at 1.
        worm.uiItem.SimulateClick();
        Game.Frames(10);
        Assert.Equal(money + coins, Game.data.curMoney, 6);
        Assert.Equal(1d, Game.data.ReadStat(GameStatType.EARTHWORMS_CLICKED));
        // Ninety frames after the click, the clicked worm has gone inactive.
        Game.Frames(90);
        Assert.False(worm.gameObject.activeSelf);

        // The next one comes from the pool, without the tutorial; a diamond worm drops diamonds.
        Earthworm next = WaitForEarthworm();
        // The next worm is the same object taken from the pool, and it no longer shows the
        // tutorial finger pointer.
        Assert.Same(worm, next);
        Assert.False(next.fingerPointerSprite.gameObject.activeSelf);
        // Forcing a diamond drop makes the worm give one diamond, and that diamond is counted.
        next.SetDropDiamonds(true);
        Game.Frames(60);
        next.uiItem.SimulateClick();
        Game.Frames(10);
        Assert.Equal(1, Game.data.curDiamonds);
        Assert.Equal(1, Game.data.numEarthwormsDroppedDiamonds);

        // Left alone, a worm sinks back after its five idle seconds.
        Earthworm idle = WaitForEarthworm();
        // Eight seconds is longer than the five idle seconds, so a worm that was never clicked has
        // gone inactive.
        Game.Frames(8 * 60);
        Assert.False(idle.gameObject.activeSelf);
    }

    [Fact]
    public void TheTileTestScenesLayOutTheirLayers()
    {
        Game.Boot();
        SceneManager.LoadScene("IsoTilesTest");
        Game.Frames(2);
        tk2dSprite[] tiles = Game.Find<IsoTilesTest>().tilesParent.GetComponentsInChildren<tk2dSprite>();
        // The test scene builds 6 × 5 × 5 = 150 tiles.
        Assert.Equal(6 * 5 * 5, tiles.Length);
        // The lowest sorting order is 1000 − 4 − 4 − 125 = 867.
        Assert.Equal(1000 - 4 - 4 - 5 * 25, tiles.Min(t => t.SortingOrder));

        SceneManager.LoadScene("IsoTilesFullTestWithBg");
        Game.Frames(2);
        IsoTilesFullTestWithBg test = Game.Find<IsoTilesFullTestWithBg>();
        // The first child of the tiles parent is the first layer; it holds nine sprites.
        Transform layer0 = test.tilesParent.transform.GetChild(0);
        Assert.Equal(9, layer0.childCount);
        Host.QueueMouseDown(0);
        Game.Frames(30);
        // One click and 30 frames scroll the tiles parent up by 60, while the first layer's local
        // y goes to −360, six times 60.
        Assert.Equal(60f, test.tilesParent.transform.position.y, 3);
        Assert.Equal(-6 * 60f, layer0.localPosition.y, 3);

        // However far it scrolls, the background and each wall stay one strip, 100 apart.
        for (int click = 1; click <= 8; click++)
        {
            foreach (List<tk2dBaseSprite> strip in new[] { test.dirtBgSprites, test.leftWallSprites, test.rightWallSprites })
            {
                // Sorting the sprite heights and zipping the list with itself shifted by one gives
                // the gap between each pair of neighbours.
                float[] ys = strip.Select(t => t.transform.position.y).OrderBy(y => y).ToArray();
                Assert.All(ys.Skip(1).Zip(ys, (upper, lower) => upper - lower), gap => Assert.Equal(100f, gap, 3));
            }
            // Eight clicks, each followed by 30 frames, check that the strips keep their spacing
            // while they are rearranged during scrolling.
            Host.QueueMouseDown(0);
            Game.Frames(30);
        }
    }
}
