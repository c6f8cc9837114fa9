/*
 * Extends Unity's Button so that holding it fires OnLongPress repeatedly. OnPointerDown records
 * the press, Update fires the event first after 0.5 s and then every 0.1 s, and releasing the
 * pointer or the button becoming disabled or inactive ends the hold and calls the release callback
 * once.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 可长按的按钮：按住超过 LongPressTime 秒后每 RepeatTime 秒触发一次 OnLongPress(长按连续升级)，松开时回调 onPointUp
/// </summary>
public class Button_Press : Button
{
    const float LongPressTime = 0.5f;
    const float RepeatTime = 0.1f;

    public UnityEvent OnLongPress = new UnityEvent();

    private Action onPointUp;
    private bool isPress;
    private float pressTime;
    private float nextTime;

    /// <summary>
    /// 松开时的回调
    /// </summary>
    public void Set_onPointUpCallback(Action _callback)
    {
        onPointUp = _callback;
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        base.OnPointerDown(eventData);
        if (!IsInteractable()) return;
        isPress = true;
        // Unscaled time keeps the repeats going while Time.timeScale is 0.
        pressTime = Time.unscaledTime;
        nextTime = pressTime + LongPressTime;
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        base.OnPointerUp(eventData);
        if (!isPress) return;
        isPress = false;
        onPointUp?.Invoke();
    }

    private void Update()
    {
        if (!isPress) return;
        if (!IsInteractable() || !IsActive())
        {
            // Clearing isPress first means a later OnPointerUp will not call onPointUp a second
            // time.
            isPress = false;
            onPointUp?.Invoke();
            return;
        }
        if (Time.unscaledTime >= nextTime)
        {
            nextTime = Time.unscaledTime + RepeatTime;
            OnLongPress.Invoke();
        }
    }
}
