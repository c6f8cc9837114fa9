// Stand-in for Unity's AudioSource and AudioListener: nothing is heard; a source keeps its settings and plays its clip
// in game-independent (real-time-since-startup) time: isPlaying stays true until the clip's length has elapsed (scaled by
// pitch), until Stop/Pause, or forever when looping; one-shots count too.
using System;

namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }
    public enum AudioVelocityUpdateMode { Auto = 0, Fixed = 1, Dynamic = 2 }

    public sealed class AudioSource : Behaviour
    {
        private AudioClip m_Clip;
        private bool m_Playing;
        private bool m_Paused;
        private double m_StartTime;    // realtime when position 0 of the current play would have been
        private float m_PausedAt;
        private double m_OneShotEnd;
        private float m_Pitch = 1f;
        private float m_Volume = 1f;

        public AudioClip clip { get { return m_Clip; } set { if (m_Clip != value) { m_Clip = value; m_Playing = false; m_Paused = false; } } }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        public float pitch { get { return m_Pitch; } set { m_Pitch = value; } }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float spatialBlend { get; set; }
        public float panStereo { get; set; }
        public int priority { get; set; } = 128;
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public float dopplerLevel { get; set; } = 1f;
        public float spread { get; set; }
        public float reverbZoneMix { get; set; } = 1f;
        public AudioRolloffMode rolloffMode { get; set; }
        public AudioVelocityUpdateMode velocityUpdateMode { get; set; }
        public bool bypassEffects { get; set; }
        public bool bypassListenerEffects { get; set; }
        public bool bypassReverbZones { get; set; }
        public bool ignoreListenerVolume { get; set; }
        public bool ignoreListenerPause { get; set; }
        public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }

        private static double Now { get { return Time.realtimeSinceStartup; } }
        private float ClipLength { get { return m_Clip != null ? m_Clip.length : 0f; } }
        private float Rate { get { return Mathf.Abs(m_Pitch) < 1e-6f ? 0f : Mathf.Abs(m_Pitch); } }

        private bool ListenerPaused { get { return AudioListener.pause && !ignoreListenerPause; } }

        /// <summary>Seconds into the clip of the current play (not wrapped).</summary>
        private double RawPosition
        {
            get
            {
                if (m_Paused) return m_PausedAt;
                return (Now - m_StartTime) * Rate;
            }
        }

        private bool MainPlaying
        {
            get
            {
                if (!m_Playing || m_Clip == null) return false;
                if (m_Paused) return false;
                if (loop) return true;
                if (RawPosition < ClipLength) return true;
                m_Playing = false;
                return false;
            }
        }

        public bool isPlaying
        {
            get
            {
                if (!isActiveAndEnabled) return false;
                return MainPlaying || (!m_Paused && Now < m_OneShotEnd);
            }
        }

        public bool isVirtual { get { return false; } }

        public float time
        {
            get
            {
                if (!m_Playing && !m_Paused) return 0f;
                float len = ClipLength;
                double p = RawPosition;
                if (len <= 0f) return 0f;
                if (loop) p %= len;
                return (float)Math.Min(p, len);
            }
            set
            {
                float v = Mathf.Max(0f, value);
                if (m_Paused) m_PausedAt = v;
                else m_StartTime = Now - (Rate > 0f ? v / Rate : 0f);
            }
        }
        public int timeSamples
        {
            get { return m_Clip != null ? (int)(time * m_Clip.frequency) : 0; }
            set { if (m_Clip != null && m_Clip.frequency > 0) time = value / (float)m_Clip.frequency; }
        }

        public void Play()
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            m_Playing = m_Clip != null;
            m_Paused = false;
            m_StartTime = Now;
        }
        public void Play(ulong delay) { Play(); if (m_Clip != null && m_Clip.frequency > 0) m_StartTime = Now + delay / (double)m_Clip.frequency; }
        public void PlayDelayed(float delay) { Play(); m_StartTime = Now + Math.Max(0f, delay); }
        /// <summary>
        /// The scheduled time is ignored and play starts now; Unity starts at the given DSP time,
        /// and here the two setters below change nothing.
        /// </summary>
        public void PlayScheduled(double time) { Play(); }
        public void SetScheduledStartTime(double time) { }
        public void SetScheduledEndTime(double time) { }

        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null || !isActiveAndEnabled) return;
            double end = Now + (Rate > 0f ? clip.length / Rate : 0f);
            if (end > m_OneShotEnd) m_OneShotEnd = end;
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { PlayClipAtPoint(clip, position, 1f); }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            if (clip == null) return;
            var go = new GameObject("One shot audio");
            go.transform.position = position;
            var src = go.AddComponent<AudioSource>();
            src.clip = clip;
            src.volume = volume;
            src.spatialBlend = 1f;
            src.Play();
            Destroy(go, clip.length * (Time.timeScale < 0.01f ? 0.01f : Time.timeScale));
        }

        public void Stop()
        {
            m_Playing = false;
            m_Paused = false;
            m_OneShotEnd = 0;
        }
        public void Stop(bool stopOneShots) { m_Playing = false; m_Paused = false; if (stopOneShots) m_OneShotEnd = 0; }

        public void Pause()
        {
            if (!MainPlaying) return;
            m_PausedAt = (float)RawPosition;
            m_Paused = true;
        }
        public void UnPause()
        {
            if (!m_Paused) return;
            m_Paused = false;
            m_StartTime = Now - (Rate > 0f ? m_PausedAt / Rate : 0f);
        }

        /// <summary>
        /// Fills the buffer with zeros, whereas Unity fills it with the audio currently being
        /// played.
        /// </summary>
        public void GetOutputData(float[] samples, int channel) { Array.Clear(samples, 0, samples.Length); }
        public void GetSpectrumData(float[] samples, int channel, FFTWindow window) { Array.Clear(samples, 0, samples.Length); }

        // A disabled or deactivated source stops (Unity's OnDisable); copies made by Instantiate start silent.
        internal override void EngineOnEnabledChanged() { if (!enabled) Stop(); else if (playOnAwake && gameObject.activeInHierarchy) Play(); }
        internal override void ResetRuntimeState() { m_Playing = false; m_Paused = false; m_OneShotEnd = 0; }
    }

    public enum FFTWindow { Rectangular = 0, Triangle = 1, Hamming = 2, Hanning = 3, Blackman = 4, BlackmanHarris = 5 }

    public sealed class AudioListener : Behaviour
    {
        private static float s_Volume = 1f;
        public static float volume { get { return s_Volume; } set { s_Volume = Mathf.Clamp01(value); } }
        public static bool pause { get; set; }
        public AudioVelocityUpdateMode velocityUpdateMode { get; set; }
        public static void GetOutputData(float[] samples, int channel) { Array.Clear(samples, 0, samples.Length); }
        public static void GetSpectrumData(float[] samples, int channel, FFTWindow window) { Array.Clear(samples, 0, samples.Length); }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object { public AudioMixer audioMixer { get; internal set; } }
    public class AudioMixer : Object
    {
        private readonly System.Collections.Generic.Dictionary<string, float> m_Floats = new System.Collections.Generic.Dictionary<string, float>();
        public AudioMixerGroup outputAudioMixerGroup { get; set; }
        /// <summary>
        /// Any name is accepted and true is always returned, whereas Unity returns false when the
        /// mixer exposes no parameter with that name.
        /// </summary>
        public bool SetFloat(string name, float value) { m_Floats[name] = value; return true; }
        public bool GetFloat(string name, out float value) { return m_Floats.TryGetValue(name, out value); }
        public bool ClearFloat(string name) { return m_Floats.Remove(name); }
        /// <summary>
        /// Always empty here, whereas Unity returns the groups whose paths match.
        /// </summary>
        public AudioMixerGroup[] FindMatchingGroups(string subPath) { return new AudioMixerGroup[0]; }
    }
}
