/*
 * Keeps one multicast delegate per command string and lets any module attach, detach and broadcast
 * to it. Command lookup is case-sensitive, and a Notify with no listeners does nothing.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 全局消息类,实现游戏各个模块间及模块内部通信
///  1、监听者必须要有删除操作，避免悬挂指针。
/// </summary>
public static class GlobalNotifier
{
    
    private static readonly Dictionary<string, Action<NotifyEvent>> _dictionary = new Dictionary<string, Action<NotifyEvent>>();

    /// <summary>
    /// 添加侦听
    /// </summary>
    /// <param name="command"></param>注意大小写
    public static void Attach(string command, Action<NotifyEvent> callback)
    {
        // After the last listener detaches, the key stays with a null delegate; combining null
        // with callback simply yields callback.
        if (_dictionary.TryGetValue(command, out var invocation))
        {
            invocation += callback;
            _dictionary[command] = invocation;
        }
        else
        {
            _dictionary.Add(command, callback);
        }
    }

    /// <summary>
    /// 移除侦听
    /// </summary>
    public static void Detach(string command, Action<NotifyEvent> callback)
    {
        // Removes one registration of callback; detaching a callback that was never attached
        // leaves the list unchanged.
        if(_dictionary.ContainsKey(command))
            _dictionary[command] -= callback;
    }

    /// <summary>
    /// 广播某条消息
    /// </summary>
    public static void Notify(string command, NotifyEvent notifyEvent)
    {
        // Listeners run in attach order, and one that throws stops the rest.
        if(_dictionary.TryGetValue(command, out var invocation))
            invocation?.Invoke(notifyEvent);
    }
}

/// <summary>
/// 观察者，必须继承这个
/// </summary>
public abstract class NotifyEvent
{
    
}
