/*
 * Drives the player's hero. Awake registers the dig, idle and sleep animations and gathers child
 * DiggerExtraSprite components. Start hooks the complete callback, applies the skin and plays
 * idle. The skin follows two purchase flags and is refreshed whenever either pack purchase event
 * fires while the hero is enabled.
 */
using UnityEngine;
using System;

using Spine;

public class Hero : SpineCharacterBase {

  private DiggerExtraSprite[] mExtraSprites;

  private void OnEnable() {
    PlayerDataManager.OnStarterPackPurchased += HandleStarterPackPurchased;
    PlayerDataManager.OnRubyPackPurchased += HandleRubyPackPurchased;
  }

  private void OnDisable() {
    PlayerDataManager.OnStarterPackPurchased -= HandleStarterPackPurchased;
    PlayerDataManager.OnRubyPackPurchased -= HandleRubyPackPurchased;
  }

  private void HandleStarterPackPurchased() {
    SetCorrectSkin();
  }

  private void HandleRubyPackPurchased() {
    SetCorrectSkin();
  }

  private void SetCorrectSkin() {
    bool goldPackPurchased = Singleton<PlayerDataManager>.Instance.starterPackPurchased;
    bool rubyPackPurchased = Singleton<PlayerDataManager>.Instance.rubyPackPurchased;
    // Owning both packs gives GoldRuby and owning one gives its own skin. With neither, the skin
    // is left as it is.
    if (goldPackPurchased && rubyPackPurchased) {
      mSkeletonAnimation.skeleton.SetSkin("GoldRuby");
    }
    else if (goldPackPurchased) {
      mSkeletonAnimation.skeleton.SetSkin("Gold");
    }
    else if (rubyPackPurchased) {
      mSkeletonAnimation.skeleton.SetSkin("Ruby");
    }
  }

  protected override void Awake()
  {
    base.Awake();
    // Dig is the only registration here that names a second animation, Idle, as its third
    // argument.
    AddAnimation(HeroAnimationType.Dig, false, HeroAnimationType.Idle);
    AddAnimation(HeroAnimationType.Idle, true);
    AddAnimation(HeroAnimationType.Sleep, true);
    mExtraSprites = gameObject.GetComponentsInChildren<DiggerExtraSprite>();
  }

  private void Start()
  {
    mSkeletonAnimation.state.Complete += AnimationCompleteCB;
    SetCorrectSkin();
    UpdateSortingOrder();
    PlayAnimation(HeroAnimationType.Idle, true);
  }

  public void PlayDigAnimation() {
    // A dig during a dig restarts the animation instead of calling PlayAnimation again, so rapid
    // taps replay it from the start.
    if (mCurAnimName.Equals(HeroAnimationType.Dig)) {
      RestartAnimation();
    }
    else {
      PlayAnimation(HeroAnimationType.Dig, true);
    }
  }

  public void PlaySleepAnimation() {
    PlayAnimation(HeroAnimationType.Sleep, false);
  }

  public void UpdateExtraSpritesSortingOrder() {
    for (int i = 0; i < mExtraSprites.Length; i++) {
      mExtraSprites[i].UpdateSortingOrder();
    }
  }
}
