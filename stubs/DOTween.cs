// Stands in for DOTween, the tweening library: a small working replacement written from the game's
// calls. Tweens and sequences run on the engine's frames (Host.frameUpdated, by Time.deltaTime);
// every ease is accepted and played linearly.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core {

  public delegate T DOGetter<out T>();

  public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening {

  using DG.Tweening.Core;

  public delegate void TweenCallback();

  public enum Ease {
    Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
    InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo,
    InCirc, OutCirc, InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack,
    InBounce, OutBounce, InOutBounce, Flash, InFlash, OutFlash, InOutFlash
  }

  public enum LoopType {
    Restart, Yoyo
  }

  /// <summary>
  /// Anything that plays on a timeline: its delay, then its loops. Once complete or killed it is inactive.
  /// </summary>
  public abstract class Tween {

    internal float delay;
    internal float duration;
    internal int loops = 1;
    internal LoopType loopType;
    internal Ease ease = Ease.Linear;
    internal TweenCallback onComplete;
    internal Object target;
    internal bool nested;
    internal bool active = true;
    private float mTime;

    // Delay plus every loop; endless loops never end.
    internal float fullDuration {
      get { return loops < 0 ? float.PositiveInfinity : delay + duration * loops; }
    }

    // Moves to a time on this tween's own timeline (the delay included); completes it at the end.
    internal void Goto(float time) {
      if (!active) {
        return;
      }
      if (!ReferenceEquals(target, null) && target == null) {
        active = false;
        return;
      }
      mTime = time;
      if (time < delay) {
        return;
      }
      bool done = time >= fullDuration;
      Render(done ? duration * loops : time - delay, done);
      if (done && active) {
        active = false;
        if (onComplete != null) {
          onComplete();
        }
      }
    }

    internal void Advance(float deltaTime) {
      Goto(mTime + deltaTime);
    }

    // Shows the tween at the given time after its delay.
    internal abstract void Render(float elapsed, bool done);
  }

  /// <summary>
  /// A tween of one value: the start value is read when it starts playing (after its delay).
  /// </summary>
  public abstract class Tweener : Tween {

    private bool mStarted;

    internal override void Render(float elapsed, bool done) {
      if (!mStarted) {
        mStarted = true;
        OnStart();
      }
      int loop = done || duration <= 0f ? loops - 1 : (int)(elapsed / duration);
      float fraction = done || duration <= 0f ? 1f : (elapsed - loop * duration) / duration;
      if (loopType == LoopType.Yoyo && loop % 2 == 1) {
        fraction = 1f - fraction;
      }
      Apply(fraction);
    }

    internal abstract void OnStart();

    internal abstract void Apply(float fraction);
  }

  internal sealed class ValueTweener<T> : Tweener {

    private DOGetter<T> mGetter;
    private DOSetter<T> mSetter;
    private T mStartValue;
    private T mEndValue;
    private System.Func<T, T, float, T> mLerp;

    public ValueTweener(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, System.Func<T, T, float, T> lerp) {
      mGetter = getter;
      mSetter = setter;
      mEndValue = endValue;
      mLerp = lerp;
      this.duration = duration;
    }

    internal override void OnStart() {
      mStartValue = mGetter();
    }

    internal override void Apply(float fraction) {
      mSetter(mLerp(mStartValue, mEndValue, fraction));
    }
  }

  /// <summary>
  /// Shakes a transform's position around where it was: offsets within the strength that fade out,
  /// back to the start at the end. An axis another tween moves meanwhile keeps that tween's value.
  /// </summary>
  internal sealed class ShakeTweener : Tweener {

    private Transform mTransform;
    private Vector3[] mOffsets;
    private Vector3 mLastWritten;
    private Vector3 mLastOffset;

    public ShakeTweener(Transform transform, float duration, Vector3 strength, int vibrato, float randomness) {
      mTransform = transform;
      target = transform;
      this.duration = duration;
      int count = System.Math.Max(vibrato, 1);
      float random = System.Math.Min(System.Math.Abs(randomness) / 180f, 1f);
      mOffsets = new Vector3[count + 1];
      // Swings to alternate sides, mixed with random ones as far as randomness (degrees) goes.
      for (int i = 1; i < count; i++) {
        float fade = 1f - (float)i / count;
        float side = i % 2 == 1 ? 1f : -1f;
        mOffsets[i] = new Vector3(strength.x * fade * (side * (1f - random) + Random.Range(-1f, 1f) * random),
                                  strength.y * fade * (side * (1f - random) + Random.Range(-1f, 1f) * random),
                                  strength.z * fade * (side * (1f - random) + Random.Range(-1f, 1f) * random));
      }
    }

    internal override void OnStart() {
      mLastWritten = mTransform.position;
    }

    internal override void Apply(float fraction) {
      float step = fraction * (mOffsets.Length - 1);
      int i = System.Math.Min((int)step, mOffsets.Length - 2);
      Vector3 offset = DOTween.LerpVector3(mOffsets[i], mOffsets[i + 1], step - i);
      Vector3 p = mTransform.position;
      mLastWritten = new Vector3(Base(p.x, mLastWritten.x, mLastOffset.x) + offset.x,
                                 Base(p.y, mLastWritten.y, mLastOffset.y) + offset.y,
                                 Base(p.z, mLastWritten.z, mLastOffset.z) + offset.z);
      mLastOffset = offset;
      mTransform.position = mLastWritten;
    }

    private static float Base(float current, float written, float offset) {
      return System.Math.Abs(current - written) < 0.0001f ? current - offset : current;
    }
  }

  internal sealed class CallbackTween : Tween {

    private TweenCallback mCallback;
    private bool mFired;

    public CallbackTween(TweenCallback callback) {
      mCallback = callback;
    }

    internal override void Render(float elapsed, bool done) {
      if (!mFired) {
        mFired = true;
        mCallback();
      }
    }
  }

  /// <summary>
  /// A timeline of tweens, callbacks and intervals; the tweens in it do not run on their own.
  /// A sequence plays once.
  /// </summary>
  public sealed class Sequence : Tween {

    private List<Tween> mItems = new List<Tween>();
    private List<float> mPositions = new List<float>();

    public Sequence Append(Tween t) {
      return Insert(duration, t);
    }

    public Sequence AppendInterval(float interval) {
      duration += interval;
      return this;
    }

    public Sequence AppendCallback(TweenCallback callback) {
      return Insert(duration, new CallbackTween(callback));
    }

    public Sequence Insert(float atPosition, Tween t) {
      t.nested = true;
      // Kept in timeline order; items at the same position keep the order they were added in.
      int index = mPositions.Count;
      while (index > 0 && mPositions[index - 1] > atPosition) {
        index--;
      }
      mItems.Insert(index, t);
      mPositions.Insert(index, atPosition);
      duration = System.Math.Max(duration, atPosition + t.fullDuration);
      return this;
    }

    internal override void Render(float elapsed, bool done) {
      for (int i = 0; i < mItems.Count && active; i++) {
        if (elapsed >= mPositions[i]) {
          mItems[i].Goto(elapsed - mPositions[i]);
        }
      }
    }
  }

  public static class DOTween {

    private static List<Tween> sTweens = new List<Tween>();

    public static void Init() {
      Hook();
    }

    public static Sequence Sequence() {
      return Add(new Sequence());
    }

    public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) {
      return Add(new ValueTweener<float>(getter, setter, endValue, duration, (a, b, f) => a + (b - a) * f));
    }

    public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration) {
      return Add(new ValueTweener<Vector3>(getter, setter, endValue, duration, LerpVector3));
    }

    public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration) {
      return Add(new ValueTweener<Color>(getter, setter, endValue, duration, (a, b, f) =>
        new Color(a.r + (b.r - a.r) * f, a.g + (b.g - a.g) * f, a.b + (b.b - a.b) * f, a.a + (b.a - a.a) * f)));
    }

    public static void KillAll() {
      foreach (Tween t in sTweens) {
        t.active = false;
      }
      sTweens.Clear();
    }

    internal static T Add<T>(T t) where T : Tween {
      Hook();
      sTweens.Add(t);
      return t;
    }

    internal static Vector3 LerpVector3(Vector3 a, Vector3 b, float f) {
      return new Vector3(a.x + (b.x - a.x) * f, a.y + (b.y - a.y) * f, a.z + (b.z - a.z) * f);
    }

    // Subscribes once, again if the host dropped its listeners.
    private static void Hook() {
      Host.frameUpdated -= Update;
      Host.frameUpdated += Update;
    }

    // Tweens made during this update start on the next frame.
    private static void Update() {
      float deltaTime = Time.deltaTime;
      foreach (Tween t in sTweens.ToArray()) {
        if (!t.nested) {
          t.Advance(deltaTime);
        }
      }
      sTweens.RemoveAll(t => !t.active || t.nested);
    }
  }

  public static class ShortcutExtensions {

    public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false) {
      return Targeting(DOTween.To(() => target.position.y, y => target.position = WithY(target.position, y, snapping), endValue, duration), target);
    }

    public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) {
      return Targeting(DOTween.To(() => target.localPosition.y, y => target.localPosition = WithY(target.localPosition, y, snapping), endValue, duration), target);
    }

    public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f) {
      return DOTween.Add(new ShakeTweener(target, duration, strength, vibrato, randomness));
    }

    // A tween of a destroyed target is killed.
    private static Tweener Targeting(Tweener t, Transform target) {
      t.target = target;
      return t;
    }

    private static Vector3 WithY(Vector3 p, float y, bool snapping) {
      return new Vector3(p.x, snapping ? (float)System.Math.Round(y) : y, p.z);
    }
  }

  public static class TweenSettingsExtensions {

    // Every ease is played linearly here.
    public static T SetEase<T>(this T t, Ease ease) where T : Tween {
      t.ease = ease;
      return t;
    }

    public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween {
      t.loops = loops == 0 ? 1 : loops;
      t.loopType = loopType;
      return t;
    }

    public static T SetDelay<T>(this T t, float delay) where T : Tween {
      t.delay = delay;
      return t;
    }

    public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween {
      t.onComplete = action;
      return t;
    }
  }

  public static class TweenExtensions {

    // Completing jumps to the end (running what is left of a sequence and OnComplete); endless loops just stop.
    public static void Kill(this Tween t, bool complete = false) {
      if (complete && t.loops >= 0) {
        t.Goto(t.fullDuration);
      }
      t.active = false;
    }
  }
}
