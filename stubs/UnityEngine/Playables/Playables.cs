// Stand-in for Unity's UnityEngine.Playables: PlayableGraph, Playable, ScriptPlayable<T>, PlayableBehaviour,
// PlayableAsset, FrameData, notifications (INotification/INotificationReceiver) and the enums the director uses.
// Graphs are plain node lists: they hold the behaviours the director drives; nothing is rendered or animated.
using System;
using System.Collections.Generic;

namespace UnityEngine.Playables
{
    public enum PlayState { Paused = 0, Playing = 1, Delayed = 2 }
    public enum DirectorWrapMode { Hold = 0, Loop = 1, None = 2 }
    public enum DirectorUpdateMode { DSPClock = 0, GameTime = 1, UnscaledGameTime = 2, Manual = 3 }
    public enum DataStreamType { Animation = 0, Audio = 1, Texture = 2, None = 3 }

    public interface IPlayable { PlayableHandle GetHandle(); }
    public interface IPlayableBehaviour
    {
        void OnGraphStart(Playable playable);
        void OnGraphStop(Playable playable);
        void OnPlayableCreate(Playable playable);
        void OnPlayableDestroy(Playable playable);
        void OnBehaviourPlay(Playable playable, FrameData info);
        void OnBehaviourPause(Playable playable, FrameData info);
        void PrepareFrame(Playable playable, FrameData info);
        void ProcessFrame(Playable playable, FrameData info, object playerData);
    }
    public interface IPlayableAsset
    {
        Playable CreatePlayable(PlayableGraph graph, GameObject owner);
        double duration { get; }
        IEnumerable<PlayableBinding> outputs { get; }
    }
    public interface INotification { PropertyName id { get; } }
    public interface INotificationReceiver { void OnNotify(Playable origin, INotification notification, object context); }
    public interface IExposedPropertyTable
    {
        void SetReferenceValue(PropertyName id, Object value);
        Object GetReferenceValue(PropertyName id, out bool idValid);
        void ClearReferenceValue(PropertyName id);
    }

    public struct PropertyName : IEquatable<PropertyName>
    {
        internal string m_Name;
        public PropertyName(string name) { m_Name = name ?? ""; }
        public static implicit operator PropertyName(string name) { return new PropertyName(name); }
        public static bool IsNullOrEmpty(PropertyName prop) { return string.IsNullOrEmpty(prop.m_Name); }
        public bool Equals(PropertyName other) { return (m_Name ?? "") == (other.m_Name ?? ""); }
        public override bool Equals(object other) { return other is PropertyName && Equals((PropertyName)other); }
        public override int GetHashCode() { return (m_Name ?? "").GetHashCode(); }
        public static bool operator ==(PropertyName a, PropertyName b) { return a.Equals(b); }
        public static bool operator !=(PropertyName a, PropertyName b) { return !a.Equals(b); }
        public override string ToString() { return m_Name ?? ""; }
    }

    public struct PlayableBinding
    {
        public static readonly PlayableBinding[] None = new PlayableBinding[0];
        public static readonly double DefaultDuration = double.PositiveInfinity;
        public string streamName { get; set; }
        public Object sourceObject { get; set; }
        public Type outputTargetType { get; internal set; }
    }

    public struct FrameData
    {
        public enum EvaluationType { Evaluate = 0, Playback = 1 }
        internal ulong m_FrameID;
        internal double m_DeltaTime;
        internal float m_Weight;
        internal float m_EffectiveWeight;
        internal double m_EffectiveSpeed;
        internal PlayState m_EffectivePlayState;
        internal bool m_SeekOccurred, m_TimeLooped, m_TimeHeld;
        internal EvaluationType m_EvaluationType;

        public ulong frameId { get { return m_FrameID; } }
        public float deltaTime { get { return (float)m_DeltaTime; } }
        public float weight { get { return m_Weight; } }
        public float effectiveWeight { get { return m_EffectiveWeight; } }
        /// <summary>
        /// Always 0 here, as is effectiveParentSpeed below (always 1), whereas Unity reports values
        /// taken from the parent playables.
        /// </summary>
        public float effectiveParentDelay { get { return 0f; } }
        public float effectiveParentSpeed { get { return 1f; } }
        public float effectiveSpeed { get { return (float)m_EffectiveSpeed; } }
        public EvaluationType evaluationType { get { return m_EvaluationType; } }
        public bool seekOccurred { get { return m_SeekOccurred; } }
        public bool timeLooped { get { return m_TimeLooped; } }
        public bool timeHeld { get { return m_TimeHeld; } }
        public PlayState effectivePlayState { get { return m_EffectivePlayState; } }
    }

    /// <summary>One node of a graph: its behaviour, inputs and local time.</summary>
    internal sealed class PlayableNode
    {
        public GraphData graph;
        public IPlayableBehaviour behaviour;
        public readonly List<PlayableNode> inputs = new List<PlayableNode>();
        public readonly List<float> weights = new List<float>();
        public double time;
        public double duration = double.MaxValue;
        public double speed = 1.0;
        public PlayState playState = PlayState.Playing;
        public bool destroyed;
        public bool done;
    }

    internal sealed class GraphData
    {
        public string name;
        public readonly List<PlayableNode> nodes = new List<PlayableNode>();
        public bool playing;
        public bool destroyed;
        public IExposedPropertyTable resolver;
        public DirectorUpdateMode timeUpdateMode = DirectorUpdateMode.GameTime;
    }

    public struct PlayableHandle : IEquatable<PlayableHandle>
    {
        internal PlayableNode m_Node;
        internal PlayableHandle(PlayableNode node) { m_Node = node; }
        public static PlayableHandle Null { get { return new PlayableHandle(); } }
        public bool IsValid() { return m_Node != null && !m_Node.destroyed; }
        public bool Equals(PlayableHandle other) { return ReferenceEquals(m_Node, other.m_Node); }
        public override bool Equals(object o) { return o is PlayableHandle && Equals((PlayableHandle)o); }
        public override int GetHashCode() { return m_Node != null ? m_Node.GetHashCode() : 0; }
        public static bool operator ==(PlayableHandle a, PlayableHandle b) { return a.Equals(b); }
        public static bool operator !=(PlayableHandle a, PlayableHandle b) { return !a.Equals(b); }
    }

    public struct PlayableGraph
    {
        internal GraphData m_Data;
        internal PlayableGraph(GraphData data) { m_Data = data; }

        public static PlayableGraph Create() { return Create(null); }
        public static PlayableGraph Create(string name) { return new PlayableGraph(new GraphData { name = name }); }
        public bool IsValid() { return m_Data != null && !m_Data.destroyed; }
        public bool IsPlaying() { return IsValid() && m_Data.playing; }
        public bool IsDone() { return !IsValid() || m_Data.nodes.TrueForAll(n => n.done || n.destroyed); }
        public string GetEditorName() { return m_Data != null ? m_Data.name : null; }
        public IExposedPropertyTable GetResolver() { return m_Data != null ? m_Data.resolver : null; }
        public void SetResolver(IExposedPropertyTable value) { if (m_Data != null) m_Data.resolver = value; }
        public int GetPlayableCount() { return m_Data != null ? m_Data.nodes.Count : 0; }
        public int GetRootPlayableCount()
        {
            if (m_Data == null) return 0;
            var inputs = new HashSet<PlayableNode>();
            foreach (var n in m_Data.nodes) foreach (var i in n.inputs) if (i != null) inputs.Add(i);
            return m_Data.nodes.FindAll(n => !inputs.Contains(n)).Count;
        }
        public Playable GetRootPlayable(int index)
        {
            var inputs = new HashSet<PlayableNode>();
            foreach (var n in m_Data.nodes) foreach (var i in n.inputs) if (i != null) inputs.Add(i);
            return new Playable(m_Data.nodes.FindAll(n => !inputs.Contains(n))[index]);
        }
        public DirectorUpdateMode GetTimeUpdateMode() { return m_Data != null ? m_Data.timeUpdateMode : DirectorUpdateMode.GameTime; }
        public void SetTimeUpdateMode(DirectorUpdateMode value) { if (m_Data != null) m_Data.timeUpdateMode = value; }

        /// <summary>
        /// Only sets the flag and calls OnGraphStart on each live node; Unity then also advances
        /// and evaluates a playing graph every frame by its update mode, while in this stub time
        /// moves and frames run only when Evaluate is called.
        /// </summary>
        public void Play()
        {
            if (!IsValid() || m_Data.playing) return;
            m_Data.playing = true;
            foreach (var n in m_Data.nodes.ToArray()) if (n.behaviour != null && !n.destroyed) n.behaviour.OnGraphStart(new Playable(n));
        }
        public void Stop()
        {
            if (!IsValid() || !m_Data.playing) return;
            m_Data.playing = false;
            foreach (var n in m_Data.nodes.ToArray()) if (n.behaviour != null && !n.destroyed) n.behaviour.OnGraphStop(new Playable(n));
        }
        public void Evaluate() { Evaluate(0f); }
        /// <summary>
        /// Every live node with a behaviour gets PrepareFrame and ProcessFrame in creation order,
        /// with null playerData, weight 1 and its time advanced by deltaTime times speed even when
        /// paused; Unity instead walks the graph from its outputs, uses the real input weights and
        /// does not advance paused playables.
        /// </summary>
        public void Evaluate(float deltaTime)
        {
            if (!IsValid()) return;
            var info = new FrameData { m_DeltaTime = deltaTime, m_Weight = 1f, m_EffectiveWeight = 1f, m_EffectiveSpeed = 1, m_EffectivePlayState = PlayState.Playing, m_EvaluationType = FrameData.EvaluationType.Evaluate };
            foreach (var n in m_Data.nodes.ToArray())
            {
                if (n.destroyed || n.behaviour == null) continue;
                n.time += deltaTime * n.speed;
                n.behaviour.PrepareFrame(new Playable(n), info);
                n.behaviour.ProcessFrame(new Playable(n), info, null);
            }
        }
        public void Destroy()
        {
            if (!IsValid()) return;
            Stop();
            foreach (var n in m_Data.nodes.ToArray()) DestroyNode(n);
            m_Data.nodes.Clear();
            m_Data.destroyed = true;
        }
        internal static void DestroyNode(PlayableNode n)
        {
            if (n.destroyed) return;
            n.destroyed = true;
            if (n.behaviour != null) n.behaviour.OnPlayableDestroy(new Playable(n));
        }
        public void DestroyPlayable<U>(U playable) where U : struct, IPlayable
        {
            var n = playable.GetHandle().m_Node;
            if (n == null) return;
            DestroyNode(n);
            if (m_Data != null) m_Data.nodes.Remove(n);
        }
        public void DestroySubgraph<U>(U playable) where U : struct, IPlayable
        {
            var n = playable.GetHandle().m_Node;
            if (n == null) return;
            foreach (var i in n.inputs.ToArray()) if (i != null) DestroySubgraph(new Playable(i));
            DestroyPlayable(playable);
        }

        internal PlayableNode NewNode(IPlayableBehaviour behaviour, int inputCount)
        {
            if (!IsValid()) throw new InvalidOperationException("The PlayableGraph is invalid or destroyed.");
            var n = new PlayableNode { graph = m_Data, behaviour = behaviour };
            for (int i = 0; i < inputCount; i++) { n.inputs.Add(null); n.weights.Add(0f); }
            m_Data.nodes.Add(n);
            return n;
        }
    }

    public struct Playable : IPlayable, IEquatable<Playable>
    {
        internal PlayableNode m_Node;
        internal Playable(PlayableNode node) { m_Node = node; }

        public static Playable Null { get { return new Playable(); } }
        public static Playable Create(PlayableGraph graph, int inputCount = 0) { return new Playable(graph.NewNode(null, inputCount)); }
        public PlayableHandle GetHandle() { return new PlayableHandle(m_Node); }
        /// <summary>
        /// True only when T is Playable itself, unlike Unity, where this also answers true for a
        /// ScriptPlayable&lt;T&gt; whose playable really is of that script type.
        /// </summary>
        public bool IsPlayableOfType<T>() where T : struct, IPlayable { return typeof(T) == typeof(Playable); }
        public Type GetPlayableType() { return m_Node != null && m_Node.behaviour != null ? m_Node.behaviour.GetType() : null; }
        public bool Equals(Playable other) { return ReferenceEquals(m_Node, other.m_Node); }
        public override bool Equals(object o) { return o is Playable && Equals((Playable)o); }
        public override int GetHashCode() { return m_Node != null ? m_Node.GetHashCode() : 0; }
    }

    public struct ScriptPlayable<T> : IPlayable, IEquatable<ScriptPlayable<T>> where T : class, IPlayableBehaviour, new()
    {
        internal PlayableNode m_Node;
        internal ScriptPlayable(PlayableNode node) { m_Node = node; }

        public static ScriptPlayable<T> Null { get { return new ScriptPlayable<T>(); } }
        public static ScriptPlayable<T> Create(PlayableGraph graph, int inputCount = 0) { return Create(graph, null, inputCount); }
        /// <summary>Makes the node with a new behaviour (a copy of the template when one is given) and calls OnPlayableCreate.</summary>
        public static ScriptPlayable<T> Create(PlayableGraph graph, T template, int inputCount = 0)
        {
            T behaviour;
            var cl = template as ICloneable;
            if (template != null && cl != null) behaviour = (T)cl.Clone();
            else behaviour = new T();
            var node = graph.NewNode(behaviour, inputCount);
            var sp = new ScriptPlayable<T>(node);
            behaviour.OnPlayableCreate(new Playable(node));
            return sp;
        }
        public T GetBehaviour() { return m_Node != null ? m_Node.behaviour as T : null; }
        public PlayableHandle GetHandle() { return new PlayableHandle(m_Node); }
        public static implicit operator Playable(ScriptPlayable<T> playable) { return new Playable(playable.m_Node); }
        public static explicit operator ScriptPlayable<T>(Playable playable)
        {
            if (playable.m_Node != null && !(playable.m_Node.behaviour is T)) throw new InvalidCastException("Can't set handle: the playable is not an ScriptPlayable<" + typeof(T).Name + ">");
            return new ScriptPlayable<T>(playable.m_Node);
        }
        public bool Equals(ScriptPlayable<T> other) { return ReferenceEquals(m_Node, other.m_Node); }
        public override bool Equals(object o) { return o is ScriptPlayable<T> && Equals((ScriptPlayable<T>)o); }
        public override int GetHashCode() { return m_Node != null ? m_Node.GetHashCode() : 0; }
    }

    public static class PlayableExtensions
    {
        private static PlayableNode N<U>(U p) where U : struct, IPlayable { return p.GetHandle().m_Node; }
        public static bool IsNull<U>(this U playable) where U : struct, IPlayable { return N(playable) == null; }
        public static bool IsValid<U>(this U playable) where U : struct, IPlayable { return playable.GetHandle().IsValid(); }
        /// <summary>
        /// Marks the node destroyed but leaves it in the graph's node list, so GetPlayableCount
        /// still counts it; in Unity, destroying a playable takes it out of its graph.
        /// </summary>
        public static void Destroy<U>(this U playable) where U : struct, IPlayable { var n = N(playable); if (n != null) PlayableGraph.DestroyNode(n); }
        public static PlayableGraph GetGraph<U>(this U playable) where U : struct, IPlayable { var n = N(playable); return new PlayableGraph(n != null ? n.graph : null); }
        public static PlayState GetPlayState<U>(this U playable) where U : struct, IPlayable { var n = N(playable); return n != null ? n.playState : PlayState.Paused; }
        public static void Play<U>(this U playable) where U : struct, IPlayable { var n = N(playable); if (n != null) n.playState = PlayState.Playing; }
        public static void Pause<U>(this U playable) where U : struct, IPlayable { var n = N(playable); if (n != null) n.playState = PlayState.Paused; }
        public static void SetSpeed<U>(this U playable, double value) where U : struct, IPlayable { var n = N(playable); if (n != null) n.speed = value; }
        public static double GetSpeed<U>(this U playable) where U : struct, IPlayable { var n = N(playable); return n != null ? n.speed : 0; }
        public static void SetDuration<U>(this U playable, double value) where U : struct, IPlayable { var n = N(playable); if (n != null) n.duration = value; }
        public static double GetDuration<U>(this U playable) where U : struct, IPlayable { var n = N(playable); return n != null ? n.duration : 0; }
        public static void SetTime<U>(this U playable, double value) where U : struct, IPlayable { var n = N(playable); if (n != null) n.time = value; }
        public static double GetTime<U>(this U playable) where U : struct, IPlayable { var n = N(playable); return n != null ? n.time : 0; }
        /// <summary>
        /// Returns the current time, unlike Unity, which gives the time from before the last
        /// update.
        /// </summary>
        public static double GetPreviousTime<U>(this U playable) where U : struct, IPlayable { return GetTime(playable); }
        public static void SetDone<U>(this U playable, bool value) where U : struct, IPlayable { var n = N(playable); if (n != null) n.done = value; }
        public static bool IsDone<U>(this U playable) where U : struct, IPlayable { var n = N(playable); return n != null && n.done; }
        public static int GetInputCount<U>(this U playable) where U : struct, IPlayable { var n = N(playable); return n != null ? n.inputs.Count : 0; }
        public static void SetInputCount<U>(this U playable, int value) where U : struct, IPlayable
        {
            var n = N(playable);
            if (n == null) return;
            while (n.inputs.Count < value) { n.inputs.Add(null); n.weights.Add(0f); }
            while (n.inputs.Count > value) { n.inputs.RemoveAt(n.inputs.Count - 1); n.weights.RemoveAt(n.weights.Count - 1); }
        }
        public static Playable GetInput<U>(this U playable, int inputPort) where U : struct, IPlayable { var n = N(playable); return n != null && inputPort < n.inputs.Count ? new Playable(n.inputs[inputPort]) : Playable.Null; }
        public static float GetInputWeight<U>(this U playable, int inputIndex) where U : struct, IPlayable { var n = N(playable); return n != null && inputIndex < n.weights.Count ? n.weights[inputIndex] : 0f; }
        public static void SetInputWeight<U>(this U playable, int inputIndex, float weight) where U : struct, IPlayable { var n = N(playable); if (n != null && inputIndex < n.weights.Count) n.weights[inputIndex] = weight; }
        public static void ConnectInput<U, V>(this U playable, int inputIndex, V sourcePlayable, int sourceOutputIndex, float weight = 0f) where U : struct, IPlayable where V : struct, IPlayable
        {
            var n = N(playable);
            if (n == null) return;
            while (n.inputs.Count <= inputIndex) { n.inputs.Add(null); n.weights.Add(0f); }
            n.inputs[inputIndex] = N(sourcePlayable);
            n.weights[inputIndex] = weight;
        }
        public static int AddInput<U, V>(this U playable, V sourcePlayable, int sourceOutputIndex, float weight = 0f) where U : struct, IPlayable where V : struct, IPlayable
        {
            var n = N(playable);
            if (n == null) return -1;
            n.inputs.Add(N(sourcePlayable));
            n.weights.Add(weight);
            return n.inputs.Count - 1;
        }
        public static void DisconnectInput<U>(this U playable, int inputPort) where U : struct, IPlayable { var n = N(playable); if (n != null && inputPort < n.inputs.Count) n.inputs[inputPort] = null; }
    }

    [Serializable]
    public abstract class PlayableBehaviour : IPlayableBehaviour, ICloneable
    {
        public virtual void OnGraphStart(Playable playable) { }
        public virtual void OnGraphStop(Playable playable) { }
        public virtual void OnPlayableCreate(Playable playable) { }
        public virtual void OnPlayableDestroy(Playable playable) { }
        public virtual void OnBehaviourPlay(Playable playable, FrameData info) { }
        public virtual void OnBehaviourPause(Playable playable, FrameData info) { }
        public virtual void PrepareData(Playable playable, FrameData info) { }
        public virtual void PrepareFrame(Playable playable, FrameData info) { }
        public virtual void ProcessFrame(Playable playable, FrameData info, object playerData) { }
        public virtual object Clone() { return MemberwiseClone(); }
    }

    /// <summary>An asset that makes playables for a graph. Its duration is unknown (infinite) unless a subclass says otherwise.</summary>
    [Serializable]
    public abstract class PlayableAsset : ScriptableObject, IPlayableAsset
    {
        public abstract Playable CreatePlayable(PlayableGraph graph, GameObject owner);
        public virtual double duration { get { return PlayableBinding.DefaultDuration; } }
        public virtual IEnumerable<PlayableBinding> outputs { get { return PlayableBinding.None; } }
    }

    public class Notification : INotification
    {
        private readonly PropertyName m_Id;
        public Notification(string name) { m_Id = new PropertyName(name); }
        public PropertyName id { get { return m_Id; } }
    }
}
