// Stand-in for Unity's UnityEngine.UI.ScrollRect: content moved by drags and by the normalized positions, which are
// worked out from the content's and viewport's rects as Unity does; inertia and clamping run in LateUpdate.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Keeps a content rect placed against a viewport and reports where it sits as a normalized
    /// position per axis. That value is the distance from the content's min edge to the viewport's
    /// min edge, divided by the hidden length (content size minus view size). For example, content
    /// 300 tall, view 100 and a 50 gap give 0.25. SetNormalizedPosition runs this backwards to
    /// shift localPosition. Drags, the scroll wheel and LateUpdate's inertia all end in
    /// SetContentAnchoredPosition. Its ContentMoved call pushes the new position to the scrollbars
    /// and onValueChanged. LateUpdate also fires onValueChanged when the content moved by other
    /// means.
    /// </summary>
    public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IEndDragHandler, IDragHandler, IScrollHandler
    {
        public enum MovementType { Unrestricted, Elastic, Clamped }
        public enum ScrollbarVisibility { Permanent, AutoHide, AutoHideAndExpandViewport }
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        [SerializeField] private RectTransform m_Content;
        [SerializeField] private bool m_Horizontal = true;
        [SerializeField] private bool m_Vertical = true;
        [SerializeField] private MovementType m_MovementType = MovementType.Elastic;
        [SerializeField] private float m_Elasticity = 0.1f;
        [SerializeField] private bool m_Inertia = true;
        [SerializeField] private float m_DecelerationRate = 0.135f;
        [SerializeField] private float m_ScrollSensitivity = 1.0f;
        [SerializeField] private RectTransform m_Viewport;
        /// <summary>
        /// The scrollbars only receive the position, through SetValueWithoutNotify in ContentMoved.
        /// Nothing here listens to them, so moving a scrollbar does not move the content as it does
        /// in Unity, and their visibility and spacing settings are not applied.
        /// </summary>
        [SerializeField] private Scrollbar m_HorizontalScrollbar;
        [SerializeField] private Scrollbar m_VerticalScrollbar;
        [SerializeField] private ScrollbarVisibility m_HorizontalScrollbarVisibility;
        [SerializeField] private ScrollbarVisibility m_VerticalScrollbarVisibility;
        [SerializeField] private float m_HorizontalScrollbarSpacing;
        [SerializeField] private float m_VerticalScrollbarSpacing;
        [SerializeField] private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        public RectTransform content
        {
            get { if (m_Content == null) m_Content = UIUtil.PlaceholderPart<RectTransform>(this, "Viewport/Content"); return m_Content; }
            set { m_Content = value; }
        }
        public bool horizontal { get { return m_Horizontal; } set { m_Horizontal = value; } }
        public bool vertical { get { return m_Vertical; } set { m_Vertical = value; } }
        public MovementType movementType { get { return m_MovementType; } set { m_MovementType = value; } }
        public float elasticity { get { return m_Elasticity; } set { m_Elasticity = value; } }
        public bool inertia { get { return m_Inertia; } set { m_Inertia = value; } }
        public float decelerationRate { get { return m_DecelerationRate; } set { m_DecelerationRate = value; } }
        public float scrollSensitivity { get { return m_ScrollSensitivity; } set { m_ScrollSensitivity = value; } }
        public RectTransform viewport
        {
            get { if (m_Viewport == null) m_Viewport = UIUtil.PlaceholderPart<RectTransform>(this, "Viewport"); return m_Viewport; }
            set { m_Viewport = value; }
        }
        public Scrollbar horizontalScrollbar { get { return m_HorizontalScrollbar; } set { m_HorizontalScrollbar = value; } }
        public Scrollbar verticalScrollbar { get { return m_VerticalScrollbar; } set { m_VerticalScrollbar = value; } }
        public ScrollbarVisibility horizontalScrollbarVisibility { get { return m_HorizontalScrollbarVisibility; } set { m_HorizontalScrollbarVisibility = value; } }
        public ScrollbarVisibility verticalScrollbarVisibility { get { return m_VerticalScrollbarVisibility; } set { m_VerticalScrollbarVisibility = value; } }
        public float horizontalScrollbarSpacing { get { return m_HorizontalScrollbarSpacing; } set { m_HorizontalScrollbarSpacing = value; } }
        public float verticalScrollbarSpacing { get { return m_VerticalScrollbarSpacing; } set { m_VerticalScrollbarSpacing = value; } }
        public ScrollRectEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        private Vector2 m_Velocity;
        public Vector2 velocity { get { return m_Velocity; } set { m_Velocity = value; } }

        private bool m_Dragging;
        private Vector2 m_PointerStartLocalCursor;
        private Vector2 m_ContentStartPosition;
        private Vector3 m_PrevContentPosition;
        private bool m_HasPrev;

        protected RectTransform viewRect
        {
            get { return m_Viewport != null ? m_Viewport : transform as RectTransform; }
        }

        // public entry points wire a placeholder control's default parts (Viewport, Viewport/Content) first
        private void EnsureParts() { var c = content; var v = viewport; }

        private struct Box { public Vector2 min, max; public Vector2 size { get { return max - min; } } }

        private Box ViewBounds()
        {
            var vr = viewRect;
            if (vr == null) return new Box();
            Rect r = vr.rect;
            return new Box { min = new Vector2(r.xMin, r.yMin), max = new Vector2(r.xMax, r.yMax) };
        }

        private Box ContentBounds()
        {
            var vr = viewRect;
            if (m_Content == null || vr == null) return new Box();
            var corners = new Vector3[4];
            m_Content.GetWorldCorners(corners);
            Vector2 min = new Vector2(float.MaxValue, float.MaxValue), max = new Vector2(float.MinValue, float.MinValue);
            for (int i = 0; i < 4; i++)
            {
                Vector3 p = vr.InverseTransformPoint(corners[i]);
                min = new Vector2(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y));
                max = new Vector2(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y));
            }
            return new Box { min = min, max = max };
        }

        private static float Get(Vector2 v, int axis) { return axis == 0 ? v.x : v.y; }

        private float GetNormalized(int axis)
        {
            EnsureParts();
            Box c = ContentBounds(), v = ViewBounds();
            float cs = Get(c.size, axis), vs = Get(v.size, axis);
            if (cs <= vs || Mathf.Approximately(cs, vs)) return (Get(v.min, axis) > Get(c.min, axis)) ? 1 : 0;
            return (Get(v.min, axis) - Get(c.min, axis)) / (cs - vs);
        }

        protected virtual void SetNormalizedPosition(float value, int axis)
        {
            EnsureParts();
            if (m_Content == null) return;
            Box c = ContentBounds(), v = ViewBounds();
            float hiddenLength = Get(c.size, axis) - Get(v.size, axis);
            float contentBoundsMinPosition = Get(v.min, axis) - value * hiddenLength;
            Vector3 localPosition = m_Content.localPosition;
            float newLocalPosition = (axis == 0 ? localPosition.x : localPosition.y) + contentBoundsMinPosition - Get(c.min, axis);
            float old = axis == 0 ? localPosition.x : localPosition.y;
            if (Mathf.Abs(old - newLocalPosition) > 0.01f)
            {
                if (axis == 0) localPosition.x = newLocalPosition; else localPosition.y = newLocalPosition;
                m_Content.localPosition = localPosition;
                m_Velocity = axis == 0 ? new Vector2(0, m_Velocity.y) : new Vector2(m_Velocity.x, 0);
                ContentMoved();
            }
        }

        public float horizontalNormalizedPosition { get { return GetNormalized(0); } set { SetNormalizedPosition(value, 0); } }
        public float verticalNormalizedPosition { get { return GetNormalized(1); } set { SetNormalizedPosition(value, 1); } }
        public Vector2 normalizedPosition
        {
            get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
            set { SetNormalizedPosition(value.x, 0); SetNormalizedPosition(value.y, 1); }
        }

        private void ContentMoved()
        {
            if (m_Content != null) { m_PrevContentPosition = m_Content.localPosition; m_HasPrev = true; }
            var np = normalizedPosition;
            if (m_HorizontalScrollbar != null) m_HorizontalScrollbar.SetValueWithoutNotify(np.x);
            if (m_VerticalScrollbar != null) m_VerticalScrollbar.SetValueWithoutNotify(np.y);
            m_OnValueChanged.Invoke(np);
        }

        public virtual void StopMovement() { m_Velocity = Vector2.zero; }

        /// <summary>How far the content must move (in view space) to be back inside the view.</summary>
        private Vector2 CalculateOffset(Vector2 delta)
        {
            Vector2 offset = Vector2.zero;
            if (m_MovementType == MovementType.Unrestricted) return offset;
            Box c = ContentBounds(), v = ViewBounds();
            Vector2 min = c.min + delta, max = c.max + delta;
            float ox = 0, oy = 0;
            if (m_Horizontal)
            {
                if (min.x > v.min.x) ox = v.min.x - min.x;
                else if (max.x < v.max.x) ox = v.max.x - max.x;
                if (c.size.x <= v.size.x) ox = v.min.x - min.x;
            }
            if (m_Vertical)
            {
                if (max.y < v.max.y) oy = v.max.y - max.y;
                else if (min.y > v.min.y) oy = v.min.y - min.y;
                if (c.size.y <= v.size.y) oy = v.max.y - max.y;
            }
            return new Vector2(ox, oy);
        }

        protected virtual void SetContentAnchoredPosition(Vector2 position)
        {
            if (m_Content == null) return;
            if (!m_Horizontal) position.x = m_Content.anchoredPosition.x;
            if (!m_Vertical) position.y = m_Content.anchoredPosition.y;
            if (position != m_Content.anchoredPosition)
            {
                m_Content.anchoredPosition = position;
                ContentMoved();
            }
        }

        public virtual void OnInitializePotentialDrag(PointerEventData eventData) { m_Velocity = Vector2.zero; }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            EnsureParts();
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null) return;
            m_PointerStartLocalCursor = Vector2.zero;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, eventData.position, eventData.pressEventCamera, out m_PointerStartLocalCursor);
            m_ContentStartPosition = m_Content.anchoredPosition;
            m_Dragging = true;
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            m_Dragging = false;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!m_Dragging || eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null) return;
            Vector2 localCursor;
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, eventData.position, eventData.pressEventCamera, out localCursor)) return;
            Vector2 pointerDelta = localCursor - m_PointerStartLocalCursor;
            Vector2 position = m_ContentStartPosition + pointerDelta;
            Vector2 offset = CalculateOffset(position - m_Content.anchoredPosition);
            // Elastic content follows the pointer fully past the edges while dragging and snaps
            // back only in LateUpdate after release; Unity pulls it back with a rubber-band
            // reduction during the drag.
            if (m_MovementType == MovementType.Clamped) position += offset;
            SetContentAnchoredPosition(position);
        }

        public virtual void OnScroll(PointerEventData data)
        {
            EnsureParts();
            if (!IsActive() || m_Content == null) return;
            Vector2 delta = data.scrollDelta;
            delta.y *= -1;
            if (m_Vertical && !m_Horizontal) { if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y)) delta.y = delta.x; delta.x = 0; }
            if (m_Horizontal && !m_Vertical) { if (Mathf.Abs(delta.y) > Mathf.Abs(delta.x)) delta.x = delta.y; delta.y = 0; }
            Vector2 position = m_Content.anchoredPosition + delta * m_ScrollSensitivity;
            if (m_MovementType == MovementType.Clamped) position += CalculateOffset(position - m_Content.anchoredPosition);
            SetContentAnchoredPosition(position);
        }

        protected virtual void LateUpdate()
        {
            if (m_Content == null) return;
            float deltaTime = Time.unscaledDeltaTime;
            Vector2 offset = CalculateOffset(Vector2.zero);
            if (!m_Dragging && (offset != Vector2.zero || m_Velocity != Vector2.zero))
            {
                Vector2 position = m_Content.anchoredPosition;
                if (m_MovementType == MovementType.Elastic && offset != Vector2.zero)
                {
                    // settle back inside the view (Unity eases it over 'elasticity' seconds; the stand-in settles at once)
                    position += offset;
                    m_Velocity = Vector2.zero;
                }
                else if (m_Inertia)
                {
                    m_Velocity *= Mathf.Pow(m_DecelerationRate, deltaTime);
                    if (Mathf.Abs(m_Velocity.x) < 1) m_Velocity.x = 0;
                    if (Mathf.Abs(m_Velocity.y) < 1) m_Velocity.y = 0;
                    position += m_Velocity * deltaTime;
                }
                else m_Velocity = Vector2.zero;
                if (m_MovementType == MovementType.Clamped)
                {
                    offset = CalculateOffset(position - m_Content.anchoredPosition);
                    position += offset;
                }
                SetContentAnchoredPosition(position);
            }
            if (m_Dragging && m_Inertia && m_HasPrev && deltaTime > 0)
            {
                Vector3 newVelocity = (m_Content.localPosition - m_PrevContentPosition) / deltaTime;
                m_Velocity = Vector2.Lerp(m_Velocity, new Vector2(newVelocity.x, newVelocity.y), deltaTime * 10);
            }
            if (!m_HasPrev || m_Content.localPosition != m_PrevContentPosition)
            {
                bool first = !m_HasPrev;
                m_PrevContentPosition = m_Content.localPosition;
                m_HasPrev = true;
                if (!first) m_OnValueChanged.Invoke(normalizedPosition);
            }
        }

        protected override void OnDisable()
        {
            m_Dragging = false;
            m_Velocity = Vector2.zero;
            base.OnDisable();
        }

        /// <summary>
        /// Empty in this stub; Unity's ScrollRect refreshes its bounds and scrollbars during the
        /// canvas rebuild.
        /// </summary>
        public virtual void Rebuild(CanvasUpdate executing) { }
        public virtual void LayoutComplete() { }
        public virtual void GraphicUpdateComplete() { }
    }
}
