/*
 * Shows a clickable earthworm that appears, idles for up to five seconds and then disappears, or
 * disappears at once when clicked and drops rewards. OnEnable rearms it each time it is enabled,
 * while Start subscribes the complete callback once per object. AnimationCompleteCB moves Appear
 * into Idle and starts the timer, and the end of Disappear removes the tutorial finger and calls
 * Recycle.
 */
using UnityEngine;

using Spine;
using DG.Tweening;

public class Earthworm : SpineCharacterBase {

  private const float SECONDS_TO_WAIT_BEFORE_GOING_BACK_INTO_GROUND = 5f;

  public tk2dUIItem uiItem;
  public tk2dSprite fingerPointerSprite;

  /// <summary>
  /// Seconds spent in Idle, reset when Appear completes.
  /// </summary>
  private float mCurTimeS = 0f;
  private bool mIdleTimerRunning = false;
  private bool mClickable = false;
  private float mFingerStartY = 0f;
  private Tween mFingerTween;
  private bool mDropDiamonds = false;

  private void OnEnable() {
    uiItem.OnClick += HandleClick;
    UpdateSortingOrder();
    PlayAnimation(EarthwormAnimationType.Appear, false);
    mClickable = true;
  }

  private void OnDisable() {
    uiItem.OnClick -= HandleClick;
  }

  private void HandleClick() {
    // Only the first click per visit counts, and OnEnable sets the flag again.
    if (!mClickable) {
      return;
    }
    KillFingerTween();

    SoundEffect.Play("squish_earthworm", 1.0f);
    // Rewards spawn 0.1 s later. Diamonds use the stat capped at 5, so a stat of 8 drops 5. Coins
    // are the layer's raw money times 1.5, rounded and raised to at least 1, so 0.2 gives 0.3,
    // which rounds to 0 and pays 1.
    Singleton<ClickGame>.Instance.CallActionDelayed(() => {
      if (mDropDiamonds) {
        double numDiamonds = Singleton<ClickGame>.Instance.player.ReadStat(PlayerStatType.EarthwormDiamondDropNumDiamonds);
        if (numDiamonds > 5d) {
          numDiamonds = 5d;
        }
        Singleton<ClickGame>.Instance.CreateItemDrops(ItemDropType.DIAMOND, numDiamonds, transform.localPosition);
        Singleton<PlayerDataManager>.Instance.IncrementNumEarthwormsDroppedDiamonds();
      }
      else {
        double money = System.Math.Round(Singleton<ClickGame>.Instance.dirtLayerLogic.moneyRawValueNoObsidianOrFinalLayerInAreaMultipliers * 1.5d);
        if (money < 1d) {
          money = 1d;
        }
        Singleton<ClickGame>.Instance.CreateItemDrops(ItemDropType.COIN, money, transform.localPosition);
      }
      if (Singleton<ClickGame>.Instance.bossManager.allowRubies) {
        // The stat is a percentage, so 25 becomes a 0.25 chance. Rubies are rolled only while the
        // boss manager allows them, on top of the coin or diamond drop.
        if (Helpers.ChanceRoll(Singleton<ClickGame>.Instance.player.ReadStat(PlayerStatType.EarthwormRubyDropPercentChance) / 100d)) {
          double rubyNumDiamonds = Singleton<ClickGame>.Instance.player.ReadStat(PlayerStatType.RubyDropNumDiamonds);
          Singleton<ClickGame>.Instance.CreateItemDrops(ItemDropType.RUBY, rubyNumDiamonds, transform.localPosition);
        }
      }
    }, 0.1f);
    PlayAnimation(EarthwormAnimationType.Disappear, false);
    // Stopping the timer keeps Update from starting Disappear a second time.
    mIdleTimerRunning = false;
    mClickable = false;
    Singleton<PlayerDataManager>.Instance.ModifyStat(GameStatType.EARTHWORMS_CLICKED, 1d);
  }

  protected override void Awake() {
    base.Awake();
    AddAnimation(EarthwormAnimationType.Appear, false);
    AddAnimation(EarthwormAnimationType.Idle, true);
    AddAnimation(EarthwormAnimationType.Disappear, false);
  }

  private void Start()  {
    mSkeletonAnimation.state.Complete += AnimationCompleteCB;
  }

  protected override void AnimationCompleteCB(Spine.AnimationState state, int trackIndex, int loopCount) {
    switch (mCurAnimName) {
      case EarthwormAnimationType.Appear:
        mIdleTimerRunning = true;
        mCurTimeS = 0f;
        PlayAnimation(EarthwormAnimationType.Idle, false);
        break;
      case EarthwormAnimationType.Disappear:
        KillFingerTween();
        this.Recycle<Earthworm>();
        break;
    }
  }

  private void Update() {
    if (!mIdleTimerRunning) {
      return;
    }
    mCurTimeS += Time.deltaTime;
    if (mCurTimeS >= SECONDS_TO_WAIT_BEFORE_GOING_BACK_INTO_GROUND) {
      PlayAnimation(EarthwormAnimationType.Disappear, false);
      mIdleTimerRunning = false;
    }
  }

  public void ShowTutorial(bool showTutorial) {
    if (showTutorial) {
      fingerPointerSprite.gameObject.SetActive(true);
      mFingerStartY = fingerPointerSprite.transform.localPosition.y;
      // The finger bobs 12 units down and back at 0.4 s per leg for 24 legs after a 0.3 s delay,
      // 9.9 s in all. Its start Y is kept so KillFingerTween can restore it.
      mFingerTween = fingerPointerSprite.transform.DOLocalMoveY(mFingerStartY - 12f, 0.4f).SetLoops(24, LoopType.Yoyo).SetDelay(0.3f);
    }
    else {
      fingerPointerSprite.gameObject.SetActive(false);
    }
  }

  public void SetDropDiamonds(bool dropDiamonds) {
    mDropDiamonds = dropDiamonds;
  }

  private void KillFingerTween() {
    if (mFingerTween != null) {
      // Kill(false) leaves the finger where it stopped, so its position and visibility are reset
      // by hand.
      mFingerTween.Kill(false);
      mFingerTween = null;
      fingerPointerSprite.transform.SetLocalPositionY(mFingerStartY);
      fingerPointerSprite.gameObject.SetActive(false);
    }
  }
}
