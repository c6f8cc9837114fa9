/*
 * A Selectable that raises OnClickPress on pointer clicks and ignores them while the component is
 * inactive or not interactable.
 */
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 商店抽卡按钮：可交互时点击触发 OnClickPress
/// </summary>
public class UIDrawBtu : Selectable, IPointerClickHandler
{
    public UnityEvent OnClickPress = new UnityEvent();

    public void OnPointerClick(PointerEventData eventData)
    {
        if (!IsActive() || !IsInteractable()) return;
        OnClickPress.Invoke();
    }
}
