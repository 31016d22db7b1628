/*
 * Sorts an extra tk2d sprite by its marker's height, so a lower marker gets a higher sorting
 * order.
 */
using UnityEngine;

public class DiggerExtraSprite : MonoBehaviour {

  public tk2dSprite sprite;
  public GameObject YSortMarker;

  private void Start() {
    UpdateSortingOrder();
  }

  public void UpdateSortingOrder() {
    sprite.SortingOrder = (int)(Helpers.ScreenExtents.height - YSortMarker.transform.GetPositionY());
  }
}
