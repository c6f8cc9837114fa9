/*
 * Runs one zombie for this mode, built on AIZombies. InitData must supply zombieData before
 * OnBorn, which scales the table stats by its strength factors. StartBorn begins a short entry
 * walk. After that, each OnUpdate finds targets on a timer, and OnFindColStay sets targetAI and
 * state. AtkJudge uses that state to check the range and the attack cadence before it strikes a
 * hero, a door, a roadblock or another zombie. When hp reaches zero, HPControl either splits the
 * zombie once through fission or kills it, rolls a drop and unregisters it; OnExit then hands it
 * back to the pool and to the manager.
 */
using System.Collections.Generic;
using UnityEngine;

//副本僵尸
public class AIZombies_InstancePort : AIZombies
{
    /// <summary>
    /// Read by OnBorn for the Atk, Speed and Hp strength multipliers and by DieDropOut for
    /// WavePicking, so it must be assigned through InitData before the zombie is born.
    /// </summary>
    public ZombiesGeneratedInstance zombieData;
    /// <summary>
    /// Distance to the current target, refreshed each update and whenever a hero is chosen.
    /// OnFindColStay ignores any hero farther away than this, and a value of 0 turns that
    /// comparison off.
    /// </summary>
    float targetDistance;

    /// <summary>
    /// Fires an animator trigger only when the animation actually changes, and does nothing once
    /// dying or when there is no transform. The previous trigger is reset, except for idle, so a
    /// stale trigger cannot fire after the switch.
    /// </summary>
    public void ChangeAnimOne(ZombieAnimType _anim)
    {
        if (currentAnim == _anim)
        {
            return;
        }
        if (Tran == null || currentAnim == ZombieAnimType.die)
        {
            return;
        }
        if (currentAnim != ZombieAnimType.idle)
        {
            anim.ResetTrigger(currentAnim.ToString());
        }
        currentAnim = _anim;
        anim.SetTrigger( _anim.ToString());//动画改变
    }
    //是否不能攻击目标玩家
    protected override bool IsCantAtkHero(AICardHero _aiHero)
    {
        // A hero is out of reach if it is missing, at 0 hp or below, resting, or has lost its
        // transform; IsEnterTheAtkRange and OnFindColStay both rely on this test.
        return _aiHero == null || _aiHero.Hp <= 0 || _aiHero.IsRest || _aiHero.Tran == null;
    }
    //传数据
    public void InitData(ZombiesGeneratedInstance _zombieData)
    {
        zombieData = _zombieData;
    }
    //出生
    protected override void OnBorn()
    {
        // isMain false makes FindTarget rescan every 0.1 s instead of every 0.5 s.
        isMain = false;
        TZombieman _reader = TZombiemanReader.Lookup(ID);
        // Table stats are multiplied by the per-instance strengths; for example, Atk 10 with
        // AtkStrength 1.5 gives basicAtk 15.
        basicAtk = (float)(_reader.Atk * zombieData.AtkStrength);
        speed = (float)_reader.Speed * zombieData.SpeedStrength;
        atkSpd = maxAtkSpd = (float)_reader.AtkSp;
        hp = hpMax = (float)_reader.HP * zombieData.HpStrength;
        // Stores the reciprocal of max hp; hpMax 200 gives 0.005.
        hpMaxFx = 1f / hpMax;
        tenacity = _reader.Tenacity;
        spottingLen = _reader.SpottingLen;
        OnBornCommon(_reader);
        moveNav.ChnageAgentRange();
        atkRange = _reader.DailyAtkRange;
        // The Unity object converts to bool here, so the collider is enabled whenever tran exists.
        tran.GetComponent<CapsuleCollider>().enabled = tran;

        // Registers the zombie for the UI hint; OnExit removes it again.
        UIInstancePortProp.Inst.AddShowHintZombie(tran);

    }

    bool isBorn;
    float bornNum;
    public void StartBorn()
    {
        // Resets the entry walk and turns off nav jumping; OnUpdate turns jumping back on once the
        // walk is done.
        bornNum = 0;
        moveNav.ChangeEndbleJump(isBorn = false);
    }
    protected override void OnUpdate()
    {

        if (state == State.Die)//死亡状态
        {
            DieForTime();
            return;
        }
        if (!isBorn)
        {
            // Entry walk: the zombie moves straight ahead at its speed and adds up the distance
            // covered. With speed 2, bornNum passes 3.2 after about 1.6 s. Until then the early
            // return blocks all targeting and attacks.
            float _f = speed * Time.deltaTime;
            bornNum += _f;
            tran.Translate(tran.forward * _f,Space.World);
            if (bornNum > 3.2f)
            {
                moveNav.ChangeEndbleJump(isBorn = true);
            }
            return;
        }
        // While stunned or rigid, no targeting, movement or attack logic runs this frame.
        if (RigidityJudge())//眩晕状态
        {
            return;
        }
        //用于判断距离是否为最近
        if (targetAI != null && targetAI.Tran != null)
        {
            targetDistance = Vector3.Distance(tran.position, targetAI.Tran.position);
        }
        //距离
        if (IsRebel && targetAI == null)//已经背叛，并且没有目标
        {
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
                // Only non-rebels path toward the player while in Run.
                if (!IsRebel)
                {
                    FindWayDaily();
                }
                break;
        }
        // Runs after the state handling, so a target found here takes effect on the next update.
        FindTarget();

        UpdateSkill();
        // Corpses skip LateUpdate; only living zombies run it.
        if (IsDie)//尸体状态
        {
            return;
        }
        else//存活状态
        {
            LateUpdate();
        }
    }
    //攻击判断
    protected override void AtkJudge(TargetEnum _target)
    {
        // While a skill is playing, normal attacks are suspended.
        if (isSkill || tran == null)
        {
            return;
        }
        //判断目标是否遗失
        if (targetAI == null || targetAI.Tran == null)
        {

            // A lost target clears targetAI and falls back to the Run state.
            AtkRun(true);
            return;
        }

        if (IsEnterTheAtkRange())
        {
            //检测技能状态，技能触发至技能完成期间，不进行攻击
            for (int i = 0; i < skillList.Count; i++)
            {
                ZombieSkillBase _skill = skillList[i];
                if (_skill.IsTrigger())
                {
                    return;
                }
            }
            // Waits for the next scheduled attack time. IsTFTimeAttack, set when a new target is
            // acquired, lets the first hit land at once.
            if (TimeManager.TimeTime < atkStateTime && !IsTFTimeAttack)
            {
                return;
            }

            //设置时间
            if (TimeManager.TimeTime - atkStateTime > FinalAtkInterval)
            {
                atkStateTime = FinalAtkInterval + TimeManager.TimeTime;
            }
            else
            {
                atkStateTime = FinalAtkInterval + atkStateTime;
            }


            IsTFTimeAttack = false;
            switch (_target)
            {
                case TargetEnum.hero:
                    AtkHero();
                    break;
                case TargetEnum.door:
                    AtkJudeDoor();
                    break;
                case TargetEnum.roadblock:
                    AtkJudeRoadBlock();
                    break;
                case TargetEnum.zombie:
                    AIZombies _ai = targetAI as AIZombies;
                    //已经背叛，并且目标也是背叛后的僵尸不攻击  寻找新目标
                    if (_ai == null || IsRebel && _ai.IsRebel)
                    {
                        targetAI = null;
                        AtkRun(true);
                        break;
                    }
                    if (_ai != null && !_ai.IsDie)
                    {
                        AtkAIManBase(_ai, TargetEnum.zombie);
                    }
                    else
                    {
                        AtkRun(true);
                    }
                    break;
            }
        }
        else
        {
            // Out of range: movement is re-enabled and the zombie walks toward the target's
            // current position.
            moveNav.ChangeEnable(true);
            if (targetAI == null || targetAI.Tran == null)
            {
                AtkRun(true);
                return;
            }
            moveNav.ChangeTarget(targetAI.Tran.position);
            ChangeAnimOne(ZombieAnimType.walk);
        }
    }
    //寻找路
    void FindWayDaily()
    {
        if (isSkill)
        {
            return;
        }
        if (hp <= 0)
        {
            return;
        }
        if (state != State.Run)
        {
            return;
        }
        // NextFindWay overrides this destination with the player card's position whenever that
        // card exists.
        if (moveNav.tagerVe3 != assistVe3)
        {
            moveNav.ChangeTarget(assistVe3);
        }
        if (!moveNav.IsAgent)
        {
            if(!InstancePortProp.Inst.suspended)
                moveNav.ChangeEnable(true);
        }
        NextFindWay();
    }

    protected void NextFindWay()
    {
        AICardHero_InstancePort _ai = InstancePortAIManager.Inst.playerCard;
        if (_ai == null || _ai.Tran == null)
        {
            return;
        }
        moveNav.ChangeTarget(InstancePortAIManager.Inst.playerCard.Tran.position);
    }
    //寻找目标
    protected override void FindTarget()
    {
        // Throttles scanning to once per 0.1 s, or once per 0.5 s for a main zombie.
        if (TimeManager.TimeTime - findTime < (isMain? 0.5f:0.1f))
        {
            return;
        }
        findTime = TimeManager.TimeTime;
        //AtkZombieTagEnum _tag 是否有嘲讽属性
        if (IsRebel || atkTagList.Contains(AtkZombieTagEnum.chaos))
        {
            IsFindCol(GameLayer.Zombie);
        }
        else
        {
            IsFindCol(GameLayer.Human);
        }
    }
    //攻击玩家
    protected override void AtkHero()
    {
        // Only AICardHero_InstancePort and HeroSkill_Summon are accepted as hero targets; anything
        // else counts as a lost target.
        AICardHero _ai = targetAI as AICardHero_InstancePort;
        if (_ai == null)
        {
            _ai = targetAI as HeroSkill_Summon;
        }

        if (_ai != null && _ai.Hp > 0f)
        {
            AtkAIManBase(_ai, TargetEnum.hero);
        }
        else
        {
            AtkRun(true);
        }
    }
    //失去目标
    protected override void AtkRun(bool _isLoss)
    {
        if (_isLoss)
        {
            targetAI = null;
        }
        // Rebels keep their nav state unchanged when they fall back to Run.
        if (!IsRebel)
        {
            moveNav.ChangeEnable(true);
        }
        ChangeState(State.Run);
    }
    //控制玩家卡牌僵直
    protected override void ControlStrike(State _state)
    {
        // Entering AtkHero tells the hero it is being struck and freezes this zombie. On Die, the
        // hero is released from the strike, but only if it is still alive.
        if (targetEnum == TargetEnum.hero && targetAI != null)
        {
            AICardHero _aiHero = targetAI as AICardHero;
            if (_aiHero == null) return;
            switch (_state)
            {
                case State.AtkHero:
                    _aiHero.ControlStrike(this,true);
                    //设置静止
                    ControlMoveAI(false);
                    break;
                case State.Die:
                    if (_aiHero.Hp > 0f)
                    {
                        _aiHero.ControlStrike(this,false);
                    }
                    break;
            }
        }
        //切换移动状态
        if (_state == State.Run)
        {
            ChangeAnim(ZombieAnimType.walk);
        }
    }
    //寻找检测碰撞感知距离是否角色 Human 僵尸 Zombie 障碍物 Door
    protected override bool IsFindCol(GameLayer _layer)
    {
        //以之为球心 radius为半径 layerMask为层掩码 
        List<Transform> _cols = RangeDetector.Inst.Sphere(Tran, spottingLen + volume, LayerMask.GetMask(_layer.ToString()));
        if (_layer != GameLayer.Door)
        {
            foreach (Transform col in _cols)
            {
                OnFindColStay(col, _layer);
            }
        }
        return false;
    }
    //寻找可攻击的目标
    protected override void OnFindColStay(Transform _col, GameLayer _layer)
    {
        // A wall between the two positions hides any candidate.
        if (AIManager.Inst.IsWall(tran.position, _col.position))
        {
            return;
        }
        switch (_layer)
        {
            case GameLayer.Human:
                // Only Human colliders whose name contains "card" are considered.
                if (!_col.name.Contains("card"))
                    return;

                if (targetAI != null && targetAI.Tran != null && targetAI.Tran == _col)
                {
                    return;
                }
                //副本寻找最近的目标跳出！
                if (targetDistance != 0 && targetAI != null && Vector3.Distance(tran.position, _col.position) > targetDistance)
                {
                    return;
                }

                AICardHero _aiHero = _col.GetComponent<ColTools>().ai as AICardHero;
                if (IsCantAtkHero(_aiHero) || AIManager.Inst.IsWall(tran, _aiHero.Tran))
                {
                    return;
                }
                IsTFTimeAttack = true;
                //检测到空气墙
                if (AIManager.Inst.IsWallName(Tran, _col.transform, OtherStr.AirWall.ToString()))
                {
                    return;
                }
                // Same accepted hero types as AtkHero; any other hero component leaves targetAI
                // null and aborts.
                targetAI = _col.GetComponent<ColTools>().ai as AICardHero_InstancePort;
                if (targetAI == null)
                {
                    targetAI = _col.GetComponent<ColTools>().ai as HeroSkill_Summon;
                }
                if (targetAI == null) return;

                targetEnum = TargetEnum.hero;
                moveNav.ChangeTarget(targetAI.Tran.position);
                // Stores the new target's distance as the baseline for later nearest-first checks.
                targetDistance = Vector3.Distance(tran.position, _col.position);
                ChangeState(State.AtkHero);
                break;
            case GameLayer.Zombie:
                if (_col.GetComponent<ColTools>() == null) return;
                AIZombies _ai = _col.GetComponent<ColTools>().ai as AIZombies;
                //尸王监狱背叛僵尸不攻击
                if (_ai == null || IsRebel && _ai.IsRebel || AIManager.Inst.IsWall(tran, _ai.Tran))
                {
                    return;
                }
                if (_ai != null && _ai != this)
                {
                    targetAI = _ai;
                    IsTFTimeAttack = true;
                    ChangeState(State.AtkZombie);
                }
                break;
        }
    }

    //是否攻击目标并赋值
    protected override bool IsEnterTheAtkRange()
    {
        // For heroes and zombies, an invalid target is cleared and the range check fails.
        switch (targetEnum)
        {
            case TargetEnum.hero:
                AICardHero _hero = targetAI as AICardHero;
                if (IsCantAtkHero(_hero))
                {
                    targetAI = null;
                    return false;
                }
                break;
            case TargetEnum.zombie:
                AIZombies _ai = targetAI as AIZombies;
                if (_ai == null || _ai.Hp <= 0)
                {
                    targetAI = null;
                    return false;
                }
                break;
            // Door: it counts as reached if the door collider overlaps the attack sphere (so a
            // large door counts even when its centre is farther away) or if its centre is within
            // AtkRange, and in both cases no wall may be in between.
            case TargetEnum.door:
                //进入攻击区域攻击目标  无阻碍
                return (IsEnterIntoAtkRange() ||
                Vector3.Distance(tran.position, targetAI.Tran.position) <= AtkRange)
                && !AIManager.Inst.IsWall(tran, targetAI.Tran);
        }
        //进入攻击区域攻击目标 (比较距离）
        return tran && targetAI != null && targetAI.Tran != null && Vector3.Distance(tran.position, targetAI.Tran.position) <= AtkRange;
    }

    //是否进入攻击区域
    private bool IsEnterIntoAtkRange()
    {
        // Reports true only if the current target's transform is among the Door-layer colliders
        // within AtkRange.
        List<Transform> _cols = RangeDetector.Inst.Sphere(Tran, AtkRange, LayerMask.GetMask(GameLayer.Door.ToString()));
        foreach (Transform col in _cols)
        {
            if (col == targetAI.Tran)
            {
                return true;
            }
        }
        return false;
    }
    //进入分裂状态
    protected override void Fission()
    {
        // Spawns the split zombie with the same id, position and zombieData, then calls FissionHp
        // on it.
        InstancePortAIManager.Inst.CreatAIZombieFission(id, tran,zombieData).FissionHp();
    }
    //爆炸
    public override void ExplosionRange(float _range)
    {
        DebugGame.LogError("日常自爆试炼2" + _range);
        // Damage is the skill table's AtkAdd multiplied by AtkNum. Only AICardHero_InstancePort
        // targets on the Human layer inside the radius are hurt.
        float _f = (float)TZombiemanSkillReader.Lookup(2).AtkAdd * AtkNum;
        List<Transform> _cols = RangeDetector.Inst.Sphere(tran, _range,LayerMask.GetMask(GameLayer.Human.ToString()));
        foreach (var item in _cols)
        {
            AICardHero_InstancePort _ai = item.GetComponent<ColTools>().ai as AICardHero_InstancePort;
            if (_ai != null)
            {
                _ai.BeHurt(_f,false, DamageSource.Zombie);
            }
        }
    }
    /// <summary>
    /// Sets the idle animation and stops navigation.
    /// </summary>
    public void ExitPre()
    {
        ChangeAnim(ZombieAnimType.idle);
        moveNav.ChangeEnable(false);
    }
    //死亡
    protected override void DieForTime()
    {
        // The zombie exits once dieT seconds have passed since stateTime.
        if (TimeManager.TimeTime - stateTime > dieT)
        {
            ChangeState(State.Exit);
            Exit();
        }
    }
    //ai 指定ai攻击 owner 攻击命令来源 _enum目标类型
    protected override void AtkAIManBase(AIManBase _ai, TargetEnum _enum)
    {
        if(targetAI==null || targetAI.Tran == null)
        {
            targetAI = null;
            return;
        }

        // The distance is reduced by half the sum of both volumes. For example, centres 3 apart
        // with volumes 1 and 1 give 2, which is inside an AtkRange of 2.5, so the zombie attacks.
        if (Vector3.Distance(Tran.position, targetAI.Tran.position)- (volume+_ai.volume) / 2 < AtkRange)
        {
            //设置朝向目标
            Tran.LookAt(targetAI.Tran);
            if (moveNav.IsAgent)//关闭移动
            {
                moveNav.ChangeEnable(false);
            }


            //设置目标
            targetEnum = _enum;
            //攻击
            GetAtk();
        }
        else//前进
        {
            // Otherwise it moves toward the point that WithinRegionRan derives from the target's
            // position and AtkRange.
            if (!moveNav.IsAgent)
            {
                moveNav.ChangeEnable(true);
                ChangeAnim(ZombieAnimType.walk);
            }
            if (moveNav != null)
            {
                Vector3 _v3 = AIManager.Inst.WithinRegionRan(_ai.Tran.position, AtkRange);
                moveNav.ChangeTarget(_v3);
            }
        }
    }
    //生成子弹攻击_b 有后者
    public void RemoteAtk_Inst(float _harm=1, bool _isParabola = false, string _b = "ZBullet", params DamageSource[] damageSources)
    {
        // Without a live target, no bullet is created. The bullet flies at speed 10 from this
        // zombie to the target and carries _harm as its damage.
        if (targetAI == null || targetAI.Tran == null)
        {
            return;
        }
        BulletTwo _bul = EffectManager.Inst.CreatEffect(ABProjectEnum.resource_prefab_effect, _b, tran.position).AddComponent<BulletTwo>();
        _bul.ChangeSpeed(10);
        _bul.Born(Tran, targetAI.Tran, _harm);
    }
    // 扣血 返回等同实际扣除伤害
    public override float BeHurt(float _damage, bool rangeddamage = false, params DamageSource[] damageSources)
    {
        // Damage to a dead zombie is ignored and returns 0; otherwise the result comes from
        // OnBeHurt.
        if (hp <= 0)
            return 0;
        HPControl(_damage, false, rangeddamage, damageSources);
        return OnBeHurt(_damage);
    }
    public override void HPControl(float _num, bool _isAdd, bool rangeddamage = false, params DamageSource[] damageSources)
    {
        if (_isAdd)
            hp += _num;
        else
            hp -= _num;
        // hp stays within 0 to hpMax; 30 hp taking 50 damage ends at 0.
        hp = Mathf.Clamp(hp, 0, hpMax);
        UIProp.Inst.ShowDamage(false, Tran, _num, _isAdd, damageSources);
        ChangeHpUI();
        if (hp <= 0)
        {
            // Fission fires only once: the passive is removed before the split, so the next death
            // is final.
            if (skillListPassive.Contains(SkillEnum.fission))//是否拥有分裂
            {
                EffectManager.Inst.CreatEffect("bswander_newskill", tran.position, 1f);
                skillListPassive.Remove(SkillEnum.fission);
                //靠边一点
                Vector3 _v3 = tran.position - Vector3.left * 0.8f;
                if (AIManager.Inst.IsWithinRegion(_v3))
                {
                    tran.position = _v3;
                }
                FissionHp();
                Fission();
            }
            else
            {
                Die();
                DieDropOut();
                // The collider is turned off and the manager drops its record by name, so the
                // corpse can no longer be hit or targeted.
                tran.GetComponent<CapsuleCollider>().enabled = false;
                InstancePortAIManager.Inst.RemoveZombieCol(names.name);
            }
        }
    }

    public void DieDropOut()
    {
        TZombieman _reader = TZombiemanReader.Lookup(ID);
        float _chance = 0;
        InstancePortZombie _instanceportzombieData = InstancePortProp.Inst.GetInstancePortZombie(zombieData.WavePicking);
        // Types 0 and 1 use the current wave's drop probabilities, and type 2 always drops. Any
        // other type keeps a chance of 0 and never drops.
        switch (_reader.Type)
        {
            case 0://普通僵尸
                _chance = _instanceportzombieData.NormalDropProbability;
                break;
            case 1://精英僵尸
                _chance = _instanceportzombieData.EliteDropProbability;
                break;
            case 2://skyBOSS
                _chance =  1;
                break;
        }
        // Roll in [0,1]; with a chance of 0.25, a roll of 0.2 drops and a roll of 0.3 does not.
        if (Random.Range(0f, 1f) < _chance)
        {
            InstancePortAIManager.Inst.Create_Instanceport_aidrop(_reader.DailyDrop, Tran.localPosition);
            DebugGame.Log("僵尸掉落物数量"+_reader.DailyDrop);
        }
    }
    //释放
    protected override void OnExit()
    {
        // Undoes the UI hint and the jump setting, runs the shared cleanup, returns the object to
        // the pool and then tells the manager.
        UIInstancePortProp.Inst.RemoveShowHintZombie(tran);
        moveNav.ChangeEndbleJump(false);
        OnExitCommon();
        ObjectPoolCheckpoint.GetInstance().RecycleObj(Tran.gameObject);
        InstancePortAIManager.Inst.ZombiesDie(this);//是否清除自身，是否掉落
    }

}
