// Stand-in for Unity's Component, Behaviour and MonoBehaviour: components on a GameObject, enabled state,
// the script lifecycle (called by EngineLoop by reflection, private methods included), Invoke* and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Component forwards each component lookup and message to its GameObject. A MonoBehaviour
    /// registers with EngineLoop when constructed and again when Instantiate resets a copy.
    /// Activation.UpdateBehaviour then calls Awake once the GameObject is live, calls OnEnable or
    /// OnDisable as the enabled-and-live state flips, and stops coroutines when the object is no
    /// longer live; other Behaviours get EngineOnEnabledChanged through NotifyEngineState. Invoke
    /// and StartCoroutine record each entry both on the behaviour and in EngineLoop's shared lists.
    /// Cancelling an invoke marks the shared entry cancelled and drops it only from the behaviour's
    /// own list. ScriptCalls finds script methods by reflection, caches them per type, sends
    /// exceptions to EngineLoop.ReportException and starts a coroutine from any IEnumerator result.
    /// </summary>
    public class Component : Object
    {
        internal GameObject m_GameObject;
        /// <summary>Added by the placeholder rule (GetComponent on a placeholder), not by the code.</summary>
        internal bool m_PlaceholderAdded;

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject != null ? m_GameObject.m_Transform : null; } }
        public string tag { get { return m_GameObject.tag; } set { m_GameObject.tag = value; } }
        public bool CompareTag(string tag) { return m_GameObject != null && m_GameObject.m_Tag == tag; }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
        public Component GetComponent(string type) { return m_GameObject.GetComponent(type); }
        public bool TryGetComponent<T>(out T component) { return m_GameObject.TryGetComponent(out component); }
        public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
        public void GetComponents<T>(List<T> results) { m_GameObject.GetComponents(results); }
        public Component[] GetComponents(Type type) { return m_GameObject.GetComponents(type); }
        public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentInChildren<T>(includeInactive); }
        public Component GetComponentInChildren(Type t) { return m_GameObject.GetComponentInChildren(t, false); }
        public Component GetComponentInChildren(Type t, bool includeInactive) { return m_GameObject.GetComponentInChildren(t, includeInactive); }
        public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
        public void GetComponentsInChildren<T>(List<T> results) { m_GameObject.GetComponentsInChildren(false, results); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { m_GameObject.GetComponentsInChildren(includeInactive, results); }
        public Component[] GetComponentsInChildren(Type t) { return m_GameObject.GetComponentsInChildren(t, false); }
        public Component[] GetComponentsInChildren(Type t, bool includeInactive) { return m_GameObject.GetComponentsInChildren(t, includeInactive); }
        public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(false); }
        public T GetComponentInParent<T>(bool includeInactive) { return m_GameObject.GetComponentInParent<T>(includeInactive); }
        public Component GetComponentInParent(Type t) { return m_GameObject.GetComponentInParent(t, false); }
        public T[] GetComponentsInParent<T>() { return m_GameObject.GetComponentsInParent<T>(false); }
        public T[] GetComponentsInParent<T>(bool includeInactive) { return m_GameObject.GetComponentsInParent<T>(includeInactive); }

        public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { m_GameObject.SendMessage(methodName, value); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { m_GameObject.SendMessage(methodName, value, options); }
        public void SendMessage(string methodName, SendMessageOptions options) { m_GameObject.SendMessage(methodName, options); }
        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { m_GameObject.BroadcastMessage(methodName, parameter, options); }
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { m_GameObject.SendMessageUpwards(methodName, value, options); }

        // Hooks for the other engine stand-ins (same assembly):
        // after AddComponent / Instantiate made this component (and its GameObject is set up),
        internal virtual void EngineOnCreated() { }
        // on a copy made by Instantiate (fields already copied from `original`),
        internal virtual void EngineOnCloned(Component original) { }
        // when the component or its GameObject is destroyed.
        internal virtual void EngineOnDestroy() { }
        // on a Behaviour that is not a MonoBehaviour, when it becomes enabled-and-live (enabled, its GameObject active in a loaded
        // scene) or stops being so; called on the transition only (a component added live gets one call).
        internal virtual void EngineOnEnabledChanged() { }
        // clears per-instance engine state on a copy made by Instantiate.
        internal virtual void ResetRuntimeState() { }
    }

    public class Behaviour : Component
    {
        internal bool m_Enabled = true;
        internal bool m_HookLive;

        // Calls EngineOnEnabledChanged when the enabled-and-live state of a non-script behaviour changed.
        internal void NotifyEngineState()
        {
            bool now = !m_Destroyed && m_Enabled && m_GameObject != null && m_GameObject.IsLive && !m_GameObject.m_Destroying;
            if (now == m_HookLive) return;
            m_HookLive = now;
            EngineOnEnabledChanged();
        }

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                MonoBehaviour mb = this as MonoBehaviour;
                if (mb != null) Activation.UpdateBehaviour(mb);
                else NotifyEngineState();
            }
        }

        internal override void ResetRuntimeState() { m_HookLive = false; }

        public bool isActiveAndEnabled { get { return m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_Started;
        internal bool m_OnEnableCalled;
        internal List<Coroutine> m_Coroutines;
        internal List<InvokeEntry> m_Invokes;

        /// <summary>
        /// Registers every instance, including one made with new, whereas Unity warns against
        /// creating a MonoBehaviour with new.
        /// </summary>
        public MonoBehaviour()
        {
            EngineLoop.RegisterBehaviour(this);
        }

        internal override void ResetRuntimeState()
        {
            base.ResetRuntimeState();
            m_Awoken = false;
            m_Started = false;
            m_OnEnableCalled = false;
            m_Coroutines = null;
            m_Invokes = null;
            EngineLoop.RegisterBehaviour(this);
        }

        public bool useGUILayout { get; set; }

        public static void print(object message) { Debug.Log(message); }

        // ---- Invoke ----

        public void Invoke(string methodName, float time) { AddInvoke(methodName, time, -1f); }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            if (repeatRate <= 1E-05f && repeatRate != 0f) throw new UnityException("Invoke repeat rate has to be larger than 0.00001F");
            AddInvoke(methodName, time, repeatRate <= 0f ? 1E-05f : repeatRate);
        }

        void AddInvoke(string methodName, float time, float repeat)
        {
            if (m_Destroyed) return;
            InvokeEntry e = new InvokeEntry { owner = this, method = methodName, due = Time.s_Time + Math.Max(0f, time), repeat = repeat };
            if (m_Invokes == null) m_Invokes = new List<InvokeEntry>();
            m_Invokes.Add(e);
            EngineLoop.s_Invokes.Add(e);
        }

        public void CancelInvoke()
        {
            if (m_Invokes == null) return;
            foreach (InvokeEntry e in m_Invokes) e.cancelled = true;
            m_Invokes.Clear();
        }

        public void CancelInvoke(string methodName)
        {
            if (m_Invokes == null) return;
            for (int i = m_Invokes.Count - 1; i >= 0; i--)
                if (m_Invokes[i].method == methodName) { m_Invokes[i].cancelled = true; m_Invokes.RemoveAt(i); }
        }

        public bool IsInvoking()
        {
            return m_Invokes != null && m_Invokes.Count > 0;
        }

        public bool IsInvoking(string methodName)
        {
            if (m_Invokes == null) return false;
            foreach (InvokeEntry e in m_Invokes) if (e.method == methodName) return true;
            return false;
        }

        // ---- coroutines ----

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            return StartCoroutineInternal(routine, null);
        }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = ScriptCalls.FindMethod(GetType(), methodName, value);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator routine;
            try { routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[] { value }); }
            catch (TargetInvocationException e) { EngineLoop.ReportException(e.InnerException ?? e); return null; }
            return StartCoroutineInternal(routine, methodName);
        }

        Coroutine StartCoroutineInternal(IEnumerator routine, string methodName)
        {
            if (m_Destroyed || m_GameObject == null) return null;
            if (!m_GameObject.IsLive)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine(this, routine, methodName);
            if (m_Coroutines == null) m_Coroutines = new List<Coroutine>();
            m_Coroutines.Add(co);
            EngineLoop.s_Coroutines.Add(co);
            CoroutineRunner.Step(co);
            return co;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            if (routine == null || m_Coroutines == null) return;
            foreach (Coroutine c in m_Coroutines.ToArray()) if (ReferenceEquals(c.m_Routine, routine)) c.Finish();
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine == null || m_Coroutines == null) return;
            if (routine.m_Owner == this) routine.Finish();
        }

        public void StopCoroutine(string methodName)
        {
            if (m_Coroutines == null) return;
            foreach (Coroutine c in m_Coroutines.ToArray()) if (c.m_MethodName == methodName) c.Finish();
        }

        public void StopAllCoroutines()
        {
            if (m_Coroutines == null) return;
            foreach (Coroutine c in m_Coroutines.ToArray()) c.Finish();
            m_Coroutines.Clear();
        }
    }

    internal sealed class InvokeEntry
    {
        public MonoBehaviour owner;
        public string method;
        public double due;
        public float repeat;
        public bool cancelled;
    }

    // The script messages of one MonoBehaviour type, found by name as Unity does (any access level, base classes included).
    internal sealed class ScriptCalls
    {
        public MethodInfo Awake, OnEnable, Start, Update, FixedUpdate, LateUpdate, OnDisable, OnDestroy;

        static readonly Dictionary<Type, ScriptCalls> s_Cache = new Dictionary<Type, ScriptCalls>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static ScriptCalls Of(MonoBehaviour mb)
        {
            Type t = mb.GetType();
            ScriptCalls sc;
            if (s_Cache.TryGetValue(t, out sc)) return sc;
            sc = new ScriptCalls
            {
                Awake = Find(t, "Awake"), OnEnable = Find(t, "OnEnable"), Start = Find(t, "Start"), Update = Find(t, "Update"),
                FixedUpdate = Find(t, "FixedUpdate"), LateUpdate = Find(t, "LateUpdate"), OnDisable = Find(t, "OnDisable"),
                OnDestroy = Find(t, "OnDestroy"),
            };
            s_Cache[t] = sc;
            return sc;
        }

        static MethodInfo Find(Type t, string name, params Type[] args)
        {
            for (Type x = t; x != null && x != typeof(MonoBehaviour) && x != typeof(object); x = x.BaseType)
            {
                MethodInfo m = x.GetMethod(name, Flags, null, args, null);
                if (m != null && !m.IsStatic && !m.IsAbstract) return m;
            }
            return null;
        }

        // A method by name taking no argument or one argument that fits `arg`.
        internal static MethodInfo FindMethod(Type t, string name, object arg)
        {
            MethodInfo noArg = null;
            for (Type x = t; x != null && x != typeof(object); x = x.BaseType)
            {
                foreach (MethodInfo m in x.GetMethods(Flags))
                {
                    if (m.Name != name || m.IsStatic || m.IsAbstract || m.ContainsGenericParameters) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) return m;
                    if (ps.Length == 0 && noArg == null) noArg = m;
                }
                if (noArg != null) return noArg;
            }
            return noArg;
        }

        public static void Call(MonoBehaviour mb, MethodInfo m, params object[] args)
        {
            if (m == null) return;
            try
            {
                object r = m.Invoke(mb, args != null && args.Length == 0 ? null : args);
                IEnumerator e = r as IEnumerator;
                if (e != null && !mb.m_Destroyed) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException e) { EngineLoop.ReportException(e.InnerException ?? e); }
            catch (Exception e) { EngineLoop.ReportException(e); }
        }

        public static bool CallByName(MonoBehaviour mb, string name, object arg)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, arg);
            if (m == null) return false;
            Call(mb, m, m.GetParameters().Length == 0 ? new object[0] : new object[] { arg });
            return true;
        }
    }

    // Awake / OnEnable / OnDisable as an object's active state and a behaviour's enabled state change.
    internal static class Activation
    {
        internal static void UpdateBehaviour(MonoBehaviour mb)
        {
            if (mb.m_Destroyed || mb.m_GameObject == null) return;
            GameObject go = mb.m_GameObject;
            if (go.m_Destroying) return;
            bool live = go.IsLive;
            if (live && !mb.m_Awoken)
            {
                mb.m_Awoken = true;
                ScriptCalls.Call(mb, ScriptCalls.Of(mb).Awake);
                if (mb.m_Destroyed || go.m_Destroying) return;
                live = go.IsLive;
            }
            bool en = live && mb.m_Enabled && mb.m_Awoken;
            if (en && !mb.m_OnEnableCalled)
            {
                mb.m_OnEnableCalled = true;
                ScriptCalls.Call(mb, ScriptCalls.Of(mb).OnEnable);
            }
            else if (!en && mb.m_OnEnableCalled)
            {
                mb.m_OnEnableCalled = false;
                ScriptCalls.Call(mb, ScriptCalls.Of(mb).OnDisable);
            }
            if (!live) mb.StopAllCoroutines();
        }

        internal static void Refresh(GameObject root)
        {
            if (root.m_Destroying || root.m_Destroyed) return;
            foreach (GameObject go in root.EnumerateHierarchy())
            {
                if (go.m_Destroyed) continue;
                foreach (Component c in go.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null) UpdateBehaviour(mb);
                    else if (c is Behaviour && !c.m_Destroyed) ((Behaviour)c).NotifyEngineState();
                }
            }
        }
    }
}
