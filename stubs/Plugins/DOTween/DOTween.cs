// Stand-in for DOTween (Demigiant): the DOTween static entry point (DG.Tweening) — generic tweens, sequences, RestartAll.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public class DOTween
    {
        /// <summary>Global time scale applied to every tween.</summary>
        internal static float timeScale = 1f;
        internal static Ease defaultEaseType = Ease.OutQuad;

        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return ApplyTo(new TweenerCore<float, float, FloatOptions>(getter, setter, endValue, duration, FloatPlugin.Instance));
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return ApplyTo(new TweenerCore<Vector2, Vector2, VectorOptions>(getter, setter, endValue, duration, Vector2Plugin.Instance));
        }

        /// <summary>A "virtual" tween of a float from startValue to endValue, given to the setter each frame.</summary>
        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            float v = startValue;
            TweenerCore<float, float, FloatOptions> t = new TweenerCore<float, float, FloatOptions>(() => v, x => { v = x; setter(x); }, endValue, duration, FloatPlugin.Instance);
            t.startValue = startValue;
            t.hasManualStartValue = true;
            return ApplyTo(t);
        }

        public static Sequence Sequence()
        {
            Sequence s = new Sequence();
            TweenManager.Add(s);
            return s;
        }

        /// <summary>Restarts every live tween from its start (with its delay); returns how many.</summary>
        public static int RestartAll(bool includeDelay = true)
        {
            int n = 0;
            foreach (Tween t in TweenManager.Snapshot())
            {
                if (!t.active || t.isSequenced) continue;
                t.Restart(includeDelay);
                n++;
            }
            return n;
        }

        internal static T ApplyTo<T>(T t) where T : Tween
        {
            t.easeType = defaultEaseType;
            TweenManager.Add(t);
            return t;
        }
    }
}
