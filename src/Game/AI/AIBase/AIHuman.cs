/*
 * Base class for camp characters, driven by the employee time axis. HourToBroadcast and the
 * ChangeTime methods ask GetNextActivity for the current activity, and ChangeState maps it onto
 * nested state classes run by MyStateManager. Those states set targetRoom and call TryGetPathRoom.
 * OnUpdate then walks the character point by point with FindWayAtk, and PathRoomUpdate crosses
 * rooms via the room's output, the main path's door points and the target room's input. PathPoints
 * records the last point reached, for ReturnRecordPosition after loading. Fitness, feed, mood and
 * health are kept between 0 and 1000, and fitness at or below the config threshold sends the
 * character to the hospital.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 营地人物（员工、卡牌英雄、车辆等）的基类。
/// 一天按员工时间轴（EmployeeTimeAxis）在 工作/休息/娱乐/吃饭... 之间切换；
/// 在地图路径点（MapManager.path，主路径 findWay 与各房间路径 roomFindWay）之间行走。
/// </summary>
public class AIHuman : AIManBase
{
    #region 数据
    protected MyGameConfig config { get { return GameProp.Inst.MyGameConfig; } }
    /// <summary>
    /// Loaded in OnBorn from EmployeeReader by id; while it is null, speed is not taken from the
    /// table.
    /// </summary>
    protected Employee table;
    public Employee Table { get { return table; } }

    /// <summary>
    /// ChangeState sets both state and wu; GoDoctorProtect and SetAIHospitalBed set state directly
    /// to Sick or Asylum without touching wu.
    /// </summary>
    protected EmployeeActivityEnum state;
    /// <summary>当前状态</summary>
    public EmployeeActivityEnum State { get { return state; } }
    /// <summary>当前时间轴上的活动</summary>
    protected EmployeeActivityEnum wu;
    /// <summary>待切换的活动（时间轴到点后）</summary>
    protected EmployeeActivityEnum stateBacklog;

    protected int workRoom;
    /// <summary>
    /// Room the character is heading for; when it differs from roomID, PathRoomUpdate keeps moving
    /// it across rooms, and a negative value turns cross-room walking off.
    /// </summary>
    protected int targetRoom;
    /// <summary>当前所在房间（0 为主路径）</summary>
    protected int roomID;
    /// <summary>
    /// Dorm index used in point names such as "sleep_&lt;dorRoom&gt;", while dorBaseRoom is the
    /// room ID walked to.
    /// </summary>
    protected int dorRoom;
    protected int dorBaseRoom;
    protected bool isRoomUp;
    /// <summary>
    /// Chooses the work point "work_&lt;id&gt;" and the instrument started in the work room; 0
    /// means the plain "work" point and no instrument.
    /// </summary>
    protected int bindingFacID;
    /// <summary>
    /// Instrument in use; UseFacEnd stops it and resets this to 0.
    /// </summary>
    protected int targetFacID;
    protected int diningID;
    protected long nameID;
    /// <summary>
    /// A non-zero card ID turns the IsFitness, IsFeedDegree, IsMood and IsHealth flags off.
    /// </summary>
    protected int cardID;

    public int WorkRoom { get { return workRoom; } }
    public int DorRoom { get { return dorRoom; } }
    public int DorBaseRoom { get { return dorBaseRoom; } }
    public bool IsRoomUp { get { return isRoomUp; } }
    public int BindingFacID { get { return bindingFacID; } }
    public int TargetFacID { get { return targetFacID; } }
    public long NameID { get { return nameID; } }
    public int CardID { get { return cardID; } }
    public string Name { get { return tran != null ? tran.name : ""; } }

    /// <summary>记录位置：[0]路径点名 [1]房间ID</summary>
    public string[] PathPoints = new string[2] { "input", "0" };

    /// <summary>
    /// All four stats run from 0 to 1000 and are clamped by their Control methods.
    /// </summary>
    protected float fitness = 1000f;
    protected float feedDegree = 1000f;
    protected float mood = 1000f;
    protected float health = 1000f;
    public float Fitness { get { return fitness; } }
    public float FeedDegree { get { return feedDegree; } }
    public float Mood { get { return mood; } }
    public float Health { get { return health; } }
    public bool IsFitness { get { return !isExit && cardID == 0; } }
    public bool IsFeedDegree { get { return !isExit && cardID == 0; } }
    public bool IsMood { get { return !isExit && cardID == 0; } }
    public bool IsHealth { get { return !isExit && cardID == 0; } }

    /// <summary>
    /// Selects the night or day time axis, and the fallback when no axis entry exists.
    /// </summary>
    protected bool isNight;
    /// <summary>是否夜班</summary>
    public bool IsNight { get { return isNight; } }
    public bool IsLock;
    protected bool isProtect;
    public bool IsProtect { get { return isProtect; } }
    /// <summary>正在被治疗/保护中，不能切换状态</summary>
    public bool IsCantChangeState { get { return isProtect || state == EmployeeActivityEnum.Die || state == EmployeeActivityEnum.Exit; } }

    /// <summary>
    /// Set once the character reaches its state's point and starts acting; states reset it on entry
    /// and exit.
    /// </summary>
    public bool isEnterState;
    /// <summary>是否已进入状态的工作/休息点</summary>
    public bool IsEnterState { get { return isEnterState; } }
    /// <summary>
    /// Queue fields set by CallTargetChange; MandatoryChanges clears isQueue.
    /// </summary>
    public bool isQueue;
    public float queueTime;
    public int queueNum;
    protected CallState callState;
    public bool isRun;
    public bool isFire;
    public bool isGoToDoctor;
    public bool isRecruitment;
    public bool isCameraFollow;
    public bool isBukerPre;
    public bool performance;
    public int soundID = -1;
    public string workPot = "";
    public float lastWorkH;
    /// <summary>是否与上次同一位置（回原位，不再寻路）</summary>
    protected bool isSame;
    public float progressTime;
    public float progressTimeAll;
    protected List<EmployeeTimeAxis> timeList = new List<EmployeeTimeAxis>();
    /// <summary>
    /// Set when the hospital assigns a bed and cleared by ExitTreatment; while it is set,
    /// GoDoctorProtect does nothing.
    /// </summary>
    protected AIHospitalBed hospitalBed;
    #endregion

    #region 出生
    protected override void OnBorn()
    {
        table = EmployeeReader.Lookup(id);
        if (table != null)
        {
            speed = table.Speed;
            atk = table.Atk;
        }
        // The Animator is expected on the first child of the model's first child.
        if (anim == null && tran != null && tran.childCount > 0 && tran.GetChild(0).childCount > 0)
        {
            anim = tran.GetChild(0).GetChild(0).GetComponent<Animator>();
        }
        base.OnBorn();
        // HP is reset after base.OnBorn; hpMaxFx is the reciprocal, 0.001.
        hp = hpMax = 1000f;
        hpMaxFx = 1f / hpMax;
        BindingColTools(Tran);
        // Starting from None lets the first time-axis activity differ from state, so
        // ChangeNextState enters it.
        state = EmployeeActivityEnum.None;
        wu = EmployeeActivityEnum.None;
        stateBacklog = EmployeeActivityEnum.None;
    }

    public void SetNameID(long _nameID)
    {
        nameID = _nameID;
    }

    /// <summary>
    /// 绑定宿舍、工作房间与设施
    /// </summary>
    public virtual void BindingRoom(byte _dorBaseRoom, byte _dorRoom, bool _isUp, byte _workRoom, int _facID)
    {
        dorBaseRoom = _dorBaseRoom;
        dorRoom = _dorRoom;
        isRoomUp = _isUp;
        workRoom = _workRoom;
        bindingFacID = _facID;
        // The recorded room starts as the dorm's base room.
        PathPoints[1] = _dorBaseRoom.ToString();
        //工作房间人数(解除绑定 MapManagerProp.BindingRemove 时减少)
        if (_workRoom != 0)
        {
            MapManagerProp.Inst.GetRoom(_workRoom).AddPeopleNumber();
        }
    }

    /// <summary>
    /// 新招募：从营地门口出生，按当前时间轴开始活动
    /// </summary>
    public virtual void LateCreatBorn(bool _isNight)
    {
        isNight = _isNight;
        isRecruitment = true;
        roomID = 0;
        // Start and end are both the recruit point, so the character counts as standing there.
        startStr = endStr = PathStr.recruit.ToString();
        if (MapManager.Inst.findWay != null && MapManager.Inst.findWay.IsPath(endStr))
        {
            Tran.position = GetFindWayPos(endStr, 0);
        }
        // New recruits run until ChangeState sets the speed for the activity.
        ChangeStateSpeed(true);
        stateBacklog = GetNextActivity(false, false);
        ChangeState(stateBacklog, false);
    }

    /// <summary>
    /// 读档出生：回到记录的位置，按当前时间轴继续活动
    /// </summary>
    public virtual void LateCreatStartBorn(bool _isNight, bool bolt = false)
    {
        isNight = _isNight;
        stateBacklog = GetNextActivity(false, false);
        ResetBornPosBreakReconnection(stateBacklog);
    }

    /// <summary>
    /// 读档后还原属性与记录位置 "fitness|feedDegree|mood|health|pathPoint|pathRoom|workRoom|facID"
    /// </summary>
    public void LateResetBoosRoom(string _attribute, long _nameID)
    {
        // Fields that are missing or do not parse keep their current values; the position is
        // restored only when both fields 4 and 5 exist.
        string[] s = _attribute.Split('|');
        float v;
        if (s.Length > 0 && float.TryParse(s[0], out v)) fitness = v;
        if (s.Length > 1 && float.TryParse(s[1], out v)) feedDegree = v;
        if (s.Length > 2 && float.TryParse(s[2], out v)) mood = v;
        if (s.Length > 3 && float.TryParse(s[3], out v)) health = v;
        if (s.Length > 5)
        {
            PathPoints[0] = s[4];
            PathPoints[1] = s[5];
        }
        nameID = _nameID;
    }

    public void LateRefreshAttribute(float _fitness, float _feedDegree, float _mood, long _nameID)
    {
        fitness = _fitness;
        feedDegree = _feedDegree;
        mood = _mood;
        nameID = _nameID;
    }

    /// <summary>
    /// 断线重连/读档：回到记录位置并进入状态
    /// </summary>
    protected virtual void ResetBornPosBreakReconnection(EmployeeActivityEnum _state)
    {
        // A working character reappears at the input of its work room instead of the saved point.
        if (_state == EmployeeActivityEnum.Work)
        {
            ResetBornPosWork();
        }
        else
        {
            ReturnRecordPosition();
        }
        // With _isBolt true, ChangeState snaps to the recorded position once more before entering
        // the state.
        ChangeState(_state, true);
    }

    /// <summary>
    /// 出生在工作房间的入口
    /// </summary>
    protected virtual void ResetBornPosWork()
    {
        PathPoints[0] = PathStr.input.ToString();
        PathPoints[1] = workRoom.ToString();
        ReturnRecordPosition();
        ChangeSkin(false);
    }

    /// <summary>
    /// 回到 PathPoints 记录的位置
    /// </summary>
    protected void ReturnRecordPosition()
    {
        int room;
        // An unparsable room falls back to the main path (0); setting targetRoom to the same value
        // cancels any pending cross-room walk.
        targetRoom = roomID = int.TryParse(PathPoints[1], out room) ? room : 0;
        startStr = endStr = PathPoints[0];
        findWayName.Clear();
        FindWayPath finder = GetFinder(roomID);
        // If the point is not on that room's path, the character stays where it is.
        if (finder != null && finder.IsPath(endStr))
        {
            Tran.position = GetFindWayPos(endStr, roomID);
            Tran.rotation = Quaternion.Euler(GetFindWayRotation(endStr, roomID));
        }
        if (moveAI != null)
        {
            moveAI.CloseMove();
        }
    }
    #endregion

    #region 更新
    protected override void OnUpdate()
    {
        base.OnUpdate();
        // When the rigidity time has run out, movement is turned back on.
        if (isRigidity && TimeManager.TimeTime - rigidityCurrentT > rigidityTime)
        {
            isRigidity = false;
            ControlMoveAI(true);
        }
        FindWayAtk();
        PathRoomUpdate();
        UpdateEmoj();
        // The position is recorded only once the character is in its target room with no points
        // left to walk.
        if (targetRoom == roomID && findWayName.Count == 0 && IsReach)
        {
            PathPoints[0] = endStr;
            PathPoints[1] = roomID.ToString();
        }
    }

    /// <summary>
    /// 沿路径点行走：到达一个点后去下一个点
    /// </summary>
    protected virtual void FindWayAtk()
    {
        if (IsReach)
        {
            if (findWayName.Count > 0)
            {
                NextFindWay();
            }
            else
            {
                NextFindWayEnd();
            }
        }
    }

    protected virtual void UpdateEmoj()
    {
        // An emoji is recycled 3 s after it appears unless IsEmoj asks to keep it; the base
        // version never keeps it.
        if (emojTran != null && emojTime > 0f && TimeManager.TimeTime - emojTime > 3f && !IsEmoj())
        {
            RecyleEmoj();
        }
    }

    protected virtual bool IsEmoj()
    {
        return false;
    }

    public override void HourToBroadcast(float _h)
    {
        if (isExit || isDie)
        {
            return;
        }
        // Each hour the time axis is read again, and ChangeNextState decides whether to switch.
        stateBacklog = GetNextActivity(false, false);
        ChangeNextState(true);
    }

    /// <summary>
    /// 时间轴上当前时刻的活动
    /// </summary>
    protected EmployeeActivityEnum GetNextActivity(bool _isTable, bool _isNow)
    {
        EmployeeTimeAxis axis = MapManagerProp.Inst.GetTimeAxisWithTime(id, isNight);
        if (axis == null)
        {
            // Without an axis entry, a character works when its shift matches the world's night
            // state and sleeps otherwise.
            return TimeManager.Inst.IsNight() == isNight ? EmployeeActivityEnum.Work : EmployeeActivityEnum.Sleep;
        }
        return (EmployeeActivityEnum)axis.Activity;
    }

    /// <summary>
    /// 距离时间轴上当前活动结束还有多少（游戏小时）
    /// </summary>
    public float GetNextStateSwitchingSurplusTime()
    {
        EmployeeTimeAxis axis = MapManagerProp.Inst.GetTimeAxisWithTime(id, isNight);
        if (axis == null)
        {
            return 0f;
        }
        float now = TimeManager.Inst.TimeFloat;
        float end = axis.EndTime;
        // Wraps past midnight: now 22 and end 2 give 26 - 22 = 4 hours.
        if (end < now)
        {
            end += 24f;
        }
        return end - now;
    }

    /// <summary>
    /// 能否切换到下一个活动
    /// </summary>
    protected virtual bool IsChangNextState
    {
        // Protected, dead, exited or fired characters keep their current state.
        get { return !IsCantChangeState && !isFire; }
    }

    /// <summary>
    /// 切换到时间轴上待切换的活动
    /// </summary>
    protected virtual void ChangeNextState(bool _tableTime = false)
    {
        if (isExit || isDie)
        {
            return;
        }
        if (!IsChangNextState)
        {
            return;
        }
        if (_tableTime)
        {
            // Hourly checks may send a tired character to the hospital first; that sets isProtect,
            // so the switch below is skipped.
            GoDoctorProtect();
        }
        //时间轴上的活动不变时不重新进入状态
        if (stateBacklog != state && !isProtect)
        {
            ChangeState(stateBacklog, false);
        }
    }

    public void PuChangeNextState()
    {
        ChangeNextState(false);
    }

    /// <summary>
    /// 就餐等房间强制切回时间轴活动
    /// </summary>
    public void MandatoryChanges()
    {
        // Unlike ChangeNextState, this re-enters the state even when the activity has not changed.
        isQueue = false;
        stateBacklog = GetNextActivity(false, true);
        ChangeState(stateBacklog, false);
    }

    public void ChangeTime(int _h, int _m)
    {
        // Minutes become hour fractions: 7:30 gives 7.5.
        HourToBroadcast(_h + _m / 60f);
    }

    public void ChangeTimeCompulsion(int _h, int _m)
    {
        // Protection is cleared so the forced change goes through, and the character is snapped
        // back to its recorded position.
        SetProtect(false);
        stateBacklog = GetNextActivity(false, true);
        ChangeState(stateBacklog, true);
    }
    #endregion

    #region 状态
    /// <summary>
    /// 切换活动：进入对应的状态机状态
    /// </summary>
    protected virtual void ChangeState(EmployeeActivityEnum _state, bool _isBolt = false)
    {
        ChangeState();
        state = _state;
        wu = _state;
        if (_isBolt)
        {
            ReturnRecordPosition();
        }
        ChangeStateSpeed(_state);
        // Play and Wash share StatePlay, Cook uses StateWork, and Eat uses StatePlay; other values
        // such as None, Sick or Asylum start no state here.
        switch (_state)
        {
            case EmployeeActivityEnum.Work:
                ChangeStateWork();
                break;
            case EmployeeActivityEnum.Sleep:
                ChangeStateSleep();
                break;
            case EmployeeActivityEnum.Play:
            case EmployeeActivityEnum.Wash:
                ChangeStatePlay();
                break;
            case EmployeeActivityEnum.Cook:
                ChangeStateCook();
                break;
            case EmployeeActivityEnum.Eat:
                ChangeStateDigestFood();
                break;
            case EmployeeActivityEnum.Fire:
            case EmployeeActivityEnum.Exit:
            case EmployeeActivityEnum.Die:
                MyStateManager.TranslateTo<StateExit>(this);
                break;
        }
    }

    protected virtual void ChangeStateWork()
    {
        MyStateManager.TranslateTo<StateWork>(this);
    }

    protected virtual void ChangeStateSleep()
    {
        MyStateManager.TranslateTo<StateSleep>(this);
    }

    protected virtual void ChangeStatePlay()
    {
        MyStateManager.TranslateTo<StatePlay>(this);
    }

    protected virtual void ChangeStateCook()
    {
        MyStateManager.TranslateTo<StateWork>(this);
    }

    protected virtual void ChangeStateDigestFood()
    {
        MyStateManager.TranslateTo<StatePlay>(this);
    }

    /// <summary>
    /// 走路还是跑步（工作时跑）
    /// </summary>
    public virtual void ChangeStateSpeed(bool _isRun)
    {
        isRun = _isRun;
        if (table != null)
        {
            // Speed is the base or run speed times (1 + science bonus): run speed 3 with a bonus
            // of 0.2 gives 3.6.
            speed = (_isRun ? table.runSpeed : table.Speed) * (1 + ScienceManage.Inst.GetScienceAttributeNum(ScienceHallEffectEnum.employeesMovementSpeed));
        }
        if (moveAI != null)
        {
            moveAI.moveSpeed = speed;
        }
    }

    public void ChangeStateSpeed(EmployeeActivityEnum _state)
    {
        // Work, Cook and Atk run; every other activity walks.
        ChangeStateSpeed(_state == EmployeeActivityEnum.Work || _state == EmployeeActivityEnum.Cook || _state == EmployeeActivityEnum.Atk);
    }

    /// <summary>
    /// 去工作房间，进入后站到工作点
    /// </summary>
    protected class StateWork : IStateAI
    {
        private AIHuman ai;
        private bool isInRoom;

        public override void OnEnter(AIBase _ai)
        {
            ai = _ai as AIHuman;
            ai.isEnterState = false;
            ai.targetRoom = ai.workRoom;
            isInRoom = false;
            ai.ChangeSkin(false);
            // If the character is already in the work room, TryGetPathRoom returns false and no
            // walk animation starts.
            if (ai.TryGetPathRoom(ai.workRoom))
            {
                ai.ChangeAnimWalk();
            }
        }

        public override void OnExit()
        {
            ai.isEnterState = false;
            // Leaving work stops the instrument that was started on arrival.
            ai.UseFacEnd();
            ai = null;
        }

        public override void OnFixedUpdate()
        {
            // Waits until the whole route, including the room change, is finished.
            if (!ai.IsWalkOut)
            {
                return;
            }
            // Runs once per entry: it walks to the work point only if that point exists and the
            // character is not already there; otherwise work starts where the character stands.
            if (!isInRoom)
            {
                isInRoom = true;
                string point = ai.bindingFacID != 0 ? PathStr.work + "_" + ai.bindingFacID : PathStr.work.ToString();
                if (ai.GetFinder(ai.roomID) != null && ai.GetFinder(ai.roomID).IsPath(point) && ai.endStr != point)
                {
                    ai.ResetFindWayRoom(point);
                    ai.ChangeAnimWalk();
                    return;
                }
            }
            if (!ai.isEnterState)
            {
                ai.isEnterState = true;
                // Starts the bound instrument and the work animation once the character is in
                // place.
                ai.UseFacID(ai.bindingFacID);
                ai.ChangeAnim(AnimType.moyu);
            }
        }
    }

    /// <summary>
    /// 回宿舍，走到宿舍里的点后在那里恢复某项属性
    /// </summary>
    protected abstract class StateInDormitory : IStateAI
    {
        protected AIHuman ai;

        /// <summary>宿舍里要去的点</summary>
        protected abstract string Point { get; }
        /// <summary>到点后的动作</summary>
        protected abstract AnimType Anim { get; }
        /// <summary>在点上每帧的恢复</summary>
        protected abstract void Rest();

        public override void OnEnter(AIBase _ai)
        {
            ai = _ai as AIHuman;
            ai.isEnterState = false;
            // Dorm activities use the normal clothes.
            ai.ChangeSkin(true);
            ai.targetRoom = ai.dorBaseRoom;
            if (ai.TryGetPathRoom(ai.dorBaseRoom))
            {
                ai.ChangeAnimWalk();
            }
        }

        public override void OnExit()
        {
            ai.isEnterState = false;
            ai = null;
        }

        public override void OnFixedUpdate()
        {
            if (!ai.IsWalkOut)
            {
                return;
            }
            string point = Point;
            // If the dorm has no such point, the character rests where it arrived.
            if (!ai.isEnterState && ai.endStr != point && ai.GetFinder(ai.roomID) != null && ai.GetFinder(ai.roomID).IsPath(point))
            {
                ai.ResetFindWayRoom(point);
                ai.ChangeAnimWalk();
                return;
            }
            if (!ai.isEnterState)
            {
                ai.isEnterState = true;
                ai.ChangeAnim(Anim);
            }
            // Restores every fixed update while at the point, including the update in which it
            // arrives.
            Rest();
        }
    }

    /// <summary>
    /// 回宿舍睡觉，恢复体力
    /// </summary>
    protected class StateSleep : StateInDormitory
    {
        protected override string Point { get { return PathStr.sleep + "_" + ai.dorRoom; } }
        protected override AnimType Anim { get { return AnimType.sleep1; } }
        /// <summary>
        /// With _isMinus true FitnessControl adds, so sleeping restores 10 fitness per second.
        /// </summary>
        protected override void Rest() { ai.FitnessControl(Time.deltaTime * 10f, true); }
    }

    /// <summary>
    /// 娱乐/洗漱/饭后：在宿舍的娱乐点休闲
    /// </summary>
    protected class StatePlay : StateInDormitory
    {
        protected override string Point { get { return PathStr.play + "_" + ai.dorRoom + "_" + 1; } }
        protected override AnimType Anim { get { return AnimType.moyu; } }
        /// <summary>
        /// Restores 5 mood per second.
        /// </summary>
        protected override void Rest() { ai.MoodControl(Time.deltaTime * 5f, true); }
    }

    /// <summary>
    /// 生病：去医务室排队预约病床，走到分到的病床躺下，病床开始治疗（结束时病床调用 ExitTreatment）
    /// </summary>
    protected class StateSick : IStateAI
    {
        private AIHuman ai;

        public override void OnEnter(AIBase _ai)
        {
            ai = _ai as AIHuman;
            ai.isEnterState = false;
            ai.ChangeSkin(true);
            HospitalRoom hospital = MapManagerProp.Inst.GetHospitalRoom();
            if (hospital != null && ai.TryGetPathRoom(hospital.ID))
            {
                ai.ChangeAnimWalk();
            }
        }

        public override void OnExit()
        {
            ai.isEnterState = false;
            ai = null;
        }

        public override void OnFixedUpdate()
        {
            HospitalRoom hospital = MapManagerProp.Inst.GetHospitalRoom();
            // Nothing happens until the character is standing in the hospital room.
            if (hospital == null || !ai.IsWalkOut || ai.roomID != hospital.ID)
            {
                return;
            }
            if (ai.hospitalBed == null)
            {
                // isProtect is still set from GoDoctorProtect on arrival; clearing it marks the
                // appointment as made, so the character joins the queue only once.
                if (ai.isProtect)
                {
                    //到达医务室：排队预约病床（无空床时医务室让其回到时间轴活动）
                    ai.SetProtect(false);
                    hospital.AddMakeAppointmentHumans(ai);
                }
                return;
            }
            // The bed's point is "work_<Roomenuid>" in the hospital's path.
            string point = PathStr.work + "_" + ai.hospitalBed.Roomenuid;
            if (!ai.isEnterState && ai.endStr != point)
            {
                ai.ResetFindWayRoom(point);
                ai.ChangeAnimWalk();
                return;
            }
            if (!ai.isEnterState)
            {
                ai.isEnterState = true;
                // Treatment starts once, when the character first reaches the bed point.
                ai.hospitalBed.StartTreatment();
                ai.ChangeAnim(AnimType.sleep1);
            }
        }
    }

    /// <summary>
    /// 离开（解雇、死亡、退出）
    /// </summary>
    protected class StateExit : IStateAI
    {
        private AIHuman ai;

        public override void OnEnter(AIBase _ai)
        {
            ai = _ai as AIHuman;
            // Movement stops and the facility is released before Exit.
            ai.ControlMoveAI(false);
            ai.UnbundlingFacilities();
            ai.Exit();
        }

        public override void OnExit()
        {
            ai = null;
        }
    }
    #endregion

    #region 寻路
    protected Transform path { get { return MapManager.Inst.path; } }
    private FindWayPath findWay { get { return MapManager.Inst.findWay; } }
    /// <summary>剩下要走的路径点</summary>
    protected List<string> findWayName = new List<string>();
    /// <summary>最近到达（正在前往）的点</summary>
    public string startStr = "";
    /// <summary>本段路径的终点</summary>
    public string endStr = "";
    protected Vector3 endPosition;
    protected Vector3 endRotation;
    private bool isEndTurn;

    /// <summary>
    /// 房间ID对应的寻路图（0 为主路径）
    /// </summary>
    protected FindWayPath GetFinder(int _roomID)
    {
        // Room paths are keyed by room ID as a string; an unknown room gives null, and callers
        // then fall back to the current position or skip the move.
        if (_roomID == 0)
        {
            return findWay;
        }
        FindWayPath finder;
        if (MapManager.Inst.roomFindWay != null && MapManager.Inst.roomFindWay.TryGetValue(_roomID.ToString(), out finder))
        {
            return finder;
        }
        return null;
    }

    /// <summary>
    /// 是否到达当前目标点
    /// </summary>
    public bool IsReach { get { return moveAI == null || moveAI.isArrived; } }

    /// <summary>
    /// 是否走完全部路程（含跨房间）
    /// </summary>
    public bool IsWalkOut { get { return IsReach && findWayName.Count == 0 && (targetRoom == roomID || targetRoom < 0); } }

    public Vector3 GetFindWayPos(string _name, int _roomID = 0)
    {
        FindWayPath finder = GetFinder(_roomID);
        return finder != null ? finder.GetPathPos(_name) : Tran.position;
    }

    public Vector3 GetFindWayRotation(string _name, int _roomID = 0)
    {
        FindWayPath finder = GetFinder(_roomID);
        if (finder == null)
        {
            return Tran.eulerAngles;
        }
        return GetTranRotation(finder.GetPathTran(_name));
    }

    public Vector3 GetTranRotation(Transform _tran)
    {
        return _tran != null ? _tran.eulerAngles : Vector3.zero;
    }

    /// <summary>
    /// 在房间 _roomID 的路径上从 _startName 走到 _endName
    /// </summary>
    protected void ResetFindWay(string _startName, string _endName, int _roomID = 0, bool _isImmediately = false)
    {
        // targetRoom changes only when switching rooms, so a walk inside the current room leaves
        // any pending cross-room target alone.
        if (_roomID != roomID) targetRoom = _roomID;
        roomID = _roomID;
        findWayName.Clear();
        endStr = _endName;
        FindWayPath finder = GetFinder(_roomID);
        // With no path data, or when start and end are the same point, the character moves
        // straight to the end point if it exists, and no waypoints are queued.
        if (finder == null || _startName == _endName)
        {
            if (finder != null && finder.IsPath(_endName))
            {
                moveAI.ChangeTarget(finder.GetPathPos(_endName), true);
            }
            startStr = _endName;
            return;
        }
        findWayName = finder.GetPathWay(_startName, _endName);
        // Unless _isImmediately is set, the first entry of a route of two or more points is
        // skipped.
        if (findWayName.Count > 1 && !_isImmediately)
        {
            findWayName.RemoveAt(0);
        }
        if (findWayName.Count > 0)
        {
            NextFindWay();
        }
    }

    /// <summary>
    /// 从当前所在点走到 _endName（同一张路径图）
    /// </summary>
    protected void ResetFindWay(string _endName)
    {
        // Starts from the last end point, or from startStr when no end is recorded.
        ResetFindWay(string.IsNullOrEmpty(endStr) ? startStr : endStr, _endName, roomID);
    }

    /// <summary>
    /// 在当前房间里走到 _endName
    /// </summary>
    protected void ResetFindWayRoom(string _endName)
    {
        ResetFindWay(endStr, _endName, roomID);
    }

    /// <summary>
    /// 前往下一个路径点
    /// </summary>
    protected void NextFindWay()
    {
        if (findWayName.Count == 0)
        {
            return;
        }
        // startStr becomes the point now being walked to.
        startStr = findWayName[0];
        findWayName.RemoveAt(0);
        Vector3 pos = GetFindWayPos(startStr, roomID);
        if (moveAI != null)
        {
            moveAI.ChangeTarget(pos, true);
        }
        // On the last point, the end rotation is stored and applied by NextFindWayEnd on arrival.
        if (findWayName.Count == 0)
        {
            isEndTurn = true;
            endPosition = pos;
            endRotation = GetFindWayRotation(startStr, roomID);
        }
    }

    /// <summary>
    /// 到达终点后转向终点朝向
    /// </summary>
    protected void NextFindWayEnd()
    {
        if (isEndTurn)
        {
            isEndTurn = false;
            Tran.rotation = Quaternion.Euler(endRotation);
        }
    }

    /// <summary>
    /// 从 _name 开始重新走到房间的 _name 点
    /// </summary>
    public void GetStartPath(string _name, int _roomID)
    {
        if (roomID == _roomID)
        {
            // In the same room it walks from the current point; otherwise it appears at _name in
            // the new room.
            ResetFindWay(endStr, _name, _roomID);
        }
        else
        {
            ResetFindWay(_name, _name, _roomID);
        }
    }

    /// <summary>
    /// 起点与终点一致（传送之后）
    /// </summary>
    public void IsSame()
    {
        startStr = endStr;
        findWayName.Clear();
        if (moveAI != null)
        {
            moveAI.CloseMove();
        }
    }

    public void ClearOldWay()
    {
        findWayName.Clear();
        if (moveAI != null)
        {
            moveAI.CloseMove();
        }
    }

    /// <summary>
    /// 前往房间 _roomID：已在该房间返回 false；否则开始（或继续）前往并返回 true
    /// </summary>
    public bool TryGetPathRoom(int _roomID)
    {
        // targetRoom is set even when returning false, so IsWalkOut checks against the new room.
        targetRoom = _roomID;
        if (roomID == _roomID)
        {
            return false;
        }
        // Starts only when the character is idle; otherwise PathRoomUpdate continues once the
        // current route is done.
        if (findWayName.Count == 0 && IsReach)
        {
            PathRoomNext();
        }
        return true;
    }

    /// <summary>
    /// 直接前往房间 _roomID 里的路径点 _name（不在该房间时先走过去）
    /// </summary>
    public void FindRoomWayDirect(string _name, int _roomID)
    {
        if (roomID == _roomID)
        {
            targetRoom = _roomID;
            pendingRoomPoint = "";
            ResetFindWay(endStr, _name, _roomID);
            return;
        }
        // Stored until PathRoomNext enters the room, and then walked to straight away.
        pendingRoomPoint = _name;
        TryGetPathRoom(_roomID);
    }

    /// <summary>进入目标房间后要去的点</summary>
    private string pendingRoomPoint = "";

    /// <summary>
    /// 跨房间行走：房间内走到出口 → 主路径走到目标房间门口 → 进入房间
    /// </summary>
    private void PathRoomUpdate()
    {
        // Acts only when no route is active and a different, non-negative room is the target.
        if (targetRoom == roomID || targetRoom < 0 || !IsReach || findWayName.Count > 0)
        {
            return;
        }
        PathRoomNext();
    }

    /// <summary>
    /// Each call moves one leg. For example, in room 3 heading for room 5: first walk to room 3's
    /// "output"; then move onto the main path at "door_3_output" and walk to "door_5_input"; then
    /// switch roomID to 5 at "input".
    /// </summary>
    private void PathRoomNext()
    {
        string output = PathStr.output.ToString();
        if (roomID != 0)
        {
            if (endStr != output && GetFinder(roomID) != null && GetFinder(roomID).IsPath(output))
            {
                ResetFindWay(endStr, output, roomID);
                return;
            }
            // 出门，到主路径
            string door = PathStr.door + "_" + roomID + "_" + output;
            roomID = 0;
            startStr = endStr = door;
        }
        string input = PathStr.door + "_" + targetRoom + "_" + PathStr.input;
        if (endStr != input && findWay != null && findWay.IsPath(input))
        {
            // If the current point is not on the main path, the route starts from the main-path
            // point nearest to the character.
            ResetFindWay(findWay.IsPath(endStr) ? endStr : findWay.GetNearest(Tran.position), input, 0);
            return;
        }
        // 到达门口，进入房间
        roomID = targetRoom;
        startStr = input;
        endStr = PathStr.input.ToString();
        FindWayPath room = GetFinder(roomID);
        if (room != null && room.IsPath(endStr) && moveAI != null)
        {
            moveAI.ChangeTarget(room.GetPathPos(endStr), true);
        }
        if (pendingRoomPoint != "")
        {
            string point = pendingRoomPoint;
            pendingRoomPoint = "";
            // Immediate mode keeps the route's first point from being skipped.
            ResetFindWay(endStr, point, roomID, true);
        }
    }
    #endregion

    #region 动画与外观
    protected AnimType currentAnim = AnimType.no;
    public AnimType CurrentAnim { get { return currentAnim; } }

    /// <summary>
    /// 切换动画（同一动画不重复播放）
    /// </summary>
    public void ChangeAnim(AnimType _anim)
    {
        if (currentAnim == _anim)
        {
            return;
        }
        ChangeAnimOnce(_anim);
    }

    /// <summary>
    /// 从头播放动画
    /// </summary>
    public void ChangeAnimOnce(AnimType _anim)
    {
        currentAnim = _anim;
        if (anim != null && _anim != AnimType.no)
        {
            // Plays the state named after the enum value on layer 0, from the start; AnimType.no
            // only records the value.
            anim.Play(_anim.ToString(), 0, 0f);
        }
    }

    public void ChangeAnimWalk()
    {
        ChangeAnim(isRun ? AnimType.run : AnimType.walk);
    }

    /// <summary>
    /// 工作服/便服
    /// </summary>
    public void ChangeSkin(bool _isNormal)
    {
        if (tran == null)
        {
            return;
        }
        Transform normal = tran.Find("skin_normal");
        Transform work = tran.Find("skin_work");
        // Both skin children must exist, or nothing is switched.
        if (normal != null && work != null)
        {
            normal.gameObject.SetActive(_isNormal);
            work.gameObject.SetActive(!_isNormal);
        }
    }

    /// <summary>
    /// 拿起/放下道具，返回道具物体
    /// </summary>
    public GameObject ChangeProps(PropsEnum _props, bool _isLeft, bool _isShow)
    {
        if (tran == null)
        {
            return null;
        }
        GameObject obj = GameProp.Inst.FindObjInTran(tran, _props.ToString(), ABProjectEnum.resource_prefab_other);
        if (obj != null)
        {
            obj.SetActive(_isShow);
        }
        // Returns null when hiding, even if the prop was found.
        return _isShow ? obj : null;
    }

    public void ChangeWashModel(bool _isWash)
    {
        ChangeSkin(!_isWash);
    }

    public virtual void ControlBody(bool _isOpen)
    {
        if (tran != null && tran.childCount > 0)
        {
            tran.GetChild(0).gameObject.SetActive(_isOpen);
        }
    }

    /// <summary>头顶表情</summary>
    public Transform emojTran;
    private int emojType;
    private float emojTime;

    public void GetEmoj(int _type)
    {
        // Asking again for the same emoji keeps the one shown and its timer.
        if (emojTran != null && emojType == _type)
        {
            return;
        }
        RecyleEmoj();
        emojType = _type;
        emojTime = TimeManager.TimeTime;
        emojTran = UIProp.Inst.GetVertex(_type, Tran, 3f);
    }

    public void RecyleEmoj()
    {
        if (emojTran == null)
        {
            return;
        }
        UIProp.Inst.RecycleVertex(emojType, emojTran.gameObject);
        emojTran = null;
        emojTime = 0f;
    }

    /// <summary>头顶进度条</summary>
    private Transform timerTran;
    private Transform tempProgressTran;
    private int tempProgressType;

    public void TimerUpdate(float _progress)
    {
        if (timerTran == null)
        {
            // The timer bar uses vertex type 3, and TimerOver recycles it under that type.
            timerTran = UIProp.Inst.GetVertex(3, Tran, 2.5f);
        }
        SetProgress(timerTran, _progress);
    }

    public void TimerOver()
    {
        if (timerTran == null)
        {
            return;
        }
        UIProp.Inst.RecycleVertex(3, timerTran.gameObject);
        timerTran = null;
    }

    public void GetTempProgressBar(int _type, float _value, bool _isOpen)
    {
        // The type is fixed when the bar is first created; later calls with another type reuse
        // that bar.
        if (tempProgressTran == null)
        {
            tempProgressType = _type;
            tempProgressTran = UIProp.Inst.GetVertex(_type, Tran, 3f);
        }
        tempProgressTran.gameObject.SetActive(_isOpen);
        SetProgress(tempProgressTran, _value);
    }

    public void RecyleTempProgressBar(float _value, float _add, bool _isShow = false, bool _isOver = false)
    {
        if (tempProgressTran == null)
        {
            return;
        }
        // The bar is set to the value plus _add / 1000 before it is recycled, e.g. 0.5 + 200 *
        // 0.001 = 0.7.
        SetProgress(tempProgressTran, _value + _add * 0.001f);
        UIProp.Inst.RecycleVertex(tempProgressType, tempProgressTran.gameObject);
        tempProgressTran = null;
    }

    private static void SetProgress(Transform _bar, float _value)
    {
        if (_bar == null)
        {
            return;
        }
        // A Slider is preferred, otherwise an Image fill is used; both are clamped to 0 to 1.
        Slider slider = _bar.GetComponentInChildren<Slider>();
        if (slider != null)
        {
            slider.value = Mathf.Clamp01(_value);
            return;
        }
        Image image = _bar.GetComponentInChildren<Image>();
        if (image != null)
        {
            image.fillAmount = Mathf.Clamp01(_value);
        }
    }

    public void RecycleInteractionObj()
    {
        ChangeProps(PropsEnum.Bento, false, false);
    }
    #endregion

    #region 属性
    public void FitnessControl(float _num, bool _isMinus, bool _isShow = false)
    {
        // _isMinus true increases fitness (990 + 20 clamps to 1000); reaching 0 calls
        // FitnessControlEnd.
        fitness = Mathf.Clamp(fitness + (_isMinus ? _num : -_num), 0f, 1000f);
        if (fitness <= 0f)
        {
            FitnessControlEnd();
        }
    }

    /// <summary>
    /// 体力耗尽：去医务室
    /// </summary>
    protected virtual void FitnessControlEnd()
    {
        if (!isGoToDoctor && !isExit)
        {
            GoDoctorProtect();
        }
    }

    public void FeedDegreeControl(float _num, bool _isAdd, bool _isShow = false)
    {
        feedDegree = Mathf.Clamp(feedDegree + (_isAdd ? _num : -_num), 0f, 1000f);
    }

    public void MoodControl(float _num, bool _isAdd, bool _isShow = false, bool _isFacility = false)
    {
        mood = Mathf.Clamp(mood + (_isAdd ? _num : -_num), 0f, 1000f);
    }

    public void HealthControl(float _num, bool _isAdd, bool _isShow = false)
    {
        health = Mathf.Clamp(health + (_isAdd ? _num : -_num), 0f, 1000f);
    }

    public void SetProtect(bool _isProtect)
    {
        isProtect = _isProtect;
    }

    /// <summary>
    /// 体力不高于 fitnessGoDoctor 时去医务室被保护治疗
    /// </summary>
    protected void GoDoctorProtect()
    {
        // Does nothing while fitness is above config.fitnessGoDoctor, while a bed is already held,
        // or when the map has no hospital.
        if (fitness > config.fitnessGoDoctor || hospitalBed != null || MapManagerProp.Inst.GetHospitalRoom() == null)
        {
            return;
        }
        isGoToDoctor = true;
        SetProtect(true);
        // Goes straight to StateSick without ChangeState, so wu keeps the last time-axis activity.
        state = EmployeeActivityEnum.Sick;
        MyStateManager.TranslateTo<StateSick>(this);
    }

    /// <summary>
    /// 医务室分到病床（HospitalRoom 预约队列）：走去病床躺下治疗
    /// </summary>
    public void SetAIHospitalBed(AIHospitalBed _bed)
    {
        hospitalBed = _bed;
        // Asylum plus protection keeps time-axis switches away while StateSick walks the character
        // to this bed.
        state = EmployeeActivityEnum.Asylum;
        SetProtect(true);
    }

    /// <summary>
    /// 治疗结束：恢复体力（病床治疗结束 _isNormalEnd；医生治疗完成只恢复体力，仍躺到病床治疗结束）
    /// </summary>
    public void ExitTreatment(float _multiple, bool _isNormalEnd)
    {
        // Restores 1000 times _multiple clamped to 0..1, e.g. 0.5 restores 500; if the bed's
        // treatment has not ended, the character stays in bed.
        fitness = Mathf.Clamp(fitness + 1000f * Mathf.Clamp01(_multiple), 0f, 1000f);
        if (!_isNormalEnd)
        {
            return;
        }
        hospitalBed = null;
        isGoToDoctor = false;
        SetProtect(false);
        // After treatment the character goes back to its current time-axis activity.
        stateBacklog = GetNextActivity(false, true);
        ChangeState(stateBacklog, false);
    }

    /// <summary>
    /// 排队（食堂、探索队等）
    /// </summary>
    public void CallTargetChange(CallState _state, int _index)
    {
        callState = _state;
        queueNum = _index;
        isQueue = _state == CallState.queue || _state == CallState.get;
        queueTime = TimeManager.TimeTime;
        // The queue index is 0-based, so index 0 walks to "queue_1" or "get_1"; other states pick
        // no point.
        string point = _state == CallState.queue ? PathStr.queue + "_" + (_index + 1) : _state == CallState.get ? PathStr.get + "_" + (_index + 1) : "";
        FindWayPath finder = GetFinder(roomID);
        if (point != "" && finder != null && finder.IsPath(point))
        {
            ResetFindWayRoom(point);
            ChangeAnimWalk();
        }
    }
    #endregion

    #region 设施与工作
    protected virtual void UseFacID(int _num)
    {
        targetFacID = _num;
        BaseRoom room = MapManagerProp.Inst.GetRoom(workRoom);
        // The instrument is looked up in the work room, not in the room the character is in.
        AIInstrument instrument = room != null && _num != 0 ? room.GetInstrument(_num) : null;
        if (instrument != null)
        {
            instrument.WorkStart();
        }
    }

    protected virtual void UseFacEnd()
    {
        BaseRoom room = MapManagerProp.Inst.GetRoom(workRoom);
        AIInstrument instrument = room != null && targetFacID != 0 ? room.GetInstrument(targetFacID) : null;
        if (instrument != null)
        {
            instrument.WorkEnd();
        }
        targetFacID = 0;
    }

    /// <summary>
    /// 解绑设施
    /// </summary>
    protected virtual void UnbundlingFacilities()
    {
        UseFacEnd();
    }

    /// <summary>
    /// 解除宿舍、工作房间与设施的绑定
    /// </summary>
    protected void BindingRemove()
    {
        // Frees the dorm and work slots in MapManagerProp, then stops any instrument in use.
        MapManagerProp.Inst.BindingRemove(id, dorBaseRoom, dorRoom, isRoomUp, workRoom, bindingFacID, isNight);
        UnbundlingFacilities();
    }

    /// <summary>
    /// 工作结束
    /// </summary>
    public virtual void WorkOver()
    {
        isEnterState = false;
        stateBacklog = GetNextActivity(false, true);
        // After work, the time axis is asked again; ChangeNextState switches only if the activity
        // differs.
        ChangeNextState(false);
    }

    /// <summary>
    /// 摸鱼
    /// </summary>
    protected virtual void WorkLazz()
    {
        ChangeAnim(AnimType.moyu);
    }

    protected virtual void WorkLazz(int _roomID)
    {
        // Walks to the room first; the idle animation plays only if the character is already
        // there.
        if (!TryGetPathRoom(_roomID))
        {
            ChangeAnim(AnimType.moyu);
        }
    }

    /// <summary>
    /// 解雇
    /// </summary>
    public virtual void Fire()
    {
        // isFire also blocks later time-axis switches through IsChangNextState.
        isFire = true;
        ChangeState(EmployeeActivityEnum.Fire, false);
    }
    #endregion

    #region 避难所
    public virtual void BunkerAppearPre()
    {
        isBukerPre = true;
    }

    /// <summary>
    /// 躲进避难所：隐藏身体并停止活动
    /// </summary>
    public virtual void BunkerAppear()
    {
        isBukerPre = false;
        // Protection keeps time-axis switches from acting while the character is hidden in the
        // bunker.
        SetProtect(true);
        ControlMoveAI(false);
        ControlBody(false);
    }

    public virtual void BunkerAppearExit()
    {
        SetProtect(false);
        ControlMoveAI(true);
        ControlBody(true);
        stateBacklog = GetNextActivity(false, true);
        // Leaving the bunker restores the body and re-enters the current time-axis activity at the
        // recorded position.
        ChangeState(stateBacklog, true);
    }

    /// <summary>
    /// 交换/替换时旧人物离场
    /// </summary>
    public virtual void AppearExit()
    {
        // Releases the instrument, the emoji and the timer bar before Exit.
        UnbundlingFacilities();
        RecyleEmoj();
        TimerOver();
        Exit();
    }
    #endregion

    #region 死亡与退出
    protected override void OnDie()
    {
        base.OnDie();
        // Death goes through ChangeState, so StateExit releases the facility.
        ChangeState(EmployeeActivityEnum.Die, false);
    }

    protected override void OnExit()
    {
        RecyleEmoj();
        TimerOver();
        if (tempProgressTran != null)
        {
            UIProp.Inst.RecycleVertex(tempProgressType, tempProgressTran.gameObject);
            tempProgressTran = null;
        }
        if (vertexUI != null)
        {
            vertexUI.gameObject.SetActive(false);
        }
        base.OnExit();
        // Only an exact AIHuman destroys its object here; subclasses do not destroy it in this
        // method.
        if (tran != null && GetType() == typeof(AIHuman))
        {
            Destroy(tran.gameObject);
        }
    }
    #endregion
}
