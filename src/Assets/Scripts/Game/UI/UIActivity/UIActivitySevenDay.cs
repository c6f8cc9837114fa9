/*
 * Drives a seven-day activity panel. OnLoad builds the seven day tabs, the skill icons with their
 * detail popups and the cumulative award buttons once; OnShow picks a starting day and calls
 * RefreshShow. currentDay is the shared state: it selects the dayDic list (keyed from 1) that the
 * task rows come from. Notifications attached in OnAttach and detached in OnHide lead either to a
 * full refresh or to partial refreshes that only re-evaluate existing rows. RefreshDisplay then
 * reorders the rows: claimable tasks first, then unfinished ones, then claimed ones.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIActivitySevenDay : UIBase
{
    /// <summary>
    /// Zero-based selected day; every task lookup uses currentDay + 1.
    /// </summary>
    private int currentDay;

    public override UILayer Layer { get { return UILayer.Back; } }

    private Text coundownTxt;
    private Transform dayParent;
    private Transform awardAmount;
    private MultiText awardAmountTxt;
    private Transform getTxtParent;

    private Transform taskContent;

    /// <summary>
    /// Next TimeManager.TimeTime at which OnFixedUpdate redraws the countdown, so that work runs at
    /// most once per second.
    /// </summary>
    float updateTime = 0;
    protected override void OnLoad()
    {
        this.GetComponent<Button>("Main/closeBtn").onClick.AddListener(() =>
        {
            UIManager.Hide<UIActivitySevenDay>();
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
        });

        dayParent = transform.Find("Main/DayScrollView/Viewport/Content/dayShow");
        // All three skill IDs come from card record 25 and fill the icons named 0, 1 and 2 under
        // Back/Icon.
        TCard t=TCardReader.Lookup(25);
        for (int i = 0; i < 3; i++)
        {
            int skillID = 0;
            Vector3 pos = Vector3.zero;

            Transform tsk = transform.Find("Back/Icon/" + i);
            if (tsk != null)
            {
                switch (i)
                {
                    case 0:
                        skillID = t.Skill1;
                        pos = tsk.position + new Vector3(0, 0.6f, 0);
                        break;
                    case 1:
                        skillID = t.Skill2;
                        pos = tsk.position + new Vector3(0, 0.6f, 0);
                        break;
                    case 2:
                        skillID = t.Skill3;
                        // The third popup anchor is also moved 0.5 left, unlike the first two.
                        pos = tsk.position + new Vector3(-0.5f, 0.6f, 0);
                        break;
                }
                tsk.GetComponent<Image>().sprite = CardManage.Inst.GetSkillIconSprite(skillID);
                TCardSkill _tSkill = TCardSkillReader.Lookup(skillID);
                string name = UIMainProp.Inst.GetLanguage(_tSkill.Name);
                // The name and details are computed once at load and captured by the lambdas
                // below, so they do not change afterwards.
                string details = string.Format(UIMainProp.Inst.GetLanguage(_tSkill.Introduce), CardManage.Inst.CardSkillNumericalProcessing(_tSkill.ID, _tSkill.SkillNum,0));
                // The first callback sends the detail event with text and position; the second
                // sends the event built with false.
                tsk.gameObject.AddComponent<ButtonDUCheck>().SetDUAction(() =>
                {
                    GlobalNotifier.Notify(EventProp.PropDetailsEvent.Name, new EventProp.PropDetailsEvent(name, details, pos));
                }, () => {
                    GlobalNotifier.Notify(EventProp.PropDetailsEvent.Name, new EventProp.PropDetailsEvent(false));
                });
            }
        }

        // Child 0 is the template, and six clones make seven tabs. This assumes dayParent holds
        // exactly one child at load, because the seven-day loops index children 0 to 6.
        Transform dayBtn= dayParent.GetChild(0);
        for (int i = 0; i < 6; i++)
        {
            GameObject go= GameObject.Instantiate(dayBtn.gameObject);
            go.transform.SetParent(dayParent);

            go.transform.localScale = Vector3.one;
        }
        for (int i=0;i< dayParent.childCount;i++)
        {
            // j is copied so each click closure keeps its own index instead of sharing the loop
            // variable.
            int j = i;
            Transform dayBtn2 = dayParent.GetChild(j);
            dayBtn2.name = j.ToString(); 
            dayBtn2.Find("Text").GetComponent<Text>().text = UIMainProp.Inst.GetLanguage(6305).Replace("{0}", (j + 1).ToString());
            dayBtn2.GetComponent<Button>().onClick.AddListener(() =>
            {
                // Clicking the tab that is already selected does nothing.
                if (currentDay != j) {
                    currentDay = j;
                    RefreshShow();
                }
            });
        }
        coundownTxt = this.GetComponent<Text>("Main/countdown/txt");
        awardAmount = transform.Find("Main/awardAmount/ScrollView/Viewport/Content/Mask");
        getTxtParent = transform.Find("Main/awardAmount/ScrollView/Viewport/Content/Mask/getTxt");
        // Award keys bind in GetAllKey order: key i goes to getBtn child i, which is renamed to
        // its record ID so RefreshAward can look the record up again. Its threshold goes to
        // getTxtParent child i+1, so child 0 is skipped.
        List<int> soundkeylist=TaskSevenDayAwardReader.GetAllKey();
        for (int i = 0; i < soundkeylist.Count; i++)
        {
            TaskSevenDayAward TCT=TaskSevenDayAwardReader.Lookup(soundkeylist[i]);
            Transform allbtn = awardAmount.Find("getBtn").GetChild(i);
            allbtn.name = TCT.ID.ToString();
            ChangeAwardShow(allbtn, TCT.Type, TCT.Num);
            int j = i;
            getTxtParent.GetChild(j+1).Find("jinduTxt").GetComponent<MultiText>().text = TCT.Complete.ToString();
            allbtn.GetComponent<Button>().onClick.AddListener(()=>
            {
                Debug.Log("领取奖励" + j);
                // The claim passes the 1-based position j+1 with false. Per-task claims pass the
                // task ID with true.
                ActivitySevenDayProp.Inst.TaskComplete(j + 1, false);
                SoundManager.Inst.playNGClip(SoundEffect.GetReward);
            });
        }
        awardAmountTxt = this.GetComponent<MultiText>("Main/awardAmount/progressT/MultiText");

        taskContent = transform.Find("Main/taskBag/Viewport/Content");
    }

    protected override void OnFixedUpdate()
    {
        if (TimeManager.TimeTime > updateTime)
        {
            bool _end;
            // When _end comes back true, RefreshShow runs, and it hides the panel if GetIsEnd
            // reports the activity over.
            coundownTxt.text = ActivitySevenDayProp.Inst.GetDountDownTimeStr(out _end);
            if (_end)
            {
                RefreshShow();
            }
            updateTime = TimeManager.TimeTime + 1.0f;
        }
    }
    string openui = "";

    protected override void OnShow(params object[] paramObjects)
    {
        UIMainProp.Inst.OnClickButton(true);
        CameraManager.Inst.ControlGameCamera(false);
        currentDay = 0;
        // Day i counts as unlocked when activateTimeedStart > i * dayS. The loop keeps the first
        // unlocked day whose red flag is set, or else the last unlocked day. Example: with a value
        // of 2.5 dayS, days 0–2 are unlocked; if only day 1 is red, currentDay becomes 1, and if
        // none is red, it becomes 2.
        long time = ActivitySevenDayProp.Inst.activateTimeedStart;
        for (int i = 0; i < 7; i++)
        {
            if (time > i * GameProp.Inst.dayS)
            {
                currentDay = i;
                if (ActivitySevenDayProp.Inst.dayRedList[i])
                {
                    break;
                }
            }
        }
        ScrollRect scrollRect = transform.Find("Main/DayScrollView").GetComponent<ScrollRect>();
        // Days 0–3 scroll the strip to its left end; days 4–6 scroll it to its right end.
        float hor = currentDay < 4 ? 0 : 1;
        scrollRect.horizontalNormalizedPosition = hor;
        RefreshShow();

        // A jump button sets openui, and OnHide checks whether that UI is open before calling
        // OnClickButton(false).
        openui = "";
    }
    protected override void OnAttach(params object[] paramObjects)
    {
        GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event(9));
        // OnHide sends the counterpart event with (3, true).
        GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event(3, false));
        GlobalNotifier.Attach(EventProp.RefreshSevenDayTask.Name, OnPropChange);
    }
    void RefreshShow()
    {
        // Once the activity has ended, the panel hides instead of redrawing.
        if (ActivitySevenDayProp.Inst.GetIsEnd())
        {
            UIManager.Hide<UIActivitySevenDay>();
        }
        else
        {
            RefreshShowDay();
            RefreshAward();
            RefreshShowDayItem();
            RefreshDisplay();
        }
    }
    protected override void OnHide()
    {
        GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event(13));
        GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event(3, true));
        CameraManager.Inst.ControlGameCamera(true);
        // If a UI opened through a jump button is still open, OnClickButton(false) is skipped.
        if (!UIManager.CheckOpen(openui))
        {
            UIMainProp.Inst.OnClickButton(false);
        }
        GlobalNotifier.Detach(EventProp.RefreshSevenDayTask.Name, OnPropChange);
    }
    /// <summary>
    /// 刷新天数选择
    /// </summary>
    void RefreshShowDay()
    {
        long time = ActivitySevenDayProp.Inst.activateTimeedStart;
        for (int i = 0; i < 7; i++)
        {
            Transform dayBtn = dayParent.GetChild(i);
            // This uses the same unlock rule as OnShow. Locked tabs get their Button disabled and
            // never show the red dot.
            bool _open = time > i * GameProp.Inst.dayS;
            dayBtn.GetComponent<Button>().enabled = _open;
            bool _red = ActivitySevenDayProp.Inst.dayRedList[i];
            dayBtn.Find("red").gameObject.SetActive(_open && _red);
            // The sprite suffix is 1 for the selected tab, 2 for an unlocked tab and 3 for a
            // locked one. Selection is checked first, so a selected locked tab still gets 1.
            dayBtn.GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_other, "btn_7th_qy_0" + (currentDay == i ? 1 : (_open ? 2 : 3)));

            string c1 = "482E20";
            string c0 = "DDDADA";
            // The two colours swap places between unlocked and locked tabs.
            UIProp.Inst.ChangeTextColor(dayBtn.Find("Text").GetComponent<MultiText>(), _open ? c1 : c0, _open ? c0 : c1);
        }
    }
    /// <summary>
    /// 刷新整周期奖励
    /// </summary>
    void RefreshAward()
    {
        Transform getBtn = awardAmount.Find("getBtn");
        int progressNum = ActivitySevenDayProp.Inst.ProgressNum;
        awardAmountTxt.text = progressNum.ToString();
        var v = awardAmount.Find("back/amount").GetComponent<RectTransform>().anchoredPosition;

        // x = progressNum - 1365 + 50 * (progressNum / 100), using integer division, so each full
        // hundred adds a further 50. Example: 250 gives 250 - 1365 + 100 = -1015.
        awardAmount.Find("back/amount").GetComponent<RectTransform>().anchoredPosition
            = new Vector2(progressNum -1270 - 95+ 50 * (progressNum / 100), v.y);
        for (int i = 0; i < getBtn.childCount; i++)
        {
            Transform item = getBtn.GetChild(i);
            // This relies on the child names that OnLoad set to record IDs.
            int _id = int.Parse(item.name);
            TaskSevenDayAward _table = TaskSevenDayAwardReader.Lookup(_id);
            // Claim state is queried by the 1-based position i+1, matching the claim call in
            // OnLoad.
            bool _getAward = ActivitySevenDayProp.Inst.IsHaveTaskAward(i + 1);
            bool _progress = progressNum >= _table.Complete;
            // The button is enabled only when the threshold is reached and the award is still
            // unclaimed. The red dot and Uemonthget also need awardRedList[i].
            bool _isOpen = _progress && !_getAward;
            item.GetComponent<Button>().enabled = _isOpen;
            bool _open = ActivitySevenDayProp.Inst.awardRedList[i] && _isOpen;
            item.Find("red").gameObject.SetActive(_open);
            item.Find("Uemonthget").gameObject.SetActive(_open);

            item.Find("complete").gameObject.SetActive(_getAward);
            // Here getTxtParent is indexed by record ID, while OnLoad wrote thresholds to child
            // i+1. The two line up when the IDs run 1, 2, 3… in key order.
            getTxtParent.GetChild(_id).Find("Image").GetComponent<Image>().sprite =
                GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_other, "bg_7th_y_0" + (_progress ? 1 : 2));

            string c1 = "563636";
            string c0 = "DDDADA";
            UIProp.Inst.ChangeTextColor(getTxtParent.GetChild(_id).Find("jinduTxt").GetComponent<MultiText>(), _progress ? c1 : c0, _progress ? c0 : c1);
        }
    }
    /// <summary>
    /// 刷新条目
    /// </summary>
    void RefreshShowDayItem()
    {
        DebugGame.LogError("打开天数" + currentDay);
        // dayDic is keyed by 1-based day.
        List<int> _taskList = ActivitySevenDayProp.Inst.dayDic[currentDay + 1];
        // The list is reset to the top and its inertia stopped, so a newly chosen day starts from
        // the top.
        taskContent.GetComponent<RectTransform>().localPosition = Vector3.zero;
        taskContent.parent.parent.GetComponent<ScrollRect>().StopMovement();

        // Row 0 is the template. Its button labels are set before any cloning, so clones copy that
        // text.
        Transform temp = taskContent.GetChild(0);
        temp.Find("getBtn/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(560);
        temp.Find("receivedBtn/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(703);
        temp.Find("jumpBtn/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(3702);
        // The loop covers whichever is larger, the task count or the existing rows. Example: 5
        // rows and 3 tasks hide rows 3 and 4 and rename them noTask; 5 rows and 8 tasks clone 3
        // more.
        int needTaskCount = Mathf.Max(_taskList.Count, taskContent.childCount);
        for (int i = 0; i < needTaskCount; i++)
        {
            //显示任务
            bool _nextOpen = i < _taskList.Count;
            Transform item;
            if (taskContent.childCount > i)
            {
                item = taskContent.GetChild(i);
                item.gameObject.SetActive(_nextOpen);
            }
            else
            {
                item = GameObject.Instantiate<GameObject>(temp.gameObject).transform;
                item.SetParent(taskContent);
                item.transform.localScale = Vector3.one;
            }
            if (_nextOpen)
            {
                int _id = _taskList[i];
                TaskSevenDay _table = TaskSevenDayReader.Lookup(_id);
                // Rows are named by task ID so RefreshShowDayItem2 and RefreshItem can Find them.
                item.name = _table.ID.ToString();
                item.Find("amount/describeTxt").GetComponent<MultiText>().text = ActivitySevenDayProp.Inst.GetText(_table);
                Button getBtn = item.Find("getBtn").GetComponent<Button>();
                // Rows are reused across days, so old listeners are cleared; otherwise a click
                // would also claim earlier days' tasks.
                getBtn.onClick.RemoveAllListeners();
                getBtn.onClick.AddListener(() =>
                {
                    ActivitySevenDayProp.Inst.TaskComplete(_table.ID, true);
                    SoundManager.Inst.playNGClip(SoundEffect.GetReward);
                });
                Button jumpBtn = item.Find("jumpBtn").GetComponent<Button>();
                jumpBtn.onClick.RemoveAllListeners();
                jumpBtn.onClick.AddListener(() =>
                {
                    // JumpUI's return value is kept for the check in OnHide.
                    openui=ActivitySevenDayProp.Inst.JumpUI(_table);
                    SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
                });
                ChangeAwardShow(item.Find("award/0"), _table.RweardType, _table.RweardNum);
                // The second reward only updates its count text; its icon is not changed here.
                item.Find("award/1/Text").GetComponent<MultiText>().text = _table.RweardNum2.ToString() ?? "";
                DayItemShow(item, _id);
            }
            else
            {
                item.name = "noTask";
            }
        }
    }
    /// <summary>
    /// 显示状态
    /// </summary>
    void DayItemShow(Transform _tran, int _id)
    {
        ActivitySevenDayProp.TaskDate date = ActivitySevenDayProp.Inst.GetTask(_id);
        // A task is complete when current >= max. Exactly one button shows: claim if complete and
        // unclaimed, jump if incomplete and unclaimed, received if claimed.
        bool _open = date.current >= date.max;
        bool _get = ActivitySevenDayProp.Inst.IsHaveTask(_id);
        _tran.Find("getBtn").gameObject.SetActive(!_get & _open);
        _tran.Find("jumpBtn").gameObject.SetActive(!_get && !_open);
        _tran.Find("receivedBtn").gameObject.SetActive(_get);

        // Claimed rows show no text. A complete row shows max in green over max, so 7/5 displays
        // as 5/5.
        string str = date.current + "/" + date.max;
        if (_get)
        {
            str = "";
        }
        else if (date.current >= date.max)
        {
            str = "<color=#50FF8A>" + date.max + "</color>/" + date.max;
        }
        _tran.Find("amount/amountTxt").GetComponent<MultiText>().text = str;
        foreach (Transform item in _tran.Find("award"))
        {
            item.Find("complete").gameObject.SetActive(_get);
        }
        // Claimed rows use background 06; all others use 05.
        _tran.GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_other, "table_common_box_0" + (_get ? 6 : 5));
    }

    /// <summary>
    /// 数值更新
    /// </summary>
    void OnPropChange(NotifyEvent notifyEvent)
    {
        EventProp.RefreshSevenDayTask data = notifyEvent as EventProp.RefreshSevenDayTask;
        DebugGame.LogError("任务：刷新" + data.state);
        switch (data.state)
        {
            // RefreshOne and RefreshOneAndDraw do the same work here: a partial refresh plus a
            // reorder. RefreshLine skips the reorder.
            case EventProp.RefreshSevenDayTask.EventState_RefreshAll:
                RefreshShow();
                break;
            case EventProp.RefreshSevenDayTask.EventState_RefreshOne:
                DebugGame.LogError("当前任务刷新类型");
                OnPropChange2();
                RefreshDisplay();
                break;
            case EventProp.RefreshSevenDayTask.EventState_RefreshOneAndDraw:
                DebugGame.LogError("当前任务刷新类型   并领取相关奖励");
                OnPropChange2();
                RefreshDisplay();
                break;
            case EventProp.RefreshSevenDayTask.EventState_RefreshLine:
                DebugGame.LogError("仅刷新条目");
                OnPropChange2();
                break;
            default:
                break;
        }
    }
    void OnPropChange2()
    {
        RefreshAward();
        RefreshShowDay();
        // This updates the existing rows in place without creating or hiding any, so it depends on
        // RefreshShowDayItem having built the rows for currentDay.
        RefreshShowDayItem2();
    }

    /// <summary>
    /// 条目刷新
    /// </summary>
    void RefreshShowDayItem2()
    {
        foreach (int _id in ActivitySevenDayProp.Inst.dayDic[currentDay + 1])
        {
            Transform item = taskContent.Find(_id.ToString());
            DayItemShow(item, _id);
        }
    }

    /// <summary>
    /// 设置条目
    /// </summary>
    void ChangeAwardShow(Transform _tran, int _type, int _num)
    {
        // The defaults are the attribute icon sheet and sprite "10". Type 2 uses "24"; type 3 uses
        // card head "22"; type 4 uses the card head named by _num and shows no count. Example:
        // type 4 with num 1005 shows sprite "1005".
        ABProjectEnum _abPro= ABProjectEnum.resource_ui_attributeicon;
        string _spriteName="10";
        switch (_type)
        {
            case 2:
                _spriteName = "24";
                break;
            case 3:
                _spriteName = "22";
                _abPro = ABProjectEnum.resource_ui_card_head;
                break;
            case 4:
                _spriteName = _num.ToString();
                _abPro = ABProjectEnum.resource_ui_card_head;
                break;
        }
        _tran.Find("Icon").GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(_abPro, _spriteName);
        _tran.Find("Text").GetComponent<Text>().text = _type == 4 ? "" : _num.ToString();
    }

    public void RefreshDisplay()
    {
        // Tasks are split into claimable, unfinished and claimed, and each group is sorted by
        // ascending ID. Each row is then moved to the end in that order, so the final list runs
        // claimable, unfinished, claimed, with hidden noTask rows left ahead of them.
        List<int> idList = ActivitySevenDayProp.Inst.dayDic[currentDay + 1];
        List<int> idListRecv = new List<int>();
        List<int> idListNoRecv = new List<int>();
        List<int> idListRecvEnd = new List<int>();
        foreach (int _id in idList)
        {
            ActivitySevenDayProp.TaskDate date = ActivitySevenDayProp.Inst.GetTask(_id);
            bool _open = date.current >= date.max;
            bool _get = ActivitySevenDayProp.Inst.IsHaveTask(_id);
            if (_get)
            {
                idListRecvEnd.Add(_id);
            }
            else if (_open)
            {
                idListRecv.Add(_id);
            }
            else
            {
                idListNoRecv.Add(_id);
            }
        }
        idListRecv.Sort();
        idListNoRecv.Sort();
        idListRecvEnd.Sort();

        foreach (var _id in idListRecv)
        {
            RefreshItem(_id);
        }
        foreach (var _id in idListNoRecv)
        {
            RefreshItem(_id);
        }
        foreach (var _id in idListRecvEnd)
        {
            RefreshItem(_id);
        }
    }
    void RefreshItem(int _id)
    {
        Transform items = taskContent;
        Transform item = items.Find(_id.ToString());
        if (item != null)
        {
            // Moving the row to the panel root and back to taskContent makes it the last sibling
            // of taskContent.
            item.SetParent(this.transform);
            item.SetParent(items);
        }
    }
}
