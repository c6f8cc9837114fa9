// Stand-in for Unity's GameObject: name, tag, layer, active state, its components (GetComponent(s)(InChildren/InParent), AddComponent),
// scene-wide Find, SendMessage. Placeholder-marked objects (see Resources) add a missing component on GetComponent<T>().
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal Transform m_Transform;
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal SceneData m_Scene;
        internal bool m_IsPlaceholder;
        /// <summary>Made by Find/GetChild on a placeholder: a real child of the same name is found before it.</summary>
        internal bool m_IsFoundPlaceholder;
        /// <summary>A list holder of a prefab layout: Find/GetChild do not make up its missing children.</summary>
        internal bool m_IsHolder;
        /// <summary>Component type names that a prefab layout says this node has not: the placeholder rule does not add them.</summary>
        internal List<string> m_Without;
        internal bool m_Destroying;
        internal string m_Tag = "Untagged";
        internal int m_Layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false, true) { }
        public GameObject(string name, params Type[] components) : this(name, false, true)
        {
            if (components != null) foreach (Type t in components) AddComponent(t);
        }

        internal GameObject(string name, bool rectTransform, bool inActiveScene)
        {
            m_Name = name ?? "";
            m_Transform = rectTransform ? new RectTransform() : new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            if (inActiveScene)
            {
                SceneData s = SceneData.Active;
                if (s != null) { s.AddRoot(this); m_Scene = s; }
            }
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }
        public Scene scene { get { return new Scene(m_Scene); } }
        public bool activeSelf { get { return m_ActiveSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                    if (!t.m_GameObject.m_ActiveSelf) return false;
                return true;
            }
        }
        [Obsolete("use activeSelf / activeInHierarchy")]
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
        public bool isStatic { get; set; }
        /// <summary>
        /// Any non-empty string is kept as the tag and null or empty becomes Untagged in this stub,
        /// unlike Unity, which throws a UnityException for a tag not defined in the project.
        /// </summary>
        public string tag { get { return m_Tag; } set { m_Tag = string.IsNullOrEmpty(value) ? "Untagged" : value; } }
        /// <summary>
        /// Any int is stored as the layer in this stub, unlike Unity, which logs an error for a
        /// layer outside 0 to 31.
        /// </summary>
        public int layer { get { return m_Layer; } set { m_Layer = value; } }

        // An object in a loaded scene whose whole parent chain is active: its behaviours run.
        internal bool IsLive { get { return m_Scene != null && !m_Destroyed && activeInHierarchy; } }

        public void SetActive(bool value)
        {
            if (m_Destroyed || m_ActiveSelf == value) return;
            m_ActiveSelf = value;
            Activation.Refresh(this);
        }

        public bool CompareTag(string tag) { return m_Tag == tag; }

        // ---- components ----

        // The placeholder rule adds t here: a placeholder, not a type its prefab layout says it lacks (PrefabLayout "without=").
        bool AutoAdds(Type t)
        {
            return m_IsPlaceholder && !m_Destroyed && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface
                && !t.ContainsGenericParameters && t != typeof(Transform) && (m_Without == null || !m_Without.Contains(t.Name));
        }

        internal Component FindComponent(Type type)
        {
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        // GetComponent as Unity does, plus the placeholder rule: a placeholder-marked object gets the asked component.
        internal Component GetOrPlaceholder(Type type)
        {
            Component c = FindComponent(type);
            if (c == null && AutoAdds(type)) c = AddPlaceholderComponent(type);
            return c;
        }

        // The placeholder rule's add. A component the rule added earlier under a base type of the asked one (a Text, then the
        // game's Text subclass) stood for the same part of the prefab: the new one takes its place, order, values and enabled
        // state, so GetComponent of either type finds the one component (a holder of the old one sees it destroyed).
        Component AddPlaceholderComponent(Type type)
        {
            Component c = AddComponent(type);
            if (c == null) return null;
            c.m_PlaceholderAdded = true;
            foreach (Component old in m_Components.ToArray())
            {
                if (ReferenceEquals(old, c) || old.m_Destroyed || !old.m_PlaceholderAdded || !old.GetType().IsAssignableFrom(type)) continue;
                for (Type t = old.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(c, f.GetValue(old));
                if (old is Behaviour) ((Behaviour)c).enabled = ((Behaviour)old).enabled;
                int i = m_Components.IndexOf(old);
                DestroyComponent(old);
                m_Components.Remove(c);
                m_Components.Insert(i, c);
                break;
            }
            return c;
        }

        /// <summary>
        /// On a placeholder-marked object this adds and returns the asked component where Unity
        /// would return null (AutoAdds lists the types left out); TryGetComponent uses
        /// FindComponent only and so behaves as Unity does.
        /// </summary>
        public T GetComponent<T>() { return (T)(object)GetOrPlaceholder(typeof(T)); }
        public Component GetComponent(Type type) { return GetOrPlaceholder(type); }
        public Component GetComponent(string type)
        {
            foreach (Component c in m_Components)
                if (!c.m_Destroyed && (c.GetType().Name == type || c.GetType().FullName == type)) return c;
            return null;
        }
        public bool TryGetComponent<T>(out T component) { component = (T)(object)FindComponent(typeof(T)); return component != null; }
        public bool TryGetComponent(Type type, out Component component) { component = FindComponent(type); return component != null; }

        public T[] GetComponents<T>()
        {
            List<T> l = new List<T>();
            GetComponents(l);
            return l.ToArray();
        }
        public void GetComponents<T>(List<T> results)
        {
            results.Clear();
            foreach (Component c in m_Components) if (!c.m_Destroyed && c is T) results.Add((T)(object)c);
        }
        public Component[] GetComponents(Type type)
        {
            List<Component> l = new List<Component>();
            foreach (Component c in m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) l.Add(c);
            return l.ToArray();
        }

        internal Component FindInChildren(Type type, bool includeInactive)
        {
            foreach (GameObject go in EnumerateHierarchy())
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                Component c = go.FindComponent(type);
                if (c != null) return c;
            }
            return null;
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            Component c = FindInChildren(type, includeInactive);
            // When nothing in the hierarchy has the type, a placeholder-marked object gets the
            // component added to itself here, where Unity returns null.
            if (c == null && AutoAdds(type)) c = AddComponent(type);
            return c;
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> l = new List<T>();
            GetComponentsInChildren(includeInactive, l);
            return l.ToArray();
        }
        public void GetComponentsInChildren<T>(List<T> results) { GetComponentsInChildren(false, results); }
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
        {
            results.Clear();
            foreach (GameObject go in EnumerateHierarchy())
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components) if (!c.m_Destroyed && c is T) results.Add((T)(object)c);
            }
        }
        public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            List<Component> l = new List<Component>();
            foreach (GameObject go in EnumerateHierarchy())
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                foreach (Component c in go.m_Components) if (!c.m_Destroyed && type.IsInstanceOfType(c)) l.Add(c);
            }
            return l.ToArray();
        }

        public T GetComponentInParent<T>() { return GetComponentInParent<T>(false); }
        public T GetComponentInParent<T>(bool includeInactive) { return (T)(object)GetComponentInParent(typeof(T), includeInactive); }
        public Component GetComponentInParent(Type type) { return GetComponentInParent(type, false); }
        public Component GetComponentInParent(Type type, bool includeInactive)
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                if (!includeInactive && !t.m_GameObject.activeInHierarchy) continue;
                Component c = t.m_GameObject.FindComponent(type);
                if (c != null) return c;
            }
            // As in GetComponentInChildren, a placeholder-marked object with no match up the
            // parent chain gets the component added to itself, where Unity returns null.
            if (AutoAdds(type)) return AddComponent(type);
            return null;
        }
        public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }
        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            List<T> l = new List<T>();
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                if (!includeInactive && !t.m_GameObject.activeInHierarchy) continue;
                foreach (Component c in t.m_GameObject.m_Components) if (!c.m_Destroyed && c is T) l.Add((T)(object)c);
            }
            return l.ToArray();
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            if (m_Destroyed) throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract || componentType.IsInterface)
            {
                Debug.LogError("AddComponent asking for invalid type " + componentType);
                return null;
            }
            if (componentType == typeof(Transform)) return m_Transform;
            if (componentType == typeof(RectTransform))
            {
                if (m_Transform is RectTransform) return m_Transform;
                ReplaceTransform(new RectTransform());
                return m_Transform;
            }
            foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type req in new Type[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (req != null && req != componentType && FindComponent(req) == null && !req.IsAbstract && !req.IsInterface) AddComponent(req);
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            c.EngineOnCreated();
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null) Activation.UpdateBehaviour(mb);
            else if (c is Behaviour) ((Behaviour)c).NotifyEngineState();
            return c;
        }

        void ReplaceTransform(Transform nt)
        {
            Transform old = m_Transform;
            nt.m_GameObject = this;
            nt.m_InstanceID = old.m_InstanceID;
            nt.m_Parent = old.m_Parent;
            nt.m_LocalPosition = old.m_LocalPosition;
            nt.m_LocalRotation = old.m_LocalRotation;
            nt.m_LocalScale = old.m_LocalScale;
            nt.m_Children.AddRange(old.m_Children);
            foreach (Transform ch in nt.m_Children) ch.m_Parent = nt;
            if (old.m_Parent != null)
            {
                int i = old.m_Parent.m_Children.IndexOf(old);
                if (i >= 0) old.m_Parent.m_Children[i] = nt;
            }
            m_Components[m_Components.IndexOf(old)] = nt;
            m_Transform = nt;
            old.m_Destroyed = true;
        }

        internal void DestroyComponent(Component c)
        {
            if (c.m_Destroyed) return;
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                if (mb.m_OnEnableCalled) { mb.m_OnEnableCalled = false; ScriptCalls.Call(mb, ScriptCalls.Of(mb).OnDisable); }
                if (mb.m_Awoken) ScriptCalls.Call(mb, ScriptCalls.Of(mb).OnDestroy);
                mb.StopAllCoroutines();
                mb.CancelInvoke();
            }
            c.EngineOnDestroy();
            m_Components.Remove(c);
            c.m_Destroyed = true;
        }

        internal void DestroyHierarchy()
        {
            if (m_Destroyed || m_Destroying) return;
            List<GameObject> all = EnumerateHierarchy();
            foreach (GameObject go in all) go.m_Destroying = true;
            foreach (GameObject go in all)
                foreach (Component c in go.m_Components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && mb.m_OnEnableCalled && !mb.m_Destroyed) { mb.m_OnEnableCalled = false; ScriptCalls.Call(mb, ScriptCalls.Of(mb).OnDisable); }
                }
            foreach (GameObject go in all)
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (c.m_Destroyed) continue;
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null)
                    {
                        if (mb.m_Awoken) ScriptCalls.Call(mb, ScriptCalls.Of(mb).OnDestroy);
                        mb.StopAllCoroutines();
                        mb.CancelInvoke();
                    }
                    c.EngineOnDestroy();
                }
            Transform p = m_Transform.m_Parent;
            if (p != null) p.m_Children.Remove(m_Transform);
            else if (m_Scene != null) m_Scene.RemoveRoot(this);
            foreach (GameObject go in all)
            {
                foreach (Component c in go.m_Components) c.m_Destroyed = true;
                go.m_Destroyed = true;
            }
        }

        // The object and all its descendants, parents first (a snapshot).
        internal List<GameObject> EnumerateHierarchy()
        {
            List<GameObject> list = new List<GameObject>();
            Collect(m_Transform, list);
            return list;
        }
        static void Collect(Transform t, List<GameObject> list)
        {
            if (t.m_Destroyed || t.m_GameObject.m_Destroyed) return;
            list.Add(t.m_GameObject);
            for (int i = 0; i < t.m_Children.Count; i++) Collect(t.m_Children[i], list);
        }

        internal void SetSceneRecursive(SceneData s)
        {
            foreach (GameObject go in EnumerateHierarchy()) go.m_Scene = s;
        }

        // ---- scene-wide search ----

        public static GameObject Find(string name)
        {
            if (name == null) return null;
            if (name.IndexOf('/') >= 0)
            {
                bool rootOnly = name.StartsWith("/");
                string[] parts = name.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 0) return null;
                foreach (SceneData s in SceneData.AllLoaded())
                    foreach (GameObject root in s.roots.ToArray())
                    {
                        List<GameObject> starts = rootOnly ? new List<GameObject> { root } : root.EnumerateHierarchy();
                        foreach (GameObject start in starts)
                        {
                            if (start.m_Name != parts[0] || !start.activeInHierarchy) continue;
                            Transform t = start.m_Transform;
                            for (int i = 1; i < parts.Length && t != null; i++) t = t.FindDirectChild(parts[i]);
                            if (t != null && t.m_GameObject.activeInHierarchy) return t.m_GameObject;
                        }
                    }
                return null;
            }
            foreach (SceneData s in SceneData.AllLoaded())
                foreach (GameObject root in s.roots.ToArray())
                    foreach (GameObject go in root.EnumerateHierarchy())
                        if (go.m_Name == name && go.activeInHierarchy) return go;
            return null;
        }

        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        /// <summary>
        /// An undefined tag gives null here, unlike Unity, which throws a UnityException for a tag
        /// not defined in the project.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }
        /// <summary>
        /// An undefined tag gives an empty array here, unlike Unity, which throws a UnityException
        /// for a tag not defined in the project.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> l = new List<GameObject>();
            foreach (SceneData s in SceneData.AllLoaded())
                foreach (GameObject root in s.roots.ToArray())
                    foreach (GameObject go in root.EnumerateHierarchy())
                        if (go.m_Tag == tag && go.activeInHierarchy) l.Add(go);
            return l.ToArray();
        }

        // ---- messages (private methods are found too, as in Unity) ----

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_Destroyed) continue;
                if (ScriptCalls.CallByName(mb, methodName, value)) received = true;
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        /// <summary>
        /// options is ignored in this stub: each object is sent the message with
        /// DontRequireReceiver, so nothing is logged when no component receives it, unlike Unity,
        /// which logs an error under RequireReceiver.
        /// </summary>
        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            foreach (GameObject go in EnumerateHierarchy())
                if (go.activeInHierarchy) go.SendMessage(methodName, parameter, SendMessageOptions.DontRequireReceiver);
        }
        /// <summary>
        /// options is ignored here as in BroadcastMessage, so no error is logged when nothing up
        /// the chain receives the message, unlike Unity under RequireReceiver.
        /// </summary>
        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent) t.m_GameObject.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
        }
    }

    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
    }
    public class MissingReferenceException : Exception
    {
        public MissingReferenceException() { }
        public MissingReferenceException(string message) : base(message) { }
    }
    public class MissingComponentException : Exception
    {
        public MissingComponentException() { }
        public MissingComponentException(string message) : base(message) { }
    }
}
