// Stand-in for Unity's canvas types: UnityEngine.Canvas, CanvasGroup, CanvasRenderer, RenderMode, ICanvasRaycastFilter,
// Font and the text enums; UnityEngine.UI.CanvasScaler and GraphicRaycaster (screen-space UI raycast).
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }
    public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }
    public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }
    public enum HorizontalWrapMode { Wrap = 0, Overflow = 1 }
    public enum VerticalWrapMode { Truncate = 0, Overflow = 1 }

    public interface ICanvasRaycastFilter { bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera); }

    /// <summary>Font asset (no glyphs: text sizes are estimated by the Text stand-in).</summary>
    public sealed class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
        public int fontSize { get; set; } = 14;
        /// <summary>
        /// Always true here, while Unity's is false for fonts imported with a fixed character set.
        /// </summary>
        public bool dynamic { get { return true; } }
        public string[] fontNames { get; set; } = new string[0];
        public Material material { get; set; }
        public static Font CreateDynamicFontFromOSFont(string fontname, int size) { return new Font(fontname) { fontSize = size }; }
        /// <summary>
        /// Always true in this stub, unlike Unity, which reports whether the font actually contains
        /// the glyph.
        /// </summary>
        public bool HasCharacter(char c) { return true; }
        public void RequestCharactersInTexture(string characters, int size = 0, FontStyle style = FontStyle.Normal) { }
    }

    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; } = RenderMode.ScreenSpaceOverlay;
        public Camera worldCamera { get; set; }
        public int sortingOrder { get; set; }
        public bool overrideSorting { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public int sortingLayerID { get; set; }
        public float planeDistance { get; set; } = 100f;
        public float scaleFactor { get; set; } = 1f;
        public float referencePixelsPerUnit { get; set; } = 100f;
        public bool pixelPerfect { get; set; }
        public bool overridePixelPerfect { get; set; }
        public int targetDisplay { get; set; }
        public AdditionalCanvasShaderChannels additionalShaderChannels { get; set; }
        public bool isRootCanvas
        {
            get
            {
                var p = transform.parent;
                return p == null || UIUtil.PeekInParents<Canvas>(p) == null;
            }
        }
        public Canvas rootCanvas
        {
            get
            {
                Canvas root = this;
                var t = transform.parent;
                while (t != null)
                {
                    var c = UIUtil.Peek<Canvas>(t.gameObject);
                    if (c != null) root = c;
                    t = t.parent;
                }
                return root;
            }
        }
        public Rect pixelRect { get { return new Rect(0, 0, Screen.width, Screen.height); } }

        /// <summary>
        /// A root screen-space-overlay canvas covers the screen, as Unity drives it: centred at (w/2, h/2), sized to the
        /// screen divided by its scale factor (from a CanvasScaler in ScaleWithScreenSize mode, else scaleFactor).
        /// </summary>
        internal void DriveRootRect()
        {
            if (this == null || renderMode != RenderMode.ScreenSpaceOverlay) return;
            var rt = transform as RectTransform;
            if (rt == null || !isRootCanvas) return;
            float w = Screen.width, h = Screen.height;
            float scale = scaleFactor;
            var scaler = UIUtil.Peek<CanvasScaler>(gameObject);
            if (scaler != null && scaler.enabled)
            {
                scale = scaler.ComputeScale(w, h);
                scaleFactor = scale;
            }
            if (scale <= 0f) scale = 1f;
            rt.anchorMin = new Vector2(0.5f, 0.5f);
            rt.anchorMax = new Vector2(0.5f, 0.5f);
            rt.pivot = new Vector2(0.5f, 0.5f);
            rt.sizeDelta = new Vector2(w / scale, h / scale);
            rt.localScale = new Vector3(scale, scale, scale);
            rt.localRotation = Quaternion.identity;
            rt.position = new Vector3(w * 0.5f, h * 0.5f, 0f);
        }

        internal override void EngineOnCreated() { RestFrame.Register(this); DriveRootRect(); }
        internal override void EngineOnDestroy() { RestFrame.Unregister(this); }
        /// <summary>
        /// Does nothing here, whereas Unity's raises willRenderCanvases so that pending layout and
        /// graphic rebuilds run at once.
        /// </summary>
        public static void ForceUpdateCanvases() { }
        /// <summary>
        /// Handlers are dropped, so none is ever notified. Unity invokes them before each canvas
        /// render.
        /// </summary>
        public static event WillRenderCanvases willRenderCanvases { add { } remove { } }
        public delegate void WillRenderCanvases();
    }

    [Flags]
    public enum AdditionalCanvasShaderChannels { None = 0, TexCoord1 = 1, TexCoord2 = 2, TexCoord3 = 4, Normal = 8, Tangent = 16 }

    /// <summary>Alpha, interactable and raycast blocking for a UI subtree; Selectables and the UI raycast honour it.</summary>
    public sealed class CanvasGroup : Behaviour, ICanvasRaycastFilter
    {
        private float m_Alpha = 1f;
        public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
        public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera) { return blocksRaycasts; }
    }

    public sealed class CanvasRenderer : Component
    {
        private float m_Alpha = 1f;
        private Color m_Color = Color.white;
        public void SetAlpha(float alpha) { m_Alpha = alpha; }
        public float GetAlpha() { return m_Alpha; }
        public void SetColor(Color color) { m_Color = color; }
        public Color GetColor() { return m_Color; }
        public bool cull { get; set; }
        /// <summary>
        /// Fixed at -1 here. Unity gives the renderer's depth within its canvas once it has been
        /// batched.
        /// </summary>
        public int absoluteDepth { get { return -1; } }
        public void Clear() { }
    }
}

namespace UnityEngine.UI
{
    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
        public enum ScreenMatchMode { MatchWidthOrHeight = 0, Expand = 1, Shrink = 2 }
        public enum Unit { Centimeters, Millimeters, Inches, Points, Picas }

        public ScaleMode uiScaleMode { get; set; } = ScaleMode.ConstantPixelSize;
        public float referencePixelsPerUnit { get; set; } = 100f;
        public float scaleFactor { get; set; } = 1f;
        public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
        public ScreenMatchMode screenMatchMode { get; set; } = ScreenMatchMode.MatchWidthOrHeight;
        public float matchWidthOrHeight { get; set; }
        public Unit physicalUnit { get; set; } = Unit.Points;
        public float fallbackScreenDPI { get; set; } = 96;
        public float defaultSpriteDPI { get; set; } = 96;
        public float dynamicPixelsPerUnit { get; set; } = 1;

        /// <summary>Unity's scale factor for the screen size (ScaleWithScreenSize blends width and height logarithmically).</summary>
        internal float ComputeScale(float w, float h)
        {
            switch (uiScaleMode)
            {
                case ScaleMode.ScaleWithScreenSize:
                    {
                        Vector2 r = referenceResolution;
                        if (r.x <= 0f || r.y <= 0f) return 1f;
                        switch (screenMatchMode)
                        {
                            case ScreenMatchMode.Expand: return Mathf.Min(w / r.x, h / r.y);
                            case ScreenMatchMode.Shrink: return Mathf.Max(w / r.x, h / r.y);
                            default:
                                float logW = Mathf.Log(w / r.x, 2), logH = Mathf.Log(h / r.y, 2);
                                return Mathf.Pow(2, Mathf.Lerp(logW, logH, matchWidthOrHeight));
                        }
                    }
                // Fixed at 1 in this stub. Unity divides the screen DPI (or fallbackScreenDPI when
                // the screen reports none) by the DPI of physicalUnit.
                case ScaleMode.ConstantPhysicalSize: return 1f;
                default: return scaleFactor;
            }
        }
    }

    /// <summary>Raycasts the graphics of its canvas against a screen point (rect test, canvas groups, masks), like Unity's.</summary>
    public class GraphicRaycaster : BaseRaycaster
    {
        public enum BlockingObjects { None = 0, TwoD = 1, ThreeD = 2, All = 3 }
        public bool ignoreReversedGraphics { get; set; } = true;
        public BlockingObjects blockingObjects { get; set; } = BlockingObjects.None;
        public LayerMask blockingMask { get; set; }

        private Canvas m_Canvas;
        private Canvas canvas { get { if (m_Canvas == null) m_Canvas = UIUtil.Peek<Canvas>(gameObject); return m_Canvas; } }

        public override int sortOrderPriority
        {
            get { var c = canvas; return c != null && c.renderMode == RenderMode.ScreenSpaceOverlay ? c.sortingOrder : base.sortOrderPriority; }
        }
        public override int renderOrderPriority
        {
            get { var c = canvas; return c != null && c.renderMode == RenderMode.ScreenSpaceOverlay ? c.rootCanvas.sortingOrder : base.renderOrderPriority; }
        }
        public override Camera eventCamera
        {
            get
            {
                var c = canvas;
                if (c == null || c.renderMode == RenderMode.ScreenSpaceOverlay || (c.renderMode == RenderMode.ScreenSpaceCamera && c.worldCamera == null)) return null;
                return c.worldCamera != null ? c.worldCamera : Camera.main;
            }
        }

        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            // This raycast reads none of ignoreReversedGraphics, blockingObjects or blockingMask.
            // Unity's skips back-facing graphics and stops at closer 2D or 3D colliders as those
            // settings select.
            RaycastAllGraphics(this, transform, eventData, resultAppendList);
        }

        private static bool IsUnder(Transform t, Transform root)
        {
            while (t != null) { if (t == root) return true; t = t.parent; }
            return false;
        }

        /// <summary>Hierarchy draw order key: later siblings and children draw over earlier ones.</summary>
        private static List<int> PathOf(Transform t)
        {
            var path = new List<int>();
            while (t != null) { path.Insert(0, t.GetSiblingIndex()); t = t.parent; }
            return path;
        }

        private static int ComparePaths(List<int> a, List<int> b)
        {
            int n = Math.Min(a.Count, b.Count);
            for (int i = 0; i < n; i++) if (a[i] != b[i]) return a[i].CompareTo(b[i]);
            return a.Count.CompareTo(b.Count);
        }

        /// <summary>Hits of the active raycast-target graphics under root (all of them when root is null).</summary>
        internal static void RaycastAllGraphics(GraphicRaycaster module, Transform root, PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            Vector2 pos = eventData.position;
            var hits = new List<KeyValuePair<Graphic, List<int>>>();
            foreach (var g in Graphic.s_Active.ToArray())
            {
                if (g == null || !g.raycastTarget || !g.isActiveAndEnabled) continue;
                if (root != null && !IsUnder(g.transform, root)) continue;
                var rt = g.rectTransform;
                if (rt == null) continue;
                var cv = g.canvas;
                Camera cam = null;
                if (cv != null && cv.renderMode != RenderMode.ScreenSpaceOverlay) cam = cv.worldCamera;
                if (!RectTransformUtility.RectangleContainsScreenPoint(rt, pos, cam)) continue;
                if (!g.Raycast(pos, cam)) continue;
                hits.Add(new KeyValuePair<Graphic, List<int>>(g, PathOf(g.transform)));
            }
            hits.Sort((a, b) => ComparePaths(a.Value, b.Value));
            for (int i = 0; i < hits.Count; i++)
            {
                var g = hits[i].Key;
                var cv = g.canvas;
                resultAppendList.Add(new RaycastResult
                {
                    gameObject = g.gameObject,
                    module = module,
                    distance = 0,
                    screenPosition = pos,
                    displayIndex = 0,
                    index = resultAppendList.Count,
                    depth = i,
                    sortingLayer = cv != null ? cv.sortingLayerID : 0,
                    sortingOrder = cv != null ? cv.sortingOrder : 0,
                    worldPosition = g.transform.position,
                    worldNormal = -g.transform.forward
                });
            }
        }
    }
}
