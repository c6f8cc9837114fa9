// Stand-in for Unity's UnityEngine.Object: names, instance ids, "destroyed objects compare equal to null",
// Destroy (end of frame, optional delay), DestroyImmediate, Instantiate (deep copy of a GameObject hierarchy), DontDestroyOnLoad, FindObject(s)OfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextInstanceId;
        internal int m_InstanceID;
        internal bool m_Destroyed;
        internal string m_Name;

        public Object()
        {
            m_InstanceID = ++s_NextInstanceId;
        }

        public string name
        {
            // Reading the name of a destroyed object still returns the stored name in this stub,
            // whereas Unity throws MissingReferenceException when name is read on a destroyed
            // object.
            get
            {
                Component c = this as Component;
                if (c != null) return c.m_GameObject != null ? c.m_GameObject.m_Name : m_Name;
                return m_Name;
            }
            set
            {
                Component c = this as Component;
                if (c != null && c.m_GameObject != null) c.m_GameObject.m_Name = value;
                else m_Name = value;
            }
        }

        public HideFlags hideFlags { get; set; }

        public int GetInstanceID() { return m_InstanceID; }

        public override int GetHashCode() { return m_InstanceID; }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (o == null && other != null && !(other is Object)) return false;
            return CompareBaseObjects(this, o);
        }

        public override string ToString() { return (name ?? "") + " (" + GetType().FullName + ")"; }

        internal bool IsAlive { get { return !m_Destroyed; } }

        static bool CompareBaseObjects(Object lhs, Object rhs)
        {
            bool lNull = ReferenceEquals(lhs, null) || lhs.m_Destroyed;
            bool rNull = ReferenceEquals(rhs, null) || rhs.m_Destroyed;
            if (lNull && rNull) return true;
            if (lNull || rNull) return false;
            return ReferenceEquals(lhs, rhs);
        }

        public static implicit operator bool(Object exists) { return !ReferenceEquals(exists, null) && !exists.m_Destroyed; }
        public static bool operator ==(Object x, Object y) { return CompareBaseObjects(x, y); }
        public static bool operator !=(Object x, Object y) { return !CompareBaseObjects(x, y); }

        // ---- Destroy ----

        public static void Destroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed) return;
            // a component the placeholder rule made up on a GetComponent (the real prefab has none) goes at once: it never ran in Unity
            if (t <= 0f && obj is Component && ((Component)obj).m_PlaceholderAdded) { DestroyNow(obj); return; }
            EngineLoop.ScheduleDestroy(obj, t);
        }
        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        /// <summary>
        /// allowDestroyingAssets is ignored here, so any object is destroyed at once; Unity refuses
        /// to destroy an asset unless this flag is true and logs an error instead.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed) return;
            DestroyNow(obj);
        }
        public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }

        public static void DontDestroyOnLoad(Object target)
        {
            if (ReferenceEquals(target, null) || target.m_Destroyed) return;
            GameObject go = target as GameObject;
            if (go == null && target is Component) go = ((Component)target).gameObject;
            if (go == null) return;
            Transform root = go.transform;
            if (root.m_Parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            if (go.m_Scene == null) return;
            go.m_Scene.RemoveRoot(go);
            SceneData.DontDestroy.AddRoot(go);
            go.SetSceneRecursive(SceneData.DontDestroy);
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed) return;
            GameObject go = obj as GameObject;
            if (go != null) { go.DestroyHierarchy(); return; }
            Transform tr = obj as Transform;
            if (tr != null)
            {
                Debug.LogError("Destroying the transform component is not allowed. Destroy the GameObject instead: " + tr.name);
                return;
            }
            Component c = obj as Component;
            if (c != null) { c.m_GameObject.DestroyComponent(c); return; }
            obj.m_Destroyed = true;
        }

        // ---- Instantiate ----

        public static Object Instantiate(Object original) { return CloneObject(original, null, false, false, Vector3.zero, Quaternion.identity); }
        public static Object Instantiate(Object original, Transform parent) { return CloneObject(original, parent, false, false, Vector3.zero, Quaternion.identity); }
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return CloneObject(original, parent, instantiateInWorldSpace, false, Vector3.zero, Quaternion.identity); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return CloneObject(original, null, true, true, position, rotation); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return CloneObject(original, parent, true, true, position, rotation); }
        public static T Instantiate<T>(T original) where T : Object { return (T)CloneObject(original, null, false, false, Vector3.zero, Quaternion.identity); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)CloneObject(original, parent, false, false, Vector3.zero, Quaternion.identity); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)CloneObject(original, parent, worldPositionStays, false, Vector3.zero, Quaternion.identity); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)CloneObject(original, null, true, true, position, rotation); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)CloneObject(original, parent, true, true, position, rotation); }

        static Object CloneObject(Object original, Transform parent, bool worldStays, bool setPose, Vector3 position, Quaternion rotation)
        {
            if (ReferenceEquals(original, null) || original.m_Destroyed)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject;
            if (srcGo == null && original is Component) srcGo = ((Component)original).m_GameObject;
            if (srcGo == null)
            {
                // An asset (material, sprite, scriptable object...): a shallow copy named "(Clone)".
                Object copy = (Object)original.MemberwiseCloneInternal();
                copy.m_InstanceID = ++s_NextInstanceId;
                copy.m_Name = original.m_Name + "(Clone)";
                Cloner.CopyAssetState(copy);
                return copy;
            }
            return Cloner.CloneHierarchy(srcGo, original, parent, worldStays, setPose, position, rotation);
        }

        internal object MemberwiseCloneInternal() { return MemberwiseClone(); }
        internal void AssignNewInstanceId() { m_InstanceID = ++s_NextInstanceId; }

        // ---- Find ----

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static T FindObjectOfType<T>(bool includeInactive) where T : Object { return (T)FindObjectOfType(typeof(T), includeInactive); }
        public static Object FindObjectOfType(Type type) { return FindObjectOfType(type, false); }
        public static Object FindObjectOfType(Type type, bool includeInactive)
        {
            foreach (Object o in EnumerateSceneObjects(type, includeInactive)) return o;
            return null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType<T>(false); }
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object
        {
            List<T> list = new List<T>();
            foreach (Object o in EnumerateSceneObjects(typeof(T), includeInactive)) list.Add((T)o);
            return list.ToArray();
        }
        public static Object[] FindObjectsOfType(Type type) { return FindObjectsOfType(type, false); }
        public static Object[] FindObjectsOfType(Type type, bool includeInactive)
        {
            List<Object> list = new List<Object>();
            foreach (Object o in EnumerateSceneObjects(type, includeInactive)) list.Add(o);
            return list.ToArray();
        }

        static IEnumerable<Object> EnumerateSceneObjects(Type type, bool includeInactive)
        {
            foreach (SceneData s in SceneData.AllLoaded())
            {
                foreach (GameObject root in s.roots.ToArray())
                {
                    foreach (GameObject go in root.EnumerateHierarchy())
                    {
                        if (go.m_Destroyed) continue;
                        if (!includeInactive && !go.activeInHierarchy) continue;
                        if (type.IsAssignableFrom(typeof(GameObject))) { yield return go; continue; }
                        foreach (Component c in go.m_Components.ToArray())
                        {
                            if (c.m_Destroyed || !type.IsInstanceOfType(c)) continue;
                            if (!includeInactive && c is Behaviour && !((Behaviour)c).enabled) continue;
                            yield return c;
                        }
                    }
                }
            }
        }
    }

    // Copies a GameObject hierarchy for Instantiate: GameObjects, transforms and components (fields shallow-copied,
    // collections copied, references to objects inside the copied hierarchy pointed at their copies).
    internal static class Cloner
    {
        internal static Object CloneHierarchy(GameObject srcRoot, Object original, Transform parent, bool worldStays, bool setPose, Vector3 position, Quaternion rotation)
        {
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<Component> newComponents = new List<Component>();
            GameObject root = CopyGo(srcRoot, map, newComponents);
            root.m_Name = srcRoot.m_Name + "(Clone)";

            // Remap references inside the copied components.
            foreach (Component c in newComponents)
            {
                if (c is Transform) continue;
                FixFields(c, c.GetType(), map, 0);
            }

            Transform rt = root.m_Transform;
            Transform st = srcRoot.m_Transform;
            SceneData scene = parent != null ? parent.gameObject.m_Scene : SceneData.Active;
            if (parent != null)
            {
                rt.m_Parent = parent;
                parent.m_Children.Add(rt);
                if (setPose) { rt.position = position; rt.rotation = rotation; }
                else if (worldStays) { rt.position = st.position; rt.rotation = st.rotation; rt.SetLossyScale(st.lossyScale); }
            }
            else
            {
                if (scene != null) scene.AddRoot(root);
                if (setPose) { rt.m_LocalPosition = position; rt.m_LocalRotation = rotation; }
                else { rt.m_LocalPosition = st.position; rt.m_LocalRotation = st.rotation; rt.m_LocalScale = st.m_LocalScale; }
            }
            root.SetSceneRecursive(scene);

            foreach (Component c in newComponents) c.EngineOnCreated();
            Activation.Refresh(root);

            if (original is GameObject) return root;
            object mapped;
            return map.TryGetValue(original, out mapped) ? (Object)mapped : root;
        }

        // Gives an asset copy its own collections (a copied material does not share its property table).
        internal static void CopyAssetState(Object copy)
        {
            FixFields(copy, copy.GetType(), new Dictionary<object, object>(ReferenceEqualityComparer.Instance), 0);
        }

        static GameObject CopyGo(GameObject src, Dictionary<object, object> map, List<Component> newComponents)
        {
            GameObject go = new GameObject(src.m_Name, src.m_Transform is RectTransform, false);
            map[src] = go;
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.m_Tag = src.m_Tag;
            go.m_Layer = src.m_Layer;
            go.m_IsPlaceholder = src.m_IsPlaceholder;
            go.m_IsHolder = src.m_IsHolder;
            go.m_Without = src.m_Without;
            go.hideFlags = src.hideFlags;

            Transform st = src.m_Transform, t = go.m_Transform;
            map[st] = t;
            t.m_LocalPosition = st.m_LocalPosition;
            t.m_LocalRotation = st.m_LocalRotation;
            t.m_LocalScale = st.m_LocalScale;
            if (st is RectTransform) ((RectTransform)t).CopyRectFrom((RectTransform)st);
            newComponents.Add(t);

            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                // MemberwiseClone copies every instance field, private and non-serialized ones
                // included, whereas Unity's Instantiate carries over only serialized field values
                // to the copy.
                Component copy = (Component)c.MemberwiseCloneInternal();
                copy.AssignNewInstanceId();
                copy.m_GameObject = go;
                copy.m_Destroyed = false;
                copy.ResetRuntimeState();
                go.m_Components.Add(copy);
                map[c] = copy;
                newComponents.Add(copy);
                copy.EngineOnCloned(c);
            }
            foreach (Transform child in st.m_Children)
            {
                if (child.m_Destroyed) continue;
                GameObject cgo = CopyGo(child.m_GameObject, map, newComponents);
                cgo.m_Transform.m_Parent = t;
                t.m_Children.Add(cgo.m_Transform);
            }
            return go;
        }

        const BindingFlags AllInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();

        static FieldInfo[] FieldsOf(Type t)
        {
            FieldInfo[] f;
            if (s_Fields.TryGetValue(t, out f)) return f;
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type x = t; x != null && x != typeof(Object) && x != typeof(object); x = x.BaseType)
            {
                if (x.Assembly == typeof(Object).Assembly && x.Namespace == "UnityEngine" && (x == typeof(Component) || x == typeof(Behaviour) || x == typeof(MonoBehaviour))) continue;
                foreach (FieldInfo fi in x.GetFields(AllInstance))
                {
                    if (fi.IsInitOnly && fi.FieldType.IsValueType) continue;
                    if (fi.FieldType.IsPrimitive || fi.FieldType.IsEnum || fi.FieldType == typeof(string)) continue;
                    if (fi.FieldType.IsValueType && !ValueTypeMayHoldRefs(fi.FieldType)) continue;
                    list.Add(fi);
                }
            }
            f = list.ToArray();
            s_Fields[t] = f;
            return f;
        }

        static bool ValueTypeMayHoldRefs(Type t)
        {
            if (t.IsPrimitive || t.IsEnum) return false;
            if (t.Namespace == "UnityEngine" && t.Assembly == typeof(Object).Assembly) return false;
            foreach (FieldInfo fi in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (!fi.FieldType.IsValueType || ValueTypeMayHoldRefs(fi.FieldType)) return true;
            return false;
        }

        static void FixFields(object obj, Type type, Dictionary<object, object> map, int depth)
        {
            foreach (FieldInfo fi in FieldsOf(type))
            {
                if (fi.FieldType.IsValueType) continue; // structs with references are left as copied
                object v = fi.GetValue(obj);
                if (v == null) continue;
                object nv = CopyValue(v, map, depth);
                if (!ReferenceEquals(nv, v))
                {
                    try { fi.SetValue(obj, nv); } catch (FieldAccessException) { }
                }
            }
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            if (v == null) return null;
            object mapped;
            if (map.TryGetValue(v, out mapped)) return mapped;
            if (v is Object || v is string || v is Delegate || v is Type || v is MemberInfo) return v;
            if (depth > 4) return v;
            Type t = v.GetType();
            if (t.IsArray)
            {
                Array src = (Array)v;
                if (src.Rank != 1) return v;
                Array dst = (Array)src.Clone();
                map[v] = dst;
                if (!t.GetElementType().IsValueType)
                    for (int i = 0; i < dst.Length; i++) dst.SetValue(CopyValue(src.GetValue(i), map, depth + 1), i);
                return dst;
            }
            if (t.IsGenericType)
            {
                Type g = t.GetGenericTypeDefinition();
                if (g == typeof(List<>))
                {
                    IList src = (IList)v;
                    IList dst = (IList)Activator.CreateInstance(t, src.Count);
                    map[v] = dst;
                    bool refs = !t.GetGenericArguments()[0].IsValueType;
                    foreach (object e in src) dst.Add(refs ? CopyValue(e, map, depth + 1) : e);
                    return dst;
                }
                if (g == typeof(Dictionary<,>) || g == typeof(HashSet<>) || g == typeof(Queue<>))
                {
                    object dst = Activator.CreateInstance(t, v);
                    map[v] = dst;
                    return dst;
                }
                if (g == typeof(Stack<>))
                {
                    ArrayList items = new ArrayList((ICollection)v);
                    items.Reverse();
                    object dst = Activator.CreateInstance(t, items.ToArray(t.GetGenericArguments()[0]));
                    map[v] = dst;
                    return dst;
                }
            }
            bool engineType = t.Assembly == typeof(Object).Assembly;
            if (!t.IsValueType && (t.IsDefined(typeof(SerializableAttribute), false) || engineType) && !typeof(IEnumerator).IsAssignableFrom(t))
            {
                object dst = s_MemberwiseClone.Invoke(v, null);
                map[v] = dst;
                UnityEngine.Events.UnityEventBase ev = dst as UnityEngine.Events.UnityEventBase;
                if (ev != null)
                {
                    // As in Unity, a copy keeps no runtime (AddListener) listeners.
                    typeof(UnityEngine.Events.UnityEventBase).GetField("listeners", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                        ?.SetValue(dst, new List<Delegate>());
                    return dst;
                }
                FixFields(dst, t, map, depth + 1);
                return dst;
            }
            return v;
        }

        static readonly MethodInfo s_MemberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
    }
}
