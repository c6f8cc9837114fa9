/*
 * Drives one zombie in checkpoint mode. It walks a route of waypoint groups, scans nearby
 * colliders for roadblocks, door planks, heroes or other zombies, and switches into an attack
 * state for whatever it locks onto. OnUpdate dispatches by state each frame: attack states go to
 * attack judgement, and Run goes to FindWayDaily and FindTarget. targetAI and targetEnum are the
 * shared state that target search, range checks and damage methods read and reset. wayPath must be
 * set by InitData before NextFindWay runs, since route walking reads its children. Base stats come
 * from the zombie table in OnBorn, and BornBuffer then scales them by level features and
 * science-tree values.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class AIZombiesCheckoint : AIZombies
{
    /// <summary>
    /// Set by InitData; when false, the scenario-based jump check runs. OnExit sets it true after
    /// spawning a revived copy.
    /// </summary>
    public bool isCalled;
    /// <summary>
    /// 选择的路线
    /// </summary>
    private Transform wayPath;
    /// <summary>
    /// 生成的丧尸的ID
    /// </summary>
    private int creatID;
    /// <summary>
    /// 下一个寻路点索引
    /// </summary>
    private int nextPathIndex;
    /// <summary>
    /// 是否开始退出阶段
    /// </summary>
    private bool isOnExit = false;
    /// <summary>
    /// 是否在跳
    /// </summary>
    public bool jump = false;
    /// <summary>
    /// 是否需要跳跃
    /// </summary>
    public bool IsNeedJump;
    /// <summary>
    /// 跳跃点
    /// </summary>
    private Transform jumpPoint;

    protected MyGameConfig Config { get { return GameProp.Inst.MyGameConfig; } }

    /// <summary>
    /// Enabling clears IsNeedJump, so NextFindWay resumes walking waypoint groups instead of
    /// targeting jumpPoint. The nav mover's jump ability is toggled in both cases.
    /// </summary>
    public void ControlMoveJumpAI(bool _isOpen)
    {
        if (_isOpen)
        {
            IsNeedJump = false;
            NextFindWay();
        }
        moveNav.ChangeEndbleJump(_isOpen);
    }

    public void BornBuffer(float _atkFx, float _hpFx, int _creatID)
    {
        // Attack factor is the spawn factor times one plus the level's attack bonus; e.g. 1.2 with
        // a bonus of 0.25 gives 1.5.
        map_atk_fx = _atkFx * (1f + CheckpointProp.Inst.GetFeaturesNum(CheckpointProp.FeaturesType.zombieAtkAdd));
        // Multiplies the current hpMax from OnBorn, so each call compounds. Type 0 gets the common
        // bonus and a science cut, Type 1 the alma bonus and a science cut, and Type 2 only a
        // science cut. Example: hpMax 100, _hpFx 2, zombieHpAdd 0.5, Type 0 with common bonus 0
        // and science 0.1 gives 100×2×1.5×0.9 = 270.
        hp = hpMax = hpMax
            * _hpFx
            * (1f + CheckpointProp.Inst.GetFeaturesNum(CheckpointProp.FeaturesType.zombieHpAdd))
            * (Type == 1 ? 1f + CheckpointProp.Inst.GetFeaturesNum(CheckpointProp.FeaturesType.zombieAlmaHpAdd) : 1f)
            * (Type == 0 ? 1f + CheckpointProp.Inst.GetFeaturesNum(CheckpointProp.FeaturesType.zombieCommonHpAdd) : 1f)
            * (Type == 0 ? 1f - ScienceManage.Inst.GetScienceAttributeNum(ScienceHallEffectEnum.oZombiesHp) : 1f)
            * (Type == 1 ? 1f - ScienceManage.Inst.GetScienceAttributeNum(ScienceHallEffectEnum.eZombiesDamageCards) : 1f)
            * (Type == 2 ? 1f - ScienceManage.Inst.GetScienceAttributeNum(ScienceHallEffectEnum.bZombiesDamageCards) : 1f);
        // Reciprocal is refreshed because hpMax just changed; a zero hpMax would make it infinite.
        hpMaxFx = 1f / hpMax;
        // Kept so OnExit can respawn the same kind of zombie through CreatAIZombie.
        creatID = _creatID;
    }

    #region 属性

    /// <summary>
    /// 丧尸表
    /// </summary>
    private CheckpointZombieman cZombieTable;
    /// <summary>
    /// Route entry given in InitData; Fission hands it to the clone.
    /// </summary>
    public CheckpointZombieman CZombieTable { get { return cZombieTable; } }
    /// <summary>
    /// 路障减速系数
    /// </summary>
    public float speedBump_fx = 0;
    /// <summary>
    /// 丧尸速度
    /// </summary>
    private float cZombieSpeed;

    #endregion

    /// <summary>
    ///     受到地雷伤害
    /// </summary>
    public void BeExplosiveMines()
    {
        // The skill manager computes the mine damage for this zombie. The statistic stores it cast
        // to long, which drops any fraction, while BeHurt gets the full float.
        var num = TempCampSkillManager.Inst.GetSkillOneHarmNumber(this);
        StatisticManager.Inst.AddData(StatisticType.MineDamage, (long)num, 0, 0);
        BeHurt(num);
    }

    /// <summary>
    /// 速度
    /// </summary>
    public override float Speed
    {
        get
        {
            // Product of the table speed and factors: roadblock slowdown, level features, snow
            // slowdown (strengthened by science), hero skill tags 23/43/61 (70%, 80%, 80%),
            // encouraging (+60%), per-Type science cuts and hero_spd_fx. Below level 5,
            // cZombieSpeed also applies. Example: speed 2, speedBump_fx 0.5, snow with Snow_fx 0.3
            // and no science bonus, everything else neutral gives 2×0.5×0.7 = 0.7.
            return speed
            * (1f - speedBump_fx)
            * (1f - CheckpointProp.Inst.GetFeaturesNum(CheckpointProp.FeaturesType.zombieMoveReduce))
            * (1f + CheckpointProp.Inst.GetFeaturesNum(CheckpointProp.FeaturesType.zombieMoveAdd))
            * (!atkTagList.Contains(AtkZombieTagEnum.snow) ? 1f : 1f - Snow_fx * (1f + ScienceManage.Inst.GetScienceAttributeNum(ScienceHallEffectEnum.snowballDeceleration))) //寒水水虱丧尸降速
            * (!atkTagList.Contains(AtkZombieTagEnum.heroSkill23) ? 1f : 0.7f)
            * (!atkTagList.Contains(AtkZombieTagEnum.heroSkill43) ? 1f : 0.8f)
            * (atkTagList.Contains(AtkZombieTagEnum.encouraging) ? 1.6f : 1f)
            * (!atkTagList.Contains(AtkZombieTagEnum.heroSkill61) ? 1f : 0.8f)
            * (Type == 0 ? 1 - ScienceManage.Inst.GetScienceAttributeNum(ScienceHallEffectEnum.oZombiesMovementSpeed) : 1)
            * (Type == 1 ? 1 - ScienceManage.Inst.GetScienceAttributeNum(ScienceHallEffectEnum.oZombiesDamageCards) : 1)//科技树: 阿尔法战役丧尸减速
            * hero_spd_fx
            * (CheckpointProp.Inst.GetLevel < 5 ? cZombieSpeed : 1)
            ;
        }
    }

    /// <summary>
    /// 修改目标为路障
    /// </summary>
    /// <param name="_ai"></param>
    public void ChangeTargetRoadback(AIRoadblock_Checkpoint _ai)
    {
        // Returning early stops a repeat state change and IsTFTimeAttack reset when this roadblock
        // is already the target.
        if (targetAI == _ai) return;

        // Releases any hero's strike registration before the target is replaced.
        SwitchTargetAI();

        if (targetAI != _ai)
        {
            targetAI = _ai;
            IsTFTimeAttack = true;
        }
        targetEnum = TargetEnum.roadblock;
        // Movement is turned off before entering the roadblock attack state.
        ControlMoveAI(false);
        ChangeState(State.AtkRodablock);
    }
    /// <summary>
    /// 修改目标为路障
    /// </summary>
    /// <param name="_ai"></param>
    public void ChangeTargetRoadback(AIDoorPlank_Checkpoint _ai)
    {
        // Unlike the roadblock overload, there is no early return and movement is not turned off
        // here. HarmMonomerRDoor disables the agent once damage lands.
        SwitchTargetAI();

        if (targetAI != _ai)
        {
            targetAI = _ai;
            IsTFTimeAttack = true;
        }
        targetEnum = TargetEnum.door;
        ChangeState(State.AtkDoor);
    }

    /// <summary>
    /// 切换目标AI
    /// </summary>
    private void SwitchTargetAI()
    {
        // Only hero targets are released. ControlStrike(this, false) takes this zombie off that
        // hero.
        if (targetAI == null) return;
        var hero = targetAI as AICardHero_Checkpoint;
        if (hero != null)
        {
            hero.ControlStrike(this, false);
        }
    }

    /// <summary>
    /// 切换状态
    /// </summary>
    /// <param name="_state"></param>
    protected override void ChangeState(State _state)
    {
        // A dead zombie may only move on to Exit; any other transition is logged and ignored.
        if (state == State.Die && _state != State.Exit)
        {
            DebugGame.LogError("丧尸死亡了仍然在切状态");
            return;
        }
        ChangeState();
        state = _state;
        // Relies on enum names: AtkDoor, AtkHero and the other names containing "Atk" set isAtk;
        // Run, Die and Exit clear it.
        isAtk = _state.ToString().Contains(State.Atk.ToString());
        ControlStrike(_state);
    }

    public void InitData(CheckpointZombieman _checkpointZ, bool _isCalled = false)
    {
        isCalled = _isCalled;
        // Point is one-based, so Point 1 selects LineWayParentNode[0].
        wayPath = CheckpointAIManager.Inst.LineWayParentNode[_checkpointZ.Point - 1];
        cZombieTable = _checkpointZ;
        nextPathIndex = -1;//置为-1 是为了下面刚进来nextPathIndex++之后找寻大于0
        //第二关第2条路和第一个路需要跳跃
        if (!_isCalled)
        {
            // Only naturally spawned zombies on routes 1 or 2 of scenario 3 jump. Called zombies
            // leave IsNeedJump and jumpPoint as they already were.
            IsNeedJump = CheckpointProp.Inst.Checkpoint.Scenario == 3 && (_checkpointZ.Point == 1 || _checkpointZ.Point == 2);
            if (IsNeedJump)
            {
                // The jump target is the first grandchild of the route's spawn point.
                jumpPoint = CheckpointAIManager.Inst.zombiesBornPoints[_checkpointZ.Point - 1].GetChild(0).GetChild(0);
            }
        }
    }
    /// <summary>
    /// Loads base stats from the zombie table by ID, using the checkpoint speed column. BornBuffer
    /// scales hp and hpMax afterwards.
    /// </summary>
    protected override void OnBorn()
    {
        // isMain false makes FindTarget use the 0.1 s throttle and makes hero hits take the full
        // retargeting path.
        isMain = false;
        var tZombieman = TZombiemanReader.Lookup(ID);
        basicAtk = tZombieman.Atk;
        cZombieSpeed = GameProp.Inst.MyGameConfig.cZombieSpeed;
        speed = tZombieman.CheckpointSpeed;
        atkSpd = maxAtkSpd = tZombieman.AtkSp;
        hp = hpMax = tZombieman.HP;
        hpMaxFx = 1 / hpMax;
        tenacity = tZombieman.Tenacity;
        spottingLen = tZombieman.SpottingLen;
        OnBornCommon(tZombieman);
    }

    protected override void InitZombieState()
    {
        base.InitZombieState();
        // Reset so a pooled, reused zombie can run the OnExit cleanup again.
        isOnExit = false;
        // The first call moves nextPathIndex from -1 to 0, or targets jumpPoint on jumping routes.
        NextFindWay();
    }

    protected override void MoveNavChangeEnableBorn()
    {
        // Jump movement is enabled at birth unless a jump is in progress.
        if (!jump) moveNav.ChangeEndbleJump(true);
    }

    protected override void OnUpdate()
    {
        //死亡了，就不做任何动作，只倒计时消失
        if (state == State.Die)
        {
            // Dead zombies only wait for dieT to pass, then exit.
            DieForTime();
            return;
        }
        //僵直判断
        if (RigidityJudge()) return;

        //反逆阶段，就帮助目标AI寻路
        if (IsRebel && targetAI == null)
        {
            // A rebel without a target follows and searches, skipping the state dispatch and
            // skills this frame.
            FollowTarget();
            FindTarget();
            return;
        }
        switch (state)
        {
            case State.AtkDoor:
                AtkJudge(TargetEnum.door);
                break;
            case State.AtkRodablock:
                AtkJudge(TargetEnum.roadblock);
                break;
            case State.AtkHero:
                AtkJudge(TargetEnum.hero);
                break;
            case State.AtkZombie:
                AtkJudge(TargetEnum.zombie);
                break;
            case State.Run:
                // Rebels do not walk the route.
                if (!IsRebel)
                    FindWayDaily();
                FindTarget();
                break;
        }
        UpdateSkill();
        //死亡了就直接返回了
        if (IsDie) return;
        // Skipped when UpdateSkill has just killed the zombie.
        LateUpdate();
    }

    /// <summary>
    /// 重写查找目标方法
    /// </summary>
    protected override void FindTarget()
    {
        // An existing target is kept; searching only starts once it is cleared.
        if (targetAI != null)
        {
            return;
        }

        // Throttles scans to every 0.5 s for main zombies and every 0.1 s otherwise.
        if (TimeManager.TimeTime - findTime < (isMain ? 0.5f : 0.1f))
        {
            return;
        }

        findTime = TimeManager.TimeTime;
        //检测丧尸
        if (IsRebel || atkTagList.Contains(AtkZombieTagEnum.chaos))
        {
            IsFindCol(GameLayer.Zombie);
            return;
        }

        AIRoadblockBasic_Checkpoint tempAI = null;
        // Door-layer objects are checked first. A draggable roadblock ends the search, so heroes
        // cannot override it.
        if (IsFindCol(GameLayer.Door))
        {
            //如果门板是能拖动的，就不去判断干员
            tempAI = targetAI as AIRoadblockBasic_Checkpoint;
            if (tempAI != null && tempAI.AIRoadblockEnum == AIRoadblockEnum.Draggable)
            {
                return;
            }
        }
        // Heroes are considered only when fun is 1.
        if (fun == 1 && IsFindCol(GameLayer.Human))
        {
            return;
        }
        // The door layer is scanned again unless the first scan already locked onto a door plank.
        if (tempAI == null || tempAI.AIRoadblockEnum != AIRoadblockEnum.DoorPlank)
        {
            IsFindCol(GameLayer.Door);
        }
    }

    /// <summary>
    /// 攻击卡牌英雄
    /// </summary>
    protected override void AtkHero()
    {
        // The target may be a checkpoint hero or a summon. If it is neither, or it is dead, the
        // zombie drops it and runs.
        AICardHero ai = targetAI as AICardHero_Checkpoint;
        if (ai == null)
        {
            ai = targetAI as HeroSkill_Summon;
        }
        if (ai != null && ai.Hp > 0f)
        {
            AtkAIManBase(ai, TargetEnum.hero);
        }
        else
        {
            AtkRun(true);
        }
    }

    /// <summary>
    /// 切换成跑的状态
    /// </summary>
    protected override void AtkRun(bool _isLoss)
    {
        // _isLoss clears the target; otherwise it is kept through the state change.
        if (_isLoss) targetAI = null;

        if (!IsRebel)
        {
            // Non-rebels skip straight to the final waypoint group and re-enable the agent.
            FindFinish();
            moveNav.ChangeEnable(true);
        }

        ChangeState(State.Run);
    }

    /// <summary>
    /// 检测碰撞
    /// </summary>
    /// <param name="_layer"></param>
    protected override bool IsFindCol(GameLayer _layer)
    {
        // Radius is spottingLen plus volume; e.g. 5 + 0.5 gives 5.5.
        List<Transform> cols = RangeDetector.Inst.Sphere(Tran, spottingLen + volume, LayerMask.GetMask(_layer.ToString()));
        //不是门
        if (_layer != GameLayer.Door)
        {
            // For non-door layers, the first collider that yields a target wins.
            foreach (var col in cols)
            {
                OnFindColStay(col, _layer);
                if (targetAI != null)
                {
                    return true;
                }
            }
        }
        //是门，找门板，该方法里有多门板切换
        else
        {
            // Door colliders are handled as one batch so a roadblock can take priority over a
            // plank.
            OnFindColStayDoor(cols);
            if (targetAI != null)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 找到碰撞体时的回调，及对目标AI赋值
    /// </summary>
    /// <param name="_col">碰撞对象</param>
    /// <param name="_layer">碰撞方式</param>
    protected override void OnFindColStay(Transform _col, GameLayer _layer)
    {
        // Anything behind a wall is ignored.
        if (AIManager.Inst.IsWall(tran.position, _col.position)) return;//有阻挡直接返回
        //根据检测方式再下判断
        switch (_layer)
        {
            //检测英雄
            case GameLayer.Human:
                // fun 2 never targets heroes, and only colliders whose name contains "card" count.
                if (fun == 2) return;
                if (!_col.name.Contains("card")) return;
                var ai = _col.GetComponent<ColTools>().ai as AICardHero;
                //吸引不能攻击这个英雄，或者已经超过最大攻击个数
                if (IsCantAtkHero(ai) || ai.IsMaxStrike(isRemote, this) || AIManager.Inst.IsWall(tran, ai.Tran)) return;

                IsTFTimeAttack = true;
                // Main zombies only record the target. Others also check for an air wall, set
                // targetEnum, steer toward the hero and enter AtkHero.
                if (isMain)
                {
                    this.targetAI = ai;
                }
                else
                {
                    if (AIManager.Inst.IsWallName(Tran, _col.transform, OtherStr.AirWall.ToString()))
                        return;

                    targetAI = _col.GetComponent<ColTools>().ai as AICardHero_Checkpoint;
                    if (targetAI == null)
                        targetAI = _col.GetComponent<ColTools>().ai as HeroSkill_Summon;
                    if (targetAI == null)
                        return;
                    targetEnum = TargetEnum.hero;
                    moveNav.ChangeTarget(targetAI.Tran.position);
                    ChangeState(State.AtkHero);
                }
                break;
            //检测丧尸
            case GameLayer.Zombie:
                if (_col.GetComponent<ColTools>() == null) return;
                var zoming = _col.GetComponent<ColTools>().ai as AIZombies;
                // Skips non-zombies, fellow rebels and targets behind walls; the next check
                // excludes itself.
                if (zoming == null || (IsRebel && zoming.IsRebel) || AIManager.Inst.IsWall(tran, zoming.Tran)) return;//都叛变就不追踪丧尸了
                if (zoming != null && zoming != this)
                {
                    targetAI = zoming;
                    IsTFTimeAttack = true;
                    ChangeState(State.AtkZombie);
                }
                break;
            //检测门
            case GameLayer.Door:
                //路障阶段
                ColTools tools = _col.transform.GetComponent<ColTools>();
                if (tools == null) return;
                var aiIn = tools.ai as AIInstrument;
                if (aiIn != null)
                {
                    // A roadblock is targeted at once inside GetAtkAIInstrumentC; other
                    // instruments are not targeted from here.
                    GetAtkAIInstrumentC(aiIn);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 门碰撞时找当前最高级别的路障
    /// </summary>
    /// <param name="_col"></param>
    private void OnFindColStayDoor(List<Transform> _col)
    {
        // The first roadblock found is targeted and ends the scan. Otherwise instrumentEnum and
        // tempAI keep the kind and cast of the last instrument seen. Example: colliders [plank,
        // roadblock] note the plank, then target the roadblock and return.
        AIRoadblockBasic_Checkpoint tempAI = null;
        var instrumentEnum = AIRoadblockEnum.Null;
        foreach (var col in _col)
        {
            //是否有碰撞AI
            ColTools tools = col.GetComponent<ColTools>();
            if (tools == null) continue;
            if (AIManager.Inst.IsWall(tran, col))
            {
                continue;
            }
            var ai = tools.ai as AIInstrument;
            if (ai != null)
            {
                //找到暂时碰撞时，找最高的路障
                instrumentEnum = GetAtkAIInstrumentC(ai);
                if (instrumentEnum == AIRoadblockEnum.Draggable)
                {
                    return;
                }
            }
            if (ai != null) tempAI = ai as AIRoadblockBasic_Checkpoint;
        }
        //暂时没有进入是否可以拖动的路障时再切目标
        if (instrumentEnum == AIRoadblockEnum.DoorPlank)
        {
            var plank = tempAI as AIDoorPlank_Checkpoint;
            if (plank != null) ChangeTargetRoadback(plank);
        }
    }

    /// <summary>
    /// 判断是否可以进入攻击范围
    /// </summary>
    /// <returns></returns>
    protected override bool IsEnterTheAtkRange()
    {
        //这里的判断
        //1、如果是英雄死了，把targetAI赋值为空
        //2、判断与目标的距离
        switch (targetEnum)
        {
            case TargetEnum.hero:
                var heroAI = targetAI as AICardHero;
                // A hero that can no longer be attacked is dropped, and the check fails.
                if (IsCantAtkHero(heroAI))
                {
                    targetAI = null;
                    return false;
                }
                break;
            case TargetEnum.roadblock:

                var roadblockAI = targetAI as AIRoadblock_Checkpoint;
                if (roadblockAI == null || roadblockAI.Hp <= 0)
                {
                    targetAI = null;
                    return false;
                }
                // In range if the AtkRange door-layer sphere returns the target's own transform,
                // or the centres are within AtkRange, and no wall is between them.
                return (IsEnterIntoAtkRange() || Vector3.Distance(tran.position, targetAI.Tran.position) <= AtkRange) && !AIManager.Inst.IsWall(tran, targetAI.Tran);
            case TargetEnum.zombie:
                var zombieAI = targetAI as AIZombies;
                if (zombieAI == null || zombieAI.Hp <= 0)
                {
                    targetAI = null;
                    return false;
                }
                break;
            case TargetEnum.door:
                // Door targets use the same test as roadblocks but have no health check here.
                return (IsEnterIntoAtkRange() || Vector3.Distance(tran.position, targetAI.Tran.position) <= AtkRange) && !AIManager.Inst.IsWall(tran, targetAI.Tran);
        }
        // Guards against missing transforms before measuring centre distance for hero and zombie
        // targets.
        if (tran == null || targetAI == null || targetAI.Tran == null)
            return false;
        return Vector3.Distance(tran.position, targetAI.Tran.position) <= AtkRange;
    }

    private bool IsEnterIntoAtkRange()
    {
        List<Transform> cols = RangeDetector.Inst.Sphere(Tran, AtkRange, LayerMask.GetMask(GameLayer.Door.ToString()));
        foreach (var col in cols)
        {
            ColTools tools = col.GetComponent<ColTools>();
            // Compares transforms by identity, so only the current target counts.
            if (col == targetAI.Tran)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 检测可攻击的路障
    /// </summary>
    /// <param name="_ai">碰撞路障</param>
    protected AIRoadblockEnum GetAtkAIInstrumentC(AIInstrument _ai)
    {
        // A roadblock is targeted at once and reported as Draggable. Any other instrument is
        // reported as DoorPlank without retargeting, leaving that choice to the caller.
        var roadblock = _ai as AIRoadblock_Checkpoint;
        if (roadblock != null)
        {
            ChangeTargetRoadback(roadblock);
            return AIRoadblockEnum.Draggable;
        }
        else
        {
            //门
            return AIRoadblockEnum.DoorPlank;
        }
    }

    /// <summary>
    /// 攻击路障判断
    /// </summary>
    protected override void AtkJudeRoadBlock()
    {
        // A wrong-type target switches to Run without clearing it. A dead roadblock goes through
        // AtkRun(true), which clears it and heads for the final group.
        var rod = targetAI as AIRoadblock_Checkpoint;
        if (rod == null)
        {
            ChangeState(State.Run);
            return;
        }
        else if (rod.Hp > 0f)
        {
            GetAtk();
        }
        else
        {
            AtkRun(true);
        }
    }
    /// <summary>
    ///  攻击木门判断
    /// </summary>
    protected override void AtkJudeDoor()
    {
        // Health is read from the door the plank belongs to. Once the door is broken the zombie
        // runs, still holding the plank as target.
        var rod = targetAI as AIDoorPlank_Checkpoint;
        if (rod == null)
        {
            ChangeState(State.Run);
            return;
        }
        if (rod.AIDoor.Hp > 0f)
        {
            GetAtk();
        }
        else
        {
            ChangeState(State.Run);
        }
    }

    protected override void FindTargetRoadblock()
    {
        // When the roadblock dies, the target is cleared and the agent returns to the stored
        // waypoint in assistVe3.
        if ((targetAI as AIRoadblock_Checkpoint).Hp <= 0)
        {
            targetAI = null;
            moveNav.ChangeTarget(assistVe3);//当攻击目标死亡时，设置AI目位置为初始赋值过的目的地
        }
    }

    protected override float HarmMonomerRRoadblock(AIBase _ai, float _harm, params DamageSource[] damageSources)
    {
        // The agent stops while dealing damage. Damage is AtkNum times _harm, and the roadblock's
        // DropHp result is returned.
        if (moveNav.IsAgent)
            moveNav.ChangeEnable(false);
        var instrument = _ai as AIRoadblock_Checkpoint;
        if (instrument != null)
        {
            return instrument.DropHp(AtkNum * _harm);
        }
        else
        {
            // A target of the wrong type is dropped and no damage is reported.
            targetAI = null;
            return 0;
        }
    }
    protected override float HarmMonomerRDoor(AIBase _ai, float _harm, params DamageSource[] damageSources)
    {
        if (moveNav.IsAgent)
            moveNav.ChangeEnable(false);
        var instrument = _ai as AIDoorPlank_Checkpoint;
        if (instrument != null)
        {
            // Same as the roadblock path, but the damage sources are passed on to the plank.
            return instrument.DropHp(AtkNum * _harm, damageSources);
        }
        else
        {
            targetAI = null;
            return 0;
        }
    }

    /// <summary>
    /// 使用技能自爆
    /// </summary>
    /// <param name="_range">范围自爆</param>
    public override void ExplosionRange(float _range)
    {
        DebugGame.LogError("关卡自爆2" + _range.ToString());
        // Damage is skill 2's AtkAdd times AtkNum; e.g. 3 × 20 gives 60.
        float num = TZombiemanSkillReader.Lookup(2).AtkAdd * AtkNum;
        bool isArk = false;
        foreach (var col in RangeDetector.Inst.Sphere(tran, _range, LayerMask.GetMask(GameLayer.Door.ToString())))
        {
            ColTools tools = col.GetComponent<ColTools>();
            if (tools == null) continue;
            // Colliders named "Door" hit the shared door only once per explosion: the first plank
            // if any remain, otherwise the door itself.
            if (col.name.Contains("Door"))
            {
                if (isArk) continue;
                isArk = true;//没有多次破坏门
                var door = CheckpointAIManager.Inst.aiDoor;
                var planks = door.AIDoorPlank_Checkpoints;
                if (planks.Count > 0)
                {
                    planks[0].DropHp(num, DamageSource.Zombie);
                }
                else
                {
                    door.DropHp(num, DamageSource.Zombie);
                }
            }
            else
            {
                // Other door-layer colliders are damaged only if they are checkpoint roadblocks.
                var instrument = tools.ai;
                if (instrument != null)
                {
                    var roadblock = instrument as AIRoadblockBasic_Checkpoint;
                    if (roadblock != null)
                        roadblock.DropHp(num, DamageSource.Zombie);
                }
            }
        }
        // Checkpoint heroes inside the radius take the same damage.
        foreach (var col in RangeDetector.Inst.Sphere(tran, _range, LayerMask.GetMask(GameLayer.Human.ToString())))
        {
            var ai = col.GetComponent<ColTools>().ai as AICardHero_Checkpoint;
            if (ai != null)
            {
                ai.BeHurt(num, false, DamageSource.Zombie);
            }
        }
    }


    /// <summary>
    /// 在逃跑前先切换状态、暂停寻路
    /// </summary>
    public void ExitPre()
    {
        // Stops walking and shows idle before the exit sequence.
        ChangeAnim(ZombieAnimType.idle);
        moveNav.ChangeEnable(false);
    }
    protected override void DieForTime()
    {
        // Runs once dieT seconds have passed since stateTime. Exit is the one state ChangeState
        // accepts after Die.
        if (TimeManager.TimeTime - stateTime > dieT)
        {
            ChangeState(State.Exit);
            Exit();
        }
    }

    protected override void OnExit()
    {
        // Zombies not of Type 2 roll the revive feature chance; e.g. 0.2 gives a 20% chance of a
        // new zombie at this transform.
        if (Type != 2 && UnityEngine.Random.Range(0f, 1f) < CheckpointProp.Inst.GetFeaturesNum(CheckpointProp.FeaturesType.zombieRevive))
        {
            DebugGame.LogError("我又复活了");
            CheckpointAIManager.Inst.CreatAIZombie(creatID, Tran);
            isCalled = true;
        }
        // The guard makes recycling and the manager notification happen once per life, until
        // InitZombieState resets it.
        if (isOnExit)
            return;
        isOnExit = true;
        moveNav.ChangeEndbleJump(false);
        OnExitCommon();
        // Returned to the checkpoint pool before the manager is told of the death.
        ObjectPoolCheckpoint.GetInstance().RecycleObj(Tran.gameObject, false);
        CheckpointAIManager.Inst.ZombiesDie(this);
    }

    /// <summary>
    /// 逃跑时使用
    /// </summary>
    private void FindWayDaily()
    {
        // Nothing happens while a jump is pending, a skill runs, health is gone or the state is
        // not Run.
        if (IsNeedJump || isSkill)
            return;
        if (hp <= 0)
        {
            return;
        }
        if (state != State.Run)
            return;

        // Restores the waypoint target, which hero chasing may have changed.
        if (moveNav.tagerVe3 != assistVe3)
            moveNav.ChangeTarget(assistVe3);
        // Re-enables the agent unless it is mid-jump.
        if (!moveNav.IsAgent && !jump)
            moveNav.ChangeEnable(true);

        var lastPoint = nextPathIndex == wayPath.childCount;
        var secondWay = wayPath.GetChild(nextPathIndex);
        // A random point in the current group is picked for the arrival test each frame.
        var way = secondWay.GetChild(UnityEngine.Random.Range(0, secondWay.childCount));
        if (moveNav.IsArrivedZm(way.position, lastPoint))
        {
            // Advances until the last group; once there, the zombie keeps that target.
            if (nextPathIndex < wayPath.childCount - 1)
                NextFindWay();
        }
    }
    /// <summary>
    /// 寻找下一个点
    /// </summary>
    protected void NextFindWay()
    {
        if (!IsNeedJump)
        {
            // The index is clamped to the group range; with 4 groups, index 3 stays 3. The chosen
            // point is stored in assistVe3 so other methods can restore it.
            nextPathIndex = Mathf.Clamp(nextPathIndex + 1, 0, wayPath.childCount - 1);
            var secondWay = wayPath.GetChild(nextPathIndex);
            var way = secondWay.GetChild(UnityEngine.Random.Range(0, secondWay.childCount));
            moveNav.ChangeTarget(assistVe3 = way.position);
            return;
        }
        // Jumping routes target jumpPoint but still advance the index. So -1 becomes 0, and the
        // NextFindWay call in ControlMoveJumpAI(true) then moves to group 1.
        moveNav.ChangeTarget(assistVe3 = jumpPoint.position);
        nextPathIndex = Mathf.Clamp(nextPathIndex + 1, 0, wayPath.childCount - 1);
    }
    /// <summary>
    /// 检测并直接切换到终点的索引
    /// </summary>
    public void FindFinish()
    {
        if (IsRebel || tran == null || moveNav == null)
            return;
        // Setting childCount − 2 makes NextFindWay's increment land on the last group; e.g. 5
        // groups gives 3, then 4.
        nextPathIndex = wayPath.childCount - 2;
        NextFindWay();
    }

    protected override void OnDie()
    {
        // Unregisters from each tower in instrumentList before the shared death handling, kill
        // statistic and daily task update.
        for (int i = 0; i < instrumentList.Count; i++)
        {
            var towerFirefly = instrumentList[i] as AITower_Checkpoint;
            towerFirefly.RemoveZombieAI(this);
        }
        OnDieCommon();
        StatisticManager.Inst.AddData(StatisticType.ZombieKillNum, 1);
        TaskDailyProp.Inst.TaskJudgment(TaskDailyProp.TaskDailyType.type9, 1);
    }

    public override void SetFollowTargetAI(AIBase _ai)
    {
        // Following another AI counts as leaving the map: towers drop this zombie and
        // CheckpointProp is told a zombie died.
        base.SetFollowTargetAI(_ai);
        RemoveZombieAI();
    }
    protected override void Fission()
    {
        // The clone shares id, position and route entry, and FissionHp is called on it.
        CheckpointAIManager.Inst.CreatAIZombieFission(id, tran, CZombieTable).FissionHp();
    }
    /// <summary>
    /// 移除注册在地图的丧尸
    /// </summary>
    public void RemoveZombieAI()
    {
        for (int i = 0; i < instrumentList.Count; i++)
        {
            var towerFirefly = instrumentList[i] as AITower_Checkpoint;
            towerFirefly.RemoveZombieAI(this);
        }
        CheckpointProp.Inst.ZombieDie();
    }

    /// <summary>
    /// Trigger contacts with humans do nothing here; detection relies on the sphere scans in
    /// FindTarget.
    /// </summary>
    protected override void OnManTriggerEnter(Collider _col)
    {

    }
}
