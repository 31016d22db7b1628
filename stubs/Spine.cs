// Stands in for the Spine runtime and its engine component (skeletal animation): a small working
// replacement written from the game's calls. There is no art, so every animation lasts 1 second.
// Declares nothing named like a DOTween or engine type (the game imports all three namespaces).
using UnityEngine;

namespace Spine {

  public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

  /// <summary>
  /// Plays one animation at a time; Complete fires each time it finishes a pass.
  /// </summary>
  public class AnimationState {

    public const float ANIMATION_DURATION_S = 1f;

    public event CompleteDelegate Complete;

    public string currentAnimationName;
    public bool loop;
    private int mTrackIndex;
    private float mTime;
    private int mLoopCount;
    private bool mPlaying;

    public void SetAnimation(int trackIndex, string animationName, bool loop) {
      mTrackIndex = trackIndex;
      currentAnimationName = animationName;
      this.loop = loop;
      mTime = 0f;
      mLoopCount = 0;
      mPlaying = true;
    }

    // A looping animation completes every pass; any other completes once, then holds its last frame.
    public void Update(float deltaTime) {
      if (!mPlaying) {
        return;
      }
      mTime += deltaTime;
      while (mPlaying && mTime >= ANIMATION_DURATION_S * (mLoopCount + 1)) {
        mLoopCount++;
        mPlaying = loop;
        // A handler may start another animation, which starts again from 0.
        if (Complete != null) {
          Complete(this, mTrackIndex, mLoopCount);
        }
      }
    }
  }

  public class Skeleton {

    public string skinName { get; private set; }

    public void SetSkin(string skinName) {
      this.skinName = skinName;
    }
  }
}

/// <summary>
/// The engine component that shows a skeleton and advances its animation state every frame.
/// </summary>
public class SkeletonAnimation : MonoBehaviour {

  public bool loop;
  public Spine.AnimationState state = new Spine.AnimationState();
  public Spine.Skeleton skeleton = new Spine.Skeleton();

  // Setting it plays that animation on track 0 with `loop`.
  public string AnimationName {
    get { return state.currentAnimationName; }
    set { state.SetAnimation(0, value, loop); }
  }

  private void Update() {
    Update(Time.deltaTime);
  }

  public void Update(float deltaTime) {
    state.Update(deltaTime);
  }
}
