/*
 * Prototypes an endless isometric dig. Each click raises a stack of block layers by one layer gap,
 * while the tunnel walls rise at 2x and the dirt background at 0.3x for parallax. When a drop
 * ends, the top layer moves to the bottom, cached sorting orders rotate onto the layers, and
 * background and wall tiles that scrolled past are moved below the rest, so a fixed set of objects
 * is reused.
 */
using UnityEngine;
using List = System.Collections.Generic.List<object>;
using Dict = System.Collections.Generic.Dictionary<object, object>;

using System;
using System.Collections.Generic;
using DG.Tweening;

public class IsoTilesFullTestWithBg : MonoBehaviour {

    public GameObject tilesParent;
    public GameObject isoTilePrefab;
    public GameObject tunnelWallOverlay;
    public GameObject dirtBgParent;
    public List<tk2dBaseSprite> dirtBgSprites;
    public List<tk2dBaseSprite> leftWallSprites;
    public List<tk2dBaseSprite> rightWallSprites;
    public int numLayers;
    public int numRows;
    public int numColumns;
    public float tileRowGapY;
    public float tileGapX;
    public float tileGapY;
    public float layerGapY;
    public int highestSortingOrder;
    public string tileSpriteName;
    public float digVelocityY;

    /// <summary>
    /// Index of the layer currently on top. It advances once per drop and wraps to 0 after
    /// numLayers drops.
    /// </summary>
    private int mCurBlockLayerParentIndex = 0;
    private List<List<tk2dSprite>> mBlockLayers;
    /// <summary>
    /// Sorting orders are kept by stack position, not by layer object: entry i belongs to whichever
    /// layer is i-th from the top.
    /// </summary>
    private List<List<int>> mBlockSortingOrderCache;
    private List<Transform> mBlockLayerParents;
    private int mCurDirtBgTileIndex = 0;
    private float mDirtBgStartPosY = 0f;
    private float mDirtBgTileHeight = 0;
    private int mCurWallTileIndex = 0;
    private float mWallStartPosY = 0f;
    private float mWallTileHeight = 0;
    private bool mBlocksDropping = false;
    private float mCurBlockDroppingTimeS = 0f;
    private float blockFallTimeS = 0.4f;
    private float tunnelWallParallaxMultiplier = 2f;
    private float dirtBgParallaxMultiplier = 0.3f;
    private float mExtraTimeForBlockDestruction = 0.03f;

    private void Start() {
      mDirtBgStartPosY = dirtBgParent.transform.GetPositionY();
      mWallStartPosY = tunnelWallOverlay.transform.GetPositionY();
      // Heights come from the first sprite of each list and are applied to every tile in that
      // list.
      mDirtBgTileHeight = (dirtBgSprites[0] as tk2dTiledSprite).dimensions.y;
      mWallTileHeight = (leftWallSprites[0] as tk2dTiledSprite).dimensions.y;
      mBlockLayers = new List<List<tk2dSprite>>();
      mBlockSortingOrderCache = new List<List<int>>();
      mBlockLayerParents = new List<Transform>();
      for (int i = 0; i < numLayers; i++) {
        List<tk2dSprite> layerSprites = new List<tk2dSprite>();
        List<int> sortingOrders = new List<int>();
        GameObject layerObj = new GameObject("Layer" + i);
        layerObj.transform.SetParent(tilesParent.transform, false);
        layerObj.transform.SetLocalPositionY(-(i * layerGapY));
        mBlockLayerParents.Add(layerObj.transform);
        for (int j = 0; j < numRows; j++) {
          for (int k = 0; k < numColumns; k++) {
            // Only row 0 or column 0 is built, which are the two front edges. For example, a 4 by
            // 4 grid gives 7 tiles per layer.
            if (j == 0 || k == 0) {
              tk2dSprite tileSprite = Helpers.CreateInstance<tk2dSprite>(isoTilePrefab, layerObj.transform, false);
              tileSprite.transform.name = string.Format("tile_{0}_{1}", j, k);
              tileSprite.transform.SetLocalPositionXY((k * tileGapX) - (j * tileGapX), (j * tileRowGapY) + (k * tileGapY));
              // The order drops by one per row and column and by a full rows*columns block per
              // layer. Highest 1000, 4 by 4, layer 1, row 0, column 2 gives 1000-0-2-16 = 982.
              int sortingOrder = highestSortingOrder - j - k - (i * numRows * numColumns);
              tileSprite.SortingOrder = sortingOrder;
              sortingOrders.Add(sortingOrder);
              layerSprites.Add(tileSprite);
            }
          }
        }
        mBlockLayers.Add(layerSprites);
        mBlockSortingOrderCache.Add(sortingOrders);
      }
    }

    private void Update()
    {
      // Clicks during a drop are ignored. The timer is set to the full blockFallTimeS, so the swap
      // runs 0.03 s after the tweens end.
      if (mBlocksDropping == false && Input.GetMouseButtonDown(0)) {
        mBlocksDropping = true;
        tilesParent.transform.DOMoveY(tilesParent.transform.GetPositionY() + layerGapY, blockFallTimeS - mExtraTimeForBlockDestruction);
        tunnelWallOverlay.transform.DOMoveY(tunnelWallOverlay.transform.GetPositionY() + (layerGapY * tunnelWallParallaxMultiplier), blockFallTimeS - mExtraTimeForBlockDestruction);
        dirtBgParent.transform.DOMoveY(dirtBgParent.transform.GetPositionY() + (layerGapY * dirtBgParallaxMultiplier), blockFallTimeS - mExtraTimeForBlockDestruction);
        mCurBlockDroppingTimeS = blockFallTimeS;
      }
      else if (mBlocksDropping == true) {
        mCurBlockDroppingTimeS -= Time.deltaTime;
        if (mCurBlockDroppingTimeS <= 0f) {
          HandleBlocksFinishedDropping();
        }
      }
    }

    private void HandleBlocksFinishedDropping()
    {
      mBlocksDropping = false;
      // The top layer moves one gap below the lowest. With 3 layers on the first drop, it goes to
      // -3 gaps, under layer 2 at -2.
      mBlockLayerParents[mCurBlockLayerParentIndex].SetLocalPositionY(-((mBlockLayerParents.Count + mCurBlockLayerParentIndex) * layerGapY));
      mCurBlockLayerParentIndex++;
      // The layer now at stack position i gets cached entry i. With 3 layers and index 1, layer 1
      // gets the top orders and layer 0 the lowest.
      for (int i = 0; i < mBlockLayers.Count; i++) {
        int layerIndex = mCurBlockLayerParentIndex + i;
        if (layerIndex >= mBlockLayers.Count) {
          layerIndex -= mBlockLayers.Count;
        }
        for (int j = 0; j < mBlockLayers[i].Count; j++) {
          mBlockLayers[layerIndex][j].SortingOrder = mBlockSortingOrderCache[i][j];
        }
      }
      // After numLayers drops, the parent has risen numLayers gaps and each layer sits numLayers
      // gaps lower, so both return to the Start layout. The loop above has already restored the
      // original orders.
      if (mCurBlockLayerParentIndex >= mBlockLayerParents.Count) {
        mCurBlockLayerParentIndex = 0;
        tilesParent.transform.SetPositionY(0);
        tilesParent.transform.SetLocalPositionY(0);
        for (int i = 0; i < mBlockLayerParents.Count; i++) {
          mBlockLayerParents[i].SetLocalPositionY(-(i * layerGapY));
        }
      }
      // A tile is moved once the parent has risen one more tile height past its start, and it
      // drops by the whole strip's height to sit under the rest.
      if (dirtBgParent.transform.GetPositionY() >= ((mCurDirtBgTileIndex + 1) * mDirtBgTileHeight) + mDirtBgStartPosY) {
        Transform tile = dirtBgSprites[mCurDirtBgTileIndex].transform;
        tile.SetPositionY(tile.GetPositionY() - (dirtBgSprites.Count * mDirtBgTileHeight));
        mCurDirtBgTileIndex++;
        // Once every tile has wrapped, the parent drops by one strip height and the tiles are
        // re-laid with index 0 on top, so 3 tiles of height 100 sit at 200, 100 and 0.
        if (mCurDirtBgTileIndex >= dirtBgSprites.Count) {
          mCurDirtBgTileIndex = 0;
          dirtBgParent.transform.TranslatePositionY(-(dirtBgSprites.Count * mDirtBgTileHeight));
          for (int i = 0; i < dirtBgSprites.Count; i++) {
            dirtBgSprites[i].transform.SetLocalPositionY(((dirtBgSprites.Count - i) - 1) * mDirtBgTileHeight);
          }
        }
      }
      if (tunnelWallOverlay.transform.GetPositionY() >= ((mCurWallTileIndex + 1) * mWallTileHeight) + mWallStartPosY) {
        Transform tile = leftWallSprites[mCurWallTileIndex].transform;
        tile.SetPositionY(tile.GetPositionY() - (leftWallSprites.Count * mWallTileHeight));
        Transform rightTile = rightWallSprites[mCurWallTileIndex].transform;
        // The right tile copies the left tile's new Y so both walls stay paired.
        rightTile.SetPositionY(tile.GetPositionY());
        mCurWallTileIndex++;
        if (mCurWallTileIndex >= leftWallSprites.Count) {
          mCurWallTileIndex = 0;
          tunnelWallOverlay.transform.TranslatePositionY(-(leftWallSprites.Count * mWallTileHeight));
          for (int i = 0; i < leftWallSprites.Count; i++) {
            float localPosY = (((leftWallSprites.Count - i) - 1) * mWallTileHeight);
            leftWallSprites[i].transform.SetLocalPositionY(localPosY);
            rightWallSprites[i].transform.SetLocalPositionY(localPosY);
          }
        }
      }
    }
}
