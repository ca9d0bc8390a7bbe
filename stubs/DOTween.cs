// Stand-in for DOTween (DG.Tweening), a small working replacement: each DO... shortcut that the
// scripts call tweens its value over the duration on the engine's frame loop, with eases,
// SetRelative, SetDelay, From, OnStart (when the delay ends), OnComplete, Kill and IsPlaying. A
// finished tween lands exactly on its end value; a tween whose target is destroyed is dropped.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using V4 = System.Numerics.Vector4;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, InQuad, OutQuad, InBack, InOutBack }

    public enum RotateMode { Fast, FastBeyond360 }

    public class Tween
    {
        internal object target;
        internal Func<V4> getter;
        internal Action<V4> setter;
        internal V4 endValue, from, to;
        internal float duration, delay, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal AnimationCurve curve;
        internal bool relative, isFrom, started, active = true;
        internal TweenCallback onStart, onComplete;

        public bool IsPlaying() => active;

        public void Kill()
        {
            active = false;
            DOTween.tweens.Remove(this);
        }

        internal float Eased(float t)
        {
            const float s = 1.70158f, s2 = s * 1.525f;
            if (curve != null)
                return curve.Evaluate(t);
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InQuad: return t * t;
                case Ease.InBack: return t * t * ((s + 1) * t - s);
                case Ease.InOutBack:
                    return t < 0.5f
                        ? 2 * t * 2 * t * ((s2 + 1) * 2 * t - s2) / 2
                        : ((2 * t - 2) * (2 * t - 2) * ((s2 + 1) * (2 * t - 2) + s2) + 2) / 2;
                default: return -t * (t - 2);
            }
        }
    }

    public class Tweener : Tween { }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        internal static Tweener To(object target, Func<V4> getter, Action<V4> setter, V4 endValue, float duration)
        {
            var tween = new Tweener { target = target, getter = getter, setter = setter, endValue = endValue, duration = duration };
            tweens.Add(tween);
            return tween;
        }

        /// <summary>Kills the tweens whose target is that very object.</summary>
        public static int Kill(object target)
        {
            Tween[] killed = tweens.FindAll(t => ReferenceEquals(t.target, target)).ToArray();
            foreach (Tween tween in killed)
                tween.Kill();
            return killed.Length;
        }

        /// <summary>Kills every tween; with complete false no callback runs.</summary>
        public static int KillAll(bool complete = false)
        {
            Tween[] killed = tweens.ToArray();
            foreach (Tween tween in killed)
                tween.Kill();
            return killed.Length;
        }

        internal static void Step(float deltaTime)
        {
            foreach (Tween tween in tweens.ToArray())
            {
                if (!tween.active)
                    continue;
                if (tween.target is UnityEngine.Object o && o == null)
                {
                    tween.Kill();
                    continue;
                }
                tween.elapsed += deltaTime;
                if (!tween.started)
                {
                    if (tween.elapsed < tween.delay)
                        continue;
                    tween.started = true;
                    if (!tween.isFrom)
                    {
                        tween.from = tween.getter();
                        tween.to = tween.relative ? tween.from + tween.endValue : tween.endValue;
                    }
                    if (tween.onStart != null)
                        Engine.Guard(() => tween.onStart());
                    if (!tween.active)
                        continue;
                }
                float t = tween.duration <= 0 ? 1 : Mathf.Clamp01((tween.elapsed - tween.delay) / tween.duration);
                if (t >= 1)
                {
                    tween.setter(tween.to);
                    tween.Kill();
                    if (tween.onComplete != null)
                        Engine.Guard(() => tween.onComplete());
                }
                else
                {
                    tween.setter(tween.from + (tween.to - tween.from) * tween.Eased(t));
                }
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T tween, Ease ease) where T : Tween
        {
            tween.ease = ease;
            tween.curve = null;
            return tween;
        }

        public static T SetEase<T>(this T tween, AnimationCurve curve) where T : Tween
        {
            tween.curve = curve;
            return tween;
        }

        public static T SetRelative<T>(this T tween, bool isRelative = true) where T : Tween
        {
            tween.relative = isRelative;
            return tween;
        }

        public static T SetDelay<T>(this T tween, float delay) where T : Tween
        {
            tween.delay = delay;
            return tween;
        }

        /// <summary>The target jumps to the end value at once and tweens back to the value it had.</summary>
        public static T From<T>(this T tween) where T : Tween
        {
            tween.isFrom = true;
            tween.to = tween.getter();
            tween.from = tween.endValue;
            tween.setter(tween.from);
            return tween;
        }

        public static T OnStart<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.onStart = action;
            return tween;
        }

        public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.onComplete = action;
            return tween;
        }
    }

    public static class ShortcutExtensions
    {
        static V4 V(float x) => new V4(x, 0, 0, 0);
        static V4 V(Vector3 v) => new V4(v.x, v.y, v.z, 0);
        static V4 V(Color c) => new V4(c.r, c.g, c.b, c.a);
        static Vector3 P(V4 v) => new Vector3(v.X, v.Y, v.Z);

        public static Tweener DOMoveX(this Transform t, float endValue, float duration) =>
            DOTween.To(t, () => V(t.position.x), v => t.position = new Vector3(v.X, t.position.y, t.position.z), V(endValue), duration);

        public static Tweener DOMoveY(this Transform t, float endValue, float duration) =>
            DOTween.To(t, () => V(t.position.y), v => t.position = new Vector3(t.position.x, v.X, t.position.z), V(endValue), duration);

        public static Tweener DOMoveZ(this Transform t, float endValue, float duration) =>
            DOTween.To(t, () => V(t.position.z), v => t.position = new Vector3(t.position.x, t.position.y, v.X), V(endValue), duration);

        /// <summary>
        /// The snapping argument is ignored in this stub. DOTween with snapping true rounds the
        /// moved value to whole numbers; here it always moves smoothly.
        /// </summary>
        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration, bool snapping = false) =>
            DOTween.To(t, () => V(t.localPosition.x), v => t.localPosition = new Vector3(v.X, t.localPosition.y, t.localPosition.z), V(endValue), duration);

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) =>
            DOTween.To(t, () => V(t.localScale), v => t.localScale = P(v), V(endValue), duration);

        public static Tweener DOScale(this Transform t, float endValue, float duration) =>
            t.DOScale(new Vector3(endValue, endValue, endValue), duration);

        /// <summary>
        /// The rotate mode is ignored in this stub: Euler angles are always blended directly.
        /// DOTween with FastBeyond360 can turn past a full circle.
        /// </summary>
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            DOTween.To(t, () => V(t.rotation.eulerAngles), v => t.rotation = Quaternion.Euler(v.X, v.Y, v.Z), V(endValue), duration);

        public static Tweener DOAnchorPos(this RectTransform t, Vector2 endValue, float duration) =>
            DOTween.To(t, () => V(t.anchoredPosition), v => t.anchoredPosition = new Vector2(v.X, v.Y), V(endValue), duration);

        public static Tweener DOFade(this CanvasGroup group, float endValue, float duration) =>
            DOTween.To(group, () => V(group.alpha), v => group.alpha = v.X, V(endValue), duration);

        public static Tweener DOColor(this Image image, Color endValue, float duration) =>
            DOTween.To(image, () => V(image.color), v => image.color = new Color(v.X, v.Y, v.Z, v.W), V(endValue), duration);

        public static Tweener DOFade(this TMP_Text text, float endValue, float duration) =>
            DOTween.To(text, () => V(text.color.a), v => text.color = new Color(text.color.r, text.color.g, text.color.b, v.X), V(endValue), duration);

        public static Tweener DOScale(this TMP_Text text, float endValue, float duration) =>
            DOTween.To(text, () => V(text.transform.localScale), v => text.transform.localScale = P(v), V(new Vector3(endValue, endValue, endValue)), duration);
    }
}
