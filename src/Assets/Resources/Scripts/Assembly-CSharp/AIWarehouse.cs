/*
 * Drives a warehouse worker through a repeating job cycle: it reserves a free device from the
 * warehouse room, walks to that device's station, and runs a timed job. The job's length is the
 * device's RunTime reduced by the room's ReduceRun. When the job ends it hands the output to the
 * room and starts the next job straight away. The nested StateWork class tracks progress in the
 * shared integer state and only advances it on ticks where IsWalkOut is true. When no device is
 * free or the reserved one stops working, the worker goes to a random slack point, stands for a
 * random time, and then retries. The exit paths turn the device off, pause the looping sound and
 * clear bindingFacID.
 */
using UnityEngine;

public class AIWarehouse : AIHuman
{
    /// <summary>
    /// Looked up on every access rather than cached.
    /// </summary>
    private WarehouseRoom m_room { get { return MapManagerProp.Inst.GetWarehouseRoom(); } }
    /// <summary>
    /// Step of the StateWork cycle: 0 routing to the work room, 1 travelling to a station, 2 at the
    /// station, 3 running a job, 4 job just finished, 5 slacking.
    /// </summary>
    private int state;
    private int m_insPos = -2;

    /// <summary>
    /// Device reserved from the warehouse room; null while none is free, which sends the worker
    /// slacking.
    /// </summary>
    private AIInstrument m_workContetn;
    /// <summary>
    /// Rest instrument taken from room 6 at birth and released in UnbundlingFacilities.
    /// </summary>
    private AIInstrument workInstrument;

    /// <summary>
    /// Seconds one job lasts, computed in WorkStandby.
    /// </summary>
    private float workTime;

    /// <summary>状态开始时间</summary>
    private float lazyStartTime;
    /// <summary>偷懒固定等待时间</summary>
    private float lazyWaitingTime;
    private string[] LazyPathPoints = GameProp.Inst.MyGameConfig.AIWarehouseSlackWorkPoint;
    /// <summary>
    /// Read as a [min, max] pair of standing seconds in ArriveBeLazyPoint.
    /// </summary>
    private float[] StandingTimes = GameProp.Inst.MyGameConfig.AIWarehouseSlackWorkStandingTimes;
    /// <summary>
    /// Set when a slack point is chosen and cleared on the first IsWalkOut tick in state 5, which
    /// UpdateBeLazyState treats as arrival.
    /// </summary>
    public bool IsWaiting;

    /// <summary>去偷懒会反写在此</summary>
    private string LazyPathPoint = "";

    #region 辅助功能
    protected override void OnBorn()
    {
        base.OnBorn();
    }

    public override void LateCreatStartBorn(bool _isNight, bool bolt = false)
    {
        base.LateCreatStartBorn(_isNight, bolt);
        workInstrument = MapManagerProp.Inst.GetRoom(6).GetRestInstrument(_isNight);
    }

    protected void WorkEnd()
    {
        // Output is delivered only when a device is held and the bunker room's resin has not
        // ended; the timer is closed either way.
        if (m_workContetn != null && !MapManagerProp.Inst.GetBunkerRoom().GetIsEndResin())
        {
            SoundManager.Inst.PlaySingleAmbientSound(SoundEffect.SortingMachinePly, SoundSource.Null, tran.position, false);
            MapManagerProp.Inst.GetWarehouseRoom().WorkOut(m_workContetn);
        }
        TimerOver();
    }

    public override void WorkOver()
    {
        // Unlike WorkEnd, hands the output over without the device or resin check.
        MapManagerProp.Inst.GetWarehouseRoom().WorkOut(m_workContetn);
        TimerOver();
    }
    protected override void UnbundlingFacilities()
    {
        // The rest instrument is freed only inside this branch, so with no device held it stays
        // bound.
        if (m_workContetn != null)
        {
            m_workContetn.SetIsOn(false);
            if (workInstrument != null)
            {
                workInstrument.SetIsPeople(false);
                workInstrument = null;
            }

            m_workContetn = null;
        }
    }
    protected override void ResetBornPosBreakReconnection(EmployeeActivityEnum _state)
    {
        // On time rollback, a night worker is forced back into Work with no bound device, while a
        // day worker is routed from the input point to the dormitory as Wash.
        if (TimeManager.Inst.rollbackState)
        {
            if (IsNight)
            {
                bindingFacID = 0;
                _state = EmployeeActivityEnum.Work;
            }
            else
            {
                //如果是倒序且是昨天休息倒着走到工作状态
                PathPoints[0] = PathStr.input.ToString();
                PathPoints[1] = dorBaseRoom.ToString();
                _state = EmployeeActivityEnum.Wash;
            }
        }

        //已经开始倒叙，路径点会反过来。强行为工作
        if (_state == EmployeeActivityEnum.Work)
        {
            // With a bound device the worker resumes at its station in state 2, so WorkStandby
            // runs next tick; otherwise it restarts at the input point in state 1, which then
            // moves on to 2.
            PathPoints[1] = workRoom.ToString();
            if (bindingFacID != 0)
            {
                targetFacID = bindingFacID;
                PathPoints[0] = PathStr.work.ToString() + "_" + bindingFacID;
                state = 2;
            }
            else
            {
                targetFacID = 0;
                PathPoints[0] = PathStr.input.ToString();
                state = 1;
            }
        }

        ReturnRecordPosition();
        ChangeState(_state, true);
    }
    #endregion

    #region 状态机
    protected class StateWork : IStateAI
    {
        private AIWarehouse ai;
        private bool isWorkPrepare;
        private float isWorkPrepareTime;

        public override void OnEnter(AIBase _ai)
        {
            ai = _ai as AIWarehouse;
            isWorkPrepare = false;
            // Start of the one-second delay that OnFixedUpdate waits before Enter reserves a
            // device.
            isWorkPrepareTime = TimeManager.TimeTime;
        }
        private void Enter()
        {
            isWorkPrepare = true;
            DebugGame.Log("开始工作");
            ai.m_workContetn = ai.m_room.GetRestContent();
            if (ai.m_workContetn != null)
            {
                // A reserved device is marked both on and occupied; OnExit later turns it off.
                ai.m_workContetn.SetIsOn(true);
                ai.m_workContetn.SetIsPeople(true);
                DebugGame.Log(ai.tran.name + "__预约设备" + ai.m_room?.ToString() + ":" + ai.m_workContetn.Roomenuid);
            }
            WorkPrepare();
        }
        //准备开始工作--搬运
        protected void WorkPrepare()
        {
            // While TryGetPathRoom succeeds the worker stays in state 0 and this runs again on
            // each IsWalkOut tick; only after that does it slack (no device) or head to the
            // station.
            if (ai.TryGetPathRoom(ai.workRoom))
            {
                ai.ChangeAnimWalk();
                ai.state = 0;
                return;
            }
            if (ai.m_workContetn == null)
            {
                ai.StartBeLazy();
                return;
            }
            ai.ToTravelToStation();
        }
        //准备开始工作--搬运机器
        private void WorkStandby()
        {
            // Bound before the working check, so the sound key and the exit cleanup refer to this
            // device.
            ai.bindingFacID = ai.m_workContetn.Roomenuid;
            if (ai.IsWalkOut)
            {
                if (!MapManagerProp.Inst.GetWarehouseRoom().IsItWorking(ai.m_workContetn))
                {
                    SoundManager.Inst.PauseCycleAmbientSound(SoundType.AIInstrument.ToString() + ai.bindingFacID);
                    ai.StartBeLazy();
                    DailyPaperManager.Inst.ADDLogMessage(LogDataItemType.WarehouseOutage);
                    return;
                }

                // Example: RunTime 10 and ReduceRun 0.2 give a workTime of 10 × 0.8 = 8 seconds.
                ai.workTime = ai.m_workContetn.RunTime * (1 - (MapManagerProp.Inst.GetRoom(ai.m_workContetn.GetRoomId()) as WarehouseRoom).ReduceRun);
                DebugGame.LogError("仓管：工作时间" + ai.workTime + "  " + (MapManagerProp.Inst.GetRoom(ai.m_workContetn.GetRoomId()) as WarehouseRoom).ReduceRun);
                ai.stateTime = TimeManager.TimeTime;
                ai.state = 3;
                ai.ChangeAnim(AnimType.stand);
                SoundManager.Inst.PlayCycleAmbientSound(SoundType.AIInstrument.ToString() + ai.bindingFacID, SoundEffect.SorterWork, SoundSource.Null, ai.tran.position, false);
            }
        }
        private void Work()
        {
            if (!ai.IsWalkOut) return;
            if (!MapManagerProp.Inst.GetWarehouseRoom().IsItWorking(ai.m_workContetn))
            {
                ai.StartBeLazy();
                DailyPaperManager.Inst.ADDLogMessage(LogDataItemType.WarehouseOutage);
                return;
            }
            // Progress fraction: with a workTime of 8, after 4 seconds TimerUpdate receives 0.5.
            float _passTime = TimeManager.TimeTime - ai.stateTime;
            if (_passTime <= ai.workTime)
            {
                ai.TimerUpdate(_passTime / (ai.workTime * 1f));
            }
            if (_passTime > ai.workTime)
            {
                // Ending a job closes the timer, delivers the output through WorkEnd and stops the
                // loop sound. WorkStandby is then called in the same tick, so a new job starts on
                // the same device if it still works.
                ai.TimerOver();
                ai.state = 4;
                ai.WorkEnd();
                SoundManager.Inst.PauseCycleAmbientSound(SoundType.AIInstrument.ToString() + ai.bindingFacID);
                WorkStandby();
            }
        }
        public override void OnExit()
        {
            if (isEmoj) ai.RecyleEmoj();
            DebugGame.Log("离开");
            ai.isEnterState = false;
            ai.TimerOver();
            if (ai.m_workContetn != null)
            {
                ai.m_workContetn.SetIsOn(false);
            }
            // The sound is paused before bindingFacID is zeroed, because the sound key is built
            // from that ID.
            SoundManager.Inst.PauseCycleAmbientSound(SoundType.AIInstrument.ToString() + ai.bindingFacID);
            ai.bindingFacID = 0;
            ai = null;
        }

        public override void OnFixedUpdate()
        {
            if (!isWorkPrepare) //读档时(时钟 TimeTime 从 0 开始)进入的工作也要先预约设备, 否则没有设备可用
            {
                // Waits at least one second of TimeTime after entering.
                if (TimeManager.TimeTime - isWorkPrepareTime < 1) return;

                Enter();
                return;
            }
            // Every step is gated on IsWalkOut, so no state advances on ticks where it is false.
            if (ai.IsWalkOut)
            {
                switch (ai.state)
                {
                    case 0: WorkPrepare(); break;
                    // State 1 only advances to 2, so WorkStandby runs on the following tick.
                    case 1: ai.state = 2; break;
                    case 2:
                        WorkStandby();
                        break;
                    case 3: Work(); break;
                    case 4: WorkStandby(); break;
                    case 5: ai.UpdateBeLazyState(); UpdateEmoj(); break;
                }
            }
        }

        private bool isEmoj;
        private float emojTime;
        public void UpdateEmoj()
        {
            if (ai.state == 5)
            {
                if (TimeManager.TimeTime > emojTime)
                {
                    // While slacking, this refreshes every 7 seconds. It shows emoji 19 with no
                    // device or 23 with one, replays the loop trigger on a shown emoji, or clears
                    // the flag if the emoji has gone.
                    emojTime = TimeManager.TimeTime + 7;
                    if (!isEmoj)
                    {
                        if (ai.emojTran == null)
                        {
                            isEmoj = true;
                            ai.GetEmoj(ai.m_workContetn == null ? 19 : 23);
                        }
                    }
                    else
                    {
                        if (ai.emojTran == null)
                        {
                            isEmoj = false;
                        }
                        else
                        {
                            ai.emojTran.GetChild(0).GetComponent<Animator>().SetTrigger("loop");
                        }

                    }

                }
            }
            else
            {
                // Leaving state 5 recycles a shown emoji and delays the next one by one second.
                if (isEmoj)
                {
                    ai.RecyleEmoj();
                    emojTime = TimeManager.TimeTime + 1;
                }

            }

        }
    }
    #endregion

    #region 摸鱼
    /// <summary>闲时摸鱼</summary>
    public void StartBeLazy()
    {
        TimerOver();
        state = 5;
        IsWaiting = true;
        string aa = LazyPathPoint;
        // Draws until the point differs from the last one; with a single point the loop stops
        // after one draw so it cannot spin. Example: with points A and B and last point A, the
        // result is always B.
        while (LazyPathPoint == aa) { aa = LazyPathPoints[Random.Range(0, LazyPathPoints.Length)]; if (LazyPathPoints.Length == 1) break; }
        LazyPathPoint = aa;
        ChangeAnim(AnimType.walk);
        // Without the input point in the current route end, only the slack point is passed to
        // ResetFindWayRoom; otherwise the route runs from input to the slack point via workRoom.
        if (!endStr.Contains(PathStr.input.ToString()))
        {
            ResetFindWayRoom(LazyPathPoint);
            return;
        }
        ResetFindWay(PathStr.input.ToString(), LazyPathPoint, workRoom);
    }
    public void ArriveBeLazyPoint()
    {
        IsWaiting = false;
        lazyStartTime = TimeManager.TimeTime;
        // Float Random.Range picks a value between the two config values, so 3 and 6 give a stand
        // of 3 to 6 seconds.
        lazyWaitingTime = Random.Range(StandingTimes[0], StandingTimes[1]);
        ChangeAnim(AnimType.stand);
    }
    public void UpdateBeLazyState()
    {
        // After standing long enough the worker reserves a device if none is held, or resumes if
        // the held one is working again; failing both, it picks another slack point.
        if (TimeManager.TimeTime - lazyStartTime >= lazyWaitingTime && !IsWaiting)
        {
            if (m_workContetn == null)
            {
                m_workContetn = m_room.GetRestContent();
                if (m_workContetn != null)
                {
                    m_workContetn.SetIsOn(true);
                    m_workContetn.SetIsPeople(true);
                    DebugGame.Log(tran.name + "__预约设备" + m_room?.ToString() + ":" + m_workContetn.Roomenuid);
                    ToTravelToStation();
                    return;
                }
            }
            else if (MapManagerProp.Inst.GetWarehouseRoom().IsItWorking(m_workContetn))
            {
                ToTravelToStation();
                return;
            }
            StartBeLazy();
        }
        else if (IsWaiting)
        {
            // Runs only on IsWalkOut ticks, so the first such tick with IsWaiting still set counts
            // as arrival and starts the standing timer.
            ArriveBeLazyPoint();
        }
    }
    public void ToTravelToStation()
    {
        // Skipped when the route already ends at a work point, which leaves state unchanged.
        if (!endStr.Contains(PathStr.work.ToString()))
        {
            state = 1;
            ChangeAnimWalk();
            // Needs m_workContetn to be non-null to build the station name work_<Roomenuid>.
            ResetFindWay(PathStr.input.ToString(), PathStr.work.ToString() + "_" + m_workContetn.Roomenuid, workRoom);
        }
    }
    #endregion

    protected override void ChangeStateWork()
    {
        MyStateManager.TranslateTo<StateWork>(this);
    }

    protected override void FitnessControlEnd()
    {
        // Deregisters from the warehouse room only when fitness is exhausted, before the base
        // handling runs.
        if (fitness <= 0f)
        {
            MapManagerProp.Inst.GetWarehouseRoom().RegisteredRemove(IsNight);
        }
        base.FitnessControlEnd();
    }
    public override void BunkerAppearExit()
    {
        MapManagerProp.Inst.GetWarehouseRoom().RegisteredRemove(IsNight);
        base.BunkerAppearExit();
    }

    public override void AppearExit()
    {
        // Repeats the StateWork.OnExit cleanup plus emoji recycling, again pausing the sound
        // before bindingFacID is cleared.
        RecyleEmoj();
        isEnterState = false;
        TimerOver();
        if (m_workContetn != null)
        {
            m_workContetn.SetIsOn(false);
        }
        SoundManager.Inst.PauseCycleAmbientSound(SoundType.AIInstrument.ToString() + bindingFacID);
        bindingFacID = 0;
        base.AppearExit();
    }
}
