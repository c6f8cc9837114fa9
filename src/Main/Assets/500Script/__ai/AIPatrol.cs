/*
 * A patrol-guard AI whose work state walks it to its assigned work room, then to the facility
 * point "parts_" plus its bound facility ID, where it stands and marks its bound tower as
 * occupied. StateWork calls its preparation step on entry and again on each fixed update until the
 * entry flag is set, and clears the tower's occupancy on exit. The tower is bound from outside
 * through SetTower and released when the guard dies. On reconnect or rollback, the saved path
 * points are rebuilt from the work room and facility ID before the state is re-entered.
 */
using UnityEngine;

public class AIPatrol : AIHuman
{
    protected class StateWork : IStateAI
    {
        AIPatrol ai;
        public override void OnEnter(AIBase _ai)
        {
            ai = _ai as AIPatrol;

            WorkPrepare();
        }

        /// <summary>
        /// Three cases: while TryGetPathRoom is true the guard is still heading to the work room,
        /// so it only runs at state speed. While the path end does not contain "parts", it requests
        /// a path from the room input to its facility point. Once there and the walk is over, it
        /// stands and sets the entry flag, which stops OnFixedUpdate from calling this again.
        /// </summary>
        protected void WorkPrepare()
        {
            if (ai.TryGetPathRoom(ai.workRoom))
            {
                ai.ChangeAnim(AnimType.run);
                ai.ChangeStateSpeed(true);
                return;
            }
            if (!ai.endStr.Contains(PathStr.parts.ToString()))
            {
                if (ai.CurrentAnim != AnimType.run)
                    ai.ChangeAnim(AnimType.run);
                ai.ResetFindWay(PathStr.input.ToString(), PathStr.parts.ToString() + "_" + ai.bindingFacID.ToString(), ai.workRoom, false);
            }
            else if (ai.IsWalkOut)//开始待机时间
            {
                ai.isEnterState = true;;
                ai.ChangeAnim(AnimType.stand);
                // Relies on SetTower having bound a tower before the guard reaches its post.
                ai.m_Tower.SetPeopleOn(true);
            }
        }

        public override void OnExit()
        {
            // The tower may already have been cleared by UnbundlingFacilities, hence the null
            // check.
            if (ai.m_Tower != null)
                ai.m_Tower.SetPeopleOn(false);
            ai.isEnterState = false;
            ai = null;
        }

        public override void OnFixedUpdate()
        {
            if (!ai.isEnterState && ai.IsWalkOut)
                WorkPrepare();
        }
    }

    private AITower m_Tower;
    public AITower M_Tower
    {
        get
        {
            return m_Tower;
        }
    }

    public void SetTower(AITower _ai)
    {
        m_Tower = _ai;
    }

    protected override void OnBorn()
    {
        base.OnBorn();
        DebugGame.Log("check workroom:" + workRoom.ToString() + ":" + workPot);
        
        
    }

    protected override void OnDie()
    {
        UnbundlingFacilities();
        base.OnDie();
    }

    public override void OnTriggerEnter(Collider _col)
    {
        base.OnTriggerEnter(_col);
        // A collider tagged or named "stair" switches to the stair animation on entry and to
        // stairup on exit.
        if (_col.tag == "stair" || _col.name == "stair")
            ChangeAnim(AnimType.stair);
    }

    public override void OnTriggerExit(Collider _col)
    {
        base.OnTriggerExit(_col);
        if (_col.tag == "stair" || _col.name == "stair")
            ChangeAnim(AnimType.stairup);
    }

    protected override void ResetBornPosBreakReconnection(EmployeeActivityEnum _state)
    {
        // A work room of 0 means no assignment, so the character is killed instead of restored.
        if(workRoom == 0)
        {
            Debug.LogError("账号人物信息错误!!!kill self" + tran?.ToString());
            ChangeState(EmployeeActivityEnum.Die, false);
            return;
        }
        MapManagerProp.Inst.PartrolBind(this);
        // Under rollback the saved state is overridden with Work. In both branches, with
        // bindingFacID 3 the path becomes "parts_3" inside the work room.
        if (TimeManager.Inst.rollbackState)
        {
            PathPoints[1] = workRoom.ToString();
            PathPoints[0] = PathStr.parts.ToString() + "_" + bindingFacID.ToString();
            _state = EmployeeActivityEnum.Work;            
        }else if(_state == EmployeeActivityEnum.Work)
        {
            PathPoints[1] = workRoom.ToString();
            PathPoints[0] = PathStr.parts.ToString() + "_" + bindingFacID.ToString();
        }
        ReturnRecordPosition();
        ChangeState(_state, true);
    }

    protected override void ChangeStateWork()
    {
        MyStateManager.TranslateTo<StateWork>(this);
    }


    public override void WorkOver()
    {
        DebugGame.Log("守卫工作结束");
        ChangeNextState(false);
        ChangeAnim(AnimType.run);
    }

    public void ChangeAni(AnimType _type)
    {
        ChangeAnim(_type);
    }

    /// <summary>
    /// Clears occupancy, removes this guard from the tower and drops the reference. It runs from
    /// OnDie before the base death handling.
    /// </summary>
    protected override void UnbundlingFacilities()
    {
        if (m_Tower != null)
        {
            m_Tower.SetPeopleOn(false);
            m_Tower.RemoveMeister();
            m_Tower = null;
        }
    }
}
