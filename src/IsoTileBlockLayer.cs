/*
 * Holds the sprites of one layer of isometric blocks and gives them all the same sprite, looked up
 * by name in the planet sprite collection, whenever the layer gets a new id.
 */
using UnityEngine;
using System.Collections.Generic;

// IsoTileBlockLayer is just a holder for the tile blocks of a layer.
public class IsoTileBlockLayer : MonoBehaviour
{
    private string mTileSpriteName = string.Empty;
    private int mLayerId = 0;

    private tk2dSpriteCollectionData mPlanetSpriteCollectionData;
    
    private TMPro.TextMeshPro mDepthLabel;
    private TMPro.TextMeshPro mIdLabel;
    
    public List<List<int>> blockSortingOrderCache;

    public List<tk2dSprite> blocks;

    /// <summary>
    /// Only the sprite collection is kept, and it must be set here before UpdateLayer runs, since
    /// UpdateLayer looks the sprite up in it.
    /// </summary>
    public void Init(GameObject isoTileLabelPrefab, tk2dSpriteCollectionData planetSpriteCollectionData)
    {
        mPlanetSpriteCollectionData = planetSpriteCollectionData;
    }

    /// <summary>
    /// Looks the sprite id up once per call and applies it to every block, so blocks must already
    /// be assigned.
    /// </summary>
    public void UpdateLayer(int newLayerId, string tileSpriteName)
    {
        mLayerId = newLayerId;
        mTileSpriteName = tileSpriteName;
        int spriteId = mPlanetSpriteCollectionData.GetSpriteIdByName(mTileSpriteName);
        for (int i = 0; i < blocks.Count; ++i)
        {
            blocks[i].SetSprite(mPlanetSpriteCollectionData, spriteId);
        }
    }

    public string tileSpriteName { get { return mTileSpriteName; } }
    public int layerId { get { return mLayerId; } }
}
