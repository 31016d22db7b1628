using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the Spine characters: keeps the animations registered by the subclass with their loop
/// setting and follow-up animation, and plays them on track 0.
/// </summary>
public class SpineCharacterBase : MonoBehaviour
{
    protected SkeletonAnimation mSkeletonAnimation;
    protected string mCurAnimName = string.Empty;

    private Dictionary<string, AnimationInfo> mAnimations = new Dictionary<string, AnimationInfo>();

    protected virtual void Awake()
    {
        mSkeletonAnimation = GetComponent<SkeletonAnimation>();
    }

    /// <summary>
    /// Registers an animation; when it finishes a pass, nextAnimName (if any) is played after it.
    /// </summary>
    protected void AddAnimation(string animName, bool loop, string nextAnimName = null)
    {
        mAnimations[animName] = new AnimationInfo(loop, nextAnimName);
    }

    /// <summary>
    /// Plays a registered animation with its own loop setting. Unless restartIfPlaying is set, asking
    /// for the animation already playing leaves it running.
    /// </summary>
    protected void PlayAnimation(string animName, bool restartIfPlaying)
    {
        if (!restartIfPlaying && mCurAnimName.Equals(animName))
        {
            return;
        }
        mCurAnimName = animName;
        mSkeletonAnimation.state.SetAnimation(0, animName, mAnimations[animName].loop);
    }

    /// <summary>
    /// Starts the current animation again from its first frame.
    /// </summary>
    protected void RestartAnimation()
    {
        mSkeletonAnimation.state.SetAnimation(0, mCurAnimName, mAnimations[mCurAnimName].loop);
    }

    /// <summary>
    /// Subclasses hook this to the skeleton's Complete event; by default a finished animation that
    /// has a follow-up hands over to it, e.g. "dig" goes back to "idle".
    /// </summary>
    protected virtual void AnimationCompleteCB(Spine.AnimationState state, int trackIndex, int loopCount)
    {
        AnimationInfo info;
        if (mAnimations.TryGetValue(mCurAnimName, out info) && info.nextAnimName != null)
        {
            PlayAnimation(info.nextAnimName, false);
        }
    }

    /// <summary>
    /// Lower on screen draws in front, the same rule as DiggerExtraSprite.
    /// </summary>
    protected void UpdateSortingOrder()
    {
        mSkeletonAnimation.GetComponent<Renderer>().sortingOrder = (int)(Helpers.ScreenExtents.height - transform.GetPositionY());
    }

    private struct AnimationInfo
    {
        public bool loop;
        public string nextAnimName;

        public AnimationInfo(bool loop, string nextAnimName)
        {
            this.loop = loop;
            this.nextAnimName = nextAnimName;
        }
    }
}
