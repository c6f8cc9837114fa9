// Stand-in for DOTween (Demigiant): Tween, Tweener and Sequence (DG.Tweening) with DOTween's timing rules:
// delay, loops (Restart/Yoyo/Incremental), ease, OnStart/OnUpdate/OnStepComplete/OnComplete/OnKill, auto-kill on completion,
// and sequences as timelines of nested tweens, intervals and callbacks. They are advanced by DG.Tweening.Core.TweenManager.
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Core.Easing;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal float timeScale = 1f;
        internal object target;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal float delay;
        internal bool autoKill = true;
        internal Ease easeType = Ease.OutQuad;
        internal float easeOvershootOrAmplitude = 1.70158f;
        internal float easePeriod;

        internal TweenCallback onStart, onUpdate, onStepComplete, onComplete, onKill;

        internal bool active = true;
        internal bool isPlaying;
        internal bool isSequenced;
        internal float position;      // time inside the current loop
        internal int completedLoops;
        internal bool isComplete;
        internal bool startupDone;
        internal bool playedOnce;
        internal bool delayComplete;
        internal float elapsedDelay;

        /// <summary>Duration of all loops (one loop when loops are infinite).</summary>
        internal float FullDuration { get { return loops < 0 ? duration : duration * loops; } }

        internal abstract bool Startup();

        /// <summary>Puts the tween's values at the given place (callbacks of nested tweens and sequence callbacks fire here).</summary>
        internal abstract void ApplyTween(float prevPosition, int prevCompletedLoops, float newPosition, int newCompletedLoops, bool complete);

        /// <summary>Back to the start of a loop with values at their start, no callbacks (sequence loops, Rewind, Restart).</summary>
        internal abstract void ResetToStart();

        /// <summary>Advances a root tween by one frame's time.</summary>
        internal void Advance(float dt)
        {
            if (!active || !isPlaying) return;
            if (!delayComplete)
            {
                elapsedDelay += dt;
                if (elapsedDelay < delay) return;
                dt = elapsedDelay - delay;
                elapsedDelay = delay;
                delayComplete = true;
            }
            GotoFull(completedLoops * duration + position + dt);
        }

        /// <summary>Goes to a place on the whole timeline (all loops), firing callbacks as DOTween does.</summary>
        internal void GotoFull(float to)
        {
            if (!active) return;
            if (!startupDone)
            {
                startupDone = true;
                if (!Startup()) { DoKill(); return; }
            }
            if (!playedOnce)
            {
                playedOnce = true;
                onStart?.Invoke();
                if (!active) return;
            }
            int prevLoops = completedLoops;
            float prevPos = position;
            bool wasComplete = isComplete;
            if (to < 0) to = 0;

            bool complete;
            int newLoops;
            float newPos;
            if (duration <= 0f)
            {
                complete = true;
                newLoops = loops < 0 ? 1 : loops;
                newPos = 0f;
            }
            else if (loops >= 0 && to >= duration * loops)
            {
                complete = true;
                newLoops = loops;
                newPos = duration;
            }
            else
            {
                complete = false;
                newLoops = (int)(to / duration);
                newPos = to - newLoops * duration;
                if (newPos >= duration) { newLoops++; newPos = 0f; }
                if (newPos < 0f) newPos = 0f;
            }
            position = newPos;
            completedLoops = newLoops;
            isComplete = complete;

            ApplyTween(prevPos, prevLoops, newPos, newLoops, complete);
            if (!active) return;

            onUpdate?.Invoke();
            if (!active) return;

            int steps = newLoops - prevLoops;
            if (steps > 1000) steps = 1000;
            for (int i = 0; i < steps && onStepComplete != null; i++)
            {
                onStepComplete();
                if (!active) return;
            }
            if (complete && !wasComplete)
            {
                isPlaying = false;
                onComplete?.Invoke();
                if (!active) return;
                if (autoKill && !isSequenced) DoKill();
            }
        }

        /// <summary>Ease value (0..1, with overshoot) of a place inside one loop.</summary>
        internal float EasedAt(float time)
        {
            if (duration <= 0f) return 1f;
            return EaseManager.Evaluate(easeType, time, duration, easeOvershootOrAmplitude, easePeriod);
        }

        internal void Rewind(bool includeDelay)
        {
            if (startupDone) ResetToStart();
            position = 0f;
            completedLoops = 0;
            isComplete = false;
            if (includeDelay) { delayComplete = delay <= 0f; elapsedDelay = 0f; }
        }

        internal void Restart(bool includeDelay)
        {
            Rewind(includeDelay);
            playedOnce = false;
            isPlaying = true;
        }

        internal void DoKill()
        {
            if (!active) return;
            active = false;
            isPlaying = false;
            TweenManager.Remove(this);
            if (this is Sequence s) s.KillNested();
            onKill?.Invoke();
        }

        internal void CompleteNow()
        {
            if (!active || loops < 0) return;
            if (!delayComplete) { delayComplete = true; elapsedDelay = delay; }
            GotoFull(FullDuration);
        }
    }

    public abstract class Tweener : Tween
    {
    }

    public sealed class Sequence : Tween
    {
        internal sealed class Item
        {
            public float start;
            public float fullDuration;
            public Tween tween;          // null for a callback
            public TweenCallback callback;
            public bool done;
        }

        internal readonly List<Item> items = new List<Item>();
        internal float lastTweenInsertTime;

        internal Sequence()
        {
            easeType = Ease.Linear;
        }

        internal void AddItem(Item item)
        {
            int i = items.Count;
            while (i > 0 && items[i - 1].start > item.start) i--;
            items.Insert(i, item);
            float end = item.start + item.fullDuration;
            if (end > duration) duration = end;
        }

        internal void InsertTween(float at, Tween t)
        {
            if (t == null || !t.active || t.isSequenced || t == this) return;
            TweenManager.Remove(t);
            t.isSequenced = true;
            t.isPlaying = true;
            if (t.loops < 0) t.loops = 1;
            at += t.delay;
            t.delay = 0f;
            t.delayComplete = true;
            lastTweenInsertTime = at;
            AddItem(new Item { start = at, fullDuration = t.FullDuration, tween = t });
        }

        internal void InsertCallback(float at, TweenCallback callback)
        {
            AddItem(new Item { start = at, fullDuration = 0f, callback = callback });
        }

        internal override bool Startup()
        {
            return true;
        }

        internal override void ApplyTween(float prevPosition, int prevCompletedLoops, float newPosition, int newCompletedLoops, bool complete)
        {
            int cycles = newCompletedLoops - prevCompletedLoops;
            if (cycles <= 0)
            {
                // Only moves forward: items already marked done are skipped, so a position earlier
                // in the same loop does not take finished nested tweens back, unlike DOTween,
                // which plays them back to that place.
                ForwardTo(newPosition);
                return;
            }
            if (cycles > 1000) cycles = 1000;
            ForwardTo(duration);
            for (int k = 1; k < cycles && active; k++)
            {
                // Each new loop starts the items again from their start whatever loopType is set,
                // so a Yoyo sequence repeats like Restart here, unlike DOTween, which plays a Yoyo
                // loop backwards.
                ResetToStart();
                ForwardTo(duration);
            }
            if (!complete && active)
            {
                ResetToStart();
                ForwardTo(newPosition);
            }
        }

        void ForwardTo(float p)
        {
            for (int i = 0; i < items.Count; i++)
            {
                Item item = items[i];
                if (item.start > p) break;
                if (item.done) continue;
                if (item.tween == null)
                {
                    item.done = true;
                    item.callback?.Invoke();
                }
                else
                {
                    float local = p - item.start;
                    if (local >= item.fullDuration) { local = item.fullDuration; item.done = true; }
                    item.tween.GotoFull(local);
                }
                if (!active) return;
            }
        }

        internal override void ResetToStart()
        {
            for (int i = items.Count - 1; i >= 0; i--)
            {
                Item item = items[i];
                item.done = false;
                if (item.tween != null) item.tween.Rewind(false);
            }
        }

        internal void KillNested()
        {
            foreach (Item item in items)
            {
                if (item.tween == null) continue;
                if (item.tween is Sequence s) s.KillNested();
                item.tween.isSequenced = false;
                item.tween.DoKill();
            }
        }
    }
}
