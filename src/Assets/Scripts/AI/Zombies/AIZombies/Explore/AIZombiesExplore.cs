/*
 * An explore-mode zombie that belongs to an ethnic group and stays passive until that group is
 * scared. OnBorn builds its stats from a TZombieman row multiplied by a TStrength row chosen from
 * the explore strength, then leaves it idle with navigation off. OnUpdate runs per-state logic: in
 * Run it looks for the nearest card hero that still accepts attackers and claims a strike slot on
 * it through ControlStrike. On death or loss of target that slot is released. After the death
 * timer, OnExit destroys the object and reports to ExploreAIManager.
 */
using UnityEngine;
using UnityEngine.AI;

public class AIZombiesExplore : AIZombies
{
    /// <summary>
    /// 探险部落ID
    /// </summary>
    private int ethnicGroupID;
    /// <summary>
    /// 生成的丧尸的ID
    /// </summary>
    private int creatID;
    /// <summary>
    /// 探险部落ID
    /// </summary>
    public int EthnicGroupID { get { return ethnicGroupID; } }
    /// <summary>
    /// Added lazily by ChangeMoveEnable and enabled exactly while navigation is switched off.
    /// </summary>
    private NavMeshSourceTag navTag;
    /// <summary>
    /// 是否进入惊扰状态
    /// </summary>
    public bool scareState = false;
    public bool isCalled;

    protected MyGameConfig Config { get { return GameProp.Inst.MyGameConfig; } }


    /// <summary>
    /// 切换状态
    /// </summary>
    /// <param name="_state"></param>
    protected override void ChangeState(State _state)
    {
        // The state is stored before the base ChangeState() runs, so the base code sees the new
        // state.
        state = _state;
        ChangeState();
        // isAtk is true for any state whose name contains "Atk", such as AtkHero and AtkZombie.
        isAtk = _state.ToString().Contains(State.Atk.ToString());
        ControlStrike(_state);
    }

    protected override void ControlStrike(State _state)
    {

        var ai = targetAI as AICardHero_Explore;
        if (ai == null) return;
        // The hero's strike slot is freed only while the hero is still alive.
        if (_state == State.Die && ai.Hp > 0f)
            ai.ControlStrike(this, false);
    }

    /// <summary>
    /// 初始化丧尸
    /// </summary>
    /// <param name="_ethnicGroupID"></param>
    public void InitData(int _ethnicGroupID, bool _isCalled = false)
    {
        ethnicGroupID = _ethnicGroupID;
        isCalled = _isCalled;
    }
    protected override void OnBorn()
    {
        isMain = false;
        var tZombieman = TZombiemanReader.Lookup(ID);
        // Most stats are base value times the strength multiplier, but attack speed is divided.
        // For example, AtkSp 2 with multiplier 2 gives atkSpd 1.
        var tStrength = TStrengthReader.Lookup(ZombiesGeneratedManager.Inst.GetTStrengthID(ExploreProp.Inst.GetExplore.Strength, ID));
        basicAtk = tZombieman.Atk * tStrength.Atk;
        speed = tZombieman.CheckpointSpeed * tStrength.Speed;
        atkSpd = maxAtkSpd = tZombieman.AtkSp / tStrength.AtkSp;
        hp = hpMax = tZombieman.HP * tStrength.HP;
        // Reciprocal of max HP, e.g. hpMax 200 gives 0.005.
        hpMaxFx = 1 / hpMax;
        tenacity = tZombieman.Tenacity * tStrength.Tenacity;
        spottingLen = tZombieman.SpottingLen;
        OnBornCommon(tZombieman);
        ChangeState(State.Born);
        // The zombie starts idle with navigation off until something scares it.
        ExitPre();
        tran.localScale = Vector3.one * 0.6f;
    }

    public override void ChangeAtkTag(AtkZombieTagEnum _enum, bool _isAdd)
    {
        // This runs only when the rebel tag is first applied. The group is scared if this zombie
        // is not yet scared or no swarm exists, and the zombie is then handed to the manager as
        // controlled. The base call runs in every case.
        if (_enum == AtkZombieTagEnum.rebel && !atkTagList.Contains(AtkZombieTagEnum.rebel))
        {
            if (!scareState || ExploreAIManager.Inst.ZombieSwarmID < 0)
            {
                ExploreAIManager.Inst.OpenScareState(EthnicGroupID);
            }

            ExploreAIManager.Inst.ZombiesBeControlled(this);
        }
        base.ChangeAtkTag(_enum, _isAdd);
    }

    protected override void OnUpdate()
    {
        //死亡了，就不做任何动作，只倒计时消失
        if (state == State.Die)
        {
            DieForTime();
            return;
        }
        //僵直判断
        if (RigidityJudge()) return;

        switch (state)
        {
            case State.AtkHero:
                AtkJudge(TargetEnum.hero);
                break;
            case State.AtkZombie:
                AtkJudge(TargetEnum.zombie);
                break;
            case State.Run:
                FindTarget();
                break;
        }
        // Iterating from the end keeps indices valid if a skill is removed from the list during
        // its Update.
        for (int i = skillList.Count - 1; i >= 0; i--)
        {
            skillList[i].Update();
        }
    }


    /// <summary>
    /// 攻击卡牌英雄
    /// </summary>
    protected override void AtkHero()
    {
        var ai = targetAI as AICardHero_Explore;
        // If the target is not an explore hero, or is dead, the target is dropped and the zombie
        // runs.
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
    protected override void AtkRun(bool isLoss)
    {
        // Clearing the target makes FindTarget start a fresh search.
        if (isLoss) targetAI = null;

        ChangeMoveEnable(true);

        ChangeState(State.Run);
    }

    protected override void AtkJudeRoadBlock()
    {
        var rod = targetAI as AIRoadblock_Checkpoint;
        if (rod == null)
        {
            // Unlike AtkRun, this keeps targetAI.
            ChangeState(State.Run);
            return;
        }
        else if (rod.Hp > 0)
        {
            GetAtk();
        }
        else
        {
            AtkRun(true);
        }
    }

    public override float BeHurt(float _damage, bool rangeddamage = false, params DamageSource[] damageSources)
    {
        // While a swarm is active (ZombieSwarmID >= 0), an unscared zombie takes no damage and
        // returns 0. With no swarm, the first hit does land and scares the whole group.
        if (ExploreAIManager.Inst.ZombieSwarmID >= 0 && !scareState)
        {
            return 0;
        }
        // A zombie that is already dead absorbs nothing further.
        if (hp <= 0)
        {
            return 0;
        }
        if (!scareState)
        {
            ExploreAIManager.Inst.OpenScareState(EthnicGroupID);
        }
        HPControl(_damage, false, rangeddamage, damageSources);
        return OnBeHurt(_damage);
    }

    /// <summary>
    /// 警惕状态变成打状态
    /// </summary>
    public void OpenScareState()
    {
        scareState = true;
        FindTarget();
    }



    /// <summary>
    /// 重写查找目标方法
    /// </summary>
    protected override void FindTarget()
    {
        if (targetAI != null && targetAI.Tran != null)
        {
            // Passes whether the current target is within AtkRange.
            ControlMoveAI(Vector3.Distance(targetAI.Tran.position, Tran.position) < AtkRange);
        }
        else
        {
            // The search is throttled. With stateTime 5.0, no search happens until the time
            // exceeds 5.2.
            if (TimeManager.TimeTime - stateTime > 0.2f)
            {
                if (ExploreAIManager.Inst.CardHeroList.Count == 0)
                {
                    return;
                }
                AICardHero_Explore ai = null;
                var min = float.MaxValue;
                foreach (var card in ExploreAIManager.Inst.CardHeroList)
                {
                    // Heroes that report a full strike count for this attacker are skipped. Among
                    // equal distances, the first hero in the list wins.
                    if (!card.IsMaxStrike(isRemote, this))
                    {
                        var dis = Vector3.Distance(card.Tran.position, Tran.position);
                        if (dis < min)
                        {
                            min = dis;
                            ai = card;
                        }
                    }
                }
                // When every hero is full, the zombie heads to a random point within AtkRange of
                // the first hero and keeps running.
                if (ai == null)
                {
                    ControlMoveAI(true);
                    if (ExploreAIManager.Inst.CardHeroList.Count > 0)
                    {
                        var targetV = ExploreAIManager.Inst.WithinRegionRan(tran.position, ExploreAIManager.Inst.CardHeroList[0].Tran.position, AtkRange);
                        moveNav.ChangeTarget(targetV);
                    }
                    //不存在就跑
                    ChangeState(State.Run);
                    return;
                }

                targetAI = ai;
                // The slot is claimed before attacking, so other zombies see the updated count.
                ai.ControlStrike(this, true);
                ControlMoveAI(true);
                ChangeState(State.AtkHero);
                AtkHero();
            }
        }
    }
    protected override float HarmMonomerRDoor(AIBase _ai, float _harm, params DamageSource[] damageSources)
    {
        // Door damage is the hit scaled by AtkNum.
        return (_ai as AIDoorPlank_Checkpoint).DropHp(AtkNum * _harm, damageSources);
    }

    /// <summary>
    /// 在逃跑前先切换状态、暂停寻路
    /// </summary>
    public void ExitPre()
    {
        ChangeAnim(ZombieAnimType.idle);
        ChangeMoveEnable(false);
    }
    protected override void DieForTime()
    {
        // The zombie leaves dieT seconds after entering the Die state.
        if (TimeManager.TimeTime - stateTime > dieT)
        {
            ChangeState(State.Exit);
            Exit();
        }
    }

    protected override void OnExit()
    {
        GameObject.Destroy(Tran.gameObject);
        OnExitCommon();
        // The manager is notified after the object is destroyed and the common exit cleanup has
        // run.
        ExploreAIManager.Inst.ZombiesDie(this);
    }

    protected override void OnDie()
    {
        if (targetAI != null)
        {
            // The hero's strike slot is freed on death so other zombies can take it.
            var hero = targetAI as AICardHero_Explore;
            if (hero != null && hero.Hp > 0)
            {
                hero.ControlStrike(this, false);
            }
        }
        OnDieCommon();
    }

    protected override void OnManTriggerEnter(Collider _col)
    {

    }




    public void ChangeMoveEnable(bool _isOpen)
    {
        moveNav.ChangeEnable(_isOpen);
        if (navTag == null)
        {
            navTag = tran.gameObject.AddComponent<NavMeshSourceTag>();
        }
        // The tag is enabled only while movement is off, so it is active while the zombie stands
        // idle.
        navTag.enabled = !_isOpen;
    }

}
