/*
 * Runs a card hero during exploration as a Work/Atk/Die state machine: ChangeState records the
 * state and MyStateManager runs the matching nested state class. The player's hero walks through
 * agentMove in Work, scans for zombies through Spotting, then switches to Atk and notifies the
 * other heroes through ExploreAIManager, which walk toward notified positions. In Atk, AtkUpdate
 * closes in on the target, strikes when IsAtkTime allows, and retargets at random when the target
 * can no longer be attacked. Checkpoint features scale healing, attack and active skill cooldown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AICardHero_Explore : AICardHero
{
    public int uiID;
    /// <summary>
    /// Set only in SkillType for skills of the active type; while it stays null, both cooldown
    /// getters return -1.
    /// </summary>
    private HeroSkill activeSkill;
    public bool isPlayer;
    public AgentMove agentMove;
    public HeroSkill ActiveSkill => activeSkill;

    //生命恢复量
    public override float HpAdd => base.HpAdd * (1 + CheckpointProp.Inst.GetFeaturesNum(CheckpointProp.FeaturesType.cardHealAdd));
    //攻击力
    public override float AtkNum => base.AtkNum * (1 + CheckpointProp.Inst.GetFeaturesNum(CheckpointProp.FeaturesType.cardAtkAdd));

    public bool ISDie => isDie;

    /// <summary>
    /// Zombies currently striking this hero; ControlStrike keeps it free of duplicates and
    /// IsMaxStrike caps its size.
    /// </summary>
    protected List<AIZombies> strikeMan = new List<AIZombies>();
    /// <summary>
    /// Adding a zombie already listed or removing one that is absent leaves the list unchanged.
    /// </summary>
    public override void ControlStrike(AIZombies _ai, bool _isAtk)
    {
        var aiList = strikeMan;
        if (_isAtk)
        {
            if (!aiList.Contains(_ai))
            {
                aiList.Add(_ai);
            }
        }
        else
        {
            if (aiList.Contains(_ai))
            {
                aiList.Remove(_ai);
            }
        }
        DebugGame.LogPurple("攻击英雄" + aiList.Count);
    }

    /// <summary>
    /// _isRemote is not used; a zombie already in the list is never blocked, so with a cap of 3
    /// only a fourth, new zombie gets true.
    /// </summary>
    public override bool IsMaxStrike(bool _isRemote, AIZombies _ai)
    {
        int maxStrikeNum = config.exploreHeroStrike;
        var aiList = strikeMan;
        if (aiList.Contains(_ai)) return false;
        return aiList.Count >= maxStrikeNum;
    }

    /// <summary>
    /// -1 means the hero has no active skill.
    /// </summary>
    public float GetActiveSkillRemainingCD()
    {
        if (activeSkill != null)
        {
            return activeSkill.GetSkillRemainingCD();
        }
        else
        {
            return -1;
        }
    }
    public float GetActiveSkillCD()
    {
        if (activeSkill != null)
        {
            return activeSkill.GetSkillCD();
        }
        else
        {
            return -1;
        }
    }

    /// <summary>
    /// cardID is copied from id before OnBornCommon runs; range and spotting radius then come from
    /// separate melee and remote config values.
    /// </summary>
    protected override void OnBorn()
    {
        isMain = false;
        cardID = id;
        OnBornCommon();

        atkRange = IsMelee ? GameProp.Inst.MyGameConfig.exploreMeleeAtkRan : GameProp.Inst.MyGameConfig.exploreRemoteAtkRan;
        // Starts with navigation on, which also turns the NavMeshSourceTag off.
        ChangeMoveEnable(true);
        anim.enabled = true;
        ChangeSkin(false);

        atkInitPos = tran.transform.position;

        spottingLen = IsMelee ? config.exploreMeleeRan : config.exploreRemoteRan;

        ChangeState(EmployeeActivityEnum.Work);


        //重置大小
        tran.localScale = Vector3.one * 0.6f;
    }
    /// <summary>
    /// Skill ID 0 means no skill, and the find and push types create no HeroSkill here; every other
    /// type goes into skillListAtk.
    /// </summary>
    protected override void SkillType(int _skillID)
    {
        if (_skillID == 0) return;
        var skillConfig = TCardSkillReader.Lookup(_skillID);
        switch (skillConfig.Type)
        {
            case (int)CardSkillTypeEnum.find:
                break;
            case (int)CardSkillTypeEnum.push:
                break;
            default:
                var one = new HeroSkill(this, TCardSkillReader.Lookup(_skillID));
                if (skillConfig.Type == (int)CardSkillTypeEnum.active)
                {
                    this.activeSkill = one;
                    // Cooldown multiplier from checkpoint features: with an add of 0.2 and a
                    // reduction of 0.1 it is 1.2 * 0.9 = 1.08.
                    one.cd_fx = (1 + CheckpointProp.Inst.GetFeaturesNum(CheckpointProp.FeaturesType.cardCDAdd)) * (1 - CheckpointProp.Inst.GetFeaturesNum(CheckpointProp.FeaturesType.cardCDReduced));
                }
                skillListAtk.Add(one);
                break;
        }
    }
    /// <summary>
    /// A dead hero does nothing; the player's hero moves the fog every frame, and in Atk all attack
    /// skills are ticked.
    /// </summary>
    protected override void OnUpdate()
    {
        if (wu == EmployeeActivityEnum.Die)
        {
            return;
        }
        if (isPlayer)
        {
            ExploreAIManager.Inst.MoveFogPlayer();
        }

        if (wu == EmployeeActivityEnum.Atk)
        {
            FindWayAtk();
        }
    }
    /// <summary>
    /// The parameterless overload runs before the new state is stored; Die is only entered while
    /// isDie is still false, so death runs at most once through here.
    /// </summary>
    protected override void ChangeState(EmployeeActivityEnum _state, bool bolt = false)
    {
        ChangeState();
        wu = _state;

        DebugGame.Log($"~~~~~~~~~~{tran.name}  {wu.ToString()}");

        switch (wu)
        {
            case EmployeeActivityEnum.Work:
                MyStateManager.TranslateTo<StateWork>(this);
                break;
            case EmployeeActivityEnum.Atk:
                MyStateManager.TranslateTo<StateAtk>(this);
                break;
            case EmployeeActivityEnum.Die:
                if (!isDie)
                {
                    MyStateManager.TranslateTo<StateDie>(this);
                }
                break;
        }
    }
    /// <summary>
    /// Ticks every attack skill, including the active one.
    /// </summary>
    protected override void FindWayAtk()
    {
        foreach (var one in skillListAtk)
        {
            one.Update();
        }
    }
    /// <summary>
    /// A skill that triggers on the target takes this tick, so no normal attack happens; otherwise
    /// the attack waits for FinalAtkInterval since stateTime, e.g. 1.0 s elapsed against 1.5 s
    /// returns false.
    /// </summary>
    public bool IsAtkTime()
    {
        foreach (var one in skillListAtk)
        {
            if (one.IsTrigger(targetAI))
            {
                return false;
            }
        }
        if (TimeManager.TimeTime - stateTime < FinalAtkInterval)
        {
            return false;
        }
        else
        {
            // Called only on a successful attack, before returning true.
            ChangeState();
            return true;
        }
    }

    /// <summary>
    /// Combat state: OnFixedUpdate drives AtkUpdate unless the hero is stunned.
    /// </summary>
    protected class StateAtk : IStateAI
    {
        AICardHero_Explore ai;
        public override void OnEnter(AIBase _ai)
        {
            ai = _ai as AICardHero_Explore;
            DebugGame.Log("进入战斗");

            ai.SpecialHandling_Attack(true);
            ai.moveNav.ChangeDistanceVe(0.5f);
        }

        public override void OnExit()
        {
            DebugGame.Log($"离开{ai.targetAI}");
            // On leaving combat the player's hero stops its navigation and touch movement is
            // switched back on.
            ai.SpecialHandling_Attack(false);
            if (ai.isPlayer)
            {
                ai.ChangeMoveEnable(false);
            }
            ExploreManager.Inst.IsTouchMove(true);

            // Drops the reference so this state object keeps no hero after exit.
            ai = null;
        }
        public override void OnFixedUpdate()
        {
            if (ai.IsRigidity) return;
            ai.FixedH();
            ai.AtkUpdate();
        }
    }
    /// <summary>
    /// Idle or follow state: the player's hero walks and searches for targets, and other heroes
    /// stop once they reach their follow point.
    /// </summary>
    protected class StateWork : IStateAI
    {
        AICardHero_Explore ai;

        /// <summary>
        /// Position of the player's hero when followers were last notified.
        /// </summary>
        Vector3 p_StartVe3;
        float walkTime;//跟随走路等待时间
        public override void OnEnter(AIBase _ai)
        {
            ai = _ai as AICardHero_Explore;
            ai.ChangeAnimOnce(AnimType.idle);
            if (ai.isPlayer)
            {
                ai.ChangeMoveEnable(true);
                ai.ControlAgentMove(true);
            }
        }
        public override void OnExit()
        {
            DebugGame.Log("离开Work");
            if (ai.isPlayer)
            {
                ExploreManager.Inst.IsTouchMove(false);
                ai.ControlAgentMove(false);
            }
            ai = null;
        }
        public override void OnFixedUpdate()
        {
            if (ai.isPlayer)
            {
                // Followers are notified only after the hero has started moving, agentMove is
                // active, more than 0.3 s have passed since stateTime, and it is over 0.3 units
                // from the last notify point.
                if (ai.isMove && ai.agentMove.enabled && TimeManager.TimeTime - ai.stateTime > 0.3f && Vector3.Distance(ai.Tran.position, p_StartVe3) > 0.3f)
                {
                    ai.ChangeState();
                    p_StartVe3 = ai.Tran.position;
                    ExploreAIManager.Inst.NoticeOtherAICardWalk();
                }
                // Called every fixed step but itself limited to one scan per 0.25 s; true is
                // passed on as the wall flag.
                ai.Spotting(true);
                // Any found target puts this hero into Atk and tells the other heroes to attack
                // too.
                if (ai.targetAI != null && ai.targetAI.Tran != null)
                {
                    DebugGame.Log(ai.targetAI.Tran.position + " : " + ai.targetAI.Tran.name);
                    ai.ChangeState(EmployeeActivityEnum.Atk);
                    ExploreAIManager.Inst.NoticeOtherAICardAtk(true);
                }
            }
            else
            {
                // A follower that has arrived, with its agent active, at most every 0.8 s, goes
                // idle, faces the main hero and stops navigating.
                if (ai.moveNav.IsArrived && ai.moveNav.IsAgent && TimeManager.TimeTime - walkTime > 0.8f)
                {
                    walkTime = TimeManager.TimeTime;
                    ai.ChangeAnimOnce(AnimType.idle);
                    ai.Tran.LookAt(ExploreAIManager.Inst.MainAIHero.Tran);
                    ai.ChangeMoveEnable(false);
                }
            }
        }
    }
    /// <summary>
    /// On death the target is cleared and the hero removed; if it was the player's hero,
    /// ExploreAIManager picks a new main hero.
    /// </summary>
    protected class StateDie : IStateAI
    {
        AICardHero_Explore ai;
        public override void OnEnter(AIBase _ai)
        {
            ai = _ai as AICardHero_Explore;
            ai.targetAI = null;
            DebugGame.Log("卡牌：进入死亡");
            ai.Exit();
            if (ai.isPlayer)
            {
                ExploreAIManager.Inst.ChangeMainAIHero();
            }
        }
    }
    /// <summary>
    /// While a skill plays, nothing happens; otherwise the hero hits the current target if it is in
    /// range, walks toward it if not, and retargets when it can't be attacked.
    /// </summary>
    public override void AtkUpdate()
    {
        if (isSkill)
        {
            return;
        }
        if (AIManager.Inst.IsCanAtkAIZombie(targetAI))
        {
            Vector3 v31 = targetAI.Tran.position;
            v31.y = Tran.position.y;

            // Range is measured between surfaces: centres 3 apart with volumes 0.5 and 0.5 give 2,
            // which is in range for AtkRange 2.5.
            if (Vector3.Distance(Tran.position, targetAI.Tran.position) - (volume + targetAI.volume) < AtkRange)
            {
                // The first in-range tick with the agent still on stops navigation and, when
                // AttackType is false, plays attack0.
                if (moveNav.IsAgent)
                {
                    if (!AttackType())
                    {
                        CardChangeAnim(AnimType.attack0);
                    }
                    ChangeMoveEnable(false);
                }
                if (IsAtkTime())
                {
                    Tran.LookAt(v31);
                    if (AttackType())
                    {
                        CardChangeAnim(AnimType.attack);
                    }
                    else
                    {
                        CardChangeAnim(AnimType.attack1);
                    }
                    if (IsMelee)
                    {
                        // A shot melee attack hits every non-rebel zombie in a 120 degree sector
                        // reaching AtkRange plus the hero's volume, each for AtkNum * shotAtkNum.
                        if (isShot)
                        {
                            var shotRange = AtkRange + this.volume;
                            var sectorList = RangeDetector.Inst.SectorAll(Tran, 120, 32, shotRange, GameLayer.Zombie.ToString(), Color.blue);
                            EffectManager.Inst.CreatEffect("shanxing", tran.position, 0.5f).transform.localScale = new Vector3(shotRange, 1, shotRange);
                            foreach (var one in sectorList)
                            {
                                AIZombies ai1 = AIManager.Inst.GetTagetAIZombie(Tran, one, false);
                                if (ai1 != null && !ai1.IsRebel)
                                {
                                    ai1.BeHurt(AtkNum * shotAtkNum);
                                }
                            }
                        }
                        else
                        {
                            DelayedHarmMonomer(false, targetAI);
                        }
                    }
                    else
                    {
                        RemoteAtk(targetAI, 1f, false);
                    }
                }
                // The target is checked for death on every tick, in range or not.
                IsTargetAIDie();
                return;
            }
            else
            {
                if (!moveNav.IsAgent)
                {
                    ChangeMoveEnable(true);
                }
                ChangeAnimOnce(AnimType.run);
                // Out of range, the hero runs to the point ExploreAIManager returns for its
                // position, the target and AtkRange.
                Vector3 normalized = ExploreAIManager.Inst.WithinRegionRan(tran.position, targetAI.Tran.position, AtkRange);
                moveNav.ChangeTarget(normalized);
                IsTargetAIDie();
                return;
            }
        }
        // The new target is drawn at random from the attackable activated zombies, not the
        // nearest.
        targetAI = null;
        List<AIZombiesExplore> zombieList = ExploreAIManager.Inst.GetActivationAIZombies();
        if (zombieList != null && zombieList.Count > 0)
        {
            List<AIZombiesExplore> listTemp = new List<AIZombiesExplore>();
            foreach (var one in zombieList)
            {
                if (AIManager.Inst.IsCanAtkAIZombie(one))
                {
                    listTemp.Add(one);
                }

            }
            if (listTemp.Count > 0)
            {
                targetAI = listTemp[UnityEngine.Random.Range(0, listTemp.Count)];
                return;
            }
        }
        // Only the player's hero falls back to Work when no target is left, and it tells the
        // others to stop attacking.
        if (isPlayer)
        {
            ChangeState(EmployeeActivityEnum.Work);
            ExploreAIManager.Inst.NoticeOtherAICardAtk(false);
        }
    }

    /// <summary>
    /// Scans at most every 0.25 s unless _isImmediately; each zombie gets priority 4 if being
    /// assisted or matching the hero's normal or boss type, 3 if already struck by others, else 1,
    /// and higher priority wins, with ties going to the nearer.
    /// </summary>
    public void Spotting(bool _isWall = false, bool _isImmediately = false)
    {
        if (_isImmediately || TimeManager.TimeTime > findTime)
        {
            findTime = TimeManager.TimeTime + 0.25f;

            var obList = RangeDetector.Inst.Sphere(Tran, spottingLen, LayerMask.GetMask(GameLayer.Zombie.ToString()));
            AIZombies aiTemp = null;
            int index = 0;
            float ranTemp = float.MaxValue;
            foreach (var one in obList)
            {
                var aiOne = AIManager.Inst.GetTagetAIZombie(Tran, one, _isWall);
                if (aiOne != null && aiOne.AtkTag != AtkZombieTagEnum.noOrdinary)
                {
                    AIZombiesExplore aie = aiOne as AIZombiesExplore;
                    // When a swarm ID is set (not -1), only zombies of that group are considered.
                    if (ExploreAIManager.Inst.ZombieSwarmID == -1 || aie.EthnicGroupID == ExploreAIManager.Inst.ZombieSwarmID)
                    {
                        var ran = Vector3.Distance(Tran.position, aiOne.Tran.position);

                        int value = 1;
                        if (aiOne.AtkTag == AtkZombieTagEnum.beingAssisted || (isNormal && aiOne.Type == 0 || isBoss && aiOne.Type > 0)) //优先转向其他卡牌英雄攻击的僵尸
                        {
                            value = 4;
                        }
                        else if (strikeManRemote.Contains(aiOne) || strikeManMelee.Contains(aiOne))
                        {
                            value = 3;
                        }

                        // Example: a priority 1 zombie at 2 units loses to a priority 3 zombie at
                        // 6 units.
                        if (value > index || (value == index && ran < ranTemp))
                        {
                            aiTemp = aiOne;
                            index = value;
                            ranTemp = ran;
                        }
                    }
                }
            }
            // With no candidate the previous target is kept.
            if (aiTemp != null)
            {
                targetAI = aiTemp;
            }
        }
    }

    /// <summary>
    /// Steers the player's hero toward _dirLerp with speed scaled by frame time, the move factor
    /// and Speed, aiming one unit ahead.
    /// </summary>
    public void ListeningMobile(Vector3 _dirLerp)
    {
        if (!isMove)
        {
            // isMove turns true once the hero is over 1 unit from where ControlAgentMove last
            // started it.
            if (Vector3.Distance(tran.position, startMovePos) > 1)
            {
                isMove = tran != null;
            }
        }

        Tran.LookAt(_dirLerp);
        agentMove.speed = Time.deltaTime * ExploreAIManager.Inst.playermoveSpd_move_fx * Speed;
        agentMove.GetNav(Tran.position + Tran.forward);
    }
    /// <summary>
    /// Followers re-enable navigation and run to the position the player's hero sends.
    /// </summary>
    public void BeNoticeFollow(Vector3 _pos)
    {
        ChangeMoveEnable(true);
        moveNav.ChangeTarget(_pos);
        ChangeAnimOnce(AnimType.run);
    }

    /// <summary>
    /// Both are reset by ControlAgentMove and read by ListeningMobile and StateWork.
    /// </summary>
    Vector3 startMovePos;
    bool isMove;
    /// <summary>
    /// Switches between the two movers: entering enables agentMove and disables moveNav, leaving
    /// does the reverse.
    /// </summary>
    public void ControlAgentMove(bool _isEnter)
    {
        startMovePos = tran.position;
        isMove = false;
        moveNav.enabled = !_isEnter;
        if (agentMove != null)
        {
            agentMove.isUpdate = false;
            agentMove.enabled = _isEnter;
            if (_isEnter)
            {
                agentMove.EnterMove();
            }
            else
            {
                // Targeting the current position keeps moveNav from walking to an old destination.
                moveNav.ChangeTarget(Tran.position);
            }
        }
    }
    /// <summary>
    /// On a stop notice a follower only returns to Work once its own target can no longer be
    /// attacked.
    /// </summary>
    public void ListeningMobileOther(bool _isAtk)
    {
        if (_isAtk)
        {
            ChangeState(EmployeeActivityEnum.Atk);
        }
        else
        {
            if (!AIManager.Inst.IsCanAtkAIZombie(targetAI))
            {
                ChangeState(EmployeeActivityEnum.Work);
            }
        }
    }

    /// <summary>
    /// Only the player's hero reacts: door triggers show the door button, and ExploreProp objects
    /// are collected by the item ID in their name and hidden.
    /// </summary>
    protected override void OnManTriggerEnter(Collider _col)
    {
        if (isPlayer)
        {
            DebugGame.Log(_col.name + " enter");
            if (_col.name.Contains("doorOpen"))
            {
                ExploreManager.Inst.ControlDoorBtn(true, _col.transform);
            }
            else if (_col.tag == GameTag.ExploreProp.ToString())
            {
                // int.Parse throws if the object name is not a whole number.
                ExploreItemProp.Inst.Add_FunctionalProp(int.Parse(_col.name));
                _col.transform.gameObject.SetActive(false);
            }
        }
    }
    protected override void OnManTriggerExit(Collider _col)
    {
        if (isPlayer)
        {
            DebugGame.Log(_col.name + " exit");
            if (_col.name.Contains("doorOpen"))
            {
                ExploreManager.Inst.ControlDoorBtn(false, _col.transform);
            }
        }
    }

    /// <summary>
    /// Idles the hero and stops its navigation.
    /// </summary>
    public void ExitPre()
    {
        ChangeAnimOnce(AnimType.idle);
        ChangeMoveEnable(false);
    }
    /// <summary>
    /// Destroys the hero object, unregisters it from ExploreAIManager and returns its UI vertex to
    /// the pool.
    /// </summary>
    public void Exit()
    {
        DebugGame.LogError("探险英雄离场" + tran.name);
        UnityEngine.Object.Destroy(Tran.gameObject);
        ExploreAIManager.Inst.RemoveAICard(this);

        UIProp.Inst.RecycleVertex(1, vertexUI.gameObject);
    }

    NavMeshSourceTag navTag;
    /// <summary>
    /// The NavMeshSourceTag is added once, on first call, and is enabled only while navigation is
    /// off.
    /// </summary>
    public void ChangeMoveEnable(bool _isOpen)
    {
        moveNav.ChangeEnable(_isOpen);

        if (navTag == null)
        {
            navTag = tran.gameObject.AddComponent<NavMeshSourceTag>();
        }
        navTag.enabled = !_isOpen;
    }
}
