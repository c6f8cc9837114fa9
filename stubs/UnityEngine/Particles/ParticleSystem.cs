// Stand-in for Unity's ParticleSystem (and ParticleSystemRenderer): nothing is drawn; a system keeps its modules'
// settings and its play state; its time advances with the frames' game time (or with Simulate), it stops by itself
// after duration + start lifetime unless looping. Play/Stop/Pause/Clear apply to child systems as Unity does.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }
    public enum ParticleSystemSimulationSpace { Local = 0, World = 1, Custom = 2 }
    public enum ParticleSystemScalingMode { Hierarchy = 0, Local = 1, Shape = 2 }
    public enum ParticleSystemCurveMode { Constant = 0, Curve = 1, TwoCurves = 2, TwoConstants = 3 }
    public enum ParticleSystemGradientMode { Color = 0, Gradient = 1, TwoColors = 2, TwoGradients = 3, RandomColor = 4 }
    public enum ParticleSystemStopAction { None = 0, Disable = 1, Destroy = 2, Callback = 3 }
    public enum ParticleSystemRenderMode { Billboard = 0, Stretch = 1, HorizontalBillboard = 2, VerticalBillboard = 3, Mesh = 4, None = 5 }
    public enum ParticleSystemSortMode { None = 0, Distance = 1, OldestInFront = 2, YoungestInFront = 3 }

    public sealed class ParticleSystem : Component
    {
        [Serializable]
        public struct MinMaxCurve
        {
            public ParticleSystemCurveMode mode;
            public float constant { get { return constantMax; } set { constantMax = value; } }
            public float constantMin;
            public float constantMax;
            public float curveMultiplier;
            public MinMaxCurve(float constant) { mode = ParticleSystemCurveMode.Constant; constantMin = constantMax = constant; curveMultiplier = 1f; }
            public MinMaxCurve(float min, float max) { mode = ParticleSystemCurveMode.TwoConstants; constantMin = min; constantMax = max; curveMultiplier = 1f; }
            /// <summary>
            /// The time argument is ignored here. Every mode gives constantMax except TwoConstants,
            /// which gives the midpoint, so (2, 4) evaluates to 3. This stub keeps no curves, while
            /// Unity samples the curves in Curve and TwoCurves modes.
            /// </summary>
            public float Evaluate(float time) { return mode == ParticleSystemCurveMode.TwoConstants ? (constantMin + constantMax) * 0.5f : constantMax; }
            public float Evaluate(float time, float lerpFactor) { return Mathf.Lerp(constantMin, constantMax, lerpFactor); }
            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        [Serializable]
        public struct MinMaxGradient
        {
            public ParticleSystemGradientMode mode;
            public Color color { get { return colorMax; } set { colorMax = value; } }
            public Color colorMin;
            public Color colorMax;
            public MinMaxGradient(Color color) { mode = ParticleSystemGradientMode.Color; colorMin = colorMax = color; }
            public MinMaxGradient(Color min, Color max) { mode = ParticleSystemGradientMode.TwoColors; colorMin = min; colorMax = max; }
            /// <summary>
            /// The time and mode are ignored here, and the result is always colorMax. This stub
            /// keeps no gradients, while Unity samples the gradient in its gradient modes.
            /// </summary>
            public Color Evaluate(float time) { return colorMax; }
            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
        }

        internal sealed class Settings
        {
            public float duration = 5f;
            public bool loop = true;
            public bool prewarm;
            public MinMaxCurve startDelay = 0f;
            public MinMaxCurve startLifetime = 5f;
            public MinMaxCurve startSpeed = 5f;
            public MinMaxCurve startSize = 1f;
            public MinMaxCurve startRotation = 0f;
            public MinMaxGradient startColor = new MinMaxGradient(Color.white);
            public MinMaxCurve gravityModifier = 0f;
            public float simulationSpeed = 1f;
            public bool useUnscaledTime;
            public bool playOnAwake = true;
            public int maxParticles = 1000;
            public ParticleSystemSimulationSpace simulationSpace;
            public ParticleSystemScalingMode scalingMode = ParticleSystemScalingMode.Local;
            public ParticleSystemStopAction stopAction;
            public bool emissionEnabled = true;
            public MinMaxCurve rateOverTime = 10f;
            public MinMaxCurve rateOverDistance = 0f;
            public bool shapeEnabled = true;
            public float shapeRadius = 1f;
            public float shapeAngle = 25f;
            public Vector3 shapeScale = Vector3.one;
            public Vector3 shapePosition = Vector3.zero;
            public Settings Clone() { return (Settings)MemberwiseClone(); }
        }

        public struct MainModule
        {
            internal ParticleSystem m_System;
            internal MainModule(ParticleSystem ps) { m_System = ps; }
            private Settings S { get { return m_System.m_Settings; } }
            public float duration { get { return S.duration; } set { S.duration = value; } }
            public bool loop { get { return S.loop; } set { S.loop = value; } }
            public bool prewarm { get { return S.prewarm; } set { S.prewarm = value; } }
            public MinMaxCurve startDelay { get { return S.startDelay; } set { S.startDelay = value; } }
            public MinMaxCurve startLifetime { get { return S.startLifetime; } set { S.startLifetime = value; } }
            public float startLifetimeMultiplier { get { return S.startLifetime.constantMax; } set { var c = S.startLifetime; c.constantMax = value; S.startLifetime = c; } }
            public MinMaxCurve startSpeed { get { return S.startSpeed; } set { S.startSpeed = value; } }
            public float startSpeedMultiplier { get { return S.startSpeed.constantMax; } set { var c = S.startSpeed; c.constantMax = value; S.startSpeed = c; } }
            public MinMaxCurve startSize { get { return S.startSize; } set { S.startSize = value; } }
            public float startSizeMultiplier { get { return S.startSize.constantMax; } set { var c = S.startSize; c.constantMax = value; S.startSize = c; } }
            public MinMaxCurve startRotation { get { return S.startRotation; } set { S.startRotation = value; } }
            public MinMaxGradient startColor { get { return S.startColor; } set { S.startColor = value; } }
            public MinMaxCurve gravityModifier { get { return S.gravityModifier; } set { S.gravityModifier = value; } }
            public float simulationSpeed { get { return S.simulationSpeed; } set { S.simulationSpeed = value; } }
            public bool useUnscaledTime { get { return S.useUnscaledTime; } set { S.useUnscaledTime = value; } }
            public bool playOnAwake { get { return S.playOnAwake; } set { S.playOnAwake = value; } }
            public int maxParticles { get { return S.maxParticles; } set { S.maxParticles = value; } }
            public ParticleSystemSimulationSpace simulationSpace { get { return S.simulationSpace; } set { S.simulationSpace = value; } }
            public ParticleSystemScalingMode scalingMode { get { return S.scalingMode; } set { S.scalingMode = value; } }
            public ParticleSystemStopAction stopAction { get { return S.stopAction; } set { S.stopAction = value; } }
        }

        public struct EmissionModule
        {
            internal ParticleSystem m_System;
            internal EmissionModule(ParticleSystem ps) { m_System = ps; }
            public bool enabled { get { return m_System.m_Settings.emissionEnabled; } set { m_System.m_Settings.emissionEnabled = value; } }
            public MinMaxCurve rateOverTime { get { return m_System.m_Settings.rateOverTime; } set { m_System.m_Settings.rateOverTime = value; } }
            public float rateOverTimeMultiplier { get { return m_System.m_Settings.rateOverTime.constantMax; } set { var c = m_System.m_Settings.rateOverTime; c.constantMax = value; m_System.m_Settings.rateOverTime = c; } }
            public MinMaxCurve rateOverDistance { get { return m_System.m_Settings.rateOverDistance; } set { m_System.m_Settings.rateOverDistance = value; } }
        }

        public struct ShapeModule
        {
            internal ParticleSystem m_System;
            internal ShapeModule(ParticleSystem ps) { m_System = ps; }
            public bool enabled { get { return m_System.m_Settings.shapeEnabled; } set { m_System.m_Settings.shapeEnabled = value; } }
            public float radius { get { return m_System.m_Settings.shapeRadius; } set { m_System.m_Settings.shapeRadius = value; } }
            public float angle { get { return m_System.m_Settings.shapeAngle; } set { m_System.m_Settings.shapeAngle = value; } }
            public Vector3 scale { get { return m_System.m_Settings.shapeScale; } set { m_System.m_Settings.shapeScale = value; } }
            public Vector3 position { get { return m_System.m_Settings.shapePosition; } set { m_System.m_Settings.shapePosition = value; } }
        }

        internal Settings m_Settings = new Settings();
        private bool m_Playing;
        private bool m_Paused;
        private bool m_Emitting;
        private float m_Time;          // seconds since the play began (simulation time)
        private int m_LastFrame = -1;
        private int m_ExtraParticles;

        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }
        public ShapeModule shape { get { return new ShapeModule(this); } }

        /// <summary>Advances the system to the current frame (lazily: the frame's delta time once per frame).</summary>
        private void Sync()
        {
            // Unity runs systems every frame. Here time only moves when a member calls Sync, that
            // is, when state is read or a method is called. So a system that is never touched
            // never reaches Finish, and its stopAction (Disable, Destroy or Callback) does not
            // fire. The gap since the last sync is taken as the current frame's delta times the
            // number of frames skipped, not the sum of the real deltas.
            int frame = Time.frameCount;
            if (m_LastFrame == frame) return;
            int frames = m_LastFrame < 0 ? 0 : frame - m_LastFrame;
            m_LastFrame = frame;
            if (!m_Playing || m_Paused || frames <= 0) return;
            if (gameObject == null || !gameObject.activeInHierarchy) return;
            float dt = m_Settings.useUnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
            Advance(dt * frames * m_Settings.simulationSpeed);
        }

        private float Lifetime { get { return m_Settings.startLifetime.constantMax; } }
        private float Delay { get { return m_Settings.startDelay.constantMax; } }

        private void Advance(float t)
        {
            if (t <= 0f) return;
            m_Time += t;
            if (!m_Settings.loop && m_Time >= Delay + m_Settings.duration) m_Emitting = false;
            if (!m_Emitting && m_Time >= EndOfLastParticle) Finish();
        }

        private float m_EmitStopTime = float.MaxValue;
        private float EndOfLastParticle
        {
            get
            {
                float stop = m_Settings.loop ? m_EmitStopTime : Mathf.Min(m_EmitStopTime, Delay + m_Settings.duration);
                return stop + Lifetime;
            }
        }

        private void Finish()
        {
            m_Playing = false;
            m_Emitting = false;
            m_ExtraParticles = 0;
            var action = m_Settings.stopAction;
            if (action == ParticleSystemStopAction.Disable && gameObject != null) gameObject.SetActive(false);
            else if (action == ParticleSystemStopAction.Destroy && gameObject != null) Object.Destroy(gameObject);
            else if (action == ParticleSystemStopAction.Callback && gameObject != null) gameObject.SendMessage("OnParticleSystemStopped", SendMessageOptions.DontRequireReceiver);
        }

        private IEnumerable<ParticleSystem> Systems(bool withChildren)
        {
            if (!withChildren) { yield return this; yield break; }
            foreach (var ps in GetComponentsInChildren<ParticleSystem>(true)) yield return ps;
        }

        public bool isPlaying { get { Sync(); return m_Playing && !m_Paused; } }
        public bool isEmitting { get { Sync(); return m_Playing && !m_Paused && m_Emitting; } }
        public bool isStopped { get { Sync(); return !m_Playing && !m_Paused; } }
        public bool isPaused { get { Sync(); return m_Paused; } }
        public bool IsAlive() { return IsAlive(true); }
        public bool IsAlive(bool withChildren)
        {
            foreach (var ps in Systems(withChildren)) { ps.Sync(); if (ps.m_Playing || ps.m_Paused) return true; }
            return false;
        }
        public float time { get { Sync(); return m_Settings.loop && m_Settings.duration > 0f ? m_Time % m_Settings.duration : Mathf.Min(m_Time, m_Settings.duration); } set { Sync(); m_Time = Mathf.Max(0f, value); } }
        public int particleCount
        {
            get
            {
                Sync();
                if (!m_Playing && !m_Paused) return m_ExtraParticles;
                if (!m_Settings.emissionEnabled) return m_ExtraParticles;
                float alive = Mathf.Min(Mathf.Max(0f, m_Time - Delay), Lifetime);
                // Unity counts live particles. This stub returns an estimate instead: the seconds
                // since the start delay, capped at the lifetime, times the rate, rounded up, plus
                // any emitted extras, capped at maxParticles. For example, with rate 10, delay 0
                // and m_Time 0.25, it gives ceil(2.5) = 3. The rate is read as constant even while
                // emission is stopped.
                return Mathf.Min(m_Settings.maxParticles, Mathf.CeilToInt(alive * m_Settings.rateOverTime.constantMax) + m_ExtraParticles);
            }
        }
        public float totalTime { get { Sync(); return m_Time; } }
        public uint randomSeed { get; set; }
        public bool useAutoRandomSeed { get; set; } = true;

        public void Play() { Play(true); }
        public void Play(bool withChildren)
        {
            foreach (var ps in Systems(withChildren))
            {
                ps.Sync();
                if (ps.m_Paused) { ps.m_Paused = false; continue; }
                if (ps.m_Playing && ps.m_Emitting) continue;
                ps.m_Playing = true;
                ps.m_Emitting = true;
                ps.m_Time = ps.m_Settings.prewarm && ps.m_Settings.loop ? ps.m_Settings.duration : 0f;
                ps.m_EmitStopTime = float.MaxValue;
                ps.m_LastFrame = Time.frameCount;
            }
        }
        public void Stop() { Stop(true, ParticleSystemStopBehavior.StopEmitting); }
        public void Stop(bool withChildren) { Stop(withChildren, ParticleSystemStopBehavior.StopEmitting); }
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
        {
            foreach (var ps in Systems(withChildren))
            {
                ps.Sync();
                ps.m_Paused = false;
                if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear) { ps.m_Playing = false; ps.m_Emitting = false; ps.m_ExtraParticles = 0; ps.m_Time = 0f; continue; }
                if (!ps.m_Playing) continue;
                ps.m_Emitting = false;
                ps.m_EmitStopTime = Mathf.Min(ps.m_EmitStopTime, ps.m_Time);
                if (ps.m_Time >= ps.EndOfLastParticle) ps.Finish();
            }
        }
        public void Pause() { Pause(true); }
        public void Pause(bool withChildren)
        {
            foreach (var ps in Systems(withChildren)) { ps.Sync(); if (ps.m_Playing) ps.m_Paused = true; }
        }
        public void Clear() { Clear(true); }
        public void Clear(bool withChildren)
        {
            foreach (var ps in Systems(withChildren)) { ps.Sync(); ps.m_ExtraParticles = 0; if (!ps.m_Emitting) { ps.m_Playing = false; ps.m_Paused = false; } }
        }
        public void Emit(int count)
        {
            Sync();
            // Unlike Unity, particles emitted here never expire one by one. They stay in the count
            // until Clear, Stop with StopEmittingAndClear, a restarting Simulate, or Finish. A
            // negative count adds nothing.
            m_ExtraParticles = Mathf.Min(m_Settings.maxParticles, m_ExtraParticles + Math.Max(0, count));
        }

        public void Simulate(float t) { Simulate(t, true, true, true); }
        public void Simulate(float t, bool withChildren) { Simulate(t, withChildren, true, true); }
        public void Simulate(float t, bool withChildren, bool restart) { Simulate(t, withChildren, restart, true); }
        /// <summary>Fast-forwards by t seconds (from the start when restart) and leaves the system paused, as Unity does.</summary>
        public void Simulate(float t, bool withChildren, bool restart, bool fixedTimeStep)
        {
            foreach (var ps in Systems(withChildren))
            {
                ps.Sync();
                if (restart || !ps.m_Playing)
                {
                    ps.m_Playing = true;
                    ps.m_Emitting = true;
                    ps.m_Time = 0f;
                    ps.m_EmitStopTime = float.MaxValue;
                    ps.m_ExtraParticles = 0;
                }
                ps.m_Paused = false;
                ps.Advance(Mathf.Max(0f, t) * ps.m_Settings.simulationSpeed);
                if (ps.m_Playing) ps.m_Paused = true;
                ps.m_LastFrame = Time.frameCount;
            }
        }

        internal override void ResetRuntimeState() { m_Settings = m_Settings.Clone(); m_Playing = m_Paused = m_Emitting = false; m_Time = 0f; m_LastFrame = -1; m_ExtraParticles = 0; }
        internal override void EngineOnCreated() { if (m_Settings.playOnAwake && gameObject != null && gameObject.activeInHierarchy && !m_Playing) Play(false); }
    }

    public sealed class ParticleSystemRenderer : Renderer
    {
        public ParticleSystemRenderMode renderMode { get; set; }
        public ParticleSystemSortMode sortMode { get; set; }
        public float lengthScale { get; set; } = 2f;
        public float velocityScale { get; set; }
        public float minParticleSize { get; set; }
        public float maxParticleSize { get; set; } = 0.5f;
        public Mesh mesh { get; set; }
        public Material trailMaterial { get; set; }
    }
}
