// Stand-in for Unity's JsonUtility, handed on to Newtonsoft.Json with a contract resolver that applies Unity's rules:
// only fields (public, or non-public with [SerializeField]; not static/readonly/[NonSerialized]), base-class fields first;
// field types Unity can serialize (primitives, enums as numbers, strings, [Serializable] classes/structs, Unity value
// types, 1-D arrays and List<T> of those); no properties, no dictionaries, no nested collections; null strings, arrays
// and [Serializable] objects written as "", [] and a default object; the top level must be an object (a collection or
// primitive at the top writes "{}"); missing fields keep their values; arrays and lists are replaced, not appended to.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj) { return ToJson(obj, false); }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            Type t = obj.GetType();
            if (!UnityJsonContractResolver.IsObjectType(t)) return "{}";
            if (obj is Object && !(obj is MonoBehaviour) && !(obj is ScriptableObject))
                throw new ArgumentException("JsonUtility.ToJson does not support engine types.");
            var sb = new System.Text.StringBuilder();
            using (var sw = new StringWriter(sb, CultureInfo.InvariantCulture))
            using (var w = new JsonTextWriter(sw))
            {
                w.Formatting = prettyPrint ? Formatting.Indented : Formatting.None;
                w.Indentation = 4;
                w.FloatFormatHandling = FloatFormatHandling.Symbol;
                UnityJsonContractResolver.s_Writing = true;
                try { Serializer.Serialize(w, obj, t); }
                finally { UnityJsonContractResolver.s_Writing = false; }
            }
            return sb.ToString();
        }

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            if (type == null) throw new ArgumentNullException("type");
            if (type.IsAbstract || type.IsSubclassOf(typeof(Object)))
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
            JObject jo = Parse(json);
            if (!UnityJsonContractResolver.IsObjectType(type))
            {
                if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type.IsArray || type.IsValueType)
                    throw new ArgumentException("JSON must represent an object type.");
                // a collection class at the top level has no serialized fields: a new, empty one
                return UnityJsonContractResolver.NewInstance(type);
            }
            object target = UnityJsonContractResolver.NewInstance(type);
            Populate(jo, target);
            return target;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json)) return;
            if (objectToOverwrite == null) throw new ArgumentNullException("objectToOverwrite");
            if (objectToOverwrite is Object && !(objectToOverwrite is MonoBehaviour) && !(objectToOverwrite is ScriptableObject))
                throw new ArgumentException("Engine types cannot be overwritten from JSON.");
            JObject jo = Parse(json);
            if (!UnityJsonContractResolver.IsObjectType(objectToOverwrite.GetType())) return;
            Populate(jo, objectToOverwrite);
        }

        private static JObject Parse(string json)
        {
            JToken tok;
            // The "JSON parse error: " prefix matches Unity's, but the text after it is
            // Newtonsoft's reader message, so it reads differently from Unity's.
            try
            {
                using (var r = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None, FloatParseHandling = FloatParseHandling.Double })
                    tok = JToken.ReadFrom(r);
            }
            catch (JsonReaderException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
            var jo = tok as JObject;
            if (jo == null) throw new ArgumentException("JSON must represent an object type.");
            return jo;
        }

        private static void Populate(JObject jo, object target)
        {
            using (var r = jo.CreateReader())
                Serializer.Populate(r, target);
            UnityJsonContractResolver.FillNullObjects(target, 0);
        }

        private static JsonSerializer s_Serializer;
        private static JsonSerializer Serializer
        {
            get
            {
                if (s_Serializer != null) return s_Serializer;
                var settings = new JsonSerializerSettings
                {
                    ContractResolver = new UnityJsonContractResolver(),
                    TypeNameHandling = TypeNameHandling.None,
                    ReferenceLoopHandling = ReferenceLoopHandling.Error,
                    MissingMemberHandling = MissingMemberHandling.Ignore,
                    NullValueHandling = NullValueHandling.Include,
                    ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
                    DateParseHandling = DateParseHandling.None,
                    Culture = CultureInfo.InvariantCulture,
                    MaxDepth = 64,
                    // Unity skips a field whose JSON value does not fit it (e.g. null for a number) and goes on
                    Error = (s, e) => { if (e.ErrorContext.Member != null) e.ErrorContext.Handled = true; },
                };
                s_Serializer = JsonSerializer.Create(settings);
                return s_Serializer;
            }
        }
    }

    /// <summary>Newtonsoft contract resolver with Unity's serialization rules (see JsonUtility).</summary>
    internal sealed class UnityJsonContractResolver : DefaultContractResolver
    {
        private const BindingFlags DeclaredFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        private static readonly Assembly s_EngineAssembly = typeof(Object).Assembly;
        /// <summary>True while ToJson writes (null fields are then written as defaults; reading sees the real values).</summary>
        [ThreadStatic] internal static bool s_Writing;

        /// <summary>A type JsonUtility treats as an object with fields (not a primitive, string, enum, array or collection).</summary>
        internal static bool IsObjectType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal) || t.IsArray || t.IsPointer) return false;
            if (typeof(IEnumerable).IsAssignableFrom(t)) return false;
            if (typeof(Delegate).IsAssignableFrom(t)) return false;
            return true;
        }

        internal static object NewInstance(Type t)
        {
            if (t.IsValueType) return Activator.CreateInstance(t);
            var ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (ctor != null) return ctor.Invoke(null);
            return RuntimeHelpers.GetUninitializedObject(t);
        }

        private static bool IsUnityValueType(Type t) { return t.IsValueType && t.Assembly == s_EngineAssembly && !t.IsEnum && !t.IsPrimitive; }

        private static bool IsSerializableClassOrStruct(Type t)
        {
            if (t.IsAbstract || t.IsInterface || t.IsGenericTypeDefinition) return false;
            if (IsUnityValueType(t)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return false;
            if (!IsObjectType(t)) return false;
            if (t.Assembly == typeof(object).Assembly) return false; // DateTime, Nullable<T>, Guid...: not Unity-serializable
            return t.IsDefined(typeof(SerializableAttribute), false);
        }

        private static bool IsElementType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            return IsSerializableClassOrStruct(t);
        }

        /// <summary>Field types Unity's serializer writes (engine object references are left out: they cannot round-trip).</summary>
        internal static bool IsFieldType(Type t)
        {
            // Unity's ToJson writes a UnityEngine.Object field as an object holding its
            // instanceID. Here such fields fail every check, so they are neither written nor read.
            if (IsElementType(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsElementType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsElementType(t.GetGenericArguments()[0]);
            return false;
        }

        internal static List<FieldInfo> UnityFields(Type type)
        {
            var chain = new List<Type>();
            for (Type x = type; x != null && x != typeof(object) && x != typeof(ValueType); x = x.BaseType)
            {
                if (x.Assembly == s_EngineAssembly && typeof(Object).IsAssignableFrom(x)) break; // engine base classes hold no data fields
                chain.Insert(0, x);
            }
            var list = new List<FieldInfo>();
            foreach (var x in chain)
            {
                foreach (var f in x.GetFields(DeclaredFields))
                {
                    if (f.IsStatic || f.IsInitOnly || f.IsLiteral) continue;
                    if (f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    // This drops every compiler-generated field, so an auto-property's backing
                    // field is skipped even with [field: SerializeField]. Unity serializes such a
                    // field under its <Name>k__BackingField name.
                    if (f.IsDefined(typeof(CompilerGeneratedAttribute), false)) continue;
                    bool unityStruct = IsUnityValueType(type);
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false) && !unityStruct) continue;
                    if (!IsFieldType(f.FieldType)) continue;
                    list.Add(f);
                }
            }
            return list;
        }

        protected override List<MemberInfo> GetSerializableMembers(Type objectType)
        {
            return UnityFields(objectType).ConvertAll(f => (MemberInfo)f);
        }

        protected override JsonObjectContract CreateObjectContract(Type objectType)
        {
            var c = base.CreateObjectContract(objectType);
            if (c.DefaultCreator == null && !objectType.IsAbstract && !objectType.IsInterface)
                c.DefaultCreator = () => NewInstance(objectType);
            c.DefaultCreatorNonPublic = false;
            c.OverrideCreator = null;
            c.CreatorParameters.Clear();
            return c;
        }

        protected override JsonContract CreateContract(Type objectType)
        {
            // [Serializable] classes that are also collections still count as objects for Unity only at the top level;
            // everything else keeps Newtonsoft's contract (arrays and List<T> as JSON arrays).
            if (IsObjectType(objectType) && !objectType.IsPrimitive && objectType != typeof(object))
                return CreateObjectContract(objectType);
            return base.CreateContract(objectType);
        }

        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            var p = base.CreateProperty(member, memberSerialization);
            var f = (FieldInfo)member;
            p.Readable = true;
            p.Writable = true;
            p.Ignored = false;
            p.ShouldSerialize = null;
            p.ShouldDeserialize = null;
            p.PropertyName = f.Name;
            p.Converter = null;
            p.NullValueHandling = NullValueHandling.Include;
            p.DefaultValueHandling = DefaultValueHandling.Include;
            Type ft = f.FieldType;
            if (ft.IsArray || (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)))
                p.ObjectCreationHandling = ObjectCreationHandling.Replace;
            p.ValueProvider = new NullAsDefaultProvider(f, p.ValueProvider);
            return p;
        }

        private static readonly Dictionary<Type, bool> s_Recursive = new Dictionary<Type, bool>();

        /// <summary>True when the type holds (through its serialized fields) a field of its own type.</summary>
        private static bool IsRecursive(Type t)
        {
            bool r;
            lock (s_Recursive) if (s_Recursive.TryGetValue(t, out r)) return r;
            r = Reaches(t, t, new HashSet<Type>());
            lock (s_Recursive) s_Recursive[t] = r;
            return r;
        }

        private static bool Reaches(Type from, Type target, HashSet<Type> seen)
        {
            if (!seen.Add(from)) return false;
            foreach (var f in UnityFields(from))
            {
                Type ft = f.FieldType;
                if (ft.IsArray) ft = ft.GetElementType();
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) ft = ft.GetGenericArguments()[0];
                if (ft == target) return true;
                if (!ft.IsPrimitive && !ft.IsEnum && ft != typeof(string) && Reaches(ft, target, seen)) return true;
            }
            return false;
        }

        /// <summary>Unity never leaves a serialized [Serializable] object field null after reading: missing ones become default objects.</summary>
        internal static void FillNullObjects(object target, int depth)
        {
            if (target == null || depth > 7) return;
            foreach (var f in UnityFields(target.GetType()))
            {
                Type ft = f.FieldType;
                if (ft.IsValueType || ft == typeof(string) || ft.IsArray || !IsSerializableClassOrStruct(ft)) continue;
                object v = f.GetValue(target);
                if (v == null)
                {
                    if (IsRecursive(ft)) continue;
                    v = NewInstance(ft);
                    f.SetValue(target, v);
                }
                FillNullObjects(v, depth + 1);
            }
        }

        /// <summary>Writes null strings as "", null arrays/lists as empty, null [Serializable] objects as default objects.</summary>
        private sealed class NullAsDefaultProvider : IValueProvider
        {
            private readonly FieldInfo m_Field;
            private readonly IValueProvider m_Inner;
            public NullAsDefaultProvider(FieldInfo field, IValueProvider inner) { m_Field = field; m_Inner = inner; }
            public void SetValue(object target, object value) { m_Inner.SetValue(target, value); }
            public object GetValue(object target)
            {
                object v = m_Inner.GetValue(target);
                if (v != null || !s_Writing) return v;
                Type ft = m_Field.FieldType;
                if (ft == typeof(string)) return "";
                if (ft.IsArray) return Array.CreateInstance(ft.GetElementType(), 0);
                if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(ft);
                if (!ft.IsValueType && !IsRecursive(ft)) return NewInstance(ft);
                return null;
            }
        }
    }
}
