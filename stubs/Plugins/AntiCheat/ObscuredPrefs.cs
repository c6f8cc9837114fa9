// Stand-in for CodeStage Anti-Cheat Toolkit's ObscuredPrefs (namespace CodeStage.AntiCheat.Storage): the same calls
// handed straight on to UnityEngine.PlayerPrefs, values kept plain (nothing is encrypted).
using UnityEngine;

namespace CodeStage.AntiCheat.Storage
{
    public static class ObscuredPrefs
    {
        public static bool HasKey(string key) { return PlayerPrefs.HasKey(key); }
        public static void DeleteAll() { PlayerPrefs.DeleteAll(); }
        public static int GetInt(string key) { return PlayerPrefs.GetInt(key); }
        public static float GetFloat(string key) { return PlayerPrefs.GetFloat(key); }
        public static string GetString(string key) { return PlayerPrefs.GetString(key); }
        public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value); }
        public static void SetFloat(string key, float value) { PlayerPrefs.SetFloat(key, value); }
        public static void SetString(string key, string value) { PlayerPrefs.SetString(key, value); }
    }
}
