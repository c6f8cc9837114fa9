/*
 * Filters UI raycasts on the mask's graphic. With no target, or with a target inactive in the
 * hierarchy, every point hits the mask. Otherwise, points inside the target's screen rectangle
 * count as misses, so the click reaches the element underneath.
 */
using UnityEngine;

/// <summary>
/// 引导遮罩：挡住全屏点击，只在引导目标(SetRect)的区域内放行，点击穿透到目标按钮；OriginRect 取消放行区域(全屏遮挡)
/// </summary>
public class GuideMask : MonoBehaviour, ICanvasRaycastFilter
{
    private RectTransform target;

    /// <summary>
    /// 放行区域设为目标界面元素
    /// </summary>
    public void SetRect(RectTransform _target)
    {
        target = _target;
    }

    /// <summary>
    /// 恢复全屏遮挡
    /// </summary>
    public void OriginRect()
    {
        target = null;
    }

    /// <summary>
    /// 点击落在放行区域内时遮罩不接收(点击穿透)，其余位置遮罩接收
    /// </summary>
    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        // An inactive target is treated like no target, so no hole is left for a hidden element.
        if (target == null || !target.gameObject.activeInHierarchy) return true;
        return !RectTransformUtility.RectangleContainsScreenPoint(target, sp, eventCamera);
    }
}
