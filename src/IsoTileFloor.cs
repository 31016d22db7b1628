/*
 * Gives the floor block under the dug layers its sprites. There are four groups of sprites (top,
 * left, right and flat), and each group gets a sprite whose name comes from one base tile name.
 * The four ids for each base name are looked up once and cached in a dictionary, so later calls
 * with the same name skip the lookups. Awake fetches the planet collection and creates the cache,
 * so it must run before SetTileSprites.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class IsoTileFloor : MonoBehaviour
{
    private string mCurTileSpriteName = string.Empty;

    private tk2dSpriteCollectionData mPlanetSpriteCollectionData;
    private bool mTilesSetOnce;
    private Dictionary<string, TileSpriteIds> mTileSpriteIdsBySpriteName;
    /// <summary>
    /// Out target for the cache lookup; after either branch it holds the ids used by the four loops
    /// below.
    /// </summary>
    private TileSpriteIds mTempTileSpriteIds;

    public List<tk2dSprite> normalTiles;
    public List<tk2dSprite> leftTiles;
    public List<tk2dSprite> rightTiles;
    public List<tk2dSprite> flatTiles;

    private void Awake()
    {
        mPlanetSpriteCollectionData = Singleton<SpriteCollectionManager>.Instance.GetSpriteCollection(SpriteCollectionType.Planet);
        mTileSpriteIdsBySpriteName = new Dictionary<string, TileSpriteIds>();
    }

    public void SetTileSprites(string tileSpriteName)
    {
        if (mTilesSetOnce && mCurTileSpriteName.Equals(tileSpriteName))
        {
            return;
        }

        // On a cache miss the names are built from the base name; for base "dirt" the lookups are
        // "dirt_top", "dirt_top_left", "dirt_top_right" and "dirt_top_flat".
        if (!mTileSpriteIdsBySpriteName.TryGetValue(tileSpriteName, out mTempTileSpriteIds))
        {
            string spritePrefix = tileSpriteName + "_top";
            TileSpriteIds newTileSpriteIds = new TileSpriteIds();
            newTileSpriteIds.topSpriteId = mPlanetSpriteCollectionData.GetSpriteIdByName(spritePrefix);
            newTileSpriteIds.leftSpriteId = mPlanetSpriteCollectionData.GetSpriteIdByName(spritePrefix + "_left");
            newTileSpriteIds.rightSpriteId = mPlanetSpriteCollectionData.GetSpriteIdByName(spritePrefix + "_right");
            newTileSpriteIds.flatSpriteId = mPlanetSpriteCollectionData.GetSpriteIdByName(spritePrefix + "_flat");
            // The struct is filled before Add, because the dictionary stores a copy and later
            // changes to newTileSpriteIds would not reach it.
            mTileSpriteIdsBySpriteName.Add(tileSpriteName, newTileSpriteIds);
            mTempTileSpriteIds = newTileSpriteIds;
        }

        // Each group gets its own id, and an empty list just skips its loop.
        for (int i = 0; i < normalTiles.Count; ++i)
        {
            normalTiles[i].SetSprite(mPlanetSpriteCollectionData, mTempTileSpriteIds.topSpriteId);
        }
        for (int i = 0; i < leftTiles.Count; ++i)
        {
            leftTiles[i].SetSprite(mPlanetSpriteCollectionData, mTempTileSpriteIds.leftSpriteId);
        }
        for (int i = 0; i < rightTiles.Count; ++i)
        {
            rightTiles[i].SetSprite(mPlanetSpriteCollectionData, mTempTileSpriteIds.rightSpriteId);
        }
        for (int i = 0; i < flatTiles.Count; ++i)
        {
            flatTiles[i].SetSprite(mPlanetSpriteCollectionData, mTempTileSpriteIds.flatSpriteId);
        }

        mTilesSetOnce = true;
    }

    /// <summary>
    /// Value type holding the four sprite ids for one base tile name.
    /// </summary>
    private struct TileSpriteIds
    {
        public int topSpriteId;
        public int leftSpriteId;
        public int rightSpriteId;
        public int flatSpriteId;
    }
}
