// Stands in for DOTween (DG.Tweening): tweens of floats, vectors and colours along an ease, run each
// frame by a hidden object kept across scene loads.
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { OutQuad, OutBack, InOutQuad, InBack }

    /// <summary>
    /// Only Harmonic exists in this stub; DOTween also has Full.
    /// </summary>
    public enum ShakeRandomnessMode { Harmonic }

    public class Tween
    {
        internal Action begin;
        internal Action<float> step;
        internal float duration;
        float delay, elapsed;
        Ease ease;
        Action complete;
        bool begun;

        public Tween SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        public Tween SetDelay(float delay)
        {
            this.delay = delay;
            return this;
        }

        /// <summary>
        /// Time is never scaled here, so every tween already runs on unscaled time.
        /// </summary>
        public Tween SetUpdate(bool isIndependentUpdate) => this;
        public Tween Play() => this;

        public Tween OnComplete(Action action)
        {
            complete = action;
            return this;
        }

        /// <summary>
        /// Takes the start value once the delay is over; true when the end value is reached.
        /// </summary>
        internal bool Advance(float deltaTime)
        {
            elapsed += deltaTime;
            if (elapsed < delay) return false;
            if (!begun) begin();
            begun = true;
            float t = duration > 0 ? Math.Min(1, (elapsed - delay) / duration) : 1, s = 1.70158f;
            step(ease switch
            {
                Ease.OutBack => (t - 1) * (t - 1) * ((s + 1) * (t - 1) + s) + 1,
                Ease.InBack => t * t * ((s + 1) * t - s),
                Ease.InOutQuad => t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t),
                _ => 1 - (1 - t) * (1 - t),
            });
            if (t < 1) return false;
            complete?.Invoke();
            return true;
        }
    }

    class TweenRunner : MonoBehaviour
    {
        static TweenRunner instance;
        readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween tween)
        {
            if (!instance)
            {
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<TweenRunner>();
            }
            instance.tweens.Add(tween);
        }

        void Update()
        {
            foreach (Tween t in tweens.ToList())
            {
                if (t.Advance(Time.deltaTime)) tweens.Remove(t);
            }
        }
    }

    public static class DOTween
    {
        public static Tween To(Func<float> getter, Action<float> setter, float endValue, float duration) =>
            Make(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t);

        internal static Tween Make<T>(Func<T> getter, Action<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            T start = default;
            var tween = new Tween { duration = duration, begin = () => start = getter(), step = t => setter(lerp(start, endValue, t)) };
            TweenRunner.Add(tween);
            return tween;
        }
    }

    public static class ShortcutExtensions
    {
        // Unclamped, as OutBack and InBack overshoot.
        static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * t;

        static Tween Fade(Func<Color> getter, Action<Color> setter, float endValue, float duration) =>
            DOTween.To(() => getter().a, a => setter(new Color(getter().r, getter().g, getter().b, a)), endValue, duration);

        public static Tween DOAnchorPos(this RectTransform target, Vector2 endValue, float duration) =>
            DOTween.Make<Vector3>(() => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration, Lerp);

        public static Tween DOSizeDelta(this RectTransform target, Vector2 endValue, float duration) =>
            DOTween.Make<Vector3>(() => target.sizeDelta, v => target.sizeDelta = v, endValue, duration, Lerp);

        public static Tween DOScale(this Transform target, Vector3 endValue, float duration) =>
            DOTween.Make(() => target.localScale, v => target.localScale = v, endValue, duration, Lerp);

        public static Tween DOLocalRotate(this Transform target, Vector3 endValue, float duration) =>
            DOTween.Make(() => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration, Lerp);

        public static Tween DOFade(this Image target, float endValue, float duration) =>
            Fade(() => target.color, c => target.color = c, endValue, duration);

        public static Tween DOFade(this TMP_Text target, float endValue, float duration) =>
            Fade(() => target.color, c => target.color = c, endValue, duration);

        public static Tween DOColor(this TMP_Text target, Color endValue, float duration) =>
            DOTween.Make(() => target.color, c => target.color = c, endValue, duration,
                (a, b, t) => new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t));

        /// <summary>
        /// A new random offset in the camera's plane each frame, about where the camera stood,
        /// shrinking towards the end when fadeOut; the camera is put back when done.
        /// </summary>
        public static Tween DOShakePosition(this Camera target, float duration, float strength, int vibrato, float randomness, bool fadeOut, ShakeRandomnessMode randomnessMode)
        {
            // vibrato, randomness and randomnessMode are ignored in this stub, which draws a fresh
            // random offset every frame. In DOTween, vibrato sets how much the camera vibrates and
            // randomness how far the shake direction varies.
            Transform t = target.transform;
            return DOTween.Make(() => t.localPosition, v => t.localPosition = v, default, duration, (home, _, p) =>
            {
                Vector2 shake = UnityEngine.Random.insideUnitCircle * (strength * (fadeOut ? 1 - p : 1));
                return p >= 1 ? home : home + t.right * shake.x + t.up * shake.y;
            });
        }
    }
}
