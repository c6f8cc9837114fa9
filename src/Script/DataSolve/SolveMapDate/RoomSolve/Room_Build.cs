/*
 * Tracks room-construction tasks, moves them from queued to built, and keeps the UI, repairmen and
 * server in step. A task that needs people goes into roomsNeedBuilding, keyed by target id, and
 * BuildingRoom advances it every frame. Any other task waits in roomsNeedPeopleBuild until
 * BuildTask_GetRepairman finds a free repairman and the server's create callback moves it over. A
 * finished task is parked in the BuildingTasks queue until the server's finish callback unlocks
 * the room. Finished room ids are persisted as JSON through ReadWrite.Inst.HasBuildOver.
 * BuildingTask measures progress as wall-clock seconds since the server-given start time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BuildTeamRoom : BaseRoom
{
    /// <summary>
    /// Base gate repair rate; OnGetEfficacy adds to it, and GateRepairSpeed applies the science and
    /// card multipliers on top.
    /// </summary>
    protected float gateRepairSpeed;//大门维修效率
    protected float[] gateRepairSpeeds = new float[4];
    /// <summary>
    /// Set by OfflineBuild; holds the value it was given and is not read by any code here.
    /// </summary>
    public long offlineTime;//离线修理时间

    /// <summary>
    /// Tasks whose progress is running, keyed by build target id, which equals the task's FacId.
    /// </summary>
    private Dictionary<int, BuildingTask> roomsNeedBuilding = new Dictionary<int, BuildingTask>();//需要修建的房屋集合
    /// <summary>
    /// Tasks whose data has needPeople false; CurProgress reports 0 for them until a repairman is
    /// assigned and the server returns a new task.
    /// </summary>
    private List<BuildingTask> roomsNeedPeopleBuild = new List<BuildingTask>();//需要修建但此时没有空闲修理员的房间
    /// <summary>
    /// Tasks removed from roomsNeedBuilding as finished, in finish order, waiting for the server's
    /// finish callback to unlock their room.
    /// </summary>
    private Queue<BuildingTask> BuildingTasks = new Queue<BuildingTask>();//需要修理完成的房间队列
    /// <summary>
    /// Stays null until OnLateStart loads or creates it, so HasBuildOver needs OnLateStart to have
    /// run first.
    /// </summary>
    private List<int> hasbuild;//已经修理完成房间
    [System.Serializable]
    private class HasBuildData { public List<int> rooms = new List<int>(); }//JsonUtility 不能直接存 List

    /// <summary>
    /// One flag per repairman slot in the repair map; true means the slot is taken.
    /// </summary>
    private bool[] getPos = new bool[4];//修理地图中的修理员位置

    public override int PeopleNumber
    {
        get
        {
            return AIManager.Inst.GetWorkHumanNumber(2);
        }
    }

    public float GateRepairSpeed
    {
        get
        {
            // Both bonuses multiply. Example: base 2, science bonus 0.1 and card bonus 0.2 give 2
            // × 1.1 × 1.2 = 2.64.
            return gateRepairSpeed * (1 + ScienceManage.Inst.GetScienceAttributeNum(ScienceHallEffectEnum.repairSpeed)) * (1 + CardManage.Inst.GetMapEffect(CardMapEffectEnum.buidle));
        }
    }

    protected override void OnGetEfficacy(Dictionary<int, float> _dic)
    {
        base.OnGetEfficacy(_dic);
        // Only the key 30 entry counts, and it is added to the running total, so each call raises
        // gateRepairSpeed again.
        foreach(var effect in _dic)
        {
            if(effect.Key == 30)
            {
                gateRepairSpeed += effect.Value;
            }
        }
    }
    /// <summary>
    /// 获取指定位置的修复速度
    /// </summary>
    /// <param name="_pos"></param>
    /// <returns></returns>
    public float GetRepairSpeedWithPos(int _pos)
    {
        // Reads the slot's own key 30 buffer and applies only the science multiplier, not the card
        // one used by GateRepairSpeed.
        return instrumentList[_pos].bufferDic[30] * (1 + ScienceManage.Inst.GetScienceAttributeNum(ScienceHallEffectEnum.repairSpeed));
    }

    public void OfflineBuild(long _s)
    {
        DebugGame.Log("离线修建时间" + _s.ToString());
        // Only records the value.
        offlineTime = _s;
    }
    //修理位置s
    public int GetPos_Enter()
    {
        // Hands out the lowest free slot and marks it taken; GetPos_Exit releases it.
        for(int i = 0; i < getPos.Length; i++)
        {
            if(getPos[i] == false)
            {
                getPos[i] = true;
                return i;
            }
        }
        // When all four slots are taken this returns 0 without marking anything, so the caller
        // shares slot 0.
        return 0;
    }
    public void GetPos_Exit(int _pos)
    {
        getPos[_pos] = false;//标记

    }
    protected override void OnLateStart()
    {
        base.OnLateStart();
        // Restores the server's tasks before the finished-room list is loaded.
        GetBuildDate();
        // An empty stored string means no list has been saved yet, so an empty one is created and
        // written straight away.
        if (!string.IsNullOrEmpty(ReadWrite.Inst.HasBuildOver.Read(false)))
        {
            hasbuild = JsonUtility.FromJson<HasBuildData>(ReadWrite.Inst.HasBuildOver.Read(false)).rooms;
        }
        else
        {
            hasbuild = new List<int>();
            ReadWrite.Inst.HasBuildOver.Write(JsonUtility.ToJson(new HasBuildData { rooms = hasbuild }));
        }
    }

    public bool HasBuildOver(int _targetId)
    {
        // Throws if called before OnLateStart has set hasbuild.
        return hasbuild.Contains(_targetId);
    }
    public void AddBuildOverRoom(int _targetID)
    {
        if(hasbuild == null)
        {
            return;
        }
        // No duplicate check is made; the whole list is serialized again and overwrites the stored
        // value.
        hasbuild.Add(_targetID);
        ReadWrite.Inst.HasBuildOver.Write(JsonUtility.ToJson(new HasBuildData { rooms = hasbuild }));
    }
    /// <summary>
    ///  请求后台完成建造立刻完成任务
    /// </summary>
    /// <param name="_targetId"></param>
    public void Request_Finish(int _targetId)
    {
        // Only the target id is sent; the server's reply is handled by CallBack_FinishBuildTask
        // like a normal completion.
        CS.BuildTaskData buildTaskData = new CS.BuildTaskData();
        buildTaskData.buildTargetId = _targetId;
        DateHandle.Inst.PostFinishBuildTask(buildTaskData, CallBack_FinishBuildTask);
    }


    public int[] TryGetBuilding(AIRepairman _ai)
    {
        DebugGame.Log("check TryGetBuilding " + roomsNeedBuilding.Count);
        if (roomsNeedBuilding.Count != 0)
        {
            BuildingTask buildingTask = null;
            foreach (KeyValuePair<int, BuildingTask> key in roomsNeedBuilding)
            {
                // Matches by reference to the repairman's own task object, so a task rebuilt from
                // new server data will not match an older reference.
                if (key.Value == _ai.MBuildTaskData)
                {
                    buildingTask = key.Value;
                    break;
                }
            }
            if (buildingTask == null)
            {
                return null;
            }
            // Maps the worker count to a slot of 1 to 3: counts 1, 2 and 3 give 1, 2 and 3, and 4
            // gives 1 again.
            var num = buildingTask.aIRepairmen.Count % 3;
            DebugGame.Log("check TryGetBuilding Return " + buildingTask.RoomId + " : " + buildingTask.RoomId + " : " + buildingTask.FacId + " : " + (num == 0 ? 3 : num));
            return new int[] { buildingTask.RoomId, buildingTask.FacId, (num == 0 ? 3 : num) };


        }
        return null;
    }
    /// <summary>
    /// 获取需要修建的房间列表
    /// </summary>
    public List<int> GetRoomsNeedBuilding
    {
        get
        {
            List<int> result = new List<int>();
            // Running task ids come first, then waiting ids; an id in both collections appears
            // twice.
            foreach (KeyValuePair<int, BuildingTask> key in roomsNeedBuilding)
            {
                result.Add(key.Key);
            }
            foreach (BuildingTask bp in roomsNeedPeopleBuild)
            {
                result.Add(bp.build_targetId);
            }
            return result;
        }
    }

    /// <summary>
    /// 添加一个新的修建任务
    /// </summary>
    /// <param name="_task"></param>
    public void AddBuilding(CS.BuildTaskData _task)
    {
        DebugGame.Log("添加新的修建任务");
        BuildingTask buildingTask = new BuildingTask(_task);
        MapManager.Inst.BuildRooms(_task.buildTargetId.ToString(), true);
        // Only tasks that need people start running; the rest wait until BuildTask_GetRepairman
        // assigns someone.
        if (buildingTask.build_isNeedPeople)
        {
            roomsNeedBuilding.Add(_task.buildTargetId, buildingTask);
            // A repairman already queued for building takes the new task at once; otherwise it
            // stays idle until TryGetBuildingTask_OnBorn or another assignment starts it.
            if (AIManager.Inst.aIRepairmen_BuildQueue.Count >= 1)
            {
                //有空闲人员前往修理

                AIRepairman reman = AIManager.Inst.aIRepairmen_BuildQueue.Dequeue();
                reman.NotifyNewBuild(buildingTask);
                buildingTask.Start(reman);
            }
        }
        else
        {
            roomsNeedPeopleBuild.Add(buildingTask);
            DebugGame.LogError("check 添加新的修建任务 等待修建人员 " + roomsNeedPeopleBuild.Count);
        }
    }

    /// <summary>
    /// 尝试向等待建造队列发送新的建造任务
    /// </summary>
    public bool BuildTask_GetRepairman()
    {
        DebugGame.Log("check build HourNotify_BuildTask~~~" + roomsNeedPeopleBuild.Count);
        if (roomsNeedPeopleBuild.Count == 0)
        {
            return false;
        }

        // 0 means no candidate yet, and index -1 means none was found.
        long longestTime = 0;
        int index = -1;
        //挑选出该对象中开始时间最早的buildingtask

        for (int i = roomsNeedPeopleBuild.Count - 1; i >= 0; i--)
        {
            if (roomsNeedPeopleBuild[i].build_isNeedPeople == false)
            {
                DebugGame.Log("check build  BuildTask_GetRepairman " + longestTime + ":" + roomsNeedPeopleBuild[i].buildStart_RealTime);
                // Keeps the earliest start time seen. Example: start times 100, 50 and 80, scanned
                // in that order, leave 50. Because the test is strict, of two equal times the one
                // scanned first is kept.
                if (longestTime > roomsNeedPeopleBuild[i].buildStart_RealTime)
                {
                    longestTime = roomsNeedPeopleBuild[i].buildStart_RealTime;
                    index = i;
                }

                // Takes the first candidate while longestTime is still 0, and again after any
                // candidate whose start time is 0.
                if (longestTime == 0)
                {
                    longestTime = roomsNeedPeopleBuild[i].buildStart_RealTime;
                    index = i;
                }
            }

        }
        if (index != -1)
        {
            //存在等待修建房间

            AIRepairman reman = AIManager.Inst.GetAIRepairman_CouldBuild();
            if (reman != null)
            {
                //可以进行建造

                AIManager.Inst.aIRepairmen_BuildQueue.Enqueue(reman);
                CS.BuildTaskData obj = new CS.BuildTaskData();
                obj.needPeople = true;
                obj.buildTargetId = roomsNeedPeopleBuild[index].build_targetId;
                obj.duration = roomsNeedPeopleBuild[index].TotalProgress;
                // Asks the server for a fresh task with needPeople true and the full build time,
                // so the start time comes back from the server.
                DateHandle.Inst.PostCreateBuildTask(obj, CallBack_CreateBuildTask_AfterFinish);
            }
            else
            {
                DebugGame.LogError("check build 不存在修建员工");
            }
        }
        // Returns false on every path, including when a request was posted.
        return false;
    }


    /// <summary>
    /// 获取相关任务剩余时间
    /// </summary>
    /// <param name="_targetId">目标id</param>
    /// <returns></returns>
    public float GetBuildingTask_RestTime(int _targetId)
    {
        // Running tasks are checked first; for a waiting task RestTime equals the full build time,
        // and for an unknown id the result is 0.
        if (roomsNeedBuilding.ContainsKey(_targetId))
        {
            return roomsNeedBuilding[_targetId].RestTime;
        }
        return GetBuildingTask_RestTime_People(_targetId);
    }

    /// <summary>
    /// 获取任务完成度0-1
    /// </summary>
    /// <param name="_targetId"></param>
    /// <returns></returns>
    public float GetBuildingTask_Percent(int _targetId)
    {
        if (roomsNeedBuilding.ContainsKey(_targetId))
        {
            return roomsNeedBuilding[_targetId].Percent;
        }
        return GetBuildingTask_Percent_People(_targetId);
    }


    public float GetBuildingTask_RestTime_People(int _targetId)
    {
        // Linear search by target id; returns 0 if nothing matches.
        foreach (BuildingTask bp in roomsNeedPeopleBuild)
        {
            if (bp.build_targetId == _targetId)
            {
                return bp.RestTime;
            }
        }
        return 0;
    }

    public float GetBuildingTask_Percent_People(int _targetId)
    {
        foreach (BuildingTask bp in roomsNeedPeopleBuild)
        {
            if (bp.build_targetId == _targetId)
            {
                return bp.Percent;
            }
        }
        return 0;
    }

    /// <summary>
    /// 员工加入建造列表回调
    /// </summary>
    /// <param name="buildTaskData"></param>
    public void CallBack_CreateBuildTask_AfterFinish(CS.BuildTaskData buildTaskData)
    {
        // The server copy replaces the waiting task, so its start time now drives progress.
        BuildingTask bk = new BuildingTask(buildTaskData);
        MapManager.Inst.BuildRooms(bk.build_targetId.ToString(), true);
        for (int i = roomsNeedPeopleBuild.Count - 1; i >= 0; i--)
        {
            if (roomsNeedPeopleBuild[i].build_targetId == bk.build_targetId)
            {
                // If the id is already present, the existing entry is kept, even though the new
                // object is the one started below.
                if (!roomsNeedBuilding.ContainsKey(roomsNeedPeopleBuild[i].build_targetId))
                    roomsNeedBuilding.Add(roomsNeedPeopleBuild[i].build_targetId, bk);
                DebugGame.LogPurple("check build CallBack_BuildTask_Finish " + roomsNeedPeopleBuild[i].build_targetId + " : " + bk.build_isNeedPeople);
                // Takes the repairman queued by BuildTask_GetRepairman for this request.
                AIRepairman rm = AIManager.Inst.aIRepairmen_BuildQueue.Dequeue();
                // The waiting entry is removed only if the repairman accepts; otherwise it stays
                // in the waiting list.
                if (rm.NotifyNewBuild(bk) == true)
                {
                    bk.Start(rm);
                    roomsNeedPeopleBuild.RemoveAt(i);
                }
            }
        }
    }

    /// <summary>
    /// 修建房间
    /// </summary>
    public void BuildingRoom()
    {
        if (roomsNeedBuilding.Count > 0)
        {
            // Iterates over a copy of the values because finished tasks are removed from the
            // dictionary inside the loop.
            List<BuildingTask> roomsNeedBuilding_value = new List<BuildingTask>(roomsNeedBuilding.Values);

            for (int i = roomsNeedBuilding_value.Count - 1; i >= 0; i--)
            {
                // Tasks past their time are advanced even when no repairman is on them, so they
                // can finish on their own.
                if (roomsNeedBuilding_value[i].IsOn || roomsNeedBuilding_value[i].IsOver)
                {
                    roomsNeedBuilding_value[i].Run();
                    if (roomsNeedBuilding_value[i].BuildOver())
                    {
                        // The key is taken from a fresh Keys list at the same position i, so it
                        // pairs with the finished task only while Keys and Values enumerate in the
                        // same order.
                        List<int> roomsNeedBuilding_key = new List<int>(roomsNeedBuilding.Keys);
                        //完成任务

                        int key = roomsNeedBuilding_key[i];
                        // The looping sound is keyed by SoundType.Room plus the target id,
                        // matching the key used when the task was created.
                        DebugGame.Log("修理工修理大门或建造房间时的循环音效结束" + SoundType.Room + key);
                        SoundManager.Inst.PauseCycleAmbientSound(SoundType.Room.ToString() + key);
                        // Must run before Remove, because the lookup reads the task from
                        // roomsNeedBuilding.
                        CS.BuildTaskData bd = GetBuildTaskDataWithId(key);
                        // Parks the task until CallBack_FinishBuildTask takes it off the head of
                        // the queue and unlocks its room.
                        BuildingTasks.Enqueue(roomsNeedBuilding[key]);
                        //修建日志
                        DailyPaperManager.Inst.ADDLogCompletionMessage(LogDataItemType.CompletionConstruction, key);
                        roomsNeedBuilding.Remove(key);
                        AddBuildOverRoom(key);
                        // Saved locally through AddBuildOverRoom before the server reply arrives.
                        DateHandle.Inst.PostFinishBuildTask(bd, CallBack_FinishBuildTask);//通知服务器任务完成

                    }
                }
            }
        }
    }

    /// <summary>
    /// 查询指定房间是否在等待建造队列中
    /// </summary>
    /// <param name="_id"></param>
    /// <returns></returns>
    public bool IsBuildQueue(int _id)
    {
        if (BuildingTasks == null || BuildingTasks.Count == 0)
        {
            return false;
        }

        // Only the head of the queue is compared, so a later queued task reports false.
        return BuildingTasks.Peek().FacId == _id;
    }

    /// <summary>
    /// 建造任务完成回调
    /// </summary>
    /// <param name="buildTaskData"></param>
    public void CallBack_FinishBuildTask(CS.BuildTaskData buildTaskData)
    {
        MapManager.Inst.BuildRooms(buildTaskData.buildTargetId.ToString(), false);
        // Completion can free a repairman, so a waiting task is offered one here.
        MapManagerProp.Inst.GetBuildingRoom().BuildTask_GetRepairman();
        if (BuildingTasks.Count > 0)
        {
            // Acts on the oldest parked task, assuming server replies arrive in the same order the
            // tasks finished.
            BuildingTasks.Peek().BuildOver_CallBack();
            BuildingTasks.Dequeue();
        }
        TaskInform(buildTaskData.buildTargetId);
        //刷新资源界面
        GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(RefreshResTypeProp.buildRefreshResEvent));
        DateHandle.Inst.KeepTimeCalculateRefresh();
    }

    /// <summary>
    /// 加速完成回调任务完成回调
    /// </summary>
    /// <param name="buildTaskData"></param>
    public void Callback_AccelerateBuildTask(CS.BuildTaskData buildTaskData)
    {
        //完成
        MapManager.Inst.BuildRooms_Accelerate(buildTaskData.buildTargetId.ToString());
        SoundManager.Inst.PauseCycleAmbientSound(SoundType.Room + buildTaskData.buildTargetId.ToString());
        if (roomsNeedBuilding.ContainsKey(buildTaskData.buildTargetId))
        {
            // Accelerated tasks skip BuildingRoom, so this branch does the timer recycling, worker
            // release and unlock itself.
            BuildingTask buildingTask = roomsNeedBuilding[buildTaskData.buildTargetId];
            buildingTask.AccelerateOver();
            BuildingTasks.Enqueue(roomsNeedBuilding[buildingTask.build_targetId]);
            //修建日志
            DailyPaperManager.Inst.ADDLogCompletionMessage(LogDataItemType.CompletionConstruction, buildTaskData.buildTargetId);
            roomsNeedBuilding.Remove(buildingTask.build_targetId);
            // Unlocks whatever task is now at the head of the queue, which is the accelerated task
            // only if the queue was empty before it.
            BuildingTasks.Peek().BuildOver_CallBack();
            BuildingTasks.Dequeue();
        }
        else
        {
            //遍历等待建造队列以查找对应建筑
            BuildingTask buildingTask = null;
            // If the id is in neither collection, nothing is unlocked, but the finished-list, UI
            // and notification steps below still run.
            for (int i = 0; i < roomsNeedPeopleBuild.Count; i++)
            {
                if (roomsNeedPeopleBuild[i].build_targetId == buildTaskData.buildTargetId)
                {
                    buildingTask = roomsNeedPeopleBuild[i];
                    break;
                }
            }

            if (buildingTask != null)
            {
                buildingTask.AccelerateOver();
                BuildingTasks.Enqueue(buildingTask);

                roomsNeedPeopleBuild.Remove(buildingTask);
                BuildingTasks.Peek().BuildOver_CallBack();
                BuildingTasks.Dequeue();
            }
        }
        // Runs for both branches, so the id is recorded even when no task was found.
        AddBuildOverRoom(buildTaskData.buildTargetId);
        UIManager.Hide<UIBuild>();
        MapManagerProp.Inst.GetBuildingRoom().BuildTask_GetRepairman();
        TaskInform(buildTaskData.buildTargetId);
        //刷新资源界面
        GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(RefreshResTypeProp.buildRefreshResEvent));
        DateHandle.Inst.KeepTimeCalculateRefresh();
    }

    protected virtual void TaskInform(int _buildID)
    {
        //填充数据
        TaskProp.Inst.TaskJudgment(TaskProp.TaskType.type4, _buildID, 0, 0);
        ActivitySevenDayProp.Inst.TaskJudgment(ActivitySevenDayProp.TaskType.type5, 1, 0, 0);
        ActivitySevenDayProp.Inst.TaskJudgment(ActivitySevenDayProp.TaskType.type12, 0, 0, 0);
    }

    /// <summary>
    /// 尝试获取一个出生任务
    /// </summary>
    /// <param name="_ai"></param>
    /// <returns></returns>
    public bool TryGetBuildingTask_OnBorn(AIRepairman _ai)
    {
        // Gives a newly spawned repairman the first task that needs people and is not yet running,
        // moving its spawn point to that task's room.
        foreach (KeyValuePair<int, BuildingTask> k in roomsNeedBuilding)
        {
            if (k.Value.build_isNeedPeople && !k.Value.IsOn)
            {
                _ai.ResetBornPos_OnBuild(k.Value.RoomId, k.Value.FacId);
                k.Value.Start(_ai);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 根据id获取已有数据
    /// </summary>
    /// <param name="_id"></param>
    /// <returns></returns>
    public CS.BuildTaskData GetBuildTaskDataWithId(int _id)
    {

        // Builds a new data object from the task, so later changes to the task do not affect it;
        // returns null when the id is unknown.
        if (roomsNeedBuilding.ContainsKey(_id))
        {
            CS.BuildTaskData bd = new CS.BuildTaskData();
            bd.buildTargetId = roomsNeedBuilding[_id].build_targetId;
            bd.needPeople = roomsNeedBuilding[_id].build_isNeedPeople;
            bd.buildStartRealTime = roomsNeedBuilding[_id].buildStart_RealTime;
            bd.duration = roomsNeedBuilding[_id].TotalProgress;
            return bd;
        }
        foreach (BuildingTask buildingTask in roomsNeedPeopleBuild)
        {

            if (buildingTask.build_targetId == _id)
            {
                CS.BuildTaskData bd = new CS.BuildTaskData();
                bd.buildTargetId = buildingTask.build_targetId;
                bd.needPeople = buildingTask.build_isNeedPeople;
                bd.buildStartRealTime = buildingTask.buildStart_RealTime;
                bd.duration = buildingTask.TotalProgress;
                return bd;
            }
        }

        return null;

    }

    /// <summary>
    /// 检查指定房间是否正在建造中
    /// </summary>
    /// <param name="_roomId"></param>
    /// <returns></returns>
    public bool IsRoomBuild(int _roomId)
    {
        bool isBuilding = false;
        // Only running tasks count; waiting ones are reported by IsRoomWaitBuild.
        if (roomsNeedBuilding.ContainsKey(_roomId))
        {
            return true;
        }
        DebugGame.Log("check build IsRoomBuild " + roomsNeedBuilding.ContainsKey(_roomId) + " : " + _roomId);
        return isBuilding;
    }
    /// <summary>
    /// 检查指定房间是否等待建造
    /// </summary>
    /// <param name="_roomId"></param>
    /// <returns></returns>
    public bool IsRoomWaitBuild(int _roomId)
    {
        foreach (BuildingTask bk in roomsNeedPeopleBuild)
        {
            if (bk.build_targetId == _roomId)
            {
                return true;
            }
        }

        return false;
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        BuildingRoom();
    }

    public override void CleanHumanList()
    {
        base.CleanHumanList();
    }

    public void GetBuildDate()
    {
        // Server-supplied tasks loaded at start; a null list leaves both collections empty.
        List<CS.BuildTaskData> getData = BuildManager.Inst.BuildTaskDatas;
        if (getData != null)
        {
            for (int i = 0; i < getData.Count; i++)
            {
                BuildingTask buildingTask = new BuildingTask(getData[i]);
                if (buildingTask.build_isNeedPeople)
                {
                    // FacId equals the target id here, so the key matches the one AddBuilding
                    // uses.
                    if (!roomsNeedBuilding.ContainsKey(buildingTask.FacId))
                    {
                        roomsNeedBuilding.Add(buildingTask.FacId, buildingTask);
                    }
                    else
                    {
                        DebugGame.LogError("Error:服务器重复添加相同房间任务");
                        roomsNeedBuilding[buildingTask.FacId] = buildingTask;
                    }
                    // Loaded tasks get their progress UI at once, whether or not a repairman is on
                    // them yet.
                    buildingTask.Start_BuildTimer();
                }
                else
                {
                    roomsNeedPeopleBuild.Add(buildingTask);
                }
                // The build cost is applied for every loaded task, waiting or running.
                MapManagerProp.Inst.Consume_BuildCost(buildingTask.build_targetId);
            }
        }
    }
}

/// <summary>
/// 建造任务项
/// </summary>
public class BuildingTask
{
    /// <summary>
    /// Build duration in seconds, read from the room table for the target id.
    /// </summary>
    private float totalProgress;
    private long startTime;
    private bool isOn;
    private int roomId;
    private int facId;
    public int build_targetId;
    public bool build_isNeedPeople;

    /// <summary>
    /// 当前进度
    /// </summary>
    public float CurProgress
    {
        get
        {
            // A task that does not need people shows no progress until the server issues a new
            // task with a start time.
            if (!build_isNeedPeople)
            {
                return 0;
            }
            var t2 = PublicFunction.StampToDateTime(TimeManager.Inst.GetTimeStamp().ToString());

            System.DateTime dt2 = PublicFunction.StampToDateTime(startTime.ToString());

            double h = (t2 - dt2).TotalSeconds;
            // Clamped so a start time in the future reads as 0 rather than negative progress.
            if (h < 0) { h = 0; }
            return (float)(h);
        }
    }
    /// <summary>
    /// 剩余时间
    /// </summary>
    public float RestTime
    {
        get
        {
            // Not clamped, so this goes negative once the time has passed; Run clamps it for
            // display.
            return TotalProgress - CurProgress;
        }
    }

    /// <summary>
    /// 进度百分比
    /// </summary>
    public float Percent
    {
        get
        {
            // Elapsed seconds divided by total. Example: 30 of 120 gives 0.25.
            return CurProgress / TotalProgress;
        }
    }
    /// <summary>
    /// 总工作量
    /// </summary>
    public float TotalProgress
    {
        get
        {
            return totalProgress;
        }
    }
    /// <summary>
    /// 是否在进行中
    /// </summary>
    public bool IsOn
    {
        get
        {
            return isOn;
        }
    }
    public bool IsOver
    {
        get
        {
            // Needs one full second beyond the total. Example: a 60-second task counts as over at
            // 61 seconds.
            return CurProgress >= totalProgress + 1;
        }
    }

    public int RoomId
    {
        get
        {
            return roomId;
        }
    }
    public int FacId
    {
        get
        {
            return facId;
        }
    }
    public long buildStart_RealTime
    {
        get
        {
            return startTime;
        }
    }
    public Transform buildTimer;

    public List<AIRepairman> aIRepairmen = new List<AIRepairman>();

    /// <summary>
    /// The start time and the needPeople flag come from the server data; duration and position come
    /// from the room table and the map.
    /// </summary>
    public BuildingTask(CS.BuildTaskData _jsonTask)
    {
        startTime = _jsonTask.buildStartRealTime;
        build_isNeedPeople = _jsonTask.needPeople;
        CreateBuildTask(_jsonTask.buildTargetId);
    }

    private Transform buildPos;
    private void CreateBuildTask(int _roomId)
    {
        // All three ids start equal to the target id; only roomId may be remapped below.
        totalProgress = RoomReader.Lookup(_roomId).BuildTime;
        roomId = facId = build_targetId = _roomId;
        //获取目标位置
        buildPos = MapManager.Inst.body.Find(roomId.ToString());
        DebugGame.Log("修理工修理大门或建造房间时的循环音效开始" + SoundType.Room + roomId);
        // The sound is placed at the body transform found before any remapping below.
        SoundManager.Inst.PlayCycleAmbientSound(SoundType.Room.ToString() + roomId, SoundEffect.RepairAndBuild, SoundSource.Null, buildPos.position);
        // Ids 12 to 21 share room 7, and ids 23 to 36 share room 22. Example: 15 gives RoomId 7
        // and FacId 15, and the timer is placed under the click transform room/15.
        if (roomId >= 12 && roomId <= 21)
        {
            roomId = 7;
            buildPos = MapManager.Inst.click.Find("room/" + facId);
        }
        if (roomId >= 23 && roomId <= 36)
        {
            roomId = 22;
            buildPos = MapManager.Inst.click.Find("room/" + facId);
        }
    }


    /// <summary>
    /// 开始建造倒计时
    /// </summary>
    public void Start_BuildTimer()
    {
        buildTimer = UIProp.Inst.GetVertex(UIProp.BuildTimer, buildPos, 2);
        // Shows the fraction as a one-decimal percentage; Run later replaces this text with
        // remaining time.
        buildTimer.Find("Slider").GetComponent<UnityEngine.UI.Slider>().value = CurProgress / totalProgress;
        buildTimer.Find("Text").GetComponent<UnityEngine.UI.Text>().text = (CurProgress / totalProgress).ToString("p1");
    }

    public void Run()
    {
        if (buildTimer != null)
        {
            buildTimer.Find("Slider").GetComponent<UnityEngine.UI.Slider>().value = CurProgress / totalProgress;
            // Remaining seconds are clamped to at least 0 so an overrun task shows zero time left.
            buildTimer.Find("Text").GetComponent<UnityEngine.UI.Text>().text = PublicFunction.GetTime(Mathf.Clamp(totalProgress - CurProgress, 0, 10000000000));
        }

    }

    public bool BuildOver()
    {
        // Uses the same one-second margin as IsOver.
        if(CurProgress >= totalProgress + 1)
        {
            // A task that does not need people never completes here; it finishes only through
            // acceleration or conversion to a server task.
            if (build_isNeedPeople == false)
            {
                return false;
            }
            DebugGame.Log("check BuildOver " + build_targetId +" : "+ CurProgress+":"+ totalProgress);
            if (buildTimer != null)
            {
                // The UI is recycled, but buildTimer keeps its reference.
                UIProp.Inst.RecycleVertex(UIProp.BuildTimer, buildTimer.gameObject);
            }

            // Releases every repairman; the list is cleared later in BuildOver_CallBack.
            for (var i = 0; i < aIRepairmen.Count; i++)
            {
                aIRepairmen[i].WorkOver();
            }
            return true;

        }
        return false;
        
    }

    /// <summary>
    /// 加速完成任务
    /// </summary>
    public void AccelerateOver()
    {
        if (buildTimer != null)
        {
            UIProp.Inst.RecycleVertex(UIProp.BuildTimer, buildTimer.gameObject);
        }

        for (var i = 0; i < aIRepairmen.Count; i++)
        {
            aIRepairmen[i].WorkOver();
        }
    }

    /// <summary>
    /// 建造完成回调
    /// </summary>
    public void BuildOver_CallBack()
    {
        //直接解锁房间
        MapManagerProp.Inst.UnLockBaseRoom(facId);
        // Cleared after unlock so TryGetBuilding counts start again from zero if the object is
        // reused.
        aIRepairmen.Clear();
    }

    /// <summary>
    /// 回收资源
    /// </summary>
    public void RecycleVertex()
    {

        if (buildTimer != null)
        {
            UIProp.Inst.RecycleVertex(UIProp.BuildTimer, buildTimer.gameObject);
        }
    }

    public void Start(AIRepairman _ai)
    {
        // The timer is created only on the first start, so extra repairmen share one progress bar.
        isOn = true;
        aIRepairmen.Add(_ai);
        if (buildTimer == null)
        {
            Start_BuildTimer();
        }
        DebugGame.LogError("check BuildingTaskStart ..." + aIRepairmen.Count);
    }
    public void End(AIRepairman _ai)
    {
        // isOn is cleared whenever any one repairman leaves, however many remain in the list.
        isOn = false;
        aIRepairmen.Remove(_ai);
        DebugGame.LogError("check BuildingTaskEnd ...");
    }
}
