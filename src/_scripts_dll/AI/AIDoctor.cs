/// <summary>
/// Runs a doctor's work shift as a state machine that is polled on each fixed update. On entry the
/// doctor walks to its work room. If a hospital bed is in use and enough time is left before the
/// next scheduled state change, the doctor walks to that bed, plays the treatment animation and
/// drives the timer until the treatment time is up. It then releases the bed and stands by at a
/// random slack point. Otherwise it slacks at a random point for a random time and tries again. A
/// forcedTerminationTreatment request set from outside is handled on the next update ahead of every
/// other branch.
/// </summary>
public class AIDoctor : AIHuman
{
    /// <summary>
    /// Three activity flags are checked in priority order IsCure, IsStandBy, IsLazz, and each has a
    /// phase counter: 0 while walking there, 1 while performing the activity, 2 once finished.
    /// </summary>
    protected class StateWork : IStateAI
    {
        private AIDoctor ai;

        private HospitalRoom room;

        private float exitWorkTime;

        private float startTreatmentTime;

        private bool IsCure;

        private int TreatmentType;

        private bool IsLazz;

        private float LazzTime;

        private float LazzStartTime;

        private int LazzType;

        private bool IsStandBy;

        private int StandType;

        private float standStartTime;

        /// <summary>
        /// Clears any leftover forced-stop request and points targetRoom at the work room before
        /// trying to start work; if the doctor is still outside, WorkPrepare returns early and
        /// OnFixedUpdate retries it.
        /// </summary>
        public override void OnEnter(AIBase _ai)
        {
            this.ai = (_ai as AIDoctor);
            this.ai.forcedTerminationTreatment = false;
            DebugGame.Log("医生开始工作");
            this.ai.ChangeAnimWalk();
            this.ai.targetRoom = this.ai.workRoom;
            this.ai.IsSame();
            this.exitWorkTime = 0f;
            this.room = MapManagerProp.Inst.GetHospitalRoom();
            this.WorkPrepare();
        }

        /// <summary>
        /// While TryGetPathRoom returns true this returns without entering; once it returns false,
        /// isEnterState is set, which switches OnFixedUpdate from retrying this method to the
        /// activity branches.
        /// </summary>
        private void WorkPrepare()
        {
            if (this.ai.TryGetPathRoom(this.ai.targetRoom))
            {
                return;
            }
            this.ai.isEnterState = true;
            this.Work();
        }

        private void Work()
        {
            // A bed is taken only when one is in use and the time left before the next state
            // switch is at least the judgment time; e.g. with a judgment time of 30 and only 20
            // left, the doctor goes slacking instead.
            this.ai.aIHospitalBed = MapManagerProp.Inst.GetHospitalRoom().GetUsedHospitalBed();
            if (this.ai.aIHospitalBed == null || this.ai.GetNextStateSwitchingSurplusTime() < this.ai.aIDoctorTreatmentJudgmentTime)
            {
                this.GoLazz();
            }
            else
            {
                // DoctorStart registers this doctor with the bed; the matching release is
                // DoctorExit(true) in ExitTreatment, OnExit or AppearExit.
                this.ai.aIHospitalBed.DoctorStart(this.ai);
                this.IsCure = true;
                this.ai.ClearOldWay();
                // The destination is "parts_" followed by the bed's Roomenuid, e.g. 3 gives
                // "parts_3"; StartTreatment detects arrival by the parts prefix in endStr.
                string text = PathStr.parts.ToString() + "_" + this.ai.aIHospitalBed.Roomenuid.ToString();
                // From an input entrance the route is rebuilt from input inside targetRoom; from
                // any other point only the destination is passed to ResetFindWayRoom.
                if (this.ai.endStr.Contains(PathStr.input.ToString()))
                {
                    this.ai.ResetFindWay(PathStr.input.ToString(), text, this.ai.targetRoom, false);
                }
                else
                {
                    this.ai.ResetFindWayRoom(text);
                }
                this.ai.ChangeAnim(AnimType.walk);
                this.TreatmentType = 0;
            }
        }

        /// <summary>
        /// Polled while TreatmentType is 0 and advances only once endStr names a parts point,
        /// stamping the start time that InTreatment measures from.
        /// </summary>
        private void StartTreatment()
        {
            if (this.ai.endStr.Contains(PathStr.parts.ToString()))
            {
                DebugGame.LogError("医生开始治疗");
                this.TreatmentType = 1;
                this.startTreatmentTime = TimeManager.TimeTime;
                this.ai.ChangeAnim(AnimType.machine_6);
            }
        }

        private void InTreatment()
        {
            float value = TimeManager.TimeTime - this.startTreatmentTime;
            // Progress is elapsed time over total time, e.g. 4 s into a 10 s treatment gives 0.4;
            // on the update that reaches the total, the value is at least 1 and the treatment
            // ends.
            this.ai.TimerUpdate(value / this.ai.aIDoctorTreatmentTime);
            if (TimeManager.TimeTime - this.startTreatmentTime >= this.ai.aIDoctorTreatmentTime)
            {
                this.ExitTreatment();
            }
        }

        /// <summary>
        /// Runs whatever the doctor was doing, so a request during slacking or standby also
        /// restarts the standby walk; unlike ExitTreatment it drops the bed reference without
        /// calling DoctorExit.
        /// </summary>
        private void ForcedTerminationTreatment()
        {
            this.ai.forcedTerminationTreatment = false;
            this.IsCure = false;
            this.TreatmentType = 2;
            this.ai.aIHospitalBed = null;
            this.IsLazz = false;
            this.ai.TimerOver();
            this.GoStand();
        }

        private void ExitTreatment()
        {
            DebugGame.LogError("医生结束治疗");
            this.IsCure = false;
            this.TreatmentType = 2;
            this.ai.aIHospitalBed.DoctorExit(true);
            this.ai.aIHospitalBed = null;
            this.IsLazz = false;
            this.ai.TimerOver();
            this.GoStand();
        }

        private void GoStand()
        {
            DebugGame.LogError("医生前往待命");
            this.IsStandBy = true;
            // Picks a uniformly random slack point; the int overload of Random.Range excludes the
            // upper bound, so every index is valid, but an empty configured array makes the index
            // throw.
            string text = this.ai.aIDoctorSlackWorkPonit[UnityEngine.Random.Range(0, this.ai.aIDoctorSlackWorkPonit.Length)];
            this.ai.ResetFindWayRoom(text);
            this.ai.ChangeAnim(AnimType.walk);
            this.StandType = 0;
        }

        private void StartStand()
        {
            DebugGame.LogError("医生开始待命");
            this.StandType = 1;
            this.standStartTime = TimeManager.TimeTime;
            this.ai.ChangeAnim(AnimType.moyu_6);
        }

        /// <summary>
        /// After the standby time, IsStandBy is cleared before Work runs, so if Work chooses
        /// slacking the IsLazz branch is not shadowed by the standby branch.
        /// </summary>
        private void InStand()
        {
            if (TimeManager.TimeTime - this.standStartTime >= this.ai.doctorStandbyTime)
            {
                this.IsStandBy = false;
                this.StandType = 2;
                this.Work();
            }
        }

        private void GoLazz()
        {
            this.IsLazz = true;
            string text = this.ai.aIDoctorSlackWorkPonit[UnityEngine.Random.Range(0, this.ai.aIDoctorSlackWorkPonit.Length)];
            // The slack duration is a float drawn between the first two configured standing times,
            // e.g. bounds of 5 and 15 give any value from 5 to 15 seconds.
            this.LazzTime = UnityEngine.Random.Range(this.ai.aIDoctorSlackWorkStandingTimes[0], this.ai.aIDoctorSlackWorkStandingTimes[1]);
            if (this.ai.endStr.Contains(PathStr.input.ToString()))
            {
                this.ai.ResetFindWay(PathStr.input.ToString(), text, this.ai.targetRoom, false);
            }
            else
            {
                this.ai.ResetFindWayRoom(text);
            }
            this.ai.ChangeAnim(AnimType.walk);
            this.LazzType = 0;
        }

        private void StartLazz()
        {
            this.LazzType = 1;
            this.LazzStartTime = TimeManager.TimeTime;
            this.ai.ChangeAnim(AnimType.moyu_6);
        }

        /// <summary>
        /// Once the drawn time has passed, Work runs again and can claim a bed freed in the
        /// meantime or start another slack round.
        /// </summary>
        private void InLazz()
        {
            if (TimeManager.TimeTime - this.LazzStartTime >= this.LazzTime)
            {
                this.IsLazz = false;
                this.LazzType = 2;
                this.Work();
            }
        }

        /// <summary>
        /// A pending forced stop is handled even before the walking check; every other step waits
        /// for IsWalkOut.
        /// </summary>
        public override void OnFixedUpdate()
        {
            if (this.ai.forcedTerminationTreatment)
            {
                this.ForcedTerminationTreatment();
            }
            else if (this.ai.IsWalkOut)
            {
                if (!this.ai.isEnterState)
                {
                    this.WorkPrepare();
                }
                else if (this.IsCure)
                {
                    switch (this.TreatmentType)
                    {
                        case 0:
                            this.StartTreatment();
                            break;
                        case 1:
                            this.InTreatment();
                            break;
                    }
                }
                else if (this.IsStandBy)
                {
                    switch (this.StandType)
                    {
                        case 0:
                            this.StartStand();
                            break;
                        case 1:
                            this.InStand();
                            break;
                    }
                }
                else if (this.IsLazz)
                {
                    switch (this.LazzType)
                    {
                        case 0:
                            this.StartLazz();
                            break;
                        case 1:
                            this.InLazz();
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Releases a bed still held in mid-treatment and clears isEnterState so that the next
        /// entry runs WorkPrepare again.
        /// </summary>
        public override void OnExit()
        {
            DebugGame.Log("医生离开工作");
            if (this.ai.aIHospitalBed != null)
            {
                this.ai.aIHospitalBed.DoctorExit(true);
            }
            this.ai.isEnterState = false;
            this.ai.forcedTerminationTreatment = false;
            this.ai = null;
        }
    }

    /// <summary>
    /// These config values are read by field initializers when each doctor is constructed.
    /// </summary>
    private string[] aIDoctorSlackWorkPonit = GameProp.Inst.MyGameConfig.AIDoctorSlackWorkPonit;

    /// <summary>
    /// Entries 0 and 1 are the lower and upper bounds of a slack duration, so at least two entries
    /// are needed.
    /// </summary>
    private float[] aIDoctorSlackWorkStandingTimes = GameProp.Inst.MyGameConfig.AIDoctorSlackWorkStandingTimes;

    private float doctorStandbyTime = GameProp.Inst.MyGameConfig.AIDoctorStandbyTime;

    private float aIDoctorTreatmentTime = GameProp.Inst.MyGameConfig.AIDoctorTreatmentTime;

    private float aIDoctorTreatmentJudgmentTime = GameProp.Inst.MyGameConfig.AIDoctorTreatmentJudgmentTime;

    public AIHospitalBed aIHospitalBed;

    /// <summary>
    /// Set by the public ForcedTerminationTreatment request and consumed by StateWork on its next
    /// fixed update; cleared on state entry and exit so a stale request does not carry over.
    /// </summary>
    public bool forcedTerminationTreatment;

    protected override void UseFacID(int _num)
    {
        base.UseFacID(_num);
    }

    /// <summary>
    /// While the current activity is Work, the base facility-end handling is skipped; in any other
    /// activity it runs.
    /// </summary>
    protected override void UseFacEnd()
    {
        if (this.wu != EmployeeActivityEnum.Work)
        {
            base.UseFacEnd();
        }
    }

    public void ForcedTerminationTreatment()
    {
        this.forcedTerminationTreatment = true;
    }

    /// <summary>
    /// During a rollback, a day doctor is routed to its dormitory output with the Wash activity and
    /// a night doctor keeps Work. Any Work result then starts at the work room's input with no
    /// target facility, before the recorded position is restored and the state is switched.
    /// </summary>
    protected override void ResetBornPosBreakReconnection(EmployeeActivityEnum _state)
    {
        if (TimeManager.Inst.rollbackState)
        {
            if (!this.IsNight)
            {
                this.PathPoints[0] = PathStr.output.ToString();
                this.PathPoints[1] = this.dorBaseRoom.ToString();
                _state = EmployeeActivityEnum.Wash;
            }
            else
            {
                _state = EmployeeActivityEnum.Work;
            }
        }
        if (_state == EmployeeActivityEnum.Work)
        {
            this.PathPoints[1] = this.workRoom.ToString();
            this.targetFacID = 0;
            this.PathPoints[0] = PathStr.input.ToString();
            this.ChangeSkin(false);
        }
        this.ReturnRecordPosition();
        this.ChangeState(_state, true);
    }

    protected override void ChangeStateWork()
    {
        this.MyStateManager.TranslateTo<AIDoctor.StateWork>(this);
    }

    /// <summary>
    /// Removes this doctor's day or night entry from the hospital room before the base exit runs.
    /// </summary>
    public override void BunkerAppearExit()
    {
        MapManagerProp.Inst.GetHospitalRoom().RegisteredRemove(this.IsNight);
        base.BunkerAppearExit();
    }

    /// <summary>
    /// Mirrors StateWork.OnExit: releases any held bed and clears both flags before the base exit.
    /// </summary>
    public override void AppearExit()
    {
        if (this.aIHospitalBed != null)
        {
            this.aIHospitalBed.DoctorExit(true);
        }
        this.isEnterState = false;
        this.forcedTerminationTreatment = false;
        base.AppearExit();
    }
}
