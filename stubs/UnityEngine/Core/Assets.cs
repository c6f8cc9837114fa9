// Stand-in for Unity's asset types: TextAsset, Texture, Texture2D, Sprite, Material, Shader, AudioClip, AnimationClip,
// RuntimeAnimatorController, Mesh. Nothing is drawn or heard: each keeps the values the code sets and reads.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Keeps asset data in plain fields and dictionaries: text and bytes, texture size and format,
    /// sprite geometry, material properties keyed by Shader.PropertyToID ids, clip lengths and mesh
    /// arrays. Shader holds the process-wide tables of shaders, property ids, global values and
    /// keywords that Material and its callers share.
    /// </summary>
    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;
        string m_Text;

        public TextAsset() : this("") { }
        public TextAsset(string text)
        {
            m_Text = text ?? "";
            m_Bytes = Encoding.UTF8.GetBytes(m_Text);
        }
        internal TextAsset(string name, byte[] bytes)
        {
            m_Name = name;
            m_Bytes = bytes ?? new byte[0];
        }

        public byte[] bytes { get { return m_Bytes; } }
        public long dataSize { get { return m_Bytes.Length; } }

        public string text
        {
            get
            {
                if (m_Text == null)
                {
                    // UTF-8 (a byte-order mark is dropped), as Unity decodes text assets
                    int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                    m_Text = Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
                }
                return m_Text;
            }
        }

        public override string ToString() { return text; }
    }

    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1, Mirror = 2, MirrorOnce = 3 }
    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture : Object
    {
        internal int m_Width = 100, m_Height = 100;
        public virtual int width { get { return m_Width; } set { m_Width = value; } }
        public virtual int height { get { return m_Height; } set { m_Height = value; } }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
        public int anisoLevel { get; set; } = 1;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { m_Width = width; m_Height = height; m_Name = ""; }
        /// <summary>
        /// The mipChain argument is ignored and no mip levels exist here, whereas Unity allocates a
        /// mip chain for the texture when it is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { format = textureFormat; }
        internal Texture2D(string name, int width, int height) : this(width, height) { m_Name = name; }
        public TextureFormat format { get; private set; } = TextureFormat.RGBA32;
    }

    public enum SpriteMeshType { FullRect = 0, Tight = 1 }

    public sealed class Sprite : Object
    {
        Texture2D m_Texture;
        Rect m_Rect;
        Vector2 m_Pivot;
        float m_PixelsPerUnit = 100f;
        Vector4 m_Border;

        Sprite() { }

        public Texture2D texture { get { return m_Texture; } }
        public Rect rect { get { return m_Rect; } }
        public Rect textureRect { get { return m_Rect; } }
        public Vector2 pivot { get { return m_Pivot; } }
        public float pixelsPerUnit { get { return m_PixelsPerUnit; } }
        public Vector4 border { get { return m_Border; } }
        public Bounds bounds
        {
            get
            {
                Vector2 size = m_Rect.size / m_PixelsPerUnit;
                Vector2 c = (new Vector2(m_Rect.width * 0.5f, m_Rect.height * 0.5f) - m_Pivot) / m_PixelsPerUnit;
                return new Bounds(new Vector3(c.x, c.y, 0f), new Vector3(size.x, size.y, 0f));
            }
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) { return Create(texture, rect, pivot, pixelsPerUnit, 0, SpriteMeshType.Tight, Vector4.zero); }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude) { return Create(texture, rect, pivot, pixelsPerUnit, extrude, SpriteMeshType.Tight, Vector4.zero); }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType) { return Create(texture, rect, pivot, pixelsPerUnit, extrude, meshType, Vector4.zero); }
        /// <summary>
        /// The extrude and meshType arguments are ignored because no sprite mesh is built here; in
        /// Unity they shape the generated vertices and triangles.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType, Vector4 border)
        {
            if (texture == null) return null;
            // Unity's pivot argument is normalised; the sprite's pivot property is in pixels.
            return new Sprite { m_Texture = texture, m_Rect = rect, m_Pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), m_PixelsPerUnit = pixelsPerUnit, m_Border = border, m_Name = texture.name };
        }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, int> s_PropertyIds = new Dictionary<string, int>();
        static readonly Dictionary<int, object> s_Globals = new Dictionary<int, object>();
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        internal Shader(string name) { m_Name = name; }

        public int renderQueue { get; set; } = 2000;
        public bool isSupported { get { return true; } }
        public static int globalMaximumLOD { get; set; } = int.MaxValue;

        // A shader by name: the same object for the same name (a blank placeholder, nothing is compiled).
        public static Shader Find(string name)
        {
            if (name == null) return null;
            Shader s;
            // Any non-null name yields a shader here, whereas Unity's Shader.Find returns null for
            // a name it cannot find, so code that checks for a missing shader never sees one.
            if (!s_Shaders.TryGetValue(name, out s)) { s = new Shader(name); s_Shaders[name] = s; }
            return s;
        }

        public static int PropertyToID(string name)
        {
            int id;
            if (!s_PropertyIds.TryGetValue(name, out id)) { id = s_PropertyIds.Count + 1; s_PropertyIds[name] = id; }
            return id;
        }

        public static void SetGlobalFloat(string name, float value) { s_Globals[PropertyToID(name)] = value; }
        public static void SetGlobalFloat(int nameID, float value) { s_Globals[nameID] = value; }
        public static void SetGlobalInt(string name, int value) { s_Globals[PropertyToID(name)] = (float)value; }
        public static void SetGlobalColor(string name, Color value) { s_Globals[PropertyToID(name)] = value; }
        public static void SetGlobalVector(string name, Vector4 value) { s_Globals[PropertyToID(name)] = value; }
        public static void SetGlobalTexture(string name, Texture value) { s_Globals[PropertyToID(name)] = value; }
        public static void SetGlobalTexture(int nameID, Texture value) { s_Globals[nameID] = value; }
        public static float GetGlobalFloat(string name) { object v; return s_Globals.TryGetValue(PropertyToID(name), out v) && v is float ? (float)v : 0f; }
        public static int GetGlobalInt(string name) { return (int)GetGlobalFloat(name); }
        public static Color GetGlobalColor(string name) { object v; return s_Globals.TryGetValue(PropertyToID(name), out v) && v is Color ? (Color)v : Color.clear; }
        public static Vector4 GetGlobalVector(string name) { object v; return s_Globals.TryGetValue(PropertyToID(name), out v) && v is Vector4 ? (Vector4)v : Vector4.zero; }
        public static Texture GetGlobalTexture(string name) { object v; return s_Globals.TryGetValue(PropertyToID(name), out v) ? v as Texture : null; }
        public static void EnableKeyword(string keyword) { s_Keywords.Add(keyword); }
        public static void DisableKeyword(string keyword) { s_Keywords.Remove(keyword); }
        public static bool IsKeywordEnabled(string keyword) { return s_Keywords.Contains(keyword); }
        static readonly HashSet<string> s_Keywords = new HashSet<string>();
    }

    public class Material : Object
    {
        readonly Dictionary<int, object> m_Props = new Dictionary<int, object>();
        readonly HashSet<string> m_Keywords = new HashSet<string>();
        Shader m_Shader;

        public Material(Shader shader) { m_Shader = shader; m_Name = shader != null ? shader.name : ""; }
        public Material(Material source)
        {
            if (source == null) return;
            m_Shader = source.m_Shader;
            m_Name = source.m_Name;
            foreach (KeyValuePair<int, object> kv in source.m_Props) m_Props[kv.Key] = kv.Value;
            foreach (string k in source.m_Keywords) m_Keywords.Add(k);
            foreach (string p in source.m_DisabledPasses) m_DisabledPasses.Add(p);
            renderQueue = source.renderQueue;
        }
        /// <summary>A material by name (placeholders), or Unity's old constructor from shader source ("Shader \"name\" {...}").</summary>
        public Material(string name)
        {
            var source = System.Text.RegularExpressions.Regex.Match(name ?? "", "^\\s*Shader\\s*\"([^\"]*)\"");
            m_Name = source.Success ? source.Groups[1].Value : name;
            m_Shader = Shader.Find(source.Success ? m_Name : "Standard");
        }

        public Shader shader { get { return m_Shader; } set { m_Shader = value; } }
        /// <summary>
        /// Reads -1 until set, whereas Unity's getter reports the shader's own queue when the
        /// material does not override it.
        /// </summary>
        public int renderQueue { get; set; } = -1;
        public string[] shaderKeywords { get { return new List<string>(m_Keywords).ToArray(); } set { m_Keywords.Clear(); if (value != null) foreach (string k in value) m_Keywords.Add(k); } }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

        T Get<T>(int id, T def) { object v; return m_Props.TryGetValue(id, out v) && v is T ? (T)v : def; }

        /// <summary>
        /// True only for properties set on this material, whereas Unity answers from the shader's
        /// declared properties, so an unset but declared property gives false here.
        /// </summary>
        public bool HasProperty(string name) { return m_Props.ContainsKey(Shader.PropertyToID(name)); }
        public bool HasProperty(int nameID) { return m_Props.ContainsKey(nameID); }

        public void SetFloat(string name, float value) { m_Props[Shader.PropertyToID(name)] = value; }
        public void SetFloat(int nameID, float value) { m_Props[nameID] = value; }
        public float GetFloat(string name) { return Get(Shader.PropertyToID(name), 0f); }
        public float GetFloat(int nameID) { return Get(nameID, 0f); }
        public void SetInt(string name, int value) { SetFloat(name, value); }
        public void SetInt(int nameID, int value) { SetFloat(nameID, value); }
        public int GetInt(string name) { return (int)GetFloat(name); }
        public int GetInt(int nameID) { return (int)GetFloat(nameID); }
        public void SetColor(string name, Color value) { m_Props[Shader.PropertyToID(name)] = value; }
        public void SetColor(int nameID, Color value) { m_Props[nameID] = value; }
        public Color GetColor(string name) { return Get(Shader.PropertyToID(name), name == "_Color" ? Color.white : Color.clear); }
        public Color GetColor(int nameID) { return Get(nameID, Color.clear); }
        public void SetVector(string name, Vector4 value) { m_Props[Shader.PropertyToID(name)] = value; }
        public void SetVector(int nameID, Vector4 value) { m_Props[nameID] = value; }
        public Vector4 GetVector(string name) { return Get(Shader.PropertyToID(name), Vector4.zero); }
        public Vector4 GetVector(int nameID) { return Get(nameID, Vector4.zero); }
        public void SetTexture(string name, Texture value) { m_Props[Shader.PropertyToID(name)] = value; }
        public void SetTexture(int nameID, Texture value) { m_Props[nameID] = value; }
        public Texture GetTexture(string name) { return Get<Texture>(Shader.PropertyToID(name), null); }
        public Texture GetTexture(int nameID) { return Get<Texture>(nameID, null); }
        public void SetTextureOffset(string name, Vector2 value) { m_Props[Shader.PropertyToID(name + "_ST.offset")] = value; }
        public Vector2 GetTextureOffset(string name) { return Get(Shader.PropertyToID(name + "_ST.offset"), Vector2.zero); }
        public void SetTextureScale(string name, Vector2 value) { m_Props[Shader.PropertyToID(name + "_ST.scale")] = value; }
        public Vector2 GetTextureScale(string name) { return Get(Shader.PropertyToID(name + "_ST.scale"), Vector2.one); }

        public void EnableKeyword(string keyword) { m_Keywords.Add(keyword); }
        public void DisableKeyword(string keyword) { m_Keywords.Remove(keyword); }
        public bool IsKeywordEnabled(string keyword) { return m_Keywords.Contains(keyword); }
        public void CopyPropertiesFromMaterial(Material mat)
        {
            if (mat == null) return;
            foreach (KeyValuePair<int, object> kv in mat.m_Props) m_Props[kv.Key] = kv.Value;
        }
        public void SetShaderPassEnabled(string passName, bool enabled) { if (enabled) m_DisabledPasses.Remove(passName); else m_DisabledPasses.Add(passName); }
        public bool GetShaderPassEnabled(string passName) { return !m_DisabledPasses.Contains(passName); }
        readonly HashSet<string> m_DisabledPasses = new HashSet<string>();
        // Activates a pass for immediate drawing (GL); nothing is drawn, the pass exists when the index is 0.
        public bool SetPass(int pass) { return pass == 0; }
        /// <summary>
        /// Fixed at one pass whatever the shader, whereas in Unity the count comes from the
        /// shader's passes.
        /// </summary>
        public int passCount { get { return 1; } }
    }

    public sealed class AudioClip : Object
    {
        internal AudioClip(string name, float length) { m_Name = name; m_Length = length; }
        float m_Length;
        public float length { get { return m_Length; } }
        public int frequency { get { return 44100; } }
        public int channels { get { return 2; } }
        public int samples { get { return (int)(m_Length * 44100); } }
        public bool LoadAudioData() { return true; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            // Only the length survives. For example, Create("a", 22050, 1, 22050, false) gives a 1
            // s clip that reports 44100 Hz, 2 channels and 44100 samples, where Unity reports
            // 22050 Hz, 1 channel and 22050 samples; stream is ignored.
            return new AudioClip(name, frequency > 0 ? (float)lengthSamples / frequency : 0f);
        }
    }

    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }

    public class Motion : Object { }

    public sealed class AnimationClip : Motion
    {
        public AnimationClip() { m_Name = ""; }
        internal AnimationClip(string name, float length) { m_Name = name; this.length = length; }
        public float length { get; internal set; }
        public float frameRate { get; set; } = 30f;
        public WrapMode wrapMode { get; set; }
        public bool legacy { get; set; }
        public bool isLooping { get { return wrapMode == WrapMode.Loop; } }
    }

    public class RuntimeAnimatorController : Object
    {
        internal AnimationClip[] m_Clips = new AnimationClip[0];
        public AnimationClip[] animationClips { get { return m_Clips; } }
    }

    public sealed class Mesh : Object
    {
        Vector3[] m_Vertices = new Vector3[0];
        int[] m_Triangles = new int[0];

        public Mesh() { m_Name = ""; }

        public Vector3[] vertices { get { return (Vector3[])m_Vertices.Clone(); } set { m_Vertices = value != null ? (Vector3[])value.Clone() : new Vector3[0]; } }
        public int[] triangles { get { return (int[])m_Triangles.Clone(); } set { m_Triangles = value != null ? (int[])value.Clone() : new int[0]; } }
        /// <summary>
        /// normals, uv and colors hand back and keep the caller's own array, unlike vertices and
        /// triangles here and unlike Unity, whose mesh properties return copies.
        /// </summary>
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Color[] colors { get; set; } = new Color[0];
        public int vertexCount { get { return m_Vertices.Length; } }
        public Bounds bounds
        {
            get
            {
                if (m_Vertices.Length == 0) return new Bounds(Vector3.zero, Vector3.zero);
                Bounds b = new Bounds(m_Vertices[0], Vector3.zero);
                foreach (Vector3 v in m_Vertices) b.Encapsulate(v);
                return b;
            }
        }
        public void Clear() { m_Vertices = new Vector3[0]; m_Triangles = new int[0]; normals = new Vector3[0]; uv = new Vector2[0]; colors = new Color[0]; }
        public void RecalculateBounds() { }
        public void RecalculateNormals()
        {
            Vector3[] n = new Vector3[m_Vertices.Length];
            for (int i = 0; i + 2 < m_Triangles.Length; i += 3)
            {
                int a = m_Triangles[i], b = m_Triangles[i + 1], c = m_Triangles[i + 2];
                Vector3 f = Vector3.Cross(m_Vertices[b] - m_Vertices[a], m_Vertices[c] - m_Vertices[a]);
                n[a] += f; n[b] += f; n[c] += f;
            }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            normals = n;
        }
    }
}
