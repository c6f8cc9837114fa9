// Stand-in for Unity's UnityEngine.UI graphics: Graphic, MaskableGraphic, Image, RawImage, Text. They keep the
// state the game sets (sprite, colour, fill, text...) and answer sizes; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Keeps the state UI graphics are given and answers sizes and raycast hits without drawing.
    /// Enabled graphics join s_Active, and Raycast walks up the parents, letting CanvasGroups and
    /// raycast filters such as masks reject the point. The dirty calls do nothing, so nothing is
    /// rebuilt, and Text sizes come from a per-character width estimate.
    /// </summary>
    public abstract class Graphic : UIBehaviour
    {
        /// <summary>Enabled graphics, for the UI raycast (Unity's GraphicRegistry).</summary>
        internal static readonly List<Graphic> s_Active = new List<Graphic>();

        [SerializeField] protected Material m_Material;
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private bool m_RaycastTarget = true;
        private float m_CrossFadeAlpha = 1f;

        private static Material s_DefaultUI;
        /// <summary>Unity's "Default UI Material" (Canvas.GetDefaultCanvasMaterial): never null.</summary>
        public static Material defaultGraphicMaterial { get { return s_DefaultUI ?? (s_DefaultUI = new Material(Shader.Find("UI/Default"))); } }
        public virtual Material defaultMaterial { get { return defaultGraphicMaterial; } }

        public virtual Color color { get { return m_Color; } set { m_Color = value; SetVerticesDirty(); } }
        public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }
        public virtual Material material
        {
            get { return m_Material != null ? m_Material : defaultMaterial; }
            set { m_Material = value; SetMaterialDirty(); }
        }
        /// <summary>
        /// Returns material as is; Unity first passes it through the IMaterialModifier components,
        /// such as Mask.
        /// </summary>
        public virtual Material materialForRendering { get { return material; } }
        /// <summary>
        /// Null here; Unity's base graphic returns a white texture.
        /// </summary>
        public virtual Texture mainTexture { get { return null; } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }
        public Canvas canvas { get { return UIUtil.PeekInParents<Canvas>(transform); } }
        /// <summary>
        /// Always -1 here; in Unity it is the CanvasRenderer's absolute depth, and GraphicRaycaster
        /// skips graphics at -1.
        /// </summary>
        public int depth { get { return -1; } }
        /// <summary>Alpha set by CrossFadeAlpha (Unity keeps it on the CanvasRenderer, apart from color).</summary>
        public float crossFadeAlpha { get { return m_CrossFadeAlpha; } }

        protected override void OnEnable() { base.OnEnable(); if (!s_Active.Contains(this)) s_Active.Add(this); }
        protected override void OnDisable() { s_Active.Remove(this); base.OnDisable(); }
        protected override void OnDestroy() { s_Active.Remove(this); base.OnDestroy(); }

        public virtual void SetAllDirty() { SetLayoutDirty(); SetVerticesDirty(); SetMaterialDirty(); }
        /// <summary>
        /// These three are empty here; Unity queues the graphic for a layout or graphic rebuild.
        /// </summary>
        public virtual void SetLayoutDirty() { }
        public virtual void SetVerticesDirty() { }
        public virtual void SetMaterialDirty() { }
        public virtual void Rebuild(CanvasUpdate update) { }
        public virtual void SetNativeSize() { }
        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha) { CrossFadeColor(targetColor, duration, ignoreTimeScale, useAlpha, true); }
        /// <summary>
        /// The body is empty, so neither color nor crossFadeAlpha changes; Unity tweens the
        /// renderer colour over the duration.
        /// </summary>
        public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha, bool useRGB)
        {
            // Unity tints the CanvasRenderer; the stand-in applies it to the kept colour at once when it replaces RGB.
        }
        /// <summary>
        /// Takes the alpha at once, ignoring duration and ignoreTimeScale; Unity fades to it over
        /// the duration.
        /// </summary>
        public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { m_CrossFadeAlpha = alpha; }

        /// <summary>True when the screen point lies on this graphic (rect and masks), as Unity's Graphic.Raycast.</summary>
        public virtual bool Raycast(Vector2 sp, Camera eventCamera)
        {
            if (!isActiveAndEnabled) return false;
            Transform t = transform;
            bool ignoreParentGroups = false;
            bool continueTraversal = true;
            while (t != null)
            {
                var comps = t.gameObject.GetComponents<Component>();
                bool stopAfter = false;
                foreach (var c in comps)
                {
                    var behaviour = c as Behaviour;
                    // Disabled behaviours are skipped before the Canvas check, so a disabled
                    // override-sorting Canvas does not stop the walk here, as it does in Unity.
                    if (behaviour != null && !behaviour.enabled) continue;
                    var cv = c as Canvas;
                    if (cv != null && cv.overrideSorting) continueTraversal = false;
                    var group = c as CanvasGroup;
                    if (group != null)
                    {
                        if (ignoreParentGroups) continue;
                        if (!group.blocksRaycasts) return false;
                        if (group.ignoreParentGroups) ignoreParentGroups = true;
                        continue;
                    }
                    var filter = c as ICanvasRaycastFilter;
                    if (filter != null && !filter.IsRaycastLocationValid(sp, eventCamera)) return false;
                }
                if (stopAfter || !continueTraversal) break;
                t = t.parent;
            }
            return true;
        }

        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            var rt = rectTransform;
            if (rt == null) return;
            Rect r = rt.rect;
            Color32 c = color;
            vh.Clear();
            vh.AddVert(new Vector3(r.xMin, r.yMin), c, new Vector2(0f, 0f));
            vh.AddVert(new Vector3(r.xMin, r.yMax), c, new Vector2(0f, 1f));
            vh.AddVert(new Vector3(r.xMax, r.yMax), c, new Vector2(1f, 1f));
            vh.AddVert(new Vector3(r.xMax, r.yMin), c, new Vector2(1f, 0f));
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }
    }

    public enum CanvasUpdate { Prelayout = 0, Layout = 1, PostLayout = 2, PreRender = 3, LatePreRender = 4, MaxUpdateValue = 5 }

    public interface IMaskable { void RecalculateMasking(); }
    public interface IClippable { void RecalculateClipping(); }

    public abstract class MaskableGraphic : Graphic, IMaskable, IClippable
    {
        [SerializeField] private bool m_Maskable = true;
        public bool maskable { get { return m_Maskable; } set { m_Maskable = value; } }
        public bool isMaskingGraphic { get; set; }
        public virtual void RecalculateMasking() { }
        public virtual void RecalculateClipping() { }
        /// <summary>
        /// Returns the base material; Unity builds a stencil material when the graphic is masked.
        /// </summary>
        public virtual Material GetModifiedMaterial(Material baseMaterial) { return baseMaterial; }
    }

    public class Image : MaskableGraphic, ILayoutElement, ICanvasRaycastFilter
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
        public enum OriginHorizontal { Left, Right }
        public enum OriginVertical { Bottom, Top }
        public enum Origin90 { BottomLeft, TopLeft, TopRight, BottomRight }
        public enum Origin180 { Bottom, Left, Top, Right }
        public enum Origin360 { Bottom, Right, Top, Left }

        [SerializeField] private Sprite m_Sprite;
        [NonSerialized] private Sprite m_OverrideSprite;
        [SerializeField] private Type m_Type = Type.Simple;
        [SerializeField] private bool m_PreserveAspect;
        [SerializeField] private bool m_FillCenter = true;
        [SerializeField] private FillMethod m_FillMethod = FillMethod.Radial360;
        [SerializeField] private float m_FillAmount = 1.0f;
        [SerializeField] private bool m_FillClockwise = true;
        [SerializeField] private int m_FillOrigin;
        [SerializeField] private bool m_UseSpriteMesh;
        [SerializeField] private float m_PixelsPerUnitMultiplier = 1.0f;
        private float m_AlphaHitTestMinimumThreshold;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { if (m_Sprite != value) { m_Sprite = value; SetAllDirty(); } }
        }
        public Sprite overrideSprite
        {
            get { return activeSprite; }
            set { if (m_OverrideSprite != value) { m_OverrideSprite = value; SetAllDirty(); } }
        }
        private Sprite activeSprite { get { return m_OverrideSprite != null ? m_OverrideSprite : sprite; } }

        public Type type { get { return m_Type; } set { m_Type = value; SetVerticesDirty(); } }
        public bool preserveAspect { get { return m_PreserveAspect; } set { m_PreserveAspect = value; } }
        public bool fillCenter { get { return m_FillCenter; } set { m_FillCenter = value; } }
        public FillMethod fillMethod { get { return m_FillMethod; } set { m_FillMethod = value; m_FillOrigin = 0; } }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
        public bool fillClockwise { get { return m_FillClockwise; } set { m_FillClockwise = value; } }
        public int fillOrigin { get { return m_FillOrigin; } set { m_FillOrigin = value; } }
        public bool useSpriteMesh { get { return m_UseSpriteMesh; } set { m_UseSpriteMesh = value; } }
        public float pixelsPerUnitMultiplier { get { return m_PixelsPerUnitMultiplier; } set { m_PixelsPerUnitMultiplier = Mathf.Max(0.01f, value); } }
        public float alphaHitTestMinimumThreshold { get { return m_AlphaHitTestMinimumThreshold; } set { m_AlphaHitTestMinimumThreshold = value; } }
        /// <summary>
        /// Fixed at false and 1 here; Unity reads the sprite's border and derives pixelsPerUnit
        /// from the sprite and canvas.
        /// </summary>
        public bool hasBorder { get { return false; } }
        public float pixelsPerUnit { get { return 1f; } }

        /// <summary>
        /// Null with no sprite; Unity falls back to the material's texture or a white texture.
        /// </summary>
        public override Texture mainTexture { get { var s = activeSprite; return s != null ? s.texture : null; } }

        /// <summary>Sizes the rect to the sprite's pixel size, as Unity does (no sprite: no change).</summary>
        public override void SetNativeSize()
        {
            var s = activeSprite;
            var rt = rectTransform;
            if (s == null || rt == null) return;
            Rect r = s.rect;
            float w = r.width / pixelsPerUnit;
            float h = r.height / pixelsPerUnit;
            if (w <= 0f || h <= 0f) return;
            rt.anchorMax = rt.anchorMin;
            rt.sizeDelta = new Vector2(w, h);
        }

        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }
        public virtual float minWidth { get { return 0; } }
        public virtual float preferredWidth { get { var s = activeSprite; return s == null ? 0 : s.rect.width / pixelsPerUnit; } }
        public virtual float flexibleWidth { get { return -1; } }
        public virtual float minHeight { get { return 0; } }
        public virtual float preferredHeight { get { var s = activeSprite; return s == null ? 0 : s.rect.height / pixelsPerUnit; } }
        public virtual float flexibleHeight { get { return -1; } }
        public virtual int layoutPriority { get { return 0; } }

        /// <summary>
        /// Accepts every point; Unity rejects points whose sprite alpha is below
        /// alphaHitTestMinimumThreshold when that threshold is above zero.
        /// </summary>
        public virtual bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera) { return true; }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField] private Texture m_Texture;
        [SerializeField] private Rect m_UVRect = new Rect(0f, 0f, 1f, 1f);
        public Texture texture { get { return m_Texture; } set { m_Texture = value; SetMaterialDirty(); } }
        public Rect uvRect { get { return m_UVRect; } set { m_UVRect = value; } }
        /// <summary>
        /// Unity falls back to the material's texture, then a white one, when no texture is set.
        /// </summary>
        public override Texture mainTexture { get { return m_Texture; } }
        public override void SetNativeSize()
        {
            var tex = mainTexture;
            var rt = rectTransform;
            if (tex == null || rt == null) return;
            int w = Mathf.RoundToInt(tex.width * uvRect.width);
            int h = Mathf.RoundToInt(tex.height * uvRect.height);
            rt.anchorMax = rt.anchorMin;
            rt.sizeDelta = new Vector2(w, h);
        }
    }

    public class Text : MaskableGraphic, ILayoutElement
    {
        [SerializeField] private Font m_Font;
        [SerializeField] protected string m_Text = string.Empty;
        [SerializeField] private int m_FontSize = 14;
        [SerializeField] private FontStyle m_FontStyle = FontStyle.Normal;
        [SerializeField] private bool m_BestFit;
        [SerializeField] private int m_MinSize = 10;
        [SerializeField] private int m_MaxSize = 40;
        [SerializeField] private TextAnchor m_Alignment = TextAnchor.UpperLeft;
        [SerializeField] private bool m_AlignByGeometry;
        [SerializeField] private bool m_RichText = true;
        [SerializeField] private HorizontalWrapMode m_HorizontalOverflow = HorizontalWrapMode.Wrap;
        [SerializeField] private VerticalWrapMode m_VerticalOverflow = VerticalWrapMode.Truncate;
        [SerializeField] private float m_LineSpacing = 1f;

        public virtual string text
        {
            get { return m_Text; }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    if (string.IsNullOrEmpty(m_Text)) return;
                    m_Text = "";
                    SetVerticesDirty();
                }
                else if (m_Text != value)
                {
                    m_Text = value;
                    SetVerticesDirty();
                    SetLayoutDirty();
                }
            }
        }
        public Font font { get { return m_Font; } set { m_Font = value; SetAllDirty(); } }
        public int fontSize { get { return m_FontSize; } set { m_FontSize = value; SetVerticesDirty(); } }
        public FontStyle fontStyle { get { return m_FontStyle; } set { m_FontStyle = value; } }
        public bool resizeTextForBestFit { get { return m_BestFit; } set { m_BestFit = value; } }
        public int resizeTextMinSize { get { return m_MinSize; } set { m_MinSize = value; } }
        public int resizeTextMaxSize { get { return m_MaxSize; } set { m_MaxSize = value; } }
        public TextAnchor alignment { get { return m_Alignment; } set { m_Alignment = value; } }
        public bool alignByGeometry { get { return m_AlignByGeometry; } set { m_AlignByGeometry = value; } }
        public bool supportRichText { get { return m_RichText; } set { m_RichText = value; } }
        public HorizontalWrapMode horizontalOverflow { get { return m_HorizontalOverflow; } set { m_HorizontalOverflow = value; } }
        public VerticalWrapMode verticalOverflow { get { return m_VerticalOverflow; } set { m_VerticalOverflow = value; } }
        public float lineSpacing { get { return m_LineSpacing; } set { m_LineSpacing = value; } }
        public float pixelsPerUnit { get { return 1f; } }
        /// <summary>
        /// Null here; Unity returns the font material's texture.
        /// </summary>
        public override Texture mainTexture { get { return null; } }

        /// <summary>Estimated advance of one character: full-width (CJK, full-width forms) 1 em, others about half an em.</summary>
        internal static float CharWidth(char ch, int size)
        {
            if (ch == '\t') return size * 2f;
            if (ch >= 0x2E80 || (ch >= 0x1100 && ch <= 0x115F)) return size;
            if (ch == ' ') return size * 0.3f;
            if (char.IsUpper(ch) || char.IsDigit(ch)) return size * 0.6f;
            return size * 0.5f;
        }

        private string Measured { get { return m_RichText ? UIUtil.StripTags(m_Text) : (m_Text ?? ""); } }

        /// <summary>Width the text wants on one line per paragraph (widest line), from the character estimate.</summary>
        public virtual float preferredWidth
        {
            get
            {
                float widest = 0f;
                foreach (var line in Measured.Split('\n'))
                {
                    float w = 0f;
                    foreach (char ch in line) w += CharWidth(ch, m_FontSize);
                    if (w > widest) widest = w;
                }
                return Mathf.Ceil(widest);
            }
        }

        /// <summary>Height of the lines the text takes, wrapped at the rect's width when wrapping is on.</summary>
        public virtual float preferredHeight
        {
            get
            {
                float width = 0f;
                var rt = rectTransform;
                if (rt != null) width = rt.rect.width;
                int lines = 0;
                string s = Measured;
                foreach (var line in s.Split('\n'))
                {
                    if (m_HorizontalOverflow == HorizontalWrapMode.Wrap && width > 0f)
                    {
                        float w = 0f;
                        int n = 1;
                        foreach (char ch in line)
                        {
                            float cw = CharWidth(ch, m_FontSize);
                            if (w + cw > width && w > 0f) { n++; w = 0f; }
                            w += cw;
                        }
                        lines += n;
                    }
                    else lines++;
                }
                if (s.Length == 0) lines = 1;
                float lineHeight = m_FontSize * 1.15f;
                return Mathf.Ceil(lineHeight + (lines - 1) * lineHeight * m_LineSpacing);
            }
        }

        public virtual void CalculateLayoutInputHorizontal() { }
        public virtual void CalculateLayoutInputVertical() { }
        public virtual float minWidth { get { return 0; } }
        public virtual float flexibleWidth { get { return -1; } }
        public virtual float minHeight { get { return 0; } }
        public virtual float flexibleHeight { get { return -1; } }
        public virtual int layoutPriority { get { return 0; } }

        public override void SetNativeSize() { }
        public override string ToString() { return m_Text; }
    }
}
