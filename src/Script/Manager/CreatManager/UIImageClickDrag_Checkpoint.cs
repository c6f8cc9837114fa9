/*
 * Splits one pointer gesture on a bar icon between deployment and scrolling. Pressing a usable
 * icon registers its index with the bound TouchCreatManager_Checkpoint, and a drag that starts
 * mostly vertical hands the touch to that manager. Any other drag is forwarded by hand to the
 * parent hierarchy's drag handlers. OnBorn must bind the index and manager first, because the
 * press, click and deployment paths do nothing without a manager.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 关卡布兵栏里的单位图标(英雄、炮塔、路障)：按下选中，向上拖出栏位即开始布兵(TouchCreatManager_Checkpoint 接管之后的拖动与放下)，
/// 横向拖动交给所在的滚动栏；已上阵的单位(不可再拖)点击即下阵。
/// </summary>
public class UIImageClickDrag_Checkpoint : MonoBehaviour, IPointerDownHandler, IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    private int index;
    private TouchCreatManager_Checkpoint manager;
    private bool canUse = true;
    /// <summary>本次拖动是否已交给布兵管理(否则交给滚动栏)</summary>
    private bool isCreating;
    private bool isScrolling;

    /// <summary>
    /// 绑定单位序号与所在栏位的布兵管理
    /// </summary>
    public void OnBorn(int _index, TouchCreatManager_Checkpoint _manager)
    {
        index = _index;
        manager = _manager;
        // Rebinding also clears the gesture flags and scale, so a reused icon starts with no
        // gesture in progress.
        CancleEvent();
    }

    /// <summary>
    /// 能否拖出布兵(已上阵或数量已满时不能)
    /// </summary>
    public void ControlSwitch(bool _canUse)
    {
        canUse = _canUse;
    }

    /// <summary>
    /// 布兵结束或取消：复位
    /// </summary>
    public void CancleEvent()
    {
        isCreating = false;
        isScrolling = false;
        transform.localScale = Vector3.one;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (!canUse || manager == null) return;
        manager.AddEvent(index, eventData.position, transform);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Only unusable icons react, and a click that ends a drag is ignored.
        if (eventData.dragging || manager == null || canUse) return;
        if (CheckpointProp.Inst.NumberBattleIDs(manager.CreatType).Contains(index))
        {
            manager.TheArray(transform, index);
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        // For example, a move of (10, 40) from the press point counts as vertical and starts
        // deployment, while (40, 10) goes to the scroll view.
        Vector2 delta = eventData.position - eventData.pressPosition;
        if (canUse && manager != null && Mathf.Abs(delta.y) > Mathf.Abs(delta.x))
        {
            isCreating = true;
            manager.StartEvent();
            // Negative pointer ids, which Unity's event system gives to mouse buttons, are passed
            // on as 0.
            manager.AddTouchGet(eventData.pointerId < 0 ? 0 : eventData.pointerId, eventData.position);
            return;
        }
        // ExecuteHierarchy returns null when no ancestor handles begin-drag, so OnDrag and
        // OnEndDrag forward only after a start some ancestor accepted.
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
        isScrolling = false;
        isCreating = false;
    }
}
