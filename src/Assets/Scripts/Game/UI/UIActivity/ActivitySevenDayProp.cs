/*
 * Runs the seven-day goal activity. Awake takes the server's activation timestamp and claimed task
 * IDs, and InitDayDic builds the per-day task lists and progress records from the TaskSevenDay
 * table. GetJson merges saved progress and claim lists from the map data once that data exists,
 * and SetJson writes them back after every change. Game events feed TaskJudgment to advance
 * progress, and TaskComplete asks the server to grant a reward, recording the claim in its
 * callback. DebugRed rebuilds the red-dot flags, and the main UI polls GetDownTimeMainRefuse so
 * they are recomputed when a new day starts.
 */
using System.Collections.Generic;
using UnityEngine;
using static EventProp;

/// <summary>
/// 七日活动(七日目标)
/// 服务器给出激活时间(createSevenDay)与已领取的条目(sevenDaysIds); 第 N 天开放 TaskSevenDay 表中 Chapter == N 的任务,
/// 任务进度存于地图数据(MapAttribute.sevenDayJson: "id,current;"), 已领取存于 MapAttribute.haveTaskSeven ("任务id,...|奖励id,...").
/// 领取任务得到进度点(RweardNum2), 进度达到 TaskSevenDayAward.Complete 可领取阶段奖励. 活动七天后结束.
/// </summary>
public class ActivitySevenDayProp
{
    public static readonly ActivitySevenDayProp Inst = Singleton<ActivitySevenDayProp>.Inst;

    /// <summary>
    /// Sets the size of the day lists and the activity length: it ends once DayCount *
    /// GameProp.dayS seconds have passed since activation.
    /// </summary>
    const int DayCount = 7;

    /// <summary>
    /// 七日任务类型
    /// </summary>
    public enum TaskType
    {
        /// <summary>
        /// 营地人数达到
        /// </summary>
        type2 = 2,
        type3,
        /// <summary>
        /// 升级设施(房间设施总等级)
        /// </summary>
        type4,
        /// <summary>
        /// 建造次数
        /// </summary>
        type5,
        /// <summary>
        /// 开启空投
        /// </summary>
        type6,
        /// <summary>
        /// 度过尸潮
        /// </summary>
        type7,
        /// <summary>
        /// 英雄卡达到等级
        /// </summary>
        type8,
        /// <summary>
        /// 获得资源
        /// </summary>
        type9,
        /// <summary>
        /// 科技研究
        /// </summary>
        type10,
        /// <summary>
        /// 科技升级
        /// </summary>
        type11,
        /// <summary>
        /// 已建成房间数
        /// </summary>
        type12,
        /// <summary>
        /// 通过关卡
        /// </summary>
        type13,
        /// <summary>
        /// 招募人员
        /// </summary>
        type14,
        /// <summary>
        /// 洗衣
        /// </summary>
        type15,
        /// <summary>
        /// 用餐
        /// </summary>
        type16,
    }

    /// <summary>
    /// Progress record for one task; max comes from GetMaxNum and is therefore at least 1.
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
        public TaskDate(TaskType _type, int _current, int _max)
        {
            type = _type;
            current = _current;
            max = _max;
        }
    }

    /// <summary>
    /// 天(1~7) -> 任务id
    /// </summary>
    public Dictionary<int, List<int>> dayDic = new Dictionary<int, List<int>>();
    /// <summary>
    /// 每天是否有可领取的任务
    /// </summary>
    public List<bool> dayRedList = new List<bool>();
    /// <summary>
    /// 每个阶段奖励是否可领取
    /// </summary>
    public List<bool> awardRedList = new List<bool>();
    /// <summary>
    /// 是否有可领取内容
    /// </summary>
    public bool isRed;
    /// <summary>
    /// 活动激活后经过的秒数(未激活为 -1)
    /// </summary>
    public long activateTimeedStart = -1;

    /// <summary>
    /// Keyed by task ID; InitDayDic rebuilds it with current = 0, and GetJson then raises the
    /// values from the save.
    /// </summary>
    Dictionary<int, TaskDate> taskDic = new Dictionary<int, TaskDate>();
    /// <summary>
    /// Claimed task IDs merged from the server list and the save; every add checks Contains, so
    /// there are no duplicates.
    /// </summary>
    List<int> haveTaskList = new List<int>();
    /// <summary>
    /// Claimed stage-award IDs, read from the part of haveTaskSeven after the '|'.
    /// </summary>
    List<int> haveAwardList = new List<int>();
    /// <summary>
    /// 激活时间(秒)
    /// </summary>
    long createTime;
    /// <summary>
    /// Makes GetJson merge the save once; InitDayDic and a login Awake reset it so the save is read
    /// again on the next access.
    /// </summary>
    bool isJsonLoaded;
    /// <summary>
    /// Last day index seen by GetDownTimeMainRefuse; -1 forces the next poll to count as a new day.
    /// </summary>
    int lastDay = -1;

    /// <summary>
    /// 0 未激活  1 进行中  2 已结束
    /// </summary>
    public int GetState
    {
        get
        {
            // A non-positive activation time means the server has not activated the activity.
            if (createTime <= 0) return 0;
            RefreshActivateTime();
            // For example, if dayS were 86400, the state becomes 2 once 604800 seconds have
            // elapsed.
            return activateTimeedStart >= DayCount * (long)GameProp.Inst.dayS ? 2 : 1;
        }
    }

    /// <summary>
    /// 进度点: 已领取任务的进度奖励之和
    /// </summary>
    public int ProgressNum
    {
        get
        {
            // Sums RweardNum2 over claimed tasks only, so unclaimed finished tasks add nothing;
            // IDs missing from the table are skipped.
            int num = 0;
            foreach (int id in haveTaskList)
            {
                TaskSevenDay table = TaskSevenDayReader.Lookup(id);
                if (table != null) num += table.RweardNum2;
            }
            return num;
        }
    }

    /// <summary>
    /// 登录/激活时的数据
    /// </summary>
    /// <param name="_createSevenDay">激活时间戳</param>
    /// <param name="_currentDawnSevenDay">当日0点时间戳</param>
    /// <param name="_sevenDaysIds">服务器记录的已领取任务</param>
    /// <param name="_isLogin">登录</param>
    public void Awake(long _createSevenDay, long _currentDawnSevenDay, int[] _sevenDaysIds, bool _isLogin = false)
    {
        // The server stamp may be in milliseconds; ToSecond brings it to seconds before it is
        // compared with TimeManager's timestamp.
        createTime = ToSecond(_createSevenDay);
        // On login both claim lists are emptied so the server list replaces them; on other calls
        // the server IDs are merged into what is already held.
        if (_isLogin)
        {
            haveTaskList.Clear();
            haveAwardList.Clear();
            isJsonLoaded = false;
        }
        if (_sevenDaysIds != null)
        {
            foreach (int id in _sevenDaysIds)
            {
                if (!haveTaskList.Contains(id))
                    haveTaskList.Add(id);
            }
        }
        // Resets every task's progress to 0 and clears isJsonLoaded, so the saved progress is
        // merged again on the next access.
        InitDayDic();
        RefreshActivateTime();
        lastDay = -1; //主界面下次刷新时按当天重算(计入营地已有的员工)
        DebugRed();
        // Tells the activity UI to redraw everything after activation or login.
        GlobalNotifier.Notify(RefreshSevenDayTask.Name, new RefreshSevenDayTask(RefreshSevenDayTask.EventState_RefreshAll));
    }

    static long ToSecond(long _stamp)
    {
        // Values above 100000000000 are treated as milliseconds, e.g. 1600000000000 becomes
        // 1600000000; second-based stamps stay below that bound.
        return _stamp > 100000000000L ? _stamp / 1000 : _stamp;
    }

    void InitDayDic()
    {
        dayDic.Clear();
        taskDic.Clear();
        isJsonLoaded = false;
        // Days 1 to 7 get a list even when the table has no task for them, so DebugRed can index
        // every day.
        for (int i = 1; i <= DayCount; i++)
            dayDic[i] = new List<int>();
        List<int> keys = TaskSevenDayReader.GetAllKey();
        // Sorting gives each day's list its tasks in ascending ID order.
        keys.Sort();
        foreach (int id in keys)
        {
            TaskSevenDay table = TaskSevenDayReader.Lookup(id);
            // A Chapter outside 1 to 7 still gets a list, but DebugRed only looks at days 1 to 7.
            if (!dayDic.ContainsKey(table.Chapter))
                dayDic[table.Chapter] = new List<int>();
            dayDic[table.Chapter].Add(id);
            taskDic[id] = new TaskDate((TaskType)table.TargetType, 0, GetMaxNum(table));
        }
        dayRedList.Clear();
        // dayRedList index = day - 1.
        for (int i = 0; i < DayCount; i++) dayRedList.Add(false);
        awardRedList.Clear();
        // One slot per award row; DebugRed fills them in ascending key order.
        for (int i = 0; i < TaskSevenDayAwardReader.GetAllKey().Count; i++) awardRedList.Add(false);
    }

    int GetMaxNum(TaskSevenDay _table)
    {
        int max;
        // The goal is the first comma field of Target1 when it is a positive integer, otherwise
        // Target2, and never below 1: "5,3" gives 5; an empty Target1 with Target2 = 0 gives 1.
        string first = string.IsNullOrEmpty(_table.Target1) ? "" : _table.Target1.Split(',')[0];
        if (!int.TryParse(first, out max) || max <= 0)
            max = _table.Target2;
        return Mathf.Max(1, max);
    }

    void RefreshActivateTime()
    {
        // Elapsed seconds since activation, or -1 while the activity is not activated.
        activateTimeedStart = createTime <= 0 ? -1 : TimeManager.Inst.GetTimeStamp() - createTime;
    }

    /// <summary>
    /// 当前第几天(0开始), 未激活 -1
    /// </summary>
    int CurrentDay()
    {
        if (activateTimeedStart < 0) return -1;
        // Day index from 0, capped at 6: 2.5 days elapsed gives 2, and anything after the seventh
        // day stays 6.
        return (int)Mathf.Min(DayCount - 1, activateTimeedStart / GameProp.Inst.dayS);
    }

    bool IsDayOpen(int _day)
    {
        // Day N opens once (N - 1) days have elapsed: day 1 at once, day 2 after one full day.
        return activateTimeedStart >= (_day - 1) * (long)GameProp.Inst.dayS;
    }

    #region 存档
    /// <summary>
    /// 地图数据已载入
    /// </summary>
    bool MapReady { get { return MapManagerProp.Inst.BaseRoomDic.Count > 0; } }

    void GetJson()
    {
        // Until map rooms exist this returns without setting the flag, so a later call tries
        // again.
        if (isJsonLoaded || !MapReady) return;
        isJsonLoaded = true;
        MapAttribute attr = MapManagerProp.Inst.GetAttribute();
        if (!string.IsNullOrEmpty(attr.sevenDayJson))
        {
            // Entries are "id,current;"; taking the larger value keeps progress already counted in
            // memory from being lowered, and unknown IDs are ignored.
            foreach (string item in attr.sevenDayJson.Split(';'))
            {
                if (string.IsNullOrEmpty(item)) continue;
                List<int> v = PublicFunction.SplitStringToInt(item, ',');
                TaskDate date;
                if (v.Count > 1 && taskDic.TryGetValue(v[0], out date))
                    date.current = Mathf.Max(date.current, v[1]);
            }
        }
        if (!string.IsNullOrEmpty(attr.haveTaskSeven))
        {
            // parts[0] holds claimed task IDs and parts[1], when present, claimed award IDs.
            string[] parts = attr.haveTaskSeven.Split('|');
            foreach (int id in SplitIds(parts[0]))
                if (!haveTaskList.Contains(id)) haveTaskList.Add(id);
            if (parts.Length > 1)
                foreach (int id in SplitIds(parts[1]))
                    if (!haveAwardList.Contains(id)) haveAwardList.Add(id);
        }
    }

    /// <summary>
    /// Entries that do not parse are dropped, so an empty string gives an empty list.
    /// </summary>
    static List<int> SplitIds(string _str)
    {
        List<int> list = new List<int>();
        foreach (string s in _str.Split(','))
        {
            int id;
            if (int.TryParse(s, out id)) list.Add(id);
        }
        return list;
    }

    void SetJson()
    {
        // Without map data nothing is written, and the in-memory state is kept until the next
        // change.
        if (!MapReady) return;
        string str = "";
        // Only tasks with progress above 0 are written, as "id,current;" pairs.
        foreach (var item in taskDic)
        {
            if (item.Value.current > 0)
                str += item.Key + "," + item.Value.current + ";";
        }
        MapAttribute attr = MapManagerProp.Inst.GetAttribute();
        attr.sevenDayJson = str;
        // Writes the same "tasks|awards" layout that GetJson reads.
        attr.haveTaskSeven = string.Join(",", haveTaskList) + "|" + string.Join(",", haveAwardList);
        MapManagerProp.Inst.WriteMapDateJson();
    }
    #endregion

    /// <summary>
    /// 任务进度判定
    /// </summary>
    /// <param name="_type">任务类型</param>
    /// <param name="_num">数量/id</param>
    /// <param name="_other">其他参数</param>
    /// <param name="_other2">其他参数</param>
    public void TaskJudgment(TaskType _type, int _num = 1, int _other = 0, int _other2 = 0)
    {
        // Progress counts only while the activity is running (state 1).
        if (GetState != 1) return;
        // Loads the save first so that increments apply on top of saved progress.
        GetJson();
        bool isChange = false;
        foreach (var data in taskDic)
        {
            // Tasks of other types and tasks already claimed are left unchanged.
            if (data.Value.type != _type || haveTaskList.Contains(data.Key)) continue;
            TaskSevenDay table = TaskSevenDayReader.Lookup(data.Key);
            // Tasks of days that are not yet open do not collect progress.
            if (!IsDayOpen(table.Chapter)) continue;
            int before = data.Value.current;
            switch (_type)
            {
                // For these types _num is a current total, so only a new best raises progress.
                case TaskType.type2:
                case TaskType.type13:
                    data.Value.current = Mathf.Max(data.Value.current, _num);
                    break;
                // Target1 lists room IDs. With several rooms, any type4 event sums the facility
                // levels of all listed rooms (e.g. rooms 3 and 4 at levels 5 and 2 give 7). With
                // one room, the sum is taken only when _num is that room. With none, each event
                // adds 1.
                case TaskType.type4:
                    {
                        List<int> roomIDs = PublicFunction.SplitStringToInt(table.Target1, ',');
                        if (roomIDs.Count > 1 || (roomIDs.Count == 1 && roomIDs[0] == _num))
                        {
                            int total = 0;
                            foreach (int roomID in roomIDs)
                            {
                                BaseRoom room = MapManagerProp.Inst.GetRoom(roomID);
                                if (room != null) total += room.GetFacAllLevel();
                            }
                            data.Value.current = Mathf.Max(data.Value.current, total);
                        }
                        else if (roomIDs.Count == 0)
                        {
                            data.Value.current += 1;
                        }
                    }
                    break;
                // Counts heroes at or above level Target2 and assigns the count directly, so this
                // value can also go down.
                case TaskType.type8:
                    {
                        int count = 0;
                        foreach (var hero in CardManage.Inst.HeroDic)
                        {
                            if (hero.Value.level >= table.Target2) count++;
                        }
                        data.Value.current = count;
                    }
                    break;
                // Counts rooms whose build is complete and keeps the best count reached.
                case TaskType.type12:
                    {
                        int count = 0;
                        foreach (var room in MapManagerProp.Inst.BaseRoomDic)
                        {
                            if (room.Value.isBuildAchieve) count++;
                        }
                        data.Value.current = Mathf.Max(data.Value.current, count);
                    }
                    break;
                // The other types add _num per event.
                default:
                    data.Value.current += _num;
                    break;
            }
            // Save, red-dot update and notification happen only when some task's value actually
            // changed.
            if (data.Value.current != before) isChange = true;
        }
        if (!isChange) return;
        SetJson();
        DebugRed();
        GlobalNotifier.Notify(RefreshSevenDayTask.Name, new RefreshSevenDayTask(RefreshSevenDayTask.EventState_RefreshOne));
    }

    /// <summary>
    /// 任务进度
    /// </summary>
    public TaskDate GetTask(int _id)
    {
        // Unknown IDs get a new record (type2 and goal 1 when the table has no row), so callers
        // never receive null.
        GetJson();
        TaskDate date;
        if (!taskDic.TryGetValue(_id, out date))
        {
            TaskSevenDay table = TaskSevenDayReader.Lookup(_id);
            date = new TaskDate(table != null ? (TaskType)table.TargetType : TaskType.type2, 0, table != null ? GetMaxNum(table) : 1);
            taskDic[_id] = date;
        }
        return date;
    }

    /// <summary>
    /// 任务是否已领取
    /// </summary>
    public bool IsHaveTask(int _id)
    {
        GetJson();
        return haveTaskList.Contains(_id);
    }

    /// <summary>
    /// 阶段奖励是否已领取
    /// </summary>
    public bool IsHaveTaskAward(int _id)
    {
        GetJson();
        return haveAwardList.Contains(_id);
    }

    /// <summary>
    /// 领取
    /// </summary>
    /// <param name="_id">任务id/阶段奖励id</param>
    /// <param name="_isTask">true 任务  false 阶段奖励</param>
    public void TaskComplete(int _id, bool _isTask)
    {
        GetJson();
        if (_isTask)
        {
            // Checks locally before the request: the task must be unclaimed and complete.
            TaskDate date = GetTask(_id);
            if (haveTaskList.Contains(_id) || date.current < date.max)
                return;
            // The claim is recorded only in the server callback.
            DateHandle.Inst.PostTaskSeveneDayTaskReceive(() =>
            {
                // Stops a second callback, or a claim made in the meantime, from counting twice.
                if (haveTaskList.Contains(_id)) return;
                haveTaskList.Add(_id);
                TaskSevenDay table = TaskSevenDayReader.Lookup(_id);
                // RweardType 1 and 2 play the resource fly-in with index 0 and 1 respectively.
                if (table != null && table.RweardType == 1)
                    DoTweenManager.Inst.UITween_Ueattifly(0, table.RweardNum, 0, 0);
                else if (table != null && table.RweardType == 2) //钻石由服务器发放, 刷新主界面钻石
                    DoTweenManager.Inst.UITween_Ueattifly(1, table.RweardNum, 0, 0);
                SetJson();
                DebugRed();
                GlobalNotifier.Notify(RefreshSevenDayTask.Name, new RefreshSevenDayTask(RefreshSevenDayTask.EventState_RefreshOneAndDraw));
            }, true, _id);
        }
        else
        {
            // A stage award needs a table row, must be unclaimed, and needs enough progress
            // points.
            TaskSevenDayAward table = TaskSevenDayAwardReader.Lookup(_id);
            if (table == null || haveAwardList.Contains(_id) || ProgressNum < table.Complete)
                return;
            DateHandle.Inst.PostTaskSeveneDayTaskReceive(() =>
            {
                if (haveAwardList.Contains(_id)) return;
                haveAwardList.Add(_id);
                // Type 1 and 2 use the same fly-in indices as task rewards.
                if (table.Type == 1)
                    DoTweenManager.Inst.UITween_Ueattifly(0, table.Num, 0, 0);
                else if (table.Type == 2)
                    DoTweenManager.Inst.UITween_Ueattifly(1, table.Num, 0, 0);
                SetJson();
                DebugRed();
                GlobalNotifier.Notify(RefreshSevenDayTask.Name, new RefreshSevenDayTask(RefreshSevenDayTask.EventState_RefreshOneAndDraw));
            }, false, _id);
        }
    }

    /// <summary>
    /// 活动是否结束
    /// </summary>
    public bool GetIsEnd()
    {
        return GetState == 2;
    }

    /// <summary>
    /// 主界面定时刷新: 跨天时重算红点, 返回是否需要刷新
    /// </summary>
    public bool GetDownTimeMainRefuse()
    {
        // Before activation the main UI has nothing to refresh.
        if (createTime <= 0) return false;
        RefreshActivateTime();
        int day = CurrentDay();
        // Only a change of day index causes a recount, so repeated polls on the same day return
        // false.
        if (day == lastDay) return false;
        lastDay = day;
        //营地人数只在变化时判定: 新开的一天(及激活/登录后)计入营地已有的员工
        if (MapReady) TaskJudgment(TaskType.type2, AIManager.Inst.HumanNum);
        // Recomputes red dots for the newly opened day.
        DebugRed();
        return true;
    }

    /// <summary>
    /// 活动剩余时间
    /// </summary>
    /// <param name="_end">是否跨天(需要刷新界面)</param>
    public string GetDountDownTimeStr(out bool _end)
    {
        _end = GetDownTimeMainRefuse();
        // A negative elapsed value (not activated) counts as 0, so the full seven days are shown
        // as remaining.
        long remain = DayCount * (long)GameProp.Inst.dayS - Mathf.Max(0, (int)activateTimeedStart);
        if (remain < 0) remain = 0;
        return PublicFunction.GetTimeStr_Three(remain);
    }

    /// <summary>
    /// 重新计算红点
    /// </summary>
    public void DebugRed()
    {
        GetJson();
        RefreshActivateTime();
        // Fills the lists if InitDayDic has not yet run, so the indexing below stays in range.
        if (dayRedList.Count < DayCount)
            InitDayDic();
        // After the end, or before activation, every red dot is cleared.
        bool running = createTime > 0 && activateTimeedStart < DayCount * (long)GameProp.Inst.dayS;
        isRed = false;
        for (int day = 1; day <= DayCount; day++)
        {
            bool red = false;
            // A day is red when it is open and holds at least one finished task that has not been
            // claimed.
            if (running && IsDayOpen(day) && dayDic.ContainsKey(day))
            {
                foreach (int id in dayDic[day])
                {
                    TaskDate date = GetTask(id);
                    if (!haveTaskList.Contains(id) && date.current >= date.max)
                    {
                        red = true;
                        break;
                    }
                }
            }
            dayRedList[day - 1] = red;
            isRed |= red;
        }
        // Award slots line up with awardRedList by sorted key order; a slot is red when progress
        // reaches Complete and the award is unclaimed.
        int progress = ProgressNum;
        List<int> keys = TaskSevenDayAwardReader.GetAllKey();
        keys.Sort();
        for (int i = 0; i < keys.Count && i < awardRedList.Count; i++)
        {
            TaskSevenDayAward table = TaskSevenDayAwardReader.Lookup(keys[i]);
            bool red = running && progress >= table.Complete && !haveAwardList.Contains(table.ID);
            awardRedList[i] = red;
            isRed |= red;
        }
    }

    /// <summary>
    /// 任务描述
    /// </summary>
    public string GetText(TaskSevenDay _table)
    {
        // {0} becomes the computed goal, {1} the raw Target1 text and {2} Target2.
        return UIMainProp.Inst.GetLanguage(_table.TextID)
            .Replace("{0}", GetMaxNum(_table).ToString())
            .Replace("{1}", _table.Target1)
            .Replace("{2}", _table.Target2.ToString());
    }

    /// <summary>
    /// 前往
    /// </summary>
    /// <returns>打开的界面名</returns>
    public string JumpUI(TaskSevenDay _table)
    {
        // The activity window is hidden first, even when the jump then does nothing.
        UIManager.Hide<UIActivitySevenDay>();
        switch (_table.Jump)
        {
            case 0:
                return "";
            // 10000 opens the level UI, and 10001 opens the card UI; if that feature is locked, a
            // hint is shown and "" is returned instead.
            case 10000:
                if (!UIProp.Inst.IsUnlockCheckpoint)
                {
                    GlobalNotifier.Notify(HintMessageEvent.Name, new HintMessageEvent(1, PublicFunction.ReplaceSwap(UIMainProp.Inst.GetLanguage(10008))));
                    return "";
                }
                UIManager.Show<UILevel>();
                return nameof(UILevel);
            case 10001:
                if (!UIProp.Inst.IsUnlockCard)
                {
                    GlobalNotifier.Notify(HintMessageEvent.Name, new HintMessageEvent(1, UIMainProp.Inst.GetLanguage(10009)));
                    return "";
                }
                UIManager.Show<UICard>();
                return nameof(UICard);
            default:
                // Any other value is passed to JumpRoom as a room ID, with tab "task_" plus Tab.
                return UIProp.Inst.JumpRoom(_table.Jump.ToString(), "task_" + _table.Tab);
        }
    }
}
