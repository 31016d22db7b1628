/*
 * Builds and scrolls the dig-down scene. A fixed pool of isometric block layers, dirt background
 * tiles and left/right wall tiles is recycled as the player digs, so no new objects are created.
 * Init sizes the pools from the screen height and stacks the layers downward, each with sorting
 * orders that fall with depth. DestroyBlockLayer starts a DOTween sequence whose final callback
 * arms a countdown in Update. When the countdown ends, HandleBlocksTransitionFinished moves the
 * top layer to the bottom with the next layer id, reassigns sorting orders and wraps the pools,
 * and then OnDirtLayerDestroyed is raised. Init must run before DestroyBlockLayer.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class IsoTileHandler : MonoBehaviour
{
    public delegate void DirtLayerDestroyed();
    /// <summary>
    /// Static, so it is shared by every handler instance; raised from Update once per finished
    /// transition, after the pools have been updated.
    /// </summary>
    public static event DirtLayerDestroyed OnDirtLayerDestroyed;

    /// <summary>
    /// Used as the tween duration for fast digging.
    /// </summary>
    public const float DELAY_AFTER_BLOCK_DESTROYED_DIGGING_QUICKLY = 0.3f;
    public const float DELAY_AFTER_BLOCK_DESTROYED_DIGGING_SLOWLY = 0.4f;
    /// <summary>
    /// Length of the second phase of slow digging, when everything slides up by one layer.
    /// </summary>
    public const float TWEEN_DURATION_SLIDE_EVERYTHING_UP_WHILE_DIGGING_SLOWLY = 0.4f;

    /// <summary>
    /// Parallax per dug layer: with layerGapY 100 the tiles rise 100, the walls 200 and the dirt
    /// background 30.
    /// </summary>
    private const float TUNNEL_WALL_PARALLAX_MULTIPLIER = 2.0f;
    private const float DIRT_BG_PARALLAX_MULTIPLIER = 0.3f;
    /// <summary>
    /// Countdown after the slow tween ends; the fast path uses 0, so it finishes on the next
    /// Update.
    /// </summary>
    private const float TIME_BUFFER_FOR_DIRT_LAYER_DESTRUCTION = 0.03f;
    private const float ISO_TILES_Y_OFFSET_FROM_TOP_OF_SCREEN = 240.0f;

    public IsoTileFloor isoTileFloor;

    public int numRows;
    public int numColumns;

    public float tileRowGapY;
    public float tileGapX;
    public float tileGapY;
    public float layerGapY;

    public GameObject tilesParent;
    public GameObject isoTilePrefab;
    public GameObject tunnelWallOverlay;

    public GameObject dirtBgParent;
    public GameObject leftWallParent;
    public GameObject rightWallParent;

    public GameObject isoTileLabelPrefab;

    public tk2dSprite dirtBgSpritePrefab;
    public tk2dTiledSprite leftWallSpritePrefab;
    public tk2dTiledSprite rightWallSpritePrefab;

    /// <summary>
    /// Sorting order of the front tile of layer 0; every other tile subtracts from it.
    /// </summary>
    public int highestSortingOrder;

    public GameObject blockMask;

    private List<tk2dBaseSprite> mDirtBgSprites;
    private List<tk2dBaseSprite> mLeftWallSprites;
    private List<tk2dBaseSprite> mRightWallSprites;

    /// <summary>
    /// Id given to the next layer placed at the bottom; it goes up by one on each use.
    /// </summary>
    private int mNextLayerId;
    /// <summary>
    /// Pool index of the layer currently at the top, the one being dug; it wraps to 0 at the pool
    /// size.
    /// </summary>
    private int mCurBlockLayerParentIndex;
    private List<IsoTileBlockLayer> mIsoTileBlockLayers;
    /// <summary>
    /// Sorting orders by visual slot (0 = top) and tile index; they are reused while the layer
    /// objects rotate through the slots.
    /// </summary>
    private List<List<int>> mBlockSortingOrderCache;
    private List<Transform> mBlockLayerParents;

    /// <summary>
    /// Index of the next dirt background tile to recycle; index 0 is the highest tile.
    /// </summary>
    private int mCurDirtBgTileIndex;
    private float mDirtBgStartPosY;
    private float mDirtBgTileHeight;

    private int mCurWallTileIndex;
    private float mWallStartPosY;
    private float mWallTileHeight;

    private float mIsoTileWidth;
    private float mIsoTileHeight;

    private PlanetTimeline mPlanetTimeline;
    private tk2dSpriteCollectionData mPlanetSpriteCollectionData;
    private GameObject mDirtTopArea;
    private bool mDiggingFast;
    private bool mTransitioning;
    private bool mCountdownRunning;
    private float mCurDelayTimeS;

    public void Init(int initialBlockLayerId, PlanetTimeline planetTimeline, DirtTopArea dirtTopArea)
    {
        mPlanetSpriteCollectionData = Singleton<SpriteCollectionManager>.Instance.GetSpriteCollection(SpriteCollectionType.Planet);

        mPlanetTimeline = planetTimeline;
        mDirtTopArea = dirtTopArea.gameObject;

        float loadingBarHeight;
        if (Helpers.isIphoneX)
        {
            transform.SetLocalPositionY(Helpers.ScreenExtentsHeight - ISO_TILES_Y_OFFSET_FROM_TOP_OF_SCREEN - Constants.IPHONE_X_UI_OFFSET_Y);
        }
        else
        {
            transform.SetLocalPositionY(Helpers.ScreenExtentsHeight - ISO_TILES_Y_OFFSET_FROM_TOP_OF_SCREEN);
        }

        // The HUD list background height is subtracted from the screen height to get the height
        // the tiles must fill.
        loadingBarHeight = Singleton<ClickGame>.Instance.gameHud.listsBgSprite.dimensions.y;

        float visibleGameHeight = Helpers.ScreenExtentsHeight;
        float totalIsoTileHeight = visibleGameHeight - loadingBarHeight;

        // A temporary wall sprite is created only to measure the wall tile height, then destroyed.
        tk2dTiledSprite wallOverlay = Instantiate(leftWallSpritePrefab);
        wallOverlay.SetSprite(mPlanetSpriteCollectionData, mPlanetSpriteCollectionData.GetSpriteIdByName("cave_wall_overlay"));
        mWallTileHeight = wallOverlay.dimensions.y;
        Destroy(wallOverlay.gameObject);

        // One tile more than fills the height; for a height of 1000 and tiles of 300: ceil(3.33) =
        // 4, plus 1 = 5.
        int wallTilesNeeded = Mathf.CeilToInt(totalIsoTileHeight / mWallTileHeight) + 1;

        mDirtBgSprites = new List<tk2dBaseSprite>();

        mLeftWallSprites = new List<tk2dBaseSprite>();
        mRightWallSprites = new List<tk2dBaseSprite>();

        tunnelWallOverlay.transform.SetPositionY(loadingBarHeight - mWallTileHeight);
          
        CreateDirtBgTiles();
        CreateWallTiles(wallTilesNeeded);

        mNextLayerId = initialBlockLayerId;

        // These start positions are the baselines for the recycling thresholds in
        // HandleBlocksTransitionFinished, so they are read after the overlay has been positioned.
        mDirtBgStartPosY = dirtBgParent.transform.GetPositionY();
        mWallStartPosY = tunnelWallOverlay.transform.GetPositionY();

        mIsoTileBlockLayers = new List<IsoTileBlockLayer>();
        mBlockSortingOrderCache = new List<List<int>>();
        mBlockLayerParents = new List<Transform>();

        // For a height of 1000 and layerGapY 100: ceil((1000 - 150) / 100) = 9, plus 1 = 10
        // layers.
        int numLayersActive = Mathf.CeilToInt(((totalIsoTileHeight - 150.0f) / layerGapY)) + 1;

        for (int layerIndex = 0; layerIndex < numLayersActive; ++layerIndex)
        {
            List<tk2dSprite> curBlockLayerSprites = new List<tk2dSprite>();
            List<int> layerSortingOrderCache = new List<int>();

            GameObject newLayerParent = new GameObject("Layer" + layerIndex);

            newLayerParent.transform.SetParent(tilesParent.transform, /*worldPositionStays = */false);
            // Layers are stacked downward one layerGapY apart, so layer 0 is the top.
            newLayerParent.transform.SetLocalPositionY(-(layerIndex * layerGapY));
            mBlockLayerParents.Add(newLayerParent.transform);

            for (int rowIndex = 0; rowIndex < numRows; ++rowIndex)
            {
                for (int colIndex = 0; colIndex < numColumns; ++colIndex)
                {
                    // Because we are diagonally spacing that actual sprites we will only create those sprites that contribute to the
                    // left and right walls of the isometric block. The middle sprites are in the left/right sprites, overlapping each other.
                    // This is how the isometric coordinates work out, although I can't put it into words how to figure this out by hand.
                    if (rowIndex != 0 && colIndex != 0)
                    {
                        // Only row 0 and column 0 are built, so a 4x4 layer gets 4 + 4 - 1 = 7
                        // sprites.
                        continue;
                    }

                    tk2dSprite newTile = Helpers.CreateInstance<tk2dSprite>(isoTilePrefab, newLayerParent.transform, /*worldPositionStays = */false);
                    newTile.transform.name = string.Format("tile_{0}_{1}", rowIndex, colIndex);
                    // x = (col - row) * tileGapX, y = row * tileRowGapY + col * tileGapY; row 0,
                    // column 2 sits at (2 * tileGapX, 2 * tileGapY).
                    newTile.transform.SetLocalPositionXY((colIndex * tileGapX - rowIndex * tileGapX), rowIndex * tileRowGapY + colIndex * tileGapY);
                    // Each layer takes a band of numRows * numColumns orders. With
                    // highestSortingOrder 1000 and a 4x4 grid, layer 1, row 0, column 2 gets 1000
                    // - 0 - 2 - 16 = 982. Within a layer the offset is at most rows + cols - 2, so
                    // deeper layers always draw behind shallower ones.
                    int sortingOrder = highestSortingOrder - rowIndex - colIndex - (layerIndex * numRows * numColumns);
                    newTile.SortingOrder = sortingOrder;

                    layerSortingOrderCache.Add(sortingOrder);
                    
                    curBlockLayerSprites.Add(newTile);
                }
            }

            // Add the tile component
            IsoTileBlockLayer curIsoTileLayer = newLayerParent.AddComponent<IsoTileBlockLayer>();
            // Every layer shares the same cache list.
            curIsoTileLayer.blockSortingOrderCache = mBlockSortingOrderCache;
            curIsoTileLayer.blocks = curBlockLayerSprites;
            curIsoTileLayer.Init(isoTileLabelPrefab, mPlanetSpriteCollectionData);
            // Layers get consecutive ids, from initialBlockLayerId upward, because mNextLayerId
            // goes up at the end of each pass.
            curIsoTileLayer.UpdateLayer(mNextLayerId, mPlanetTimeline.GetTileSpriteNameForLayer(mNextLayerId));

            mIsoTileBlockLayers.Add(curIsoTileLayer);

            // Added after the layer, so the index of the cache row matches layerIndex.
            mBlockSortingOrderCache.Add(layerSortingOrderCache);

            if (layerIndex == 0)
            {
                // Make sure the sprites for the isometric block on the floor are set correctly.
                // If the player is diging far out at the bottom of the screen, the player will see 
                // the sprites updating behind the current dirt block.
                isoTileFloor.SetTileSprites(mIsoTileBlockLayers[0].tileSpriteName);
            }

            ++mNextLayerId;
        }
    }

    /// <summary>
    /// Stacks 3 tiles (4 on iPhone X) upward from local Y 0. Each tile is inserted at the front, so
    /// list index 0 is the highest tile, the first to move off and be recycled.
    /// </summary>
    private void CreateDirtBgTiles()
    {
        int numDirtTilesNeeded = 3;
        if (Helpers.isIphoneX)
        {
            numDirtTilesNeeded = 4;
        }
        for (int i = 0; i < numDirtTilesNeeded; ++i)
        {
            tk2dSprite newBgTile = Instantiate(dirtBgSpritePrefab);
            newBgTile.SetSprite(mPlanetSpriteCollectionData, mPlanetSpriteCollectionData.GetSpriteIdByName("dirt_bg_1"));
            newBgTile.transform.SetParent(dirtBgParent.transform);

            if (i == 0)
            {
                // Every tile uses the same sprite, so the first tile's height is used for all of
                // them.
                mDirtBgTileHeight = newBgTile.GetSpriteHeight();
            }

            newBgTile.transform.SetLocalPositionXY(0.0f, i * mDirtBgTileHeight);

            mDirtBgSprites.Insert(0, newBgTile);
        }
    }

    /// <summary>
    /// Builds parallel left and right lists, stacked and ordered like the dirt tiles; the same
    /// index refers to a left/right pair at the same height.
    /// </summary>
    private void CreateWallTiles(int numWallTilesNeeded)
    {
        for (int i = 0; i < numWallTilesNeeded; ++i)
        {
            tk2dTiledSprite newWallTile = Instantiate(leftWallSpritePrefab);
            newWallTile.SetSprite(mPlanetSpriteCollectionData, mPlanetSpriteCollectionData.GetSpriteIdByName("cave_wall_overlay"));
            newWallTile.transform.SetParent(leftWallParent.transform);

            newWallTile.transform.SetLocalPositionY(i * mWallTileHeight);

            mLeftWallSprites.Insert(0, newWallTile);
        }

        for (int i = 0; i < numWallTilesNeeded; ++i)
        {
            tk2dTiledSprite newWallTile = Instantiate(rightWallSpritePrefab);
            newWallTile.SetSprite(mPlanetSpriteCollectionData, mPlanetSpriteCollectionData.GetSpriteIdByName("cave_wall_overlay"));
            newWallTile.transform.SetParent(rightWallParent.transform);

            newWallTile.transform.SetLocalPositionY(i * mWallTileHeight);

            mRightWallSprites.Insert(0, newWallTile);
        }
    }
    
    void Update()
    {
        // The countdown runs only once a tween callback has armed it during a transition.
        if (mCountdownRunning && mTransitioning)
        {
            mCurDelayTimeS -= Time.deltaTime;
            if (mCurDelayTimeS <= 0.0f)
            {
                mCountdownRunning = false;
                // Layer recycling is finished before the event is raised.
                HandleBlocksTransitionFinished(); 

                // Notify the GameManager that a dirt layer has just been destroyed.
                if (OnDirtLayerDestroyed != null)
                {
                    OnDirtLayerDestroyed();
                }
            }
        }
    }

    /// <summary>
    /// True from DestroyBlockLayer until HandleBlocksTransitionFinished runs.
    /// </summary>
    public bool dirtLayerBeingDestroyed { get { return mTransitioning; } }

    public bool diggingFast { get { return mDiggingFast; } }

    /// <summary>
    /// Records the mode, which HandleBlocksTransitionFinished later reads, and starts the matching
    /// tween.
    /// </summary>
    public void DestroyBlockLayer(bool digFast)
    {
        mTransitioning = true;
        mDiggingFast = digFast;
        if(digFast)
        {
            TransitionFastDigging();
        }
        else
        {
            TransitionSlowDigging();
        }
    }

    private void TransitionFastDigging()
    {
        Sequence moveDirtSequence = DOTween.Sequence();
        float tweenDuration = DELAY_AFTER_BLOCK_DESTROYED_DIGGING_QUICKLY;

        // Targets are taken from the current positions when the sequence is built, so each dig
        // moves everything relative to where it is now.
        moveDirtSequence.Insert(0f, tilesParent.transform.DOMoveY(tilesParent.transform.GetPositionY() + layerGapY, tweenDuration).SetEase(Ease.Linear));
        moveDirtSequence.Insert(0f, tunnelWallOverlay.transform.DOMoveY(tunnelWallOverlay.transform.GetPositionY() + layerGapY * TUNNEL_WALL_PARALLAX_MULTIPLIER, tweenDuration).SetEase(Ease.Linear));
        moveDirtSequence.Insert(0f, dirtBgParent.transform.DOMoveY(dirtBgParent.transform.GetPositionY() + layerGapY * DIRT_BG_PARALLAX_MULTIPLIER, tweenDuration).SetEase(Ease.Linear));
        // Runs after the 0.3 s of movement and arms a countdown of zero.
        moveDirtSequence.AppendCallback(TweenCompleteFastDigging);
    }

    /// <summary>
    /// Phase 1 (0 to 0.37 s) drops the floor, mask and top dirt area by one layerGapY while shaking
    /// them, then swaps the floor sprites. Phase 2 (0.37 to 0.77 s) returns those three objects to
    /// their starting Y while the tiles, walls and background rise as in fast digging.
    /// </summary>
    private void TransitionSlowDigging()
    {
        Sequence moveRockSequence = DOTween.Sequence();
        float tweenDuration = 0.37f;
        moveRockSequence.Insert(0f, isoTileFloor.transform.DOMoveY(isoTileFloor.transform.GetPositionY() - layerGapY, tweenDuration).SetEase(Ease.Linear));
        moveRockSequence.Insert(0f, blockMask.transform.DOMoveY(blockMask.transform.GetPositionY() - layerGapY, tweenDuration).SetEase(Ease.Linear));
        moveRockSequence.Insert(0f, mDirtTopArea.transform.DOMoveY(mDirtTopArea.transform.GetPositionY() - layerGapY, tweenDuration).SetEase(Ease.Linear));
        moveRockSequence.Insert(0f, isoTileFloor.transform.DOShakePosition(tweenDuration, new Vector3(15.0f, 3.0f, 0.0f), 100, 90.0f).SetEase(Ease.Linear));
        moveRockSequence.Insert(0f, mDirtTopArea.transform.DOShakePosition(tweenDuration, new Vector3(5.0f, 3.0f, 0.0f), 50, 45.0f).SetEase(Ease.Linear));
        // Appended at the current end of the sequence, 0.37 s, before the phase 2 tweens are
        // inserted.
        moveRockSequence.AppendCallback(SlowDiggingUpdateTileFloor);
        // The target is the Y read now, before the drop, so this tween moves the floor back to
        // where it started.
        moveRockSequence.Insert(tweenDuration, isoTileFloor.transform.DOMoveY(isoTileFloor.transform.GetPositionY(), TWEEN_DURATION_SLIDE_EVERYTHING_UP_WHILE_DIGGING_SLOWLY).SetEase(Ease.Linear));
        moveRockSequence.Insert(tweenDuration, blockMask.transform.DOMoveY(blockMask.transform.GetPositionY(), TWEEN_DURATION_SLIDE_EVERYTHING_UP_WHILE_DIGGING_SLOWLY).SetEase(Ease.Linear));
        moveRockSequence.Insert(tweenDuration, tilesParent.transform.DOMoveY(tilesParent.transform.GetPositionY() + layerGapY, TWEEN_DURATION_SLIDE_EVERYTHING_UP_WHILE_DIGGING_SLOWLY).SetEase(Ease.Linear));
        moveRockSequence.Insert(tweenDuration, mDirtTopArea.transform.DOMoveY(mDirtTopArea.transform.GetPositionY(), TWEEN_DURATION_SLIDE_EVERYTHING_UP_WHILE_DIGGING_SLOWLY).SetEase(Ease.Linear));
        moveRockSequence.Insert(tweenDuration, tunnelWallOverlay.transform.DOMoveY(tunnelWallOverlay.transform.GetPositionY() + layerGapY * TUNNEL_WALL_PARALLAX_MULTIPLIER, TWEEN_DURATION_SLIDE_EVERYTHING_UP_WHILE_DIGGING_SLOWLY).SetEase(Ease.Linear));
        moveRockSequence.Insert(tweenDuration, dirtBgParent.transform.DOMoveY(dirtBgParent.transform.GetPositionY() + layerGapY * DIRT_BG_PARALLAX_MULTIPLIER, TWEEN_DURATION_SLIDE_EVERYTHING_UP_WHILE_DIGGING_SLOWLY).SetEase(Ease.Linear));
        // Appended after phase 2, at 0.77 s.
        moveRockSequence.AppendCallback(TweenCompleteSlowDigging);
    }

    private void SlowDiggingUpdateTileFloor()
    {
        // Index of the layer after the current top one, wrapping around; in a pool of 10, index 9
        // is followed by 0.
        int layerId = mCurBlockLayerParentIndex + 1;
        if (layerId >= mBlockLayerParents.Count)
        {
            layerId = 0;
        }

        isoTileFloor.SetTileSprites(mIsoTileBlockLayers[layerId].tileSpriteName);
    }

    private void TweenCompleteFastDigging()
    {
        mCurDelayTimeS = 0f;
        mCountdownRunning = true;
    }

    private void TweenCompleteSlowDigging()
    {
        mCurDelayTimeS = TIME_BUFFER_FOR_DIRT_LAYER_DESTRUCTION;
        mCountdownRunning = true;
    }

    private void HandleBlocksTransitionFinished()
    {
        mTransitioning = false;

        // The top layer just dug is reused as the new bottom layer, so it takes the next id and
        // that id's sprite.
        mIsoTileBlockLayers[mCurBlockLayerParentIndex].UpdateLayer(mNextLayerId, mPlanetTimeline.GetTileSpriteNameForLayer(mNextLayerId));
        mNextLayerId++;
        // Puts it just below the deepest layer: with 10 layers and index 0 it goes to local Y -10
        // gaps, under layer 9 at -9 gaps.
        mBlockLayerParents[mCurBlockLayerParentIndex].SetLocalPositionY(-((mBlockLayerParents.Count + mCurBlockLayerParentIndex) * layerGapY));
        mCurBlockLayerParentIndex++;

        // Need to set sorting values in reverse order whenever we do a full swap to get clicks to get the depth correct in certain situations
        for (int i = 0; i < mIsoTileBlockLayers.Count; ++i)
        {
            int sortingLayerId = mCurBlockLayerParentIndex + i;
            if (sortingLayerId >= mIsoTileBlockLayers.Count)
            {
                sortingLayerId -= mIsoTileBlockLayers.Count;
            }

            for (int j = 0; j < mIsoTileBlockLayers[sortingLayerId].blocks.Count; ++j)
            {
                mIsoTileBlockLayers[sortingLayerId].blocks[j].SortingOrder = mBlockSortingOrderCache[i][j];
            }
        }

        // After one full cycle, the parent and the layers go back to their Init local positions,
        // so their coordinates do not keep growing by one layer gap per dig.
        if (mCurBlockLayerParentIndex >= mBlockLayerParents.Count)
        {
            mCurBlockLayerParentIndex = 0;
            tilesParent.transform.SetPositionY(0.0f);
            tilesParent.transform.SetLocalPositionY(0f);
            for (int i = 0; i < mBlockLayerParents.Count; ++i)
            {
                mBlockLayerParents[i].SetLocalPositionY(-(i * layerGapY));
            }
        }

        // Slow digging already swapped the floor sprites mid-tween; the fast path does it here,
        // using the new top index.
        if (mDiggingFast)
        {
            isoTileFloor.SetTileSprites(mIsoTileBlockLayers[mCurBlockLayerParentIndex].tileSpriteName);
        }

        // When the background has risen past the current tile's threshold, that tile moves down by
        // the whole stack height. With a height of 500 and 3 tiles, at parent Y ≥ start + 500 tile
        // 0 goes from local 1000 to -500. Only one tile moves per call.
        if (dirtBgParent.transform.GetPositionY() >= (((mCurDirtBgTileIndex + 1) * mDirtBgTileHeight) + mDirtBgStartPosY))
        {
            Transform tileToMove = mDirtBgSprites[mCurDirtBgTileIndex].transform;
            tileToMove.SetPositionY(tileToMove.GetPositionY() - (mDirtBgSprites.Count * mDirtBgTileHeight));
            mCurDirtBgTileIndex++;
            
            // Once every tile has been recycled, the parent moves down by one stack height and the
            // tiles get their original local positions back, so index 0 is again the highest.
            if (mCurDirtBgTileIndex >= mDirtBgSprites.Count)
            {
                mCurDirtBgTileIndex = 0;

                dirtBgParent.transform.TranslatePositionY(-(mDirtBgSprites.Count * mDirtBgTileHeight));
                for (int i = 0; i < mDirtBgSprites.Count; ++i)
                {
                    mDirtBgSprites[i].transform.SetLocalPositionY((mDirtBgSprites.Count - i - 1) * mDirtBgTileHeight);
                }
            }
        }

        // Same recycling for the walls. The right tile copies the left tile's new Y, so each pair
        // stays aligned.
        if (tunnelWallOverlay.transform.GetPositionY() >= (((mCurWallTileIndex + 1) * mWallTileHeight) + mWallStartPosY))
        {
            Transform tileToMove = mLeftWallSprites[mCurWallTileIndex].transform;
            tileToMove.SetPositionY(tileToMove.GetPositionY() - (mLeftWallSprites.Count * mWallTileHeight));

            Transform rightTileToMove = mRightWallSprites[mCurWallTileIndex].transform;
            rightTileToMove.SetPositionY(tileToMove.GetPositionY());

            mCurWallTileIndex++;

            if(mCurWallTileIndex >= mLeftWallSprites.Count)
            {
                mCurWallTileIndex = 0;

                // The wall overlay moves down by a full stack, and both columns get their original
                // local positions back.
                tunnelWallOverlay.transform.TranslatePositionY(-(mLeftWallSprites.Count * mWallTileHeight));
                for (int i = 0; i < mLeftWallSprites.Count; ++i)
                {
                    float posY = (mLeftWallSprites.Count - i - 1) * mWallTileHeight;
                    mLeftWallSprites[i].transform.SetLocalPositionY(posY);
                    mRightWallSprites[i].transform.SetLocalPositionY(posY);
                }
            }
        }
    }
}
