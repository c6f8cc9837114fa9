// Stand-in for DOTween (Demigiant): the extension methods the game's scripts call (DG.Tweening) — tween settings
// (SetEase, SetLoops, OnStart/OnUpdate/OnComplete), sequence building (Append, Join, Insert, AppendInterval,
// AppendCallback), control (Play, Kill) and the shortcuts on Transform, Camera, Image and RectTransform.
using DG.Tweening.Core;
using DG.Tweening.Core.Easing;
using DG.Tweening.Plugins.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t == null || !t.active) return t;
            t.easeType = ease;
            if (EaseManager.IsFlashEase(ease)) t.easeOvershootOrAmplitude = (int)t.easeOvershootOrAmplitude;
            t.easePeriod = 0f;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween
        {
            if (t == null || !t.active) return t;
            t.easeType = ease;
            if (EaseManager.IsFlashEase(ease)) overshoot = (int)overshoot;
            t.easeOvershootOrAmplitude = overshoot;
            t.easePeriod = 0f;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease, float amplitude, float period) where T : Tween
        {
            if (t == null || !t.active) return t;
            t.easeType = ease;
            if (EaseManager.IsFlashEase(ease)) amplitude = (int)amplitude;
            t.easeOvershootOrAmplitude = amplitude;
            t.easePeriod = period;
            return t;
        }

        /// <summary>Loops (-1 for infinite); ignored once the tween has started or is inside a sequence.</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            if (t == null || !t.active || t.isSequenced || t.startupDone) return t;
            if (loops < -1) loops = -1;
            else if (loops == 0) loops = 1;
            // Only loops is stored here; DOTween's SetLoops on a plain tween also recomputes its
            // full duration, as duration times loops or infinity for -1.
            t.loops = loops;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t == null || !t.active || t.isSequenced || t.startupDone) return t;
            t.SetLoops(loops);
            t.loopType = loopType;
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t == null || !t.active) return t;
            t.onStart = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t == null || !t.active) return t;
            t.onUpdate = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t == null || !t.active) return t;
            t.onComplete = action;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            if (s == null || !s.active || s.startupDone) return s;
            s.InsertTween(s.duration, t);
            return s;
        }

        /// <summary>Inserts the tween at the place where the last appended/inserted tween starts.</summary>
        public static Sequence Join(this Sequence s, Tween t)
        {
            if (s == null || !s.active || s.startupDone) return s;
            s.InsertTween(s.lastTweenInsertTime, t);
            return s;
        }

        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            if (s == null || !s.active || s.startupDone) return s;
            s.InsertTween(atPosition, t);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            if (s == null || !s.active || s.startupDone) return s;
            if (interval > 0f) s.duration += interval;
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            if (s == null || !s.active || s.startupDone || callback == null) return s;
            s.InsertCallback(s.duration, callback);
            return s;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>Kills the tween (first sending it to its end when complete is true); nested tweens are not killed alone.</summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || !t.active || t.isSequenced) return;
            if (complete) t.CompleteNow();
            t.DoKill();
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (t == null || !t.active || t.isSequenced) return t;
            // Sets isPlaying with no other check; DOTween's Play does nothing for a tween already
            // completed forward, and fires the OnPlay callback when a tween that has played before
            // is resumed.
            t.isPlaying = true;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        static T Target<T>(T t, object target) where T : Tween
        {
            t.target = target;
            return t;
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            var t = DOTween.ApplyTo(new TweenerCore<Vector3, Vector3, VectorOptions>(() => target.position, x => target.position = x, endValue, duration, Vector3Plugin.Instance));
            t.plugOptions.snapping = snapping;
            return Target(t, target);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            var t = DOTween.ApplyTo(new TweenerCore<Vector3, Vector3, VectorOptions>(() => target.localPosition, x => target.localPosition = x, endValue, duration, Vector3Plugin.Instance));
            t.plugOptions.snapping = snapping;
            return Target(t, target);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
        {
            var t = DOTween.ApplyTo(new TweenerCore<Vector3, Vector3, VectorOptions>(() => target.localScale, x => target.localScale = x, endValue, duration, Vector3Plugin.Instance));
            return Target(t, target);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        /// <summary>Shakes the position around where it is, through vibrato*duration random points of fading strength, back to the start.</summary>
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            int count = (int)(vibrato * duration);
            if (count < 2) count = 2;
            Vector3[] offsets = new Vector3[count];
            float[] durations = new float[count];
            float angle = Random.Range(0f, 360f);
            for (int i = 0; i < count; i++)
            {
                // Every step gets an equal share of the duration here; DOTween's shake gives step
                // i a share in proportion to i + 1, scaled so all shares add up to the duration.
                durations[i] = duration / count;
                if (i == count - 1) { offsets[i] = Vector3.zero; break; }
                if (i > 0) angle = angle - 180f + Random.Range(-randomness, randomness);
                float pitch = Random.Range(-randomness, randomness) * 0.5f;
                float f = fadeOut ? (float)(count - i) / count : 1f;
                float ra = angle * Mathf.Deg2Rad, rp = pitch * Mathf.Deg2Rad;
                offsets[i] = new Vector3(Mathf.Cos(ra) * Mathf.Cos(rp) * strength.x * f, Mathf.Sin(ra) * Mathf.Cos(rp) * strength.y * f, Mathf.Sin(rp) * strength.z * f);
            }
            var t = DOTween.ApplyTo(new TweenerCore<Vector3, Vector3[], Vector3ArrayOptions>(() => target.localPosition, x => target.localPosition = x, offsets, duration, Vector3ArrayPlugin.Instance));
            t.plugOptions.durations = durations;
            t.plugOptions.snapping = snapping;
            t.easeType = Ease.Linear;
            return Target(t, target);
        }

        /// <summary>Moves along the waypoints (starting from the current position) at constant speed.</summary>
        public static TweenerCore<Vector3, Path, PathOptions> DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            // gizmoColor is never used here; DOTween keeps it to draw the path in the editor's
            // Scene view.
            var t = DOTween.ApplyTo(new TweenerCore<Vector3, Path, PathOptions>(() => target.position, x => target.position = x, new Path(pathType, path, resolution), duration, PathPlugin.Instance));
            t.plugOptions.mode = pathMode;
            return Target(t, target);
        }

        public static TweenerCore<float, float, FloatOptions> DOOrthoSize(this Camera target, float endValue, float duration)
        {
            var t = DOTween.ApplyTo(new TweenerCore<float, float, FloatOptions>(() => target.orthographicSize, x => target.orthographicSize = x, endValue, duration, FloatPlugin.Instance));
            return Target(t, target);
        }
    }

    /// <summary>DOTween's UI module shortcuts.</summary>
    public static class DOTweenModuleUI
    {
        public static TweenerCore<Color, Color, ColorOptions> DOFade(this Image target, float endValue, float duration)
        {
            var t = DOTween.ApplyTo(new TweenerCore<Color, Color, ColorOptions>(() => target.color, x => target.color = x, new Color(0f, 0f, 0f, endValue), duration, ColorPlugin.Instance));
            t.plugOptions.alphaOnly = true;
            t.target = target;
            return t;
        }

        public static TweenerCore<float, float, FloatOptions> DOFillAmount(this Image target, float endValue, float duration)
        {
            if (endValue > 1f) endValue = 1f;
            else if (endValue < 0f) endValue = 0f;
            var t = DOTween.ApplyTo(new TweenerCore<float, float, FloatOptions>(() => target.fillAmount, x => target.fillAmount = x, endValue, duration, FloatPlugin.Instance));
            t.target = target;
            return t;
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            var t = DOTween.ApplyTo(new TweenerCore<Vector2, Vector2, VectorOptions>(() => target.anchoredPosition, x => target.anchoredPosition = x, endValue, duration, Vector2Plugin.Instance));
            t.plugOptions.snapping = snapping;
            t.target = target;
            return t;
        }
    }
}
