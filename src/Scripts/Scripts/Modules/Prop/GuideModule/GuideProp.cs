/*
 * Tracks the current guide timeline id and the list of ids already played, and sends both to
 * GuideManager.Inst.SetGuideData as a comma-joined string after each change. Add_Timeline moves
 * the previous current id into the played list before switching. Add_Timeline_OnOver records a
 * finished id directly. GetData restores the state from such a string and then prunes played ids
 * whose companion ids are missing. Check_Timeline answers whether an id has been played.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class GuideProp
{
    public static readonly GuideProp Inst = Singleton<GuideProp>.Inst;

    private List<int> timelineIdsPlayed = new List<int>();

    private int curTimelineId;
    /// <summary>
    /// Set only together with curTimelineId in Add_Timeline, never by GetData, so after a load it
    /// stays 0 and the first Add_Timeline does not add the restored current id to the played list.
    /// </summary>
    private int curTimelineId_fp;
    public int TimelineIds_Count
    {
        get { return timelineIdsPlayed.Count; }
    }

    public int CurTimeLineId
    {
        get { return curTimelineId; }
    }

    public Guide GetGuide(int _id)
    {
        return GuideReader.Lookup(_id);


    }

    public void Add_Timeline(int _timelineId)
    {
        DebugGame.Log("check guide curTimelineId " + curTimelineId + " => " + _timelineId );

        // Skips 0, duplicates and 41, so the outgoing id is recorded at most once.
        if (!timelineIdsPlayed.Contains(curTimelineId) && curTimelineId_fp != 0 
            && curTimelineId != 41)
        {
            timelineIdsPlayed.Add(curTimelineId);
        }
        
        // Example: current 5, new 7 gives true; current 0 or current 7 with new 7 gives false.
        bool _changed = curTimelineId != 0 && !curTimelineId.Equals(_timelineId);
        curTimelineId_fp = curTimelineId = _timelineId;

        GuideManager.Inst.SetGuideData(SetData(), _changed);
    }

    public void Add_Timeline_OnOver(int _timelineId)
    {
        DebugGame.Log("check guide Add_Timeline_OnOver " + _timelineId);
        if (!timelineIdsPlayed.Contains(_timelineId) && _timelineId != 0)
        {
            timelineIdsPlayed.Add(_timelineId);
        }
        GuideManager.Inst.SetGuideData(SetData(), true);
    }

    public bool Check_Timeline(int _timelineId)
    {
        string _log = "";
        foreach (int _id in timelineIdsPlayed)
        {
            _log += _id + ",";
        }
        DebugGame.LogYellow("check guide Check_Timeline 引导检查： " + _log);
        return timelineIdsPlayed.Contains(_timelineId);
    }

    private string SetData()
    {
        string _log = "";
        // The current id always comes first, which GetData relies on; example: current 12, played
        // 3 and 5 gives "12,3,5,".
        _log += curTimelineId + ",";

        foreach (int _id in timelineIdsPlayed)
        {
            _log += _id + ",";
        }

        DebugGame.LogYellow("check guide 引导存储： " + _log);
        return _log;
    }

    public void GetData(string _str)
    {
        DebugGame.Log("check guide GetData " + _str);
        if (string.IsNullOrEmpty(_str)) return;
        List<int> _ints = PublicFunction.SplitStringToInt(_str, ',');

        // Reached only for a non-empty string, so a null or empty save leaves the existing state
        // untouched.
        timelineIdsPlayed.Clear();
        for (int i = 0; i < _ints.Count; i++)
        {
            if (i == 0)
            {
                curTimelineId = _ints[i];
            } else
            {
                timelineIdsPlayed.Add(_ints[i]);
            }
        }


        // Rules run in order and can cascade: if 15 is present without 17, the rule below removes
        // 15, so the later check then also removes 30.
        if (timelineIdsPlayed.Contains(3))
        {
            if (!timelineIdsPlayed.Contains(5) || !timelineIdsPlayed.Contains(6) || !timelineIdsPlayed.Contains(7))
            {
                timelineIdsPlayed.Remove(3);
            } 
        }

        if (timelineIdsPlayed.Contains(9))
        {
            if (!timelineIdsPlayed.Contains(10) || !timelineIdsPlayed.Contains(11))
            {
                timelineIdsPlayed.Remove(9);
                timelineIdsPlayed.Remove(10);
                timelineIdsPlayed.Remove(11);
            }
        }

        if (timelineIdsPlayed.Contains(15) && !timelineIdsPlayed.Contains(17))
        {
            timelineIdsPlayed.Remove(15);
            timelineIdsPlayed.Remove(17);
            timelineIdsPlayed.Remove(39);
        }

        if (timelineIdsPlayed.Contains(8))
        {
            if (!timelineIdsPlayed.Contains(19))
            {
                timelineIdsPlayed.Remove(8);
            }
        }

        if (timelineIdsPlayed.Contains(30) && !timelineIdsPlayed.Contains(15))
        {
            timelineIdsPlayed.Remove(30);
        }

        if (timelineIdsPlayed.Contains(31))
        {
            if (!timelineIdsPlayed.Contains(34))
            {
                timelineIdsPlayed.Remove(31);
                timelineIdsPlayed.Remove(38);
            }
        }
        // Runs after pruning, so task 1002 completes only when 9, 10 and 11 all survived.
        if (timelineIdsPlayed.Contains(9) && timelineIdsPlayed.Contains(10) && timelineIdsPlayed.Contains(11))
        {
            DebugGame.LogError("check guideprop CurrentTaskDic " + TaskProp.Inst.CurrentTaskDic);
            if (TaskProp.Inst.CurrentTaskDic != null && TaskProp.Inst.CurrentTaskDic.ContainsKey(1002))
            {
                TaskProp.Inst.TaskComplete(1002);
            }
        }
        // Add_Timeline never records 41 and a load drops it, so only Add_Timeline_OnOver keeps it
        // until the next load.
        if (timelineIdsPlayed.Contains(41))
        {
            timelineIdsPlayed.Remove(41);
        }
    }
}
