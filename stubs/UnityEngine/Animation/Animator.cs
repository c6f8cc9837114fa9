// Stand-in for Unity's Animator and its value types (AnimatorStateInfo, AnimatorClipInfo, AnimatorControllerParameter...).
// No controller graph exists: the Animator keeps the parameters the code sets and the state last played (Play/CrossFade),
// whose time advances with the frames while the Animator is enabled on an active object. State lengths come from the
// controller's clips of the same name, else 1 s.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorCullingMode { AlwaysAnimate = 0, CullUpdateTransforms = 1, CullCompletely = 2 }
    public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1, UnscaledTime = 2 }
    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

    public struct AnimatorStateInfo
    {
        internal int m_FullPath, m_Name, m_Path;
        internal float m_NormalizedTime, m_Length, m_Speed, m_SpeedMultiplier;
        internal bool m_Loop;
        internal string m_StateName;

        public bool IsName(string name)
        {
            int hash = Animator.StringToHash(name);
            return hash == m_FullPath || hash == m_Name || hash == m_Path;
        }
        public int fullPathHash { get { return m_FullPath; } }
        public int nameHash { get { return m_Path; } }
        public int shortNameHash { get { return m_Name; } }
        public float normalizedTime { get { return m_NormalizedTime; } }
        public float length { get { return m_Length; } }
        public float speed { get { return m_Speed; } }
        public float speedMultiplier { get { return m_SpeedMultiplier; } }
        /// <summary>
        /// The tag hash is always 0 and IsTag is always false here, whereas Unity reports the tag
        /// set on the state in the controller.
        /// </summary>
        public int tagHash { get { return 0; } }
        public bool IsTag(string tag) { return false; }
        public bool loop { get { return m_Loop; } }
    }

    public struct AnimatorClipInfo
    {
        internal AnimationClip m_Clip;
        internal float m_Weight;
        public AnimationClip clip { get { return m_Clip; } }
        public float weight { get { return m_Weight; } }
    }

    /// <summary>
    /// Every member returns a fixed empty value, because no transitions ever run here; Unity
    /// describes the transition in progress on the layer.
    /// </summary>
    public struct AnimatorTransitionInfo
    {
        public bool IsName(string name) { return false; }
        public bool IsUserName(string name) { return false; }
        public int fullPathHash { get { return 0; } }
        public int nameHash { get { return 0; } }
        public float normalizedTime { get { return 0f; } }
        public bool anyState { get { return false; } }
    }

    public class AnimatorControllerParameter
    {
        public string name { get; set; }
        public int nameHash { get { return Animator.StringToHash(name); } }
        public AnimatorControllerParameterType type { get; set; }
        public float defaultFloat { get; set; }
        public int defaultInt { get; set; }
        public bool defaultBool { get; set; }
    }

    /// <summary>
    /// The avatar always reports valid and never humanoid, unlike Unity, which reads both from the
    /// avatar asset.
    /// </summary>
    public class Avatar : Object { public bool isValid { get { return true; } } public bool isHuman { get { return false; } } }

    public class Animator : Behaviour
    {
        private static readonly Dictionary<int, string> s_HashNames = new Dictionary<int, string>();

        /// <summary>Unity's name hash (CRC32 of the UTF-8 name, as an int); the name is remembered for Play(hash).</summary>
        public static int StringToHash(string name)
        {
            if (name == null) name = "";
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
            }
            int hash = unchecked((int)~crc);
            lock (s_HashNames) s_HashNames[hash] = name;
            return hash;
        }

        private readonly Dictionary<string, object> m_Params = new Dictionary<string, object>();
        private readonly Dictionary<int, float> m_LayerWeights = new Dictionary<int, float>();
        private string m_State = "";
        private float m_StateTime;
        private bool m_HasState;

        public float speed { get; set; } = 1f;
        private RuntimeAnimatorController m_Controller;
        /// <summary>The controller; an Animator on a placeholder object (a prefab not on disk) gets a blank one (no clips).</summary>
        public RuntimeAnimatorController runtimeAnimatorController
        {
            get
            {
                if (m_Controller == null && gameObject != null && gameObject.m_IsPlaceholder)
                    m_Controller = new RuntimeAnimatorController { name = gameObject.name };
                return m_Controller;
            }
            set { m_Controller = value; }
        }
        public Avatar avatar { get; set; }
        public bool applyRootMotion { get; set; }
        public AnimatorCullingMode cullingMode { get; set; }
        public AnimatorUpdateMode updateMode { get; set; }
        public bool keepAnimatorControllerStateOnDisable { get; set; }
        public bool fireEvents { get; set; } = true;
        public bool logWarnings { get; set; } = true;
        public bool stabilizeFeet { get; set; }
        public bool isInitialized { get { return isActiveAndEnabled; } }
        public bool hasBoundPlayables { get { return false; } }
        public bool isHuman { get { return false; } }
        /// <summary>
        /// There is always exactly one layer here, whatever the controller has, so only "Base
        /// Layer" resolves to an index.
        /// </summary>
        public int layerCount { get { return 1; } }
        public float playbackTime { get { return m_StateTime; } }
        /// <summary>
        /// Root motion is never computed: the deltas and velocity stay zero, whereas Unity reports
        /// the motion of the last evaluated frame.
        /// </summary>
        public Vector3 deltaPosition { get { return Vector3.zero; } }
        public Quaternion deltaRotation { get { return Quaternion.identity; } }
        public Vector3 velocity { get { return Vector3.zero; } }
        /// <summary>
        /// The list is built from the values the code has set, and each current value is reported
        /// as its default; Unity lists the controller's declared parameters with their declared
        /// defaults.
        /// </summary>
        public AnimatorControllerParameter[] parameters
        {
            get
            {
                var list = new List<AnimatorControllerParameter>();
                foreach (var kv in m_Params)
                {
                    var p = new AnimatorControllerParameter { name = kv.Key };
                    if (kv.Value is float) { p.type = AnimatorControllerParameterType.Float; p.defaultFloat = (float)kv.Value; }
                    else if (kv.Value is int) { p.type = AnimatorControllerParameterType.Int; p.defaultInt = (int)kv.Value; }
                    else if (kv.Value is TriggerFlag) { p.type = AnimatorControllerParameterType.Trigger; }
                    else { p.type = AnimatorControllerParameterType.Bool; p.defaultBool = (bool)kv.Value; }
                    list.Add(p);
                }
                return list.ToArray();
            }
        }
        public int parameterCount { get { return m_Params.Count; } }

        private sealed class TriggerFlag { public bool set; }

        /// <summary>Name of the state last played ("" before any Play): for the player's tree dump and tests.</summary>
        public string currentStateName { get { return m_State; } }

        private static string NameOf(int hash)
        {
            string n;
            lock (s_HashNames) return s_HashNames.TryGetValue(hash, out n) ? n : hash.ToString();
        }

        // ---- parameters ----
        public void SetFloat(string name, float value) { m_Params[name] = value; }
        /// <summary>
        /// Damping is ignored and the value is set at once, while Unity moves the value toward the
        /// target over dampTime.
        /// </summary>
        public void SetFloat(string name, float value, float dampTime, float deltaTime) { m_Params[name] = value; }
        public void SetFloat(int id, float value) { SetFloat(NameOf(id), value); }
        public float GetFloat(string name) { object v; return m_Params.TryGetValue(name, out v) && v is float ? (float)v : 0f; }
        public float GetFloat(int id) { return GetFloat(NameOf(id)); }
        public void SetInteger(string name, int value) { m_Params[name] = value; }
        public void SetInteger(int id, int value) { SetInteger(NameOf(id), value); }
        public int GetInteger(string name) { object v; return m_Params.TryGetValue(name, out v) && v is int ? (int)v : 0; }
        public int GetInteger(int id) { return GetInteger(NameOf(id)); }
        public void SetBool(string name, bool value) { m_Params[name] = value; }
        public void SetBool(int id, bool value) { SetBool(NameOf(id), value); }
        public bool GetBool(string name)
        {
            object v;
            if (!m_Params.TryGetValue(name, out v)) return false;
            if (v is bool) return (bool)v;
            var t = v as TriggerFlag;
            return t != null && t.set;
        }
        public bool GetBool(int id) { return GetBool(NameOf(id)); }
        /// <summary>Sets the trigger; with no controller graph to consume it, it stays set until ResetTrigger.</summary>
        public void SetTrigger(string name) { m_Params[name] = new TriggerFlag { set = true }; }
        public void SetTrigger(int id) { SetTrigger(NameOf(id)); }
        public void ResetTrigger(string name) { m_Params[name] = new TriggerFlag { set = false }; }
        public void ResetTrigger(int id) { ResetTrigger(NameOf(id)); }
        /// <summary>True while the trigger is set (for tests and the tree dump).</summary>
        public bool IsTriggerSet(string name) { object v; return m_Params.TryGetValue(name, out v) && v is TriggerFlag && ((TriggerFlag)v).set; }
        public bool IsParameterControlledByCurve(string name) { return false; }

        // ---- layers ----
        public string GetLayerName(int layerIndex) { return layerIndex == 0 ? "Base Layer" : "Layer " + layerIndex; }
        public int GetLayerIndex(string layerName) { return layerName == "Base Layer" ? 0 : -1; }
        public float GetLayerWeight(int layerIndex) { float w; return layerIndex == 0 ? 1f : (m_LayerWeights.TryGetValue(layerIndex, out w) ? w : 0f); }
        public void SetLayerWeight(int layerIndex, float weight) { m_LayerWeights[layerIndex] = weight; }

        // ---- states ----
        private float LengthOf(string state)
        {
            var rac = m_Controller;
            if (rac != null)
            {
                AnimationClip[] clips = null;
                try { clips = rac.animationClips; } catch (Exception) { }
                if (clips != null)
                {
                    foreach (var c in clips) if (c != null && c.name == state && c.length > 0f) return c.length;
                    foreach (var c in clips) if (c != null && c.name != null && c.name.EndsWith(state, StringComparison.Ordinal) && c.length > 0f) return c.length;
                }
            }
            return 1f;
        }

        private static string ShortName(string stateName)
        {
            int dot = stateName.LastIndexOf('.');
            return dot >= 0 ? stateName.Substring(dot + 1) : stateName;
        }

        public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
        public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }
        /// <summary>Enters the state (restarting it unless it is already the current state and no time is given).</summary>
        public void Play(string stateName, int layer, float normalizedTime)
        {
            string s = ShortName(stateName ?? "");
            if (float.IsNegativeInfinity(normalizedTime))
            {
                if (m_HasState && s == m_State) return;
                normalizedTime = 0f;
            }
            m_State = s;
            m_HasState = true;
            m_StateTime = normalizedTime * LengthOf(s);
        }
        public void Play(int stateNameHash) { Play(NameOf(stateNameHash), -1, float.NegativeInfinity); }
        public void Play(int stateNameHash, int layer) { Play(NameOf(stateNameHash), layer, float.NegativeInfinity); }
        public void Play(int stateNameHash, int layer, float normalizedTime) { Play(NameOf(stateNameHash), layer, normalizedTime); }
        public void PlayInFixedTime(string stateName, int layer = -1, float fixedTime = float.NegativeInfinity)
        {
            float len = LengthOf(ShortName(stateName ?? ""));
            Play(stateName, layer, float.IsNegativeInfinity(fixedTime) ? fixedTime : fixedTime / len);
        }
        /// <summary>
        /// The transition duration is ignored and the state is entered at once, so IsInTransition
        /// stays false; Unity blends over the given duration.
        /// </summary>
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity)
        {
            Play(stateName, layer, float.IsNegativeInfinity(normalizedTimeOffset) ? 0f : normalizedTimeOffset);
        }
        public void CrossFade(int stateHashName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity)
        {
            CrossFade(NameOf(stateHashName), normalizedTransitionDuration, layer, normalizedTimeOffset);
        }
        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration, int layer = -1, float fixedTimeOffset = 0f)
        {
            float len = LengthOf(ShortName(stateName ?? ""));
            Play(stateName, layer, fixedTimeOffset / len);
        }
        /// <summary>
        /// Every state id counts as present here, unlike Unity, which checks the layer's state
        /// machine.
        /// </summary>
        public bool HasState(int layerIndex, int stateID) { return true; }

        /// <summary>
        /// Unlike Unity, which reads these values from the controller's state, the speed is always
        /// 1 and loop is always false.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            float len = m_HasState ? LengthOf(m_State) : 1f;
            return new AnimatorStateInfo
            {
                m_StateName = m_State,
                m_Name = StringToHash(m_State),
                m_FullPath = StringToHash("Base Layer." + m_State),
                m_Path = StringToHash("Base Layer." + m_State),
                m_Length = len,
                m_NormalizedTime = m_HasState && len > 0f ? m_StateTime / len : 0f,
                m_Speed = 1f,
                m_SpeedMultiplier = speed,
                m_Loop = false
            };
        }
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
        public AnimatorTransitionInfo GetAnimatorTransitionInfo(int layerIndex) { return new AnimatorTransitionInfo(); }
        public bool IsInTransition(int layerIndex) { return false; }
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            var rac = runtimeAnimatorController;
            if (!m_HasState || rac == null) return new AnimatorClipInfo[0];
            foreach (var c in rac.animationClips) if (c != null && c.name == m_State) return new[] { new AnimatorClipInfo { m_Clip = c, m_Weight = 1f } };
            return new AnimatorClipInfo[0];
        }
        public int GetCurrentAnimatorClipInfoCount(int layerIndex) { return GetCurrentAnimatorClipInfo(layerIndex).Length; }
        public AnimatorClipInfo[] GetNextAnimatorClipInfo(int layerIndex) { return new AnimatorClipInfo[0]; }

        /// <summary>Returns to the default state: parameters cleared, no current state.</summary>
        public void Rebind()
        {
            m_Params.Clear();
            m_State = "";
            m_HasState = false;
            m_StateTime = 0f;
        }
        /// <summary>
        /// These calls do nothing here, whereas Unity writes defaults, records or replays frames,
        /// or applies root motion.
        /// </summary>
        public void WriteDefaultValues() { }
        public void StartPlayback() { }
        public void StopPlayback() { }
        public void StartRecording(int frameCount) { }
        public void StopRecording() { }
        public void ApplyBuiltinRootMotion() { }
        /// <summary>
        /// Always null, since no avatar rig exists; Unity returns the mapped bone for a humanoid
        /// avatar.
        /// </summary>
        public Transform GetBoneTransform(HumanBodyBones humanBoneId) { return null; }

        /// <summary>Advances the current state by deltaTime (scaled by speed), as Unity's manual Animator.Update.</summary>
        public void Update(float deltaTime)
        {
            if (m_HasState) m_StateTime += deltaTime * speed;
        }

        internal void Step(float scaledDt, float unscaledDt)
        {
            if (!isActiveAndEnabled) return;
            Update(updateMode == AnimatorUpdateMode.UnscaledTime ? unscaledDt : scaledDt);
        }

        // Unity resets the state machine when the Animator is disabled (unless keepAnimatorControllerStateOnDisable).
        internal override void EngineOnEnabledChanged()
        {
            if (!enabled && !keepAnimatorControllerStateOnDisable) { m_State = ""; m_HasState = false; m_StateTime = 0f; }
        }
        internal override void EngineOnCreated() { RestFrame.Register(this); }
        internal override void EngineOnDestroy() { RestFrame.Unregister(this); }
    }

    public enum HumanBodyBones { Hips = 0, Head = 10, LeftHand = 17, RightHand = 18, LastBone = 55 }

    /// <summary>
    /// Play and CrossFade here call none of these callbacks, whereas Unity calls them as states are
    /// entered, updated and exited.
    /// </summary>
    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }
}
