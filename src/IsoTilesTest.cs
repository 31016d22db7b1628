/*
 * Lays out a static isometric test grid once in Start. For each layer, row and column it
 * instantiates a tile, sets its sprite and places it, with x from the column minus the row and y
 * from the row, column and layer offsets. Every tile is built, and the layer offset goes on each
 * tile rather than on a layer parent.
 */
using UnityEngine;
using List = System.Collections.Generic.List<object>;
using Dict = System.Collections.Generic.Dictionary<object, object>;

using System.Collections.Generic;

public class IsoTilesTest : MonoBehaviour {

    public GameObject tilesParent;
    public GameObject isoTilePrefab;
    public int numLayers;
    public int numRows;
    public int numColumns;
    public float tileRowGapY;
    public float tileGapX;
    public float tileGapY;
    public float layerGapY;
    public int highestSortingOrder;
    public string tileSpriteName;

    private void Start() {
      for (int i = 0; i < numLayers; i++) {
        GameObject layerObj = new GameObject("Layer" + i);
        layerObj.transform.SetParent(tilesParent.transform, false);
        for (int j = 0; j < numRows; j++) {
          for (int k = 0; k < numColumns; k++) {
            tk2dSprite tileSprite = Helpers.CreateInstance<tk2dSprite>(isoTilePrefab, layerObj.transform);
            tileSprite.SetSprite(tileSpriteName);
            tileSprite.transform.name = string.Format("tile_{0}_{1}", j, k);
            tileSprite.transform.SetLocalPositionXY((k * tileGapX) - (j * tileGapX), (j * tileRowGapY) + (k * tileGapY) - (i * layerGapY));
            // Each layer takes a block of rows*columns orders below the one above it.
            tileSprite.SortingOrder = highestSortingOrder - j - k - (i * numRows * numColumns);
          }
        }
      }
    }

    private void Update() {

    }
}
