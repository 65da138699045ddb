// Stand-in for DOTween (DG.Tweening): colour and fill tweens that move their value to the end over
// their duration in scaled time, frame by frame, then call OnComplete.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tweener
    {
        internal UnityEngine.Object target;
        internal float duration, elapsed;
        internal Action<float> apply;
        internal TweenCallback onComplete;

        public Tweener OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }
    }

    public static class DOTween
    {
        static readonly List<Tweener> tweens = new List<Tweener>();

        internal static Tweener Add(UnityEngine.Object target, float duration, Action<float> apply)
        {
            var t = new Tweener { target = target, duration = duration, apply = apply };
            tweens.Add(t);
            return t;
        }

        internal static void Clear() => tweens.Clear();

        /// <summary>A tween whose target is destroyed is dropped.</summary>
        internal static void Update(float deltaTime)
        {
            foreach (Tweener t in tweens.ToList())
            {
                if (t.target == null)
                {
                    tweens.Remove(t);
                    continue;
                }
                t.elapsed += deltaTime;
                // Progress here is linear in time, unlike DOTween, whose default ease is OutQuad;
                // a duration of 0 or less finishes on the first update.
                float k = t.duration <= 0 ? 1 : Math.Min(1, t.elapsed / t.duration);
                t.apply(k);
                if (k < 1) continue;
                tweens.Remove(t);
                t.onComplete?.Invoke();
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            Color from = target.color;
            return DOTween.Add(target, duration, k => target.color = Color.Lerp(from, endValue, k));
        }

        public static Tweener DOColor(this Text target, Color endValue, float duration)
        {
            Color from = target.color;
            return DOTween.Add(target, duration, k => target.color = Color.Lerp(from, endValue, k));
        }

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            Color from = target.color;
            return DOTween.Add(target, duration, k => target.color = Color.Lerp(from, endValue, k));
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            float from = target.fillAmount;
            return DOTween.Add(target, duration, k => target.fillAmount = from + (endValue - from) * k);
        }
    }
}
