/*
 * Runs a Spine-animated digger: Awake registers the idle animation and gathers child
 * DiggerExtraSprite components, Start plays idle, and Init refreshes its sorting order and shows
 * or hides the ID label. UpdateExtraSpritesSortingOrder re-sorts those gathered sprites.
 */
using UnityEngine;

using Spine;
using TMPro;
using DG.Tweening;
using DG.Tweening.Core;

public class Digger : SpineCharacterBase
{
  public TextMeshPro idLabel;
  private DiggerExtraSprite[] mExtraSprites;
  private int mDiggerDefId;
  private static bool SHOW_ID_LABELS = false;

  protected override void Awake()
  {
    base.Awake();
    AddAnimation(DiggerAnimationType.Idle, true);
    mExtraSprites = gameObject.GetComponentsInChildren<DiggerExtraSprite>();
  }

  private void Start()
  {
    PlayAnimation(DiggerAnimationType.Idle, false);
  }

  public void Init(int diggerDefId) {
    UpdateSortingOrder();
    // The label is shown only while the static flag is on, at a fixed sorting order of 2000.
    if (Digger.SHOW_ID_LABELS) {
      idLabel.gameObject.SetActive(true);
      idLabel.text = diggerDefId.ToString();
      idLabel.sortingOrder = 2000;
    }
    else {
      idLabel.gameObject.SetActive(false);
    }
  }

  public void UpdateExtraSpritesSortingOrder() {
    for (int i = 0; i < mExtraSprites.Length; i++) {
      mExtraSprites[i].UpdateSortingOrder();
    }
  }
}
