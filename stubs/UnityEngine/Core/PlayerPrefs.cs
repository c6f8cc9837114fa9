// Stand-in for Unity's PlayerPrefs: int/float/string values kept in <Application.persistentDataPath>/PlayerPrefs.json,
// read on first use; changes are written by Save, at the end of each frame and at process exit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public class PlayerPrefsException : Exception
    {
        public PlayerPrefsException(string error) : base(error) { }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_Values;
        static string s_File;
        static bool s_Dirty;
        static bool s_ExitHooked;

        internal static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values == null) Load();
                return s_Values;
            }
        }

        static void Load()
        {
            s_Values = new Dictionary<string, object>();
            s_File = FilePath;
            if (!s_ExitHooked)
            {
                s_ExitHooked = true;
                AppDomain.CurrentDomain.ProcessExit += (o, e) => { try { Flush(); } catch (Exception) { } };
            }
            if (!File.Exists(s_File)) return;
            JObject root = JObject.Parse(File.ReadAllText(s_File));
            foreach (KeyValuePair<string, JToken> kv in root)
            {
                JObject e = kv.Value as JObject;
                if (e == null) continue;
                string t = (string)e["type"];
                JToken v = e["value"];
                if (t == "int") s_Values[kv.Key] = (int)v;
                else if (t == "float") s_Values[kv.Key] = (float)v;
                else s_Values[kv.Key] = (string)v;
            }
        }

        // Writes pending changes (called by EngineLoop each frame).
        internal static void Flush()
        {
            if (!s_Dirty || s_Values == null) return;
            JObject root = new JObject();
            foreach (KeyValuePair<string, object> kv in s_Values)
            {
                string t = kv.Value is int ? "int" : kv.Value is float ? "float" : "string";
                root[kv.Key] = new JObject { { "type", t }, { "value", JToken.FromObject(kv.Value) } };
            }
            Directory.CreateDirectory(Path.GetDirectoryName(s_File));
            string tmp = s_File + ".tmp";
            File.WriteAllText(tmp, root.ToString(Formatting.Indented));
            File.Move(tmp, s_File, true);
            s_Dirty = false;
        }

        internal static void ResetCache()
        {
            try { Flush(); } catch (Exception) { }
            s_Values = null;
            s_Dirty = false;
        }

        /// <summary>
        /// No storage limit is checked, so these setters never throw PlayerPrefsException; Unity
        /// throws it from the setters where the preference storage would exceed its size cap, as in
        /// WebGL builds.
        /// </summary>
        static void Set(string key, object value)
        {
            if (key == null) throw new ArgumentNullException("key");
            Values[key] = value;
            s_Dirty = true;
        }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }

        public static int GetInt(string key, int defaultValue)
        {
            object v;
            return key != null && Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
        }
        public static int GetInt(string key) { return GetInt(key, 0); }

        public static float GetFloat(string key, float defaultValue)
        {
            object v;
            return key != null && Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
        }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }

        public static string GetString(string key, string defaultValue)
        {
            object v;
            return key != null && Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
        }
        public static string GetString(string key) { return GetString(key, ""); }

        public static bool HasKey(string key) { return key != null && Values.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            if (key != null && Values.Remove(key)) s_Dirty = true;
        }

        public static void DeleteAll()
        {
            Values.Clear();
            s_Dirty = true;
        }

        public static void Save()
        {
            if (s_Values == null) return;
            s_Dirty = true;
            Flush();
        }
    }
}
