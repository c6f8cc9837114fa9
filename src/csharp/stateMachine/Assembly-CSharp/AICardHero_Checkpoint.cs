/*
 * A hero card for checkpoint battles. It scales its inherited health gain and attack by checkpoint
 * feature bonuses, picks zombie targets, and moves between an attack state and a die (rest) state.
 * OnBorn enables navigation, sets the idle animation and records atkInitPos, which anchors every
 * range check. Each OnUpdate ticks all skills through FindWayAtk, then IsOutRange drops a far
 * target or walks the hero back to that anchor. Entering StateDie calls Rest(true) to hide the
 * hero, Rest(false) restores full hp and re-enters attack, and Exit destroys the object and
 * unregisters it from CheckpointAIManager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class AICardHero_Checkpoint : AICardHero
{
    /// <summary>
    /// The value 1 doubles as "not yet loaded" for the Combateffectiveness getter, so a lookup that
    /// itself returns 1 is repeated on every read.
    /// </summary>
    float combateffectiveness = 1;
    int initialID;
    public int InitialID
    {
        get
        {
            return initialID;
        }
    }

    public CheckpointManager.OccupyGrid occupyGrid;
    /// <summary>
    /// 主动技能
    /// </summary>
    HeroSkill activeSkill;
    public HeroSkill ActiveSkill
    {
        get
        {
            return activeSkill;
        }
    }
    public override float HpAdd
    {
        get
        {
            // The feature value is a fraction added to 1. For example, a base of 10 with a
            // cardHealAdd of 0.2 gives 12.
            return base.HpAdd * (1 + CheckpointProp.Inst.GetFeaturesNum(CheckpointProp.FeaturesType.cardHealAdd));
        }
    }
    public override float AtkNum
    {
        get
        {
            return base.AtkNum * (1 + CheckpointProp.Inst.GetFeaturesNum(CheckpointProp.FeaturesType.cardAtkAdd));
        }
    }
    float Combateffectiveness
    {
        get
        {
            if (combateffectiveness == 1)
            {
                combateffectiveness = CheckpointProp.Inst.GetCombateffectivenessNumber(2, cardID);
            }
            return combateffectiveness;
        }
    }
    float fightingNumber;
    public float FightingNumber
    {
        get
        {
            // Recomputed from the current atk and atkSpd on every read. For example, atk 100,
            // atkSpd 2 and effectiveness 1.5 give 75.
            fightingNumber = atk / atkSpd * Combateffectiveness;
            return fightingNumber;
        }
    }
    public bool ISDie
    {
        get
        {
            return isDie;
        }
    }

    /// <summary>
    /// 获取剩余cd
    /// </summary>
    /// <returns></returns>
    public float GetActiveSkillRemainingCD()
    {
        if (activeSkill != null)
        {
            return activeSkill.GetSkillRemainingCD();
        }
        // Returns -1 when SkillType never stored a type-3 skill, so callers can tell the hero has
        // no active skill.
        return -1;
    }
    /// <summary>
    /// cd
    /// </summary>
    /// <returns></returns>
    public float GetActiveSkillCD()
    {
        if (activeSkill != null)
        {
            return activeSkill.GetSkillCD();
        }
        return -1;
    }
    public bool ReleaseSkill()
    {
        if (activeSkill != null)
        {
            if (targetAI == null)
            {
                // Spotting may find nothing or may still be inside its rescan delay, in which case
                // the skill is released with a null target.
                Spotting();
            }
            return activeSkill.ReleaseSkill(targetAI);
        }
        return false;
    }
    public void InitData(int _initialID, CheckpointManager.OccupyGrid _occupyGrid)
    {
        initialID = _initialID;
        occupyGrid = _occupyGrid;
    }
    protected override void OnBorn()
    {
        isMain = false;
        OnBornCommon();
        //设智能体为可移动
        moveNav.ChangeEnable();
        //开启动画播放
        anim.enabled = true;
        //改变动作为"站立"
        CardChangeAnim(AnimType.idle);
        //改变状态为"工作"
        ChangeState(EmployeeActivityEnum.None);
        //换皮肤
        ChangeSkin(false);

        // This anchor is the centre of both leash checks, and the hero is sent back to it when it
        // drifts or rests.
        atkInitPos = tran.transform.position;
    }

    protected override void SkillType(int _skillID)
    {
        // Id 0 means no skill. Types 1 and 2 are dropped, every other type joins skillListAtk, and
        // type 3 also becomes the active skill.
        if (_skillID == 0)
        {
            return;
        }
        TCardSkill _tCardSkill = TCardSkillReader.Lookup(_skillID);
        if (_tCardSkill.Type == 1 || _tCardSkill.Type == 2)
        {
            return;
        }
        HeroSkill _skill = new HeroSkill(this, TCardSkillReader.Lookup(_skillID));
        if (_tCardSkill.Type == 3)
        {
            activeSkill = _skill;
            // Both bonuses multiply the cd. For example, cardCDAdd 0.1 and cardCDReduced 0.2 give
            // 1.1 * 0.8 = 0.88.
            activeSkill.cd_fx = (1 + CheckpointProp.Inst.GetFeaturesNum(CheckpointProp.FeaturesType.cardCDAdd)) * (1 - CheckpointProp.Inst.GetFeaturesNum(CheckpointProp.FeaturesType.cardCDReduced));
        }
        skillListAtk.Add(_skill);
    }
    /// <summary>
    /// 战斗开始调用
    /// </summary>
    public void StartGame()
    {
        ChangeState(EmployeeActivityEnum.Atk);
    }
    protected override void OnUpdate()
    {
        // When the checkpoint ends, the hero switches to idle and stops jumping. The currentAnim
        // check keeps this from repeating each frame, and nothing else runs after the game has
        // ended.
        if (CheckpointManager.Inst.GameState == ProcessState.End && currentAnim != AnimType.idle)
        {
            DebugGame.Log("游戏结束切换为待机动作" + tran);
            CardChangeAnim(AnimType.idle);
            if (moveNav != null)
            {
                moveNav.ChangeEndbleJump(false);
            }
            return;
        }
        if (wu == EmployeeActivityEnum.Die)
        {
            return;
        }
        Rigidity();
        FixedH();
        if (wu == EmployeeActivityEnum.Atk)
        {
            FindWayAtk();
        }
        // Skipped while isSkill is set, so no retreat is issued during a skill.
        if (wu != EmployeeActivityEnum.Die && moveNav != null && !isSkill)
        {
            IsOutRange();
        }
    }
    /// <summary>
    /// 判断目标是否超出自身攻击距离
    /// </summary>
    void IsOutRange()
    {
        // A target beyond the leash is dropped and the hero heads back to the anchor. Otherwise,
        // if only the hero itself has strayed past spottingLen, it walks back but keeps its
        // target.
        if (targetAI != null && targetAI.Tran != null && GetTargetAIIsOutRange(targetAI.Tran))
        {
            targetAI = null;
            if (!moveNav.IsAgent)
            {
                moveNav.ChangeEnable();
            }
            moveNav.ChangeTarget(atkInitPos);
        }
        else if (GetThisAIIsOutRange())
        {
            if (!moveNav.IsAgent)
            {
                moveNav.ChangeEnable();
            }
            moveNav.ChangeTarget(atkInitPos);
        }
    }
    /// <summary>
    /// 判断对方是否超出了自己活动范围（活动范围+攻击范围）
    /// </summary>
    /// <param name="_tartran"></param>
    /// <returns></returns>
    bool GetTargetAIIsOutRange(Transform _tartran)
    {
        // The leash is measured from the anchor, not from the hero. For example, spottingLen 8 and
        // AtkRange 2 reject a zombie more than 10 units from atkInitPos.
        float outRange = spottingLen + AtkRange;
        return Vector3.Distance(_tartran.position, atkInitPos) > outRange;
    }
    /// <summary>
    /// 判断自身是否超出自身活动范围
    /// </summary>
    /// <returns></returns>
    bool GetThisAIIsOutRange()
    {
        return Vector3.Distance(tran.position, atkInitPos) > spottingLen;
    }
    protected override void GetFindTime()
    {
        float _time = CheckpointProp.Inst.TimeScale;
        // The delay shrinks as game speed grows: 0.25 at time scale 1, 0.12 at 2, and 0.05 at any
        // other scale.
        findTime = TimeManager.TimeTime + (_time == 1 ? 0.25f : _time == 2f ? 0.12f : 0.05f);
    }
    public override void Spotting(bool _isWall = false)
    {
        if (TimeManager.TimeTime > findTime)
        {
            // This resets the timer to a flat 0.25 whatever the time scale, overriding the value
            // set by GetFindTime.
            findTime = TimeManager.TimeTime + 0.25f;
            // Level 3 checkpoints widen the search radius by 3 units, and only the Zombie layer is
            // queried.
            List<Transform> _tranList = RangeDetector.Inst.Sphere(Tran, spottingLen + (CheckpointProp.Inst.Level == 3 ? 3 : 0), LayerMask.GetMask(GameLayer.Zombie.ToString()));
            AIZombies _ai = null;
            int _weight = 0;
            float _dis = float.MaxValue;
            foreach (Transform item in _tranList)
            {
                AIZombies ai = AIManager.Inst.GetTagetAIZombie(Tran, item, _isWall);
                if (ai != null && ai.AtkTag != AtkZombieTagEnum.noOrdinary && !ai.IsRebel)
                {
                    if (targetAI != null && targetAI.Tran != null)
                    {
                        // The leash filter applies only while a live target exists. With no
                        // target, any detected zombie can be chosen even if it lies beyond the
                        // leash.
                        if (GetTargetAIIsOutRange(ai.Tran))
                        {
                            continue;
                        }
                    }
                    //当自己是近战单位时，如果有墙 不可索敌
                    if (IsMelee)
                    {
                        if (AIManager.Inst.IsWall(tran, ai.Tran))
                        {
                            continue;
                        }
                    }
                    float _disTemp = Vector3.Distance(Tran.position, ai.Tran.position);
                    // Weight 4 goes to assisted zombies or to those matching this hero's isNormal
                    // or isBoss preference, weight 3 to zombies already in a strike list, and 1 to
                    // the rest. A higher weight wins, and ties go to the nearer zombie, so a
                    // weight-3 zombie at 9 units beats a weight-1 zombie at 2 units.
                    int _quanzhong = 1;
                    //被支援的僵尸优先
                    if (ai.AtkTag == AtkZombieTagEnum.beingAssisted || (isNormal && ai.Type == 0) || (isBoss && ai.Type > 0))
                    {
                        _quanzhong = 4;
                    }
                    else if (strikeManRemote.Contains(ai) || strikeManMelee.Contains(ai))
                    {
                        _quanzhong = 3;
                    }
                    if (_quanzhong > _weight || _quanzhong == _weight && _disTemp < _dis)
                    {
                        _ai = ai;
                        _weight = _quanzhong;
                        _dis = _disTemp;
                    }
                }

            }
            // When no candidate qualifies, the previous target is kept.
            if (_ai != null)
            {
                targetAI = _ai;
            }
        }
    }
    protected override void ChangeState(EmployeeActivityEnum _state, bool bolt = false)
    {
        // Only Atk and Die trigger a state transition, and Die only does so while isDie is false.
        // Other values such as None just set wu.
        ChangeState();
        wu = _state;
        switch (wu)
        {
            case EmployeeActivityEnum.Atk:
                MyStateManager.TranslateTo<StateAtk>(this);
                break;
            case EmployeeActivityEnum.Die:
                if (!isDie)
                    MyStateManager.TranslateTo<StateDie>(this);
                break;
        }
    }

    protected override void FindWayAtk()
    {
        foreach (HeroSkill _skill in skillListAtk)
        {
            _skill.Update();
        }
    }
    public bool IsAtkTime()
    {
        foreach (HeroSkill _skill in skillListAtk)
        {
            // A skill that triggers on the target takes priority and suppresses the basic attack.
            // Otherwise the attack waits for FinalAtkInterval since stateTime, so with an interval
            // of 1.5, a call at 1.2 returns false.
            if (_skill.IsTrigger(targetAI))
            {
                return false;
            }
        }
        if (TimeManager.TimeTime - stateTime < FinalAtkInterval)
        {
            return false;
        }
        ChangeState();
        return true;
    }
    /// <summary>
    /// 休息系数
    /// </summary>
    float restSchedule = 1;
    public float RestSchedule
    {
        get
        {
            return restSchedule;
        }
    }
    float restTime;
    public int RestTime
    {
        get
        {
            // Truncated toward zero, so 2.7 seconds left reads as 2.
            return (int)restTime;
        }
    }
    public void Rest(bool _isEnter)
    {
        DebugGame.Log("英雄休息" + _isEnter + "  " + Tran);
        // Both entering and leaving rest put the hero back at the anchor and clear its strike
        // lists, and the body and vertexUI are hidden or shown to match.
        Tran.position = atkInitPos;
        moveNav.ChangeTarget(atkInitPos);
        ClearStrike();
        Tran.gameObject.SetActive(!_isEnter);
        if (vertexUI != null)
        {
            vertexUI.gameObject.SetActive(!_isEnter);
        }
        if (!_isEnter)
        {
            // Leaving rest restores full hp, clears the target and re-enters the attack state.
            hp = HPMax;
            ChangeHpUI();
            targetAI = null;
            ChangeState(EmployeeActivityEnum.Atk);
        }
    }
    public void ChangeSkillStartTime()
    {
        foreach (HeroSkill _skill in skillListAtk)
        {
            _skill.ChangeSkillStartTime();
        }
    }
    public void ExitPre()
    {
        CardChangeAnim(AnimType.idle);
        moveNav.ChangeEndbleJump(false);
    }
    /// <summary>
    /// Skills are cleared before the object is destroyed, and the AI is removed from the manager
    /// before its vertex UI is recycled.
    /// </summary>
    public void Exit()
    {
        ClearSkillList();
        Tran.gameObject.SetActive(false);
        DebugGame.LogError("关卡英雄离场" + tran.name);
        GameObject.Destroy(Tran.gameObject);
        CheckpointAIManager.Inst.RemoveAICard(this);
        UIProp.Inst.RecycleVertex(1, vertexUI.gameObject);
    }
    protected class StateAtk : IStateAI
    {
        private AICardHero_Checkpoint ai;

        public override void OnEnter(AIBase _ai)
        {
            ai = _ai as AICardHero_Checkpoint;
            // Paired with the SpecialHandling_Attack(false) call in StateDie.OnExit.
            ai.SpecialHandling_Attack(true);
        }
        public override void OnExit()
        {
            DebugGame.Log("离开");
            ai.RunAtkOrDaily(false);
            ai = null;
        }
        public override void OnFixedUpdate()
        {
            if (ai.IsRigidity)
            {
                return;
            }
            ai.AtkUpdate();
        }
    }
    protected class StateDie : IStateAI
    {
        private AICardHero_Checkpoint ai;
        private float currentTime;
        private float maxTimeFx;
        private float maxTime;

        public override void OnEnter(AIBase _ai)
        {
            ai = _ai as AICardHero_Checkpoint;
            // Dying hides the hero through Rest(true) and starts a countdown of length cHeroRes.
            ai.Rest(true);
            ai.targetAI = null;
            DebugGame.Log("卡牌：进入死亡");

            maxTime = GameProp.Inst.MyGameConfig.cHeroRes;
            // The reciprocal is stored so that RestUpdate can multiply instead of divide.
            maxTimeFx = 1 / maxTime;
            currentTime = TimeManager.TimeTime;

            ai.restSchedule = 1;
        }
        public void RestUpdate()
        {
            // The clamp keeps restTime between 0 and maxTime. For example, maxTime 10 with 4
            // elapsed gives restTime 6 and restSchedule 0.6.
            ai.restTime = maxTime - Mathf.Clamp(TimeManager.TimeTime - currentTime, 0, maxTime);
            ai.restSchedule = ai.restTime * maxTimeFx;
        }
        public override void OnExit()
        {
            DebugGame.Log("卡牌：离开");

            ai.SpecialHandling_Attack(false);
            ai = null;
        }
        /// <summary>
        /// Does nothing, so the countdown advances only when RestUpdate is called.
        /// </summary>
        public override void OnFixedUpdate()
        {
        }
    }

}
