/*
 * Drives a message-layer task panel that shows the current chapter's progress bar, up to three
 * task rows and the chapter reward preview. OnLoad sets fixed labels and button handlers once.
 * OnShow rebuilds everything through RefreshShow, and OnAttach subscribes OnPropChange to task
 * updates, which either redraw the whole panel, update one row, or hide the guide effect.
 * RefreshShow renames each visible row to its task ID, and the later lookups in OnPropChange and
 * RefreshItem find rows by that name. OnHide unsubscribes and restores the main UI state unless a
 * panel opened from a jump button is still open.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;

public class UITask : UIBase
{ 
    /// <summary>
    /// Tip panel under the chapter, shown while either preview image is pressed and filled with the
    /// chapter reward value in RefreshShow.
    /// </summary>
    private Transform showTips;

    public override UILayer Layer
    {
        get { return UILayer.Message; }
    }

    /// <summary>
    /// Guide effect, hidden on load and on hide and shown only by Refresh_UITask_effect.
    /// </summary>
    private GameObject uitask_effect;

    #region 系统函数
    protected override void OnLoad()
    {

        // The panel is hidden only after the pop-out tween finishes, so the animation plays on a
        // still-active object.
        GetComponent<Button>("background/back").onClick.AddListener(() =>
        {
            DebugGame.Log("界面关闭");
            DoTweenManager.Inst.UITween_popout(gameObject.GetComponent<RectTransform>(), () =>
            {
                UIManager.Hide<UITask>();
                gameObject.SetActive(false);
            });
        });
        GetComponent<MultiText>("roomName").text = UIMainProp.Inst.GetLanguage(762); //Check Style Goal
        GetComponent<Text>("chapter/Text (1)").text = UIMainProp.Inst.GetLanguage(756);
        GetComponent<Text>("subtitle/text").text = UIMainProp.Inst.GetLanguage(750);

        // These rows are reached here by fixed child names, but RefreshShow addresses them by
        // child index 0 to 2 and then renames them.
        GetComponent<Text>("taskItem/one/jumpBtn/Text").text = UIMainProp.Inst.GetLanguage(3702); //Go
        GetComponent<Text>("taskItem/one/getBtn/Text").text = UIMainProp.Inst.GetLanguage(752);
        GetComponent<Text>("taskItem/two/jumpBtn/Text").text = UIMainProp.Inst.GetLanguage(3702); //Go
        GetComponent<Text>("taskItem/two/getBtn/Text").text = UIMainProp.Inst.GetLanguage(752);
        GetComponent<Text>("taskItem/thress/jumpBtn/Text").text = UIMainProp.Inst.GetLanguage(3702); //Go
        GetComponent<Text>("taskItem/thress/getBtn/Text").text = UIMainProp.Inst.GetLanguage(752);

        this.showTips = transform.Find("chapter/ShowTip");

        // 转盘提示
        transform.Find("chapter/ViewImageM").gameObject.AddComponent<ButtonDUCheck>().SetDUAction(() =>
        {
            this.showTips.gameObject.SetActive(true);
        }, () =>
        {
            this.showTips.gameObject.SetActive(false);
        }, true);

        transform.Find("chapter/ViewImageD").gameObject.AddComponent<ButtonDUCheck>().SetDUAction(() =>
        {
            this.showTips.gameObject.SetActive(true);
        }, () =>
        {
            this.showTips.gameObject.SetActive(false);
        }, true);

        this.showTips.Find("Title").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(768);
        this.showTips.Find("title2").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(769);

        uitask_effect = transform.Find("effect").gameObject;
        uitask_effect.SetActive(false);
    }

    protected override void OnFixedUpdate()
    {
    }

    protected override void OnShow(object[] paramObjects)
    {
        // Paired with the OnClickButton(false) call in OnHide.
        UIMainProp.Inst.OnClickButton(true);
        RefreshShow(true);
        // Cleared so a jump target from an earlier showing cannot stop OnHide from restoring the
        // main UI.
        openui = "";
    }

    protected override void OnAttach(object[] paramObjects)
    {
        GlobalNotifier.Attach(EventProp.UITaskUpdate.Name, OnPropChange);
    }

    #endregion

    void RefreshShow(bool _isStart)
    {
        DebugGame.Log("check uitask RefreshShow " + TaskProp.Inst.CurrentChapter.ToString());
        var amount = GetComponent<RectTransform>("chapter/amount/amount");
        var _taskItem = transform.Find("taskItem");
        // Past the last chapter there is no chapter config, so this branch shows a full 717-wide
        // bar with "max", hides the task rows and returns before the lookup.
        if (TaskProp.Inst.CurrentChapter > TaskProp.Inst.MaxChapter)
        {//结束了
            GetComponent<Text>("chapter/Text").text = UIMainProp.Inst.GetLanguage(779);
            GetComponent<Text>("chapter/Text (1)").text = UIMainProp.Inst.GetLanguage(780);
            amount.sizeDelta = new Vector2(717, 44);
            transform.Find("chapter/ViewImageM").gameObject.SetActive(false);
            transform.Find("chapter/ViewImageD").gameObject.SetActive(false);
            GetComponent<Text>("chapter/amount/amount/processBag/back/Text").text = "max";
            _taskItem.gameObject.SetActive(false);
            return;
        }
        var cfg = TaskChapterReader.Lookup(TaskProp.Inst.CurrentChapter);

        GetComponent<Text>("chapter/Text").text = UIMainProp.Inst.GetLanguage(cfg.Text);

        GetComponent<Text>("chapter/amount/amount/processBag/back/Text").text = (TaskProp.Inst.HaveNum.ToString() + "/" + TaskProp.Inst.MaxNum.ToString());

        // Bar width is the progress fraction of 717; for example 3 of 10 gives 215.1. No progress
        // becomes -1, the same width the bar is reset to below.
        float _to = (float)TaskProp.Inst.HaveNum / (float)TaskProp.Inst.MaxNum * 717;
        if (_to == 0)
        {
            _to = -1;
        }

        amount.sizeDelta = new Vector2(-1, 44);
        // Only the first build after showing animates from empty; later refreshes set the width
        // directly.
        if (_isStart)
        {
            DoTweenManager.Inst.UIEffect_NumberBar(amount, _to);
        }
        else
        {
            amount.sizeDelta = new Vector2(_to, 44);
        }
        GetComponent<RectTransform>("chapter/amount/amount/processBag/back").anchoredPosition = new Vector2(-40, 0);


        #region 任务
        var _ctasks = TaskProp.Inst.CurrentTaskDic;
        // The position of a key in this list decides which row shows it, and the same position is
        // what a state-2 update's other value indexes.
        var _kcTask = new List<int>(_ctasks.Keys);//推荐使用的key
        // There are only three rows, so tasks after the third key are not shown.
        for (int i = 0; i < 3; i++)
        {
            var _item = _taskItem.GetChild(i);

            bool active = i < _kcTask.Count;
            _item.gameObject.SetActive(active);
            if (active)
            {
                int _tID = _kcTask[i];
                var _data = _ctasks[_tID];
                //场景配置表
                Task _cfg = TaskReader.Lookup(_tID);

                // Naming the row by task ID lets OnPropChange and RefreshItem find it after
                // reordering.
                _item.name = _cfg.ID.ToString();
                _item.Find("Text").GetComponent<Text>().text = TaskProp.Inst.GetText(_cfg);
                // The count is capped at max, so current 7 with max 5 shows 5/5.
                _item.Find("amount/Text").GetComponent<Text>().text = Mathf.Min(_data.max, _data.current).ToString() + "/" + _data.max.ToString();
               
                _item.Find("reward/back/value").GetComponent<Text>().text = _cfg.RweardNum.ToString();
                _item.Find("reward/icon1").gameObject.SetActive(_cfg.RweardType == 1);
                _item.Find("reward/icon2").gameObject.SetActive(_cfg.RweardType == 2);

                bool _isComplete = _data.current >= _data.max;

                Transform _getBtn = _item.Find("getBtn");
                var _jump = _item.Find("jumpBtn");

                _getBtn.gameObject.SetActive(_isComplete);
                _jump.gameObject.SetActive(!_isComplete);
                _item.Find("amount").gameObject.SetActive(!_isComplete);

                // The claim handler disables the button, so each rebuild enables it again. Its
                // listeners are cleared first so handlers do not pile up across refreshes.
                _getBtn.GetComponent<Button>().interactable = true;

                _getBtn.GetComponent<Button>().onClick.RemoveAllListeners();
                _getBtn.GetComponent<Button>().onClick.AddListener(delegate
                {
                    DebugGame.Log("任务：点击完成按钮" + _getBtn.parent.name);
                    // Disabled at once so the reward cannot be claimed twice during the 0.2 second
                    // fade. After the fade the task is completed, alpha is restored and the whole
                    // panel is redrawn through state 0.
                    _getBtn.GetComponent<Button>().interactable = false;
                    DoTweenManager.Inst.UIEffect_DelayDiappear(_item.GetComponent<CanvasGroup>(), () =>
                    {
                        DebugGame.Log("任务：完成按钮回调");
                        TaskProp.Inst.TaskComplete(_tID);
                        SoundManager.Inst.PlayButton(SoundEffect.GetReward);

                        _item.GetComponent<CanvasGroup>().alpha = 1f;
                        OnPropChange(new EventProp.UITaskUpdate(0));
                    }, 0.2f);   
                });

                _jump.GetComponent<Button>().onClick.RemoveAllListeners();
                _jump.GetComponent<Button>().onClick.AddListener(() => 
                {
                    // The opened UI is kept so OnHide can tell whether it is still open.
                    openui = TaskProp.Inst.JumpUI(_tID);//存储打开的子级对象
                });


            }
            else
            {
                // Hidden rows get a name that no ID lookup will match.
                _item.name = "-1";
            }

        }
        this.RefreshDisplay();
        #endregion

        // Reward type 2 shows the D images, and any other type shows the M images.
        bool drawLottery = cfg.RweardType == 2;
        transform.Find("chapter/ViewImageM").gameObject.SetActive(!drawLottery);
        transform.Find("chapter/ViewImageD").gameObject.SetActive(drawLottery);

        this.showTips.Find("ImageM").gameObject.SetActive(!drawLottery);
        this.showTips.Find("ImageD").gameObject.SetActive(drawLottery);
        this.showTips.Find("numTxt").GetComponent<MultiText>().text = cfg.RweardNum.ToString();//奖池的值

        Refresh_UITask_effect();
    }

    protected override void OnHide()
    {
        // If the panel opened from a jump button is still open, the main UI stays in its current
        // state.
        if (!UIManager.CheckOpen(openui))
        {
            UIMainProp.Inst.OnClickButton(false);
        }
        GlobalNotifier.Detach(EventProp.UITaskUpdate.Name, OnPropChange);
        uitask_effect.SetActive(false);

        //去文转开战宝箱
        ShopManager.Inst.OpenPopUpUI();
    }

    string openui = "";
    /// <summary>
    /// State 0 redraws without animation, state 2 updates one row, and state 3 hides the guide
    /// effect. State 1 and any other state do nothing.
    /// </summary>
    private void OnPropChange(NotifyEvent notifyEvent)
    {
        EventProp.UITaskUpdate _result = notifyEvent as EventProp.UITaskUpdate;
        DebugGame.LogError("UITask界面 任务：刷新" + _result.state.ToString());
        switch (_result.state)
        {
            case 0://整体刷新
                RefreshShow(false);

                break;
            case 2://任务数量
                DebugGame.LogError("当前任务数量刷新" + _result.other.ToString());
                var _ctasks = TaskProp.Inst.CurrentTaskDic;
                var _kcTask = new List<int>(_ctasks.Keys);//推荐使用的key
                // other is a position in the current key list, which must match the order
                // RefreshShow used. The row is then found by name because reordering may have
                // moved it.
                int _tID = _kcTask[_result.other];//刷新指定的数据
                var _data = _ctasks[_tID];

                var _item = transform.Find("taskItem").Find(_tID.ToString());//指定的物体

                _item.Find("amount/Text").GetComponent<Text>().text = Mathf.Min(_data.max, _data.current).ToString() + "/" + _data.max.ToString();

                bool _isComplete = _data.current >= _data.max;

                _item.Find("getBtn").gameObject.SetActive(_isComplete);
                _item.Find("jumpBtn").gameObject.SetActive(!_isComplete);
                _item.Find("amount").gameObject.SetActive(!_isComplete);
                if (_isComplete)
                {
                    // A newly completed row is moved into its place among the completed rows.
                    RefreshDisplay();//当有任务完成后，就更新顺序， 保证不会定位错误了
                }

                break;
            case 3://芯刷新
                uitask_effect.SetActive(false);
                break;
            case 1://章节数目

                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 一次性刷新（完成的状态放到最下面刷新）
    /// </summary>
    public void RefreshDisplay()
    {
        // Splits current tasks by completion, and each group is sorted by ascending ID.
        List<int> _complete = new List<int>();
        List<int> _notComplete = new List<int>();

        foreach (KeyValuePair<int, TaskProp.TaskDate> obj in TaskProp.Inst.CurrentTaskDic)
        {
            var data = obj.Value;
            if (data.current >= data.max)
            {//完成了
                _complete.Add(obj.Key);
            }
            else
            {
                _notComplete.Add(obj.Key);
            }
        }

        _complete.Sort();
        _notComplete.Sort();

        // Each RefreshItem call makes its row the last sibling, so the completed rows end up
        // before the unfinished ones, each group in ID order.
        foreach (var item in _complete)
        {
            RefreshItem(item);
        }

        foreach (var item in _notComplete)
        {
            RefreshItem(item);
        }
    }

    //更新顺序的方式，利用sibing order
    void RefreshItem(int _id)
    {
        var _taskItem = transform.Find("taskItem");
        var _item = _taskItem.Find(_id.ToString());
        if (null != _item)
        {
            // Moving the row out and back makes it the last sibling under taskItem. A null result
            // means the task has no row, for example when it is past the third key.
            _item.SetParent(transform);
            _item.SetParent(_taskItem);
        }
    }

    /// <summary>
    /// 判定引导图标是否显示
    /// </summary>
    void Refresh_UITask_effect()
    {
        // The effect shows in chapter 1, and in chapter 2 unless exactly one task remains.
        if (TaskProp.Inst.CurrentChapter == 1 || (TaskProp.Inst.CurrentChapter == 2 && TaskProp.Inst.CurrentTaskDic.Count != 1))
        {
            uitask_effect.SetActive(true);
        }
        else
        {
            uitask_effect.SetActive(false);
        }
    }
}
