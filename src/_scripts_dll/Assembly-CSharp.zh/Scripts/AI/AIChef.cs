/*
 * Runs a kitchen worker through two nested states. StateWork claims a serving facility from the
 * DiningRoom and walks the cook to its "send_<id>" point. StateCook claims a cooking facility and
 * walks to "cook_<id>" with a pan, or falls back to an idle wandering loop when no facility is
 * free or the food is at its maximum. Both states advance from OnFixedUpdate and share the AICook
 * fields targetFacID, bindingFacID, isEnterState and endStr, with isEnterState deciding whether
 * preparation still runs. The outer class derives the kitchen path-room id, holds an instrument
 * claimed at birth, and rebuilds path points and state from bindingFacID after a reconnect.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AICook : AIHuman
{
    protected class StateWork : IStateAI
    {
        private AICook ai;

        /// <summary>
        /// Makes EnterDistribution request a serving facility at most once per stay in this state;
        /// OnEnter resets it.
        /// </summary>
        private bool isEnterDistribution;

        public override void OnEnter(AIBase _ai)
        {
            this.ai = (_ai as AICook);
            this.isEnterDistribution = false;
            DebugGame.Log("厨师开始工作" + this.ai.tran.name + "  " + TimeManager.Inst.H.ToString());
        }

        private void EnterDistribution()
        {
            // WorkPrepare can run on many ticks before the cook arrives, so this guard keeps the
            // DiningRoom from being asked again while a request already made is in use.
            if (!this.isEnterDistribution)
            {
                this.ai.targetFacID = (MapManagerProp.Inst.GetRoom(this.ai.workRoom) as DiningRoom).EnterDistribution(this.ai);
                this.isEnterDistribution = true;
            }
        }

        /// <summary>
        /// Runs each fixed tick until isEnterState is set. While the cook is still routing into
        /// cookWorkRoom it only keeps the walk animation. Away from a "send" point it requests a
        /// facility and routes there. Once on a "send" point it binds the facility and stops
        /// preparing.
        /// </summary>
        private void WorkPrepare()
        {
            if (this.ai.TryGetPathRoom(this.ai.cookWorkRoom))
            {
                this.ai.ChangeAnimWalk();
            }
            else
            {
                string value = this.ai.endStr;
                PathStr pathStr = PathStr.send;
                if (!value.Contains(pathStr.ToString()))
                {
                    this.ai.ChangeAnimWalk();
                    // Zero means no facility was granted, and IDs at or above 360 are the ones
                    // ResetBornPosBreakReconnection treats as cooking facilities, so neither can
                    // be used as a serving target.
                    if (this.ai.targetFacID == 0 || this.ai.targetFacID >= 360)
                    {
                        this.EnterDistribution();
                    }
                    if (this.ai.targetFacID == 0 || this.ai.targetFacID >= 360)
                    {
                        // With no serving facility to go to, this still ends preparation, so the
                        // cook stays where it is instead of asking again every tick.
                        this.ai.isEnterState = true;
                    }
                    else
                    {
                        AICook aICook = this.ai;
                        string value2 = this.ai.endStr;
                        pathStr = PathStr.input;
                        string startStr;
                        // Any end point containing "input" is normalised to the plain "input" sign
                        // before it becomes the route start; any other end point is used as it is.
                        if (!value2.Contains(pathStr.ToString()))
                        {
                            startStr = this.ai.endStr;
                        }
                        else
                        {
                            pathStr = PathStr.input;
                            startStr = pathStr.ToString();
                        }
                        pathStr = PathStr.send;
                        // For example, targetFacID 5 gives the route from the current start to
                        // "send_5" inside cookWorkRoom.
                        aICook.ResetFindWay(startStr, pathStr.ToString() + "_" + this.ai.targetFacID.ToString(), (int)this.ai.cookWorkRoom, false);
                    }
                }
                else
                {
                    this.EnterDistribution();
                    pathStr = PathStr.send;
                    string text = pathStr.ToString() + "_" + this.ai.targetFacID.ToString();
                    // The cook may have stopped on a different send point than the one granted; it
                    // is then moved straight to the granted point's position so bindingFacID
                    // matches where it stands.
                    if (this.ai.endStr != text)
                    {
                        DebugGame.LogError("执行强制换位的逻辑");
                        this.ai.tran.position = this.ai.GetFindWayPos(text, this.ai.roomID);
                    }
                    this.ai.ChangeAnim(AnimType.stand);
                    this.ai.bindingFacID = this.ai.targetFacID;
                    this.ai.isEnterState = true;
                }
            }
        }

        public override void OnExit()
        {
            // Gives the serving facility back to the DiningRoom and clears the binding, so the
            // next state starts with no facility held.
            DebugGame.Log("厨师离开工作" + this.ai.roomID.ToString());
            (MapManagerProp.Inst.GetRoom(this.ai.workRoom) as DiningRoom).ExitDistribution(this.ai);
            this.ai.bindingFacID = 0;
            this.ai.isEnterState = false;
            this.ai = null;
        }

        public override void OnFixedUpdate()
        {
            if (this.ai.IsWalkOut && !this.ai.isEnterState)
            {
                this.WorkPrepare();
            }
        }
    }

    protected class StateCook : IStateAI
    {
        private AICook ai;

        private DiningRoom workRoom;

        private ProcessState leisuerState;

        /// <summary>
        /// True while the pan prop is shown; it keeps ChangeProps from being called again for a pan
        /// that is already on.
        /// </summary>
        private bool isPan;

        private bool isEmoj;

        /// <summary>
        /// TimeManager.TimeTime at or after which the next emoji update in Cook happens.
        /// </summary>
        private float emojTime;

        public override void OnEnter(AIBase _ai)
        {
            this.ai = (_ai as AICook);
            DebugGame.Log("餐 厨师进入做饭" + this.ai.endStr + "  " + this.ai.tran.name);
            this.ai.isLeisure = false;
            this.leisuerState = ProcessState.Prepare;
            this.workRoom = (MapManagerProp.Inst.GetRoom(this.ai.workRoom) as DiningRoom);
            this.CookPrepare();
            this.isEmoj = false;
            this.isPan = false;
        }

        /// <summary>
        /// Like WorkPrepare but for cooking. Standing on a "cook" point binds the facility and ends
        /// preparation. Otherwise it requests a cooking facility and routes from "input" to
        /// "cook_&lt;id&gt;". If there is no facility, or the room already holds its maximum food,
        /// it switches to the idle loop.
        /// </summary>
        private void CookPrepare()
        {
            if (this.ai.TryGetPathRoom(this.ai.cookWorkRoom))
            {
                this.ai.ChangeAnimWalk();
            }
            else if (this.ai.endStr.Contains(PathStr.cook.ToString()))
            {
                if (!this.isPan)
                {
                    // The assignment inside the call sets isPan and passes true to ChangeProps in
                    // the same step.
                    this.ai.ChangeProps(PropsEnum.Pan, false, this.isPan = true);
                }
                this.ai.bindingFacID = this.ai.targetFacID;
                this.ai.isEnterState = true;
            }
            else
            {
                this.ai.ChangeAnimWalk();
                this.ai.targetFacID = this.workRoom.EnterCook(this.ai);
                // A granted facility is still not used when the food is at its maximum. Setting
                // isEnterState routes later ticks to Cook, where isLeisure runs the idle loop.
                if (this.ai.targetFacID == 0 || this.workRoom.IsMaxFood())
                {
                    this.ai.isEnterState = true;
                    this.ai.isLeisure = true;
                    this.ai.ChangeState();
                }
                else
                {
                    this.ai.ResetFindWay(PathStr.input.ToString(), PathStr.cook.ToString() + "_" + this.ai.targetFacID.ToString(), (int)this.ai.cookWorkRoom, false);
                }
            }
        }

        /// <summary>
        /// Does nothing unless isLeisure is set. The idle loop goes Prepare (put away the pan, walk
        /// to a random point), then Run (pick an idle animation on arrival), then End (wait at
        /// least 5 seconds), then back to Prepare. Each step first calls IsLeisure, which leaves
        /// the loop as soon as cooking work is available.
        /// </summary>
        private void Cook()
        {
            if (this.ai.isLeisure)
            {
                switch (this.leisuerState)
                {
                    case ProcessState.Prepare:
                        if (this.isPan)
                        {
                            this.ai.ChangeProps(PropsEnum.Pan, false, this.isPan = false);
                        }
                        if (this.IsLeisure())
                        {
                            this.ai.ChangeAnimWalk();
                            List<string> list = new List<string>();
                            list.Add(PathStr.send.ToString());
                            list.Add(PathStr.cook.ToString());
                            list.Add(PathStr.input.ToString());
                            list.Add(PathStr.output.ToString());
                            list.Add(PathStr.card.ToString());
                            list.Add(PathStr.cardidle.ToString());
                            // The candidate points come from MapManager for these signs in
                            // cookWorkRoom, and one is chosen at random; the code assumes the
                            // returned list is not empty.
                            List<string> list2 = MapManager.Inst.GetPathSignListReverse(list, this.ai.cookWorkRoom);
                            string text = list2[UnityEngine.Random.Range(0, list2.Count)];
                            // When the last end point was a door, the route start is reset to the
                            // kitchen's "input" sign and room before the new route is built.
                            if (this.ai.endStr.Contains(PathStr.door.ToString()))
                            {
                                this.ai.endStr = PathStr.input.ToString();
                                this.ai.roomID = this.ai.cookWorkRoom;
                            }
                            this.ai.ResetFindWayRoom(text);
                            this.leisuerState = ProcessState.Run;
                        }
                        break;
                    case ProcessState.Run:
                        if (this.IsLeisure())
                        {
                            if (!this.ai.endStr.Contains(PathStr.parts.ToString()))
                            {
                                this.ai.ChangeAnim(AnimType.moyu_4);
                            }
                            else
                            {
                                // Expects endStr in the form "parts_<number>"; for example
                                // "parts_12" looks up the instrument for room id 12. The cook
                                // plays the washing animation only if the DiningRoom finds that
                                // instrument.
                                int num = int.Parse(this.ai.endStr.Split(new char[]
                                {
                                    '_'
                                })[1]);
                                AIInstrument aIInstrument = this.workRoom.FindAIInstrumentWithRoomId(num);
                                if (aIInstrument == null)
                                {
                                    this.ai.ChangeAnim(AnimType.moyu_4);
                                }
                                else
                                {
                                    this.ai.ChangeAnim(AnimType.washing_4);
                                }
                            }
                            this.leisuerState = ProcessState.End;
                            this.ai.ChangeState();
                        }
                        break;
                    case ProcessState.End:
                        // stateTime is compared against TimeManager.TimeTime, so the cook holds
                        // the idle animation for more than 5 time units before choosing a new
                        // spot.
                        if (TimeManager.TimeTime - this.ai.stateTime > 5f && this.IsLeisure())
                        {
                            this.leisuerState = ProcessState.Prepare;
                        }
                        break;
                }
                // Every 7 time units, the first pass shows emoji 19 if none is attached. Later
                // passes retrigger the "loop" animation on the emoji's first child.
                if (TimeManager.TimeTime > this.emojTime)
                {
                    this.emojTime = TimeManager.TimeTime + 7f;
                    if (!this.isEmoj)
                    {
                        if (this.ai.emojTran == null)
                        {
                            this.isEmoj = true;
                            this.ai.GetEmoj(19);
                        }
                    }
                    else
                    {
                        this.ai.emojTran.GetChild(0).GetComponent<Animator>().SetTrigger("loop");
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when the cook should stay idle. As a side effect, when a cooking facility
        /// can be claimed and food is below its maximum, it commits the cook to cooking: it routes
        /// to "cook_&lt;id&gt;", shows the pan, removes the emoji and clears isLeisure.
        /// </summary>
        private bool IsLeisure()
        {
            if (this.ai.targetFacID == 0)
            {
                this.ai.targetFacID = this.workRoom.EnterCook(this.ai);
            }
            if (this.ai.targetFacID != 0 && !this.workRoom.IsMaxFood())
            {
                this.ai.ChangeAnimWalk();
                this.ai.ResetFindWayRoom(PathStr.cook.ToString() + "_" + this.ai.targetFacID.ToString());
                if (!this.isPan)
                {
                    this.ai.ChangeProps(PropsEnum.Pan, false, this.isPan = true);
                }
                if (this.isEmoj)
                {
                    this.ai.RecyleEmoj();
                    // Pushes the next emoji check 1 unit into the future so the idle emoji does
                    // not come back right away.
                    this.emojTime = TimeManager.TimeTime + 1f;
                }
                this.ai.isLeisure = false;
                return false;
            }
            return true;
        }

        public override void OnFixedUpdate()
        {
            if (this.ai.IsWalkOut)
            {
                if (!this.ai.isEnterState)
                {
                    this.CookPrepare();
                }
                else
                {
                    this.Cook();
                }
            }
        }

        public override void OnExit()
        {
            // The looped sound key is built from bindingFacID, so it must be paused before
            // bindingFacID is cleared.
            DebugGame.Log("厨师做饭时的循环音效结束" + SoundType.AIInstrument.ToString() + this.ai.bindingFacID.ToString());
            if (this.isEmoj)
            {
                this.ai.RecyleEmoj();
            }
            SoundManager.Inst.PauseCycleAmbientSound(SoundType.AIInstrument.ToString() + this.ai.bindingFacID.ToString());
            // Clears both IDs so a later state or a reconnect does not treat this cook as still
            // holding a cooking facility.
            this.ai.bindingFacID = (this.ai.targetFacID = 0);
            DebugGame.Log("餐 厨师离开做饭 " + this.ai.tran.name);
            this.ai.ChangeProps(PropsEnum.Pan, false, false);
            this.workRoom.ExitCook(this.ai);
            this.ai.isEnterState = false;
            this.ai.TimerOver();
            this.ai = null;
        }
    }

    /// <summary>
    /// Path-room id of this cook's kitchen, 1000 plus diningID; for example diningID 3 gives 1003.
    /// </summary>
    private short cookWorkRoom;

    /// <summary>
    /// Instrument taken from room 37 at birth and marked as occupied; UnbundlingFacilities releases
    /// it.
    /// </summary>
    private AIInstrument workInstrument;

    /// <summary>
    /// Set by StateCook while the cook is idling instead of cooking; Cook runs its idle loop only
    /// while this is true.
    /// </summary>
    public bool isLeisure;

    public override void BindingRoom(byte _dorBaseRoom, byte _dorRoom, bool _isUp, byte _workRoom, int _facID)
    {
        base.BindingRoom(_dorBaseRoom, _dorRoom, _isUp, _workRoom, _facID);
        this.cookWorkRoom = (short)(1000 + this.diningID);
    }

    protected override void OnBorn()
    {
        base.OnBorn();
        // GetRestInstrument may return null, and then nothing is marked occupied.
        this.workInstrument = MapManagerProp.Inst.GetRoom(37).GetRestInstrument(false);
        if (this.workInstrument != null)
        {
            this.workInstrument.SetIsPeople(true);
        }
    }

    protected override void UnbundlingFacilities()
    {
        base.UnbundlingFacilities();
        if (this.workInstrument != null)
        {
            this.workInstrument.SetIsPeople(false);
            this.workInstrument = null;
        }
    }

    protected override void ChangeStateWork()
    {
        this.MyStateManager.TranslateTo<AICook.StateWork>(this);
    }

    protected override void ChangeStateCook()
    {
        this.MyStateManager.TranslateTo<AICook.StateCook>(this);
    }

    protected override void ChangeStateDigestFood()
    {
        this.MyStateManager.TranslateTo<AIHuman.StatePlay>(this);
    }

    /// <summary>
    /// Places a cook starting at work on the "send_1" point of the kitchen, with that point's
    /// position and rotation.
    /// </summary>
    protected override void ResetBornPosWork()
    {
        this.roomID = this.cookWorkRoom;
        this.startStr = (this.endStr = "send_1");
        this.Tran.position = this.GetFindWayPos(this.endStr, this.roomID);
        this.Tran.rotation = Quaternion.Euler(this.GetFindWayRotation(this.endStr, this.roomID));
        this.ChangeSkin(false);
    }

    /// <summary>
    /// Rebuilds the route and state after a reconnect. PathPoints[0] holds a path sign and
    /// PathPoints[1] the room id. During a rollback the cook goes to its dorm to sleep. Otherwise
    /// the state comes from bindingFacID: 360 or above means Cook, any other non-zero value means
    /// Work, and zero keeps the state passed in.
    /// </summary>
    protected override void ResetBornPosBreakReconnection(EmployeeActivityEnum _state)
    {
        if (TimeManager.Inst.rollbackState)
        {
            this.PathPoints[0] = PathStr.play.ToString() + "_" + this.dorRoom.ToString() + "_" + 1.ToString();
            this.PathPoints[1] = this.dorBaseRoom.ToString();
            _state = EmployeeActivityEnum.Sleep;
        }
        else
        {
            if (this.bindingFacID >= 360)
            {
                _state = EmployeeActivityEnum.Cook;
            }
            else if (this.bindingFacID != 0)
            {
                _state = EmployeeActivityEnum.Work;
            }
            if (_state != EmployeeActivityEnum.Cook)
            {
                if (_state == EmployeeActivityEnum.Work)
                {
                    this.PathPoints[1] = this.cookWorkRoom.ToString();
                    if (this.bindingFacID != 0)
                    {
                        this.targetFacID = this.bindingFacID;
                        // For example, bindingFacID 4 restores Work with PathPoints[0] set to
                        // "send_4".
                        this.PathPoints[0] = PathStr.send.ToString() + "_" + this.targetFacID.ToString();
                    }
                    else
                    {
                        this.targetFacID = 0;
                        this.PathPoints[0] = PathStr.input.ToString();
                    }
                }
            }
            else if (this.bindingFacID != 0)
            {
                this.targetFacID = this.bindingFacID;
                this.PathPoints[0] = PathStr.cook.ToString() + "_" + this.targetFacID.ToString();
                this.PathPoints[1] = this.cookWorkRoom.ToString();
                (MapManagerProp.Inst.GetRoom((int)this.workRoom) as DiningRoom).BindingFacilities(this);
            }
            else
            {
                this.PathPoints[0] = PathStr.input.ToString();
                this.PathPoints[1] = this.cookWorkRoom.ToString();
                this.ReturnRecordPosition();
                // The only path that calls ChangeState with false: a Cook state with no bound
                // facility starts from the kitchen "input" point and returns before the shared
                // ChangeState(_state, true) call below.
                this.ChangeState(_state, false);
                return;
            }
        }
        // States other than Work and Cook leave PathPoints as they were and go straight here.
        this.ReturnRecordPosition();
        this.ChangeState(_state, true);
    }
}
