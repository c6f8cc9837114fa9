/*
 * Tracks chapter-based tasks: which are shown, their progress, and which have been claimed,
 * persisted on the map attribute as taskChapter, a comma list haveTask and "id,current;" pairs in
 * taskJson. Awake first restores the chapter and claimed ids (GetJsonHave), then fills up to three
 * active tasks from the task table, or seven in chapter 0 (DataValidation via AddTaskAsPosition),
 * then restores saved counters (GetJson) and recomputes the red-dot flag. Game events feed
 * TaskJudgment, which updates the matching active tasks. TaskComplete records a claim, and once no
 * task of the chapter remains, DataValidation grants the chapter reward and SetJsonHave advances
 * the chapter, which re-runs DataValidation. JumpUI and GetText turn a task table row into
 * navigation and display text.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static EventProp;
using UnityEngine.AI;
using UnityEngine.EventSystems;
public class TaskProp
{
    public static readonly TaskProp Inst = Singleton<TaskProp>.Inst;


    #region 参数
    /// <summary>
    /// 界面显示的章节
    /// </summary>
    int currentChapter;
    /// <summary>
    /// Restored by GetJsonHave from the saved taskChapter and incremented only by SetJsonHave.
    /// </summary>
    public int CurrentChapter { get { return currentChapter; } }
    /// <summary>
    /// 当前章节最大数量
    /// </summary>
    int maxNum;
    /// <summary>
    /// Number of table tasks in the current chapter; recounted only when no task is active.
    /// </summary>
    public int MaxNum { get { return maxNum; }  }
    /// <summary>
    /// 已经完成的章节数量
    /// </summary>
    int maxChapter;
    /// <summary>
    /// Highest Chapter value seen in the task table; it only grows through Mathf.Max.
    /// </summary>
    public int MaxChapter { get { return maxChapter; } }
    /// <summary>
    /// 已经完成的任务数量
    /// </summary>
    public int HaveNum { get { return haveTaskList.Count; } }
    /// <summary>
    /// 已经完成的任务
    /// </summary>
    List<int> haveTaskList = new List<int>();
    /// <summary>
    /// 当前的任务ID
    /// </summary>
    public Dictionary<int, TaskDate> CurrentTaskDic { get => currentTaskDic;  }
    /// <summary>
    /// Active tasks keyed by task table ID, each with its live progress.
    /// </summary>
    Dictionary<int, TaskDate> currentTaskDic = new Dictionary<int, TaskDate>();
    /// <summary>
    /// 任务是否完成
    /// </summary>
    public bool isRed;
    public bool isOpenDelayNotifyDailyTask;

    /// <summary>
    /// 任务逻辑
    /// </summary>
    public enum TaskType
    {
        /// <summary>
        /// Values match the TargetType column and are cast directly, so numbering starts at 2 to
        /// line up with the table.
        /// </summary>
        type2 = 2,
        type3,
        type4,
        type5,
        type6,
        type7,
        type8,
        type9,
        type10,
        type11,
        type12,
        type13,
        type14,
    }
    /// <summary>
    /// Progress record: a task counts as complete when current reaches max; others holds the
    /// distinct ids counted by type2 tasks.
    /// </summary>
    public class TaskDate
    {
        public TaskType type;
        /// <summary>
        /// 目标值
        /// </summary>
        public int max;
        /// <summary>
        /// 完成值
        /// </summary>
        public int current;
        /// <summary>
        /// 其他
        /// </summary>
        public List<int> others;
        /// <summary>
        /// current is usually overwritten right after by StaticDealWith or GetJson.
        /// </summary>
        public TaskDate(TaskType _type, int _current, int _max)
        {
            type = _type;
            max = _max;
            current = _current;
            others = new List<int>();
        }
    }
    /// <summary>
    /// 改变任务红点
    /// </summary>
    public void ChangeRed()
    {
        // The flag is true if any active task has current >= max; the refresh event is sent even
        // when nothing changed.
        isRed = false;
        foreach (var data in currentTaskDic)
        {
            if (data.Value.current >= data.Value.max)
            {
                isRed = true;
                break;
            }
        }
        GlobalNotifier.Notify(RefreshResEvent.Name, new RefreshResEvent(9));
    }
    /// <summary>
    /// GetJsonHave must run first so AddTaskAsPosition knows the chapter and claimed ids, and
    /// GetJson runs after because it ignores ids not yet in currentTaskDic.
    /// </summary>
    public void Awake()
    {
        GetJsonHave();
        DataValidation();
        GetJson();
        ChangeRed();
        GlobalNotifier.Notify(UITaskUpdate.Name, new UITaskUpdate());
        UIManager.Show<UIMain>();
    }
    /// <summary>
    /// 任务数据验证（防止null）
    /// </summary>
    public void DataValidation()
    {
        DebugGame.Log("任务：刷新  章节：" + currentChapter);
        AddTaskAsPosition();
        // An empty dictionary after refilling means every task of the chapter has been claimed, so
        // the chapter reward is handled here.
        if (currentTaskDic.Count == 0)
        {
            DebugGame.LogError("没有任务进入章节刷新");
            // Chapter 0 returns without a reward or an advance; OneKeyCompleteChapter is the
            // method that moves chapter 0 on.
            if(currentChapter == 0)
            {
                DebugGame.Log("新手引导章节，特殊处理");
                return;
            }
            var _table = TaskChapterReader.Lookup(currentChapter);
            DebugGame.Log(" 任务" +(_table == null));
            if (_table != null)
            {
                var _rwardType = _table.RweardType;
                // Reward type 1 is granted locally at once; other types wait for the
                // TaskTaskChapterReceive callback. Both paths end in SetJsonHave, which advances
                // the chapter and calls DataValidation again, so a following chapter with no tasks
                // is rewarded and skipped in turn.
                if (_rwardType == 1)
                {
                    DoTweenManager.Inst.UITween_Ueattifly(0, _table.RweardNum, 0, 0);
                    SetJsonHave();
                    RefauseInvoke();
                }
                else
                {
                    DateHandle.Inst.TaskTaskChapterReceive(false, currentChapter, () =>
                    {
                        switch (_rwardType)
                        {
                            case 2:
                                DoTweenManager.Inst.UITween_Ueattifly(1, _table.RweardNum, 0, 0);
                                break;
                            case 3:
                                MapManagerProp.Inst.ControlMapAwardCoupon(_table.RweardNum);
                                break;
                            default:
                                break;
                        }
                        SetJsonHave();
                        RefauseInvoke();
                    });
                }
            }
            else
            {
                // With no chapter row the claimed list is cleared but the chapter is not
                // incremented, so the same chapter stays current.
                DebugGame.LogError("已经没有章节奖励！！！" + currentChapter);
                haveTaskList.Clear();
                isRed = false;
                RefauseInvoke();
            }
        }
    }

    private void RefauseInvoke()
    {
        GlobalNotifier.Notify(RefreshResEvent.Name, new RefreshResEvent(9));
        GlobalNotifier.Notify(UITaskUpdate.Name, new UITaskUpdate());
    }

    /// <summary>
    /// 按照位置添加任务
    /// </summary>
    public void AddTaskAsPosition()
    {
        List<int> taskKey = TaskReader.GetAllKey();
        // Claimed tasks leave the active set first, so their slots can be refilled below.
        foreach (int key in haveTaskList)
        {
            if (currentTaskDic.ContainsKey(key))
            {
                currentTaskDic.Remove(key);
            }
        }
        DebugGame.Log("check guide task " + currentChapter);
        // maxNum and maxChapter are recounted only when nothing is active, that is at a chapter
        // start or after every shown task has been claimed.
        if (currentTaskDic.Count == 0)
        {
            maxNum = 0;
            foreach (var data in taskKey)
            {
                Task temp = TaskReader.Lookup(data);
                int tempChapter = temp.Chapter;
                if (tempChapter == currentChapter)
                {
                    maxNum++;
                }
                maxChapter = Mathf.Max(maxChapter, tempChapter);
            }
        }

        // Free slots out of three: with one active task, two new ones may be added. Chapter 0 uses
        // seven whatever the count.
        int _numN = 3 - currentTaskDic.Count;

        if (currentChapter == 0)//新手引导章节，特殊处理
        {
            _numN = 7;
        }
        // Walks the table in GetAllKey order, so the earliest unclaimed, inactive tasks of the
        // chapter fill the slots.
        for (int i = 0; i < taskKey.Count; i++)
        {
            Task _table = TaskReader.Lookup(taskKey[i]);
            if (_table.Chapter == currentChapter)
            {
                if (!haveTaskList.Contains(_table.ID))
                {
                    if (!currentTaskDic.ContainsKey(_table.ID))
                    {
                        // _numN drops for every eligible task, added or not. If three tasks are
                        // already active it starts at 0, the first candidate takes it to -1, it
                        // never equals 0 again, and the loop runs to the end without adding.
                        if (_numN > 0)
                        {
                            var taskD = new TaskDate((TaskType)_table.TargetType, 0, GetMaxNum(_table));
                            StaticDealWith(_table, taskD);
                            currentTaskDic.Add(_table.ID, taskD);
                        }
                        _numN--;
                        if (_numN == 0)
                        {
                            // Returns early once the slots are full; chapter 0 also refreshes the
                            // main UI in that case.
                            if (currentChapter == 0)
                            {
                                GlobalNotifier.Notify(Refresh_UIMain2Event.Name, new Refresh_UIMain2Event(14));
                            }
                            ChangeRed();
                            return;
                        }
                    }
                }
            }
        }
        ChangeRed();

    }
    /// <summary>
    /// 静态任务初始化处理
    /// </summary>
    /// <param name="_table">表</param>
    /// <param name="_taskD">当前进度</param>
    public void StaticDealWith(Task _table, TaskDate _taskD)
    {
        TaskType _type = (TaskType)_table.TargetType;
        switch (_type)
        {
            case TaskType.type2:
                var _roomD = MapManagerProp.Inst.BaseRoomDic;
                // Field 1 of Target1 is the facility id and field 0 the target count (see
                // GetMaxNum); ids returned by GetFacLevelMin from every room are counted.
                int _fac = int.Parse(_table.Target1.Split(',')[1]);
                foreach (var data in _roomD)
                {
                    var _iconS = data.Value.GetFacLevelMin(_fac, _table.Target2);
                    foreach (var item in _iconS)
                    {
                        _taskD.others.Add(item);
                    }
                }
                _taskD.current = _taskD.others.Count;
                break;
            case TaskType.type3:
                // Sums facility levels over the rooms listed in Target1; a room that GetRoom
                // doesn't return adds nothing.
                List<int> roomIDS = PublicFunction.SplitStringToInt(_table.Target1, ',');
                int _levTota = 0;
                foreach (int data in roomIDS)
                {
                    BaseRoom roomD = MapManagerProp.Inst.GetRoom(data);
                    if (roomD != null)
                    {
                        _levTota += roomD.GetFacAllLevel();
                    }
                }
                _taskD.current = _levTota;
                break;
            // Target1 is one room id, and progress becomes 1 once that room's isBuildAchieve is
            // set.
            case TaskType.type4:
                BaseRoom roomD2 = MapManagerProp.Inst.GetRoom(int.Parse(_table.Target1));
                if (roomD2 != null)
                {
                    if (roomD2.isBuildAchieve)
                    {
                        _taskD.current = 1;
                    }
                }
                break;
            case TaskType.type5:
                _taskD.current = CheckpointProp.Inst.GetLevel - 1;
                break;
            case TaskType.type7:
                // Overwritten only while below max, so a reached target is not lowered by a later
                // drop in HumanNum.
                if (_taskD.current < _taskD.max)
                    _taskD.current = AIManager.Inst.HumanNum;
                break;
            case TaskType.type9:
                var cardD = CardManage.Inst.HeroDic;
                int carN = 0;
                foreach (var data in cardD)
                {
                    if (data.Value.level >= _table.Target2)
                    {
                        carN++;
                    }
                }
                _taskD.current = carN;
                break;

            case TaskType.type13:
                if (_taskD.current < _taskD.max)
                    _taskD.current = AIManager.Inst.GetWorkHumanNumber(_table.Target2);
                break;
            case TaskType.type14:
                _taskD.current = 0;
                break;
        }
        if (_taskD.current >= _taskD.max)
        {
            if (GameProp.Inst.FunModule == FunModuleEnum.Main)
            {
                // The task id is appended to the persisted TaskPopUp list, so the hint appears
                // once per task id.
                if (!ReadWrite.Inst.TaskPopUp.Read(false).Split(',').ToList().Contains(_table.ID.ToString()))
                {
                    DebugGame.Log("任务已完成");
                    GlobalNotifier.Notify(HintMessageEvent.Name, new HintMessageEvent(4, UIMainProp.Inst.GetLanguage(755)));
                    ReadWrite.Inst.TaskPopUp.Write(ReadWrite.Inst.TaskPopUp.Read(false) + "," + _table.ID);
                }
            }
        }
    }
    /// <summary>
    /// 任务功能刷新
    /// </summary>
    /// <param name="_type">任务类型</param>
    /// <param name="_num">状态数量/bool为大于0</param>
    /// <param name="_other"></param>
    public void TaskJudgment(TaskType _type, int _num = 1, int _other = 0, int _other2 = 0)
    {
        // Incremented for every active task, matching or not, so it is the task's position in the
        // dictionary enumeration and is sent with UITaskUpdate(2, index).
        int _currentIndex = 0;
        bool isChange = false;
        foreach (var data in currentTaskDic)
        {
            Task _table = TaskReader.Lookup(data.Key);
            if (_table.TargetType == (int)_type)
            {
                isChange = true;
                switch (_type)
                {
                    case TaskType.type2:
                        // Example: Target1 "3,5" with Target2 2; an event with _other 5, _num 42
                        // and _other2 2 adds 42 once, a repeat of 42 is ignored, and current
                        // becomes the number of distinct ids.
                        if (int.Parse(_table.Target1.Split(',')[1]) == _other)
                        {
                            if (!data.Value.others.Contains(_num))
                            {
                                if (_other2 >= _table.Target2)
                                    data.Value.others.Add(_num);
                            }
                        }
                        data.Value.current = data.Value.others.Count;
                        break;
                    case TaskType.type3:
                        List<int> roomIDS = PublicFunction.SplitStringToInt(_table.Target1, ',');
                        int _levTota = 0;
                        foreach (int roomdata in roomIDS)
                        {
                            BaseRoom roomD = MapManagerProp.Inst.GetRoom(roomdata);
                            if (roomD != null)
                            {
                                _levTota += roomD.GetFacAllLevel();
                            }
                        }
                        data.Value.current = _levTota;
                        break;
                    case TaskType.type4:
                        if (int.Parse(_table.Target1) == _num)
                        {
                            data.Value.current = 1;
                        }
                        break;
                    case TaskType.type6:

                        data.Value.current += _num;
                        break;

                    case TaskType.type8:
                        data.Value.current += _num;
                        break;

                    case TaskType.type9:
                        var cardD = CardManage.Inst.HeroDic;
                        int carN = 0;
                        foreach (var carData in cardD)
                        {
                            if (carData.Value.level >= _table.Target2)
                            {
                                carN++;
                            }
                        }
                        data.Value.current = carN;
                        break;
                    case TaskType.type5:
                        data.Value.current = _num;
                        break;
                    case TaskType.type7:
                        if (data.Value.current < data.Value.max)
                            data.Value.current = AIManager.Inst.HumanNum;
                        break;
                    case TaskType.type10:
                        data.Value.current += _num;
                        break;
                    case TaskType.type11:
                        data.Value.current += _num;
                        break;
                    case TaskType.type12:
                        data.Value.current += _num;
                        break;
                    case TaskType.type13:
                        if (data.Value.current < data.Value.max)
                            data.Value.current = AIManager.Inst.GetWorkHumanNumber(_table.Target2);

                        break;
                    default:
                        break;
                }

                GlobalNotifier.Notify(UITaskUpdate.Name, new UITaskUpdate(2, _currentIndex));
                // SetJson is called without writing, so only the in-memory taskJson string is
                // updated here; the disk write happens at a later WriteMapDateJson.
                if (IsDynamicData(_type))
                {
                    SetJson();
                }
            }
            _currentIndex++;
            // The completion hint check runs for every active task, including ones this event did
            // not touch.
            if (data.Value.current >= data.Value.max)
            {
                if (GameProp.Inst.FunModule == FunModuleEnum.Main)
                {
                    if (!ReadWrite.Inst.TaskPopUp.Read(false).Split(',').ToList().Contains(data.Key.ToString()))
                    {
                        DebugGame.Log("任务已完成");
                        // During the guide the hint is suppressed but the id is still recorded, so
                        // that task's hint will not appear later.
                        if(!GameProp.Inst.isGuide)
                            GlobalNotifier.Notify(HintMessageEvent.Name, new HintMessageEvent(4, UIMainProp.Inst.GetLanguage(755)));
                        ReadWrite.Inst.TaskPopUp.Write(ReadWrite.Inst.TaskPopUp.Read(false) + "," + data.Key);
                    }
                }
            }
        }
        // ChangeRed runs only if at least one task matched _type.
        if (isChange)
        {
            ChangeRed();
        }
    }

    /// <summary>
    /// 任务完成与返回
    /// </summary>
    /// <param name="_id"></param>
    public void TaskComplete(int _id)
    {
        // A repeated claim only refreshes the UI and returns, so a reward is never granted twice
        // for an id in the list.
        if (haveTaskList.Contains(_id))
        {
            GlobalNotifier.Notify(UITaskUpdate.Name, new UITaskUpdate());
            Debug.LogError("Error:task have be receive!!!");
            return;
        }
        // The id is added before the reward so the DataValidation call below removes it from the
        // active set and refills.
        haveTaskList.Add(_id);
        Task _table = TaskReader.Lookup(_id);
        if (_table.RweardType == 1)
        {
            DebugGame.Log("任务：获取奖励" + _id);
            DoTweenManager.Inst.UITween_Ueattifly(0, _table.RweardNum, 0, 0);
            // Persists the claimed id before DataValidation, which may advance the chapter and
            // clear the saved list.
            SetJsonHave(_id);
            DataValidation();
            GlobalNotifier.Notify(UITaskUpdate.Name, new UITaskUpdate());
        }
        else if (_table.RweardType == 2)
        {
            DebugGame.LogError("任务：类型错误：异常处理");
            DateHandle.Inst.TaskTaskChapterReceive(true, _id, () =>
            {
            });
        }
    }
    /// <summary>
    /// 前往界面
    /// </summary>
    /// <param name="_id"></param>
    /// <returns></returns>
    public string JumpUI(int _id)
    {
        UIManager.Hide<UITask>();
        var _table = TaskReader.Lookup(_id);
        string name = "";
        DebugGame.LogError("跳转到界面" + _table.Jump);
        switch (_table.Jump)
        {
            case 0:
                UIManager.Show<UIEmploy>(AIManager.Inst.Get_OneAIRefugees());
                break;
            case 10000:
                // Locked features show a hint and return "" without opening anything.
                if (UIProp.Inst.IsUnlockCheckpoint == false)
                {
                    GlobalNotifier.Notify(HintMessageEvent.Name, new HintMessageEvent(1, PublicFunction.ReplaceSwap(UIMainProp.Inst.GetLanguage(10008))));
                    return "";
                }
                UIManager.Show<UILevel>();
                name = nameof(UILevel);
                break;
            case 10001:
                if (UIProp.Inst.IsUnlockCard == false)
                {
                    GlobalNotifier.Notify(HintMessageEvent.Name, new HintMessageEvent(1, UIMainProp.Inst.GetLanguage(10009)));
                    return "";
                }
                UIManager.Show<UICard>();
                name = nameof(UICard);
                GlobalNotifier.Notify(Refresh_UIMain2Event.Name, new Refresh_UIMain2Event(1));
                break;
            case 10002://设备面板
                CameraManager.Inst.CameraMoveRoom(1, 0);
                break;
            // Jump is used as the room id and Tab as the default tab; types 2 and 3 may pick a
            // better room or slot below.
            default://正常的跳转
                int type = _table.TargetType;
                int id = _table.Jump;
                int tab = _table.Tab;
                switch ((TaskType)type)
                {
                    case TaskType.type2:
                        // Target1 holds count, icon key and an optional extra room id; the icon
                        // key is compared against Unitdescript as text.
                        string[] strs = _table.Target1.Split(',');
                        var iconP = strs[1];
                        int currentMin = int.MaxValue;
                        int _roomD = 0;
                        BaseRoom _room = null;
                        if(strs.Length>2)
                        {
                            _roomD =  int.Parse( strs[2]);
                            _room = MapManagerProp.Inst.GetRoom(_roomD);
                        }
                        bool isRoomIn = false;
                        if(_room!=null)
                        {
                            for (int i = 0; i < _room.ContentNum; i++)
                            {
                                var table = TRoomcontentReader.Lookup(_room.GetCurrentContentID(i));
                                if (table.Unitdescript.ToString() == iconP)
                                {
                                    // A slot whose FindAIInstrumentIDForBite is 0 counts as level
                                    // 0, otherwise as its Menulevel.
                                    var level = _room.FindAIInstrumentIDForBite(i) == 0 ? 0 : table.Menulevel;

                                    bool isCensorship = true;
                                    // CensorshipPre 0 means no requirement; otherwise the
                                    // checkpoint level must be above it.
                                    if (table.CensorshipPre != 0)
                                    {
                                     isCensorship = table.CensorshipPre < CheckpointProp.Inst.GetLevel;
                                    }
                                    if (isCensorship)
                                    {
                                        // Among matching slots below the target level, the one
                                        // with the smallest IconIndex is chosen.
                                        if (level < _table.Target2)
                                        {
                                            if (table.IconIndex < currentMin)
                                            {
                                                isRoomIn = true;
                                                id = _roomD;
                                                currentMin = table.IconIndex;
                                                tab = i;
                                            }
                                        }
                                    }
                                }
                            }
                        }    
                        // The Jump room is scanned second. Its first valid slot resets the
                        // selection made in the extra room, so the Jump room wins whenever it has
                        // any candidate. Example: an extra-room slot with IconIndex 2 and a
                        // Jump-room slot with IconIndex 5 give id = Jump and the tab of the second
                        // slot.
                        var room = MapManagerProp.Inst.GetRoom(_table.Jump);
                        for (int i = 0; room != null && i < room.ContentNum; i++)
                        {
                            var table = TRoomcontentReader.Lookup(room.GetCurrentContentID(i));
                            if (table.Unitdescript.ToString() == iconP)
                            {
                                var level = room.FindAIInstrumentIDForBite(i) == 0 ? 0 : table.Menulevel;
                                bool isCensorship = true;
                                if (table.CensorshipPre != 0)
                                {
                                    isCensorship = table.CensorshipPre < CheckpointProp.Inst.GetLevel;
                                }
                                if (isCensorship)
                                {
                                    if (level < _table.Target2)
                                    {
                                        if (isRoomIn)
                                        {
                                            isRoomIn = false;
                                            currentMin = int.MaxValue;
                                            id = _table.Jump;
                                        }
                                        if (table.IconIndex < currentMin)
                                        {
                                            currentMin = table.IconIndex;
                                            tab = i;
                                        }
                                    }
                                }
                            }
                        }
                        break;
                    // In listed room order, the first slot whose FindAIInstrumentIDForBite is 0
                    // wins at once. Otherwise the slot with the lowest Menulevel across all listed
                    // rooms is chosen, and earlier rooms win ties.
                    case TaskType.type3:
                        int _currentMin = int.MaxValue;
                        bool isFinish = false;
                        List<int> _roomD2 = PublicFunction.SplitStringToInt(_table.Target1, ',');
                        foreach (var roomId in _roomD2)
                        {
                            if (isFinish)
                                break;
                            BaseRoom _room2 = MapManagerProp.Inst.GetRoom(roomId);
                            if (_room2 != null)
                            {
                                for (int i = 0; i < _room2.ContentNum; i++)
                                {
                                    var table = TRoomcontentReader.Lookup(_room2.GetCurrentContentID(i));
                                    bool isCensorship = true;
                                    if (table.CensorshipPre != 0)
                                    {
                                        isCensorship = table.CensorshipPre < CheckpointProp.Inst.GetLevel;
                                    }
                                    if (isCensorship)
                                    {
                                        if (_room2.FindAIInstrumentIDForBite(i) == 0)
                                        {
                                            tab = i;
                                            isFinish = true;
                                            id = roomId;
                                            break;
                                        }
                                        else
                                        {
                                            if (_currentMin > table.Menulevel)
                                            {
                                                _currentMin = table.Menulevel;
                                                tab = i;
                                                id = roomId;
                                            }
                                        }
                                    }
                                }
                            }
                        }        
                        break;
                    default:
                        break;
                }
                // The room id and a "task_" tab key are passed to JumpRoom, whose returned name
                // becomes the result.
                name = UIProp.Inst.JumpRoom(id + "", "task_" + tab);
                break;
        }
        return name;
    }
    #endregion    
    #region//功能完成任何发出检验信号
    /// <summary>
    /// True only for ids claimed in the current chapter, since the list is filtered on load and
    /// cleared on advance.
    /// </summary>
    public bool Check_TaskState(int _id)
    {
        return haveTaskList.Contains(_id);
    }
    /// <summary>
    /// Same test as ChangeRed, but it does not set isRed or notify.
    /// </summary>
    public bool Check_CurTaskState()
    {
        if(currentTaskDic.Count>0)
        {
            foreach (var data in currentTaskDic)
            {
                if (data.Value.current >= data.Value.max)
                {
                    return true;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Target count per type: type2 takes field 0 of Target1, types 5 to 14 parse the whole
    /// Target1, type4 is 1, and type3 falls to the default, Target2. A non-numeric Target1 throws
    /// here.
    /// </summary>
    public int GetMaxNum(Task _task)
    {
        int numMax = 0;
        switch ((TaskType)_task.TargetType)
        {
            case TaskType.type2:
                numMax = int.Parse(_task.Target1.Split(',')[0]);
                break;
            case TaskType.type5:
            case TaskType.type6:
            case TaskType.type7:
            case TaskType.type8:
            case TaskType.type9:
            case TaskType.type10:
            case TaskType.type11:
            case TaskType.type12:
            case TaskType.type13:
            case TaskType.type14:
                numMax = int.Parse(_task.Target1);
                break;
            case TaskType.type4:
                numMax = 1;
                break;
            default:
                numMax = _task.Target2;
                break;
        }
        return numMax;
    }
    #endregion

    #region 指引任务
    int GuideTask_timerState;

    public int GuideTask_TimerState { get { return GuideTask_timerState; } }

    /// <summary>
    /// Stores the guide timer state; states 1 to 3 also refresh the main UI.
    /// </summary>
    public void Change_GuideTask_timerState(int _state)
    {
        DebugGame.Log("check guide Switch_GuideTask_timerState " + _state);
        GuideTask_timerState = _state;
        switch (GuideTask_timerState)
        {
            case 0:
                break;
            case 1:
            case 2:
            case 3:
                GlobalNotifier.Notify(Refresh_UIMain2Event.Name, new Refresh_UIMain2Event(14));
                break;
            default:
                break;
        }
        if (GameProp.Inst.IsGuideTemp == false)
        {
            Check_GuidePoint();
        }
    }
    public void Check_GuideState()
    {

    }
    public void Check_GuidePoint()
    {

    }
    #endregion


    #region 任务状态持久在记录
    /// <summary>
    /// Serializes only dynamic-type tasks as "id,current;", for example tasks 5 at 3 and 8 at 1
    /// give "5,3;8,1;". Other types are rebuilt by StaticDealWith on load, so they are not saved.
    /// The map file is written only when _isWrite is true.
    /// </summary>
    public void SetJson(bool _isWrite = false)
    {
        string str2 = "";
        foreach (var item in currentTaskDic)
        {
            var table = TaskReader.Lookup(item.Key);
            TaskType _type = (TaskType)table.TargetType;
            if (IsDynamicData(_type))
            {
                str2 = str2 + item.Key + "," + item.Value.current + ";";
            }
        }
        DebugGame.LogError("存储的任务数据：" + str2);
        MapManagerProp.Inst.GetAttribute().taskJson = str2;
        if (_isWrite)
        {
            MapManagerProp.Inst.WriteMapDateJson();
        }
    }
    /// <summary>
    /// 数据是否是动态
    /// </summary>
    /// <param name="_type"></param>
    /// <returns></returns>
    bool IsDynamicData(TaskType _type)
    {
        if (_type == TaskType.type6 || _type == TaskType.type7 || _type == TaskType.type8
                                || _type == TaskType.type10 || _type == TaskType.type11 || _type == TaskType.type12 || _type == TaskType.type13)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 获取任务状态
    /// </summary>
    public void GetJson()
    {
        var tempStr = MapManagerProp.Inst.GetAttribute().taskJson;
        if (string.IsNullOrEmpty(tempStr))
            return;
        var tempStr2 = tempStr.Split(';');
        foreach (var item in tempStr2)
        {
            if (string.IsNullOrEmpty(item))
                continue;
            List<int> thisStr = PublicFunction.SplitStringToInt(item, ',');
            var id = thisStr[0];
            if (currentTaskDic.ContainsKey(id))
            {
                TaskDate taskD = currentTaskDic[id];
                if (IsDynamicData(taskD.type))
                {
                    taskD.current = thisStr[1];

                }
            }
        }
    }

    /// <summary>
    /// Appends "," + id to the saved haveTask and writes the map file; starting from "" this gives
    /// ",7", whose empty entry GetJsonHave skips.
    /// </summary>
    public void SetJsonHave(int _id)
    {
        string tempStr = MapManagerProp.Inst.GetAttribute().haveTask;
        if (string.IsNullOrEmpty(tempStr))
        {
            tempStr = _id.ToString();
        }
        else
        {
            tempStr = tempStr + "," + _id;
        }
        DebugGame.LogError("存储的任务数据2：" + tempStr);
        MapAttribute map = MapManagerProp.Inst.GetAttribute();
        map.haveTask = map.haveTask + "," + _id;
        MapManagerProp.Inst.WriteMapDateJson();

    }

    /// <summary>
    /// Completes the chapter: it clears the saved and in-memory claimed ids, reports the chapter to
    /// SDKManager, increments and saves the chapter, then refills tasks through DataValidation. It
    /// also runs the chapter-2 time step and the shop unlock for the new chapter.
    /// </summary>
    public void SetJsonHave()
    {
        DebugGame.LogError("存储的任务数据2：完成" + currentChapter);
        MapManagerProp.Inst.GetAttribute().haveTask = "";
        haveTaskList.Clear();
        List<int> assess = new List<int>() { 1,2,3,4,5,6,7,8,9,10,11,12,13,14,15,16,17}; //目标 
        List<int> prevenient = new List<int>() { 64, 65,66,67,68,69,70,71,72,73,74,75,76,77,78,79,80 }; //动机 
        SDKManager.inst.BuryThePoint(currentChapter, assess, prevenient, true); 
        // Incremented before the write so the saved taskChapter is the new chapter.
        currentChapter++;
        MapManagerProp.Inst.GetAttribute().taskChapter = currentChapter;
        MapManagerProp.Inst.WriteMapDateJson();
        DataValidation();
        // Runs after DataValidation, so the tasks of chapter 2 are already active when the time
        // change fires.
        if(currentChapter == 2 && !GuideProp.Inst.Check_Timeline(10))
        {
            TimeManager.Inst.ChangeTime(21, 4);
            GlobalNotifier.Notify(RefreshResEvent.Name, new RefreshResEvent(28, false));
            GlobalNotifier.Notify(UITaskUpdate.Name, new UITaskUpdate(3));
            TimeManager.Inst.SetIsUpdate(true);
        }
        ShopManager.Inst.UnlockTrigger(2, currentChapter);
    }
    public void GetJsonHave()
    {
        // A negative saved chapter is clamped to 0.
        currentChapter = Mathf.Max(0, MapManagerProp.Inst.GetAttribute().taskChapter);
        DebugGame.LogColor("任务：初始化   " + currentChapter + "   " + MapManagerProp.Inst.GetAttribute().taskChapter, 2);
        var tempStr = MapManagerProp.Inst.GetAttribute().haveTask;
        if (string.IsNullOrEmpty(tempStr))
        {
            return;
        }
        var tempStr2 = tempStr.Split(',');
        haveTaskList.Clear();
        // Only ids whose table Chapter equals the current chapter are restored, so ids left from
        // other chapters are dropped; a non-numeric entry makes int.Parse throw.
        var key = TaskReader.GetAllKey();
        List<int> keys = new List<int>();
        foreach (var item in key)
        {
            var table = TaskReader.Lookup(item);
            if (table.Chapter == currentChapter)
            {
                keys.Add(table.ID);
            }
        }
        foreach (var item in tempStr2)
        {
            if (string.IsNullOrEmpty(item))
                continue;
            var thisStr = int.Parse(item);
            if (keys.Contains(thisStr))
            {
                haveTaskList.Add(thisStr);
            }
        }
    }
    #endregion
    /// <summary>
    /// 一键完成当前章节 
    /// </summary>
    public void OneKeyCompleteChapter()
    {
        // Only chapter 0 can be skipped this way.
        if (currentChapter != 0)
            return;
        Debug.LogError("一键完成当前章节");
        // Clearing the active set is needed because SetJsonHave only clears claimed ids; otherwise
        // the chapter 0 tasks would stay active and leave no slot for the next chapter's tasks.
        currentTaskDic.Clear();
        SetJsonHave();//完成一个章节所有任务！！！直接升级到下一章节
    }

    /// <summary>
    /// 获取任务文本
    /// </summary>
    /// <param name="_task"></param>
    /// <returns></returns>
    public string GetText(Task _task)
    {
        string text = "";
        switch ((TaskType)_task.TargetType)
        {
            case TaskType.type2:
                text = UIMainProp.Inst.GetLanguage(800).Replace("{0}", _task.Target1.Split(',')[0]).Replace("{1}",UIMainProp.Inst.GetLanguage(_task.TextID)).Replace("{2}", _task.Target2.ToString());
                break;
            case TaskType.type3:
                text = UIMainProp.Inst.GetLanguage(801).Replace("{1}", UIMainProp.Inst.GetLanguage(_task.TextID)).Replace("{2}", _task.Target2.ToString());
                break;
            case TaskType.type4:
                text = UIMainProp.Inst.GetLanguage(802).Replace("{1}", UIMainProp.Inst.GetLanguage(_task.TextID));
                break;
            case TaskType.type5:
                text = UIMainProp.Inst.GetLanguage(803).Replace("{0}", (_task.Target1).ToString());
                break;
            case TaskType.type6:
                text = UIMainProp.Inst.GetLanguage(804).Replace("{0}", (_task.Target1).ToString());
                break;
            case TaskType.type7:
                text = UIMainProp.Inst.GetLanguage(805).Replace("{0}", (_task.Target1).ToString());
                break;
            case TaskType.type8:
                text = UIMainProp.Inst.GetLanguage(806).Replace("{0}", (_task.Target1).ToString());
                break;
            case TaskType.type9:
                text = UIMainProp.Inst.GetLanguage(807).Replace("{0}", (_task.Target1).ToString()).Replace("{2}", _task.Target2.ToString());
                break;
            case TaskType.type10:
                text = UIMainProp.Inst.GetLanguage(808).Replace("{0}", (_task.Target1).ToString());
                break;
            case TaskType.type11:
                text = UIMainProp.Inst.GetLanguage(809).Replace("{0}", (_task.Target1).ToString());
                break;
            case TaskType.type12:
                text = UIMainProp.Inst.GetLanguage(810).Replace("{0}", (_task.Target1).ToString());
                break;
            case TaskType.type13:
                text = UIMainProp.Inst.GetLanguage(811).Replace("{0}", (_task.Target1).ToString()).Replace("{1}",UIMainProp.Inst.GetLanguage(_task.TextID));
                break;
            case TaskType.type14:
                text = UIMainProp.Inst.GetLanguage(10018);
                break;
            default:
                break;
        }
        return text;
    }
}
