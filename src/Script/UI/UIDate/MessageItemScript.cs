/*
 * Shows a message bar for a set number of seconds. OpenMessageItem stores an absolute end time
 * from Time.time and activates the bar, Update closes it once that time passes, and Stop and
 * ForcedShutdown both close it at once.
 */
using UnityEngine;

/// <summary>
/// 主界面/关卡界面顶部的消息条：OpenMessageItem 显示并在 continuousTime 秒后自动隐藏，
/// Stop 停止显示(打开图鉴时)，ForcedShutdown 对应消息被撤回时立刻关闭。未打开时隐藏(空闲的消息条可被取用)。
/// </summary>
public class MessageItemScript : MonoBehaviour
{
    private bool isOpen;
    private float closeTime;

    private void Awake()
    {
        // When OpenMessageItem is what first activates the bar, isOpen is already true here, so
        // Awake leaves it visible.
        if (!isOpen) gameObject.SetActive(false);
    }

    /// <summary>
    /// 显示消息条，_continuousTime 秒后关闭
    /// </summary>
    public void OpenMessageItem(float _continuousTime)
    {
        isOpen = true;
        closeTime = Time.time + _continuousTime;
        gameObject.SetActive(true);
        // Moved to the last sibling so it draws above the other bars.
        transform.SetAsLastSibling();
    }

    /// <summary>
    /// 停止显示
    /// </summary>
    public void Stop()
    {
        Close();
    }

    /// <summary>
    /// 强制关闭(消息被撤回)
    /// </summary>
    public void ForcedShutdown()
    {
        Close();
    }

    private void Update()
    {
        if (isOpen && Time.time >= closeTime)
        {
            Close();
        }
    }

    private void Close()
    {
        isOpen = false;
        gameObject.SetActive(false);
    }
}
