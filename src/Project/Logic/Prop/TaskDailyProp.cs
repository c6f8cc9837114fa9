/*
 * Keeps daily and weekly tasks and their activity chests in memory and persists them as strings on
 * the attribute object returned by MapManagerProp.Inst.GetAttribute(). Table rows are loaded into
 * dictionaries, and the two task types are split into today's and this week's sets. Claimed IDs
 * and progress are then restored from the stored strings. Game events raise progress through
 * TaskJudgment, and each change is saved and turned into red-dot notifications. JudgeTodayTime and
 * IsWithinThisWeek set isToday and isWeek, which Awake reads to choose between resetting a period
 * and restoring it. Claiming a chest goes through a network post, and the callback grants the
 * reward and records the claim.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class TaskDailyProp
{
    /// <summary>
    /// Shared instance. Several methods reach state through Inst instead of this, so they assume
    /// this object is that instance.
    /// </summary>
    public static readonly TaskDailyProp Inst = Singleton<TaskDailyProp>.Inst;
    /// <summary>
    /// IDs of tasks marked by CompleteDailyTask and mirrored into dailyTaskjudge. ChangeRed treats
    /// a full task whose ID is not listed here as still claimable.
    /// </summary>
    public List<int> completedDailyTaskList = new List<int>(); //完成的每日任务
    public List<int> completedWeekTaskList = new List<int>(); //完成每周任务

    /// <summary>
    /// Chest IDs recorded by ActTaskJudge and mirrored into dailyActjudge and weekActjudge. Daily
    /// chests use IDs 1–5 and weekly chests 6–10, going by the slot lists in ActTaskJudge.
    /// </summary>
    public List<int> completedDailyActivityTaskList = new List<int>(); //完成的每日任务活动宝箱
    public List<int> completedWeekActivityTaskList = new List<int>(); //完成每周任务活动宝箱

    /// <summary>
    /// Every task row, keyed by 1-based table index and filled once by InitData.
    /// GetJsonDailyComplete reads ActivityValue from it even after a reset has rebuilt the current
    /// sets.
    /// </summary>
    private Dictionary<int, DilyTaskData> currentTaskDic = new Dictionary<int, DilyTaskData>();

    /// <summary>
    /// Rebuilt by LoadTaskTables on every reset, so a reset starts from fresh objects with
    /// ProcessValue 0.
    /// </summary>
    private Dictionary<int, DilyTaskData> taskDic = new Dictionary<int, DilyTaskData>();
    private Dictionary<int, DialyTaskChest> currentActivityDic = new Dictionary<int, DialyTaskChest>();
    private Dictionary<int, DialyTaskChest> activityDic = new Dictionary<int, DialyTaskChest>();
    /// <summary>
    /// Holds the same DilyTaskData objects as the dictionary it was filled from, so progress
    /// written through TaskJudgment or GetJson lives in those shared objects.
    /// </summary>
    public Dictionary<int, DilyTaskData> CurrentDailyTaskDic = new Dictionary<int, DilyTaskData>(); //今日的数据
    public Dictionary<int, DilyTaskData> CurrentWeekTaskDic = new Dictionary<int, DilyTaskData>(); //周的数据

    /// <summary>
    /// Chest rows with TaskType 0, keyed by table index. GetActivityRweardCount reads rewards from
    /// it.
    /// </summary>
    public Dictionary<int, DialyTaskChest>
        DailyTaskActivityDic = new Dictionary<int, DialyTaskChest>(); //今日的数据某个活跃度宝箱ID具体的宝箱信息

    public Dictionary<int, DialyTaskChest>
        WeekTaskActivityDic = new Dictionary<int, DialyTaskChest>(); //周的数据某个活跃度宝箱ID具体的宝箱信息

    public List<DilyTaskData> currentTaskDicList;

    public Dictionary<int, DilyTaskData> currentDailyTaskDicTemp = new Dictionary<int, DilyTaskData>();
    /// <summary>
    /// Set to 0 on daily reset. GetJsonDailyComplete adds the ActivityValue of each restored task,
    /// so an ID stored twice is counted twice.
    /// </summary>
    public int dailyActivityValue; //今日的活跃度
    public int weekActivityValue; //本周活跃度
    
    /// <summary>
    /// Holds the result for whichever task type ChangeRed checked last.
    /// </summary>
    public bool isRed; //判断任务界面红点，可领取任务
    public bool IsOnlineRefresh = false; //是否跨越了刷新的时间点
    public bool isToday; // 判断是否是今天
    public bool isWeek; //判断是否是周几
    public int redDailyNum; //日常任务
    public int redWeekNum; //周常任务
    /// <summary>
    /// Week end timestamp in seconds, written by IsWithinThisWeek. SetWeekTimeOnline compares new
    /// values against it and resets the week when they differ.
    /// </summary>
    public long timeWeekOnline = 0; //时间整合，确定是属于哪个一周

    public bool UIShowPriority = false;    //主界面显示优先级，等级小于某个数的时候，不显示。
    public bool dailyRedIsShow;   //每日任务红点状态
    public bool weekRedIsShow;    //周任务红点状态

    /// <summary>
    /// False while TaskJudgment walks the daily set, true for the weekly set.
    /// </summary>
    private bool isDailyOrWeek;
    /// <summary>
    /// Counts type9 updates between forced saves in TaskJudgment. Daily and weekly calls share this
    /// counter.
    /// </summary>
    private int Dienum;

    /// <summary>
    /// 根据数量生成每日任务和活跃度宝箱
    /// </summary>
    public void Awake()
    {
        // Resets run before InitData. A reset loads the tables and fills its current set itself,
        // and InitData fills a set only when its flag is true, so each set is filled exactly once
        // and the Add calls never meet duplicate keys.
        if (!isToday) ResetDailyJson();
        if (!isWeek) ResetWeekJson();
        // Must come before the restore calls, because GetJsonDailyComplete indexes currentTaskDic,
        // which InitData fills. After a reset the stored strings are empty, so the restore calls
        // return early.
        InitData();
        GetJsonDailyComplete(0); // 获取已经完成的每日任务
        GetJsonDailyComplete(1); // 获取已经完成的周任务
        GetJsonActComplete(0); // 获取已经领取的每日任务活跃度宝箱
        GetJsonActComplete(1); // 获取已经领取的周任务活跃度宝箱
        // Runs after the current sets are filled. Stored progress for an ID missing from the set
        // is dropped.
        GetJson(0); //获取每日任务的json进度
        GetJson(1); //获取每周任务的json进度
        ChangeRed(0); //每日任务红点
        ChangeRed(1); //每周任务红点
        // Reports the type1 event for the daily set on startup. TaskJudgment returns at once if
        // tasks are locked, and it skips the task if it is already full or claimed.
        Inst.TaskJudgment(TaskDailyType.type1, 1, 0);
    }

    /// <summary>
    /// 根据任务和类型得到奖励数量
    /// </summary>
    /// <param name="ID">ID</param>
    /// <param name="TaskType">任务类型 0. 每日 1.每周</param>
    public List<int> GetActivityRweardCount(int ID, int TaskType)
    {
        // Builds the reward amounts from the chest's RweardValue. If RweardType has one entry, the
        // whole value is parsed as one int. Otherwise each comma item is parsed. For example, type
        // "1,2" with value "50,3" gives [50, 3]. A TaskType other than 0 or 1 gives an empty list,
        // and an ID that is not in the dictionary throws KeyNotFoundException.
        List<int> CountList = new List<int>();
        if (TaskType == 0)
        {
            if (DailyTaskActivityDic[ID].RweardType.Split(',').Length == 1)
            {
                CountList.Add(int.Parse(DailyTaskActivityDic[ID].RweardValue));
            }
            else
            {
                foreach (var item in DailyTaskActivityDic[ID].RweardValue.Split(','))
                {
                    CountList.Add(int.Parse(item));
                }
            }
        }
        else if (TaskType == 1)
        {
            if (WeekTaskActivityDic[ID].RweardType.Split(',').Length == 1)
            {
                CountList.Add(int.Parse(WeekTaskActivityDic[ID].RweardValue));
            }
            else
            {
                foreach (var item in WeekTaskActivityDic[ID].RweardValue.Split(','))
                {
                    CountList.Add(int.Parse(item));
                }
            }
        }

        // GetActivityRewards reads index 0 as diamonds and index 1 as gold, so a chest with a
        // single value fails there.
        return CountList;
    }

    //每日任务初始化
    public void ResetDailyJson()
    {
        // Blanks the persisted strings and writes them before clearing memory, so a restore after
        // this finds nothing.
        dailyActivityValue = 0;
        MapManagerProp.Inst.GetAttribute().dailyActjudge = "";
        MapManagerProp.Inst.GetAttribute().dailyTask = "";
        MapManagerProp.Inst.GetAttribute().dailyTaskjudge = "";
        MapManagerProp.Inst.WriteMapDateJson();
        completedDailyTaskList.Clear();
        completedDailyActivityTaskList.Clear();

        CurrentDailyTaskDic.Clear();
        DailyTaskActivityDic.Clear();
        currentDailyTaskDicTemp.Clear();

        // Creates new task objects with zero progress. Weekly entries keep their own objects,
        // because clearing taskDic removes only its references.
        LoadTaskTables();
        InitDailyData(taskDic, activityDic);
        DateHandle.Inst.KeepTimeCalculateRefresh();
        // Sets the type1 task again at once, so a new day starts with that task done and the red
        // dot recomputed.
        Inst.TaskJudgment(TaskDailyType.type1, 1, 0);
        ChangeRed(0);
    }

    /// <summary>
    /// 从表重新读取全部每日/每周任务与宝箱
    /// </summary>
    private void LoadTaskTables()
    {
        // Rows are looked up by index i+1 and stored under that key. The restore methods check
        // stored IDs against the table's ID field and then use them as these keys, so they rely on
        // each row's ID matching its index.
        taskDic.Clear();
        activityDic.Clear();
        for (int i = 0; i < TaskDailyReader.dataCount; i++)
        {
            var data = TaskDailyReader.Lookup(i + 1);
            var task = new DilyTaskData(data.ActivityValue, data.TaskType,
                UIMainProp.Inst.GetLanguage(data.TaskTitle),
                data.TotalValue, (TaskDailyType)data.DaliyType, data.JumpIndex);

            taskDic.Add(i + 1, task);
        }

        for (int i = 0; i < TaskDailyActivityReader.dataCount; i++)
        {
            var data = TaskDailyActivityReader.Lookup(i + 1);
            var activity = new DialyTaskChest(data.ID, data.TaskType, data.ActivityValue, data.RweardType,
                data.RweardValue);

            activityDic.Add((i + 1), activity);
        }
    }

    //每周任务初始化
    public void ResetWeekJson()
    {
        // Same sequence as ResetDailyJson, but for the weekly strings and sets. It does not fire
        // TaskJudgment.
        weekActivityValue = 0;
        MapManagerProp.Inst.GetAttribute().weekTaskjudge = "";
        MapManagerProp.Inst.GetAttribute().weekTask = "";
        MapManagerProp.Inst.GetAttribute().weekActjudge = "";
        MapManagerProp.Inst.WriteMapDateJson();
        completedWeekTaskList.Clear();
        completedWeekActivityTaskList.Clear();
        CurrentWeekTaskDic.Clear();
        WeekTaskActivityDic.Clear();
        LoadTaskTables();
        InitWeekData(taskDic, activityDic);
        DateHandle.Inst.KeepTimeCalculateRefresh();
        ChangeRed(1);
    }

    /// <summary>
    /// 领取活跃度奖励
    /// </summary>
    /// <param name="ID">ID活跃度宝箱的ID 从1开始</param>
    /// <param name="TaskType">任务类型 0：每日 1：每周</param>
    public void GetActivityRewards(int ID, int TaskType, Action _ac)
    {
        // UINet is hidden only inside the post callbacks, so it stays up until the post reports
        // back.
        UIManager.Show<UINet>();
        if (TaskType == 0)
            DateHandle.Inst.PostTaskDailyOrWeekTaskReceive(() =>
            {
                // Diamonds come from reward value 0. Gold is value 1 times 2 times
                // GetProfitPerHour, so value 3 with profit 100 flies 600 gold.
                DoTweenManager.Inst.UITween_Ueattifly((int)ResourceType.钻石, GetActivityRweardCount(ID, 0)[0], 0, 0);
                DoTweenManager.Inst.UITween_Ueattifly((int)ResourceType.金币,
                    Inst.GetActivityRweardCount(ID, 0)[1] * 2 * MapManagerProp.Inst.GetProfitPerHour(), 0, 0);
                
                // Marks the chest claimed and saves it, then raises the daily and main-page
                // red-dot events before running the caller's action.
                Inst.ActTaskJudge(ID, 0);
                GlobalNotifier.Notify(EventProp.RefreshResEvent.Name,new EventProp.RefreshResEvent((int)EventProp.RefreshResEvent.RefreshType.DailyTaskRedDot));
                GlobalNotifier.Notify(EventProp.RefreshResEvent.Name,new EventProp.RefreshResEvent((int)EventProp.RefreshResEvent.RefreshType.MainPageTaskRedDot));
                _ac?.Invoke();
                UIManager.Hide<UINet>();
            }, TaskType == 0, ID * 20);
        else
            DateHandle.Inst.PostTaskDailyOrWeekTaskReceive(() =>
            {
                DoTweenManager.Inst.UITween_Ueattifly((int)ResourceType.钻石, GetActivityRweardCount(ID, 1)[0], 0, 0);
                DoTweenManager.Inst.UITween_Ueattifly((int)ResourceType.金币,
                    Inst.GetActivityRweardCount(ID, 1)[1] * 2 * MapManagerProp.Inst.GetProfitPerHour(), 0, 0);
                Inst.ActTaskJudge(ID, 1);
                GlobalNotifier.Notify(EventProp.RefreshResEvent.Name,new EventProp.RefreshResEvent((int)EventProp.RefreshResEvent.RefreshType.WeeklyTaskRedDot));
                GlobalNotifier.Notify(EventProp.RefreshResEvent.Name,new EventProp.RefreshResEvent((int)EventProp.RefreshResEvent.RefreshType.MainPageTaskRedDot));
                _ac?.Invoke();
                UIManager.Hide<UINet>();
            }, TaskType == 0, (ID - 5) * 20);
    }

    /// <summary>
    /// 数据统计
    /// </summary>
    /// <param name="ID"></param>
    public void ActTaskJudge(int ID, int TaskType)
    {
        // A chest already in the list returns at once without reporting or saving, so a repeated
        // claim has no effect on stored data.
        if (TaskType == 0)
        {
            if (!completedDailyActivityTaskList.Contains(ID))
            {
                var slotIdList = new List<int> { 1, 2, 3, 4, 5 };
                var pointIdList = new List<int> { 1184, 1186, 1188, 1190, 1192 };
                // Sends the chest ID with parallel slot and point lists. Daily chests use slots
                // 1–5 and weekly chests slots 6–10.
                SDKManager.inst.BuryThePoint(ID, slotIdList, pointIdList, false);

                completedDailyActivityTaskList.Add(ID);
            } else return;
        }
        else
        {
            if (!completedWeekActivityTaskList.Contains(ID))
            {
                var slotIdList = new List<int> { 6, 7, 8, 9, 10 };
                var pointIdList = new List<int> { 1218, 1220, 1222, 1224, 1226 };
                SDKManager.inst.BuryThePoint(ID, slotIdList, pointIdList, false);

                completedWeekActivityTaskList.Add(ID);
            } else return;
        }

        // The local str only feeds the log line below.
        var str = "";
        if (TaskType == 0)
            str = MapManagerProp.Inst.GetAttribute().dailyActjudge;
        else
            str = MapManagerProp.Inst.GetAttribute().weekActjudge;
        if (string.IsNullOrEmpty(str))
            str = ID.ToString();
        else
            str = str + "," + ID.ToString();
        DebugGame.LogError("存储的数据是2：" + str);
        if (TaskType == 0)
        {
            // The saved string always gets "," plus the ID appended, so it goes from "" to ",3" to
            // ",3,5". The readers skip the empty segment before the first comma.
            MapManagerProp.Inst.GetAttribute().dailyActjudge =
                MapManagerProp.Inst.GetAttribute().dailyActjudge + "," + ID.ToString();
        }
        else
        {
            MapManagerProp.Inst.GetAttribute().weekActjudge =
                MapManagerProp.Inst.GetAttribute().weekActjudge + "," + ID.ToString();
        }

        MapManagerProp.Inst.WriteMapDateJson();
    }

    //跨天会进行任务内存的清理
    private void InitDailyData(Dictionary<int, DilyTaskData> currentTaskDic,
        Dictionary<int, DialyTaskChest> currentActivityDic)
    {
        //当天任务初始化
        foreach (var data in currentTaskDic)
        {
            if (data.Value.TaskType == 0)
                CurrentDailyTaskDic.Add(data.Key, data.Value);
        }

        foreach (var data in currentActivityDic)
        {
            if (data.Value.TaskType == 0)
                DailyTaskActivityDic.Add(data.Key, data.Value);
        }
    }

    //周的任务存储
    private void InitWeekData(Dictionary<int, DilyTaskData> currentTaskDic,
        Dictionary<int, DialyTaskChest> currentActivityDic)
    {
        foreach (var data in currentTaskDic.Where(obj => obj.Value.TaskType == 1))
        {
            CurrentWeekTaskDic.Add(data.Key, data.Value);
        }

        Debug.Log("CurrentWeekTaskDic" + CurrentWeekTaskDic.Count);
        foreach (var data in currentActivityDic.Where(obj => obj.Value.TaskType == 1))
        {
            WeekTaskActivityDic.Add(data.Key, data.Value);
        }
    }

    /// <summary>
    /// //初始数据
    /// </summary>
    public void InitData()
    {
        // Fills the fields with Add, so a second call on the same instance throws on key 1.
        for (int i = 0; i < TaskDailyReader.dataCount; i++)
        {
            var data = TaskDailyReader.Lookup(i + 1);
            var task = new DilyTaskData(data.ActivityValue, data.TaskType,
                UIMainProp.Inst.GetLanguage(data.TaskTitle),
                data.TotalValue, (TaskDailyType)data.DaliyType, data.JumpIndex);

            currentTaskDic.Add(i + 1, task);
        }

        for (int i = 0; i < TaskDailyActivityReader.dataCount; i++)
        {
            var data = TaskDailyActivityReader.Lookup(i + 1);
            var activity = new DialyTaskChest(data.ID, data.TaskType, data.ActivityValue, data.RweardType,
                data.RweardValue);

            currentActivityDic.Add((i + 1), activity);
            Debug.Log("currentActivityDic" + currentActivityDic.Count);

            Debug.Log("currentActivityDic" + currentActivityDic[i + 1].RweardType);
        }

        // Only the periods that were not reset are filled here from the fresh rows.
        if (isToday)
            InitDailyData(currentTaskDic, currentActivityDic);
        if (isWeek)
            InitWeekData(currentTaskDic, currentActivityDic);
    }

    /// <summary>
    /// 获取每日任务活跃度宝箱领取情况
    /// </summary>
    public void GetJsonActComplete(int TaskType)
    {
        // Restores claimed chest IDs from the string ActTaskJudge writes. For example, ",3,5"
        // splits into "", "3" and "5", giving 3 and 5. IDs not found among the table's ID fields
        // are ignored, and a non-numeric segment makes int.Parse throw.
        string str = "";
        if (TaskType == 0)
            str = MapManagerProp.Inst.GetAttribute().dailyActjudge;
        else
            str = MapManagerProp.Inst.GetAttribute().weekActjudge;
        if (string.IsNullOrEmpty(str)) return;
        string[] str1 = str.Split(',');
        DebugGame.Log("Act获取数据" + str);

        var allId = TaskDailyActivityReader.GetAllKey();

        List<int> actIDList = new List<int>();
        foreach (var id in allId)
        {
            var table = TaskDailyActivityReader.Lookup(id);
            actIDList.Add(table.ID);
        }

        foreach (var data in str1)
        {
            if (!string.IsNullOrEmpty(data))
            {
                var idx = int.Parse(data);
                if (TaskType == 0)
                {
                    if (actIDList.Contains(idx))
                        completedDailyActivityTaskList.Add(idx);
                }
                else
                {
                    if (actIDList.Contains(idx))
                        completedWeekActivityTaskList.Add(idx);
                }
            }
        }

        DebugGame.Log("CompletedTaskList" + completedDailyTaskList.Count);
    }

    /// <summary>
    /// 获取已经完成的每日任务数据
    /// </summary>
    public void GetJsonDailyComplete(int TaskType)
    {
        // Restores completed task IDs from the string CompleteDailyTask or CompleteWeekTask
        // writes, and adds each task's ActivityValue to the matching total. The list and totals
        // are added to rather than cleared, so this expects to run once after they are emptied.
        var str = "";
        if (TaskType == 0)
            str = MapManagerProp.Inst.GetAttribute().dailyTaskjudge;
        else
            str = MapManagerProp.Inst.GetAttribute().weekTaskjudge;

        if (string.IsNullOrEmpty(str)) return;
        string[] str1 = str.Split(',');

        DebugGame.Log("DailyCompleteTask获得每日任务" + str);

        var allId = TaskDailyReader.GetAllKey();
        List<int> taskIDList = new List<int>();
        foreach (var id in allId)
        {
            var table = TaskDailyReader.Lookup(id);
            taskIDList.Add(table.ID);
        }

        foreach (var data in str1)
        {
            if (!string.IsNullOrEmpty(data))
            {
                var idx = int.Parse(data);
                if (TaskType == 0)
                {
                    if (taskIDList.Contains(idx))
                    {
                        completedDailyTaskList.Add(idx);
                        // Looks up the stored ID as a currentTaskDic key, which is the table
                        // index.
                        dailyActivityValue += currentTaskDic[idx].ActivityValue;
                    }
                }
                else
                {
                    if (taskIDList.Contains(idx))
                    {
                        completedWeekTaskList.Add(idx);
                        weekActivityValue += currentTaskDic[idx].ActivityValue;
                    }
                }
            }
        }

        DebugGame.Log("CompletedTaskList" + completedDailyTaskList.Count);
    }

    /// <summary>
    /// 每日任务进度条
    /// </summary>
    public void GetJson(int TaskType)
    {
        // Parses the "id,progress;" format SetJson writes. For example, "1,1;2,3;" sets task 1 to
        // 1 and task 2 to 3. The trailing empty segment is skipped.
        string str;
        if (TaskType == 0)
            str = MapManagerProp.Inst.GetAttribute().dailyTask;
        else
            str = MapManagerProp.Inst.GetAttribute().weekTask;
        DebugGame.Log("Taskdata        TaskType" + TaskType + str);
        if (string.IsNullOrEmpty(str)) return;

        string[] str1 = str.Split(';');
        foreach (var data in str1)
        {
            if (!string.IsNullOrEmpty(data))
            {
                // Element 0 is the task key and element 1 the saved progress.
                var valueDic = PublicFunction.SplitStringToInt(data, ',');
                var idx = valueDic[0];
                if (TaskType == 0)
                {
                    if (CurrentDailyTaskDic.ContainsKey(idx))
                        CurrentDailyTaskDic[idx].ProcessValue = valueDic[1];
                }
                else
                {
                    if (CurrentWeekTaskDic.ContainsKey(idx))
                        CurrentWeekTaskDic[idx].ProcessValue = valueDic[1];
                }
            }
        }
    }

    /// <summary>
    /// Adds _num progress to every task in the chosen set whose table type equals _type, skipping
    /// claimed or already full tasks. TaskType 0 picks the daily set and any other value the weekly
    /// set. The red dot is recomputed only if at least one task changed.
    /// </summary>
    public void TaskJudgment(TaskDailyType _type, int _num, int TaskType = 0)
    {
        if (!UIProp.Inst.IsUnlockDailyAndWeekTask)
        {
            return;
        }

        bool isRedBoolChangeFlag = false;
        Dictionary<int, DilyTaskData> taskDicTemp;
        if (TaskType == 0)
        {
            taskDicTemp = CurrentDailyTaskDic;
            isDailyOrWeek = false;
        }
        else
        {
            taskDicTemp = CurrentWeekTaskDic;
            DebugGame.Log("抽奖");
            DebugGame.Log("_taskDicTemp" + taskDicTemp.Count);
            isDailyOrWeek = true;
        }

        foreach (var idx in taskDicTemp)
        {
            // The type is read from the table row again, not from the DilyTaskData.DaliyType
            // field.
            if (TaskDailyReader.Lookup(idx.Key).DaliyType == (int)_type)
            {
                DebugGame.Log("成功进来+1");
                //判断任务是否完成
                if (!isDailyOrWeek)
                {
                    if (completedDailyTaskList.Contains(idx.Key)) continue;
                    if (idx.Value.ProcessValue >= idx.Value.TotalValue) continue;
                }
                else
                {
                    DebugGame.Log("completedWeekTaskList.Contains((int)_type)" +
                                  completedWeekTaskList.Contains((int)_type));
                    DebugGame.Log((int)_type);
                    if (completedWeekTaskList.Contains(idx.Key)) continue;
                    if (idx.Value.ProcessValue >= idx.Value.TotalValue) continue;
                }

                isRedBoolChangeFlag = true;

                //计算完成任务是否符合要求
                switch (_type)
                {
                    case TaskDailyType.type1:
                        // type1 is set to 1 outright, whatever _num is.
                        idx.Value.ProcessValue = 1;

                        //播点
                        SDKManager.inst.BuryThePoint(1163);
                        break;
                    case TaskDailyType.type2:
                    case TaskDailyType.type3:
                    case TaskDailyType.type4:
                    case TaskDailyType.type5:
                    case TaskDailyType.type6:
                    case TaskDailyType.type7:
                    case TaskDailyType.type8:
                    case TaskDailyType.type9:
                        //各种条件
                        idx.Value.ProcessValue += _num;
                        //下面代表任务列表到达A个进度，其中A=数据表配置的上限
                        if (idx.Value.ProcessValue >= idx.Value.TotalValue)
                        {
                            DebugGame.Log("成功进来+2");
                            DebugGame.Log("任务结果idx.Key" + idx.Key);

                            // Clamps at the target, so a task at 8/10 given 5 ends at 10, not 13.
                            // When a task first becomes full, BuryThePoint receives its key with
                            // the 15-slot lists.
                            idx.Value.ProcessValue = idx.Value.TotalValue;

                            var slotIdList = new List<int> { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15 };
                            var pointIdList = new List<int>
                            {
                                1163, 1166, 1169, 1172, 1175, 1178, 1181, 1194, 1197, 1120, 1203, 1206, 1209, 1212, 1215
                            };
                            SDKManager.inst.BuryThePoint(idx.Key, slotIdList, pointIdList, false);
                        }

                        break;
                }

                //红点刷新通知
                GlobalNotifier.Notify(EventProp.UITaskDailyUpdate.Name,
                    new EventProp.UITaskDailyUpdate(0)); // 每条任务的进度变化通知

                //每日十次写入
                if (_type == TaskDailyType.type9)
                {
                    //假设剩余点击结束是满足25次即刷新
                    if (idx.Value.TotalValue - idx.Value.ProcessValue <= 25)
                        SetJson(TaskType);

                    Dienum++;
                    if (Dienum > 25)
                    {
                        Dienum = 0;
                        SetJson(TaskType);
                    }
                }
                else
                {
                    // All other types save the whole set on each update.
                    SetJson(TaskType);
                }
            }
        }

        if (isRedBoolChangeFlag)
            ChangeRed(TaskType);
    }

    /// <summary>
    /// 返回每日的活跃度
    /// </summary>
    public int GetDailyActivityValue(int Id)
    {
        // Throws KeyNotFoundException for an ID outside today's set, such as a weekly task key.
        return CurrentDailyTaskDic[Id].ActivityValue;
    }

    public int GetWeekActivityValue(int Id)
    {
        return CurrentWeekTaskDic[Id].ActivityValue;
    }


    /// <summary>
    /// 完成一个任务
    /// </summary>
    /// <param name="_id"></param>
    public void CompleteDailyTask(int _id)
    {
        DebugGame.Log("CompleteDailyTask" + _id);
        // A duplicate ID returns without saving. As in ActTaskJudge, the stored string gets ","
        // plus the ID appended and the local str only feeds the log.
        if (completedDailyTaskList.Contains(_id))
        {
            return;
        }

        completedDailyTaskList.Add(_id);
        var str = MapManagerProp.Inst.GetAttribute().dailyTaskjudge;
        if (string.IsNullOrEmpty(str))
            str = _id.ToString();
        else
            str = str + "," + _id.ToString();
        DebugGame.LogError("存储的任务是数据：" + str);
        //存储增加一组数据
        MapManagerProp.Inst.GetAttribute().dailyTaskjudge =
            MapManagerProp.Inst.GetAttribute().dailyTaskjudge + "," + _id.ToString();
        MapManagerProp.Inst.WriteMapDateJson();
    }

    //完成每周任务
    public void CompleteWeekTask(int _id)
    {
        // Weekly counterpart of CompleteDailyTask, writing weekTaskjudge instead.
        DebugGame.Log("CompleteWeekTask" + _id);
        if (completedWeekTaskList.Contains(_id))
        {
            return;
        }

        completedWeekTaskList.Add(_id);
        var str = MapManagerProp.Inst.GetAttribute().weekTaskjudge;
        if (string.IsNullOrEmpty(str))
            str = _id.ToString();
        else
            str = str + "," + _id.ToString();
        DebugGame.LogError("存储的任务是数据：" + str);
        MapManagerProp.Inst.GetAttribute().weekTaskjudge =
            MapManagerProp.Inst.GetAttribute().weekTaskjudge + "," + _id.ToString();
        MapManagerProp.Inst.WriteMapDateJson();
    }

    /// <summary>
    /// Opens the screen named by the task's JumpIndex and returns that screen's name. It returns ""
    /// when a lock check fails, for Lobby, and for a JumpIndex no case matches. The seven-day
    /// screen is hidden first in every case.
    /// </summary>
    public string JumpUI(DilyTaskData _table)
    {
        UIManager.Hide<UIActivitySevenDay>();
        string str = "";
        DebugGame.LogError("跳转界面是" + _table.JumpIndex);
        switch (_table.JumpIndex)
        {
            case TaskDailyProp.JumpUIIndex.LookBubble:
                // A failed lock check shows a hint and returns before UITaskDaily is hidden, so
                // the task screen stays open.
                if (!UIProp.Inst.IsUnlockCheckpoint)
                {
                    UIMainProp.Inst.ShowHintText(UIMainProp.Inst.GetLanguage(QuickLanguage.temp));
                    return "";
                }
                else
                {
                    UIManager.Hide<UITaskDaily>();
                    UIManager.Show<UILevel>();
                    str = "UILevel";
                }

                break;
            case TaskDailyProp.JumpUIIndex.GoToShop:
                if (!UIProp.Inst.IsUnlockShop)
                {
                    UIMainProp.Inst.ShowHintText(UIMainProp.Inst.GetLanguage(TextID.ShopUnlockTips));
                    return "";
                }
                else
                {
                    UIManager.Hide<UITaskDaily>();
                    UIManager.Show<UIShop>();
                    str = "UIShop";
                }

                break;
            case TaskDailyProp.JumpUIIndex.OpenStorage:
                if (!UIProp.Inst.IsUnlockScience)
                {
                    UIMainProp.Inst.ShowHintText(UIMainProp.Inst.GetLanguage(TextID.ScienceUnlockTips));
                    return "";
                }
                else
                {
                    UIManager.Hide<UITaskDaily>();
                    UIManager.Show<UITechnology>(1);
                    str = "UITechnology";
                }

                break;
            case TaskDailyProp.JumpUIIndex.RuinRuin:
                // Unlike the other cases, the task screen is hidden before the lock check, so it
                // closes even when the jump is refused.
                UIManager.Hide<UITaskDaily>();
                if (!UIProp.Inst.IsUnlockScience)
                {
                    UIMainProp.Inst.ShowHintText(UIMainProp.Inst.GetLanguage(TextID.ScienceUnlockTips));
                    return "";
                }
                else
                {
                    // If STTwoUnlockState is false, technology page 1 opens and ShowSTTwoUnlock
                    // runs. Otherwise page 2 opens directly.
                    if (!ScienceManage.Inst.STTwoUnlockState)
                    {
                        UIManager.Show<UITechnology>(1);
                        ScienceManage.Inst.ShowSTTwoUnlock();
                    }
                    else
                    {
                        UIManager.Show<UITechnology>(2);
                    }

                    str = "UITechnology";
                }

                break;
            case TaskDailyProp.JumpUIIndex.Lobby:
                UIManager.Hide<UITaskDaily>();
                break;
            case TaskDailyProp.JumpUIIndex.ReceiveAwards:
                if (ProsperityProp.Inst.IsDaily)
                {
                    UIManager.Hide<UITaskDaily>();
                    UIManager.Show<UIDailyPaper>();
                    str = "UIDailyPaper";
                }
                else
                {
                    UIMainProp.Inst.ShowHintText(UIMainProp.Inst.GetLanguage(QuickLanguage.temp));
                    return "";
                }

                break;
            case TaskDailyProp.JumpUIIndex.DiveInstancePort:
                // Needs both the checkpoint unlock and the instance port unlock, and both failures
                // show the same hint.
                if (!UIProp.Inst.IsUnlockCheckpoint)
                {
                    UIMainProp.Inst.ShowHintText(UIMainProp.Inst.GetLanguage(TextID.InstanceUnlockTips));
                    return "";
                }

                if (!InstancePortProp.Inst.IsInstancePortUnlock())
                {
                    UIMainProp.Inst.ShowHintText(UIMainProp.Inst.GetLanguage(TextID.InstanceUnlockTips));
                    return "";
                }

                UIManager.Hide<UITaskDaily>();
                // UILevel is shown before UIInstancePort, so UIInstancePort is opened last.
                UIManager.Show<UILevel>();
                UIManager.Show<UIInstancePort>();
                str = "UIInstancePort";

                break;
        }

        return str;
    }

    //红点机制变化
    public void ChangeRed(int TaskType)
    {
        // isRed is true when any task in the set is full but not yet claimed. For example,
        // progress 5/5 with the ID absent from the completed list turns it on. The type's red-dot
        // event and the main-page event are raised even when nothing changed.
        isRed = false;
        if (TaskType == 0)
        {
            foreach (var idx in CurrentDailyTaskDic)
            {
                if (idx.Value.ProcessValue >= idx.Value.TotalValue && !completedDailyTaskList.Contains(idx.Key))
                {
                    isRed = true;
                    break;
                }
            }

            GlobalNotifier.Notify(EventProp.RefreshResEvent.Name,
                new EventProp.RefreshResEvent((int)EventProp.RefreshResEvent.RefreshType.DailyTaskRedDot));
        }
        else
        {
            foreach (var idx in CurrentWeekTaskDic)
            {
                if (idx.Value.ProcessValue >= idx.Value.TotalValue && !completedWeekTaskList.Contains(idx.Key))
                {
                    isRed = true;
                    break;
                }
            }

            GlobalNotifier.Notify(EventProp.RefreshResEvent.Name,
                new EventProp.RefreshResEvent((int)EventProp.RefreshResEvent.RefreshType.WeeklyTaskRedDot));
        }

        GlobalNotifier.Notify(EventProp.RefreshResEvent.Name,
            new EventProp.RefreshResEvent((int)EventProp.RefreshResEvent.RefreshType.MainPageTaskRedDot));
    }

    /// <summary>
    /// 储存每日任务进度条
    /// </summary>
    public void SetJson(int _taskType)
    {
        // Rewrites the whole set as "key,progress;" entries, so {1: 1, 2: 3} becomes "1,1;2,3;".
        // It then writes the file. GetJson reads this format back.
        string str = "";
        if (_taskType == 0)
        {
            foreach (var data in CurrentDailyTaskDic)
            {
                str = str + data.Key + "," + data.Value.ProcessValue + ";";
            }

            MapManagerProp.Inst.GetAttribute().dailyTask = str;
        }
        else
        {
            foreach (var data in CurrentWeekTaskDic)
            {
                str = str + data.Key + "," + data.Value.ProcessValue + ";";
            }

            MapManagerProp.Inst.GetAttribute().weekTask = str;
        }

        DebugGame.LogError("存储的任务进度+（0：每日 1：每日）" + _taskType + "数据" + str);
        MapManagerProp.Inst.WriteMapDateJson();
    }

    //是否进入日期初始化重置日常任务和周任务
    public void JudgeTodayTime(bool switchDayB)
    {
        // Only records the flag. The daily reset happens in Awake when it is false.
        isToday = switchDayB;

        if (isToday)
        {
            Debug.Log("时间戳对应的日期是今天");
        }
        else
        {
            Debug.Log("时间戳对应的日期不是今天");
        }
    }

    // 判断是不是到了每周的重置时间
    public void SetWeekTimeOnline(long _time)
    {
        // Any change of the week end value resets the weekly tasks, including the first change
        // away from the initial 0. IsWithinThisWeek also stores into timeWeekOnline, so a call
        // with the value it stored does not reset.
        if (TaskDailyProp.Inst.timeWeekOnline != _time)
        {
            TaskDailyProp.Inst.ResetWeekJson();
            TaskDailyProp.Inst.timeWeekOnline = _time;
        }
    }

    //时间戳在不在本周内
    public bool IsWithinThisWeek(long endTimeStamp, long lastLoginTimetamp)
    {
        DebugGame.Log("endTimeStamp" + endTimeStamp);
        // Recorded before the check, so SetWeekTimeOnline treats this value as the current week.
        timeWeekOnline = endTimeStamp;
        // 将秒级时间戳转换为 DateTime
        DateTime endDateTime = UnixTimeStampToDateTime(endTimeStamp * 1000);

        // 将时间戳转换为 DateTime
        long currentTimeStamp = lastLoginTimetamp;
        DateTime lastLoginDate = UnixTimeStampToDateTime(currentTimeStamp);

        // 设置本周的开始日期
        DateTime startOfWeek = endDateTime.AddDays(-7);
        DateTime endOfWeek = endDateTime;

        // 判断 lastLoginDate 是否在本周内
        if (lastLoginDate >= startOfWeek && lastLoginDate < endOfWeek)
        {
            isWeek = true;
            DebugGame.Log("lastLoginDate" + lastLoginDate);
            DebugGame.Log("startOfWeek" + startOfWeek);
            DebugGame.Log("endDateTime" + endDateTime);
            Debug.Log("登陆时间戳对应的日期在本周内");
            return true;
        }
        else
        {
            DebugGame.Log("lastLoginDate" + lastLoginDate);
            DebugGame.Log("startOfWeek" + startOfWeek);
            DebugGame.Log("endDateTime" + endDateTime);
            isWeek = false;
            Debug.Log("登陆时间戳对应的日期不在本周内");
            return false;
        }
    }

    // Unix时间戳转换为DateTime
    private DateTime UnixTimeStampToDateTime(long unixTimeStamp)
    {
        // Treats the input as milliseconds since the UTC epoch and converts the result to local
        // time. Both sides of the week check go through here, so they are compared in the same
        // zone.
        DateTime unixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        return unixEpoch.AddMilliseconds(unixTimeStamp).ToLocalTime();
    }

    /// <summary>
    /// One task row plus its runtime ProcessValue, which starts at 0. TaskType 0 marks a daily task
    /// and 1 a weekly task.
    /// </summary>
    public class DilyTaskData
    {
        public TaskDailyType DaliyType;
        public int TaskType;
        public int ActivityValue;
        public string TaskTitle;
        public int TotalValue;
        public int ProcessValue;
        /// <summary>
        /// Compared with the JumpUIIndex constants in JumpUI.
        /// </summary>
        public int JumpIndex;

        public DilyTaskData(int ActivityValue, int TaskType, string TaskTitle, int TotalValue, TaskDailyType DaliyType,
            int JumpIndex)
        {
            this.ActivityValue = ActivityValue;
            this.TaskType = TaskType;
            this.TaskTitle = TaskTitle;
            this.TotalValue = TotalValue;
            this.DaliyType = DaliyType;
            this.JumpIndex = JumpIndex;
        }
    }

    /// <summary>
    /// One chest row. RweardType and RweardValue are comma lists read by GetActivityRweardCount.
    /// </summary>
    public class DialyTaskChest
    {
        public string RweardType;
        public string RweardValue;
        public int ID;
        public int TaskType;
        public int ActivityValue;


        public DialyTaskChest(int ID, int TaskType, int ActivityValue, string RweardType, string RweardValue)
        {
            this.ID = ID;
            this.TaskType = TaskType;
            this.ActivityValue = ActivityValue;
            this.RweardType = RweardType;
            this.RweardValue = RweardValue;
        }
    }

    /// <summary>
    /// 目前任务类型
    /// </summary>
    public enum TaskDailyType
    {
        /// <summary>
        /// type1 is handled as a one-step task that TaskJudgment sets to 1. type2 to type9 add to
        /// progress, and type9 also batches its saves.
        /// </summary>
        type1 = 1,
        type2 = 2,
        type3 = 3,
        type4 = 4,
        type5 = 5,
        type6 = 6,
        type7 = 7,
        type8 = 8,
        type9 = 9,
    }

    /// <summary>
    /// Matched against DilyTaskData.JumpIndex in JumpUI. Any other value falls through and returns
    /// an empty string.
    /// </summary>
    public static class JumpUIIndex
    {
        public const int LookBubble = 10000;
        public const int GoToShop = 10002;
        public const int OpenStorage = 10003;
        public const int RuinRuin = 10004;
        public const int Lobby = 10005;
        public const int ReceiveAwards = 10007;
        public const int DiveInstancePort = 10008;
    }
}
