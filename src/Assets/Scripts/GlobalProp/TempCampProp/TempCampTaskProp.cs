/*
 * Tracks the temporary camp's tasks, keeping at most one active task for each of the three task
 * types. Claimed task IDs and per-task progress are kept in MapData as comma and semicolon
 * strings. Awake loads them and refills missing types through DataValidation, then recounts the
 * red dot. TaskJudgment advances progress as currencies are spent or levels change, and
 * TaskComplete records a claim and pulls in the next task of that type. Progress values are
 * big-number strings compared through LargeNumberCalculator.
 */
using System.Collections.Generic;
using UnityEngine;

public class TempCampTaskProp
{
    /// <summary>
    /// IDs of tasks whose reward has been claimed; never shown again.
    /// </summary>
    List<int> haveTaskList = new List<int>();
    /// <summary>
    /// Active tasks by table ID, with current progress and target as strings.
    /// </summary>
    Dictionary<int, TaskDate> currentTaskDic = new Dictionary<int, TaskDate>();
    public Dictionary<int, TaskDate> CurrentTaskDic => currentTaskDic;
    public int redNum;
    public class TaskDate
    {
        public TaskType type;
        public string max;
        public string current;
        public TaskDate(TaskType _type, string _current, string _max)
        {
            type = _type;
            max = _max;
            current = _current;
        }
    }
    /// <summary>
    /// Counts active tasks whose progress BigDateCompare reports as reached, and raises refresh
    /// code 1 for the red dot.
    /// </summary>
    public void ChangeRed()
    {
        redNum = 0;
        foreach (var item in currentTaskDic)
        {
            if (LargeNumberCalculator.BigDateCompare(item.Value.current, item.Value.max))
            {
                redNum++;
            }
        }
        DebugGame.LogError("活动任务红点判断 " + redNum);
        GlobalNotifier.Notify(EventProp.RefreshTempcampResEvent.Name, new EventProp.RefreshTempcampResEvent(1));
    }

    TempcampMap MapData => TempCampProp.Inst.MapData;
    public void Awake()
    {
        GetJson();
        ChangeRed();
    }
    /// <summary>
    /// 数据校正 - 有新增任务 / 无新增任务
    /// </summary>
    public void DataValidation()
    {
        // Drops claimed tasks, then finds which of types 1 to 3 have no active task.
        List<int> taskTypeList;
        // 在当前任务列表中 如果已经获取奖励则在已经开启任务里移除
        foreach (var item in haveTaskList)
        {
            if (currentTaskDic.ContainsKey(item))
            {
                currentTaskDic.Remove(item);
            }
        }
        // 待展示检索表
        taskTypeList = new List<int>
        {
            1,2,3
        };
        // 各类型任务数量限制
        foreach (var item in currentTaskDic)
        {
            taskTypeList.Remove((int)item.Value.type);
        }
        if (taskTypeList.Count <= 0) return;

        // Scans table IDs in ascending order, so each missing type gets its lowest unclaimed ID. A
        // type 1 task starts at level minus one, others at "0".
        for (int i = 1; i < TempcampTaskReader.dataCount + 1; i++)
        {
            int id = i;
            if (!haveTaskList.Contains(id))
            {
                TempcampTask table = TempcampTaskReader.Lookup(id);
                if (taskTypeList.Contains(table.TargetType))
                {
                    taskTypeList.Remove(table.TargetType);
                    var type = (TaskType)table.TargetType;
                    string a = type == TaskType.type1 ? (TempCampProp.Inst.Level - 1).ToString() : "0";
                    currentTaskDic.Add(table.ID, new TaskDate(type, a, table.Target1));
                }
            }
        }
        // Only updates the in-memory map data string; it is not saved here. The early return above
        // skips it when all three types are present.
        SetJsonCur();
    }
    public void RefreshShow(int _state)
    {
        DebugGame.LogError("刷新活动任务 " + _state);
    }

    /// <summary>
    /// 任务更新
    /// </summary>
    public void TaskJudgment(TaskType _type, string _num)
    {
        bool isRed = false;
        foreach (var item in currentTaskDic)
        {
            if (_type == item.Value.type)
            {
                string v;
                switch (_type)
                {
                    case TaskType.type1:
                        // Type 1 takes _num as an absolute value, such as a level.
                        item.Value.current = _num;
                        if (LargeNumberCalculator.BigDateCompare(_num, item.Value.max))
                        {
                            ChangeRed();
                        }
                        break;
                    case TaskType.type2:
                    case TaskType.type3:
                        // Types 2 and 3 add _num and clamp at the target. The red dot is only
                        // recounted when the reached state differs from the earlier string
                        // equality with the target.
                        bool isSame = item.Value.current == item.Value.max;
                        v = LargeNumberCalculator.BigDataPlus(_num, item.Value.current);
                        isRed = LargeNumberCalculator.BigDateCompare(v, item.Value.max);
                        if (isRed)
                        {
                            v = item.Value.max;
                        }
                        item.Value.current = v;
                        if (isSame != isRed)
                        {
                            ChangeRed();
                        }
                        break;
                    default:
                        break;
                }
                break;
            }
        }
        SetJsonCur();
        GlobalNotifier.Notify(EventProp.UITempcampTaskUpdate.Name, new EventProp.UITempcampTaskUpdate(0));
    }

    /// <summary>
    /// 任务完成
    /// </summary>
    public void TaskComplete(int _id)
    {
        // A repeated claim is logged and ignored.
        if (haveTaskList.Contains(_id))
        {
            Debug.LogError("Error:task have be receive!!!");
            return;
        }
        haveTaskList.Add(_id);
        TempcampTask table = TempcampTaskReader.Lookup(_id);
        DebugGame.Log("任务：获取奖励" + _id);
        // Plays the slot coin reward fly effect for the table's reward count.
        DoTweenManager.Inst.UITween_Ueattifly_TempCamp(TempCampSlotMachine.awardTypeEnum.slotMachine, table.RweardNum, () =>
        {
        }, 0, 0, 0);

        // Refills the freed type before saving the claim and recounting the red dot.
        DataValidation();
        SetJsonHave(_id);
        ChangeRed();
    }

    /// <summary>
    /// Hides the task panel and raises refresh code 14 for type 1 tasks or 12 for types 2 and 3;
    /// always returns an empty string.
    /// </summary>
    public string JumpUI(TempcampTask _table)
    {
        // 关闭当前界面
        UIManager.Hide<UITempCampTask>();
        string r = "";
        // 界面跳转
        string text = "跳转到界面";
        int i = _table.Jump;
        DebugGame.LogError(text + i);
        switch (_table.TargetType)
        {
            case 1:
                GlobalNotifier.Notify(EventProp.RefreshTempcampResEvent.Name, new EventProp.RefreshTempcampResEvent(14));
                break;
            case 2:
            case 3:
                GlobalNotifier.Notify(EventProp.RefreshTempcampResEvent.Name, new EventProp.RefreshTempcampResEvent(12));
                break;
            default:
                break;
        }
        return r;
    }

    /// <summary>
    /// 状态数据
    /// </summary>
    public void SetJsonHave(int _id)
    {
        // Appends the ID to the comma list, e.g. "4" then "4,9", and saves the map data.
        string jsonStr = MapData.taskHave;
        if (string.IsNullOrEmpty(jsonStr))
        {
            jsonStr = _id.ToString();
        }
        else
        {
            jsonStr += "," + _id;
        }
        MapData.taskHave = jsonStr;
        TempCampProp.Inst.WriteMapDataJson();
    }

    /// <summary>
    /// 当前数据
    /// </summary>
    public void SetJsonCur()
    {
        // Stores each active task as "id,current;", e.g. "3,120;5,0;".
        string j = "";
        foreach (var item in currentTaskDic)
        {
            j += item.Key + "," + item.Value.current + ";";
        }
        MapData.taskCurrent = j;
    }

    /// <summary>
    /// 获取数据
    /// </summary>
    public void GetJson()
    {
        // Parses both saved strings back into the list and dictionary, then calls DataValidation
        // to drop claimed tasks and fill empty types.
        string strHave = MapData.taskHave;
        if (!string.IsNullOrEmpty(strHave))
        {
            haveTaskList = PublicFunction.SplitStringToInt(strHave, ',');
        }
        else
        {
            haveTaskList.Clear();
        }
        string strCur = MapData.taskCurrent;
        if (!string.IsNullOrEmpty(strCur))
        {
            var strIs = strCur.Split(";");
            foreach (var item in strIs)
            {
                if (!string.IsNullOrEmpty(item))
                {
                    var strI = item.Split(",");
                    int id = int.Parse(strI[0]);
                    string num = strI[1];
                    TempcampTask table = TempcampTaskReader.Lookup(id);
                    currentTaskDic.Add(table.ID, new TaskDate((TaskType)table.TargetType, num, table.Target1));
                }
            }
        }
        else
        {
            currentTaskDic.Clear();
        }
        DataValidation();
    }

    public string GetText(TaskDate _taskD)
    {
        // Fills the {0} slot of each type's language text with the target; type 2 shows it in
        // brief big-number form.
        switch (_taskD.type)
        {
            case TaskType.type1:
                return UIMainProp.Inst.GetLanguage(6451).Replace("{0}", _taskD.max);
            case TaskType.type2:
                return UIMainProp.Inst.GetLanguage(6450).Replace("{0}", PublicFunction.GetBigDateBrief(_taskD.max));
            case TaskType.type3:
                return UIMainProp.Inst.GetLanguage(6452).Replace("{0}", _taskD.max);
            default:
                return "";
        }
    }

    public static readonly TempCampTaskProp Inst = Singleton<TempCampTaskProp>.Inst;

    public enum TaskType
    {
        type1 = 1,
        type2,
        type3
    }
}
