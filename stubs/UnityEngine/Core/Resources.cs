// Stand-in for Unity's Resources and AssetBundle. Resources.Load reads files under the registered "Resources" folders, merged as
// Unity merges them (TextAsset from a file's bytes; Texture2D/Sprite from a PNG/JPEG's size). The PLACEHOLDER rule: a prefab, sprite,
// texture, clip, material, shader, mesh or controller that is not on disk loads as a blank placeholder with the asked name
// (the same object on each load). A GameObject placeholder is a template outside any scene, marked as placeholder: on it (and on
// its copies) Transform.Find / GetChild create the missing child and GetComponent<T>() adds T. Asset bundles are placeholder
// bundles whose LoadAsset follows the same rule. A missing TextAsset loads as null, as in Unity.
// Prefab layouts (DESIGN.md): a prefab that ships as "<name>.layout" (in a bundle's case, under a folder named after the bundle)
// is built from that file instead (PrefabLayout); what it does not list stays placeholder.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly List<string> s_AddedRoots = new List<string>();
        static List<string> s_Roots;
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        internal static void ResetState()
        {
            s_Roots = null;
            s_Cache.Clear();
            AssetBundle.ResetAll();
        }

        internal static void AddRoot(string dir)
        {
            if (string.IsNullOrEmpty(dir)) return;
            dir = Path.GetFullPath(dir);
            if (!s_AddedRoots.Contains(dir)) s_AddedRoots.Add(dir);
            s_Roots = null;
        }

        internal static List<string> Roots
        {
            get
            {
                if (s_Roots != null) return s_Roots;
                List<string> roots = new List<string>();
                Action<string> add = d => { d = Path.GetFullPath(d); if (Directory.Exists(d) && !roots.Contains(d)) roots.Add(d); };
                foreach (string d in s_AddedRoots)
                {
                    add(d);
                    foreach (string r in FindResourceDirs(d)) add(r);
                }
                add(Path.Combine(AppContext.BaseDirectory, "Resources"));
                string env = Environment.GetEnvironmentVariable("GAME_RESOURCES_DIRS");
                if (!string.IsNullOrEmpty(env))
                    foreach (string d in env.Split(Path.PathSeparator))
                    {
                        if (d.Length == 0 || !Directory.Exists(d)) continue;
                        if (Path.GetFileName(Path.GetFullPath(d).TrimEnd('/', '\\')) == "Resources") add(d);
                        foreach (string r in FindResourceDirs(d)) add(r);
                    }
                s_Roots = roots;
                return roots;
            }
        }

        static IEnumerable<string> FindResourceDirs(string dir)
        {
            if (!Directory.Exists(dir)) yield break;
            string[] found;
            try { found = Directory.GetDirectories(dir, "Resources", SearchOption.AllDirectories); }
            catch (Exception) { yield break; }
            Array.Sort(found, StringComparer.Ordinal);
            foreach (string f in found)
            {
                string full = f.Replace('\\', '/');
                if (full.Contains("/bin/") || full.Contains("/obj/")) continue;
                yield return f;
            }
        }

        // The file for a Resources path (no extension), first root first.
        internal static string FindFile(string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            path = path.Replace('\\', '/').Trim('/');
            string dirPart = Path.GetDirectoryName(path) ?? "";
            string file = Path.GetFileName(path);
            foreach (string root in Roots)
            {
                string dir = Path.Combine(root, dirPart);
                if (!Directory.Exists(dir)) continue;
                string exact = null;
                foreach (string f in Directory.GetFiles(dir))
                {
                    if (f.EndsWith(".meta", StringComparison.OrdinalIgnoreCase)) continue;
                    if (Path.GetFileNameWithoutExtension(f) == file) { if (exact == null || string.CompareOrdinal(f, exact) < 0) exact = f; }
                }
                if (exact != null) return exact;
            }
            return null;
        }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            Type type = systemTypeInstance ?? typeof(Object);
            string key = type.FullName + "|" + path;
            Object cached;
            if (s_Cache.TryGetValue(key, out cached) && cached != null) return cached;
            string file = FindFile(path);
            Object asset = file != null ? FromFile(file, type) : null;
            if (asset == null && (file == null || type == typeof(GameObject) || type == typeof(Object) || typeof(Component).IsAssignableFrom(type)))
                asset = Placeholders.Make(Path.GetFileName(path.TrimEnd('/')), type, file);
            if (asset != null) s_Cache[key] = asset;
            return asset;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            List<T> l = new List<T>();
            foreach (Object o in LoadAll(path, typeof(T))) if (o is T) l.Add((T)o);
            return l.ToArray();
        }
        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            List<Object> result = new List<Object>();
            HashSet<string> seen = new HashSet<string>();
            path = (path ?? "").Replace('\\', '/').Trim('/');
            foreach (string root in Roots)
            {
                string dir = Path.Combine(root, path);
                if (!Directory.Exists(dir)) continue;
                string[] files = Directory.GetFiles(dir, "*", SearchOption.AllDirectories);
                Array.Sort(files, StringComparer.Ordinal);
                foreach (string f in files)
                {
                    if (f.EndsWith(".meta", StringComparison.OrdinalIgnoreCase)) continue;
                    string rel = Path.GetRelativePath(root, f).Replace('\\', '/');
                    rel = rel.Substring(0, rel.Length - Path.GetExtension(rel).Length);
                    if (!seen.Add(rel)) continue;
                    Object o = Load(rel, systemTypeInstance);
                    if (o != null) result.Add(o);
                }
            }
            return result.ToArray();
        }

        public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            ResourceRequest r = new ResourceRequest();
            return AsyncOperation.Schedule(r, () => r.m_Asset = Load(path, type));
        }

        /// <summary>
        /// This only schedules an empty operation and releases nothing, unlike Unity, which frees
        /// every loaded asset that is no longer referenced.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return AsyncOperation.Schedule(new AsyncOperation(), null); }
        /// <summary>
        /// The body is empty in this stub, so the asset stays cached and the next Load returns the
        /// same object, unlike Unity, which frees the asset's memory so that a later access reloads
        /// it from disk.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }

        static Object FromFile(string file, Type type)
        {
            string name = Path.GetFileNameWithoutExtension(file);
            string ext = Path.GetExtension(file).ToLowerInvariant();
            bool image = ext == ".png" || ext == ".jpg" || ext == ".jpeg";
            if (ext == PrefabLayout.Extension && type != typeof(TextAsset)) return null;
            if (type == typeof(TextAsset) || (type == typeof(Object) && !image)) return new TextAsset(name, File.ReadAllBytes(file));
            if (image && (type == typeof(Texture2D) || type == typeof(Texture) || type == typeof(Object) || type == typeof(Sprite)))
            {
                int w, h;
                ImageSize(File.ReadAllBytes(file), out w, out h);
                Texture2D tex = new Texture2D(name, w, h);
                if (type != typeof(Sprite)) return tex;
                return Sprite.Create(tex, new Rect(0f, 0f, w, h), new Vector2(0.5f, 0.5f));
            }
            return null;
        }

        // Width and height from a PNG or JPEG header (100x100 when unknown).
        internal static void ImageSize(byte[] b, out int w, out int h)
        {
            w = h = 100;
            if (b.Length > 24 && b[0] == 0x89 && b[1] == 0x50 && b[2] == 0x4E && b[3] == 0x47)
            {
                w = (b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19];
                h = (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23];
                return;
            }
            if (b.Length > 4 && b[0] == 0xFF && b[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < b.Length)
                {
                    if (b[i] != 0xFF) { i++; continue; }
                    byte marker = b[i + 1];
                    int len = (b[i + 2] << 8) | b[i + 3];
                    if (marker >= 0xC0 && marker <= 0xC3) { h = (b[i + 5] << 8) | b[i + 6]; w = (b[i + 7] << 8) | b[i + 8]; return; }
                    i += 2 + len;
                }
            }
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object m_Asset;
        public Object asset { get { return m_Asset; } }
    }

    // Blank stand-ins for assets that are not on disk; a prefab whose layout file is found is built from it.
    internal static class Placeholders
    {
        internal static Object Make(string name, Type type, string file = null)
        {
            bool layout = file != null && file.EndsWith(PrefabLayout.Extension, StringComparison.OrdinalIgnoreCase);
            if (type == typeof(Object) || type == typeof(GameObject)) return layout ? PrefabLayout.Build(file, name) : MakeGameObject(name);
            if (typeof(Component).IsAssignableFrom(type))
            {
                if (type.IsAbstract || type.IsInterface) return null;
                return (layout ? PrefabLayout.Build(file, name) : MakeGameObject(name)).GetOrPlaceholder(type);
            }
            if (type == typeof(Sprite))
                return Sprite.Create(new Texture2D(name, 100, 100), new Rect(0f, 0f, 100f, 100f), new Vector2(0.5f, 0.5f));
            if (type == typeof(Texture) || type == typeof(Texture2D)) return new Texture2D(name, 100, 100);
            if (type == typeof(Material)) return new Material(name);
            if (type == typeof(Shader)) return Shader.Find(name);
            if (type == typeof(AudioClip)) return new AudioClip(name, 1f);
            if (type == typeof(AnimationClip) || type == typeof(Motion)) return new AnimationClip(name, 1f);
            if (type == typeof(RuntimeAnimatorController)) return new RuntimeAnimatorController { m_Name = name };
            if (type == typeof(Mesh)) return new Mesh { m_Name = name };
            if (type == typeof(TextAsset)) return null;
            if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract)
            {
                // other engine asset types (fonts, timeline assets...) with a parameterless constructor
                try
                {
                    Object o = (Object)Activator.CreateInstance(type, true);
                    o.m_Name = name;
                    return o;
                }
                catch (Exception) { return null; }
            }
            return null;
        }

        internal static GameObject MakeGameObject(string name)
        {
            GameObject go = new GameObject(name, true, false);
            go.m_IsPlaceholder = true;
            return go;
        }
    }

    /// <summary>
    /// A prefab shipped as a readable layout (DESIGN.md, "Prefab layouts"): one node a line, its path from the prefab's root ("." is the
    /// root; in double quotes when a name holds a space) and only what the code reads of it, as words: pos=x,y,z rot=x,y,z (local,
    /// Euler) scale=x,y,z layer=Name active=0 box=x,y,z sphere=r capsule=r (colliders) tag=Name material=Name (its renderer's)
    /// clips=name:seconds,... (its Animator's clips) without=Type,... (components it has not, which the placeholder rule then does not
    /// add) holder (a list holder: its children are only those listed and those the code adds, so Find of another name answers null).
    /// '#' lines are comments. The nodes are placeholders like the rest of a missing prefab.
    /// </summary>
    internal static class PrefabLayout
    {
        internal const string Extension = ".layout";

        internal static GameObject Build(string file, string name)
        {
            GameObject root = Placeholders.MakeGameObject(name);
            foreach (string raw in File.ReadAllLines(file))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                // the path (in double quotes when a name in it holds a space), then the words
                int end = line.StartsWith("\"") ? line.IndexOf('"', 1) + 1 : line.IndexOfAny(new[] { ' ', '\t' });
                if (end <= 0) end = line.Length;
                string path = line.Substring(0, end).Trim('"');
                string[] words = line.Substring(end).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                Transform t = root.m_Transform;
                if (path != ".")
                    foreach (string part in path.Split('/'))
                    {
                        t = t.FindDirectChild(part) ?? t.CreatePlaceholderChild(part);
                        t.m_GameObject.m_IsFoundPlaceholder = false;
                    }
                foreach (string word in words) Apply(t, word, file);
            }
            return root;
        }

        static void Apply(Transform t, string word, string file)
        {
            int eq = word.IndexOf('=');
            string key = eq < 0 ? word : word.Substring(0, eq), value = eq < 0 ? "" : word.Substring(eq + 1);
            string[] n = value.Split(',');
            Func<int, float> f = i => float.Parse(n[i], System.Globalization.CultureInfo.InvariantCulture);
            GameObject go = t.m_GameObject;
            switch (key)
            {
                case "pos": t.localPosition = new Vector3(f(0), f(1), f(2)); break;
                case "rot": t.localEulerAngles = new Vector3(f(0), f(1), f(2)); break;
                case "scale": t.localScale = new Vector3(f(0), f(1), f(2)); break;
                case "layer":
                    go.m_Layer = LayerMask.NameToLayer(value);
                    if (go.m_Layer < 0) throw new FormatException(file + ": no layer named " + value);
                    break;
                case "active": go.m_ActiveSelf = value != "0"; break;
                case "box": go.AddComponent<BoxCollider>().size = new Vector3(f(0), f(1), f(2)); break;
                case "sphere": go.AddComponent<SphereCollider>().radius = f(0); break;
                case "capsule": go.AddComponent<CapsuleCollider>().radius = f(0); break;
                case "holder": go.m_IsHolder = true; break;
                case "tag": go.tag = value; break;
                case "without": go.m_Without = new List<string>(n); break;
                case "material": go.GetComponent<MeshRenderer>().sharedMaterial = new Material(value); break;
                case "clips":
                    List<AnimationClip> clips = new List<AnimationClip>();
                    foreach (string c in n) clips.Add(new AnimationClip(c.Split(':')[0], float.Parse(c.Split(':')[1], System.Globalization.CultureInfo.InvariantCulture)));
                    go.GetComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController { m_Name = go.m_Name, m_Clips = clips.ToArray() };
                    break;
                default: throw new FormatException(file + ": unknown word " + word);
            }
        }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        internal AssetBundle m_Bundle;
        public AssetBundle assetBundle { get { return m_Bundle; } }
    }

    public class AssetBundleRequest : ResourceRequest
    {
        internal Object[] m_All = new Object[0];
        public Object[] allAssets { get { return m_All; } }
    }

    // A placeholder bundle: what it holds is not on disk, so LoadAsset follows the placeholder rule (same object for the same name and type).
    public class AssetBundle : Object
    {
        static readonly List<AssetBundle> s_Loaded = new List<AssetBundle>();
        readonly Dictionary<string, Object> m_Assets = new Dictionary<string, Object>();
        bool m_Unloaded;

        AssetBundle(string name) { m_Name = name; }

        /// <summary>
        /// This answers from the bundle's name, true only for names beginning with "scene_", unlike
        /// Unity, which answers from what the bundle actually holds.
        /// </summary>
        public bool isStreamedSceneAssetBundle { get { return m_Name != null && m_Name.StartsWith("scene_"); } }

        public static AssetBundle LoadFromFile(string path) { return LoadFromFile(path, 0u, 0ul); }
        public static AssetBundle LoadFromFile(string path, uint crc) { return LoadFromFile(path, crc, 0ul); }
        /// <summary>
        /// The crc and offset are ignored and the file is never opened, so a bundle named after the
        /// file is made even for a path that does not exist, unlike Unity, which reads the bundle
        /// from the offset, fails on a CRC mismatch and returns null for a file it cannot load.
        /// </summary>
        public static AssetBundle LoadFromFile(string path, uint crc, ulong offset)
        {
            string name = Path.GetFileName((path ?? "").Replace('\\', '/'));
            foreach (AssetBundle b in s_Loaded)
                if (!b.m_Unloaded && b.m_Name == name)
                {
                    Debug.LogError("The AssetBundle '" + path + "' can't be loaded because another AssetBundle with the same files is already loaded.");
                    return null;
                }
            AssetBundle ab = new AssetBundle(name);
            s_Loaded.Add(ab);
            return ab;
        }
        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            AssetBundleCreateRequest r = new AssetBundleCreateRequest();
            return AsyncOperation.Schedule(r, () => r.m_Bundle = LoadFromFile(path));
        }
        /// <summary>
        /// The bytes are never read, and the bundle is named "memory" plus the count of bundles
        /// then loaded, unlike Unity, which builds the bundle from the given data.
        /// </summary>
        public static AssetBundle LoadFromMemory(byte[] binary) { AssetBundle ab = new AssetBundle("memory" + s_Loaded.Count); s_Loaded.Add(ab); return ab; }
        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary)
        {
            AssetBundleCreateRequest r = new AssetBundleCreateRequest();
            return AsyncOperation.Schedule(r, () => r.m_Bundle = LoadFromMemory(binary));
        }
        public static IEnumerable<AssetBundle> GetAllLoadedAssetBundles() { return s_Loaded.FindAll(b => !b.m_Unloaded); }
        public static void UnloadAllAssetBundles(bool unloadAllObjects) { foreach (AssetBundle b in s_Loaded.ToArray()) b.Unload(unloadAllObjects); }

        static string AssetName(string name)
        {
            string n = (name ?? "").Replace('\\', '/');
            n = n.Substring(n.LastIndexOf('/') + 1);
            string ext = Path.GetExtension(n);
            return ext.Length > 0 && ext.Length <= 8 ? n.Substring(0, n.Length - ext.Length) : n;
        }

        public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }
        public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }
        public Object LoadAsset(string name, Type type)
        {
            if (m_Unloaded) { Debug.LogError("AssetBundle " + m_Name + " was unloaded"); return null; }
            if (name == null) throw new ArgumentException("The input asset name cannot be null.");
            string n = AssetName(name);
            string key = type.FullName + "|" + n;
            Object o;
            if (m_Assets.TryGetValue(key, out o) && o != null) return o;
            o = Placeholders.Make(n, type, Resources.FindFile(Path.GetFileNameWithoutExtension(m_Name) + "/" + n));
            if (o != null) m_Assets[key] = o;
            return o;
        }

        public AssetBundleRequest LoadAssetAsync(string name) { return LoadAssetAsync(name, typeof(Object)); }
        public AssetBundleRequest LoadAssetAsync<T>(string name) { return LoadAssetAsync(name, typeof(T)); }
        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            AssetBundleRequest r = new AssetBundleRequest();
            return AsyncOperation.Schedule(r, () => { r.m_Asset = LoadAsset(name, type); r.m_All = r.m_Asset != null ? new[] { r.m_Asset } : new Object[0]; });
        }

        // An image with its sprite(s); anything else is the asset itself.
        public Object[] LoadAssetWithSubAssets(string name) { return LoadAssetWithSubAssets(name, typeof(Object)); }
        public T[] LoadAssetWithSubAssets<T>(string name) where T : Object
        {
            List<T> l = new List<T>();
            foreach (Object o in LoadAssetWithSubAssets(name, typeof(T))) if (o is T) l.Add((T)o);
            return l.ToArray();
        }
        public Object[] LoadAssetWithSubAssets(string name, Type type)
        {
            string ext = Path.GetExtension(name ?? "").ToLowerInvariant();
            if (ext == ".png" || ext == ".jpg" || ext == ".psd" || ext == ".tga" || type == typeof(Sprite) || type == typeof(Texture2D))
            {
                Sprite s = (Sprite)LoadAsset(name, typeof(Sprite));
                List<Object> l = new List<Object>();
                if (type.IsAssignableFrom(typeof(Texture2D))) l.Add(s.texture);
                if (type.IsAssignableFrom(typeof(Sprite))) l.Add(s);
                return l.ToArray();
            }
            Object o = LoadAsset(name, type);
            return o != null ? new[] { o } : new Object[0];
        }

        /// <summary>
        /// This and the two overloads below return only the assets that LoadAsset has handed out so
        /// far, so a fresh bundle yields an empty array, unlike Unity, which loads every asset
        /// stored in the bundle.
        /// </summary>
        public Object[] LoadAllAssets() { return new List<Object>(m_Assets.Values).ToArray(); }
        public T[] LoadAllAssets<T>() where T : Object
        {
            List<T> l = new List<T>();
            foreach (Object o in m_Assets.Values) if (o is T) l.Add((T)o);
            return l.ToArray();
        }
        public Object[] LoadAllAssets(Type type)
        {
            List<Object> l = new List<Object>();
            foreach (Object o in m_Assets.Values) if (type.IsInstanceOfType(o)) l.Add(o);
            return l.ToArray();
        }

        // The names of the assets handed out so far (a placeholder bundle has no table of contents).
        public string[] GetAllAssetNames()
        {
            List<string> l = new List<string>();
            foreach (string k in m_Assets.Keys) { string n = k.Substring(k.IndexOf('|') + 1).ToLowerInvariant(); if (!l.Contains(n)) l.Add(n); }
            return l.ToArray();
        }
        /// <summary>
        /// This is always empty, unlike Unity, which lists the scene paths a streamed scene bundle
        /// holds.
        /// </summary>
        public string[] GetAllScenePaths() { return new string[0]; }
        /// <summary>
        /// This is true only for a name that LoadAsset has already handed out, of any type, unlike
        /// Unity, which checks the bundle's own contents.
        /// </summary>
        public bool Contains(string name)
        {
            string suffix = "|" + AssetName(name);
            foreach (string k in m_Assets.Keys) if (k.EndsWith(suffix, StringComparison.Ordinal)) return true;
            return false;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (m_Unloaded) return;
            m_Unloaded = true;
            if (unloadAllLoadedObjects) foreach (Object o in m_Assets.Values) if (!(o is GameObject)) o.m_Destroyed = true; else DestroyNow(o);
            m_Assets.Clear();
            s_Loaded.Remove(this);
            m_Destroyed = true;
        }

        internal static void ResetAll() { s_Loaded.Clear(); }
    }
}
