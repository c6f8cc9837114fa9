/*
 * Runs a popup panel that lists daily or weekly tasks. From it the player can claim finished
 * tasks, jump to the screen that advances an unfinished one, and claim milestone rewards along an
 * activity bar. One flag, IsDailyOrWeekTask, picks which TaskDailyProp dictionaries, completed
 * lists and activity totals the methods read. Switching tabs recycles the row objects: each row is
 * parked under ChildRoot, renamed after a task key, moved back into the scroll content and rebound
 * in its DailyTaskContentInfo entry. RefreshDisplay then groups rows into claimable, unfinished
 * and claimed, reorders them and fills TaskDailyProp.currentDailyTaskDicTemp, which
 * RefreshDailyTask needs before it draws text, bars and buttons. After each tab switch or claim,
 * RefreshActivityBtnEvent rewires the milestone listeners and RefreshActivityBtn redraws their
 * state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;


public class UITaskDaily : UIBase
{
    /// <summary>
    /// Places this panel on the message layer that UIManager uses.
    /// </summary>
    public override UILayer Layer { get { return UILayer.Message; } }

    /// <summary>
    /// Activity progress bar. RefreshDailyTask sets its width from the activity total, capped at
    /// 100.
    /// </summary>
    Image fillImage;
    /// <summary>
    /// False while the daily tab is active and true for the weekly tab. Only DailyTaskRefresh and
    /// WeekTaskRefresh set it. Most methods branch on it to pick daily or weekly dictionaries,
    /// completed lists, activity totals and reward key offsets.
    /// </summary>
    bool IsDailyOrWeekTask;
    /// <summary>
    /// Widget references for one task row, plus ID, the task key the row currently shows. The tab
    /// refresh methods rebind ID and the widgets whenever rows are recycled.
    /// </summary>
    [SerializeField]
    public class DailyTaskContentInfo
    {
        public int ID;
        public Image Icon;
        public MultiText ActivityValueTxt;
        public Image Progress;
        public MultiText ProgressText;
        public MultiText TaskTitle;
        public Button TaskProcess_GetBtn;
        public Button TaskProcess_JumpBtn;
        public Image TaskProcess_BtnReward;
    }
    /// <summary>
    /// Widgets of one activity milestone. VfxImage sits under the numbered milestone object, whose
    /// own Button claims the reward. Iconbtn opens the reward preview, and endimage is shown once
    /// the milestone is claimed.
    /// </summary>
    public class ActivityInfo
    {
        public Transform VfxImage;
        public Button Iconbtn;
        public Transform  endimage;
    }

    public class ChestInfo
    {
        public Image Salary;
        public MultiText Salarytxt;
        public Image Diamond;
        public MultiText Diamondtxt;
    }

    /// <summary>
    /// Row infos in creation order. After a tab refresh, entry j is bound to the j-th entry of the
    /// active task dictionary. The list only grows; extra entries keep their previous IDs.
    /// </summary>
    List<DailyTaskContentInfo> dailyTaskContentInfolist = new List<DailyTaskContentInfo>();
    /// <summary>
    /// One entry per child of ActivityBtnList. Index i is milestone i, and its reward key is i+1
    /// for daily or i+6 for weekly.
    /// </summary>
    List<ActivityInfo> ActivityInfoList = new List<ActivityInfo>();
    

    int activityValue = 100;
    int lastPanelIndex;

    /// <summary>
    /// Runs once when the panel loads. It caches widgets, wires static buttons, builds milestone
    /// and row infos from the existing hierarchy, then does a first daily-mode refresh.
    /// </summary>
    protected override void OnLoad()
    {

        DebugGame.Log("���سɹ�");
        // The background back button closes the panel through UIManager and plays the click sound.
        GetComponent<Button>("backgroundbtn/back").onClick.AddListener(() =>
        {
            UIManager.Hide<UITaskDaily>();
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
        });
        // The tab buttons rebuild the row list for their mode; each refresh sets IsDailyOrWeekTask
        // itself.
        dailyBtn = GetComponent<Button>("Imagebg/button/DailyTaskBtn");
        dailyBtn.onClick.AddListener(() =>
        {
            DailyTaskRefresh();
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
        });
        weekBtn = GetComponent<Button>("Imagebg/button/WeekTaskBtn");
        weekBtn.onClick.AddListener(() =>
        {
            WeekTaskRefresh();
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
        });
        // Red badge text. RefershRedTxt toggles the badge by activating or deactivating this
        // text's parent.
        redDailytxt = GetComponent<MultiText>("Imagebg/button/DailyTaskBtn/red/MultiText");
       
        // Keeps the tab's starting sprite, because WeekTaskRefresh replaces it and
        // DailyTaskRefresh restores it from this field.
        lastDailyBtnSprite = GetComponent<Image>("Imagebg/button/DailyTaskBtn").sprite;
        redWeektxt = GetComponent<MultiText>("Imagebg/button/WeekTaskBtn/red/MultiText");

        lastWeekBtnSprite = GetComponent<Image>("Imagebg/button/WeekTaskBtn").sprite;
        GetComponent<MultiText>("Imagebg/TaskTitle").text = UIMainProp.Inst.GetLanguage(13700);
        // Scroll content that holds the visible rows. RefreshDailyTask sets its height and
        // RefreshItem reorders its children.
        content = GetComponent<RectTransform>("Imagebg/Scroll View/Viewport/Content");
        // Template row that both tab refreshes clone when a dictionary has more tasks than there
        // are rows.
        DailyTaskContent8 = GetComponent<Image>("DailyTaskContent8");
        // Holding parent where rows are parked, inactive, while a tab refresh renames and rebinds
        // them.
        ChildRoot = GetComponent<Transform>("ChildRoot");
        // Content of the milestone reward popup. Its parent is the popup panel itself, which is
        // shown, hidden and moved as a unit.
        rewardRoot = GetComponent<Transform>("Imagebg/HDbg/TOP/RewardPanel/RewardContent");
        // The popup's back button hides the popup by deactivating rewardRoot's parent.
        GetComponent<Button>("Imagebg/HDbg/TOP/RewardPanel/back").onClick.AddListener(() => { rewardRoot.parent.gameObject.SetActive(false); });
        dailyBtn.transform.Find("Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(8905);
        weekBtn.transform.Find("Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(13702);
        DebugGame.Log("ÿ������");
        fillImage = GetComponent<Image>("Imagebg/HDbg/TOP/FillImage").GetComponent<Image>();
        // The bar starts at zero width until RefreshDailyTask computes its real width.
        fillImage.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 50);

        
        VarActivityValuetxt = GetComponent<MultiText>("Imagebg/HDbg/TOP/VarValue/MultiText");
        // The flag is still false here, so this shows the daily total.
        VarActivityValuetxt.text = GetFillImageValue().ToString();
        GetComponent<MultiText>("Imagebg/HDbg/TOP/TimeBg/TimeTitleRoot/remainder").GetComponent<MultiText>().text= UIMainProp.Inst.GetLanguage(13004);

        DailyTime = GetComponent<MultiText>("Imagebg/HDbg/TOP/TimeBg/TimeTitleRoot/Time");
        ActivityBtnListtran = GetComponent<RectTransform>("Imagebg/HDbg/TOP/ActivityBtnList");
        // Milestone children must be named "1", "2" and so on by 1-based index, because every path
        // below is built from i+1. The tab refreshes restore these names.
        int activityDti = ActivityBtnListtran.childCount;
        for (int i = 0; i < activityDti; i++)
        {
            // A fresh copy for each iteration, so each lambda captures its own index instead of
            // the shared for-loop variable.
            int _i = i;
            ActivityInfo activityInfo = new ActivityInfo();
            activityInfo.VfxImage = GetComponent<Transform>("Imagebg/HDbg/TOP/ActivityBtnList/" + (_i + 1).ToString() + "/Image");
            activityInfo.endimage = GetComponent<Transform>("Imagebg/HDbg/TOP/ActivityBtnList/" + (_i + 1).ToString() + "/2");
            // The "1" icon of each milestone opens the reward preview anchored to that milestone.
            GetComponent<Button>("Imagebg/HDbg/TOP/ActivityBtnList/" + (_i + 1).ToString() + "/1").
          onClick.AddListener(() => { RefreshActivityRewardIcon(_i);
                SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            });

            activityInfo.Iconbtn = GetComponent<Button>("Imagebg/HDbg/TOP/ActivityBtnList/" + (_i + 1).ToString() + "/1");
            ActivityInfoList.Add(activityInfo);
        }

        // Expects the scene to already hold rows DailyTaskContent1 to DailyTaskContentN, one per
        // current daily task, and gives them IDs 1 to N.
        for (int i = 0; i < TaskDailyProp.Inst.CurrentDailyTaskDic.Count; i++)
        {
            DailyTaskContentInfo dailyTaskContentInfo = new DailyTaskContentInfo();
            dailyTaskContentInfo.ID = i + 1;
            dailyTaskContentInfo.ActivityValueTxt = GetComponent<MultiText>("Imagebg/Scroll View/Viewport/Content/DailyTaskContent" + (i + 1).ToString() + "/HeadImage/Icon/MultiText");
            dailyTaskContentInfo.Icon = GetComponent<Image>("Imagebg/Scroll View/Viewport/Content/DailyTaskContent" + (i + 1).ToString() + "/HeadImage/Icon");
            dailyTaskContentInfo.Progress = GetComponent<Image>("Imagebg/Scroll View/Viewport/Content/DailyTaskContent" + (i + 1).ToString() + "/Progress");
            // Progress width starts at -1 until RefreshDailyTask sizes the bar.
            dailyTaskContentInfo.Progress.GetComponent<RectTransform>().sizeDelta = new Vector2(-1, 19);
            dailyTaskContentInfo.ProgressText = GetComponent<MultiText>("Imagebg/Scroll View/Viewport/Content/DailyTaskContent" + (i + 1).ToString() + "/ProgressTxt");
            dailyTaskContentInfo.TaskTitle = GetComponent<MultiText>("Imagebg/Scroll View/Viewport/Content/DailyTaskContent" + (i + 1).ToString() + "/TaskTitle");
            dailyTaskContentInfo.TaskProcess_GetBtn = GetComponent<Button>("Imagebg/Scroll View/Viewport/Content/DailyTaskContent" + (i + 1).ToString() + "/Get");
            GetComponent<MultiText>("Imagebg/Scroll View/Viewport/Content/DailyTaskContent" + (i + 1).ToString() + "/Get/Text").text = UIMainProp.Inst.GetLanguage(560);
            dailyTaskContentInfo.TaskProcess_JumpBtn = GetComponent<Button>("Imagebg/Scroll View/Viewport/Content/DailyTaskContent" + (i + 1).ToString() + "/Jump");
            GetComponent<MultiText>("Imagebg/Scroll View/Viewport/Content/DailyTaskContent" + (i + 1).ToString() + "/Jump/Text").text = UIMainProp.Inst.GetLanguage(3702);
            dailyTaskContentInfo.TaskProcess_BtnReward = GetComponent<Image>("Imagebg/Scroll View/Viewport/Content/DailyTaskContent" + (i + 1).ToString() + "/Reward");
            dailyTaskContentInfolist.Add(dailyTaskContentInfo);
        }
        DebugGame.Log("dailyTaskContentInfolist" + dailyTaskContentInfolist.Count);

        // Points at the same list object, not a copy. RefreshDisplay later replaces this field
        // with a new, sorted list.
        dailyTaskContentInfolistTemp = dailyTaskContentInfolist;

        DebugGame.Log("����");
        // RefreshDisplay must run first because it fills currentDailyTaskDicTemp, which
        // RefreshDailyTask indexes by row ID. Rows still have IDs 1 to N here, so only task keys
        // in that range are matched to rows.
        RefreshDisplay();
        RefreshActivityBtnEvent();
        RefreshActivityBtn();
    }
    MultiText VarActivityValuetxt;
    /// <summary>
    /// Activity total for the current tab, used for the numeric label.
    /// </summary>
    private int GetFillImageValue()
    {
        if (!IsDailyOrWeekTask)
        {
            return TaskDailyProp.Inst.dailyActivityValue;
        }
        return TaskDailyProp.Inst.weekActivityValue;
    }

    Transform rewardRoot;
    Transform ActivityBtnListtran;
    MultiText DailyTime;
    /// <summary>
    /// Shows the reward preview for milestone _clickIndex, which is 0-based. It moves the popup
    /// under that milestone and fills its value texts for the current tab.
    /// </summary>
    void RefreshActivityRewardIcon(int _clickIndex)
    {
        rewardRoot.parent.gameObject.SetActive(true);
        // Reparenting makes the local offset below relative to the tapped milestone, so the popup
        // appears 190 units above it.
        rewardRoot.parent.SetParent(ActivityBtnListtran.GetChild(_clickIndex));
        rewardRoot.parent.localPosition = new Vector3(0, 190, 0);

        if (!IsDailyOrWeekTask)
        {
            // Daily milestones at indexes 1 and 4 show two reward values. The others show only
            // Reward1, and the first child of the popup content is hidden.
            if (_clickIndex == 1 || _clickIndex == 4)
            {
                rewardRoot.GetChild(0).gameObject.SetActive(true);
                // Uses reward key index+1, so index 1 reads key 2. Element 1 of the reward list is
                // shown with a "min" suffix in Reward1, and element 0 goes in Reward2.
                rewardRoot.Find("Reward1/value").GetComponent<MultiText>().text = TaskDailyProp.Inst.GetActivityRweardCount(_clickIndex + 1, 0)[1].ToString() + "min";
                rewardRoot.Find("Reward2/value").GetComponent<MultiText>().text = TaskDailyProp.Inst.GetActivityRweardCount(_clickIndex + 1, 0)[0].ToString();
            }
            else
            {
                rewardRoot.GetChild(0).gameObject.SetActive(false);
                // Single-value daily milestones read RweardValue straight from
                // DailyTaskActivityDic with the same key, index+1.
                rewardRoot.Find("Reward1/value").GetComponent<MultiText>().text = TaskDailyProp.Inst.DailyTaskActivityDic[_clickIndex + 1].RweardValue + "min";
            }
        }
        else
        {
            rewardRoot.GetChild(0).gameObject.SetActive(true);
            // Weekly reward keys are offset by 6, so index 0 reads key 6 and index 4 reads key 10.
            // Every weekly milestone shows both values.
            rewardRoot.Find("Reward1/value").GetComponent<MultiText>().text = TaskDailyProp.Inst.GetActivityRweardCount(_clickIndex + 6, 1)[1].ToString() + "min";
            rewardRoot.Find("Reward2/value").GetComponent<MultiText>().text = TaskDailyProp.Inst.GetActivityRweardCount(_clickIndex + 6, 1)[0].ToString();
        }
    }
    /// <summary>
    /// Each time the panel opens, it picks the tab from UIShowPriority, where true means weekly,
    /// then redraws the rows.
    /// </summary>
    protected override void OnShow(object[] paramObjects)
    {
        base.OnShow(paramObjects);
        // Passes true to UIMainProp.OnClickButton; OnHide passes false unless the screen opened by
        // a Jump button is still open.
        UIMainProp.Inst.OnClickButton(true);
        if(TaskDailyProp.Inst.UIShowPriority)
        {
            WeekTaskRefresh();
        }
        else
        {
            DailyTaskRefresh();
        }
      
         // The tab refresh above already ended in RefreshDailyTask through RefreshDisplay. This
         // call redraws the rows once more with the same data.
         RefreshDailyTask();
        // Clears any screen name left from an earlier Jump so OnHide only checks jumps made during
        // this showing.
        openui = "";
    }
    /// <summary>
    /// Name returned by TaskDailyProp.JumpUI for the last Jump press. OnHide uses it to decide
    /// whether to call OnClickButton(false).
    /// </summary>
    string openui = "";
    /// <summary>
    /// Shows each tab's badge only when its red count is nonzero and its "is show" flag is false.
    /// For example, redDailyNum 2 with dailyRedIsShow false shows the daily badge.
    /// </summary>
    void RefershRedTxt()
    {
        if (TaskDailyProp.Inst.redDailyNum != 0&&!TaskDailyProp.Inst.dailyRedIsShow)
        {
            redDailytxt.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            redDailytxt.transform.parent.gameObject.SetActive(false);
        }
        if(TaskDailyProp.Inst.redWeekNum != 0 && !TaskDailyProp.Inst.weekRedIsShow)
        {
            redWeektxt.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            redWeektxt.transform.parent.gameObject.SetActive(false);
        }
    }
    Sprite lastDailyBtnSprite;
    Sprite lastWeekBtnSprite;

    MultiText redDailytxt;
    MultiText redWeektxt;
    /// <summary>
    /// Draws every row in the sorted order of dailyTaskContentInfolistTemp: text, progress, which
    /// of Get/Jump/Reward is visible, fresh button listeners, then the activity bar. Needs
    /// RefreshDisplay to have filled currentDailyTaskDicTemp for every row ID.
    /// </summary>
    void RefreshDailyTask()
    {
        RefershRedTxt();

        DebugGame.Log("������");
        // Each row takes 208 units, so 7 rows make the content 1456 units tall.
        content.sizeDelta = new Vector2(0, (float)208 * dailyTaskContentInfolistTemp.Count);
        for (int j = 0; j < dailyTaskContentInfolistTemp.Count; j++)
        {
            // Copied per iteration so the Get listener captures this row's position in the list.
            int _currentIndex =j;
            // currentDailyTaskDicTemp is keyed by row ID, so every row in the list must have an
            // entry or this lookup fails.
            var _task = TaskDailyProp.Inst.currentDailyTaskDicTemp[dailyTaskContentInfolistTemp[j].ID];
            var _getBtn = dailyTaskContentInfolistTemp[j].TaskProcess_GetBtn;
            var _RewardBtn = dailyTaskContentInfolistTemp[j].TaskProcess_BtnReward;
            var _jumpBtn = dailyTaskContentInfolistTemp[j].TaskProcess_JumpBtn;
            if (!IsDailyOrWeekTask)
            {
                if (TaskDailyProp.Inst.completedDailyTaskList.Contains(dailyTaskContentInfolistTemp[j].ID))
                {
                    // A claimed task has its local progress set to the total, so the bar, text and
                    // completion test below all read as complete.
                    _task.ProcessValue = _task.TotalValue;
                    _getBtn.gameObject.SetActive(false);
                    _jumpBtn.gameObject.SetActive(false);
                    _RewardBtn.gameObject.SetActive(true);
                }
            }

            else
            {
                if(TaskDailyProp.Inst.completedWeekTaskList.Contains(dailyTaskContentInfolistTemp[j].ID))
                {
                    _task.ProcessValue = _task.TotalValue;
                    _getBtn.gameObject.SetActive(false);
                    _jumpBtn.gameObject.SetActive(false);
                    _RewardBtn.gameObject.SetActive(true);
                }
            }
            dailyTaskContentInfolistTemp[j].ActivityValueTxt.text = _task.ActivityValue.ToString();
            // Refreshes the total activity label on each pass; the value is the same for every
            // row.
            VarActivityValuetxt.text = GetFillImageValue().ToString();

            // Zero progress leaves the bar as the tab refresh left it: hidden at width -1.
            if (_task.ProcessValue != 0)
            {
               dailyTaskContentInfolistTemp[j].Progress.gameObject.SetActive(true);
               // The bar spans 412 units at full progress, so 3 of 5 gives 412*3/5 = 247.2 wide.
               dailyTaskContentInfolistTemp[j].Progress.GetComponent<RectTransform>().sizeDelta = new Vector2(((float)(412 * _task.ProcessValue)) / _task.TotalValue, 42);
            }

            string DailyTxt = _task.TaskTitle;

            // Task titles may contain a "{0}" placeholder, which is filled with the target value.
            DailyTxt = DailyTxt.Replace("{0}", _task.TotalValue.ToString());
            dailyTaskContentInfolistTemp[j].TaskTitle.text = DailyTxt;
            DebugGame.Log("I++++++++++++++++++++" + j);
            DebugGame.Log(dailyTaskContentInfolistTemp[j].ID);
            DebugGame.Log("dailyTaskContentInfolistTemp[i].TaskTitle.text" + dailyTaskContentInfolistTemp[j].TaskTitle.text);
            DebugGame.Log("dailyTaskContentInfolistTemp[i].TaskTitle.text" + dailyTaskContentInfolistTemp[j].TaskTitle.transform.parent.name);
            dailyTaskContentInfolistTemp[j].ProgressText.text = _task.ProcessValue.ToString() + "/" + _task.TotalValue.ToString();

            // True when progress has reached or passed the target.
            bool _isComplete = _task.ProcessValue >= _task.TotalValue;

            // Unclaimed rows show Get when complete and Jump when not. Claimed rows were forced to
            // full progress above, so _isComplete is true and both buttons hide while the Reward
            // mark shows.
            if (!IsDailyOrWeekTask)
            {
                if (!TaskDailyProp.Inst.completedDailyTaskList.Contains(dailyTaskContentInfolistTemp[j].ID))
                {
                    _getBtn.gameObject.SetActive(_isComplete);
                    _jumpBtn.gameObject.SetActive(!_isComplete);
                    _RewardBtn.gameObject.SetActive(false);
                }
                else
                {
                    _getBtn.gameObject.SetActive(!_isComplete);
                    _jumpBtn.gameObject.SetActive(!_isComplete);
                    _RewardBtn.gameObject.SetActive(true);
                }
            }
            else
            {
                if (!TaskDailyProp.Inst.completedWeekTaskList.Contains(dailyTaskContentInfolistTemp[j].ID))
                {
                    _getBtn.gameObject.SetActive(_isComplete);
                    _jumpBtn.gameObject.SetActive(!_isComplete);
                    _RewardBtn.gameObject.SetActive(false);
                }
                else
                {
                    _getBtn.gameObject.SetActive(!_isComplete);
                    _jumpBtn.gameObject.SetActive(!_isComplete);
                    _RewardBtn.gameObject.SetActive(true);
                }
            }
            // Listeners are cleared before being re-added, because this method runs on every
            // refresh and each run would otherwise stack another claim handler.
            _getBtn.interactable = true;
            _getBtn.onClick.RemoveAllListeners();
            _getBtn.onClick.AddListener(() =>
            {
                SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
                // Passes this row's ID and two fixed 15-entry lists to SDKManager.BuryThePoint.
                var value0 = new List<int>() {1,2,3,4,5,6,7,8,9,10,11,12,13,14,15};
                var value1 = new List<int>() { 1164,1167,1170,1173,1176,1179,1182,1195,1198,1121 ,1204,1207, 1210, 1213, 1216 };

                SDKManager.inst.BuryThePoint(dailyTaskContentInfolistTemp[_currentIndex].ID, value0, value1);
                DebugGame.Log("������ɰ�ť" + _currentIndex);
                if (!IsDailyOrWeekTask)
                {
                    // Adds this task's activity value to the running daily total before the
                    // milestone refresh below reads it.
                    TaskDailyProp.Inst.dailyActivityValue += TaskDailyProp.Inst.GetDailyActivityValue(dailyTaskContentInfolistTemp[_currentIndex].ID);
                    var value2 = new List<int>() { 1,2,3,4,5};
                    var value3 = new List<int>() { 1183, 1185,1187,1189, 1191 };
                    // The argument is the total divided by 10 and then by 2, in integer steps, so
                    // a total of 60 gives 3.
                    SDKManager.inst.BuryThePoint((TaskDailyProp.Inst.dailyActivityValue/10) / 2, value2, value3);

                }
                else
                {
                    TaskDailyProp.Inst.weekActivityValue += TaskDailyProp.Inst.GetWeekActivityValue(dailyTaskContentInfolistTemp[_currentIndex].ID);
                    var value4 = new List<int>() { 6,7,8,9,10 };
                    var value5 = new List<int>() { 1217, 1219, 1221, 1223, 1225 };
                    // Same step with an offset of 5 for weekly: a total of 60 gives 6/2+5 = 8.
                    SDKManager.inst.BuryThePoint((TaskDailyProp.Inst.weekActivityValue/10) / 2+5, value4, value5);

                }
                DebugGame.Log("����" + _task.TaskTitle);
                // Milestones are rewired and redrawn with the new total before CompleteDailyTask
                // or CompleteWeekTask records the task as claimed.
                RefreshActivityBtnEvent();
                RefreshActivityBtn();
                if (!IsDailyOrWeekTask)
                {
                    // Records the claim in TaskDailyProp, which is where RefreshDisplay and
                    // RefreshDailyTask read claimed IDs from.
                    TaskDailyProp.Inst.CompleteDailyTask(dailyTaskContentInfolistTemp[_currentIndex].ID);
                }
                else
                {
                    TaskDailyProp.Inst.CompleteWeekTask(dailyTaskContentInfolistTemp[_currentIndex].ID);
                }
                SoundManager.Inst.PlayButton(SoundEffect.GetReward);
                _RewardBtn.gameObject.SetActive(true);

                if (!IsDailyOrWeekTask)
                {
                    // Sends a resource-refresh event for the tab's diamond type, then one for the
                    // activity value.
                    GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent((int)PlayerResTypeProp.ActivityDiaomond));
                }
                else
                {
                    GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent((int)PlayerResTypeProp.WeekDiaomond));
                }
                GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent((int)PlayerResTypeProp.ActivityValue));
                // Reuses the event path with state 2, which calls RefreshDisplay to re-sort the
                // rows and redraw the panel.
                OnPropChange(new EventProp.UITaskDailyUpdate(2));
                // Hides this row's Get button after the redraw the previous line triggered.
                _getBtn.gameObject.SetActive(false);
            });
            // Cleared for the same reason as the Get button, so one press triggers one jump.
            _jumpBtn.GetComponent<Button>().onClick.RemoveAllListeners();

            _jumpBtn.GetComponent<Button>().onClick.AddListener(() =>
            {
               var value0 = new List<int>() { 1,2,3,4,5,6,7,8,9,10,11,12,13,14,15};
                var value1 = new List<int>() { 1162, 1165, 1168, 1171, 1174, 1177, 1180, 1193, 1196, 1199, 1202, 1205,1208, 1211, 1214 };
                   

                SDKManager.inst.BuryThePoint(dailyTaskContentInfolistTemp[_currentIndex].ID, value0 , value1) ;

                // Keeps the name of the screen JumpUI opened for this task, so OnHide can leave
                // the main UI state alone while that screen is still open.
                openui = TaskDailyProp.Inst.JumpUI(_task);

                SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            });
        }

        // Activity total for the tab, capped at 100, that sizes the bar.
        float a = 0;

        if (!IsDailyOrWeekTask)
        {
            if (TaskDailyProp.Inst.dailyActivityValue > 100f)
            {
                a = 100;
            }
            else
            {
                a = TaskDailyProp.Inst.dailyActivityValue;
            }
        }
        else
        {
            if (TaskDailyProp.Inst.weekActivityValue > 100f)
            {
                a = 100;
            }
            else
            {
                a = TaskDailyProp.Inst.weekActivityValue;
            }
        }


        // The bar is split into two scales. The first 20 points fill 173 units, so 10 points give
        // 86.5.
        if (a <= 20)
        {
            fillImage.GetComponent<RectTransform>().sizeDelta = new Vector2((173) * (a / 20), 19);
        }
        else
        {
            // Points above 20 fill another 600 units over the remaining 80 points. For example, 60
            // gives 600*40/80+173 = 473, and 100 gives the full 773.
            fillImage.GetComponent<RectTransform>().sizeDelta = new Vector2((600f) * (a - 20) / 80f + 173f, 19);
        }
    }
    RectTransform content;
    Image DailyTaskContent8;
    Transform ChildRoot;

    Button dailyBtn;
    Button weekBtn;
    /// <summary>
    /// Switches to the weekly tab. It restyles the tab buttons, adds rows if the weekly dictionary
    /// is larger, recycles every row to match a weekly task key, then re-sorts and redraws.
    /// </summary>
    private void WeekTaskRefresh()
    {
        SDKManager.inst.BuryThePoint(1161);
        GetComponent<MultiText>("Imagebg/TaskTitle").text = UIMainProp.Inst.GetLanguage(13701);

        content.anchoredPosition = new Vector2(0, 0);
        rewardRoot.parent.gameObject.SetActive(false);

        weekBtn.transform.Find("Text").GetComponent<MultiText>().color = new Color(1, 1, 1, 1);
        dailyBtn.transform.Find("Text").GetComponent<MultiText>().color = new Color(0.262f, 0.262f, 0.262f, 1f);

        // Both tabs take the sprite of their "icon" child. DailyTaskRefresh later restores the
        // sprites saved in OnLoad.
        weekBtn.GetComponent<Image>().sprite = weekBtn.transform.Find("icon").GetComponent<Image>().sprite;
        dailyBtn.GetComponent<Image>().sprite = dailyBtn.transform.Find("icon").GetComponent<Image>().sprite;

        dailyBtn.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);

        // The empty dictionary is discarded at once; _taskDic ends up referring to
        // CurrentWeekTaskDic itself.
        Dictionary<int, TaskDailyProp.DilyTaskData> _taskDic = new Dictionary<int, TaskDailyProp.DilyTaskData>();
        IsDailyOrWeekTask = true;
        _taskDic = TaskDailyProp.Inst.CurrentWeekTaskDic;
        foreach(var a in _taskDic)
        {
            DebugGame.Log("ÿ������_taskDic" + a.Key);
        }
        DebugGame.Log(_taskDic.Count);
        // n is the number of rows missing, counted once before the loop. With 9 weekly tasks and 7
        // rows, two templates are cloned.
        for (int x = 0, n = _taskDic.Count - dailyTaskContentInfolist.Count; x < n; x++)
        {
            if (_taskDic.Count> dailyTaskContentInfolist.Count)
            {
                DailyTaskContentInfo dailyTaskContentInfo = new DailyTaskContentInfo();
                // New rows are named one past the current count, so with 7 rows the next clone is
                // DailyTaskContent8.
                dailyTaskContentInfo.ID = dailyTaskContentInfolist.Count + 1;
                int i = dailyTaskContentInfo.ID;
                Image _DailyItem = GameObject.Instantiate(DailyTaskContent8);
                _DailyItem.name = "DailyTaskContent" + i.ToString();
                // Parented under content first, because the part lookups below build their paths
                // from the content path.
                _DailyItem.transform.SetParent(content);
                _DailyItem.transform.localScale = Vector3.one;
                dailyTaskContentInfo.ActivityValueTxt = GetComponent<MultiText>("Imagebg/Scroll View/Viewport/Content/DailyTaskContent" + i.ToString() + "/HeadImage/Icon/MultiText");
                dailyTaskContentInfo.Icon = GetComponent<Image>("Imagebg/Scroll View/Viewport/Content/DailyTaskContent" + i.ToString() + "/HeadImage/Icon");
                dailyTaskContentInfo.Progress = GetComponent<Image>("Imagebg/Scroll View/Viewport/Content/DailyTaskContent" + i.ToString() + "/Progress");
                dailyTaskContentInfo.Progress.GetComponent<RectTransform>().sizeDelta = new Vector2(-1, 50);
                dailyTaskContentInfo.Progress.gameObject.SetActive(false);
                dailyTaskContentInfo.ProgressText = GetComponent<MultiText>("Imagebg/Scroll View/Viewport/Content/DailyTaskContent" + i.ToString() + "/ProgressTxt");
                dailyTaskContentInfo.TaskTitle = GetComponent<MultiText>("Imagebg/Scroll View/Viewport/Content/DailyTaskContent" + i.ToString() + "/TaskTitle");
                dailyTaskContentInfo.TaskProcess_GetBtn = GetComponent<Button>("Imagebg/Scroll View/Viewport/Content/DailyTaskContent" + i.ToString() + "/Get");
                _DailyItem.transform.Find("Get/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(560);
                dailyTaskContentInfo.TaskProcess_JumpBtn = GetComponent<Button>("Imagebg/Scroll View/Viewport/Content/DailyTaskContent" + (x + 1).ToString() + "/Jump");
                _DailyItem.transform.Find("Jump/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(3702);
                dailyTaskContentInfo.TaskProcess_BtnReward = GetComponent<Image>("Imagebg/Scroll View/Viewport/Content/DailyTaskContent" + i.ToString() + "/Reward");
             
                dailyTaskContentInfolist.Add(dailyTaskContentInfo);
            }
        }
        // Restores the "1".."n" names on the milestone objects to match the paths used in OnLoad.
        int activityDti = ActivityBtnListtran.childCount;
        for (int i = 0; i < activityDti; i++)
        {
            int _i = i;
            ActivityInfoList[_i].VfxImage.transform.parent.name = (_i + 1).ToString();
        }
        #region ��ʼ����ʾ
        int x1 = 0;
        DebugGame.Log("dailyTaskContentInfolist.Count" + dailyTaskContentInfolist.Count);
        for (int x = 0; x < dailyTaskContentInfolist.Count; x++)
        {
            DebugGame.Log("dailyTaskContentInfolist.Count" + dailyTaskContentInfolist[x].ID);
        }
        // Moves content's first child to ChildRoot once per row info and hides it. This empties
        // content as long as it holds no more children than there are infos.
        for (int x = 0; x < dailyTaskContentInfolist.Count; x++)
        {

            if (content.childCount != 0)
            {
                Transform _trBg = content.GetChild(0);
                x1++;
                _trBg.gameObject.SetActive(false);
                _trBg.SetParent(ChildRoot);
            }

        }
        DebugGame.Log("childCountindex�����˶��ٴ�" + x1);

       
        if(!IsDailyOrWeekTask)
        {
            DebugGame.Log("  _taskDic��ÿ�յ�");
        }
        else
        {
            DebugGame.Log("  _taskDic��ÿ�ܵ�");
            DebugGame.Log(_taskDic.Count);
        }
        #endregion
        // Takes parked rows one at a time in dictionary order. Each row is renamed after the task
        // key, bound to info j and moved back into content. With more row infos than tasks, the
        // extra rows stay parked and their infos keep old IDs, which RefreshDisplay ignores
        // because it looks rows up by key.
        int j = 0;
        foreach (var tasks in _taskDic)
        {
            if (ChildRoot.childCount != 0)
            {

                DebugGame.Log("  _taskDic" + tasks.Value.TaskTitle);
                var _trBg = ChildRoot.GetChild(0);
                // The new name must be set before the Find calls below, since they locate the
                // parts by "DailyTaskContent" plus the key.
                _trBg.name = "DailyTaskContent" + tasks.Key;
                DebugGame.Log("  _taskDic__key" + tasks.Key);
                dailyTaskContentInfolist[j].ID = tasks.Key;
                dailyTaskContentInfolist[j].ActivityValueTxt = ChildRoot.Find("DailyTaskContent" + tasks.Key + "/HeadImage/Icon/MultiText").GetComponent<MultiText>();
                dailyTaskContentInfolist[j].Icon = ChildRoot.Find("DailyTaskContent" + tasks.Key + "/HeadImage/Icon").GetComponent<Image>();
                dailyTaskContentInfolist[j].Progress = ChildRoot.Find("DailyTaskContent" + tasks.Key + "/Progress").GetComponent<Image>();
                dailyTaskContentInfolist[j].Progress.GetComponent<RectTransform>().sizeDelta = new Vector2(-1, 50);
                dailyTaskContentInfolist[j].Progress.gameObject.SetActive(false);
                dailyTaskContentInfolist[j].ProgressText = ChildRoot.Find("DailyTaskContent" + tasks.Key + "/ProgressTxt").GetComponent<MultiText>();
                dailyTaskContentInfolist[j].TaskTitle = ChildRoot.Find("DailyTaskContent" + tasks.Key + "/TaskTitle").GetComponent<MultiText>();
                dailyTaskContentInfolist[j].TaskProcess_GetBtn = ChildRoot.Find("DailyTaskContent" + tasks.Key + "/Get").GetComponent<Button>();
                dailyTaskContentInfolist[j].TaskProcess_JumpBtn = ChildRoot.Find("DailyTaskContent" + tasks.Key + "/Jump").GetComponent<Button>();
                // j moves to the next row info only after the last part of this row is bound.
                dailyTaskContentInfolist[j++].TaskProcess_BtnReward = ChildRoot.Find("DailyTaskContent" + tasks.Key + "/Reward").GetComponent<Image>();

                _trBg.gameObject.SetActive(true);
                _trBg.SetParent(content);
            }
        }
        for (int i  = 0; i <dailyTaskContentInfolist.Count; i++)
        {
            DebugGame.Log("�\u07B8ĺ��" + dailyTaskContentInfolist[i].ID);
        }
        DebugGame.Log("contentindex���˶��ٴ�" +j);
        // Same order as OnLoad: RefreshDisplay builds the ID-to-task map first, then the milestone
        // listeners and visuals follow.
        RefreshDisplay();
        RefreshActivityBtnEvent();
        RefreshActivityBtn();
    }
    /// <summary>
    /// Switches to the daily tab. It restores the saved tab sprites, then runs the same grow, park
    /// and rebind cycle as WeekTaskRefresh using CurrentDailyTaskDic.
    /// </summary>
    private void DailyTaskRefresh()
    {
        GetComponent<MultiText>("Imagebg/TaskTitle").text = UIMainProp.Inst.GetLanguage(13700);
        content.anchoredPosition = new Vector2(0, 0);
        rewardRoot.parent.gameObject.SetActive(false);
        // Restores the sprites cached in OnLoad, undoing the swap done in WeekTaskRefresh.
        dailyBtn.GetComponent<Image>().sprite = lastDailyBtnSprite;
        dailyBtn.transform.Find("Text").GetComponent<MultiText>().color = new Color(1, 1, 1, 1);
        weekBtn.gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
        weekBtn.GetComponent<Image>().sprite = lastWeekBtnSprite;
        weekBtn.transform.Find("Text").GetComponent<MultiText>().color = new Color(0.262f, 0.262f, 0.262f, 1f);
        IsDailyOrWeekTask = false;
        Dictionary<int, TaskDailyProp.DilyTaskData> _taskDic = TaskDailyProp.Inst.CurrentDailyTaskDic;
        // As in WeekTaskRefresh, n is counted once, so the loop adds exactly the missing rows.
        for (int x = 0, n = _taskDic.Count - dailyTaskContentInfolist.Count; x < n; x++)
        {
            if (_taskDic.Count > dailyTaskContentInfolist.Count)
            {
                DailyTaskContentInfo dailyTaskContentInfo = new DailyTaskContentInfo();
                // Here the new row is named after the current count itself; with 7 rows the clone
                // is DailyTaskContent7.
                dailyTaskContentInfo.ID = dailyTaskContentInfolist.Count ;
                int i = dailyTaskContentInfo.ID;
                Image _DailyItem = GameObject.Instantiate(DailyTaskContent8);
                _DailyItem.name = "DailyTaskContent" + i.ToString();
                _DailyItem.transform.SetParent(content);
                _DailyItem.transform.localScale = Vector3.one;
                dailyTaskContentInfo.ActivityValueTxt = GetComponent<MultiText>("Imagebg/Scroll View/Viewport/Content/DailyTaskContent" + i.ToString() + "/HeadImage/Icon/MultiText");
                dailyTaskContentInfo.Icon = GetComponent<Image>("Imagebg/Scroll View/Viewport/Content/DailyTaskContent" + i.ToString() + "/HeadImage/Icon");
                dailyTaskContentInfo.Progress = GetComponent<Image>("Imagebg/Scroll View/Viewport/Content/DailyTaskContent" + i.ToString() + "/Progress");
                dailyTaskContentInfo.Progress.GetComponent<RectTransform>().sizeDelta = new Vector2(-1, 50);
                dailyTaskContentInfo.Progress.GetComponent<RectTransform>().gameObject.SetActive(false);
                dailyTaskContentInfo.ProgressText = GetComponent<MultiText>("Imagebg/Scroll View/Viewport/Content/DailyTaskContent" + i.ToString() + "/ProgressTxt");
                dailyTaskContentInfo.TaskTitle = GetComponent<MultiText>("Imagebg/Scroll View/Viewport/Content/DailyTaskContent" + i.ToString() + "/TaskTitle");
                dailyTaskContentInfo.TaskProcess_GetBtn = GetComponent<Button>("Imagebg/Scroll View/Viewport/Content/DailyTaskContent" + i.ToString() + "/Get");
                _DailyItem.transform.Find("Get/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(560);
                dailyTaskContentInfo.TaskProcess_JumpBtn = GetComponent<Button>("Imagebg/Scroll View/Viewport/Content/DailyTaskContent" + (x + 1).ToString() + "/Jump");
                _DailyItem.transform.Find("Jump/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(3702);
                dailyTaskContentInfo.TaskProcess_BtnReward = GetComponent<Image>("Imagebg/Scroll View/Viewport/Content/DailyTaskContent" + i.ToString() + "/Reward");
                dailyTaskContentInfolist.Add(dailyTaskContentInfo);
            }
        }

        #region ��ʼ����ʾ
    
        // Parks the content rows under ChildRoot; here the row is reparented before it is hidden.
        for (int x = 0; x < dailyTaskContentInfolist.Count; x++)
        {

            if (content.childCount != 0)
            {
                Transform _trBg = content.GetChild(0);
                _trBg.SetParent(ChildRoot);
                _trBg.gameObject.SetActive(false);
            }
        }
        int activityDti = ActivityBtnListtran.childCount;
        for (int i = 0; i < activityDti; i++)
        {
            int _i = i;
            ActivityInfoList[_i].VfxImage.transform.parent.name = (_i + 1).ToString();
        }
        #endregion
        // Rebinds parked rows to daily task keys in dictionary order. Unlike the weekly version,
        // this loop resizes the progress bar but does not hide it.
        int j = 0;
        foreach (var tasks in _taskDic)
        {
            if (ChildRoot.childCount != 0)
            {

                DebugGame.Log("  _taskDic" + tasks.Value.TaskTitle);
                var _trBg = ChildRoot.GetChild(0);
                _trBg.name = "DailyTaskContent" + tasks.Key;
                DebugGame.Log("  _taskDic__key" + tasks.Key);
                dailyTaskContentInfolist[j].ID = tasks.Key;
                dailyTaskContentInfolist[j].ActivityValueTxt = ChildRoot.Find("DailyTaskContent" + tasks.Key + "/HeadImage/Icon/MultiText").GetComponent<MultiText>();
                dailyTaskContentInfolist[j].Icon = ChildRoot.Find("DailyTaskContent" + tasks.Key + "/HeadImage/Icon").GetComponent<Image>();
                dailyTaskContentInfolist[j].Progress = ChildRoot.Find("DailyTaskContent" + tasks.Key + "/Progress").GetComponent<Image>();
                dailyTaskContentInfolist[j].Progress.GetComponent<RectTransform>().sizeDelta = new Vector2(-1, 50);
                dailyTaskContentInfolist[j].ProgressText = ChildRoot.Find("DailyTaskContent" + tasks.Key + "/ProgressTxt").GetComponent<MultiText>();
                dailyTaskContentInfolist[j].TaskTitle = ChildRoot.Find("DailyTaskContent" + tasks.Key + "/TaskTitle").GetComponent<MultiText>();
                dailyTaskContentInfolist[j].TaskProcess_GetBtn = ChildRoot.Find("DailyTaskContent" + tasks.Key + "/Get").GetComponent<Button>();
                dailyTaskContentInfolist[j].TaskProcess_JumpBtn = ChildRoot.Find("DailyTaskContent" + tasks.Key + "/Jump").GetComponent<Button>();
                dailyTaskContentInfolist[j++].TaskProcess_BtnReward = ChildRoot.Find("DailyTaskContent" + tasks.Key + "/Reward").GetComponent<Image>();
                _trBg.gameObject.SetActive(true);
                _trBg.SetParent(content);
            }
        }
        RefreshDisplay();
        RefreshActivityBtnEvent();
        RefreshActivityBtn();
    }

    /// <summary>
    /// Rows in display order, which RefreshDailyTask walks. RefreshDisplay replaces it with the
    /// sorted concatenation of its three groups.
    /// </summary>
    List<DailyTaskContentInfo> dailyTaskContentInfolistTemp = new List<DailyTaskContentInfo>();
    /// <summary>
    /// Subscribes to panel update events; OnHide detaches the same handler.
    /// </summary>
    protected override void OnAttach(object[] paramObjects)
    {
        GlobalNotifier.Attach(EventProp.UITaskDailyUpdate.Name, OnPropChange);
    }

    /// <summary>
    /// Handles panel update events. State 0 redraws rows in their current order, state 2 re-sorts
    /// and then redraws, and any other state is ignored.
    /// </summary>
    private void OnPropChange(NotifyEvent notifyEvent)
    {
      var dataUpdate = notifyEvent as EventProp.UITaskDailyUpdate;
        DebugGame.LogError("UITask���� ����ˢ��"+ dataUpdate.state);
        switch (dataUpdate.state)
        {
            case 0:
                RefreshDailyTask();
                break;
            case 2:
                RefreshDisplay();
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Sorts the current tab's tasks into three groups in dictionary order. Complete but unclaimed
    /// tasks come first, then unfinished tasks, then claimed tasks. It reorders the row objects to
    /// match and rebuilds the TaskDailyProp lists that RefreshDailyTask reads.
    /// </summary>
    public void RefreshDisplay()
    {
        List<DailyTaskContentInfo> _finishedDaliyTask = new List<DailyTaskContentInfo>();
        List<DailyTaskContentInfo> _noIsCompleteDaliyTask = new List<DailyTaskContentInfo>();
        List<DailyTaskContentInfo> _hangInTheAirDaliyTask = new List<DailyTaskContentInfo>();

        List<TaskDailyProp.DilyTaskData> _finishedDaliyTaskdata = new List<TaskDailyProp.DilyTaskData>();
        List<TaskDailyProp.DilyTaskData> _noIsCompleteDaliyTaskdata = new List<TaskDailyProp.DilyTaskData>();
        List<TaskDailyProp.DilyTaskData> _hangInTheAirDaliyTaskdata = new List<TaskDailyProp.DilyTaskData>();

        Dictionary<int, TaskDailyProp.DilyTaskData> _taskDic = new Dictionary<int, TaskDailyProp.DilyTaskData>();
        if (!IsDailyOrWeekTask)
        {
            _taskDic = TaskDailyProp.Inst.CurrentDailyTaskDic;
            Debug.Log("_taskDic---------------CurrentDailyTaskDic");

        }
        else
        {
            Debug.Log("_taskDic---------------CurrentWeekTaskDic");

            _taskDic = TaskDailyProp.Inst.CurrentWeekTaskDic;
        }
        // Points the lookup list at every row info so the Find calls below can match any bound ID.
        dailyTaskContentInfolistTemp = dailyTaskContentInfolist;
        foreach (var idx in _taskDic)
        {
            var taskvalue = idx.Value;
            // A task listed as claimed whose progress is below its target fails this test and
            // falls into the unfinished group.
            bool _isComplete = taskvalue.ProcessValue >= taskvalue.TotalValue;



            if (!IsDailyOrWeekTask)
            {
                // For example, task 1 at 3/5, task 2 at 5/5 unclaimed and task 3 at 5/5 claimed
                // end up in the order 2, 1, 3.
                if (_isComplete && TaskDailyProp.Inst.completedDailyTaskList.Contains(idx.Key))
                {
                    DebugGame.Log("������������ɵ�Ҫ�ŵ�ÿ�����" + idx.Key);
                    // Find returns the first row info whose ID equals the key, so each key needs a
                    // bound row from the preceding tab refresh.
                    _finishedDaliyTask.Add(dailyTaskContentInfolistTemp.Find(id => id.ID == idx.Key));
                    _finishedDaliyTaskdata.Add(idx.Value);

                }
                else if (_isComplete && !TaskDailyProp.Inst.completedDailyTaskList.Contains(idx.Key))
                {

                    _hangInTheAirDaliyTask.Add(dailyTaskContentInfolistTemp.Find(id => id.ID == idx.Key));
                    _hangInTheAirDaliyTaskdata.Add(idx.Value);
                }
                else
                {

                    _noIsCompleteDaliyTask.Add(dailyTaskContentInfolistTemp.Find(id => id.ID == idx.Key));
                    _noIsCompleteDaliyTaskdata.Add(idx.Value);

                }
            }
            else
            {
                if (_isComplete && TaskDailyProp.Inst.completedWeekTaskList.Contains(idx.Key))
                {
                    DebugGame.Log("������������ɵ�Ҫ�ĵ�ÿ�����" + idx.Key);
                    _finishedDaliyTask.Add(dailyTaskContentInfolistTemp.Find(id => id.ID == idx.Key));
                    _finishedDaliyTaskdata.Add(idx.Value);
                }
                else if (_isComplete && !TaskDailyProp.Inst.completedWeekTaskList.Contains(idx.Key))
                {
                    _hangInTheAirDaliyTask.Add(dailyTaskContentInfolistTemp.Find(id => id.ID == idx.Key));
                    _hangInTheAirDaliyTaskdata.Add(idx.Value);
                }
                else
                {
                    _noIsCompleteDaliyTask.Add(dailyTaskContentInfolistTemp.Find(id => id.ID == idx.Key));
                    _noIsCompleteDaliyTaskdata.Add(idx.Value);
                }
            }

        }
        // Task data in display order. currentTaskDicList and the row list built below use the same
        // group order, so index i of one matches index i of the other.
        TaskDailyProp.Inst.currentTaskDicList = _hangInTheAirDaliyTaskdata.Concat(_noIsCompleteDaliyTaskdata.Concat(_finishedDaliyTaskdata)).ToList();
        DebugGame.Log("currentTaskDicList" + TaskDailyProp.Inst.currentTaskDicList.Count);
        for (int i = 0; i < TaskDailyProp.Inst.currentTaskDicList.Count; i++)
        {
            Debug.Log("currentTaskDicList������+" + TaskDailyProp.Inst.currentTaskDicList[i].DaliyType);
            Debug.Log("currentTaskDicList������+" + TaskDailyProp.Inst.currentTaskDicList[i].TaskTitle);
        }
        // Emptied before being refilled below, since Add would fail on a key left from the
        // previous refresh.
        TaskDailyProp.Inst.currentDailyTaskDicTemp.Clear();
        // Restarts the sibling counter that RefreshItem advances, so the first row placed goes to
        // position 0.
        Index = 0;
        foreach (var _id in _hangInTheAirDaliyTask)
        {

            RefreshItem(_id);
        }
        foreach (var _id in _noIsCompleteDaliyTask)
        {
            RefreshItem(_id);
        }
        foreach (var _id in _finishedDaliyTask)
        {
            RefreshItem(_id);
        }
        // Final display order of row infos, matching the order of the data list built above.
        dailyTaskContentInfolistTemp = _hangInTheAirDaliyTask.Concat(_noIsCompleteDaliyTask.Concat(_finishedDaliyTask)).ToList();
        for (int i = 0; i < dailyTaskContentInfolistTemp.Count; i++)
        {
            Debug.Log("dailyTaskContentInfolistTemp���Ĵβ鿴����+" + dailyTaskContentInfolistTemp[i].ID);
            Debug.Log("dailyTaskContentInfolistTemp���Ĵβ鿴����+" + dailyTaskContentInfolistTemp[i].TaskTitle.text);
        }
        // Maps each row ID to its task data by pairing the two equally ordered lists.
        // RefreshDailyTask then looks up each row's data by ID.
        for (int i = 0; i < TaskDailyProp.Inst.currentTaskDicList.Count; i++)
        {
            TaskDailyProp.Inst.currentDailyTaskDicTemp.Add(dailyTaskContentInfolistTemp[i].ID, TaskDailyProp.Inst.currentTaskDicList[i]);
            Debug.Log("dailyTaskContentInfolistTemp[i].ID" + dailyTaskContentInfolistTemp[i].ID);
           
            Debug.Log("TaskDailyProp.Inst.currentTaskDicList[i]" + TaskDailyProp.Inst.currentTaskDicList[i].TaskTitle);
        }
        // Redraws every row in the new order.
        RefreshDailyTask();
    }
    /// <summary>
    /// Next sibling position that RefreshItem assigns during one RefreshDisplay pass.
    /// </summary>
    int Index;
    /// <summary>
    /// Finds the row named after _id.ID under the content and moves it to sibling position Index,
    /// then advances Index. A row that is not found is skipped and does not use up a position.
    /// </summary>
    private void RefreshItem(DailyTaskContentInfo _id)
    {
        var contentPos = transform.Find("Imagebg/Scroll View/Viewport/Content");
        var temp = contentPos.Find("DailyTaskContent" + _id.ID);
        if (temp != null)
        {
            // Detaching and reattaching moves the row to the end of content before its final
            // position is set.
            temp.SetParent(transform);
            temp.SetParent(contentPos);
            temp.transform.SetSiblingIndex(Index++);
        }
    }
    /// <summary>
    /// Sets the look of each milestone from the activity total and the claimed milestone keys for
    /// the current tab.
    /// </summary>
    private void RefreshActivityBtn()
    {
        DebugGame.Log("��ʼˢ�°�ť");
        int vlaue = 0;
        if (!IsDailyOrWeekTask)
        {
            // The total is divided by 10 in integer steps, so 45 becomes 4 and 39 becomes 3.
            vlaue = TaskDailyProp.Inst.dailyActivityValue / 10;
            for (int i = 0; i < ActivityInfoList.Count; i++)
            {
                // Milestone i counts as reached when i <= value/2 - 1, which means it needs
                // 20*(i+1) points. A total of 45 gives 4/2-1 = 1, so milestones 0 and 1 are
                // reached; 100 reaches 0 through 4.
                if (i <= vlaue / 2 - 1)
                {
                    // A reached milestone that is already claimed hides its effect and icon,
                    // disables its claim button, makes its backing image transparent and shows the
                    // end mark.
                    if (TaskDailyProp.Inst.completedDailyActivityTaskList.Contains(i + 1))
                    {
                        ActivityInfoList[i].VfxImage.gameObject.SetActive(false);
                        ActivityInfoList[i].VfxImage.transform.parent.GetComponent<Button>().interactable = false;
                        ActivityInfoList[i].VfxImage.transform.parent.GetComponent<Image>().color = new Color(1, 1, 1, 0);
                        ActivityInfoList[i].Iconbtn.gameObject.SetActive(false);
                        ActivityInfoList[i].endimage.gameObject.SetActive(true);
                    }
                    else
                    {
                        // A reached milestone that is not yet claimed shows the effect and enables
                        // the claim button on the numbered object, with a transparent backing
                        // image.
                        ActivityInfoList[i].VfxImage.gameObject.SetActive(true);
                        ActivityInfoList[i].VfxImage.transform.parent.GetComponent<Button>().interactable = true;
                        ActivityInfoList[i].VfxImage.transform.parent.GetComponent<Image>().color = new Color(1, 1, 1, 0);
                        ActivityInfoList[i].Iconbtn.gameObject.SetActive(false);
                        ActivityInfoList[i].endimage.gameObject.SetActive(false);

                    }
                }
                else
                {
                    // A milestone not yet reached shows only its preview icon over an opaque
                    // backing, with the claim button disabled.
                    ActivityInfoList[i].VfxImage.gameObject.SetActive(false);
                    ActivityInfoList[i].VfxImage.transform.parent.GetComponent<Button>().interactable = false;
                    ActivityInfoList[i].VfxImage.transform.parent.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                    ActivityInfoList[i].Iconbtn.gameObject.SetActive(true);
                    ActivityInfoList[i].endimage.gameObject.SetActive(false);


                }
            }
        }
        else
        {
            // Weekly uses the same thresholds on the weekly total, with claimed keys offset by 6.
            vlaue = TaskDailyProp.Inst.weekActivityValue / 10;
            for (int i = 0; i < ActivityInfoList.Count; i++)
            {
                if (i <= vlaue / 2 - 1)
                {
                    if (TaskDailyProp.Inst.completedWeekActivityTaskList.Contains(i + 6))
                    {
                        ActivityInfoList[i].VfxImage.gameObject.SetActive(false);
                        ActivityInfoList[i].VfxImage.transform.parent.GetComponent<Button>().interactable = false;
                        ActivityInfoList[i].VfxImage.transform.parent.GetComponent<Image>().color = new Color(1, 1, 1, 0);
                        ActivityInfoList[i].Iconbtn.gameObject.SetActive(false);
                        ActivityInfoList[i].endimage.gameObject.SetActive(true);
                    }
                    else
                    {
                        ActivityInfoList[i].VfxImage.gameObject.SetActive(true);
                        ActivityInfoList[i].VfxImage.transform.parent.GetComponent<Button>().interactable = true;
                        ActivityInfoList[i].VfxImage.transform.parent.GetComponent<Image>().color = new Color(1, 1, 1, 0);
                        ActivityInfoList[i].Iconbtn.gameObject.SetActive(false);
                        ActivityInfoList[i].endimage.gameObject.SetActive(false);

                    }
                }
                else
                {
                    ActivityInfoList[i].VfxImage.gameObject.SetActive(false);
                    ActivityInfoList[i].VfxImage.transform.parent.GetComponent<Button>().interactable = false;
                    ActivityInfoList[i].VfxImage.transform.parent.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                    ActivityInfoList[i].Iconbtn.gameObject.SetActive(true);
                    ActivityInfoList[i].endimage.gameObject.SetActive(false);


                }
            }
        }
    }

    /// <summary>
    /// Attaches one claim listener to the numbered object's Button of each milestone. The number of
    /// milestones comes from the tab's activity reward dictionary.
    /// </summary>
    private void RefreshActivityBtnEvent()
    {
        DebugGame.Log("ˢ�µ���¼�");
        if (!IsDailyOrWeekTask)
        {
            DebugGame.Log("TaskDailyProp.Inst.DailyTaskActivityDic.Count" + TaskDailyProp.Inst.DailyTaskActivityDic.Count);
            // Indexes ActivityInfoList by position, so DailyTaskActivityDic must have no more
            // entries than there are milestone objects.
            for (int i = 0; i < TaskDailyProp.Inst.DailyTaskActivityDic.Count; i++)
            {
                int _curIndex = i;
                Button _btn = ActivityInfoList[_curIndex].VfxImage.transform.parent.GetComponent<Button>();
                if (_btn.onClick != null)
                {
                    // Clears earlier handlers because this runs after every tab switch and every
                    // task claim.
                    _btn.onClick.RemoveAllListeners();
                }
                _btn.onClick.AddListener(() =>
                {
                    int _curId = _curIndex;
                    DebugGame.Log("����з�Ӧ");
                    // A reward list with more than one value is claimed through
                    // GetActivityRewards, which receives a callback that redraws the badges and
                    // milestones.
                    if (TaskDailyProp.Inst.GetActivityRweardCount((_curId + 1), 0).Count > 1)
                    {
                        Action action = () =>
                        {
                            RefershRedTxt();
                            RefreshActivityBtn();
                            DebugGame.Log("����������ߣ�");
                        };
                        TaskDailyProp.Inst.GetActivityRewards(_curId + 1, 0, action);
                        DebugGame.Log("���������Ҳ�з�Ӧ1");
                    }
                    else
                    {
                        // For single-value rewards, the amount passed to the fly animation is
                        // value 0 times 2 times the hourly profit. For example, 3 with a profit of
                        // 100 gives 600.
                        DoTweenManager.Inst.UITween_Ueattifly(0, TaskDailyProp.Inst.GetActivityRweardCount((_curId + 1), 0)[0] * 2 * MapManagerProp.Inst.GetProfitPerHour(), 0, 0);
                        // Passes milestone key _curId+1 and type 0 to ActTaskJudge, then sends
                        // resource refresh events and redraws the badges and milestones.
                        TaskDailyProp.Inst.ActTaskJudge(_curId + 1, 0);
                        GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent((int)PlayerResTypeProp.ActivityDiaomond));
                        GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent((int)PlayerResTypeProp.ActivityValue));
                        RefershRedTxt();
                        RefreshActivityBtn();
                    }
                    DebugGame.Log("TaskDailyProp.Inst." + TaskDailyProp.Inst.GetActivityRweardCount((_curId + 1), 0)[0]);
                    // Disabled right away on every press, whatever path was taken;
                    // RefreshActivityBtn sets interactable again on its next run.
                    _btn.interactable = false;
                });
            }
        }
        else
        {
            // Weekly milestones use reward keys offset by 6 and type 1.
            for (int i = 0; i < TaskDailyProp.Inst.WeekTaskActivityDic.Count; i++)
            {
                int _curIndex = i;
                Button _btn = ActivityInfoList[_curIndex].VfxImage.transform.parent.GetComponent<Button>();
                if (_btn.onClick != null)
                {
                    _btn.onClick.RemoveAllListeners();
                }
                _btn.onClick.AddListener(() =>
                {
                    int _curId = _curIndex;
                    DebugGame.Log("����з�Ӧ");
                    // The weekly handler claims only through GetActivityRewards. When the reward
                    // list holds a single value, the press just logs and disables the button.
                    if (TaskDailyProp.Inst.GetActivityRweardCount((_curId + 6), 1).Count > 1)
                    {
                        Action action = () =>
                        {
                            RefershRedTxt();
                            RefreshActivityBtn();
                        };
                        TaskDailyProp.Inst.GetActivityRewards(_curId + 6, 1, action);

                        DebugGame.Log("���������Ҳ�з�Ӧ");
                    }
                    DebugGame.Log("TaskDailyProp.Inst." + TaskDailyProp.Inst.GetActivityRweardCount((_curId + 6), 1)[0]);
                    _btn.interactable = false;
                });
            }
        }
        Debug.Log("�ɹ�ˢ��");
    }

    /// <summary>
    /// On close, it calls OnClickButton(false) only when the screen named by the last Jump is not
    /// open, then stops listening for panel updates.
    /// </summary>
    protected override void OnHide()
    {
        base.OnHide();
        if (!UIManager.CheckOpen(openui))
        {
            UIMainProp.Inst.OnClickButton(false);
        }
        GlobalNotifier.Detach(EventProp.UITaskDailyUpdate.Name, OnPropChange);
    }

    /// <summary>
    /// Updates the countdown label at most once per accumulated second, using the daily or weekly
    /// remaining time for the current tab.
    /// </summary>
    protected override void OnFixedUpdate()
    {
        // Adds the frame time on each call; the label is refreshed once the sum reaches 1.
        refreshTime += Time.deltaTime;
        if (!IsDailyOrWeekTask)
        {
            if (DailyTime != null && refreshTime >= 1)
            {
                // Reset to 0 rather than reduced by 1, so any time past the second is dropped.
                refreshTime = 0;
                DailyTime.text = TimeManager.Inst.GetDailyRemainTimeTostring();
            }
        }
        else
        {
            if (DailyTime != null && refreshTime >= 1)
            {
                refreshTime = 0;
                DailyTime.text = TimeManager.Inst.GetWeekRemainTimeTostring();
            }
        }
    }
    /// <summary>
    /// Seconds gathered since the countdown label was last updated.
    /// </summary>
    float refreshTime;

    MultiText remainder;
}
