// Stand-in for Unity's PlayableDirector: plays a PlayableAsset (a TimelineAsset's tracks and clips, or any asset as one
// clip) with time advancing with the frames. Clip behaviours get OnBehaviourPlay when the time enters the clip (and on
// Resume), OnBehaviourPause when it leaves (and on Pause/Stop), PrepareFrame/ProcessFrame each frame while inside;
// signal emitters crossed notify the INotificationReceivers of the track's bound object (or the director's object).
// The end follows extrapolationMode: Hold stays on the last frame, Loop wraps, None stops (stopped fires).
using System;
using System.Collections.Generic;
using UnityEngine.Timeline;

namespace UnityEngine.Playables
{
    public class PlayableDirector : Behaviour, IExposedPropertyTable
    {
        private sealed class ClipRun
        {
            public TimelineClip clip;      // null for a non-timeline asset played as one clip
            public TrackAsset track;
            public Playable playable;
            public double start, end;
            public bool playing;
        }

        private PlayableAsset m_Asset;
        private PlayState m_State = PlayState.Paused;
        private double m_Time;
        private double m_PrevTime;
        private bool m_Fresh;          // Play() happened since the last step: evaluate without advancing
        private PlayableGraph m_Graph;
        private readonly List<ClipRun> m_Runs = new List<ClipRun>();
        private readonly List<KeyValuePair<IMarker, TrackAsset>> m_Markers = new List<KeyValuePair<IMarker, TrackAsset>>();
        private readonly HashSet<IMarker> m_EmittedOnce = new HashSet<IMarker>();
        private readonly Dictionary<Object, Object> m_Bindings = new Dictionary<Object, Object>();
        private readonly Dictionary<PropertyName, Object> m_References = new Dictionary<PropertyName, Object>();
        private int m_Depth;

        public event Action<PlayableDirector> played;
        public event Action<PlayableDirector> paused;
        public event Action<PlayableDirector> stopped;

        public PlayState state { get { return m_State; } }
        public DirectorWrapMode extrapolationMode { get; set; } = DirectorWrapMode.Hold;
        public DirectorUpdateMode timeUpdateMode { get; set; } = DirectorUpdateMode.GameTime;
        public bool playOnAwake { get; set; } = true;
        public double initialTime { get; set; }
        public PlayableGraph playableGraph { get { return m_Graph; } }
        public PlayableAsset playableAsset
        {
            get { return m_Asset; }
            set
            {
                if (ReferenceEquals(m_Asset, value)) return;
                if (m_Graph.IsValid()) Teardown(false);
                m_Asset = value;
            }
        }
        public ScriptableObject playable { get { return m_Asset; } }
        public double duration { get { return m_Asset != null ? m_Asset.duration : 0; } }
        public double time
        {
            get { return m_Time; }
            set { m_Time = Math.Max(0, value); m_PrevTime = m_Time; }
        }

        private static void Safe(Action a)
        {
            try { a(); } catch (Exception e) { EngineLoop.ReportException(e); }
        }

        private FrameData Info(double dt, PlayState ps)
        {
            // Every behaviour gets weight 1, effective weight 1 and speed 1 in this stub, whatever
            // the clip's blending or the graph's speed, whereas Unity passes the weights and speed
            // the graph actually has.
            return new FrameData
            {
                m_FrameID = (ulong)Time.frameCount,
                m_DeltaTime = dt,
                m_Weight = 1f,
                m_EffectiveWeight = 1f,
                m_EffectiveSpeed = 1,
                m_EffectivePlayState = ps,
                m_EvaluationType = FrameData.EvaluationType.Playback
            };
        }

        private void BuildGraph()
        {
            m_Graph = PlayableGraph.Create(name);
            m_Graph.SetResolver(this);
            m_Graph.SetTimeUpdateMode(timeUpdateMode);
            m_Runs.Clear();
            m_Markers.Clear();
            m_EmittedOnce.Clear();
            var timeline = m_Asset as TimelineAsset;
            if (timeline == null)
            {
                if (m_Asset == null) return;
                Playable p = Playable.Null;
                var asset = m_Asset;
                var graph = m_Graph;
                Safe(() => p = asset.CreatePlayable(graph, gameObject));
                m_Runs.Add(new ClipRun { playable = p, start = 0, end = m_Asset.duration });
                return;
            }
            foreach (var track in timeline.GetOutputTracks())
            {
                if (track.mutedInHierarchy) continue;
                var clips = new List<TimelineClip>(track.GetClips());
                Playable mixer = Playable.Null;
                var g = m_Graph;
                var tr = track;
                Safe(() => mixer = tr.CreateTrackMixer(g, gameObject, clips.Count));
                for (int i = 0; i < clips.Count; i++)
                {
                    var clip = clips[i];
                    Playable cp = Playable.Null;
                    Safe(() => cp = tr.CreateClipPlayable(g, gameObject, clip));
                    if (mixer.IsValid() && cp.IsValid()) mixer.ConnectInput(i, cp, 0, 0f);
                    if (cp.IsValid()) cp.SetDuration(clip.duration);
                    m_Runs.Add(new ClipRun { clip = clip, track = track, playable = cp, start = clip.start, end = clip.end });
                }
                foreach (var m in track.GetMarkers()) m_Markers.Add(new KeyValuePair<IMarker, TrackAsset>(m, track));
            }
        }

        private void StartRun(ClipRun r, double dt)
        {
            if (r.playing) return;
            r.playing = true;
            var beh = r.playable.m_Node != null ? r.playable.m_Node.behaviour : null;
            if (beh == null) return;
            if (r.playable.m_Node != null) r.playable.m_Node.time = Math.Max(0, m_Time - r.start);
            var p = r.playable;
            var info = Info(dt, PlayState.Playing);
            Safe(() => beh.OnBehaviourPlay(p, info));
        }

        private void StopRun(ClipRun r, double dt)
        {
            if (!r.playing) return;
            r.playing = false;
            var beh = r.playable.m_Node != null ? r.playable.m_Node.behaviour : null;
            if (beh == null) return;
            var p = r.playable;
            var info = Info(dt, PlayState.Paused);
            Safe(() => beh.OnBehaviourPause(p, info));
        }

        private object PlayerDataOf(TrackAsset track)
        {
            if (track == null) return null;
            Object b;
            return m_Bindings.TryGetValue(track, out b) ? b : null;
        }

        /// <summary>Brings the clips in line with the current time: enters/leaves clips, processes the active ones.</summary>
        private void Evaluate(double dt, bool holding)
        {
            if (m_Depth > 8) return;
            m_Depth++;
            try
            {
                foreach (var r in m_Runs.ToArray())
                {
                    if (m_State != PlayState.Playing || !m_Graph.IsValid()) break;
                    bool inside = m_Time >= r.start && (m_Time < r.end || (holding && m_Time <= r.end && r.end > r.start));
                    if (inside)
                    {
                        StartRun(r, dt);
                        if (m_State != PlayState.Playing) break;
                        var beh = r.playable.m_Node != null ? r.playable.m_Node.behaviour : null;
                        if (beh != null && r.playing)
                        {
                            r.playable.m_Node.time = m_Time - r.start;
                            var p = r.playable;
                            var info = Info(dt, PlayState.Playing);
                            object pd = PlayerDataOf(r.track);
                            Safe(() => beh.PrepareFrame(p, info));
                            Safe(() => beh.ProcessFrame(p, info, pd));
                        }
                    }
                    else StopRun(r, dt);
                }
            }
            finally { m_Depth--; }
        }

        private void EmitMarkers(double from, double to, bool inclusiveFrom)
        {
            foreach (var kv in m_Markers.ToArray())
            {
                var emitter = kv.Key as INotification;
                if (emitter == null) continue;
                double t = kv.Key.time;
                bool crossed = (inclusiveFrom ? t >= from : t > from) && t <= to;
                var se = kv.Key as SignalEmitter;
                if (!crossed && se != null && se.retroactive && inclusiveFrom && t < from) crossed = true;
                if (!crossed) continue;
                if (se != null && se.emitOnce)
                {
                    if (m_EmittedOnce.Contains(kv.Key)) continue;
                    m_EmittedOnce.Add(kv.Key);
                }
                Notify(kv.Value, emitter);
            }
        }

        private void Notify(TrackAsset track, INotification n)
        {
            GameObject target = gameObject;
            Object bound = PlayerDataOf(track) as Object;
            if (bound is GameObject) target = (GameObject)bound;
            else if (bound is Component) target = ((Component)bound).gameObject;
            if (target == null) return;
            var origin = Playable.Null;
            foreach (var c in target.GetComponents<Component>())
            {
                var rec = c as INotificationReceiver;
                if (rec == null) continue;
                Safe(() => rec.OnNotify(origin, n, null));
            }
        }

        private void Teardown(bool notify)
        {
            foreach (var r in m_Runs.ToArray()) StopRun(r, 0);
            if (m_Graph.IsValid())
            {
                var g = m_Graph;
                Safe(() => g.Destroy());
            }
            m_Graph = new PlayableGraph();
            m_Runs.Clear();
            m_Markers.Clear();
        }

        public void Play()
        {
            if (m_Asset == null) return; // nothing to play (Unity is silent too)
            if (m_State == PlayState.Playing) return;
            if (!m_Graph.IsValid())
            {
                BuildGraph();
                m_Time = Math.Max(0, initialTime);
                m_PrevTime = m_Time;
            }
            m_State = PlayState.Playing;
            m_Fresh = true;
            var g = m_Graph;
            Safe(() => g.Play());
            var h = played;
            if (h != null) Safe(() => h(this));
        }
        public void Play(PlayableAsset asset) { playableAsset = asset; Play(); }
        public void Play(PlayableAsset asset, DirectorWrapMode mode) { extrapolationMode = mode; Play(asset); }

        public void Pause()
        {
            if (m_State != PlayState.Playing) return;
            m_State = PlayState.Paused;
            foreach (var r in m_Runs.ToArray()) StopRun(r, 0);
            var h = paused;
            if (h != null) Safe(() => h(this));
        }

        /// <summary>Continues a paused playback: clips under the current time get OnBehaviourPlay again (at the next step).</summary>
        public void Resume()
        {
            if (m_State == PlayState.Playing || !m_Graph.IsValid()) return;
            m_State = PlayState.Playing;
            m_Fresh = true;
            var h = played;
            if (h != null) Safe(() => h(this));
        }

        public void Stop()
        {
            bool had = m_Graph.IsValid() || m_State == PlayState.Playing;
            m_State = PlayState.Paused;
            Teardown(true);
            m_Time = initialTime;
            m_PrevTime = m_Time;
            if (had)
            {
                var h = stopped;
                if (h != null) Safe(() => h(this));
            }
        }

        /// <summary>Evaluates the graph at the current time without advancing (clips entered get OnBehaviourPlay).</summary>
        public void Evaluate()
        {
            if (!m_Graph.IsValid()) { if (m_Asset == null) return; BuildGraph(); }
            var saved = m_State;
            m_State = PlayState.Playing;
            Evaluate(0, false);
            if (m_State == PlayState.Playing) m_State = saved;
        }
        /// <summary>
        /// Evaluates at once in this stub, unlike Unity, which defers the evaluation to the
        /// director's next update.
        /// </summary>
        public void DeferredEvaluate() { Evaluate(); }
        public void RebuildGraph()
        {
            bool playing = m_State == PlayState.Playing;
            Teardown(false);
            if (m_Asset != null) BuildGraph();
            if (playing) { m_State = PlayState.Paused; Play(); }
        }
        public void ClearReferenceValue(PropertyName id) { m_References.Remove(id); }
        public void SetReferenceValue(PropertyName id, Object value) { m_References[id] = value; }
        public Object GetReferenceValue(PropertyName id, out bool idValid)
        {
            Object v;
            idValid = m_References.TryGetValue(id, out v);
            return v;
        }
        public void SetGenericBinding(Object key, Object value) { if (!ReferenceEquals(key, null)) m_Bindings[key] = value; }
        public Object GetGenericBinding(Object key) { Object v; return !ReferenceEquals(key, null) && m_Bindings.TryGetValue(key, out v) ? v : null; }
        public void ClearGenericBinding(Object key) { if (!ReferenceEquals(key, null)) m_Bindings.Remove(key); }

        /// <summary>One frame of playback (called by the engine's frame loop after the scripts' Update).</summary>
        internal void Step(float scaledDt, float unscaledDt)
        {
            if (m_State != PlayState.Playing || !m_Graph.IsValid()) return;
            if (!isActiveAndEnabled) return;
            if (timeUpdateMode == DirectorUpdateMode.Manual) return;
            // DSPClock mode uses the unscaled frame delta here, whereas Unity drives it from the
            // audio system's DSP clock.
            double dt = timeUpdateMode == DirectorUpdateMode.UnscaledGameTime || timeUpdateMode == DirectorUpdateMode.DSPClock ? unscaledDt : scaledDt;
            double from = m_Time;
            bool inclusive = m_Fresh;
            if (m_Fresh) { m_Fresh = false; dt = 0; }
            else m_Time += dt;
            double dur = duration;
            bool holding = false;
            if (!double.IsInfinity(dur) && m_Time >= dur)
            {
                switch (extrapolationMode)
                {
                    case DirectorWrapMode.Loop:
                        if (dur > 0)
                        {
                            EmitMarkers(from, dur, inclusive);
                            m_Time %= dur;
                            foreach (var r in m_Runs.ToArray()) if (!(m_Time >= r.start && m_Time < r.end)) StopRun(r, dt);
                            m_EmittedOnce.Clear();
                            from = 0;
                            inclusive = true;
                        }
                        else { m_Time = 0; holding = true; }
                        break;
                    case DirectorWrapMode.Hold:
                        m_Time = dur;
                        holding = true;
                        break;
                    default:
                        EmitMarkers(from, dur, inclusive);
                        m_Time = dur;
                        Evaluate(dt, true);
                        if (m_State == PlayState.Playing) Stop();
                        return;
                }
            }
            EmitMarkers(from, m_Time, inclusive);
            if (m_State != PlayState.Playing) return;
            Evaluate(dt, holding);
            m_PrevTime = m_Time;
        }

        internal override void EngineOnCreated()
        {
            RestFrame.Register(this);
            if (playOnAwake && m_Asset != null && isActiveAndEnabled) Play();
        }
        internal override void EngineOnDestroy() { RestFrame.Unregister(this); Teardown(false); }
        internal override void EngineOnEnabledChanged() { if (!enabled && m_State == PlayState.Playing) Pause(); }
        internal override void ResetRuntimeState()
        {
            m_State = PlayState.Paused;
            m_Graph = new PlayableGraph();
        }
    }
}
