// Stand-in for Unity's UnityEngine.Timeline: TimelineAsset with tracks, TrackAsset (clips, markers, CreateTrackMixer),
// TimelineClip, the track attributes, markers and signals (SignalAsset, SignalEmitter, SignalReceiver with its reactions).
// The PlayableDirector stand-in plays these: clips' behaviours get OnBehaviourPlay/Pause/ProcessFrame as the time
// crosses them, and signal emitters notify the receivers.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.Playables;

namespace UnityEngine.Timeline
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class TrackClipTypeAttribute : Attribute
    {
        public readonly Type inspectedType;
        public readonly bool allowAutoCreate;
        public TrackClipTypeAttribute(Type clipClass) { inspectedType = clipClass; allowAutoCreate = true; }
        public TrackClipTypeAttribute(Type clipClass, bool allowAutoCreate) { inspectedType = clipClass; this.allowAutoCreate = allowAutoCreate; }
    }

    public enum TrackBindingFlags { None = 0, AllowCreatePrefab = 1, All = 1 }

    [AttributeUsage(AttributeTargets.Class)]
    public class TrackBindingTypeAttribute : Attribute
    {
        public readonly Type type;
        public readonly TrackBindingFlags flags;
        public TrackBindingTypeAttribute(Type type) { this.type = type; flags = TrackBindingFlags.All; }
        public TrackBindingTypeAttribute(Type type, TrackBindingFlags flags) { this.type = type; this.flags = flags; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class TrackColorAttribute : Attribute
    {
        public TrackColorAttribute(float r, float g, float b) { color = new Color(r, g, b); }
        public Color color { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class HideInMenuAttribute : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class CustomStyleAttribute : Attribute
    {
        public readonly string ussStyle;
        public CustomStyleAttribute(string ussStyle) { this.ussStyle = ussStyle; }
    }

    [Flags]
    public enum ClipCaps { None = 0, Looping = 1, Extrapolation = 2, ClipIn = 4, SpeedMultiplier = 8, Blending = 16, AutoScale = 40, All = -1 }
    public interface ITimelineClipAsset { ClipCaps clipCaps { get; } }

    public interface IMarker
    {
        double time { get; set; }
        TrackAsset parent { get; }
        void Initialize(TrackAsset parent);
    }

    [Serializable]
    public abstract class Marker : ScriptableObject, IMarker
    {
        [SerializeField] private double m_Time;
        public TrackAsset parent { get; private set; }
        public double time { get { return m_Time; } set { m_Time = Math.Max(0, value); } }
        void IMarker.Initialize(TrackAsset parentTrack) { if (parent == null) { parent = parentTrack; OnInitialize(parentTrack); } }
        public virtual void OnInitialize(TrackAsset aPent) { }
    }

    /// <summary>A clip on a track: its playable asset, time range and name.</summary>
    [Serializable]
    public class TimelineClip
    {
        public enum ClipExtrapolation { None, Hold, Loop, PingPong, Continue }
        public enum BlendCurveMode { Auto, Manual }

        internal TimelineClip(TrackAsset parent) { parentTrack = parent; }

        public Object asset { get; set; }
        public Object underlyingAsset { get { return asset; } set { asset = value; } }
        public string displayName { get; set; } = "";
        public double start { get; set; }
        public double duration { get; set; } = 5.0;
        public double end { get { return start + duration; } }
        public double clipIn { get; set; }
        public double timeScale { get; set; } = 1.0;
        public double easeInDuration { get; set; }
        public double easeOutDuration { get; set; }
        public double blendInDuration { get; set; }
        public double blendOutDuration { get; set; }
        public TrackAsset parentTrack { get; internal set; }
        public ClipCaps clipCaps { get { var c = asset as ITimelineClipAsset; return c != null ? c.clipCaps : ClipCaps.None; } }
        public ClipExtrapolation preExtrapolationMode { get; set; }
        public ClipExtrapolation postExtrapolationMode { get; set; }
        /// <summary>
        /// Gives a plain linear mapping that ignores the extrapolation modes, whereas Unity's first
        /// folds times outside the clip by those modes. Example: start 2, timeScale 2 and clipIn 1
        /// map time 3 to (3 - 2) * 2 + 1 = 3.
        /// </summary>
        public double ToLocalTime(double time) { return (time - start) * timeScale + clipIn; }
        /// <summary>
        /// Always false in this stub. Unity's returns true when the time falls in the clip's pre-
        /// or post-extrapolation region.
        /// </summary>
        public bool IsExtrapolatedTime(double sequenceTime) { return false; }
        public override string ToString() { return displayName; }
    }

    /// <summary>A track of clips and markers. CreateTrackMixer makes the mixer node the clips' playables are fed into.</summary>
    [Serializable]
    public abstract class TrackAsset : PlayableAsset
    {
        internal readonly List<TimelineClip> m_Clips = new List<TimelineClip>();
        internal readonly List<IMarker> m_Markers = new List<IMarker>();
        internal readonly List<TrackAsset> m_Children = new List<TrackAsset>();
        private PlayableAsset m_Parent;

        public bool muted { get; set; }
        public bool mutedInHierarchy { get { return muted || (m_Parent as TrackAsset != null && ((TrackAsset)m_Parent).mutedInHierarchy); } }
        public bool locked { get; set; }
        public bool isEmpty { get { return m_Clips.Count == 0 && m_Markers.Count == 0 && m_Children.Count == 0; } }
        public bool hasClips { get { return m_Clips.Count > 0; } }
        /// <summary>
        /// Always false in this stub, unlike Unity, which reports whether the track has animated
        /// parameter curves.
        /// </summary>
        public bool hasCurves { get { return false; } }
        public bool isSubTrack { get { return m_Parent is TrackAsset; } }
        public PlayableAsset parent { get { return m_Parent; } internal set { m_Parent = value; } }
        public TimelineAsset timelineAsset
        {
            get
            {
                PlayableAsset p = m_Parent;
                while (p is TrackAsset) p = ((TrackAsset)p).m_Parent;
                return p as TimelineAsset;
            }
        }
        public double start { get { double s = double.MaxValue; foreach (var c in m_Clips) s = Math.Min(s, c.start); return m_Clips.Count > 0 ? s : 0; } }
        public double end
        {
            get
            {
                double e = 0;
                foreach (var c in m_Clips) e = Math.Max(e, c.end);
                foreach (var m in m_Markers) e = Math.Max(e, m.time);
                return e;
            }
        }
        public override double duration { get { return end - start; } }
        public override IEnumerable<PlayableBinding> outputs { get { yield return new PlayableBinding { streamName = name, sourceObject = this }; } }
        public int markerCount { get { return m_Markers.Count; } }

        public IEnumerable<TimelineClip> GetClips() { return m_Clips.ToArray(); }
        public IEnumerable<TrackAsset> GetChildTracks() { return m_Children.ToArray(); }
        public IEnumerable<IMarker> GetMarkers() { return m_Markers.ToArray(); }
        public IMarker GetMarker(int idx) { return m_Markers[idx]; }

        /// <summary>Adds a clip whose asset is a new instance of the track's clip type (from [TrackClipType]).</summary>
        public TimelineClip CreateDefaultClip()
        {
            var attrs = GetType().GetCustomAttributes(typeof(TrackClipTypeAttribute), true);
            if (attrs.Length == 0) throw new InvalidOperationException("Track " + GetType().Name + " has no TrackClipType attribute");
            return CreateClipOfType(((TrackClipTypeAttribute)attrs[0]).inspectedType);
        }
        public TimelineClip CreateClip<T>() where T : ScriptableObject, IPlayableAsset { return CreateClipOfType(typeof(T)); }

        private TimelineClip CreateClipOfType(Type t)
        {
            var asset = (Object)ScriptableObject.CreateInstance(t);
            var clip = new TimelineClip(this) { asset = asset, displayName = t.Name, start = end };
            double d = ((IPlayableAsset)asset).duration;
            if (!double.IsInfinity(d) && d > 0) clip.duration = d;
            m_Clips.Add(clip);
            return clip;
        }
        public bool DeleteClip(TimelineClip clip) { return m_Clips.Remove(clip); }

        public T CreateMarker<T>(double time) where T : ScriptableObject, IMarker
        {
            var m = ScriptableObject.CreateInstance<T>();
            m.time = time;
            m.Initialize(this);
            m_Markers.Add(m);
            return m;
        }
        public IMarker CreateMarker(Type type, double time)
        {
            var m = (IMarker)ScriptableObject.CreateInstance(type);
            m.time = time;
            m.Initialize(this);
            m_Markers.Add(m);
            return m;
        }
        public bool DeleteMarker(IMarker marker) { return m_Markers.Remove(marker); }

        /// <summary>The mixer node of this track for a graph: a plain node with one input per clip.</summary>
        public virtual Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount) { return Playable.Create(graph, inputCount); }
        public override Playable CreatePlayable(PlayableGraph graph, GameObject go) { return Playable.Null; }
        protected virtual Playable CreatePlayable(PlayableGraph graph, GameObject gameObject, TimelineClip clip)
        {
            var asset = clip.asset as IPlayableAsset;
            return asset != null ? asset.CreatePlayable(graph, gameObject) : Playable.Null;
        }
        internal Playable CreateClipPlayable(PlayableGraph graph, GameObject go, TimelineClip clip) { return CreatePlayable(graph, go, clip); }
        public virtual void GatherProperties(PlayableDirector director, IPropertyCollector driver) { }
    }

    public interface IPropertyCollector { void PushActiveGameObject(GameObject gameObject); void PopActiveGameObject(); }

    [Serializable]
    public class PlayableTrack : TrackAsset { }
    [Serializable]
    public class GroupTrack : TrackAsset { }
    [Serializable]
    public class MarkerTrack : TrackAsset { }
    [Serializable]
    [TrackBindingType(typeof(SignalReceiver))]
    public class SignalTrack : MarkerTrack { }
    [Serializable]
    [TrackBindingType(typeof(GameObject))]
    public class ActivationTrack : TrackAsset
    {
        public enum PostPlaybackState { Active, Inactive, Revert, LeaveAsIs }
        public PostPlaybackState postPlaybackState { get; set; } = PostPlaybackState.LeaveAsIs;
    }
    [Serializable]
    [TrackBindingType(typeof(Animator))]
    public class AnimationTrack : TrackAsset { }
    [Serializable]
    [TrackBindingType(typeof(AudioSource))]
    public class AudioTrack : TrackAsset { }
    [Serializable]
    public class ControlTrack : TrackAsset { }

    /// <summary>A timeline: its root tracks (and their sub-tracks) and a marker track; its duration is the last clip's or marker's end.</summary>
    [Serializable]
    public class TimelineAsset : PlayableAsset, ITimelineClipAsset
    {
        public enum DurationMode { BasedOnClips, FixedLength }
        public enum MediaType { Animation, Audio, Texture, Video, Script, Hybrid, Group }

        private readonly List<TrackAsset> m_Tracks = new List<TrackAsset>();
        private MarkerTrack m_MarkerTrack;

        public DurationMode durationMode { get; set; } = DurationMode.BasedOnClips;
        public double fixedDuration { get; set; }
        public float frameRate { get; set; } = 60f;
        public ClipCaps clipCaps { get { return ClipCaps.All; } }
        public MarkerTrack markerTrack { get { return m_MarkerTrack; } }
        public int rootTrackCount { get { return m_Tracks.Count; } }
        public int outputTrackCount { get { int n = 0; foreach (var t in GetOutputTracks()) n++; return n; } }

        public override double duration
        {
            get
            {
                if (durationMode == DurationMode.FixedLength) return fixedDuration;
                double d = 0;
                foreach (var t in AllTracks()) d = Math.Max(d, t.end);
                return d;
            }
        }

        private IEnumerable<TrackAsset> AllTracks()
        {
            var stack = new List<TrackAsset>();
            if (m_MarkerTrack != null) stack.Add(m_MarkerTrack);
            stack.AddRange(m_Tracks);
            for (int i = 0; i < stack.Count; i++)
            {
                yield return stack[i];
                stack.AddRange(stack[i].m_Children);
            }
        }

        public IEnumerable<TrackAsset> GetRootTracks() { return m_Tracks.ToArray(); }
        public TrackAsset GetRootTrack(int index) { return m_Tracks[index]; }
        /// <summary>Every track that has an output (all but group tracks), sub-tracks included, marker track first.</summary>
        public IEnumerable<TrackAsset> GetOutputTracks()
        {
            foreach (var t in AllTracks()) if (!(t is GroupTrack)) yield return t;
        }
        public TrackAsset GetOutputTrack(int index) { int i = 0; foreach (var t in GetOutputTracks()) { if (i++ == index) return t; } return null; }

        public T CreateTrack<T>(TrackAsset parent, string name) where T : TrackAsset, new() { return (T)CreateTrack(typeof(T), parent, name); }
        public T CreateTrack<T>(string trackName) where T : TrackAsset, new() { return (T)CreateTrack(typeof(T), null, trackName); }
        public T CreateTrack<T>() where T : TrackAsset, new() { return (T)CreateTrack(typeof(T), null, null); }
        public TrackAsset CreateTrack(Type type, TrackAsset parent, string name)
        {
            var track = (TrackAsset)ScriptableObject.CreateInstance(type);
            track.name = name ?? type.Name;
            if (parent != null) { track.parent = parent; parent.m_Children.Add(track); }
            else { track.parent = this; m_Tracks.Add(track); }
            return track;
        }
        public bool DeleteTrack(TrackAsset track)
        {
            if (m_Tracks.Remove(track)) return true;
            foreach (var t in AllTracks()) if (t.m_Children.Remove(track)) return true;
            return false;
        }
        public void CreateMarkerTrack()
        {
            if (m_MarkerTrack != null) return;
            m_MarkerTrack = ScriptableObject.CreateInstance<MarkerTrack>();
            m_MarkerTrack.name = "Markers";
            m_MarkerTrack.parent = this;
        }

        /// <summary>
        /// Gives an empty node with no inputs and leaves the graph unbuilt. Unity's builds a
        /// timeline playable with a mixer for each output track.
        /// </summary>
        public override Playable CreatePlayable(PlayableGraph graph, GameObject go) { return Playable.Create(graph, 0); }
        public override IEnumerable<PlayableBinding> outputs
        {
            get { foreach (var t in GetOutputTracks()) foreach (var o in t.outputs) yield return o; }
        }
    }

    /// <summary>An asset that names a signal; emitters on a timeline send it to the SignalReceivers bound to their track.</summary>
    [Serializable]
    public class SignalAsset : ScriptableObject
    {
        public static event Action<SignalAsset> OnEnableCallback;
        internal void RaiseEnabled() { var h = OnEnableCallback; if (h != null) h(this); }
    }

    [Serializable]
    public class SignalEmitter : Marker, INotification
    {
        public bool retroactive { get; set; }
        public bool emitOnce { get; set; }
        public SignalAsset asset { get; set; }
        PropertyName INotification.id { get { return asset != null ? new PropertyName(asset.name) : new PropertyName(""); } }
    }

    /// <summary>Reacts to signals: AddReaction ties a SignalAsset to a UnityEvent that OnNotify invokes.</summary>
    public class SignalReceiver : MonoBehaviour, INotificationReceiver
    {
        private readonly List<SignalAsset> m_Signals = new List<SignalAsset>();
        private readonly List<UnityEvent> m_Events = new List<UnityEvent>();

        public void OnNotify(Playable origin, INotification notification, object context)
        {
            var emitter = notification as SignalEmitter;
            if (emitter != null && emitter.asset != null) Trigger(emitter.asset);
        }

        /// <summary>Invokes the reaction for the signal (what a timeline's emitter of that signal does).</summary>
        public void Trigger(SignalAsset signal)
        {
            UnityEvent reaction = GetReaction(signal);
            if (reaction != null) reaction.Invoke();
        }

        public void AddReaction(SignalAsset asset, UnityEvent reaction)
        {
            if (asset == null) throw new ArgumentNullException("asset");
            if (m_Signals.Contains(asset)) throw new ArgumentException("SignalAsset already used.");
            m_Signals.Add(asset);
            m_Events.Add(reaction);
        }
        public int AddEmptyReaction(UnityEvent reaction) { m_Signals.Add(null); m_Events.Add(reaction); return m_Events.Count - 1; }
        public void Remove(SignalAsset asset)
        {
            int i = m_Signals.IndexOf(asset);
            if (i < 0) throw new ArgumentException("The SignalAsset is not registered with this receiver.");
            m_Signals.RemoveAt(i);
            m_Events.RemoveAt(i);
        }
        public IEnumerable<SignalAsset> GetRegisteredSignals() { return m_Signals.ToArray(); }
        public UnityEvent GetReaction(SignalAsset key) { int i = m_Signals.IndexOf(key); return i >= 0 ? m_Events[i] : null; }
        public int Count() { return m_Signals.Count; }
        /// <summary>
        /// Overwrites the slot with no index or duplicate check. Unity's rejects an out-of-range
        /// index and throws when the new signal is already registered at another slot.
        /// </summary>
        public void ChangeSignalAtIndex(int idx, SignalAsset newKey) { m_Signals[idx] = newKey; }
        public void RemoveAtIndex(int idx) { m_Signals.RemoveAt(idx); m_Events.RemoveAt(idx); }
        public void ChangeReactionAtIndex(int idx, UnityEvent reaction) { m_Events[idx] = reaction; }
        public UnityEvent GetReactionAtIndex(int idx) { return m_Events[idx]; }
        public SignalAsset GetSignalAssetAtIndex(int idx) { return m_Signals[idx]; }
    }
}
