/*
 * Plays language ids from startId to endId as typed text. OnBorn resets state and starts the first
 * line. Update adds CharsPerSecond times frame time to a fractional character count. Next
 * completes the current line, moves to the next id, or ends and fires the callback once. Clicks
 * come both from Update's mouse and touch polling and from OnPointerClick; Click records the
 * frame, so both in one frame count as a single click. The end marker is off while a line is
 * incomplete and is set on every frame once it is complete.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 引导对话的打字机文本：依次显示语言id从 startId 到 endId 的每句话，逐字打出(每句通知 UIGuide 换说话人，打完显示结束标记)；
/// 点击屏幕(或点击文本)时若正在打字则整句显示，否则进入下一句；最后一句之后再点击回调对话结束。
/// </summary>
public class TextShow : MonoBehaviour, IPointerClickHandler
{
    /// <summary>每秒打出的字数</summary>
    const float CharsPerSecond = 30f;

    private Text text;
    private int curId;
    private int endId;
    private Action onOver;
    private string line = "";
    private float shown;
    private bool isPlaying;
    /// <summary>本帧已处理过点击(屏幕点击与文本点击只算一次)</summary>
    private int clickFrame = -1;

    /// <summary>
    /// 开始一段对话
    /// </summary>
    public void OnBorn(int _startId, int _endId, Action _onOver)
    {
        text = GetComponent<Text>();
        curId = _startId;
        // An end id below the start id is raised to it, so at least one line always plays.
        endId = Mathf.Max(_startId, _endId);
        onOver = _onOver;
        isPlaying = true;
        StartLine();
    }

    private void StartLine()
    {
        // A missing text becomes an empty line, which counts as already complete.
        line = UIMainProp.Inst.GetLanguage(curId) ?? "";
        shown = 0;
        text.text = "";
        //说话人(头像、左右、名字: GuideLangue)与结束标记
        GuideManager.Inst.Switch_overtag(false);
        GlobalNotifier.Notify(EventProp.UIGuideEvent.Name, new EventProp.UIGuideEvent(1, curId));
    }

    private void Update()
    {
        if (!isPlaying || text == null) return;
        if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
        {
            Click();
            // A frame that takes a click does no typing.
            return;
        }
        if (shown >= line.Length)
        {
            GuideManager.Inst.Switch_overtag(true);//本句已打完
            return;
        }
        // At 30 characters per second with 0.1 s frames, shown grows by 3 each frame, so a
        // 12-character line is complete after four frames. The int cast drops partial characters.
        shown = Mathf.Min(line.Length, shown + CharsPerSecond * Time.deltaTime);
        text.text = line.Substring(0, (int)shown);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        Click();
    }

    private void Click()
    {
        if (clickFrame == Time.frameCount) return;
        clickFrame = Time.frameCount;
        Next();
    }

    /// <summary>
    /// 打字中则整句显示，否则下一句，全部说完则结束
    /// </summary>
    public void Next()
    {
        if (!isPlaying) return;
        if (shown < line.Length)
        {
            shown = line.Length;
            text.text = line;
            return;
        }
        if (curId < endId)
        {
            curId++;
            StartLine();
            return;
        }
        isPlaying = false;
        // The callback is cleared before it runs, so a second Next cannot fire it again.
        Action over = onOver;
        onOver = null;
        over?.Invoke();
    }
}
