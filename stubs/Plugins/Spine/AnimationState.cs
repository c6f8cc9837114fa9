// Stand-in for the Spine runtime (Esoteric Software), namespace Spine: AnimationState, TrackEntry and Animation keep the
// animation state that the code sets and reads. There is no skeleton data here, so every animation lasts 1 s of game time:
// a non-looping entry completes (Complete fires) after 1 s / its time scale and stays current, as in Spine; a looping one
// fires Complete at each loop.
using System.Collections.Generic;

namespace Spine
{
    public delegate void TrackEntryDelegate(TrackEntry trackEntry);

    public class Animation
    {
        /// <summary>Length of every animation in this stand-in (no skeleton data to read it from).</summary>
        internal const float DefaultDuration = 1f;

        public Animation(string name, float duration)
        {
            Name = name;
            Duration = duration;
        }

        public string Name { get; private set; }
        public float Duration { get; set; }

        public override string ToString() { return Name; }
    }

    public class TrackEntry
    {
        internal TrackEntry(int trackIndex, Animation animation, bool loop)
        {
            TrackIndex = trackIndex;
            Animation = animation;
            Loop = loop;
        }

        public int TrackIndex { get; private set; }
        public Animation Animation { get; private set; }
        public bool Loop { get; set; }
        public float TimeScale { get; set; } = 1f;
        /// <summary>Seconds since the entry started.</summary>
        public float TrackTime { get; set; }
        public bool IsComplete { get { return TrackTime >= Animation.Duration; } }

        public event TrackEntryDelegate Start, End, Complete;

        internal void OnStart() { Start?.Invoke(this); }
        internal void OnEnd() { End?.Invoke(this); }
        internal void OnComplete() { Complete?.Invoke(this); }

        public override string ToString() { return Animation == null ? "<none>" : Animation.Name; }
    }

    public class AnimationState
    {
        readonly List<TrackEntry> tracks = new List<TrackEntry>();

        public float TimeScale { get; set; } = 1f;

        public event TrackEntryDelegate Start, End, Complete;

        /// <summary>Sets the current animation of a track, ending the one it replaces.</summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            if (trackIndex < 0) throw new System.ArgumentOutOfRangeException(nameof(trackIndex));
            if (string.IsNullOrEmpty(animationName)) throw new System.ArgumentException("animationName cannot be null.", nameof(animationName));
            while (tracks.Count <= trackIndex) tracks.Add(null);
            TrackEntry old = tracks[trackIndex];
            TrackEntry entry = new TrackEntry(trackIndex, new Animation(animationName, Animation.DefaultDuration), loop);
            tracks[trackIndex] = entry;
            if (old != null)
            {
                old.OnEnd();
                End?.Invoke(old);
            }
            entry.OnStart();
            Start?.Invoke(entry);
            return entry;
        }

        /// <summary>The current entry of a track, or null.</summary>
        public TrackEntry GetCurrent(int trackIndex)
        {
            if (trackIndex < 0 || trackIndex >= tracks.Count) return null;
            return tracks[trackIndex];
        }

        /// <summary>Advances every track by delta seconds (scaled by the state's and the entry's time scale), firing Complete.</summary>
        public void Update(float delta)
        {
            delta *= TimeScale;
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry entry = tracks[i];
                if (entry == null) continue;
                float d = entry.Animation.Duration;
                float before = entry.TrackTime;
                float after = before + delta * entry.TimeScale;
                entry.TrackTime = after;
                if (d <= 0f) continue;
                bool completed = entry.Loop ? (int)(after / d) > (int)(before / d) : before < d && after >= d;
                if (completed)
                {
                    entry.OnComplete();
                    Complete?.Invoke(entry);
                }
            }
        }
    }
}
