using System;
using DG.Tweening;
using UnityEngine;

public static class MonoBehaviourExtensions
{
    /// <summary>
    /// Runs action after delayS seconds of game frames (at the earliest on the next tween update).
    /// It is dropped when mb is destroyed before then, as a coroutine on mb would be.
    /// </summary>
    public static void CallActionDelayed(this MonoBehaviour mb, Action action, float delayS = 0f)
    {
        Sequence seq = DOTween.Sequence();
        seq.AppendInterval(delayS);
        seq.AppendCallback(() => {
            if (mb != null)
            {
                action();
            }
        });
    }
}
