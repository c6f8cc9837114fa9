/*
 * Controls a repair worker: either it repairs a door, builds for a building task, or waits in the
 * building room. IsChangNextState, NotifyNewBuild and the reconnect or reset methods set
 * workState, workRoom, buildDorId and workIndex, then enter StateWork. StateWork first sends the
 * worker to the buildTeam room for tools, then to the work room, then to a named path point, and
 * on arrival tells the door room or plays the work animation. WorkOver ends a job and, after the
 * end clip, asks the building room for another task; with no target the worker goes to IdleState.
 */
using UnityEngine;
using UnityEngine.AI;

public class AIRepairman : AIHuman
{
    /// <summary>
    /// Set when a reconnect finds scheduled activity 5; WorkPrepare reads it once and clears it,
    /// and within the first 10 seconds it places the worker on its work point at once.
    /// </summary>
    private bool IsDisconnectionReconnects;
    /// <summary>
    /// While false, WorkPrepare first routes the worker to a "get" point in the buildTeam room; it
    /// is cleared when the worker leaves repair work, so the next job fetches tools again.
    /// </summary>
    private bool IsGetTool;
    public void GetTools() { IsGetTool = true; }

    /// <summary>
    /// Last part of the work path point name; build jobs always force it to 1.
    /// </summary>
    private int workIndex = 1;

    private WorkState_AIRepairman workstate;
    /// <summary>
    /// Target id used in work path point names and passed to the door room when repairing.
    /// </summary>
    private int buildDorId;
    private BuildingTask mBuildTaskData;
    private bool isResetBorn;

    public Transform buildEmojTran;
    public WorkState_AIRepairman WorkState { get { return workState; } }
    /// <summary>
    /// Same field as WorkState; this is the settable form.
    /// </summary>
    public WorkState_AIRepairman workState { get { return workstate; } set { workstate = value; } }
    /// <summary>正在施工</summary>
    public bool IsBuild { get { return WorkState == WorkState_AIRepairman.build; } }
    public BuildingTask MBuildTaskData { get { return mBuildTaskData; } }

    /// <summary>
    /// Returns false only while building, so the base does not change state during construction;
    /// the other states act here before returning true.
    /// </summary>
    protected override bool IsChangNextState
    {
        get
        {
            DebugGame.Log("check airepairman IsChangNextState " + WorkState.ToString());
            switch (WorkState)
            {
                //--不工作
                case WorkState_AIRepairman.none:
                    //--当前人正在保护，不去摸鱼
                    if (IsProtect) { DebugGame.Log("Warning:人物正在保护中，不动为妙"); }
                    else if (MapManagerProp.Inst.GetTimeAxisWithTime(ID, false).Activity == 5)
                    {
                        // Recruitment ends once scheduled activity 5 starts work.
                        if (isRecruitment) { isRecruitment = false; }
                        ChangeStateWork();
                    }
                    break;
                case WorkState_AIRepairman.repair:
                    DebugGame.Log("check IsChangNextState stateBacklog " + stateBacklog.ToString() + " : " + wu.ToString());
                    // Leaving repair work: the door is released unless WorkRoom is the building
                    // room or 0, and tools must be fetched again for the next job.
                    if (wu == EmployeeActivityEnum.Work && stateBacklog != EmployeeActivityEnum.Work)
                    {
                        if (WorkRoom != (byte)MapManagerProp.Inst.GetBuildingRoom().ID && WorkRoom != 0) { NotifyRepairing(false); }
                        IsGetTool = false;
                    }
                    break;
                case WorkState_AIRepairman.waitbuild:
                    // A waiting build becomes an active build and starts work with run speed at
                    // once.
                    workState = WorkState_AIRepairman.build;
                    wu = EmployeeActivityEnum.Work;
                    ChangeStateWork();
                    ChangeStateSpeed(wu);
                    break;
                case WorkState_AIRepairman.build:
                    return false;
            }
            return true;
        }
    }

    /// <summary>摸鱼：不知道该做什么的时候</summary>
    protected override void WorkLazz()
    {
        DebugGame.Log("不知道该去哪儿摸鱼");
    }

    protected override void OnBorn()
    {
        base.OnBorn();

        workState = WorkState_AIRepairman.none;
        //工作建造场所
        if (Time.time > 10)
        {
            DebugGame.Log("check HourNotify_BuildTask ");
            MapManagerProp.Inst.GetBuildingRoom().BuildTask_GetRepairman();
        }
    }

    protected override void OnExit()
    {
        base.OnExit();
        // Releases the material slot reserved by Get_GetPos.
        MapManagerProp.Inst.GetBuildingRoom().GetPos_Exit(GetPos);
    }

    public override void BunkerAppear()
    {
        // Construction is not interrupted by the base reaction.
        if (WorkState == WorkState_AIRepairman.build) { return; }
        base.BunkerAppear();
    }

    #region 指定工作
    /// <summary>获取工作内容</summary>
    private void GetWorkTarget()
    {
        //获取工作目标
        int[] target = MapManagerProp.Inst.RepairManTryGetWorkTarget(this);
        // With no target, workRoom becomes the building room, which WorkPrepare turns into a walk
        // to a get point and IdleState.
        if (target == null)
        {
            //没有工作，闲待在休息室中
            workRoom = (byte)MapManagerProp.Inst.GetBuildingRoom().ID;
            WorkLazz();
            return;
        }
        //根据获得的值设置目标
        workRoom = (byte)target[0];
        buildDorId = (byte)target[1];
        workIndex = (byte)target[2];
        DebugGame.Log("check airepair 修理工获取工作内容: " + WorkRoom + " : " + buildDorId + " : " + workIndex + " : " + targetRoom);
    }

    /// <summary>通知建材商店正在修建门</summary>
    /// <param name="_isStart">是否开始修理</param>
    private void NotifyRepairing(bool _isStart = true)
    {
        DebugGame.LogError("修理中" + _isStart);
        if (_isStart)
        {
            GetBuildEmoj();
        }
        else
        {
            RecyleBuildEmoj();
        }
        // Expects the room with ID 1 to be a DoorRoom; repair start and stop both go through it.
        BaseRoom room = MapManagerProp.Inst.GetRoom(1);
        (room as DoorRoom).NotifyAIRepair(this, buildDorId, _isStart);
    }

    public void GetBuildEmoj()
    {
        if (buildEmojTran == null)
        {
            // Created only once; the key 15 must match the one passed to RecycleVertex.
            buildEmojTran = UIProp.Inst.GetVertex(15, Tran, 3f);
        }
    }

    public void RecyleBuildEmoj()
    {
        // Safe to repeat; clearing the field lets a later GetBuildEmoj create a new icon.
        if (buildEmojTran == null) { return; }
        UIProp.Inst.RecycleVertex(15, buildEmojTran.gameObject);
        DebugGame.Log("修建图标：" + tran.name + "    回收  " + buildEmojTran.gameObject.activeSelf);
        buildEmojTran = null;
    }

    /// <summary>
    /// 有新的修建任务
    /// </summary>
    /// <returns>是否与此人修建</returns>
    public bool NotifyNewBuild(BuildingTask _buildTask)
    {
        // A worker already building refuses a second task, and the caller gets false.
        if (WorkState == WorkState_AIRepairman.build)
        {
            DebugGame.LogColor("Error:通知了重复修建的人!!!!", 4); return false;
        }
        DebugGame.Log("check BuildData NotifyNewWork " + stateBacklog);
        if (WorkState == WorkState_AIRepairman.repair)
        {
            // An interrupted repair releases its door before the build takes over.
            NotifyRepairing(false);
        }
        workState = WorkState_AIRepairman.build;
        wu = EmployeeActivityEnum.Work;
        mBuildTaskData = _buildTask;

        workRoom = _buildTask.RoomId;
        buildDorId = _buildTask.build_targetId;
        workIndex = 1;
        ChangeStateWork();
        ChangeStateSpeed(true);
        return true;
    }

    /// <summary>
    /// 建造的时候获取工作地点
    /// <para>由于寻路转圈问题，添加重置出生点的功能</para>
    /// </summary>
    public void ResetBornPos_OnBuild(int _roomId, int _targetId)
    {
        //生成地点  根据工作内容 不会是0 0
        PathPoints[0] = PathStr.build + "_" + _targetId + 1;
        PathPoints[1] = _roomId.ToString();

        workRoom = _roomId;
        buildDorId = _targetId;
        workIndex = 1;
        EmployeeActivityEnum state = EmployeeActivityEnum.Work;
        workState = WorkState_AIRepairman.build;
        // PathPoints are filled before ReturnRecordPosition, the same order used in
        // ResetBornPosBreakReconnection.
        ReturnRecordPosition();

        // Tools count as held, so WorkPrepare skips the buildTeam trip.
        IsGetTool = true;
        ChangeState(state, true);
        DebugGame.Log("check airepair ResetBornPos_OnBuild " + _roomId + " : " + _targetId);
    }
    protected override void ResetBornPosBreakReconnection(EmployeeActivityEnum _state)
    {
        // In the first 10 seconds, a claimed building task skips the rest, and the work animation
        // plays in place.
        if (Time.time <= 10 && MapManagerProp.Inst.GetBuildingRoom().TryGetBuildingTask_OnBorn(this))
        {
            isResetBorn = true;
            PlayStartWorkAnim();
            DebugGame.Log("check 获得修建任务");
            return;
        }
        //如果是倒叙
        if (TimeManager.Inst.rollbackState)
        {
            // During rollback the worker starts at point "play_<dorRoom>_1" in dorBaseRoom with
            // the Play state.
            PathPoints[0] = PathStr.play.ToString() + "_" + dorRoom + "_" + 1;
            PathPoints[1] = dorBaseRoom.ToString();
            _state = EmployeeActivityEnum.Play;
        }
        // Scheduled activity 5 means the worker reconnects already holding tools and is placed
        // straight on the work point.
        if (MapManagerProp.Inst.GetTimeAxisWithTime(id, false).Activity == 5)
        {
            DebugGame.Log("check 获取工具");
            GetTools();
            IsDisconnectionReconnects = true;
        }
        DebugGame.Log("check ReturnRecordPosition " + PathPoints[0] + ":" + PathPoints[1]);
        ReturnRecordPosition();
        ChangeState(_state, true);
    }

    #endregion

    protected override void ChangeStateWork()
    {
        MyStateManager.TranslateTo<StateWork>(this);
    }

    public void Test()
    {
        ChangeStateWork();
    }

    protected override void ChangeNextState(bool _tableTime = false)
    {
        if (WorkState == WorkState_AIRepairman.build) { return; }
        base.ChangeNextState(_tableTime);
    }

    #region 状态机
    /// <summary>
    /// Work trip state: OnEnter picks the target, and OnFixedUpdate calls WorkPrepare again after
    /// each finished walk, until the worker reaches the work point.
    /// </summary>
    protected class StateWork : IStateAI
    {
        private AIRepairman ai;

        public override void OnEnter(AIBase _ai)
        {
            ai = _ai as AIRepairman;
            DebugGame.Log("check airepair 维修工开始工作" + ai.WorkState);
            ai.TimerOver();

            // Build targets were already set by NotifyNewBuild or ResetBornPos_OnBuild.
            if (ai.WorkState != WorkState_AIRepairman.build) ai.GetWorkTarget();
            WorkPrepare();
        }
        /// <summary>
        /// Counts arrivals at the final point: the first arrival only raises it to 1, and the next
        /// call starts the work and sets isEnterState, which stops further WorkPrepare calls.
        /// </summary>
        private int end1;
        private void WorkPrepare()
        {
            // Tool leg: walk while a room change to buildTeam is pending; at a get point mark
            // tools held and run the tool-held branch at once; otherwise path from input to get_1.
            if (!ai.IsGetTool)
            {
                if (ai.TryGetPathRoom(MapManagerProp.Inst.GetRoomID(MapFacilityEnum.buildTeam)))
                {
                    ai.ChangeAnimWalk();
                    return;
                }
                else
                {
                    if (ai.endStr.Contains(PathStr.get.ToString()))
                    {
                        ai.GetTools();
                        WorkPrepare();
                    }
                    else
                        ai.ResetFindWay(PathStr.input.ToString(), PathStr.get.ToString() + "_" + 1, MapManagerProp.Inst.GetRoomID(MapFacilityEnum.buildTeam));
                }
                DebugGame.Log("check airepair IsGetTool " + ai.WorkRoom + " : " + ai.targetRoom + " : " + ai.roomID + " : " + ai.buildDorId);
            }
            else
            {
                DebugGame.Log("check airepair roomid " + ai.WorkRoom + " : " + ai.targetRoom  + " : " + ai.roomID);
                DebugGame.Log("check airepair 修理工路径点 " + ai.startStr + " : " + ai.endStr);
                // Idle case: unless already at a get point, the worker walks to get_<slot+1>;
                // Get_GetPos reserves that slot, then IdleState takes over.
                if (ai.WorkRoom == MapManagerProp.Inst.GetBuildingRoom().ID && ai.roomID == ai.WorkRoom)
                {
                    if (!ai.endStr.Contains(PathStr.get.ToString()))
                        ai.ResetFindWay(PathStr.input.ToString(), PathStr.get.ToString() + "_" + (ai.Get_GetPos() + 1), ai.WorkRoom);
                    ai.MyStateManager.TranslateTo<IdleState>(ai);
                    return;
                }
                // Change rooms before choosing the point inside the room.
                if (ai.roomID != ai.WorkRoom && ai.TryGetPathRoom(ai.WorkRoom))
                {
                    ai.ChangeAnimWalk();
                }
                else
                {
                    //实例化路径
                    string line = "";
                    DebugGame.Log(ai.buildDorId);
                    string sta1 = "";
                    string sta2 = ai.buildDorId.ToString();
                    string sta3 = ai.workIndex.ToString();
                    switch (ai.WorkState)
                    {
                        case WorkState_AIRepairman.repair:
                            sta1 = PathStr.repair.ToString();
                            // For example, id 2 with index 1 gives "repair_2_1".
                            line = sta1 + "_" + sta2 + "_" + sta3;
                            ai.ChangeAnim(AnimType.run);
                            break;
                        case WorkState_AIRepairman.build:
                            sta1 = PathStr.build.ToString();
                            line = sta1 + "_" + sta2 + sta3;
                            ai.ChangeAnim(AnimType.run);
                            // A worker standing at an output point is treated as at input, so the
                            // next branch paths from input.
                            if (ai.endStr.Contains(PathStr.output.ToString())) ai.endStr = PathStr.input.ToString();
                            break;
                        case WorkState_AIRepairman.none:
                        default:
                            DebugGame.LogError("Error:修理工没有工作目标。");
                            // No target: ask again, and lay no path this call.
                            ai.GetWorkTarget();
                            return;
                    }
                    if (ai.IsDisconnectionReconnects)
                    {
                        ai.IsDisconnectionReconnects = false;
                        // The flag is cleared even after 10 seconds; only an early reconnect snaps
                        // position and rotation to the work point.
                        if (Time.time < 10)
                        {
                            ai.startStr = ai.endStr = line;
                            ai.Tran.position = ai.GetFindWayPos(ai.endStr, ai.roomID = ai.WorkRoom);
                            ai.Tran.rotation = Quaternion.Euler(ai.GetFindWayRotation(ai.endStr, ai.roomID));
                            ai.PlayStartWorkAnim();
                        }
                    }

                    // The first comma-separated part of endStr is the current destination,
                    // compared with the wanted line.
                    string targetPath = ai.endStr.Split(',')[0];
                    if (ai.endStr.Contains(PathStr.input.ToString()))
                    {
                        ai.ResetFindWay(PathStr.input.ToString(), line, ai.WorkRoom);
                    }
                    else if (targetPath != line)
                    {
                        ai.ResetFindWay(targetPath, line, ai.WorkRoom);
                    }
                    else
                        if (targetPath == line && ai.IsWalkOut)
                    {
                        DebugGame.Log("check airepairman kkk " + end1);
                        if (end1 == 0) { end1++; }
                        else
                        {
                            // Marks work as started, so OnFixedUpdate stops calling WorkPrepare.
                            ai.isEnterState = true;
                            switch (ai.WorkState)
                            {
                                case WorkState_AIRepairman.repair:
                                    ai.NotifyRepairing(true);
                                    break;
                                case WorkState_AIRepairman.build:
                                    // Build needs no door notice; only the animation below starts
                                    // it.
                                    break;
                                default:
                                    break;
                            }
                            if (end1 == 1) { ai.PlayStartWorkAnim(); }
                        }

                    }
                }
            }
        }

        public override void OnExit()
        {
            switch (ai.WorkState)
            {
                case WorkState_AIRepairman.repair:
                    ai.RecyleBuildEmoj();
                    // Uses the first door room, while NotifyRepairing uses room ID 1.
                    BaseRoom room = MapManagerProp.Inst.GetRooms(MapFacilityEnum.door)[0];
                    (room as DoorRoom).EndRepairing(ai);
                    break;
                default:
                    break;
            }

            ai.TimerOver();
            ai.isEnterState = false;

            // Reset so the next entry waits for two arrival checks again.
            end1 = 0;
            ai = null;
        }

        public override void OnFixedUpdate()
        {
            // Runs only after the current walk ends and before work starts.
            if (!ai.isEnterState && ai.IsWalkOut) { WorkPrepare(); }
        }
    }
    #endregion

    /// <summary>修建工作结束</summary>
    public override void WorkOver()
    {
        // Only work in room 1 had a repair notice to withdraw.
        if (WorkRoom == 1)
        {
            NotifyRepairing(false);
        }

        PlayEndWorkAnim();
        // Defaults to 1 second unless the end clip matching the worker's tool is found.
        float endAnimTime = 1;
        AnimationClip[] clips = anim.runtimeAnimatorController.animationClips;
        foreach (var item in clips)
        {
            if (item.name == "repaircrouch1_2" && IsToolWrench())
            {
                endAnimTime = item.length;
                break;
            }
            else if (item.name == "repaircrouch2_2" && !IsToolWrench())
            {
                endAnimTime = item.length;
                break;
            }
        }
        workState = WorkState_AIRepairman.none;
        if (IsProtect) { SetProtect(false); }
        if (isRecruitment) { isRecruitment = false; }
        // After the end clip, the worker takes a waiting building task or clears its activity and
        // broadcasts the current hour, computed as H plus M/15 times 0.25.
        SeqCallback call = new SeqCallback();
        call.GetSeq(endAnimTime, () =>
        {
            if (!MapManagerProp.Inst.GetBuildingRoom().TryGetBuildingTask_OnBorn(this))
            {
                wu = EmployeeActivityEnum.None;
                HourToBroadcast(TimeManager.Inst.H + TimeManager.Inst.M / 15 * 0.25f);
            }
        });
        DebugGame.Log("check 修理工工作结束 " + WorkState + ":" + wu + ":" + stateBacklog);

        // Runs on every call, after any notice withdrawn above.
        RecyleBuildEmoj();
    }
    void PlayStartWorkAnim()
    {
        DebugGame.LogBlue("chece aireapairman PlayStartWorkAnim !!!");
        AnimType animType = IsToolWrench() ? AnimType.repaircrouch1_1 : AnimType.repaircrouch2_1;
        ChangeAnim(animType);
    }
    void PlayEndWorkAnim()
    {
        AnimType animType = IsToolWrench() ? AnimType.repaircrouch1_2 : AnimType.repaircrouch2_2;
        ChangeAnim(animType);
    }
    /// <summary>
    /// Tool type comes from the transform name: 2_3, 2_4, 2_7 and 2_8 use the wrench clips, and any
    /// other name uses the other set.
    /// </summary>
    bool IsToolWrench()
    {
        switch (tran.name)
        {
            case "2_1":
            case "2_2":
            case "2_5":
            case "2_6":
                return false;
            case "2_3":
            case "2_4":
            case "2_7":
            case "2_8":
                return true;
            default:
                return false;
        }
    }


    /// <summary>取材料位置</summary>
    private int getpos;
    /// <summary>取材料位置</summary>
    public int GetPos { get { return getpos; } }
    /// <summary>
    /// Reserves an entry slot in the building room and stores it so OnExit can release it through
    /// GetPos.
    /// </summary>
    public int Get_GetPos()
    {
        getpos = MapManagerProp.Inst.GetBuildingRoom().GetPos_Enter();
        return getpos;
    }
    #region 摸鱼
    /// <summary>闲时摸鱼的状态机</summary>
    protected class IdleState : IStateAI
    {
        /// <summary>
        /// Idle behaviour in the building room: stand after arriving, and move between "cardidle"
        /// points on a random timer.
        /// </summary>
        private AIRepairman ai;
        private bool _IdleState;

        /// <summary>状态开始时间</summary>
        private float lazyStartTime;
        /// <summary>偷懒固定等待时间</summary>
        private float lazyWaitingTime;
        /// <summary>
        /// True while walking to a lazy point; the next UpdateBeLazyState counts as arrival.
        /// </summary>
        public bool IsWaiting;

        /// <summary>重新获取工作的间隔</summary>
        private float reworkInterval = 30;
        /// <summary>去偷懒会反写在此</summary>
        private string LazyPathPoint = "";

        public override void OnEnter(AIBase _ai)
        {
            ai = _ai as AIRepairman;
            // Uses the field directly, so the worker counts as having no job while idle.
            ai.workstate = WorkState_AIRepairman.none;
            _IdleState = true;
            lazyStartTime = Time.time;
        }

        public override void OnExit()
        {
            ai.isEnterState = false;
            ai = null;
        }

        public override void OnFixedUpdate()
        {
            // Switches to the stand animation once, on the first fixed update after the walk ends.
            if (_IdleState)
                if (ai.IsWalkOut)
                {
                    _IdleState = false;
                    ai.ChangeAnim(AnimType.stand);
                }
        }

        public void UpdateBeLazyState()
        {
            // lazyWaitingTime starts at 0, so the first call begins a move at once.
            if (TimeManager.TimeTime - lazyStartTime >= lazyWaitingTime && !IsWaiting)
            {
                StartBeLazy();
            }
            else if (IsWaiting)
            {
                ArriveBeLazyPoint();
            }
        }
        public void StartBeLazy()
        {
            IsWaiting = true;
            string aa = LazyPathPoint;
            // Integer Random.Range excludes the maximum, so the point is cardidle_1 to cardidle_3,
            // repicked until it differs from the last one.
            while (LazyPathPoint == aa) { aa = "cardidle_" + Random.Range(1, 4); }
            LazyPathPoint = aa;
            ai.ChangeAnim(AnimType.walk);
            // Away from the input point, paths stay in the current room; from input they start in
            // the buildTeam room.
            if (!ai.endStr.Contains(PathStr.input.ToString()))
            {
                ai.ResetFindWayRoom(LazyPathPoint);
                return;
            }
            ai.ResetFindWay(PathStr.input.ToString(), LazyPathPoint, MapManagerProp.Inst.GetRoomID(MapFacilityEnum.buildTeam));
        }
        public void ArriveBeLazyPoint()
        {
            IsWaiting = false;
            lazyStartTime = TimeManager.TimeTime;
            // Integer overload, so the wait is 7, 8 or 9 seconds.
            lazyWaitingTime = Random.Range(7, 10);
            ai.ChangeAnim(AnimType.stand);
        }
    }
    #endregion
}

/// <summary>
/// Job kinds for the worker; build blocks state changes, and waitbuild becomes build on the next
/// IsChangNextState.
/// </summary>
public enum WorkState_AIRepairman
{
    none = 0,
    /// <summary>维修</summary>
    repair = 1,
    /// <summary>施工过程中</summary>
    build = 2,
    /// <summary>等待建造</summary>
    waitbuild = 3,
}
