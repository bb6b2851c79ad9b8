// Stand-in for DOTween: linear tweens that run on the host's steps.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tween
    {
        internal static readonly List<Tween> running = new List<Tween>();
        internal float from, to, duration, elapsed;
        internal Action<float> set;
        internal TweenCallback onComplete;

        internal static Tweener To(float from, float to, float duration, Action<float> set)
        {
            Tweener t = new Tweener { from = from, to = to, duration = duration, set = set };
            running.Add(t);
            return t;
        }

        // OnComplete is called once at the end, and may start new tweens.
        internal static void UpdateAll(float deltaTime)
        {
            foreach (Tween t in running.ToArray())
            {
                if (!running.Contains(t)) continue;
                t.elapsed += deltaTime;
                // Progress is linear in this stub, while DOTween's tweens default to the OutQuad
                // ease, so values partway through a tween differ.
                float k = t.duration > 0 ? Math.Min(t.elapsed / t.duration, 1) : 1;
                t.set?.Invoke(t.from + (t.to - t.from) * k);
                if (k < 1) continue;
                running.Remove(t);
                t.onComplete?.Invoke();
            }
        }
    }

    public class Tweener : Tween { }

    public static class ShortcutExtensions
    {
        public static Tweener DOValue(this Slider target, float endValue, float duration) => Tween.To(target.value, endValue, duration, v => target.value = v);
        public static Tweener DOFade(this Image target, float endValue, float duration) => Tween.To(target.color.a, endValue, duration, v => target.color.a = v);
        public static Tweener DOFillAmount(this Image target, float endValue, float duration) => Tween.To(target.fillAmount, endValue, duration, v => target.fillAmount = v);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.localScale;
            return Tween.To(0, 1, duration, k => target.localScale = start + (endValue - start) * k);
        }

        public static Tweener From(this Tweener t, float fromValue)
        {
            t.from = fromValue;
            t.set(fromValue);
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static void Kill(this Tween t)
        {
            if (t != null) Tween.running.Remove(t);
        }
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback) => Tween.To(0, 0, delay, null).OnComplete(callback);
    }
}
