/*
 * Drives a guard character through its work shift and its fights. StateWork is a numbered step
 * machine run from OnFixedUpdate: walk out of the current room, enter the guard room, pick up a
 * rifle, leave, then walk a comma-separated patrol route supplied by MapManagerProp. The outer
 * class shares flags with that state (workState, atkState, exitWorkState, checkState). OnUpdate
 * scans for AIZombies_Mouse targets every 0.1 seconds while working, stops to shoot them, and then
 * routes back to the last patrol point. ChangeNextState and OnUpdate cooperate to end a shift only
 * after the guard has walked off its route.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 护卫AI
/// </summary>
public class AIGuards : AIHuman
{
    /// <summary>
    /// Step values: 0 leave the room, 1 reach the work room door, 2 fetch the rifle, 3 wait to be
    /// ready, 4 walk back out, 5 patrol. Steps only advance while the guard has arrived, is not
    /// attacking and is not exiting.
    /// </summary>
    protected class StateWork : IStateAI
    {
        private AIGuards ai;

        private int workState;
        private GuardRoom room;

        public override void OnEnter(AIBase _ai)
        {
            ai = _ai as AIGuards;
            ai.atkState = false;
            ai.pathPatrol.Clear();
            ai.workState = true;
            ai.isEnterState = true;
            // Pathing out first means step 0 waits for arrival at the output point before it heads
            // to the work room.
            LeaveRoom();
            workState = 0;
            DebugGame.Log("巡逻" + ai.tran.name + "前往房间");
            ai.ChangeAnimWalk();
            DebugGame.Log("巡逻" + ai.tran.name + "开始工作__atkState:" + ai.atkState + "__workState:" + ai.workState);
        }

        private void LeaveRoom()
        {
            if (ai.roomID != 0)
            {
                ai.ResetFindWay(ai.endStr, PathStr.output.ToString(), ai.roomID);
            }
        }

        /// <summary>
        /// While TryGetPathRoom returns true the guard is still being routed to the work room; once
        /// it returns false the guard is inside and step 2 begins.
        /// </summary>
        private void WorkPrepare_GoWorkRoom()
        {
            if (ai.TryGetPathRoom(ai.workRoom))
            {
                return;
            }
            workState = 2;
        }

        private void WorkPrepare_GetPart()
        {
            DebugGame.Log("巡逻" + ai.tran.name + "获得");
            // The path to "part_376" is requested once, after arrival and only if it is not
            // already the destination; arrival is then detected through startStr.
            if (!ai.endStr.Contains("part_376") && ai.IsReach)
            {
                ai.ChangeAnimWalk();
                ai.ResetFindWay(PathStr.input.ToString(), "part_376", ai.workRoom);
                return;
            }

            // Speed is refreshed before the rifle is placed, because animTyoe depends on the new
            // speed and picks the rifle pose.
            if (ai.startStr.Contains("part_376"))
            {
                ai.ChangeAnim(ai.animTyoe);
                ai.RefreshAttribute();
                ai.RifleObj = ai.ChangeProps(PropsEnum.Rifle, false, true);
                ai.RifleLocation(ai.animTyoe);
                workState = 3;
            }
        }

        private void WorkPrepare_PlayGetPartAnim()
        {
            // Firearms are taken from the room only here, which is why OnExit gives them back only
            // when the step is 4 or more.
            if (ai.IsReach)
            {
                workState = 4;
                ai.workRoomAI.UseFirearms();
                ai.ResetFindWay(ai.endStr, PathStr.output.ToString(), ai.roomID);
            }
        }

        private void WorkPrepare()
        {
            // At step 5 a route is already held, so it is released before another is requested.
            if (workState == 5)
            {
                MapManagerProp.Inst.EndPathStr(ai.guardsPathIndex);
            }
            // GetPatorlPath updates guardsPathIndex through ref, and that index is what EndPathStr
            // later releases.
            string _pathS = MapManagerProp.Inst.GetPatorlPath(ref ai.guardsPathIndex);
            DebugGame.LogError("巡逻路线" + ai.Tran.name + "___路线:" + ai.guardsPathIndex + "_str__:" + _pathS);
            ai.pathPatrol.Clear();
            ai.pathPatrol = PublicFunction.SplitStringToString(_pathS, ',');
            //路线点保存
            ai.pathPatrolTwo = PublicFunction.SplitStringToString(_pathS, ',');
            ai.ResetFindWay(ai.pathPatrol[0]);
        }

        /// <summary>
        /// Called at each physics tick while on step 5. With points left it only acts on arrival;
        /// with the route finished it deposits this round's gene debris and either loads a new
        /// route or clears the work flag.
        /// </summary>
        public void Work()
        {
            if (ai.pathPatrol.Count > 0)
            {
                if (ai.IsReach)
                {
                    ai.Check();
                }
            }
            else
            {
                ai.AddNotReceiveGeneDebris();
                if (ai.stateBacklog == EmployeeActivityEnum.Work)
                {
                    WorkPrepare();
                }
                else
                {
                    ai.workState = false;
                }
            }
        }

        public override void OnExit()
        {
            if (ai.soundID != -1)
            {
                SoundManager.Inst.RemoverLoopSoundID(ai.soundID);
                SoundManager.Inst.PauseCycleAmbientSound(SoundType.Human.ToString() + ai.soundID);
                ai.soundID = -1;
            }

            // The route is released whatever step was reached, so the next guard can be handed it.
            MapManagerProp.Inst.EndPathStr(ai.guardsPathIndex);
            if (workState >= 4)
                ai.workRoomAI.GiveBackFirearms();
            ai.RifleObj = ai.ChangeProps(PropsEnum.Rifle, false, false);
            ai.workState = false;
            ai.isEnterState = false;
            ai.RecyleAtkEmoj();
            // The reference is dropped, so any use of this state object after exit needs a new
            // OnEnter.
            ai = null;
        }

        public override void OnFixedUpdate()
        {
            // An attack or a pending exit freezes the step machine; ResumePatrolStatus later
            // reroutes the guard so it can arrive and continue.
            if (ai.IsReach && !ai.atkState)
            {
                if (!ai.exitWorkState)
                {
                    switch (workState)
                    {
                        case 0:
                            if (ai.IsReach && ai.startStr == PathStr.output.ToString())
                            {
                                workState = 1;
                                WorkPrepare_GoWorkRoom();
                            }

                            break;
                        case 1:
                            if (ai.startStr == PathStr.door.ToString() + "_" + ai.workRoom + "_" + PathStr.input.ToString())
                            {
                                WorkPrepare_GoWorkRoom();
                            }

                            break;
                        case 2:
                            WorkPrepare_GetPart();
                            break;
                        case 3:
                            WorkPrepare_PlayGetPartAnim();
                            break;
                        case 4:
                            if (ai.startStr == PathStr.output.ToString())
                            {
                                workState = 5;
                            }

                            break;
                        case 5:
                            Work();
                            break;
                    }
                }
            }
        }
    }

    //当前行走的巡逻工序
    public int guardsPathIndex;
    //巡逻的路线
    private List<string> pathPatrol = new List<string>();
    //一份巡逻路线的保存
    private List<string> pathPatrolTwo = new List<string>();
    //巡逻状态
    public bool workState;
    //踢出状态
    public bool exitWorkState;
    //到达巡逻点后的停留状态
    public bool checkState;
    //巡逻敌人察觉
    private float spottingLen;
    private AIZombies_Mouse targetAI;
    //攻击间隔
    private float lastAtkTime;
    //上次检查时间
    private float lastspottingTime;
    //动画序列
    private Sequence seq;
    //攻击状态
    private bool atkState;
    //上次的巡逻点
    private string pathPatrolStr;
    //本次巡逻获得的基因碎片
    public int GeneDebris;
    //获取武器物
    public GameObject RifleObj;
    //巡逻队工作房间 信息
    private GuardRoom workRoomAI;

    /// <summary>
    /// Chooses run_8 at a speed of 6 or more and walk_8 otherwise; with no run flag, a walk speed
    /// of 4 and a science bonus of 0.5 gives 4 * 1.5 = 6 and so run_8.
    /// </summary>
    public AnimType animTyoe
    {
        get
        {
            if (speed >= 6)
            {
                return AnimType.run_8;
            }
            return AnimType.walk_8;
        }
    }

    /// <summary>
    /// 设置武器位置
    /// </summary>
    public void RifleLocation(AnimType animType)
    {
        // Animation types without a case here leave the rifle where it was.
        if (RifleObj == null)
            return;

        switch (animType)
        {
            case AnimType.walk_8:
                RifleObj.transform.localPosition = new Vector3(0.004f, 0.377f, -0.658f);
                RifleObj.transform.localRotation = Quaternion.Euler(new Vector3(-31.13f, -280.301f, 106.061f));
                break;
            case AnimType.run_8:
                RifleObj.transform.localPosition = new Vector3(-0.298f, 0.395f, -0.524f);
                RifleObj.transform.localRotation = Quaternion.Euler(new Vector3(-53.500f, -282.605f, 126.213f));
                break;
            case AnimType.patrol_8:
                RifleObj.transform.localPosition = new Vector3(-0.346f, 0.267f, -0.575f);
                RifleObj.transform.localRotation = Quaternion.Euler(new Vector3(-25.606f, -241.969f, 95.633f));
                break;
            case AnimType.shoot_8:
                RifleObj.transform.localPosition = new Vector3(-0.07f, -0.15f, -0.73f);
                RifleObj.transform.localRotation = Quaternion.Euler(new Vector3(-71.776f, -197.441f, 9.692f));
                break;
        }
    }

    /// <summary>
    /// 初始化出生
    /// </summary>
    protected override void OnBorn()
    {
        // workRoomAI is fetched before RefreshAttribute because both the work speed and the attack
        // add the room's bonuses.
        spottingLen = GameProp.Inst.MyGameConfig.patrolSpottingSpotting;
        base.OnBorn();
        atkRange = 2;
        workRoomAI = MapManagerProp.Inst.GetGuardRoom();

        RefreshAttribute();
    }

    protected override void ChangeState(EmployeeActivityEnum _state, bool _isBolt = false)
    {
        // Movement is turned off while shooting or pausing at a point, so a state change
        // re-enables it first.
        if (!moveAI.enabled)
        {
            moveAI.enabled = true;
        }
        base.ChangeState(_state, _isBolt);
    }

    public void RefreshAttribute()
    {
        // Work uses the room's speed bonus; any other activity uses the plain walk or run speed.
        if (wu != EmployeeActivityEnum.Work)
        {
            ChangeStateSpeed(wu);
        }
        else
        {
            ChangeWorkStateSpeed();
        }
        ChangeAtk();
    }

    /// <summary>
    /// The science bonus scales the table speed; a runSpeed of 5 and a bonus of 0.2 gives 5 * 1.2 =
    /// 6, and the same value is written to both the mover and speed.
    /// </summary>
    public override void ChangeStateSpeed(bool _isRun)
    {
        isRun = _isRun;
        if (isRun)
            moveAI.moveSpeed = speed = table.runSpeed * (1 + ScienceManage.Inst.GetScienceAttributeNum(ScienceHallEffectEnum.employeesMovementSpeed));
        else
            moveAI.moveSpeed = speed = table.Speed * (1 + ScienceManage.Inst.GetScienceAttributeNum(ScienceHallEffectEnum.employeesMovementSpeed));
        DebugGame.Log("速度变动：" + isRun + "  " + speed);
    }

    private void ChangeWorkStateSpeed()
    {
        // The room bonus is added to the science bonus before scaling: a Speed of 4, science 0.1
        // and room 0.4 give 4 * (1 + 0.5) = 6.
        moveAI.moveSpeed = speed = table.Speed * (1 + ScienceManage.Inst.GetScienceAttributeNum(ScienceHallEffectEnum.employeesMovementSpeed) + workRoomAI.PatorlSpdAdd);
    }

    public void ChangeAtk()
    {
        atk = table.Atk + workRoomAI.PatrolAtkAdd;
    }

    /// <summary>
    /// 重更新 检查巡逻点时间差 重置工作模式 重寻索敌 重寻路线
    /// </summary>
    protected override void OnUpdate()
    {
        base.OnUpdate();
        // Exit sequence: ExitWorkState first routes to pathPatrolStr; arriving there sends the
        // guard on to "64", and arriving anywhere other than pathPatrolStr finishes the shift by
        // calling the base ChangeNextState, skipping the override that would return early.
        if (IsReach && exitWorkState)
        {
            if (endStr != pathPatrolStr)
            {
                AddNotReceiveGeneDebris();
                //改变工作状态
                exitWorkState = false;
                base.ChangeNextState(false);
            }
            else
            {
                ResetFindWay("64");
            }
        }

        //工作模式
        if (targetAI == null && (TimeManager.TimeTime - lastspottingTime) >= 0.1f)
        {
            lastspottingTime = TimeManager.TimeTime;
            ForEnemy();
        }

        if (workState && targetAI != null && atkState)
        {

            // A dead target ends the fight here as well as in the bullet callback, covering
            // targets that die from other damage.
            if (targetAI.Hp <= 0 || targetAI.IsDie)
            {
                ResumePatrolStatus();
            }
            else
            {
                moveAI.enabled = false;
                // Shots are spaced by atkSpd seconds; the guard faces the target at its own height
                // so it turns without tilting.
                if (TimeManager.TimeTime - lastAtkTime >= atkSpd)
                {
                    ChangeAnim(AnimType.shoot_8);
                    RifleLocation(AnimType.shoot_8);
                    RemoteAtk(targetAI);
                    Vector3 _pos = new Vector3(targetAI.Tran.position.x, tran.position.y, targetAI.Tran.position.z);
                    tran.LookAt(_pos);
                    lastAtkTime = TimeManager.TimeTime;
                }
            }
        }
    }

    /// <summary>
    /// 视野范围
    /// </summary>
    private void ForEnemy()
    {
        if (workState && targetAI == null)
        {
            atkState = false;
            // Only the first collider on the zombie layer whose ColTools holds an AIZombies_Mouse
            // is taken; the others are ignored until the next scan.
            List<Transform> _aiTrans = RangeDetector.Inst.Sphere(Tran, spottingLen, LayerMask.GetMask(GameLayer.Zombie.ToString()));
            if (_aiTrans.Count > 0)
            {
                for (int i = 0; i < _aiTrans.Count; i++)
                {
                    if (_aiTrans[i].GetComponent<ColTools>() != null)
                    {
                        AIZombies_Mouse _ai = _aiTrans[i].GetComponent<ColTools>().ai as AIZombies_Mouse;
                        if (_ai != null)
                        {
                            atkState = true;
                            GetAtkEmoj();
                            targetAI = _ai;
                            // A loop sound id is taken per engagement and released in
                            // ResumePatrolStatus or OnExit, both of which reset it to -1.
                            soundID = SoundManager.Inst.GetLoopSoundID();
                            SoundManager.Inst.PlayCycleAmbientSound(SoundType.Human + soundID.ToString(), SoundEffect.PatrolAtk, SoundSource.Null, tran.position, false);
                            return;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 获取攻击
    /// </summary>
    public void GetAtkEmoj()
    {
        // Creates the marker only if none is shown, so repeated calls keep a single instance.
        if (atkEmojTran == null)
        {
            atkEmojTran = UIProp.Inst.GetVertex(16, Tran, 3);
        }
    }

    /// <summary>
    /// 回收攻击
    /// </summary>
    public void RecyleAtkEmoj()
    {
        if (atkEmojTran == null)
        {
            return;
        }
        UIProp.Inst.RecycleVertex(16, atkEmojTran.gameObject);
        atkEmojTran = null;
    }

    public Transform atkEmojTran;

    /// <summary>
    /// _ai supplies only the aim point; damage goes to targetAI when the bullet lands, and at the
    /// attack value it has at that moment.
    /// </summary>
    public void RemoteAtk(AIZombies_Mouse _ai, string _b = "HBullet")
    {
        if (targetAI == null)
        {
            return;
        }
        EffectManager.Inst.CreatEffect(ABProjectEnum.resource_prefab_effect, _b, Tran.position, 0)
        .AddComponent<BulletRemote>().Born(Tran, true, _ai.Tran.position, () =>
        {
            // The target may have been cleared while the bullet was in flight, for example by
            // ResumePatrolStatus.
            if (targetAI == null)
            {
                return;
            }
            targetAI.Injured(atk, this);
            if (targetAI.Hp <= 0)
            {
                ResumePatrolStatus();
            }
        }, false, true);
    }

    /// <summary>
    /// 继续巡逻
    /// </summary>
    private void ResumePatrolStatus()
    {
        ChangeAnim(animTyoe);
        RifleLocation(animTyoe);
        // Restarting from the plain output point is replaced by the work room's door output; any
        // other current end point is used as the new start.
        string _str = endStr == PathStr.output.ToString() ? PathStr.door.ToString() + "_" + workRoom + "_" + PathStr.output.ToString() : endStr;
        // The guard heads back to pathPatrolStr, the patrol point it was walking to before the
        // fight.
        ResetFindWay(_str, pathPatrolStr, 0, true);
        checkState = false;
        moveAI.enabled = true;
        atkState = false;
        RecyleAtkEmoj();
        targetAI = null;
        SoundManager.Inst.RemoverLoopSoundID(soundID);
        SoundManager.Inst.PauseCycleAmbientSound(SoundType.Human.ToString() + soundID);
        soundID = -1;
    }

    /// <summary>
    /// 前往下一个巡逻点
    /// </summary>
    private void Check()
    {
        if (checkState)
            return;
        // Points are matched by first occurrence in the saved route. For the route "a,b,c",
        // arriving at a or b (index 0 or 1) moves on at once, while c (index 2) plays the patrol
        // pose for 5 seconds first.
        if (pathPatrolTwo.IndexOf(pathPatrol[0]) > 1)
        {
            checkState = true;
            moveAI.enabled = false;
            // Any earlier pause sequence is killed so that two callbacks never advance the route
            // twice.
            if (seq != null)
            {
                seq.Kill(false);
                seq = null;
            }
            seq = DOTween.Sequence();
            ChangeAnim(AnimType.patrol_8);
            RifleLocation(AnimType.patrol_8);
            seq.AppendInterval(5);
            seq.AppendCallback(NextDot);
        }
        else
        {
            NextDot();
        }
    }

    /// <summary>
    /// 路线
    /// </summary>
    private void NextDot()
    {
        if (seq != null)
        {
            seq.Kill(false);
            seq = null;
        }

        // A guard routed to "64" is leaving work, so the route is not advanced.
        if (State != EmployeeActivityEnum.Work || endStr.Contains("64"))
        {
            return;
        }
        if (targetAI == null || !atkState)
        {
            //巡逻路线计算
            moveAI.enabled = true;
            checkState = false;
            // The point just reached is dropped from the front; when none remain, Work loads a new
            // route or ends the shift on the next tick.
            pathPatrol.Remove(pathPatrol[0]);
            if (pathPatrol.Count > 0)
            {
                ChangeAnim(animTyoe);
                RifleLocation(animTyoe);
                pathPatrolStr = pathPatrol[0];
                ResetFindWay(endStr, (pathPatrol[0]), 0, true);
            }
        }
    }

    protected override void ResetBornPosBreakReconnection(EmployeeActivityEnum _state)
    {
        // During a rollback the first two path points are replaced and the state is forced to
        // Work, whatever state was passed in.
        if (TimeManager.Inst.rollbackState)
        {
            PathPoints[0] = PathStr.play.ToString() + "_" + dorRoom + "_" + 1;
            PathPoints[1] = dorBaseRoom.ToString();
            _state = EmployeeActivityEnum.Work;
        }

        ReturnRecordPosition();
        ChangeState(_state, true);
    }

    public void ChangeAnimWorkWalk()
    {
        ChangeAnim(animTyoe);
    }

    /// <summary>
    /// 结算工作
    /// </summary>
    /// <param name="_tableTime"></param>
    protected override void ChangeNextState(bool _tableTime = false)
    {
        // The first request to stop working only starts the exit walk; later calls are ignored
        // until OnUpdate completes it.
        if (workState && stateBacklog != EmployeeActivityEnum.Work && !exitWorkState)
        {
            //1.切换状态退出工作
            exitWorkState = true;
            ExitWorkState();
            return;
        }

        if (exitWorkState)
        {
            return;
        }

        base.ChangeNextState(_tableTime);
    }

    /// <summary>
    /// 离开工作
    /// </summary>
    private void ExitWorkState()
    {
        ResumePatrolStatus();
    }

    /// <summary>
    /// 添加未领取的基因碎片
    /// </summary>
    public void AddNotReceiveGeneDebris()
    {
        // The count is zeroed after it is handed over so the same debris is never added twice.
        ScienceManage.Inst.AddNotReceiveGeneDebris(GeneDebris);
        GeneDebris = 0;
    }

    protected override void ChangeStateWork()
    {
        MyStateManager.TranslateTo<StateWork>(this);
    }
}
