/*
 * Runs a scripted boss zombie through three phases held in moveState. In phase 0, set at birth and
 * again at death, only its skills update. Move() starts phase 1, where the nav agent walks to a
 * fixed point and OnUpdate polls for arrival before calling MoveAtk. MoveAtk starts phase 2, where
 * the boss stops, binds GuideManager's cardHero as target and attacks it on a fixed interval.
 * HPControl scales incoming damage by distance and never lets hp fall below a quarter of hpMax.
 */
using UnityEngine;
public class AIZombiesGuideBoss : AIZombies
{
    /// <summary>
    /// Phase flag: 0 idle or dead, 1 walking, 2 attacking; OnUpdate, ControlMoveAI and AnimPasue
    /// all branch on it.
    /// </summary>
    public int moveState;
    protected override void OnBorn()
    {
        base.OnBorn();
        ChangeAtkTag(AtkZombieTagEnum.guide, true);
		ChangeAnim(ZombieAnimType.idle);
		ChangeColor(tran, true);
        // Targeting its own position keeps the agent in place until Move sets the real
        // destination.
        moveNav.ChangeTarget(tran.position);
        state = State.Born;
        speed = 0.4f;
        hp = hpMax = 10000;
        // Cached reciprocal of hpMax, here 1/10000 = 0.0001.
        hpMaxFx = 1 / hpMax;
        atkRange = 8;
        tran.LookAt(new Vector3(0, 0, 105.72f));
        DebugGame.LogColor("尸王boss出生" + hp+"   "+atkRange, 3);
    }
    //僵尸向目标移动
    public void Move()
    {
        // Phase 1 must be set before the state change so OnUpdate starts checking IsArrived and
        // hands over to MoveAtk.
        moveState = 1;
        moveNav.ChangeTarget(new Vector3(2f, 0.083f, 122f));
        ChangeState(State.Run);
    }
    //直接杀伤
    public void MoveAtk()
    {
        targetEnum = TargetEnum.hero;
        moveState = 2;
        // With moveState now 2, ControlMoveAI no longer re-enables the agent, so the boss stays at
        // the arrival point.
        moveNav.ChangeEnable(false);
        ChangeAnim(ZombieAnimType.idle);
        FindTarget();
        // Lets the first AtkGuide call skip the atkStateTime wait, so the first hit lands at once.
        IsTFTimeAttack = true;
        ChangeState(State.AtkHero);
        Tran.LookAt(new Vector3(-1.3f, 0.083f, 122f));
    }
    //设置移动
    public override void ControlMoveAI(bool _isOpen)
    {
        if (moveState == 1)
        {
            // Only the walking phase forwards the toggle; in phases 0 and 2 the agent's enabled
            // state is left alone.
            moveNav.ChangeEnable(_isOpen);
        }
    }
    protected override void OnUpdate()
    {
        if (moveState == 2)
        {
            if (state == State.Die)//死亡状态
            {
                DieForTime();
                return;
            }
            if (RigidityJudge())//眩晕状态
            {
                return;
            }
            // If the target was lost, FindTarget binds the guide hero again.
            if(targetAI == null)
            {
                FindTarget();
            }
            Tran.LookAt(new Vector3(-1.3f, 0.083f, 122f));
            UpdateZombieSkillObj();
            AtkGuide();
            UpdateSkill();
        }
        else if(moveState == 1)
        {
            if (moveNav.IsArrived)
            {
                MoveAtk();
            }
        }
        else
        {
            UpdateZombieSkillObj();
            UpdateSkill();
        }
    }
    //指引动画
    void AtkGuide()
    {
        if (isSkill || tran == null)
        {
            return;
        }
        //检测技能状态，技能触发至技能完成期间，不进行攻击
        for (int i = 0; i < skillList.Count; i++)
        {
            ZombieSkillBase _skill = skillList[i];
            if (_skill.IsTrigger())
            {
                return;
            }
        }

        // Returns early only while the next attack time is still ahead and no immediate attack is
        // pending.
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

        // The interval is consumed even when the target is not a living AICardHero; in that case
        // no hit is made.
        AICardHero _ai = targetAI as AICardHero;
        if (_ai != null && _ai.Hp > 0)
        {
            PlayZombieATKSS();
            ChangeAnim(ZombieAnimType.attack);
            HarmMonomer(1);
        }
    }
    //kill僵尸
    public void CloseBody()
    {
        for (int i = skillList.Count - 1; i >= 0; i--)
        {
            skillList[i].Kill();
        }
        // Iterating a Transform visits only its direct children; the root object itself stays
        // active.
        foreach (Transform _t in tran)
        {
            _t.gameObject.SetActive(false);
        }
    }
    //寻找目标
    protected override void FindTarget()
    {
        // Keeps an existing target and only falls back to the guide hero when none is set.
        if (targetAI == null)
        {
            targetAI = GuideManager.Inst.cardHero;
        }
    }
    //失去目标
    protected override void AtkRun(bool _isLoss)
    {
    }
    protected override void OnManTriggerEnter(Collider _col)
    {
    }
    protected override void OnManTriggerExit(Collider _col)
    {
    }
    protected override void OnDieCommon()
    {
        ChangeAnim(ZombieAnimType.idle);
        OnDieCommonAll();
        moveState = 0;
        if (vertexUI != null)
        {
            UIProp.Inst.RecycleVertex(2, vertexUI.gameObject);
            vertexUI = null;
        }
    }
    public override void AnimPasue(bool _isPasue)
    {
        if (moveState > 0)
        {
            base.AnimPasue(_isPasue);
        }
    }
    public override void HPControl(float _num, bool _isAdd, bool rangeddamage = false, params DamageSource[] damageSources)
    {
        if (hp <= 0)
            return;
        if (_isAdd)
            hp += _num;
        else
        {
            // Ranged hits are reduced and melee hits increased by FarFrom(). With FarFrom 0.2, 100
            // ranged becomes 80 and 100 melee becomes 120.
            float baifenbi = rangeddamage? (1f - FarFrom()) : (1f + FarFrom());
            _num *= baifenbi;
            hp -= _num;
        }
        // The lower bound of 2500 out of 10000 holds hp above zero. The shown damage is still the
        // full scaled _num, even when the clamp absorbs part of it.
        hp = Mathf.Clamp(hp, hpMax * 0.25f, hpMax);
        UIProp.Inst.ShowDamage(true, Tran, _num, _isAdd, damageSources);
        ChangeHpUI();
    }
    public override void ChangeAtkTag(AtkZombieTagEnum _enum, bool _isAdd)
    {
        // Encouraging tags are ignored; every other tag goes to the base logic.
        if(_enum != AtkZombieTagEnum.encouraging)
        {
            base.ChangeAtkTag(_enum, _isAdd);
        }
    }
    public override void FireGathering(bool _isFire)
    {
    }
}
