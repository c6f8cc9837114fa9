// Stand-in for Unity's UnityEngine.SceneManagement: scenes have no files, so loading a scene by name makes an empty scene of
// that name; new root objects go to the active scene; "DontDestroyOnLoad" objects live in their own scene.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public enum UnloadSceneOptions { None = 0, UnloadAllEmbeddedSceneObjects = 1 }

    public struct Scene : IEquatable<Scene>
    {
        readonly UnityEngine.SceneData m_Data;
        internal Scene(UnityEngine.SceneData data) { m_Data = data; }
        internal UnityEngine.SceneData data { get { return m_Data; } }

        public int handle { get { return m_Data != null ? m_Data.handle : 0; } }
        public string name { get { return m_Data != null ? m_Data.name : null; } }
        /// <summary>
        /// The path is always built from the name, so a scene made with CreateScene, or one that
        /// was never saved, still reports a path under Assets/Scenes. Unity gives the saved asset
        /// path instead, which is empty for a scene that was never saved.
        /// </summary>
        public string path { get { return m_Data != null ? "Assets/Scenes/" + m_Data.name + ".unity" : ""; } }
        public int buildIndex { get { return m_Data != null ? m_Data.buildIndex : -1; } }
        public bool isLoaded { get { return m_Data != null && m_Data.loaded; } }
        public bool IsValid() { return m_Data != null; }
        public int rootCount { get { return m_Data != null ? m_Data.roots.Count : 0; } }
        public GameObject[] GetRootGameObjects()
        {
            if (m_Data == null) return new GameObject[0];
            return m_Data.roots.FindAll(g => !g.m_Destroyed).ToArray();
        }
        public void GetRootGameObjects(List<GameObject> rootGameObjects) { rootGameObjects.Clear(); rootGameObjects.AddRange(GetRootGameObjects()); }

        public static bool operator ==(Scene a, Scene b) { return ReferenceEquals(a.m_Data, b.m_Data); }
        public static bool operator !=(Scene a, Scene b) { return !(a == b); }
        public override bool Equals(object other) { return other is Scene s && this == s; }
        public bool Equals(Scene other) { return this == other; }
        public override int GetHashCode() { return handle; }
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        public static int sceneCount { get { return UnityEngine.SceneData.s_Loaded.Count; } }

        public static Scene GetActiveScene() { return new Scene(UnityEngine.SceneData.Active); }

        public static bool SetActiveScene(Scene scene)
        {
            if (scene.data == null || !scene.data.loaded) return false;
            Scene old = GetActiveScene();
            UnityEngine.SceneData.s_Active = scene.data;
            if (activeSceneChanged != null) activeSceneChanged(old, scene);
            return true;
        }

        public static Scene GetSceneAt(int index) { return new Scene(UnityEngine.SceneData.s_Loaded[index]); }

        public static Scene GetSceneByName(string name)
        {
            foreach (UnityEngine.SceneData s in UnityEngine.SceneData.s_Loaded) if (s.name == name) return new Scene(s);
            return new Scene(null);
        }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        /// <summary>
        /// A build index here only becomes the name "Scene" plus the number, with no build settings
        /// behind it. Unity looks the scene up by its index in the build settings.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) { LoadScene("Scene" + sceneBuildIndex, LoadSceneMode.Single); }
        /// <summary>
        /// The load and the sceneLoaded event both happen at once, inside this call. Unity
        /// completes a non-async LoadScene on the next frame.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode) { DoLoad(sceneName, mode); }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync("Scene" + sceneBuildIndex, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            return AsyncOperation.Schedule(new AsyncOperation(), () => DoLoad(sceneName, mode));
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName) { return UnloadSceneAsync(GetSceneByName(sceneName)); }
        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex)
        {
            foreach (UnityEngine.SceneData s in UnityEngine.SceneData.s_Loaded) if (s.buildIndex == sceneBuildIndex) return UnloadSceneAsync(new Scene(s));
            return null;
        }
        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            if (scene.data == null || !scene.data.loaded) throw new ArgumentException("Scene to unload is invalid");
            if (UnityEngine.SceneData.s_Loaded.Count <= 1) { Debug.LogWarning("Unloading the last loaded scene is not supported."); return null; }
            return AsyncOperation.Schedule(new AsyncOperation(), () => DoUnload(scene.data));
        }
        /// <summary>
        /// Both overloads that take UnloadSceneOptions drop that argument, so
        /// UnloadAllEmbeddedSceneObjects changes nothing here, unlike Unity.
        /// </summary>
        public static AsyncOperation UnloadSceneAsync(string sceneName, UnloadSceneOptions options) { return UnloadSceneAsync(sceneName); }
        public static AsyncOperation UnloadSceneAsync(Scene scene, UnloadSceneOptions options) { return UnloadSceneAsync(scene); }

        public static Scene CreateScene(string sceneName)
        {
            UnityEngine.SceneData s = UnityEngine.SceneData.Create(sceneName);
            return new Scene(s);
        }

        public static void MoveGameObjectToScene(GameObject go, Scene scene)
        {
            // A null object, an invalid scene or an object that is not a root makes this return
            // quietly. Unity throws an ArgumentException in those cases.
            if (go == null || scene.data == null || go.transform.parent != null) return;
            if (go.m_Scene != null) go.m_Scene.RemoveRoot(go);
            scene.data.AddRoot(go);
            go.SetSceneRecursive(scene.data);
        }

        static void DoLoad(string sceneName, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (UnityEngine.SceneData old in UnityEngine.SceneData.s_Loaded.ToArray()) DoUnload(old, true);
            }
            UnityEngine.SceneData s = UnityEngine.SceneData.Create(sceneName);
            Scene scene = new Scene(s);
            if (mode == LoadSceneMode.Single) SetActiveScene(scene);
            if (sceneLoaded != null) sceneLoaded(scene, mode);
        }

        static void DoUnload(UnityEngine.SceneData s, bool force = false)
        {
            if (!s.loaded) return;
            foreach (GameObject go in s.roots.ToArray()) Object.DestroyNow(go);
            s.loaded = false;
            UnityEngine.SceneData.s_Loaded.Remove(s);
            if (ReferenceEquals(UnityEngine.SceneData.s_Active, s))
                UnityEngine.SceneData.s_Active = UnityEngine.SceneData.s_Loaded.Count > 0 ? UnityEngine.SceneData.s_Loaded[0] : null;
            if (sceneUnloaded != null) sceneUnloaded(new Scene(s));
        }
    }
}

namespace UnityEngine
{
    // A loaded scene: its root objects in order.
    internal sealed class SceneData
    {
        static int s_NextHandle;
        internal static readonly List<SceneData> s_Loaded = new List<SceneData>();
        internal static SceneData s_Active;
        static SceneData s_DontDestroy;

        internal readonly string name;
        internal readonly int handle;
        internal readonly int buildIndex;
        internal bool loaded = true;
        internal readonly List<GameObject> roots = new List<GameObject>();

        SceneData(string name, int buildIndex)
        {
            this.name = name;
            handle = ++s_NextHandle;
            this.buildIndex = buildIndex;
        }

        internal static SceneData Create(string name)
        {
            // The build index is the count of loaded scenes at creation, so scenes from
            // CreateScene get a number too. In Unity a scene made with CreateScene has build index
            // -1, and loaded scenes take theirs from the build settings.
            SceneData s = new SceneData(name, s_Loaded.Count);
            s_Loaded.Add(s);
            if (s_Active == null) s_Active = s;
            return s;
        }

        // The active scene; a first scene named "Main" is made on first use.
        internal static SceneData Active
        {
            get
            {
                if (s_Active == null || !s_Active.loaded) s_Active = s_Loaded.Count > 0 ? s_Loaded[0] : Create("Main");
                return s_Active;
            }
        }

        internal static SceneData DontDestroy
        {
            get
            {
                if (s_DontDestroy == null) s_DontDestroy = new SceneData("DontDestroyOnLoad", -1);
                return s_DontDestroy;
            }
        }

        // Loaded scenes, then the DontDestroyOnLoad scene.
        internal static IEnumerable<SceneData> AllLoaded()
        {
            foreach (SceneData s in s_Loaded.ToArray()) yield return s;
            if (s_DontDestroy != null) yield return s_DontDestroy;
        }

        internal void AddRoot(GameObject go) { if (!roots.Contains(go)) roots.Add(go); }
        internal void RemoveRoot(GameObject go) { roots.Remove(go); }

        internal static void ResetAll()
        {
            List<GameObject> all = new List<GameObject>();
            foreach (SceneData s in AllLoaded()) all.AddRange(s.roots);
            foreach (GameObject go in all)
            {
                try { Object.DestroyNow(go); } catch (Exception) { }
            }
            foreach (SceneData s in s_Loaded) s.loaded = false;
            s_Loaded.Clear();
            s_Active = null;
            s_DontDestroy = null;
            s_NextHandle = 0;
        }
    }
}
