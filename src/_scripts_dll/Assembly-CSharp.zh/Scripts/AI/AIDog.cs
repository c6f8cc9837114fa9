/*
 * Simulates a kennel dog whose vitality, at most 1000, decides whether it may take car trips. The
 * work state proceeds only with vitality above 500 and a car from AIManager. The dog then walks to
 * a wait point by the car, EnterCar hides it and blocks schedule changes, and CarBack costs 500
 * vitality, shows the dog again and resumes the queued activity. Sleep walks the dog to its
 * kennel; Play walks it out of a room and alternates between stopover points of the kennel room,
 * barking every 30 to 60 seconds. Vitality recovers on whole hours outside Work and is saved
 * through the kennel room after each change.
 */
using System;
using UnityEngine;

public class AIDog : AIHuman
{
    protected class StateWork : IStateAI
    {
        private AIDog ai;

        public override void OnEnter(AIBase _ai)
        {
            this.ai = (_ai as AIDog);
            DebugGame.Log("开始工作");
            this.WorkPreStart();
        }

        /// <summary>
        /// With vitality of 500 or less, or with no car, the dog queues Play and switches to it,
        /// e.g. 500 goes to Play while 501 may work. A car already held is kept rather than
        /// requested again. On success, workRoom becomes the car's room, bindingFacID is set to 1
        /// and work = true makes OnFixedUpdate route toward the car.
        /// </summary>
        public void WorkPreStart()
        {
            if (this.ai.vitality <= 500f)
            {
                this.ai.isEnterState = false;
                this.ai.stateBacklog = EmployeeActivityEnum.Play;
                DebugGame.Log("活力值不足500 开始自由活动");
                this.ai.ChangeState(EmployeeActivityEnum.Play, false);
            }
            else
            {
                if (this.ai.m_car == null)
                {
                    this.ai.m_car = AIManager.Inst.GetRestCar_Dog(this.ai);
                    DebugGame.Log("狗狗打车" + ((this.ai.m_car == null) ? null : this.ai.m_car.ToString()));
                }
                if (this.ai.m_car == null)
                {
                    this.ai.bindingFacID = 0;
                    this.ai.isEnterState = false;
                    this.ai.stateBacklog = EmployeeActivityEnum.Play;
                    DebugGame.Log("车上没有空位置 开始自由活动");
                    this.ai.ChangeState(EmployeeActivityEnum.Play, false);
                }
                else if (this.ai.m_car != null)
                {
                    this.ai.workRoom = (byte)this.ai.m_car.carRoomId;
                    this.ai.bindingFacID = 1;
                    this.ai.isEnterState = true;
                    this.ai.work = true;
                }
            }
        }

        /// <summary>
        /// Walks into the car's room first. The wait point is requested from the car once and
        /// cached in waitWayPoint until OnExit or EnterCar clears it; clearing work then stops
        /// OnFixedUpdate from calling this again.
        /// </summary>
        private void WorkPrepare()
        {
            this.ai.ChangeAnim(AnimType.walk);
            if (this.ai.TryGetPathRoom((byte)this.ai.m_car.carRoomId))
            {
                return;
            }
            string value = this.ai.endStr;
            PathStr pathStr = PathStr.work;
            if (!value.Contains(pathStr.ToString()) && this.ai.work && this.ai.IsWalkOut)
            {
                if (this.ai.waitWayPoint == "")
                {
                    this.ai.waitWayPoint = this.ai.m_car.GetDogWaitWayPoint();
                }
                this.ai.ResetFindWay(PathStr.input.ToString(), this.ai.waitWayPoint, (int)((byte)this.ai.m_car.carRoomId), false);
                this.ai.work = false;
            }
            else if (this.ai.IsWalkOut)
            {
                this.ai.action = 0;
                this.WorkPreStart();
            }
        }

        public void Work()
        {
            this.ai.action++;
        }

        /// <summary>
        /// WorkPrepare runs only while work is true and a car is held; after routing to the wait
        /// point starts, the dog plays idle whenever its walk is finished.
        /// </summary>
        public override void OnFixedUpdate()
        {
            string value = this.ai.endStr;
            PathStr pathStr = PathStr.work;
            if (!value.Contains(pathStr.ToString()) && this.ai.work && this.ai.IsWalkOut && this.ai.m_car != null)
            {
                this.WorkPrepare();
            }
            if (!this.ai.work && this.ai.IsWalkOut)
            {
                this.ai.ChangeAnimOnce(AnimType.idle);
            }
        }

        /// <summary>
        /// Clears the cached wait point so the next work round asks the car again.
        /// </summary>
        public override void OnExit()
        {
            DebugGame.Log("离开");
            this.ai.isEnterState = false;
            this.ai.waitWayPoint = "";
            this.ai = null;
        }
    }

    protected class StateSleep : IStateAI
    {
        private AIDog ai;

        private bool isSleep;

        /// <summary>
        /// isEnterState is set at once here; whether the dog has reached its bed is tracked by
        /// isSleep instead.
        /// </summary>
        public override void OnEnter(AIBase _ai)
        {
            this.ai = (_ai as AIDog);
            this.ai.targetRoom = this.ai.dorBaseRoom;
            this.ai.isEnterState = true;
            this.isSleep = false;
            this.ai.IsSame();
            this.SleepPrepare();
        }

        /// <summary>
        /// Inside the kennel room the dog is routed directly to sleep_&lt;dorRoom&gt;, a recruit
        /// flag is cleared, and the bar shows vitality as a fraction, e.g. 750 gives 0.75.
        /// </summary>
        private void SleepPrepare()
        {
            if (this.ai.TryGetPathRoom(this.ai.dorBaseRoom))
            {
                this.ai.ChangeAnim(AnimType.walk);
            }
            else
            {
                this.ai.FindRoomWayDirect(PathStr.sleep.ToString() + "_" + this.ai.dorRoom.ToString(), this.ai.dorBaseRoom);
                if (this.ai.isRecruitment)
                {
                    this.ai.isRecruitment = false;
                }
                this.isSleep = true;
                this.ai.isEnterState = true;
                this.ai.GetTempProgressBar(17, this.ai.vitality * 0.001f, true);
            }
        }

        public override void OnExit()
        {
            this.ai.RecyleTempProgressBar(this.ai.vitality * 0.001f, 0f, false, false);
            this.ai.isEnterState = false;
            this.ai = null;
        }

        /// <summary>
        /// SleepPrepare is retried until isSleep is set; after that the sleep animation is kept
        /// playing.
        /// </summary>
        public override void OnFixedUpdate()
        {
            if (!this.isSleep && this.ai.IsWalkOut)
            {
                this.SleepPrepare();
            }
            if (this.isSleep && this.ai.IsWalkOut)
            {
                this.ai.ChangeAnimOnce(AnimType.sleep1);
            }
        }
    }

    protected class StatePlay : IStateAI
    {
        private AIDog ai;

        /// <summary>
        /// True means the next eligible tick walks to a new stopover point; false means the dog
        /// starts idling at the point it reached, so the two alternate.
        /// </summary>
        private bool stayState;

        private float stayStartTime;

        private float stayTime;

        /// <summary>
        /// Stopover point reserved in the kennel room; it is released before a new one is taken and
        /// on exit.
        /// </summary>
        public string stayPoint;

        private bool LeaveRoom;

        private float callIntervalTime;

        private float callStartTime;

        public override void OnEnter(AIBase _ai)
        {
            this.ai = (_ai as AIDog);
            this.ai.GetTempProgressBar(17, this.ai.vitality * 0.001f, true);
            this.ai.targetRoom = this.ai.dorBaseRoom;
            this.ai.isEnterState = true;
            this.StartCall();
            this.PlayPrepare();
            this.ai.IsSame();
        }

        /// <summary>
        /// When roomID is not 0, the dog first walks to the room's output; an input endStr is
        /// replaced by the kennel sleep point so the route starts from a point inside the room.
        /// </summary>
        private void PlayPrepare()
        {
            if (this.ai.roomID != 0)
            {
                this.ai.ChangeAnim(AnimType.walk);
                this.LeaveRoom = true;
                this.stayState = true;
                if (this.ai.endStr.Contains("input"))
                {
                    this.ai.endStr = PathStr.sleep.ToString() + "_" + this.ai.dorRoom.ToString();
                }
                this.ai.ResetFindWay(this.ai.endStr, PathStr.output.ToString(), this.ai.roomID, false);
            }
        }

        /// <summary>
        /// True while the idle period runs; with a stayTime of 0 it ends right after it starts.
        /// </summary>
        private bool IsStayState()
        {
            return TimeManager.TimeTime - this.stayStartTime <= this.stayTime;
        }

        private void GoStay()
        {
            this.stayState = false;
            this.ai.ChangeAnim(AnimType.walk);
            this.ai.m_room.LeaveStopover(this.stayPoint);
            this.stayPoint = this.ai.m_room.GetStopoverName();
            // Leaving from an output point, endStr is rewritten as the start of the new route,
            // e.g. room 5 gives "door_5_output".
            if (this.ai.endStr.Contains(PathStr.output.ToString()))
            {
                this.ai.endStr = PathStr.door.ToString() + "_" + this.ai.roomID.ToString() + "_" + PathStr.output.ToString();
            }
            this.ai.ResetFindWay(this.stayPoint);
        }

        private void StartStopover()
        {
            // Chooses one of two idle animations with equal chance and repeats it 2 to 4 times;
            // e.g. 3 repeats of a 2.5 s clip give a stayTime of 7.5 s.
            int num = UnityEngine.Random.Range(0, 2);
            this.stayStartTime = TimeManager.TimeTime;
            int num2 = UnityEngine.Random.Range(2, 5);
            AnimType animType = (num == 0) ? AnimType.moyu_100 : AnimType.moyuTwo_42;
            this.ai.ChangeAnim(animType);
            this.stayTime = (float)num2 * this.SetAnimatorInfo(num);
            this.stayState = true;
        }

        /// <summary>
        /// Finds the clip by exact name in the animator controller and returns its length; with no
        /// match it returns 0, which ends the stay at once.
        /// </summary>
        public float SetAnimatorInfo(int _index)
        {
            AnimationClip[] animationClips = this.ai.anim.runtimeAnimatorController.animationClips;
            string b = (_index == 0) ? "moyu" : "moyuTwo";
            for (int i = 0; i < animationClips.Length; i++)
            {
                AnimationClip animationClip = animationClips[i];
                if (animationClip.name == b)
                {
                    return animationClip.length;
                }
            }
            return 0f;
        }

        public override void OnExit()
        {
            this.ai.RecyleTempProgressBar(this.ai.vitality * 0.001f, 0f, false, false);
            this.ai.m_room.LeaveStopover(this.stayPoint);//离开自由活动时让出停留点（否则到21点清空前停留点被占满, GetStopoverName 找不到空位）
            this.ai.isEnterState = false;
            this.ai = null;
        }

        /// <summary>
        /// Movement advances only when the dog is in room 0 or started from an output point, the
        /// stay time has run out and the walk has finished; the bark timer runs on its own whenever
        /// StartCall has stamped a start time.
        /// </summary>
        public override void OnFixedUpdate()
        {
            if ((this.ai.roomID == 0 || this.ai.startStr.Contains(PathStr.output.ToString())) && !this.IsStayState() && this.ai.IsWalkOut)
            {
                if (this.stayState || (this.LeaveRoom && this.ai.IsWalkOut))
                {
                    this.LeaveRoom = false;
                    this.GoStay();
                }
                else if (!this.stayState)
                {
                    this.StartStopover();
                }
            }
            if (this.callStartTime != 0f)
            {
                this.UpdateCall();
            }
        }

        /// <summary>
        /// Each bark schedules the next one after a fresh random interval of 30 to 60 seconds.
        /// </summary>
        private void StartCall()
        {
            this.callStartTime = TimeManager.TimeTime;
            this.callIntervalTime = UnityEngine.Random.Range(30f, 60f);
        }

        private void UpdateCall()
        {
            if (TimeManager.TimeTime - this.callStartTime >= this.callIntervalTime)
            {
                this.StartCall();
                SoundManager.Inst.PlaySingleAmbientSound(SoundEffect.DogBark, SoundSource.Null, this.ai.tran.position, false);
            }
        }
    }

    /// <summary>
    /// True from a successful car booking until the walk to the car's wait point starts.
    /// </summary>
    private bool work;

    private int action;

    private AICar m_car;

    private KennerRoom m_room;

    public int m_seat;

    /// <summary>
    /// True while the dog is away in the car; ChangeNextState ignores schedule changes until
    /// CarBack clears it.
    /// </summary>
    private bool exploreState;

    /// <summary>
    /// Starts at 1000; each car trip costs 500, and hourly recovery is capped at vitalityMax.
    /// </summary>
    private float vitality = 1000f;

    public float vitalityMax = 1000f;

    public string waitWayPoint = "";

    public float Vitality
    {
        get
        {
            return this.vitality;
        }
    }

    public float VitalityPerHour
    {
        get
        {
            return this.m_room.GetVitalityRecover(this.dorRoom);
        }
    }

    /// <summary>
    /// Switches only when a backlog activity is queued and differs from the current activity.
    /// </summary>
    protected override void ChangeNextState(bool tableTime = false)
    {
        if (this.exploreState)
        {
            return;
        }
        if (this.stateBacklog != EmployeeActivityEnum.None && this.stateBacklog != this.wu)
        {
            this.ChangeState(this.stateBacklog, false);
        }
    }

    public override void LateCreatBorn(bool _isNight)
    {
        base.LateCreatBorn(_isNight);
    }

    /// <summary>
    /// When _start is true, vitality is read from the saved comma-separated list at this kennel's
    /// index, e.g. "1000,620,300" with kennel 1 gives 620. A new dog starts full, saves that value
    /// and is marked as a recruit, so BrokenLineChangeState sends it straight to Sleep.
    /// </summary>
    public void LateBorn(byte _roomId, byte _kennerId, bool _start)
    {
        this.roomID = (this.dorBaseRoom = _roomId);
        this.dorRoom = _kennerId;
        this.startStr = PathStr.sleep.ToString() + "_" + this.dorRoom.ToString();
        this.endStr = this.startStr;
        this.m_room = (MapManagerProp.Inst.GetRoom((int)this.dorBaseRoom) as KennerRoom);
        this.vitalityMax = 1000f;
        if (_start)
        {
            this.vitality = float.Parse(MapManagerProp.Inst.GetMapCurrent().attribute.dogVitality.Split(new char[]
            {
                ','
            })[(int)_kennerId]);
        }
        else
        {
            this.vitality = this.vitalityMax;
            this.m_room.SaveDogVitality();
        }
        this.timeList = MapManagerProp.Inst.GetEmpolyeeTime(this.ID, this.isNight);
        this.isRecruitment = !_start;
    }

    public void BrokenLineChangeState()
    {
        if (!this.isRecruitment)
        {
            EmployeeActivityEnum state = this.GetNextActivity(true, true);
            this.ResetBornPosBreakReconnection(state);
        }
        else
        {
            this.ChangeState(EmployeeActivityEnum.Sleep, false);
        }
    }

    /// <summary>
    /// During a rollback the dog resumes Play from the play point of room 0. Otherwise it restarts
    /// at its kennel sleep point, and Work is kept only if a car is held; a car whose action equals
    /// 3 puts the dog straight into it.
    /// </summary>
    protected override void ResetBornPosBreakReconnection(EmployeeActivityEnum _state)
    {
        if (TimeManager.Inst.rollbackState)
        {
            this.PathPoints[0] = PathStr.play.ToString();
            this.PathPoints[1] = 0.ToString();
            _state = EmployeeActivityEnum.Play;
        }
        else
        {
            this.PathPoints[0] = PathStr.sleep.ToString() + "_" + this.dorRoom.ToString();
            this.PathPoints[1] = this.dorBaseRoom.ToString();
            if (_state == EmployeeActivityEnum.Work)
            {
                // A car is requested only with vitality above 500; with no car held, Work becomes
                // Play.
                if (this.vitality > 500f)
                {
                    this.m_car = AIManager.Inst.GetRestCar_Dog(this);
                }
                if (this.m_car == null)
                {
                    _state = EmployeeActivityEnum.Play;
                }
                else if (this.m_car != null && this.m_car.action == 3)
                {
                    this.PathPoints[0] = PathStr.startQ.ToString();
                    this.PathPoints[1] = this.m_car.carRoomId.ToString();
                    this.isQueue = true;
                    this.EnterCar();
                }
            }
        }
        this.ReturnRecordPosition();
        this.ChangeState(_state, true);
    }

    protected override void ChangeStateWork()
    {
        this.MyStateManager.TranslateTo<AIDog.StateWork>(this);
    }

    protected override void ChangeStateSleep()
    {
        this.MyStateManager.TranslateTo<AIDog.StateSleep>(this);
    }

    protected override void ChangeStatePlay()
    {
        this.MyStateManager.TranslateTo<AIDog.StatePlay>(this);
    }

    /// <summary>
    /// Overridden with an empty body, so the base emoji update never runs for a dog.
    /// </summary>
    protected override void UpdateEmoj()
    {
    }

    /// <summary>
    /// Hides the dog's object and sets exploreState so that schedule changes wait until CarBack.
    /// </summary>
    public void EnterCar()
    {
        this.waitWayPoint = "";
        this.Tran.gameObject.SetActive(false);
        this.exploreState = true;
        this.action++;
    }

    /// <summary>
    /// Charges 500 vitality for the trip, e.g. 800 becomes 300, which stays below the work
    /// threshold until it recovers. The switch to the backlog activity runs before bindingFacID and
    /// isEnterState are cleared.
    /// </summary>
    public void CarBack()
    {
        this.m_car = null;
        this.vitality -= 500f;
        this.m_room.SaveDogVitality();
        this.exploreState = false;
        this.Tran.gameObject.SetActive(true);
        this.ChangeState(this.stateBacklog, false);
        this.bindingFacID = 0;
        this.action++;
        this.isEnterState = false;
        DebugGame.Log(">>>>狗归来");
        this.ChangeNextState(false);
    }

    public override void HourToBroadcast(float _h)
    {
        base.HourToBroadcast(_h);
        // _h % 1f == 0f holds only on whole hours, e.g. 14.0 but not 14.5; there is no recovery
        // while working or when already full.
        if (_h % 1f == 0f && this.wu != EmployeeActivityEnum.Work && this.vitality < this.vitalityMax)
        {
            this.VitalityRecover();
        }
    }

    private void VitalityRecover()
    {
        // Adds the kennel's hourly rate and clamps the result, e.g. 950 + 100 gives 1000, not
        // 1050.
        this.vitality = Mathf.Min(this.vitality + this.VitalityPerHour, this.vitalityMax);
        this.m_room.SaveDogVitality();
    }
}
