/*
 * Serializable save data for maps: each Map pairs an ID with an attribute block of scalar stats
 * and string fields, and a facilities block of rooms. RoomInfo keeps a public per-facility level
 * array plus private facility-id and icon-index arrays, which are filled only through the setters.
 * A slot position becomes a level index through GetPosInFact. It matches the slot's icon index
 * against the facility-id array and caches the answer. AllLevel is a running total of every added
 * level, not a sum recomputed from the array.
 */
using System;
[Serializable]
public class Maps
{
    public Map[] map;
}
[Serializable]
public class Map
{
    public int ID;
    public MapAttribute attribute;
    public MapFacilities facilities;
}

[Serializable]
public class MapAttribute
{
    /// <summary>
    /// 赠送的兑换券
    /// </summary>
    public int awardCoupon;
    /// <summary>
    /// 钞票-核心货币
    /// </summary>
    public float money;
    /// <summary>
    /// 当前时间
    /// </summary>
    public int curTime;
    /// <summary>
    /// 士气
    /// </summary>
    public float morale;
    public float health;
    public float fitness;
    public float feedDegree;
    public float mood;
    public float contact;
    public float noise;
    public float water;
    public float waterMax;
    public float electricty;
    public float electrictyMax;
    public float processedResources;
    public double resources;
    public float zWaveProbability;
    public string buildQueue;
    public string cleanQueue;
    public string mealsQueue;
    public string aiJson;
    public string aiRefugeesJson;
    public string aiCarJson;
    public string doorHPQueue;
    public int taskChapter;
    public string taskJson;
    public string haveTask;
    public string dailyTask;
    public string dailyTaskjudge;
    public string weekTask;
    public string weekTaskjudge;
    public string dailyActjudge;
    public string weekActjudge;
    public int head;
    public string dirtyClothes;
    public string dogVitality;
    public int dayNum;
    public string appearedZombieIDs;
    public int checkpointID;
    public string guideJson;
    public string sevenDayJson;
    public string haveTaskSeven;
    public int hashired;
    public int hascomment;
    public string hascommentui;
    public string giftid;//为每日礼包设立的新字段，表示要弹窗的礼包id
    public string giftstartTime;
}
[Serializable]
public class Json_BuildTasks
{
    /// <summary>
    /// Wraps a list of CS.BuildTaskData_str in a single serializable object field.
    /// </summary>
    public System.Collections.Generic.List<CS.BuildTaskData_str> json_BuildTasks;
}

[Serializable]
public class MapFacilities
{
    public RoomInfo[] rooms;
}
[Serializable]
public class RoomInfo
{
    public int id;
    public float health;
    public bool isUnlock;
    /// <summary>
    /// 配置顺序
    /// </summary>
    private int[] allContent_Facid_new;
    /// <summary>
    /// 等级(对象为同一地址中字段)
    /// </summary>
    public int[] allContent_Level;
    /// <summary>
    /// Changed only by the AllContent_Level_Assignment overloads, so it can differ from the sum of
    /// allContent_Level.
    /// </summary>
    private int allLevel;
    /// <summary>
    /// 动态配置索引
    /// </summary>
    private int[] allContent_IconIndex;

    public int[] towerOn;
    /// <summary>
    /// 如果动态配置，需要遍历查询
    /// </summary>
    private System.Collections.Generic.Dictionary<int, int> Pos2PosInFact;

    public int[] Get_AllContent_Facid()
    {
        return allContent_Facid_new;
    }
    /// <summary>
    /// Replaces the array with a zero-filled one of the given length; the per-slot overload below
    /// needs this to have run first.
    /// </summary>
    public void Set_AllContent_Facid(int _len)
    {
        allContent_Facid_new = new int[_len];
    }
    public void Set_AllContent_Facid(int _pos,int _index)
    {
        allContent_Facid_new[_pos] = _index;
    }
    

    /// <summary>
    /// Falls back to the facility array when there is no icon array or it is too short. For
    /// example, with an icon length of 2, position 3 reads allContent_Facid_new[3].
    /// </summary>
    public int AllContent_Facid(int _pos)
    {
        if(allContent_IconIndex==null)
        {
            return allContent_Facid_new[_pos];
        }
        else if(allContent_IconIndex.Length<=_pos)
        {
            return allContent_Facid_new[_pos];
        }
        else
        {
            return allContent_IconIndex[_pos];
        }
    }

    /// <summary>
    /// Translates the slot through GetPosInFact first, so the level read is the one at the
    /// facility's configured index.
    /// </summary>
    public int AllContent_Level(int _pos)
    {        
        return allContent_Level[GetPosInFact(_pos)];
    }

    public void AllContent_Level_Up(int _pos)
    {
        //此处先传入地址，在传入pos位置的add
        AllContent_Level_Assignment(GetPosInFact(_pos),1);
    }
    /// <summary>
    /// _thePos is an index that is already translated; the same amount is added to that level and
    /// to the total.
    /// </summary>
    public void AllContent_Level_Assignment(int _thePos,int _add)
    {
        allContent_Level[_thePos] += _add;
        allLevel += _add;
    }
    /// <summary>
    /// Adjusts only the total, leaving every entry in allContent_Level unchanged.
    /// </summary>
    public void AllContent_Level_Assignment(int _add)
    {
        allLevel += _add;
    }
    public int AllLevel
    {
        get { return allLevel; }
    }
    //临时配置icon
    public int[] Get_AllContent_IconIndex()
    {
        return allContent_IconIndex;
    }
    public void Set_AllContent_IconIndex(int _len)
    {
        allContent_IconIndex = new int[_len];
    }
    public void Set_AllContent_IconIndex(int _pos, int _index)
    {
        allContent_IconIndex[_pos] = _index;
    }

    /// <summary>
    /// A -1 is turned into 0 and logged. On a first lookup, this scans for the first facility id
    /// equal to allContent_IconIndex[_pos], which must be non-null. For example, with icons [7,4]
    /// and ids [4,7,9], position 0 caches 1. If nothing matches, nothing is cached and the final
    /// indexer throws KeyNotFoundException.
    /// </summary>
    public int GetPosInFact(int _pos)
    {
        if(Pos2PosInFact==null)
        {
            Pos2PosInFact = new System.Collections.Generic.Dictionary<int, int>();
        }
        //防止图块地址时报错
        if (_pos== - 1)
        {
            _pos = 0;
            DebugGame.LogError("Error:Get A Wrong Para!!!");
        }
        if (!Pos2PosInFact.ContainsKey(_pos))
        {
            for (int i = 0; i < allContent_Facid_new.Length; i++)
            {
                if (allContent_IconIndex[_pos] == allContent_Facid_new[i])
                {
                    Pos2PosInFact.Add(_pos, i);
                    break;
                }
            }
        }
        return Pos2PosInFact[_pos];
    }
}
