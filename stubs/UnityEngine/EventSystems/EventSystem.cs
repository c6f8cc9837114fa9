// Stand-in for Unity's UnityEngine.EventSystems: UIBehaviour, EventSystem (selection, UI raycasts, pointer
// processing from Input), BaseInputModule and BaseRaycaster.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }
        public virtual bool IsActive() { return isActiveAndEnabled; }
        public bool IsDestroyed() { return this == null; }
        protected virtual void OnRectTransformDimensionsChange() { }
        protected virtual void OnTransformParentChanged() { }
        protected virtual void OnCanvasGroupChanged() { }
    }

    public abstract class BaseRaycaster : UIBehaviour
    {
        internal static readonly List<BaseRaycaster> s_Raycasters = new List<BaseRaycaster>();
        public abstract void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList);
        public abstract Camera eventCamera { get; }
        public virtual int sortOrderPriority { get { return int.MinValue; } }
        public virtual int renderOrderPriority { get { return int.MinValue; } }
        protected override void OnEnable() { base.OnEnable(); if (!s_Raycasters.Contains(this)) s_Raycasters.Add(this); }
        protected override void OnDisable() { s_Raycasters.Remove(this); base.OnDisable(); }
        public override string ToString() { return "Name: " + gameObject + "\neventCamera: " + eventCamera; }
    }

    public abstract class BaseInputModule : UIBehaviour
    {
        public abstract void Process();
        public virtual bool IsPointerOverGameObject(int pointerId) { return false; }
        public virtual bool ShouldActivateModule() { return enabled && gameObject.activeInHierarchy; }
        public virtual void ActivateModule() { }
        public virtual void DeactivateModule() { }
        public virtual void UpdateModule() { }
        public virtual bool IsModuleSupported() { return true; }
    }

    /// <summary>
    /// Pointer processing as Unity's StandaloneInputModule does it, from the stand-in Input (mouse, then touches):
    /// press -> pointer down on the first raycast hit (bubbling to a handler), drag threshold -> begin drag/drag,
    /// release -> pointer up, click when released over the pressed object, end drag and drop.
    /// </summary>
    public class StandaloneInputModule : BaseInputModule
    {
        private readonly Dictionary<int, PointerEventData> m_Pointers = new Dictionary<int, PointerEventData>();
        /// <summary>
        /// The drag threshold is fixed at 10 pixels here. Unity's StandaloneInputModule reads
        /// EventSystem.pixelDragThreshold instead, so changing that field has no effect in this
        /// stub.
        /// </summary>
        private const float kDragThreshold = 10f;

        private PointerEventData GetPointer(int id, Vector2 pos, bool pressed)
        {
            PointerEventData data;
            if (!m_Pointers.TryGetValue(id, out data))
            {
                data = new PointerEventData(EventSystem.current) { pointerId = id, position = pos };
                m_Pointers[id] = data;
            }
            data.delta = pressed ? Vector2.zero : pos - data.position;
            data.position = pos;
            data.button = PointerEventData.InputButton.Left;
            return data;
        }

        public override bool IsPointerOverGameObject(int pointerId)
        {
            PointerEventData data;
            if (pointerId < 0) pointerId = -1;
            return m_Pointers.TryGetValue(pointerId, out data) && data.pointerEnter != null;
        }

        /// <summary>
        /// Only the left mouse button and touches are handled here. Unity's StandaloneInputModule
        /// also processes the right and middle buttons, the scroll wheel and move, submit and
        /// cancel navigation, none of which this stub sends.
        /// </summary>
        public override void Process()
        {
            if (Input.touchCount > 0)
            {
                for (int i = 0; i < Input.touchCount; i++)
                {
                    Touch t = Input.GetTouch(i);
                    bool down = t.phase == TouchPhase.Began;
                    bool up = t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled;
                    ProcessPointer(t.fingerId, t.position, down, up, true);
                }
                return;
            }
            Vector2 mouse = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            ProcessPointer(-1, mouse, Input.GetMouseButtonDown(0), Input.GetMouseButtonUp(0), Input.GetMouseButton(0));
        }

        private void ProcessPointer(int id, Vector2 pos, bool pressedThisFrame, bool releasedThisFrame, bool held)
        {
            var es = EventSystem.current;
            var data = GetPointer(id, pos, pressedThisFrame);
            var results = new List<RaycastResult>();
            es.RaycastAll(data, results);
            RaycastResult first = EventSystem.FindFirstRaycast(results);
            data.pointerCurrentRaycast = first;
            GameObject over = first.gameObject;

            // enter / exit
            if (data.pointerEnter != over)
            {
                if (data.pointerEnter != null) ExecuteEvents.ExecuteHierarchy(data.pointerEnter, data, ExecuteEvents.pointerExitHandler);
                data.pointerEnter = over;
                if (over != null) ExecuteEvents.ExecuteHierarchy(over, data, ExecuteEvents.pointerEnterHandler);
            }

            if (pressedThisFrame)
            {
                data.eligibleForClick = true;
                data.delta = Vector2.zero;
                data.dragging = false;
                data.useDragThreshold = true;
                data.pressPosition = data.position;
                data.pointerPressRaycast = first;
                // Unity clears the selection even when the press hits nothing. The over != null
                // check keeps the current selection when the press lands on no raycast target.
                if (over != null && ExecuteEvents.GetEventHandler<ISelectHandler>(over) != es.currentSelectedGameObject)
                    es.SetSelectedGameObject(null, data);
                GameObject newPressed = ExecuteEvents.ExecuteHierarchy(over, data, ExecuteEvents.pointerDownHandler);
                if (newPressed == null) newPressed = ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);
                float time = Time.unscaledTime;
                if (newPressed == data.lastPress && time - data.clickTime < 0.3f) ++data.clickCount; else data.clickCount = 1;
                data.clickTime = time;
                data.pointerPress = newPressed;
                data.rawPointerPress = over;
                data.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(over);
                if (data.pointerDrag != null) ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.initializePotentialDrag);
            }
            else if (held && data.pointerDrag != null)
            {
                if (!data.dragging && (!data.useDragThreshold || (data.pressPosition - data.position).sqrMagnitude >= kDragThreshold * kDragThreshold))
                {
                    ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.beginDragHandler);
                    data.dragging = true;
                }
                if (data.dragging)
                {
                    if (data.pointerPress != data.pointerDrag)
                    {
                        if (data.pointerPress != null) ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
                        data.eligibleForClick = false;
                        data.pointerPress = null;
                        data.rawPointerPress = null;
                    }
                    ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.dragHandler);
                }
            }

            if (releasedThisFrame)
            {
                if (data.pointerPress != null) ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
                GameObject upHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);
                if (data.pointerPress != null && data.pointerPress == upHandler && data.eligibleForClick)
                    ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerClickHandler);
                else if (data.pointerDrag != null && data.dragging && over != null)
                    ExecuteEvents.ExecuteHierarchy(over, data, ExecuteEvents.dropHandler);
                data.eligibleForClick = false;
                data.pointerPress = null;
                data.rawPointerPress = null;
                if (data.pointerDrag != null && data.dragging) ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.endDragHandler);
                data.dragging = false;
                data.pointerDrag = null;
                if (id >= 0)
                {
                    if (data.pointerEnter != null) ExecuteEvents.ExecuteHierarchy(data.pointerEnter, data, ExecuteEvents.pointerExitHandler);
                    m_Pointers.Remove(id);
                }
            }
        }
    }

    /// <summary>
    /// The scene's event system. Unity's first scene would hold one; here the first use of <see cref="current"/>
    /// makes one ("EventSystem" with a StandaloneInputModule) when none exists. Its Update runs the input module.
    /// </summary>
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> m_EventSystems = new List<EventSystem>();
        private static bool s_Creating;

        public static EventSystem current
        {
            get
            {
                if (m_EventSystems.Count > 0) return m_EventSystems[m_EventSystems.Count - 1];
                if (s_Creating) return null;
                s_Creating = true;
                try
                {
                    var go = new GameObject("EventSystem");
                    var es = go.AddComponent<EventSystem>();
                    if (!m_EventSystems.Contains(es)) m_EventSystems.Add(es);
                    go.AddComponent<StandaloneInputModule>();
                    return es;
                }
                finally { s_Creating = false; }
            }
            set
            {
                int index = m_EventSystems.IndexOf(value);
                if (index >= 0) { m_EventSystems.RemoveAt(index); m_EventSystems.Add(value); }
            }
        }

        public bool sendNavigationEvents = true;
        public int pixelDragThreshold = 10;
        public GameObject firstSelectedGameObject;

        private GameObject m_CurrentSelected;
        private bool m_SelectionGuard;
        private BaseInputModule m_CurrentInputModule;

        public BaseInputModule currentInputModule
        {
            get
            {
                if (m_CurrentInputModule == null) m_CurrentInputModule = GetComponent<BaseInputModule>();
                return m_CurrentInputModule;
            }
        }
        public GameObject currentSelectedGameObject { get { return m_CurrentSelected; } }
        public GameObject lastSelectedGameObject { get { return null; } }
        public bool alreadySelecting { get { return m_SelectionGuard; } }
        /// <summary>
        /// Always true in this stub. Unity tracks application focus and reports false while the
        /// player is unfocused.
        /// </summary>
        public bool isFocused { get { return true; } }

        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            // A nested selection call returns silently here, whereas Unity also logs an error
            // before returning.
            if (m_SelectionGuard) return;
            if (selected == m_CurrentSelected) return;
            m_SelectionGuard = true;
            ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.deselectHandler);
            m_CurrentSelected = selected;
            ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.selectHandler);
            m_SelectionGuard = false;
        }
        public void SetSelectedGameObject(GameObject selected) { SetSelectedGameObject(selected, new BaseEventData(this)); }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (!m_EventSystems.Contains(this)) m_EventSystems.Add(this);
        }
        protected override void OnDisable()
        {
            m_EventSystems.Remove(this);
            base.OnDisable();
        }

        /// <summary>
        /// Only the first BaseInputModule on this object, cached once found, is processed. Unity's
        /// EventSystem calls UpdateModule on every module and switches between them by
        /// ShouldActivateModule with ActivateModule and DeactivateModule, none of which happens
        /// here.
        /// </summary>
        protected virtual void Update()
        {
            if (current != this) return;
            var module = currentInputModule;
            if (module != null && module.ShouldActivateModule()) module.Process();
        }

        internal static RaycastResult FindFirstRaycast(List<RaycastResult> candidates)
        {
            for (int i = 0; i < candidates.Count; i++)
                if (candidates[i].gameObject != null) return candidates[i];
            return new RaycastResult();
        }

        /// <summary>
        /// Unity first orders results from different raycasters by their event camera's depth and
        /// compares sorting layers before sortingOrder. This stub skips both, so overlapping
        /// canvases on different cameras or sorting layers can sort differently.
        /// </summary>
        private static int RaycastComparer(RaycastResult lhs, RaycastResult rhs)
        {
            if (lhs.module != rhs.module && lhs.module != null && rhs.module != null)
            {
                if (lhs.module.sortOrderPriority != rhs.module.sortOrderPriority) return rhs.module.sortOrderPriority.CompareTo(lhs.module.sortOrderPriority);
                if (lhs.module.renderOrderPriority != rhs.module.renderOrderPriority) return rhs.module.renderOrderPriority.CompareTo(lhs.module.renderOrderPriority);
            }
            if (lhs.sortingOrder != rhs.sortingOrder) return rhs.sortingOrder.CompareTo(lhs.sortingOrder);
            if (lhs.depth != rhs.depth) return rhs.depth.CompareTo(lhs.depth);
            if (lhs.distance != rhs.distance) return lhs.distance.CompareTo(rhs.distance);
            return lhs.index.CompareTo(rhs.index);
        }

        /// <summary>Raycasts through every enabled raycaster (GraphicRaycaster of each canvas); when the scene has none
        /// (UI made from placeholders), every active graphic that is a raycast target is tested in screen space.</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            var raycasters = BaseRaycaster.s_Raycasters.ToArray();
            bool any = false;
            foreach (var r in raycasters)
            {
                if (r == null || !r.IsActive()) continue;
                any = true;
                r.Raycast(eventData, raycastResults);
            }
            if (!any) GraphicRaycaster.RaycastAllGraphics(null, null, eventData, raycastResults);
            raycastResults.Sort(RaycastComparer);
        }

        public bool IsPointerOverGameObject() { return IsPointerOverGameObject(-1); }

        /// <summary>True when the pointer (mouse for -1 and below, else the touch with that finger id) is over a UI raycast target.</summary>
        public bool IsPointerOverGameObject(int pointerId)
        {
            Vector2 pos;
            if (pointerId >= 0)
            {
                bool found = false;
                pos = Vector2.zero;
                for (int i = 0; i < Input.touchCount; i++)
                {
                    Touch t = Input.GetTouch(i);
                    if (t.fingerId == pointerId) { pos = t.position; found = true; break; }
                }
                if (!found) return currentInputModule != null && currentInputModule.IsPointerOverGameObject(pointerId);
            }
            else pos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            // Unity asks the current input module, which answers from its last processed pointer
            // state. This stub raycasts anew at the current position, so the answer does not
            // depend on whether Process has run this frame.
            var data = new PointerEventData(this) { pointerId = pointerId, position = pos };
            var results = new List<RaycastResult>();
            RaycastAll(data, results);
            return results.Count > 0;
        }

        public override string ToString() { return "EventSystem selected: " + m_CurrentSelected; }
    }
}
