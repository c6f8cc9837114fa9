/*
 * A cleaner AI whose work state first walks to the cleaning room to pick up tools, which sets
 * bindingFacID to 1. It then asks the map manager for a room to clean and splits the cleaning
 * facility's time across that room's clean points. Each point is visited in turn with a timed
 * cleaning animation and a looping sound. OnFixedUpdate drives two phases chosen by isEnterState:
 * WorkPrepare until the target is reached, then Work's Prepare, Run and End cycle for each point.
 * The progress index cleanIndex and the room pair iClean live on the AI, so IsChangNextState can
 * report partial progress if the cleaner is pulled away. After the last point the room is reported
 * finished and Work is entered again.
 */
using System.Collections.Generic;
using UnityEngine;
public class AIProcter : AIHuman
{
    protected class StateWork : IStateAI
    {
        /// <summary>
        /// Clean-point path signs for the current room, stepped through by ai.cleanIndex.
        /// </summary>
        private List<string> cleanList = new List<string>();
        private AIProcter ai;
        /// <summary>
        /// The cleaning-room facility chosen by GetFacTime. Its use count is reported when the room
        /// is finished, and it is released in OnExit.
        /// </summary>
        private int getFacID;
        private float aTime;
        /// <summary>
        /// Seconds spent at each clean point.
        /// </summary>
        private float averageTime;
        private ProcessState state;

        public override void OnEnter(AIBase _ai)
        {
            ai = _ai as AIProcter;
            DebugGame.Log("保洁开始工作");
            ai.ChangeStateSpeed(true);
            WorkPreStart();
        }

        /// <summary>
        /// Without tools, this only targets the cleaning room. With tools, it resets the list and
        /// index, lets GetBaseRoomClean fill iClean and cleanIndex, and marks that room as being
        /// cleaned.
        /// </summary>
        private void WorkPreStart()
        {
            
            if (ai.isGetRoom == true)
            {
                cleanList.Clear();
                ai.cleanIndex = 0;
                DebugGame.Log("获取将要打扫的房间");
                ai.iClean = MapManagerProp.Inst.GetBaseRoomClean(out ai.cleanIndex);
                MapManagerProp.Inst.ControlCleanRoom(true, ai.iClean[1]);
                // The facility time is reduced by the card effect. For example, 60 s with an
                // effect of 0.25 gives 45 s.
                float time = (MapManagerProp.Inst.GetWorkRoom(MapFacilityEnum.cleaning) as CleaningRoom).GetFacTime(out getFacID) * (1 - CardManage.Inst.GetMapEffect(CardMapEffectEnum.cleaning));
                DebugGame.Log("获得打扫时间" + time.ToString() + "  打扫部件ID" + getFacID.ToString());
                // A facility ID of 0 means none was found, and setup stops here.
                if(getFacID == 0)
                {
                    DebugGame.LogError("没找到到扫的部件!!!!");
                    return;
                }
                // Kinds 6 and 8 send the cleaner to the dormitory day or night room with the
                // single point "clean_" plus iClean[1]. Other kinds target iClean[1] directly and
                // take all of its clean signs.
                if (ai.iClean[0] == 6 || ai.iClean[0] == 8)
                {
                    int targetRoom = MapManagerProp.Inst.GetRoomID(ai.iClean[0] == 6 ? MapFacilityEnum.dormitoryDay : MapFacilityEnum.dormitoryNight);
                    ai.targetRoom = targetRoom;
                    cleanList.Add(PathStr.clean.ToString() + "_" + ai.iClean[1].ToString());
                }
                else
                {
                    ai.targetRoom = ai.iClean[1];
                    cleanList = MapManager.Inst.GetPathSignList(PathStr.clean, ai.iClean[1]);
                    // For kinds 5 and 7, only signs whose numeric suffix is 1000 or more are kept:
                    // "clean_1003" stays and "clean_12" goes. The loop runs backwards so removals
                    // do not skip entries.
                    if (ai.iClean[0] == 5 || ai.iClean[0] == 7)
                    {
                        for (int i = cleanList.Count - 1; i >= 0; i--)
                        {
                            string str = cleanList[i];
                            if (int.Parse(str.Split('_')[1]) < 1000)
                            {
                                cleanList.Remove(str);                                
                            }
                        }
                    }
                }
                // Max guards against division by zero. For example, 45 s over 3 points gives 15 s
                // each, and with no points the whole time is used.
                int num = Mathf.Max(1, cleanList.Count);
                averageTime = time / num;
                DebugGame.Log("打扫信息：" + averageTime.ToString() + "  " + time.ToString() + " " + cleanList.Count.ToString());
                ai.IsSame();
            }
            else
            {
                
                ai.targetRoom = MapManagerProp.Inst.GetRoomID(MapFacilityEnum.cleaning);                
            }
        }

        /// <summary>
        /// While TryGetPathRoom is true, the cleaner walks toward targetRoom. Without tools,
        /// reaching a "get" endpoint takes the tools and reruns WorkPreStart so the target becomes
        /// the room to clean; otherwise it paths from the input to "get_1". With tools, it enters
        /// the working phase at Prepare.
        /// </summary>
        private void WorkPrepare()
        {
            if (ai.TryGetPathRoom(ai.targetRoom))
            {
                ai.ChangeAnimWalk();
                return;
            }
            if (!ai.isGetRoom)
            {
                if (ai.endStr.Contains(PathStr.get.ToString()))
                {
                    ai.GetTools();
                    WorkPreStart();
                }                    
                else {
                    int facID = 1;
                    ai.ResetFindWay(PathStr.input.ToString(), PathStr.get.ToString() + "_" + facID.ToString(), ai.targetRoom, false);
                }                
            }
            else
            {
                DebugGame.Log("切换到打扫状态    "+ai.targetRoom.ToString()  + "  " + ai.roomID.ToString());
                state = ProcessState.Prepare;
                ai.isEnterState = true;
            }
        }

        /// <summary>
        /// Work is only called while IsWalkOut holds, so Run starts ticking after the path set in
        /// Prepare has been walked.
        /// </summary>
        private void Work()
        {
            if(ai.cleanIndex < cleanList.Count)
            {
                switch (state)
                {
                    case ProcessState.Prepare:
                        aTime = 0;
                        ai.ChangeAnimWalk();
                        string arg = PathStr.input.ToString();
                        if (ai.endStr.Contains(PathStr.clean.ToString()))
                            arg = ai.endStr;
                        DebugGame.Log("准备阶段，先去对于打扫地点" + arg + "  " + ai.cleanIndex.ToString());
                        // Starts from the current clean point if the cleaner is at one, otherwise
                        // from the room input.
                        ai.ResetFindWay(ai.endStr.Contains(PathStr.clean.ToString()) ? ai.endStr : PathStr.input.ToString(), cleanList[ai.cleanIndex], ai.targetRoom, false);
                        state = ProcessState.Run;
                        break;
                    case ProcessState.Run:
                        // An aTime of 0 marks the first Run tick, which starts the animation and
                        // the loop sound keyed by "Human" plus soundID.
                        if (aTime == 0)
                        {
                            ai.ChangeAnim(AnimType.clean_3);
                            ai.soundID = SoundManager.Inst.GetLoopSoundID();
                            DebugGame.Log("清洁工打扫时循环音效开始" + SoundType.Human.ToString() + ai.soundID.ToString());
                            SoundManager.Inst.PlayCycleAmbientSound(SoundType.Human.ToString() + ai.soundID.ToString(), SoundEffect.Clean, SoundSource.Null, ai.tran.position);
                        }
                            
                        // Time.deltaTime inside a fixed update is the fixed step. With averageTime
                        // 15, a value of 7.5 reports progress 0.5, and End follows once 15 is
                        // passed.
                        aTime += Time.deltaTime;
                        if(aTime > averageTime)
                        {
                            state = ProcessState.End;
                        }
                        ai.TimerUpdate((aTime / averageTime) * 1f);
                        break;
                    case ProcessState.End:
                        DebugGame.Log("切换打扫地点" + ai.cleanIndex.ToString() + " " + cleanList.Count.ToString());
                        // The index is advanced before the partial-progress report, so the report
                        // carries the count of finished points.
                        ai.cleanIndex++;
                        ai.TimerOver();
                        MapManagerProp.Inst.CleanRoomEnd(ai.iClean[1], 0, false, ai.cleanIndex);
                        
                        state = ProcessState.Prepare;
                        DebugGame.Log("清洁工打扫时循环音效结束" + SoundType.Human.ToString() + ai.soundID.ToString());
                        SoundManager.Inst.PauseCycleAmbientSound(SoundType.Human.ToString() + ai.soundID.ToString());
                        SoundManager.Inst.RemoverLoopSoundID(ai.soundID);
                        // Resetting to -1 keeps OnExit from stopping the same sound again.
                        ai.soundID = -1;
                        break;
                }               
            }
            else
            {
                // All points are done, so the facility's use count is reported with the finished
                // flag, and Work is entered again to fetch the next room.
                ai.TimerOver();
                float hasNum = (MapManagerProp.Inst.GetWorkRoom(MapFacilityEnum.cleaning) as CleaningRoom).GetFacUseNum(getFacID);
                MapManagerProp.Inst.CleanRoomEnd(ai.iClean[1], hasNum, true);
                ai.ChangeState(EmployeeActivityEnum.Work, false);
            }
        }

        /// <summary>
        /// Releases the room's cleaning mark and the facility, and stops a loop sound that is still
        /// playing.
        /// </summary>
        public override void OnExit()
        {
            MapManagerProp.Inst.ControlCleanRoom(false, ai.iClean[1]);
            (MapManagerProp.Inst.GetWorkRoom(MapFacilityEnum.cleaning) as CleaningRoom).EndFacUse(getFacID);
            ai.isEnterState = false;
            ai.TimerOver();
            if (ai.soundID != -1)
            {
                DebugGame.Log("清洁工打扫时循环音效结束" + SoundType.Human.ToString() + ai.soundID.ToString());
                SoundManager.Inst.PauseCycleAmbientSound(SoundType.Human.ToString() + ai.soundID.ToString());
                SoundManager.Inst.RemoverLoopSoundID(ai.soundID);
                ai.soundID = -1;
            }
            ai = null;
        }

        public override void OnFixedUpdate()
        {
            if (ai.IsWalkOut)
            {
                if (!ai.isEnterState)
                    WorkPrepare();
                else
                    Work();
            }
        }
    }

    private int cleanIndex;
    /// <summary>
    /// True once tools have been taken, that is, bindingFacID is 1.
    /// </summary>
    private bool isGetRoom
    {
        get
        {
            return bindingFacID == 1;
        }
    }
    public void GetTools()
    {
        bindingFacID = 1;
    }

    /// <summary>
    /// When the current state is Work and the backlog is another state, this drops the tools,
    /// reports the progress so far, clears the timer and allows the change. If the backlog is also
    /// Work, it refuses. Any other current state allows the change.
    /// </summary>
    protected override bool IsChangNextState
    {
        get
        {
            if(wu == EmployeeActivityEnum.Work)
            {
                if(stateBacklog != EmployeeActivityEnum.Work)
                {
                    bindingFacID = 0;
                    MapManagerProp.Inst.CleanRoomEnd(iClean[1], 0, false, cleanIndex);
                    TimerOver();
                }
                else
                {
                    return false;
                }
            }
            return true;
            
        }
    }

    protected override void ResetBornPosBreakReconnection(EmployeeActivityEnum _state)
    {
        // On rollback the cleaner is sent from the input to its dormitory base room, and the state
        // is forced to Wash.
        if (TimeManager.Inst.rollbackState)
        {
            PathPoints[0] = PathStr.input.ToString();
            PathPoints[1] = dorBaseRoom.ToString();
            _state = EmployeeActivityEnum.Wash;
        }
        ReturnRecordPosition();
        ChangeState(_state, true);
    }

    protected override void ChangeStateWork()
    {
        MyStateManager.TranslateTo<StateWork>(this);
    }

    /// <summary>
    /// Filled by GetBaseRoomClean: [0] is a kind code compared against 5 to 8, and [1] is the room
    /// value passed to the cleaning calls.
    /// </summary>
    private int[] iClean = new int[2];
}
