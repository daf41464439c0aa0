// Stand-in for DOTween (DG.Tweening): a tween waits for Play, then advances with the frames (scaled
// time, or unscaled after SetUpdate(true)) to its end value and calls OnComplete. Not DOTween.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, OutBounce }

    public class Tween
    {
        internal static readonly List<Tween> running = new List<Tween>();
        readonly UnityEngine.Object target;
        readonly float duration;
        readonly Func<Action<float>> begin;
        Action<float> apply;
        float elapsed, delay;
        bool unscaled;
        /// <summary>
        /// The default ease is Linear here; DOTween's default ease is OutQuad.
        /// </summary>
        Ease ease;
        TweenCallback complete;

        internal Tween(UnityEngine.Object target, float duration, Func<Action<float>> begin)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
        }

        public Tween SetEase(Ease value) { ease = value; return this; }
        public Tween SetDelay(float value) { delay = value; return this; }
        public Tween SetUpdate(bool isIndependentUpdate) { unscaled = isIndependentUpdate; return this; }
        public Tween OnComplete(TweenCallback action) { complete = action; return this; }

        /// <summary>
        /// A new tween does nothing until Play adds it to running, unlike DOTween, whose tweens
        /// play on their own by default.
        /// </summary>
        public Tween Play()
        {
            if (!running.Contains(this))
            {
                running.Add(this);
            }
            return this;
        }

        internal static void StepAll()
        {
            foreach (var tween in running.ToArray())
            {
                tween.Step();
            }
        }

        void Step()
        {
            if ((object)target != null && target == null)
            {
                running.Remove(this);
                return;
            }
            float dt = unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
            if (delay > 0f)
            {
                delay -= dt;
                return;
            }
            if (apply == null)
            {
                apply = begin();
            }
            elapsed += dt;
            float t = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
            apply(ease == Ease.OutBounce ? OutBounce(t) : t);
            if (t >= 1f)
            {
                running.Remove(this);
                complete?.Invoke();
            }
        }

        static float OutBounce(float t)
        {
            if (t < 1f / 2.75f) return 7.5625f * t * t;
            if (t < 2f / 2.75f) return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
            if (t < 2.5f / 2.75f) return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
            return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
        }
    }

    /// <summary>
    /// Empty here; DOTween's Sequence can append, join and insert tweens.
    /// </summary>
    public class Sequence
    {
    }

    public static class DOTween
    {
        public static Tween To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            return new Tween(null, duration, () =>
            {
                float from = getter();
                return t => setter(from + (endValue - from) * t);
            });
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOScale(this Transform target, float endValue, float duration)
        {
            return new Tween(target, duration, () =>
            {
                Vector3 from = target.localScale;
                return t => target.localScale = from + (Vector3.one * endValue - from) * t;
            });
        }

        public static Tween DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return new Tween(target, duration, () =>
            {
                float from = target.color.a;
                return t => target.color = new Color(target.color.r, target.color.g, target.color.b, from + (endValue - from) * t);
            });
        }
    }

    /// <summary>A component holding one tween set on it, played by DOPlay.</summary>
    public class DOTweenAnimation : MonoBehaviour
    {
        public Tween tween;

        public void DOPlay() { tween.Play(); }
    }
}
