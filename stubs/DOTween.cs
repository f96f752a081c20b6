// Stand-in for DOTween: a tween moves its value evenly over the duration, on scaled time unless
// SetUpdate(true) asks for unscaled time, and runs its OnComplete at the end. Eases are taken but
// not modelled.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease
    {
        OutBack,
        InOutBack
    }

    public class Tween
    {
        internal static readonly List<Tween> running = new List<Tween>();
        Component target;
        Action<float> move;
        float duration;
        float elapsed;
        bool unscaled;
        Action complete;

        // move takes the share of the duration that has passed, from 0 to 1.
        internal static Tween Start(Component target, float duration, Action<float> move)
        {
            Tween tween = new Tween { target = target, duration = duration, move = move };
            running.Add(tween);
            return tween;
        }

        internal static void Step()
        {
            foreach (Tween tween in running.ToArray())
            {
                if (!tween.target)
                {
                    running.Remove(tween);
                    continue;
                }
                tween.elapsed += tween.unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
                float done = tween.duration <= 0 ? 1 : Math.Min(1, tween.elapsed / tween.duration);
                tween.move(done);
                if (done >= 1)
                {
                    running.Remove(tween);
                    tween.complete?.Invoke();
                }
            }
        }

        public Tween OnComplete(Action action)
        {
            complete = action;
            return this;
        }

        public Tween SetEase(Ease ease)
        {
            return this;
        }

        public Tween SetUpdate(bool isIndependentUpdate)
        {
            unscaled = isIndependentUpdate;
            return this;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOMoveX(this Transform target, float endValue, float duration)
        {
            float from = target.position.x;
            return Tween.Start(target, duration, done => target.position.x = from + (endValue - from) * done);
        }

        public static Tween DOMoveY(this Transform target, float endValue, float duration)
        {
            float from = target.position.y;
            return Tween.Start(target, duration, done => target.position.y = from + (endValue - from) * done);
        }

        // There are no parents, so the local position is the position.
        public static Tween DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return target.DOMoveY(endValue, duration);
        }

        public static Tween DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            float from = target.color.a;
            return Tween.Start(target, duration, done => target.color.a = from + (endValue - from) * done);
        }
    }
}
