/*
 * Shows up to three temporary-camp tasks from TempCampTaskProp.Inst.CurrentTaskDic in the fixed
 * children of "taskItem". Each row gets progress text, a reward value, and either a claim button
 * or a jump button. OnLoad wires the close button and fixed labels once. OnShow, each
 * UITempcampTaskUpdate notification with state 0, and each finished claim rebuild the rows through
 * RefreshShow. OnAttach subscribes to that notification and OnHide detaches it; openui holds the
 * UI name returned by the last jump so OnHide can decide whether to release the main button state.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class UITempCampTask : UIBase
{
    public override UILayer Layer { get { return UILayer.Message; } }
    string openui = "";

    protected override void OnLoad()
    {
        // Hiding and deactivating happen in the popout tween's callback, so the panel stays
        // visible until the animation finishes.
        this.GetComponent<Button>("background/back").onClick.AddListener(() =>
        {
            DebugGame.Log("界面关闭");
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            DoTweenManager.Inst.UITween_popout(gameObject.GetComponent<RectTransform>(), () => {
                UIManager.Hide<UITempCampTask>();
                gameObject.SetActive(false);
            });
        });

        //多语言
        this.GetComponent<MultiText>("roomName").text = UIMainProp.Inst.GetLanguage(762);
        // The chained assignment gives all three rows' jump buttons the same label; the "thress"
        // path must match the child name in the hierarchy.
        this.GetComponent<Text>("taskItem/one/jumpBtn/Text").text = this.GetComponent<Text>("taskItem/two/jumpBtn/Text").text = this.GetComponent<Text>("taskItem/thress/jumpBtn/Text").text = UIMainProp.Inst.GetLanguage(3702);
        this.GetComponent<Text>("taskItem/one/getBtn/Text").text = this.GetComponent<Text>("taskItem/two/getBtn/Text").text = this.GetComponent<Text>("taskItem/thress/getBtn/Text").text = UIMainProp.Inst.GetLanguage(752);
    }

    protected override void OnFixedUpdate()
    {
    }

    protected override void OnShow(params object[] paramObjects)
    {
        // Paired with OnClickButton(false) in OnHide, which is skipped while a UI opened by a jump
        // is still open.
        UIMainProp.Inst.OnClickButton(true);
        RefreshShow(true);
        // Cleared on every showing so a jump from an earlier showing cannot affect this showing's
        // OnHide.
        openui = "";
    }
    protected override void OnAttach(params object[] paramObjects)
    {
        GlobalNotifier.Attach(EventProp.UITempcampTaskUpdate.Name, OnPropChange);
    }
    private void RefreshShow(bool _isStart)
    {
        DebugGame.Log("check uitask RefreshShow " + TaskProp.Inst.CurrentChapter.ToString());
        Transform _parent = transform.Find("taskItem");
        Dictionary<int, TempCampTaskProp.TaskDate> _dateDic = TempCampTaskProp.Inst.CurrentTaskDic;
        // Task order follows the dictionary's key enumeration, and only the first three ids get a
        // row.
        List<int> _ids = new List<int>(_dateDic.Keys);
        Debug.LogError(_dateDic.Count);

        for (int i = 0; i < 3; i++)
        {
            // Requires "taskItem" to have at least three children.
            Transform _item = _parent.GetChild(i);
            // With two tasks, rows 0 and 1 are filled and row 2 is hidden and renamed "-1".
            bool _have = i < _ids.Count;
            _item.gameObject.SetActive(_have);
            if (_have)
            {
                // Declared inside the loop so each row's click closures capture their own task id.
                int _tID = _ids[i];
                TempCampTaskProp.TaskDate _date = _dateDic[_tID];
                TempcampTask _taskTable = TempcampTaskReader.Lookup(_tID);

                _item.name = _taskTable.ID.ToString();
                _item.Find("Text").GetComponent<Text>().text = TempCampTaskProp.Inst.GetText(_date);
                // Only the part before the first '.' of current is shown, e.g. "1500.75" displays
                // as "1500"; max is formatted as given.
                string c = _date.current.Split('.')[0];
                _item.Find("amount/Text").GetComponent<Text>().text = PublicFunction.GetBigDateBrief(c, ",", false, 3) + "/" + PublicFunction.GetBigDateBrief(_date.max, ",", false, 3);
                _item.Find("reward/back/value").GetComponent<Text>().text = _taskTable.RweardNum.ToString();
                _item.Find("reward/icon1").gameObject.SetActive(true);
                _item.Find("reward/icon2").gameObject.SetActive(false);


                // This result alone picks the layout: claimable rows show getBtn and hide both the
                // jump button and the progress amount.
                bool isCanRweard = LargeNumberCalculator.BigDateCompare(_date.current, _date.max);
                Transform _getBtn = _item.Find("getBtn");
                Component _jumpBtn = _item.Find("jumpBtn");

                _getBtn.gameObject.SetActive(isCanRweard);
                _jumpBtn.gameObject.SetActive(!isCanRweard);
                _item.Find("amount").gameObject.SetActive(!isCanRweard);

                // Rows are reused on every refresh, so the button is re-enabled and its old
                // listeners removed; without the removal each refresh would add another handler
                // and one click would complete the task several times.
                _getBtn.GetComponent<Button>().interactable = true;
                _getBtn.GetComponent<Button>().onClick.RemoveAllListeners();
                _getBtn.GetComponent<Button>().onClick.AddListener(() => {
                    DebugGame.Log("任务：点击完成按钮" + _getBtn.parent.name);
                    // Disabling the button blocks a second claim during the 0.2 second fade.
                    _getBtn.GetComponent<Button>().interactable = false;
                    DoTweenManager.Inst.UIEffect_DelayDiappear(_item.GetComponent<CanvasGroup>(), () => {
                        DebugGame.Log("任务：完成按钮回调");
                        TempCampTaskProp.Inst.TaskComplete(_tID);
                        SoundManager.Inst.PlayButton(SoundEffect.GetReward);
                        // Alpha is restored because the same row object is refilled by the
                        // following RefreshShow.
                        _item.GetComponent<CanvasGroup>().alpha = 1.0f;
                        RefreshShow(false);
                    }, 0.2f);
                });
                _jumpBtn.GetComponent<Button>().onClick.RemoveAllListeners();
                _jumpBtn.GetComponent<Button>().onClick.AddListener(() =>
                {
                    SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
                    // The name returned by JumpUI is kept for the check in OnHide.
                    openui = TempCampTaskProp.Inst.JumpUI(_taskTable);
                });
            }
            else
            {
                _item.name = "-1";
            }
        }
    }

    protected override void OnHide()
    {
        // When the UI opened by a jump is still open, the main button state set in OnShow is left
        // in place.
        if(!UIManager.CheckOpen(openui))
        {
            UIMainProp.Inst.OnClickButton(false);
        }
        GlobalNotifier.Detach(EventProp.UITempcampTaskUpdate.Name, OnPropChange);
    }

    private void OnPropChange(NotifyEvent notifyEvent)
    {
        //刷新进度
        EventProp.UITempcampTaskUpdate tempEvent = notifyEvent as EventProp.UITempcampTaskUpdate;
        DebugGame.LogError("UITask界面 任务：刷新" + tempEvent.state.ToString());
        // Only state 0 rebuilds the rows; other states are logged and ignored.
        if (tempEvent.state == 0)
        {
            RefreshShow(false);
        }
    }
}
