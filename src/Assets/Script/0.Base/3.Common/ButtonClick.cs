/*
 * Runs a press callback on pointer down and a release callback on pointer up, both set through
 * SetPointerAction; the click, enter and exit handlers do nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonClick : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler,IPointerDownHandler,IPointerUpHandler
{
    System.Action pointerAction;
    System.Action pointerActionReduction;
    float pointerRTime;
    /// <summary>
    /// Replaces both callbacks; _actionr may be null, and _time is only stored in pointerRTime.
    /// </summary>
    public void SetPointerAction(System.Action _action, System.Action _actionr = null, float _time = 0)
    {
        pointerAction = _action;
        pointerActionReduction = _actionr;
        pointerRTime = _time;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
    }

    void PointerActionReduction()
    {
        pointerActionReduction?.Invoke();
    }
    public void OnPointerEnter(PointerEventData eventData)
    {
    }

    public void OnPointerExit(PointerEventData eventData)
    {
    }

    /// <summary>
    /// 鼠标按下响应：按钮可交互时执行按下回调。
    /// </summary>
    /// <param name="eventData">当前系统事件数据、事件的响应设置数据。</param>
    public void OnPointerDown(PointerEventData eventData)
    {
        // Objects without a Button always fire the press callback; only a Button whose
        // interactable is false blocks it.
        if(transform.GetComponent<UnityEngine.UI.Button>() && transform.GetComponent<UnityEngine.UI.Button>().interactable == false  )
        {
            return;
        }
        CancelInvoke("PointerActionReduction");
        pointerAction?.Invoke();
    }

    /// <summary>
    /// 拖拽对象事件，对于 UnityEngine.UI.Button 没有作用。
    /// </summary>
    /// <param name="eventData">当前系统事件数据。</param>
    public void OnDrag(PointerEventData eventData)
    {
        Debug.Log("Dragged..");
    }

    /// <summary>
    /// 鼠标按键弹起响应：执行弹起回调。
    /// </summary>
    /// <param name="eventData">当前系统事件数据、事件的响应设置数据。</param>
    public void OnPointerUp(PointerEventData eventData)
    {
        // The release callback fires even when the press was blocked by a non-interactable Button,
        // since no interactable check is made here.
        pointerActionReduction?.Invoke();
    }
}
