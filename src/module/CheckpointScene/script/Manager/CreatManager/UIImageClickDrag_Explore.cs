/*
 * Lets a hero icon in the lineup bar either start a placement or scroll the bar, depending on the
 * direction of the first drag. A press registers the hero with the placement manager. A mainly
 * vertical drag then hands control to the manager, and any other drag is forwarded to the parent's
 * drag handlers until it ends.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 探索布阵栏里的英雄图标：按下选中，向上拖出栏位即开始放置(TouchCreatManager_Explore 接管之后的拖动与放下)，
/// 横向拖动交给所在的滚动栏；已放置的英雄不能再拖。
/// </summary>
public class UIImageClickDrag_Explore : MonoBehaviour, IPointerDownHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    private int index;
    private TouchCreatManager_Explore manager;
    private bool canUse = true;
    private bool isScrolling;

    /// <summary>
    /// 绑定英雄序号与布阵管理
    /// </summary>
    public void OnBorn(int _index, TouchCreatManager_Explore _manager)
    {
        index = _index;
        manager = _manager;
        isScrolling = false;
    }

    /// <summary>
    /// 能否拖出放置(已放置时不能)
    /// </summary>
    public void ControlSwitch(bool _canUse)
    {
        canUse = _canUse;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Nothing is registered while placement is switched off or before OnBorn has set a
        // manager.
        if (!canUse || manager == null) return;
        manager.AddEvent(index, eventData.position, transform);
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // The direction is measured from the press point. A delta of (10, 40) starts placement,
        // while (40, 10) scrolls the bar. A locked icon always scrolls.
        Vector2 delta = eventData.position - eventData.pressPosition;
        if (canUse && manager != null && Mathf.Abs(delta.y) > Mathf.Abs(delta.x))
        {
            manager.StartEvent();//按下时 TouchCreatManager_Explore 已记下这次触点(MoveTouchGet)，拖动沿用它，松开只放置一次
            return;
        }
        // isScrolling is true only when some parent accepted the begin-drag, so later drag events
        // are forwarded only in that case.
        isScrolling = transform.parent != null &&
            ExecuteEvents.ExecuteHierarchy(transform.parent.gameObject, eventData, ExecuteEvents.beginDragHandler) != null;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (isScrolling) ExecuteEvents.ExecuteHierarchy(transform.parent.gameObject, eventData, ExecuteEvents.dragHandler);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (isScrolling) ExecuteEvents.ExecuteHierarchy(transform.parent.gameObject, eventData, ExecuteEvents.endDragHandler);
        // Cleared after every drag so that the next drag decides its direction again.
        isScrolling = false;
    }
}
