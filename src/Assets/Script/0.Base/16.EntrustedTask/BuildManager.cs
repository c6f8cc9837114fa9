/*
 * Holds the build tasks currently in progress as a lazily created singleton. GetBuildData rebuilds
 * the list from an incoming array, and BuildTaskDatas then exposes that same list, which stays
 * null until GetBuildData has run once.
 */
using CS;
using static EventProp;
using System.Collections.Generic;
using UnityEngine;
using static CS.BuildingInfoProto.Types;

/// <summary>
/// 建造数据的管理类
/// </summary>
public class BuildManager
{
    private static BuildManager inst;
    public static BuildManager Inst
    {
        get
        {
            if (inst == null)
                inst = new BuildManager();
            return inst;
        }
    }


    List<BuildTaskData> buildingTasks;//正在建造的任务【服务器、本地关卡】

    public List<BuildTaskData> BuildTaskDatas { get => buildingTasks;}

    /// <summary>
    /// 创建本地数据[关卡使用]
    /// </summary>
    public void GetBuildData(CS.BuildTaskData_str[] _buildingTasks)
    {
        // A fresh list is made on every call, so earlier tasks are dropped, and a null input
        // leaves an empty list rather than null.
        buildingTasks = new List<BuildTaskData>();
        if(_buildingTasks!=null)
        {
            for (int i = 0; i < _buildingTasks.Length; i++)
            {
                if (_buildingTasks[i].buildTargetId != "0")
                {
                    DebugGame.Log("check GetBuildData BuildTaskData "+ _buildingTasks[i].buildTargetId + " : "+ _buildingTasks[i].buildStartRealTime + " : " + _buildingTasks[i].duration + " : " + _buildingTasks[i].needPeople);
                    buildingTasks.Add(new BuildTaskData(_buildingTasks[i]));
                }
            }
        }
    }

    public void UnitBuildData()
    {
    }
}
