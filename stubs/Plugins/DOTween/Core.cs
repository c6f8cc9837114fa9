// Stand-in for DOTween (Demigiant): DG.Tweening.Core — getter/setter delegates, TweenerCore (a tweener of one value type
// through a value plug-in), and the manager whose hidden driver object advances every live tween each player frame.
using System.Collections.Generic;
using DG.Tweening.Plugins.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct, IPlugOptions
    {
        public T2 startValue, endValue, changeValue;
        public TPlugOptions plugOptions;
        public DOGetter<T1> getter;
        public DOSetter<T1> setter;
        internal ABSTweenPlugin<T1, T2, TPlugOptions> tweenPlugin;
        internal bool hasManualStartValue;

        internal TweenerCore(DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration, ABSTweenPlugin<T1, T2, TPlugOptions> plugin)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration < 0f ? 0f : duration;
            tweenPlugin = plugin;
        }

        internal override bool Startup()
        {
            if (!hasManualStartValue) startValue = tweenPlugin.ConvertToStartValue(this, getter());
            tweenPlugin.SetChangeValue(this);
            return true;
        }

        internal override void ApplyTween(float prevPosition, int prevCompletedLoops, float newPosition, int newCompletedLoops, bool complete)
        {
            int loopIndex = complete ? (loops < 0 ? 0 : loops - 1) : newCompletedLoops;
            if (loopIndex < 0) loopIndex = 0;
            float t = newPosition;
            if (loopType == LoopType.Yoyo && loopIndex % 2 == 1) t = duration - t;
            int increments = loopType == LoopType.Incremental ? loopIndex : 0;
            tweenPlugin.EvaluateAndApply(this, EasedAt(t), increments);
        }

        internal override void ResetToStart()
        {
            tweenPlugin.EvaluateAndApply(this, 0f, 0);
        }
    }

    /// <summary>Keeps the live root tweens and advances them once a frame through its driver object.</summary>
    internal static class TweenManager
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent driver;

        static TweenManager()
        {
            EngineLoop.Resetting += Clear; // the engine stand-in's reset drops every object: drop the tweens too
        }

        /// <summary>Forgets every tween (no callbacks) and the driver object.</summary>
        internal static void Clear()
        {
            foreach (Tween t in tweens)
            {
                t.active = false;
                t.isPlaying = false;
            }
            tweens.Clear();
            driver = null;
        }

        internal static void Add(Tween t)
        {
            t.isPlaying = true; // DOTween's default: autoplay
            t.delayComplete = t.delay <= 0f;
            tweens.Add(t);
            EnsureDriver();
        }

        internal static void Remove(Tween t)
        {
            tweens.Remove(t);
        }

        internal static List<Tween> Snapshot()
        {
            return new List<Tween>(tweens);
        }

        static void EnsureDriver()
        {
            if (driver != null) return;
            GameObject go = new GameObject("[DOTween]");
            Object.DontDestroyOnLoad(go);
            driver = go.AddComponent<DOTweenComponent>();
        }

        internal static void Update(float deltaTime)
        {
            foreach (Tween t in Snapshot())
            {
                if (!t.active || t.isSequenced) continue;
                if (t.target is Object uo && uo == null)
                {
                    t.DoKill(); // the target was destroyed: DOTween's safe mode kills the tween
                    continue;
                }
                if (!t.isPlaying) continue;
                t.Advance(deltaTime * t.timeScale * DOTween.timeScale);
            }
        }
    }

    /// <summary>The hidden object ("[DOTween]", kept across scenes) that advances the tweens each frame.</summary>
    public class DOTweenComponent : MonoBehaviour
    {
        void Update()
        {
            // Every tween here advances in Update by scaled Time.deltaTime. DOTween can also run
            // tweens on late, fixed or manual updates, or ignore Unity's timeScale; this driver
            // has no such path.
            TweenManager.Update(Time.deltaTime);
        }
    }
}
