// Stand-in for Unity's renderers (Renderer, MeshRenderer, SkinnedMeshRenderer, SpriteRenderer, LineRenderer,
// TrailRenderer), MeshFilter and MaterialPropertyBlock: nothing is drawn; they keep the materials, property blocks,
// sprites, colours and flags the code sets. Renderer.material makes the renderer's own copy on first use, as Unity does.
using System;
using System.Collections.Generic;

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode { Off = 0, On = 1, TwoSided = 2, ShadowsOnly = 3 }
    public enum LightProbeUsage { Off = 0, BlendProbes = 1, UseProxyVolume = 2, CustomProvided = 4 }
    public enum ReflectionProbeUsage { Off = 0, BlendProbes = 1, BlendProbesAndSkybox = 2, Simple = 3 }
}

namespace UnityEngine
{
    public enum SpriteDrawMode { Simple = 0, Sliced = 1, Tiled = 2 }
    public enum SpriteMaskInteraction { None = 0, VisibleInsideMask = 1, VisibleOutsideMask = 2 }
    public enum LineTextureMode { Stretch = 0, Tile = 1, DistributePerSegment = 2, RepeatPerSegment = 3 }
    public enum LineAlignment { View = 0, TransformZ = 1 }
    public enum SkinQuality { Auto = 0, Bone1 = 1, Bone2 = 2, Bone4 = 4 }

    /// <summary>Per-renderer shader property overrides, kept by property id.</summary>
    public sealed class MaterialPropertyBlock
    {
        private readonly Dictionary<int, object> m_Values = new Dictionary<int, object>();

        public bool isEmpty { get { return m_Values.Count == 0; } }
        public void Clear() { m_Values.Clear(); }
        internal void CopyFrom(MaterialPropertyBlock other)
        {
            m_Values.Clear();
            if (other == null) return;
            foreach (var kv in other.m_Values) m_Values[kv.Key] = kv.Value;
        }

        private static int Id(string name) { return Shader.PropertyToID(name); }
        private T Get<T>(int id, T def) { object v; return m_Values.TryGetValue(id, out v) && v is T ? (T)v : def; }

        public void SetFloat(string name, float value) { m_Values[Id(name)] = value; }
        public void SetFloat(int nameID, float value) { m_Values[nameID] = value; }
        public void SetInt(string name, int value) { m_Values[Id(name)] = (float)value; }
        public void SetInt(int nameID, int value) { m_Values[nameID] = (float)value; }
        public void SetInteger(string name, int value) { m_Values[Id(name)] = value; }
        public void SetInteger(int nameID, int value) { m_Values[nameID] = value; }
        public void SetColor(string name, Color value) { m_Values[Id(name)] = value; }
        public void SetColor(int nameID, Color value) { m_Values[nameID] = value; }
        public void SetVector(string name, Vector4 value) { m_Values[Id(name)] = value; }
        public void SetVector(int nameID, Vector4 value) { m_Values[nameID] = value; }
        public void SetMatrix(string name, Matrix4x4 value) { m_Values[Id(name)] = value; }
        public void SetMatrix(int nameID, Matrix4x4 value) { m_Values[nameID] = value; }
        public void SetTexture(string name, Texture value) { m_Values[Id(name)] = value; }
        public void SetTexture(int nameID, Texture value) { m_Values[nameID] = value; }
        public void SetFloatArray(string name, float[] values) { m_Values[Id(name)] = values; }
        public void SetFloatArray(int nameID, float[] values) { m_Values[nameID] = values; }
        public void SetVectorArray(string name, Vector4[] values) { m_Values[Id(name)] = values; }

        public float GetFloat(string name) { return GetFloat(Id(name)); }
        public float GetFloat(int nameID) { object v; if (!m_Values.TryGetValue(nameID, out v)) return 0f; return v is float ? (float)v : (v is int ? (int)v : 0f); }
        public int GetInt(string name) { return (int)GetFloat(name); }
        public int GetInt(int nameID) { return (int)GetFloat(nameID); }
        public int GetInteger(string name) { return Get(Id(name), 0); }
        public int GetInteger(int nameID) { return Get(nameID, 0); }
        public Color GetColor(string name) { return Get(Id(name), new Color(0, 0, 0, 0)); }
        public Color GetColor(int nameID) { return Get(nameID, new Color(0, 0, 0, 0)); }
        public Vector4 GetVector(string name) { return Get(Id(name), Vector4.zero); }
        public Vector4 GetVector(int nameID) { return Get(nameID, Vector4.zero); }
        public Matrix4x4 GetMatrix(string name) { return Get(Id(name), Matrix4x4.identity); }
        public Texture GetTexture(string name) { return Get<Texture>(Id(name), null); }
        public Texture GetTexture(int nameID) { return Get<Texture>(nameID, null); }
        public bool HasProperty(string name) { return m_Values.ContainsKey(Id(name)); }
        public bool HasProperty(int nameID) { return m_Values.ContainsKey(nameID); }
        public bool HasFloat(string name) { object v; return m_Values.TryGetValue(Id(name), out v) && v is float; }
        public bool HasColor(string name) { object v; return m_Values.TryGetValue(Id(name), out v) && v is Color; }
    }

    public class Renderer : Component
    {
        private bool m_Enabled = true;
        private Material[] m_SharedMaterials = new Material[0];
        private bool[] m_Owned = new bool[0];
        private MaterialPropertyBlock m_Block;
        private readonly Dictionary<int, MaterialPropertyBlock> m_IndexedBlocks = new Dictionary<int, MaterialPropertyBlock>();

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        /// <summary>
        /// True while the renderer is enabled and its object is active in the hierarchy, whereas
        /// Unity's isVisible means some camera currently sees the renderer.
        /// </summary>
        public bool isVisible { get { return m_Enabled && gameObject != null && gameObject.activeInHierarchy; } }
        public Rendering.ShadowCastingMode shadowCastingMode { get; set; } = Rendering.ShadowCastingMode.On;
        public bool receiveShadows { get; set; } = true;
        public bool allowOcclusionWhenDynamic { get; set; } = true;
        public Rendering.LightProbeUsage lightProbeUsage { get; set; }
        public Rendering.ReflectionProbeUsage reflectionProbeUsage { get; set; }
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public uint renderingLayerMask { get; set; } = 1;
        public int rendererPriority { get; set; }
        public bool forceRenderingOff { get; set; }
        public int lightmapIndex { get; set; } = -1;
        public Vector4 lightmapScaleOffset { get; set; } = new Vector4(1, 1, 0, 0);
        public Transform probeAnchor { get; set; }

        /// <summary>Object-space bounds: the mesh's when a MeshFilter/skinned mesh gives one, else a unit box.</summary>
        public virtual Bounds localBounds
        {
            get
            {
                Mesh m = LocalMesh();
                if (m != null) return m.bounds;
                return new Bounds(Vector3.zero, Vector3.one);
            }
            // The setter ignores its value, whereas in Unity setting localBounds overrides the
            // renderer's local bounds.
            set { }
        }

        internal virtual Mesh LocalMesh()
        {
            if (gameObject == null) return null;
            foreach (var c in gameObject.GetComponents<Component>())
            {
                var mf = c as MeshFilter;
                if (mf != null) return mf.sharedMesh;
            }
            return null;
        }

        /// <summary>World-space axis-aligned bounds of localBounds under the transform.</summary>
        public Bounds bounds
        {
            get
            {
                Bounds lb = localBounds;
                Vector3 c = lb.center, e = lb.extents;
                Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
                for (int i = 0; i < 8; i++)
                {
                    Vector3 p = new Vector3(c.x + ((i & 1) != 0 ? e.x : -e.x), c.y + ((i & 2) != 0 ? e.y : -e.y), c.z + ((i & 4) != 0 ? e.z : -e.z));
                    Vector3 w = transform.TransformPoint(p);
                    min = Vector3.Min(min, w);
                    max = Vector3.Max(max, w);
                }
                return new Bounds((min + max) * 0.5f, max - min);
            }
            // The setter ignores its value, whereas in Unity setting bounds overrides the
            // renderer's world bounds.
            set { }
        }

        public Material sharedMaterial
        {
            get { return m_SharedMaterials.Length > 0 ? m_SharedMaterials[0] : null; }
            set
            {
                if (m_SharedMaterials.Length == 0) { m_SharedMaterials = new Material[1]; m_Owned = new bool[1]; }
                m_SharedMaterials[0] = value;
                m_Owned[0] = false;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])m_SharedMaterials.Clone(); }
            set
            {
                m_SharedMaterials = value != null ? (Material[])value.Clone() : new Material[0];
                m_Owned = new bool[m_SharedMaterials.Length];
            }
        }

        private Material OwnCopy(int i)
        {
            Material m = m_SharedMaterials[i];
            if (m == null || m_Owned[i]) return m;
            Material copy = new Material(m);
            copy.name = m.name + " (Instance)";
            m_SharedMaterials[i] = copy;
            m_Owned[i] = true;
            return copy;
        }

        /// <summary>The renderer's own copy of its first material (made on first use; a new Material when there is none).</summary>
        public Material material
        {
            get
            {
                if (m_SharedMaterials.Length == 0 || m_SharedMaterials[0] == null)
                {
                    if (gameObject == null || !gameObject.m_IsPlaceholder) return null;
                    // a renderer made on a placeholder object stands for one that had a material: it gets a plain one
                    if (m_SharedMaterials.Length == 0) { m_SharedMaterials = new Material[1]; m_Owned = new bool[1]; }
                    m_SharedMaterials[0] = new Material(Shader.Find("Standard"));
                    m_Owned[0] = true;
                    return m_SharedMaterials[0];
                }
                return OwnCopy(0);
            }
            set { sharedMaterial = value; if (m_Owned.Length > 0) m_Owned[0] = value != null; }
        }

        public Material[] materials
        {
            get
            {
                // as for material: a renderer made on a placeholder object gets its plain material
                if (m_SharedMaterials.Length == 0 && material == null) return new Material[0];
                for (int i = 0; i < m_SharedMaterials.Length; i++) OwnCopy(i);
                return (Material[])m_SharedMaterials.Clone();
            }
            set
            {
                sharedMaterials = value;
                for (int i = 0; i < m_Owned.Length; i++) m_Owned[i] = true;
            }
        }

        public void GetMaterials(List<Material> m) { m.Clear(); m.AddRange(materials); }
        public void GetSharedMaterials(List<Material> m) { m.Clear(); m.AddRange(m_SharedMaterials); }

        public bool HasPropertyBlock() { return m_Block != null && !m_Block.isEmpty || m_IndexedBlocks.Count > 0; }
        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            if (properties == null) { m_Block = null; return; }
            if (m_Block == null) m_Block = new MaterialPropertyBlock();
            m_Block.CopyFrom(properties);
        }
        public void SetPropertyBlock(MaterialPropertyBlock properties, int materialIndex)
        {
            if (properties == null) { m_IndexedBlocks.Remove(materialIndex); return; }
            MaterialPropertyBlock b;
            if (!m_IndexedBlocks.TryGetValue(materialIndex, out b)) m_IndexedBlocks[materialIndex] = b = new MaterialPropertyBlock();
            b.CopyFrom(properties);
        }
        public void GetPropertyBlock(MaterialPropertyBlock dest)
        {
            if (dest == null) throw new ArgumentNullException("dest");
            dest.CopyFrom(m_Block);
        }
        public void GetPropertyBlock(MaterialPropertyBlock dest, int materialIndex)
        {
            if (dest == null) throw new ArgumentNullException("dest");
            MaterialPropertyBlock b;
            dest.CopyFrom(m_IndexedBlocks.TryGetValue(materialIndex, out b) ? b : null);
        }

        internal override void ResetRuntimeState()
        {
            // a copy made by Instantiate keeps the materials (Unity copies the references) but owns no instance yet
            m_SharedMaterials = (Material[])m_SharedMaterials.Clone();
            m_Owned = new bool[m_SharedMaterials.Length];
            var b = m_Block;
            m_Block = null;
            if (b != null) { m_Block = new MaterialPropertyBlock(); m_Block.CopyFrom(b); }
        }
    }

    public class MeshRenderer : Renderer
    {
        public Mesh additionalVertexStreams { get; set; }
    }

    public class SkinnedMeshRenderer : Renderer
    {
        private readonly Dictionary<int, float> m_BlendShapes = new Dictionary<int, float>();
        public Mesh sharedMesh { get; set; }
        public Transform rootBone { get; set; }
        public Transform[] bones { get; set; } = new Transform[0];
        public SkinQuality quality { get; set; }
        public bool updateWhenOffscreen { get; set; }
        public bool skinnedMotionVectors { get; set; } = true;
        internal override Mesh LocalMesh() { return sharedMesh; }
        public float GetBlendShapeWeight(int index) { float w; return m_BlendShapes.TryGetValue(index, out w) ? w : 0f; }
        public void SetBlendShapeWeight(int index, float value) { m_BlendShapes[index] = value; }
        /// <summary>
        /// Empty body, so the given mesh is left as it was, whereas Unity writes the current
        /// skinned pose into it.
        /// </summary>
        public void BakeMesh(Mesh mesh) { }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
        public SpriteDrawMode drawMode { get; set; }
        public Vector2 size { get; set; } = Vector2.one;
        public SpriteMaskInteraction maskInteraction { get; set; }
        public float adaptiveModeThreshold { get; set; } = 0.5f;
        public override Bounds localBounds
        {
            get
            {
                if (sprite == null) return new Bounds(Vector3.zero, Vector3.zero);
                return sprite.bounds;
            }
            set { }
        }
    }

    public sealed class LineRenderer : Renderer
    {
        private Vector3[] m_Positions = { Vector3.zero, new Vector3(0, 0, 1) };
        public int positionCount
        {
            get { return m_Positions.Length; }
            set { var p = new Vector3[Math.Max(0, value)]; Array.Copy(m_Positions, p, Math.Min(p.Length, m_Positions.Length)); m_Positions = p; }
        }
        public int numPositions { get { return positionCount; } set { positionCount = value; } }
        public void SetPosition(int index, Vector3 position) { m_Positions[index] = position; }
        public Vector3 GetPosition(int index) { return m_Positions[index]; }
        public void SetPositions(Vector3[] positions) { int n = Math.Min(positions.Length, m_Positions.Length); Array.Copy(positions, m_Positions, n); }
        public int GetPositions(Vector3[] positions) { int n = Math.Min(positions.Length, m_Positions.Length); Array.Copy(m_Positions, positions, n); return n; }
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public float widthMultiplier { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public bool useWorldSpace { get; set; } = true;
        public bool loop { get; set; }
        public int numCornerVertices { get; set; }
        public int numCapVertices { get; set; }
        public LineTextureMode textureMode { get; set; }
        public LineAlignment alignment { get; set; }
        internal override void ResetRuntimeState() { base.ResetRuntimeState(); m_Positions = (Vector3[])m_Positions.Clone(); }
    }

    public sealed class TrailRenderer : Renderer
    {
        private readonly List<Vector3> m_Points = new List<Vector3>();
        public bool emitting { get; set; } = true;
        public float time { get; set; } = 5f;
        public float startWidth { get; set; } = 1f;
        public float endWidth { get; set; } = 1f;
        public float widthMultiplier { get; set; } = 1f;
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public float minVertexDistance { get; set; } = 0.1f;
        public bool autodestruct { get; set; }
        public int numCornerVertices { get; set; }
        public int numCapVertices { get; set; }
        public int positionCount { get { return m_Points.Count; } }
        public void Clear() { m_Points.Clear(); }
        /// <summary>
        /// Points come only from AddPosition, and time, emitting and minVertexDistance are just
        /// stored. Unity's trail adds points itself as the transform moves while emitting, and
        /// drops them after time seconds.
        /// </summary>
        public void AddPosition(Vector3 position) { m_Points.Add(position); }
        public Vector3 GetPosition(int index) { return m_Points[index]; }
    }

    public sealed class MeshFilter : Component
    {
        private Mesh m_Mesh;
        private bool m_Owned;
        public Mesh sharedMesh { get { return m_Mesh; } set { m_Mesh = value; m_Owned = false; } }
        /// <summary>The filter's own copy of its mesh (made on first use; an empty mesh when there is none), as Unity does.</summary>
        public Mesh mesh
        {
            get
            {
                if (m_Mesh == null) { m_Mesh = new Mesh(); m_Owned = true; return m_Mesh; }
                if (!m_Owned) { m_Mesh = Object.Instantiate(m_Mesh); m_Owned = true; }
                return m_Mesh;
            }
            set { m_Mesh = value; m_Owned = value != null; }
        }
        internal override void ResetRuntimeState() { m_Owned = false; }
    }
}
