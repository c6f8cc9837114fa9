/*
 * Runs one hero card unit: it loads the card's table row, builds its skills, derives combat stats
 * from table values plus skill bonuses, and drives three nested states for working, sleeping and
 * fighting. OnBorn calls OnBornCommon first, which looks up the table, sorts the three skill slots
 * and replaces the navigation component; Upgrade then sets level, order, hp and atk. While
 * fighting, StateAtk calls AtkUpdate each fixed step, which either looks for a zombie or advances
 * the End, Prepare, Run swing cycle, and each hit lands through HarmMonomer, at once, after a
 * delay or when a bullet arrives. The two strike lists hold zombies registered through
 * ControlStrike, split by melee and remote, and are emptied on death, on bunker appearance and
 * whenever the card leaves combat.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AICardHero : AIHuman
{
    /// <summary>
    /// Set from TCardReader.Lookup(id) in OnBornCommon. Rarity, Fun, HpAdd, the spotting length and
    /// the hit delays all read this row, so they only hold real values after the card is born.
    /// </summary>
    protected TCard cardTable;
    public TCard CardTable
    {
        get { return cardTable; }
    }
    /// <summary>
    /// Written only at the end of ChangeBehavior. ChangeCardBehavior compares against it to skip
    /// repeated requests, and FixedH and StateWork read it to tell whether the card is fighting.
    /// </summary>
    private CardBehaviorEnum myBehavior;
    public CardBehaviorEnum MyBehavior
    {
        get { return myBehavior; }
    }
    public int Rarity
    {
        get { return cardTable.Rarity; }
    }
    public int Fun
    {
        get { return cardTable.Fun; }
    }
    public bool IsMelee
    {
        // A Fun of 1 means melee and any other value is treated as ranged. This picks the scopeLen
        // slot, the attack path in AtkEnemy, the sound set and whether reflected damage is taken.
        get { return Fun==1; }
    }
    public virtual float HpAdd
    {
        // The table stores a whole-number percentage; with HpAdd 5 this returns 0.05, so FixedH
        // heals 5% of HPMax each second.
        get { return cardTable.HpAdd*0.01f; }
    }
    /// <summary>
    /// Id of the skill of Type 1 or 2 found by SkillType. Slots are read as Skill3, Skill1, Skill2,
    /// so when several qualify the last one read wins. It is passed to CardManage.ControlMapEffect
    /// on every behavior change.
    /// </summary>
    protected int skillBusiness;
    public int SkillBusiness
    {
        get { return skillBusiness; }
    }
    /// <summary>
    /// 卡牌主动技能
    /// </summary>
    protected List<HeroSkill> skillListAtk = new List<HeroSkill>();

    /// <summary>
    /// 手上是否有存活僵尸
    /// </summary>
    public bool handUp = false;

    /// <summary>
    /// 卡牌升级
    /// </summary>
    protected int level = 0;
    public int Level
    {
        get { return level; }
    }
    /// <summary>
    /// 卡牌阶级
    /// </summary>
    protected int order = 0;
    public int Order
    {
        get { return order; }
    }
    /// <summary>
    /// 卡牌攻击弹道类型
    /// </summary>
    protected string bulletDesignation = "card_normal_gun";

    /// <summary>
    /// 索敌范围
    /// </summary>
    protected float spottingLen;
    /// <summary>
    /// 攻击活动范围
    /// </summary>
    protected float scopeLen;
    /// <summary>
    /// 基础秒回生命值
    /// </summary>
    protected float restoreHp;
    /// <summary>
    /// 战斗初始位置
    /// </summary>
    public Vector3 atkInitPos;
    /// <summary>
    /// 导航移动
    /// </summary>
    protected MoveAI_Nav moveNav;
    #region 攻击 技能



    /// <summary>
    /// 是否达到最大攻击人数
    /// </summary>
    /// <param name="_isRemote">是否是远程</param>
    /// <param name="_ai">僵尸</param>
    /// <returns></returns>
    public virtual bool IsMaxStrike(bool _isRemote, AIZombies _ai)
    {
        // A zombie already in the list never counts as over the cap, so it keeps its place.
        // Otherwise the list is full when its count reaches the configured cap: with a cap of 3
        // and three entries, a fourth zombie gets true.
        List<AIZombies> list = _isRemote ? strikeManRemote : strikeManMelee;
        if (list.Contains(_ai)) return false;
        int maxNum = _isRemote ? config.cHeroStrikeRemote : config.cHeroStrikeMelee;
        return list.Count >= maxNum;
    }
    /// <summary>
    /// 近战攻击丧尸列表
    /// </summary>
    protected List<AIZombies> strikeManMelee = new List<AIZombies>();
    /// <summary>
    /// 远程攻击丧尸列表
    /// </summary>
    protected List<AIZombies> strikeManRemote = new List<AIZombies>();
    /// <summary>
    /// 控制攻击丧尸对象
    /// </summary>
    /// <param name="_ai"></param>
    /// <param name="_isAtk"></param>
    public virtual void ControlStrike(AIZombies _ai, bool _isAtk)
    {
        // The list is chosen by the zombie's own IsRemote flag. Adding a zombie that is already
        // present or removing one that is absent does nothing, so neither list holds duplicates.
        List<AIZombies> strike = _ai.IsRemote ? strikeManRemote : strikeManMelee;
        if (_isAtk && !strike.Contains(_ai)) strike.Add(_ai);
        else if (!_isAtk && strike.Contains(_ai)) strike.Remove(_ai);
    }

    /// <summary>
    /// 清空攻击丧尸队伍
    /// </summary>
    protected void ClearStrike()
    {
        strikeManMelee.Clear();
        strikeManRemote.Clear();
    }

    /// <summary>
    /// 最终攻速间隔
    /// </summary>
    public float FinalAtkInterval
    {
        get
        {
            // The three bonuses add to one multiplier before the call: bonuses of 0.2 and 0.1 with
            // no campfire skill give 1.3, which is passed along with the base atkSpd.
            return PublicFunction.Get_AtkInterval_OnAtkspdUp(atkSpd,1 + skill_atkSpd_32 + skill_atkSpd_48+ skill_atkSpd_Campfx);
        }
    }
    /// <summary>
    /// 工厂 破晓剑 攻速提升（绿）
    /// </summary>
    public float skill_atkSpd_32 = 0;
    /// <summary>
    /// 酒馆 失衡 攻速提升
    /// </summary>
    public float skill_atkSpd_48 = 0;
    /// <summary>
    /// 木乃依篝火被动加成
    /// </summary>
    protected float skill_atkSpd_Campfx
    {
        get
        {
            // Looked up by a linear search of skillListAtk on every read; a card without skill 59
            // adds 0.
            HeroSkill skill = GetHeroSkill(59);
            if (skill != null) return skill.Passive_59();
            return 0;
        }
    }
    public float GetAtkSpdUp
    {
        get
        {
            // Reciprocal of the same multiplier used by FinalAtkInterval: with a multiplier of
            // 1.25 this is 0.8. DelayedHarmMonomer uses it to shorten the hit delay of non-main
            // cards.
            return 1f / (1 + skill_atkSpd_32 + skill_atkSpd_48 + skill_atkSpd_Campfx);
        }
    }
    /// <summary>
    /// 卡牌闪避率
    /// </summary>
    public float Dodge
    {
        get
        {
            // While the mine flag is set this returns 1, so every roll in HPControl dodges and no
            // damage is taken.
            if (isSkill_dodge_31) return 1;
            // The three chances are combined as independent rolls: 0.2, 0.1 and 0 give 1 - 0.8 ×
            // 0.9 × 1 = 0.28.
            return 1-(1 - skill_dodge_20) * (1 - skill_dodge_46)*(1- skill_dodge_51);
        }
    }
    /// <summary>
    /// 卡牌概率触发技能（闪避，眩晕）
    /// </summary>
    public float skill_dodge_20 = 0;
    /// <summary>
    /// 防守加成 （远程卡牌闪避）
    /// </summary>
    public float skill_dodge_46 = 0;
    /// <summary>
    /// 娱乐家被动 卡牌闪避增加
    /// </summary>
    public float skill_dodge_51 = 0;
    /// <summary>
    /// 地雷开启中免疫僵尸攻击50a
    /// </summary>
    public bool isSkill_dodge_31 = false;

    /// <summary>
    /// 远程命中率（默认1）
    /// </summary>
    protected float hitRate = 1;
    /// <summary>
    /// 技能影响命中率（增益性）
    /// </summary>
    protected float hitRate_heroSkill_fx = 0;
    public void ChangeSkill_hitrate_fx(float _value)
    {
        // Adds rather than replaces, so repeated calls stack; passing a negative value takes some
        // back.
        hitRate_heroSkill_fx += _value;
    }
    /// <summary>
    /// 命中率
    /// </summary>
    public float HitRate
    {
        get
        {
            // The basic bonus adds to the base rate and the fx bonus scales the sum: base 1, basic
            // 0.1 and fx 0.2 give 1.1 × 1.2 = 1.32.
            return (hitRate + hitRate_heroSkill_basic) * (1 + hitRate_heroSkill_fx);
        }
    }
    /// <summary>
    /// 技能影响命中率生效最终效果（基础性）
    /// </summary>
    protected float hitRate_heroSkill_basic = 0;
    public void ChangeSkill_hitrate_basic(float _value)
    {
        // Adds to the basic part, so calls stack the same way as the fx part.
        hitRate_heroSkill_basic += _value;
    }
    /// <summary>
    /// 卡牌单次攻击的次数
    /// </summary>
    public virtual float AtkNum
    {
        get
        {
            // Base atk scaled by the summed bonuses: atk 100 with 0.1 and 0.2 gives 130.
            // HarmMonomer, the melee sweep and the counterattack in OnBeHurt all start from this
            // value.
            return atk * (1 + skill_atkNum_22 + skill_atkNum_32 + skill_atkNum_56_60_64_65);
        }
    }
    /// <summary>
    /// 沙滩被动buff
    /// </summary>
    public float skill_atkNum_22 = 0;
    /// <summary>
    /// 防守技能 穿透 提升攻击力
    /// </summary>
    public float skill_atkNum_32 = 0;
    /// <summary>
    /// 木乃依被动技能效果
    /// </summary>
    protected float skill_atkNum_56_60_64_65
    {
        get
        {
            // Each of the four passives is looked up on every read; a missing skill adds 0.
            HeroSkill wolf = GetHeroSkill(56);
            HeroSkill roman = GetHeroSkill(60);
            HeroSkill kingtut = GetHeroSkill(64);
            HeroSkill brind = GetHeroSkill(65);
            float atk_wolf = wolf == null ? 0 : wolf.Passive_56();
            float atk_roman = roman == null ? 0 : roman.Passive_60();
            float atk_kingtut = kingtut == null ? 0 : kingtut.Passive_64();
            float atk_brind = brind == null ? 0 : brind.Passive_65();
            return atk_wolf+ atk_roman+ atk_kingtut+ atk_brind;
        }
    }

    /// <summary>
    /// 移动速度技能增益
    /// </summary>
    protected float skill_speed_fx = 0;
    /// <summary>
    /// 卡牌速度
    /// </summary>
    public float Speed
    {
        get
        {
            // Base speed from the table scaled by the skill bonus: 3 with 0.2 gives 3.6.
            return speed * (1 + skill_speed_fx);
        }
    }

    /// <summary>
    /// 技能增益效果控制速度
    /// </summary>
    public void ChangeSkillSpeedFx(float _value)
    {
        // Replaces the bonus instead of adding to it, then pushes the new speed to moveNav, which
        // must already exist from OnBornCommon.
        skill_speed_fx = _value;
        moveNav.ChangeSpeed(Speed);
    }

    /// <summary>
    /// 旅馆技能恢复生命（)
    /// </summary>
    protected float skill_restoreHp_fx = 0;
    /// <summary>
    /// 旅馆技能恢复生命（)
    /// </summary>
    protected float skill_restoreHp_basic = 0;
    /// <summary>
    /// 卡牌秒回生命值  木乃依中存在田野被动53
    /// </summary>
    public float RestoreHp
    {
        get
        {
            // Basic regen adds to the table value and the fx bonus scales the sum: 2 + 1 with fx
            // 0.5 gives 4.5 hp, applied once a second by FixedH.
            return (skill_restoreHp_basic + restoreHp) * (1 + skill_restoreHp_fx);
        }
    }
    /// <summary>
    /// 技能影响秒回生命值（基础性）
    /// </summary>
    public void ChangeSkillRestoreHpBasic(float _value)
    {
        // Adds, so repeated calls stack.
        skill_restoreHp_basic += _value;
    }
    /// <summary>
    /// 技能影响秒回生命值（提升性）
    /// --------木乃依田野技能效果
    /// </summary>
    public void ChangeSkillRestoreHpFx(float _value)
    {
        // Replaces the previous bonus instead of adding to it.
        skill_restoreHp_fx = _value;
    }

    /// <summary>
    /// 技能受到伤害降低
    /// </summary>
    protected float skill_damageReduction_basic = 0;
    /// <summary>
    /// 卡牌受到伤害降低占比
    /// </summary>
    public float DamageReduction
    {
        get { return skill_damageReduction_basic; }
    }
    /// <summary>
    /// 伊兰斯生命之树卡牌受到伤害降低占比
    /// </summary>
    public void ChangeSkillDamageReductionBasic(float _value)
    {
        // Replaces the value. HPControl removes this share of incoming damage: 0.3 turns a 100 hit
        // into 70.
        skill_damageReduction_basic = _value;
    }

    /// <summary>
    /// 自身技能概率回复最大生命值
    /// </summary>
    protected float skill_killHpproBability = 0;
    /// <summary>
    /// 恢复生命几率
    /// </summary>
    public float KillHpproBability
    {
        get
        {
            return skill_killHpproBability;
        }
    }
    /// <summary>
    /// 技能概率回复最大生命值
    /// </summary>
    public void ChangeSkillHpproBability(float _value)
    {
        // Adds to the chance that HarmMonomer rolls when a target dies from a hit.
        skill_killHpproBability += _value;
    }

    /// <summary>
    /// 技能攻击丧尸减速
    /// </summary>
    protected float skill_attackSlowDown_basic = 0;
    /// <summary>
    /// 攻击丧尸减速
    /// </summary>
    public float AttackSlowDown
    {
        get { return skill_attackSlowDown_basic; }
    }
    /// <summary>
    /// 技能影响修改卡牌攻击丧尸减速
    /// </summary>
    /// <param name="_value"></param>
    public void ChangeAttackSlowDownBasic(float _value)
    {
        // Replaces the chance that HarmMonomer rolls to slow a zombie it hits.
        skill_attackSlowDown_basic = _value;
    }

    /// <summary>
    /// 队长被动58攻击提升（次数）
    /// </summary>
    public float fightBack = 0;
    /// <summary>
    /// 卡牌技能被动1战斗后概率飞起
    /// </summary>
    public bool isShot = false;
    /// <summary>
    /// 卡牌技能被动1飞起的伤害值
    /// </summary>
    public float shotAtkNum = 0;
    /// <summary>
    /// 卡牌技能被动4（普通僵尸伤害提升）
    /// </summary>
    public bool isNormal = false;
    /// <summary>
    /// 卡牌技能被动4（普通僵尸伤害提升百分比）
    /// </summary>
    public float normalNum = 0;
    /// <summary>
    /// 卡牌技能被动9对boss伤害有概率触发
    /// </summary>
    public bool isBoss = false;
    /// <summary>
    /// 卡牌技能被动9对boss伤害
    /// </summary>
    public float skill_damage_fx_boss = 0;
    /// <summary>
    /// 卡牌技能被动26，射击伤害有范围爆炸
    /// </summary>
    public float skill_damage_fx_boom = 0;
    /// <summary>
    /// 卡牌技能被动10下压丧尸三秒
    /// </summary>
    public float downProbability = 0;
    #endregion
    /// <summary>
    /// The zombie this card is attacking. Spotting and IsTagetAIZombie set it; RidAtkTargetrAI and
    /// StateAtk clear it when the target is lost or combat ends.
    /// </summary>
    public AIZombies targetAI = null;

    protected bool isDie = false;
    /// <summary>
    /// Fixed speed used by SetWalkSpeed outside combat, in place of Speed.
    /// </summary>
    private float walkSpeed = 1.5f;
    public float skillSubTime = 1;

    /// <summary>
    /// Set when StateWork sends the card to fight on its own, so StateAtk.OnEnter knows not to
    /// teleport it to its combat point.
    /// </summary>
    private bool isWorkToAtk = false;
    public bool IsRest = false;
    public bool isSkill = false;
    /// <summary>
    /// Defaults to true. It is passed to moveNav.Born and to bullets, and it decides death handling
    /// in OnBeHurt, strike clearing in HPControl, hit-delay scaling and how far a ranged card
    /// tolerates a target moving out of range.
    /// </summary>
    protected bool isMain = true;

    public bool IsMain
    {
        get { return isMain; }
    }
    /// <summary>
    /// Effect point named Dummy001, found only for the card ids listed in OnBornCommon. When set,
    /// RemoteAtk fires from it and adds a muzzle effect.
    /// </summary>
    protected Transform atkEffectTran;

    protected override void OnBorn()
    {
        // OnBornCommon must come first: it creates moveNav, used on the last line, and sets speed,
        // which Speed reads.
        OnBornCommon();

        moveAI = gameObject.GetComponent<MoveAI>();
        // Reuses an existing MoveAI component and adds one only when none is present.
        if (moveAI == null) moveAI = gameObject.AddComponent<MoveAI>();
        moveAI.moveSpeed = Speed;

        moveNav.ChangeEndbleJump(false);
    }
    protected virtual void OnBornCommon()
    {
        cardID = id;
        // Cards 16 and 29 fire arrows; every other card uses the gun projectile.
        bulletDesignation = id == 16 || id == 29 ? "card_normal_arrow" : "card_normal_gun";
        cardTable = TCardReader.Lookup(id);
        speed = cardTable.Speed;
        atkSpd = cardTable.AtkSpeed;
        atkRange = cardTable.AtkLen;
        vertexUI = UIProp.Inst.GetVertex(1, Tran, 2);
        // The slot order decides the order of skillListAtk, which is the order IsAtkTime checks
        // for triggers, and which Type 1 or 2 skill ends up in skillBusiness.
        SkillType(cardTable.Skill3);
        SkillType(cardTable.Skill1);
        SkillType(cardTable.Skill2);
        BindingColTools(Tran);
        // Removes any previous navigation component before adding a fresh one, so moveNav refers
        // to a component that Born has set up for this life of the card.
        if (gameObject.GetComponent<MoveAI_Nav>() != null) Destroy(gameObject.GetComponent<MoveAI_Nav>());
        moveNav = gameObject.AddComponent<MoveAI_Nav>();
        moveNav.Born(IsMain);
        moveNav.ChangeSpeed(Speed);
        // The Animator sits on the first grandchild; SpecialHandling_Attack later points anim at
        // another child for cards 22 and 25.
        anim = tran.GetChild(0).GetChild(0).GetComponent<Animator>();
        // Must run after anim is assigned, because it reads the clip lengths from anim's
        // controller.
        GetAttackTime();
        vertexUI.gameObject.SetActive(false);

        spottingLen = cardTable.SpottingLen;
        // Slot 0 of config.cardLen is the melee range and slot 1 the ranged one.
        scopeLen = config.cardLen[IsMelee?0:1];
        DebugGame.Log("卡牌索敌范围"+spottingLen.ToString());
        // Cards whose effect point is found by name under their model; for any other id
        // atkEffectTran stays null and bullets start from an offset of the body.
        List<int> fieIDList = new List<int>();       //一定在Card/Dummy001上的特效卡牌
        fieIDList.Add(15);
        fieIDList.Add(16);
        fieIDList.Add(17);
        fieIDList.Add(28);
        fieIDList.Add(31);
        fieIDList.Add(32);
        fieIDList.Add(36);
        if (fieIDList.Contains(id))
        {
            FindEffect(tran);
        }
    }
    /// <summary>
    /// Depth-first search for a transform named Dummy001. The first match in child order is kept,
    /// and the guard at the top stops further matching once one is found.
    /// </summary>
    protected void FindEffect(Transform _tran)
    {
        if (atkEffectTran != null) return;
        if (_tran.name == "Dummy001")
        {
            atkEffectTran = _tran;
            return;
        }
        if (_tran.childCount > 0)
        {
            foreach (Transform child in _tran)
            {
                FindEffect(child);
            }
        }
    }
    /// <summary>
    /// 切换行走速度
    /// </summary>
    /// <param name="_walk"></param>
    public void SetWalkSpeed(bool _walk)
    {
        // Outside combat the fixed walk speed is used, in combat the buffed Speed; both movers get
        // the same value.
        float speed = _walk ? walkSpeed : Speed;
        moveAI.moveSpeed = speed;
        moveNav.ChangeSpeed(speed);
    }
    /// <summary>
    /// 记录卡牌技能类型重新变更
    /// </summary>
    /// <param name="_skillID"></param>
    protected virtual void SkillType(int _skillID)
    {
        // A skill id of 0 marks an empty slot. Type 1 and 2 skills are only recorded by id, while
        // every other type becomes a HeroSkill bound to this card.
        if (_skillID == 0) return;
        TCardSkill tCard = TCardSkillReader.Lookup(_skillID);
        if (tCard.Type == 1 || tCard.Type == 2)
        {
            skillBusiness = _skillID;
        }
        else
        {
            skillListAtk.Add(new HeroSkill(this, TCardSkillReader.Lookup(_skillID)));
        }
    }

    public void Upgrade(HeroAttribute _a)
    {
        // Recomputes level, hp and atk from the given attribute record and passes the new order to
        // every skill.
        DebugGame.Log("卡牌：" + id + "  阶级：" + _a.order + "     等级：" + _a.level + "  余下碎片：" + _a.remainder + "   " + HPMax + "   " + atk + "  " + cardTable.HPBasic);
        level = _a.level;
        int order = _a.order;
        // A negative order is treated as 0.
        if (order <= 0) order = 0;
        float hpMax_level = 1;//卡牌等级增益(卡牌生命值)
        // Writes the new maximum into hpMax_level and the new attack straight into the atk field.
        CardManage.Inst.GetAICardHeroAttrValue(_a, cardTable, out hpMax_level, out atk);
        // The first upgrade, while hpMax is still 0, fills hp to the maximum. Later upgrades raise
        // hp only by the gain: hp 80 of 100 raised to a maximum of 120 becomes 100, and a smaller
        // new maximum adds nothing.
        if (this.hpMax > 0)
        {
            hp += Mathf.Max(0, hpMax_level - this.hpMax);   //升级提示血量
            this.hpMax = hpMax_level;                   //生命值加成（阶级级别）
        }
        else
        {
            this.hpMax = this.hp = hpMax_level;          //生命值加成（阶级级别）
        }
        hpMaxFx = 1f / hpMax;
        // The hp bar is refreshed only when the card is not at full health.
        if (hp < HPMax)
        {
            ChangeHpUI();
        }
        DebugGame.Log("卡牌基本属性   " + order + "  " + (level == 0 ? 1 : TCardUPReader.Lookup(level).Atk) + "  " + atk + "  " + hp + "  " + HPMax);
        this.order = order;
        // Runs after this.order is stored, so each skill sees the same clamped order.
        foreach (var skill in skillListAtk)
        {
            skill.Upgrad(this.order);
        }
    }
    /// <summary>
    /// Linear search returning the first skill with a matching Id, or null when the card lacks it.
    /// </summary>
    private HeroSkill GetHeroSkill(int _skillId)
    {
        for (int i = 0; i < skillListAtk.Count; i++)
        {
            if (skillListAtk[i].Id == _skillId) return skillListAtk[i];
        }
        return null;
    }
    public override void HourToBroadcast(float _h)
    {
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
    }
    protected void Rigidity()
    {
        // Ends a stun once rigidityTime has passed since rigidityCurrentT. Leaving the state in
        // Prepare means the next AtkUpdate with a target takes the Prepare branch of AtkEnemy and
        // delivers a hit, and without a target AtkLast holds the card until that window has
        // passed.
        if (isRigidity && TimeManager.TimeTime - rigidityCurrentT > rigidityTime)
        {
            isRigidity = false;
            ControlMoveAI(true);
            CardChangeAnim(AnimType.walk);
            ChangeAtkState(ProcessState.Prepare);
        }
    }
    private float hTime = 0;
    /// <summary>
    /// 用秒和百分比值去计算恢复生命值
    /// </summary>
    protected void FixedH()
    {
        // Regeneration runs while fighting, or in any module other than the town. Dead cards skip
        // it.
        if (myBehavior == CardBehaviorEnum.fighting || GameProp.Inst.FunModule != FunModuleEnum.TheTown)
        {
            if (hp <= 0) return;
            // Heals at most once per second; hTime starts at 0, so the first call heals at once.
            if (TimeManager.TimeTime - hTime > 1)
            {
                hTime = TimeManager.TimeTime;
                // Both heals go through HPControl with _isAdd true, so dodge and damage reduction
                // do not apply and hp is clamped to hpMax.
                HPControl(HPMax * HpAdd, true);
                HPControl(RestoreHp, true);
            }
        }
    }

    public override void ControlMoveAI(bool _isOpen)
    {
        // Only toggles the navigation agent; RunAtkOrDaily calls the base version directly to
        // reach the other mover.
        moveNav.ChangeEnable(_isOpen);
    }
    public virtual void ChangeMoveTarget(Vector3 _ve)
    {
        if (moveNav != null)
        {
            moveNav.ChangeTarget(_ve);
        }
    }
    protected override void FindWayAtk()
    {
        // Every active skill ticks first; then the card moves on to the next path point once it
        // has reached the current one.
        foreach (var item in skillListAtk)
        {
            item.Update();
        }
        if (IsReach && findWayName.Count > 0)
        {
            NextFindWay();
        }
    }
    #region 攻击状态处理

    public bool IsTagetAIZombie(Transform _tran)
    {
        // The target is replaced only on success; a failed lookup leaves the previous target in
        // place.
        AIZombies _ai = AIManager.Inst.GetTagetAIZombie(Tran, _tran, true);
        bool result = _ai != null;
        if (_ai != null)
        {
            targetAI = _ai;
        }
        return result;
    }
    #endregion
    public override void BeRigidity(float _timer)
    {
        base.BeRigidity(_timer);
        // A stunned card also stops its navigation; Rigidity turns it back on when the stun ends.
        ControlMoveAI(false);
    }

    /// <summary>
    /// 卡牌生命值变化（闪避、伤害降低）
    /// </summary>
    public override void HPControl(float _num, bool _isAdd,bool rangeddamage = false, params DamageSource[] damageSources)
    {
        // Only damage is rolled against Dodge. A dodged hit returns before the statistics call, so
        // it is not recorded.
        if (!_isAdd && UnityEngine.Random.Range(0f, 1f) < Dodge) return;
        if (_isAdd)
        {
            hp += _num;
        }
        else
        {
            // Damage is scaled by the remaining share: 100 with a reduction of 0.3 takes 70 hp.
            hp -= _num * (1 - DamageReduction);
        }
        hp = Mathf.Clamp(hp, 0, hpMax);
        ChangeHpUI();
        // Only a main card that drops to 0 empties its strike lists.
        if (IsMain&&hp <= 0)
        {           //卡牌死亡清空攻击列表
            ClearStrike();
        }
        // The statistic records the raw damage passed in, before reduction.
        if (!_isAdd) StatisticManager.Inst.AddData(StatisticType.CardDefence, (long)_num, id);
    }
    /// <summary>
    /// Earliest time the next normal attack may start, kept by IsAtkTime.
    /// </summary>
    private float atkStateTime = 0;
    public bool IsAtkTime()
    {
        // Any skill that reports a trigger for the current target blocks the normal attack for
        // this call.
        foreach (var item in skillListAtk)
        {
            if (item.IsTrigger(targetAI))
            {
                return false;
            }
        }
        if (TimeManager.TimeTime < atkStateTime) return false;
        // After a pause longer than one interval the next slot is counted from now, otherwise from
        // the previous slot, so a steady rhythm is kept. With interval 1 and a slot at 10, a call
        // at 10.4 sets 11, and a call at 12.5 sets 13.5.
        if (TimeManager.TimeTime - atkStateTime > FinalAtkInterval) atkStateTime = FinalAtkInterval + TimeManager.TimeTime;
        else atkStateTime = FinalAtkInterval + atkStateTime;
        return true;
    }
    /// <summary>
    /// 卡牌技能对单体伤害的影响
    /// </summary>
    public void HarmMonomer(AIZombies _ai, float _harm = 1f, params DamageSource[] damageSources)
    {
        if (AIManager.Inst.IsCanAtkAIZombie(_ai) == false) return;
        // Damage is _harm × AtkNum, raised by normalNum against Type 0 and by the boss bonus
        // against Types 1 and 2: AtkNum 100, _harm 1 and normalNum 0.5 on a Type 0 zombie deal
        // 150.
        float harm = _harm * AtkNum * (isNormal && _ai.Type == 0 ? 1 + normalNum : 1) * (isBoss && (_ai.Type == 1 || _ai.Type == 2) ? 1 + skill_damage_fx_boss : 1);
        // BeHurt returns the damage sent back to the attacker, which is handled at the end of this
        // method.
        float hurt = _ai.BeHurt(harm, false,damageSources);
        StatisticManager.Inst.AddData(StatisticType.CardDamage, (long)harm, CardID);
        // A successful roll tags the zombie for the skill 61 slow and refreshes its slow timer.
        if (UnityEngine.Random.Range(0f, 1f) < AttackSlowDown)
        {
            DebugGame.LogError("卡牌技能被动61——概率降低受到攻击的敌人20％的移动速度——" + AttackSlowDown);
            _ai.ChangeAtkTag(AtkZombieTagEnum.heroSkill61, true);
            _ai.UpdateSlowDownHeroTime();
        }
        // The kill check runs after the damage, so a killing blow may heal 10% of HPMax; a
        // surviving target may instead be knocked down for 3 seconds.
        if (_ai.IsDie)
        {
            if (UnityEngine.Random.Range(0f, 1f) < KillHpproBability)
            {
                HPControl(HPMax * 0.1f, true);
                DebugGame.LogError("卡牌技能被动52——击杀敌人时概率回复10％生命值——" + HPMax * 0.1f);
            }
        }
        else
        {
            if (UnityEngine.Random.Range(0f, 1f) < downProbability)
            {
                _ai.BeRigidity(3f);
            }
        }
        
        // Only melee cards take the reflected damage, and it goes through BeHurt like any other
        // hit.
        if (hurt > 0)
        {
            DebugGame.Log("丧尸受到反伤" + hurt);
            if (IsMelee) BeHurt(hurt, false);
        }
    }
  /// <summary>
  /// 延迟后对单体造成伤害
  /// </summary>
  /// <param name="isSkill">是否是技能攻击</param>
  /// <param name="_ai">指定攻击的ai</param>
  /// <param name="_harm">技能伤害系数</param>
  /// <param name="damageSources">伤害源</param>
    public void DelayedHarmMonomer(bool isSkill, AIZombies _ai, float _harm = 1f, params DamageSource[] damageSources)
    {
        if (AIManager.Inst.IsCanAtkAIZombie(_ai) == false) {
            return;
        }
        // The delay comes from the table, one value for skills and another for normal attacks.
        float num = isSkill ? cardTable.Skikill : cardTable.Atkkill;
        if (num > 0)
        {
            // Non-main cards shorten the delay by their attack speed: 0.5 seconds with a
            // multiplier of 1.25 becomes 0.4.
            if (!isMain) num *= GetAtkSpdUp;
            SeqCallback seqCallback = new SeqCallback();
            // HarmMonomer checks again that the target can be attacked when the callback runs, so
            // a zombie that died in the meantime is skipped.
            seqCallback.GetSeq(num, () => HarmMonomer(_ai, _harm, damageSources));
        }
        else HarmMonomer(_ai, _harm, damageSources);
    }
    public void HarmMonomer(Transform _tran, float _harm = 1f)
    {
        // The hit transform must carry ColTools; otherwise nothing happens.
        ColTools tools = _tran.GetComponent<ColTools>();
        if (tools == null) return;
        AIZombies _ai = tools.ai as AIZombies;

        if (AIManager.Inst.IsCanAtkAIZombie(_ai) == false) return;
        // Hits from a transform are treated as skill hits from the hero and use the skill delay.
        DelayedHarmMonomer(true, _ai, _harm, DamageSource.Hero);
    }
    public void BeKnockDownZombie(Transform _tran, float _timer)
    {
        ColTools tools = _tran.GetComponent<ColTools>();
        if (tools == null) return;
        AIZombies _ai = tools.ai as AIZombies;
        if (_ai == null) return;
        _ai.BeRigidity(_timer);
    }
    public void HarmMonomer(float _harm = 1f)
    {
        // Does nothing when there is no current target.
        if (targetAI != null) HarmMonomer(targetAI, _harm, DamageSource.Hero);
    }
    protected override float OnBeHurt(float _damage)
    {
        // A non-main card that is already at 0 hp switches to Die; in the temp camp it returns 0
        // at once, skipping the counter roll.
        if (hp <= 0 && !IsMain)
        {
            ChangeState(EmployeeActivityEnum.Die);
            if (GameProp.Inst.IsTempCamp)
            {
                return 0;
            }
        }
        // On a successful roll the card's own AtkNum is returned to the base class's hurt handling
        // as the counterattack.
        if (UnityEngine.Random.Range(0f, 1f) < fightBack)
        {
            DebugGame.LogError("卡牌技能被动——反击触发——" + fightBack);
            return AtkNum;
        }
        return 0;
    }
    public void RemoteAtk(AIZombies _ai, float _harm, bool _isParabola)
    {
        // The bullet starts at the Dummy001 point when one was found, otherwise a little in front
        // of the body and about 1.15 units up.
        BulletRemote bullet = EffectManager.Inst.CreatEffect(ABProjectEnum.resource_prefab_effect, bulletDesignation, atkEffectTran != null ? atkEffectTran.position : Tran.position + Tran.forward * 0.0663f + Vector3.up * 1.152f).AddComponent<BulletRemote>();
        if (atkEffectTran != null)
        {
            EffectManager.Inst.CreatEffect(ABProjectEnum.resource_prefab_effect_heroskill, "Common_begin", atkEffectTran.position, 1.2f).transform.rotation = Quaternion.Euler(DAnalysisMethod.Inst.GetInspectorRotationValueMethod(tran));
        }
        // The target position is taken when the bullet is fired, so the splash is centred there
        // even if the zombie moves.
        Vector3 _targetPos = _ai.Tran.position;
        bullet.Born(Tran, isMain, _targetPos, () =>
        {
            // On arrival the main target takes a normal hit; with a splash bonus, each eligible
            // zombie within 3 units of the impact point takes a hit with the bonus as its
            // multiplier, and no zombie, the main target included, is left out.
            HarmMonomer(_ai, _harm);

            if (skill_damage_fx_boom > 0)
            {
                List<Transform> tranList = RangeDetector.Inst.Sphere(_targetPos, 3f, LayerMask.GetMask(GameLayer.Zombie.ToString()));
                DebugGame.LogError("卡牌技能27" + _targetPos + "   " + tranList.Count);
                foreach (var target in tranList)
                {
                    AIZombies ai2 = AIManager.Inst.GetTagetAIZombie(Tran, target, true);
                    if (ai2 != null && ai2.AtkTag != AtkZombieTagEnum.noOrdinary && !ai2.IsRebel)
                    {
                        HarmMonomer(ai2, skill_damage_fx_boom, DamageSource.Hero);
                    }
                }
            }
        },
        _isParabola);
        // Bullets are drawn three times larger in the instance port.
        bullet.transform.localScale = Vector3.one * (GameProp.Inst.IsInstancePort ? 3 : 1);
    }

    public void RunAtkOrDaily(bool _isAtk)
    {
        // True switches to combat movement: the nav agent may jump and loop, and the base mover is
        // turned off. False does the opposite.
        moveNav.ChangeEndbleJump(_isAtk);
        moveNav.ChangeLoop(_isAtk);
        base.ControlMoveAI(!_isAtk);
    }

    public override void BunkerAppearPre()
    {
        
    }
    public override void BunkerAppear()
    {
        // A bunker appearing empties both strike lists.
        ClearStrike();
    }

    /// <summary>
    /// 0 means no outside control. While taken over it is 1 if the nav agent was on beforehand and
    /// 2 if it was off; StateAtk skips AtkUpdate while it is not 0.
    /// </summary>
    protected int controlState = 0;
    public void ControlAgent(bool _isEnter)
    {
        if (_isEnter)
        {
            controlState = moveNav.IsAgent ? 1 : 2;
            moveNav.ChangeEnable(false);
        }
        else
        {
            // The agent is turned back on only if it was on when control began.
            if (controlState == 1) moveNav.ChangeEnable(true);
            controlState = 0;
        }
    }

    /// <summary>
    /// 评分状态终点标识下标
    /// </summary>
    private int bite = 1;
    /// <summary>
    /// 卡牌休息跳点
    /// </summary>
    private int restIndex = -1;
    /// <summary>
    /// 卡牌休息寻找跳点 true 为下一跳  false 为返回上一跳
    /// </summary>
    /// <param name="_isUp"></param>
    /// <returns></returns>
    private bool BreakPoint(bool _isUp)
    {
        // Each call acts only after the base mover has arrived. Moving up goes to the next child,
        // moving down to the previous one, and the method returns true once it runs off the end:
        // on a path of three points, calls going up target 0, 1 and 2 and then return true.
        Transform path = MapManager.Inst.path.Find("Card/door/" + GetBiteStr);
        if (moveAI.isArrived)
        {
            if (_isUp)
            {
                if (restIndex >= path.childCount) return true;
                restIndex++;
                if (restIndex >= path.childCount) return true;
                moveAI.ChangeTarget(path.GetChild(restIndex).position);
            }
            else
            {
                if (restIndex < 0) return true;
                restIndex--;
                if (restIndex < 0) return true;
                moveAI.ChangeTarget(path.GetChild(restIndex).position);
            }
            // Each step walks with the base mover in daily mode.
            RunAtkOrDaily(false);
            CardChangeAnim(AnimType.walk);
        }
        return false;
    }
    private string GetBiteStr
    {
        get
        {
            // The enum name followed by the slot, so slot 2 gives "card_2".
            return PathStr.card.ToString() + "_" + bite.ToString();
        }
    }
    private string GetBiteStrAtk
    {
        get
        {
            // Ranged cards share a single combat point instead of their slot point.
            if (!IsMelee) return "cardidle_99";
            return GetBiteStr;
        }
    }
    public override void OnTriggerEnter(Collider _col)
    {
        base.OnTriggerEnter(_col);
        // A collider counts as a stair by its tag or its name.
        if (_col.tag == "stair" || _col.name == "stair")
        {
            ChangeAnim(AnimType.stair);
        }
    }
    public override void OnTriggerExit(Collider _col)
    {
        base.OnTriggerExit(_col);
        if (_col.tag == "stair" || _col.name == "stair")
        {
            ChangeAnim(AnimType.stairup);
        }
    }

    /// <summary>
    /// 卡牌初始化出生地点
    /// </summary>
    /// <param name="_e"></param>
    /// <param name="_workRoom"></param>
    public void LateBornPos(CardBehaviorEnum _e, int _workRoom)
    {
        workRoom = _workRoom;
        // Computes the slot first, because GetBiteStr depends on it.
        bite = CardManage.Inst.GetCardRoomSlotIndex(_workRoom, ID)+1;
        DebugGame.LogError(tran.name + "卡牌初始化出生" + _workRoom + "  " + bite);
        // Entry and exit points start out the same, and the card is placed and rotated at that
        // point of its work room.
        startStr = endStr = GetBiteStr;    //初始随机进出口位置一样
        Tran.position = GetFindWayPos(endStr, roomID = _workRoom);
        Tran.rotation = Quaternion.Euler(GetFindWayRotation(endStr, roomID));
        ChangeSkin(_e == CardBehaviorEnum.fighting);
        ChangeBehavior(_e);
    }
    /// <summary>
    /// 卡牌改变状态
    /// </summary>
    /// <param name="_e"></param>
    /// <param name="_workRoom"></param>
    public void ChangeCardBehavior(CardBehaviorEnum _e, int _workRoom)
    {
        int _bite = CardManage.Inst.GetCardRoomSlotIndex(_workRoom, ID) + 1;
        // Nothing changes when the behavior, room and slot all match what the card already has.
        if (_e == myBehavior && workRoom == _workRoom && bite == _bite) return;
        workRoom = _workRoom;
        bite = _bite;
        DebugGame.Log("卡牌更改状态" + _e + "  " + myBehavior+"  "+ _workRoom + "  " + bite);
        // A card leaving standby starts again from the office point of room 0.
        if (myBehavior == CardBehaviorEnum.standby && _e != myBehavior)    //备战变更工作或者战斗时
        {
            startStr = endStr = PathStr.office.ToString();
            Tran.position = GetFindWayPos(endStr, roomID = 0);
            Tran.rotation = Quaternion.Euler(GetFindWayRotation(endStr, roomID));
        }
        // During the guide the card is moved to a fixed point.
        if (GameProp.Inst.isGuide) tran.position = new Vector3(9.91f, 0.08f, 111.02f);//引导pos
        // A room of -1 hides the card's vertex UI.
        if (_workRoom == -1 && vertexUI != null) vertexUI.gameObject.SetActive(false);
        ChangeBehavior(_e);
    }
    /// <summary>
    /// 改变后续状态
    /// </summary>
    /// <param name="_e"></param>
    protected void ChangeBehavior(CardBehaviorEnum _e)
    {
        // Standby maps to Sleep, work to Work, fighting to Atk and array to Fire.
        switch (_e)
        {
            case CardBehaviorEnum.standby:
                ChangeState(EmployeeActivityEnum.Sleep);
                break;
            case CardBehaviorEnum.work:
                ChangeState(EmployeeActivityEnum.Work);
                break;
            case CardBehaviorEnum.fighting:
                ChangeState(EmployeeActivityEnum.Atk);
                break;
            case CardBehaviorEnum.array:
                ChangeState(EmployeeActivityEnum.Fire);
                break;
        }
        // Written after the state switch, so a state's OnEnter still reads the previous behavior.
        myBehavior = _e;
        CardManage.Inst.ControlMapEffect(skillBusiness,id,myBehavior);
    }
    protected override void ChangeState(EmployeeActivityEnum _state,bool bolt = false)
    {
        // Calls the base ChangeState first, then stores the new activity in wu. Fire and Exit both
        // enter StateExit; Die and any other value enter no state here but still set walking
        // speed.
        ChangeState();
        wu = _state;
        switch (wu)
        {
            case EmployeeActivityEnum.Work:
                MyStateManager.TranslateTo<StateWork>(this);
                break;
            case EmployeeActivityEnum.Sleep:
                MyStateManager.TranslateTo<StateSleep>(this);
                break;
            case EmployeeActivityEnum.Atk:
                MyStateManager.TranslateTo<StateAtk>(this);
                break;
            case EmployeeActivityEnum.Fire:
                MyStateManager.TranslateTo<StateExit>(this);
                break;
            case EmployeeActivityEnum.Exit:
                MyStateManager.TranslateTo<StateExit>(this);
                break;
            default:
                break;
        }
        // Every state but Atk moves at walking speed.
        SetWalkSpeed(wu != EmployeeActivityEnum.Atk);
    }
    protected override void OnDie()
    {
        base.OnDie();
        DebugGame.LogError("卡牌死亡");
        // Each skill gets its pre-exit call; card 21 also resets its texture offset.
        foreach (var item in skillListAtk)
        {
            item.ExitPre();
        }
        if(id == 21)
        {
            Skill21Switch(false);
        }
    }
    protected override void OnExit()
    {
        // Skills are shut down, the object goes back to the pool, the vertex UI is recycled and
        // the manager is told the card's work ended; the navigation component is destroyed last,
        // and OnBornCommon makes a new one.
        ClearSkillList();
        ObjectPool.GetInstance().RecycleObj(Tran.gameObject, false);
        UIProp.Inst.RecycleVertex(1, vertexUI.gameObject);
        CardManage.Inst.ArrayWorkHeroEnd(id);
        Destroy(moveNav);
    }
    protected void ClearSkillList()
    {
        foreach (var item in skillListAtk)
        {
            item.Exit();
        }
        skillListAtk.Clear();
    }

    /// <summary>
    /// 卡牌复活
    /// </summary>
    public void Resurrection()
    {
        tran.gameObject.SetActive(true);
        // OnBorn reruns the whole setup: table lookup, skill list, a fresh navigation component
        // and animator. After it, the card is put in daily movement with empty strike lists.
        OnBorn();
        RunAtkOrDaily(false);
        BunkerAppear();
    }

    protected override void UpdateEmoj()
    {
    }

    #region 攻击状态
    /// <summary>
    ///卡牌特殊情况下需要重写的数值  
    /// </summary>
    protected ProcessState atkState = ProcessState.End;
    public void ChangeAtkState(ProcessState _atkState)
    {
        atkState = _atkState;
    }
    public void ChangeAtkStateLateEnd()
    {
        // Ends the attack state one interval plus 0.5 seconds later, and only if no new target was
        // found meanwhile: with an interval of 1 this waits 1.5 seconds.
        DoTweenManager.Inst.DelayCallback(FinalAtkInterval + 0.5f, () =>
        {
            if (targetAI == null)
            {
                ChangeAtkState(ProcessState.End);
            }
        });
    }
    public void GetAttackTime()
    {
        // Length of the clip named after AtkAnim, or 0 when the controller has no such clip.
        atkAnimPlayTime = GetAnimationTime(AtkAnim);
    }
    protected float atkAnimPlayTime = 0;
    /// <summary>
    /// Swing length used for the current attack, capped at the attack interval by AtkEnemy.
    /// </summary>
    protected float atkAnimPlayTimeCur = 0;
    /// <summary>
    /// 丧尸攻击准备
    /// </summary>
    protected float atkStartTime = 0;
    /// <summary>
    /// Set once the target is within AtkRange × config.cardAtkSpot and cleared only beyond
    /// AtkRange. With range 2 and a factor of 0.8 the card starts attacking under 1.6 and stops
    /// over 2.
    /// </summary>
    protected bool isAtkEenter = false;
    public AnimType AtkAnim
    {
        get
        {
            // Cards for which AttackType is true use the attack clip; the listed exceptions use
            // attack1.
            if (AttackType()) return AnimType.attack;
            return AnimType.attack1;
        }
    }
    public virtual void AtkUpdate()
    {
        // Nothing happens while a skill is running; without a target the card looks for one,
        // otherwise it attacks.
        if (isSkill) return;
        if (targetAI == null)
        {
            AtkSpotting();
            return;
        }
        AtkEnemy();
    }

    private void AtkSpotting()
    {
        // A swing still in progress is finished first; then the card heads back to its combat home
        // point and looks for a target.
        if (AtkLast()) return;
        if (moveNav.tagerVe3 != atkInitPos) moveNav.ChangeTarget(atkInitPos);
        Spotting();
        if (targetAI == null)
        {
            if (!moveNav.IsArrived)
            {
                if (moveNav.IsLoop == false) moveNav.ChangeEnable(true);
                // With no target, the animation follows the distance to home: run at 0.5 or more,
                // walk from 0.1 to 0.5, and attack idle under 0.1.
                float dist = Vector3.Distance(tran.position, atkInitPos);
                AnimType At = AnimType.run;
                if (dist < 0.1f) At = AnimType.attackIdle;
                else if (dist < 0.5f) At = AnimType.walk;
                CardChangeAnim(At, true);
            }
            else CardChangeAnim(AnimType.attackIdle, true);
        }
    }
    /// <summary>
    /// 普通攻击动画是否播放完毕
    /// </summary>
    protected bool AtkLast(bool _isNav = true)
    {
        bool isPrepare = atkState == ProcessState.Prepare;
        bool isRun = atkState == ProcessState.Run;
        if (isPrepare || isRun)
        {
            // Prepare ends once the swing length has passed after atkStartTime, Run ends at
            // atkStartTime. Returns true while either is still counting, so the caller does
            // nothing else.
            if ((isPrepare && TimeManager.TimeTime > atkAnimPlayTimeCur + atkStartTime) || (isRun && TimeManager.TimeTime > atkStartTime))
            {
                ChangeAtkState(ProcessState.End);
                if (_isNav) moveNav.ChangeEnable(true);
            }
            else if (isPrepare && TimeManager.TimeTime > atkStartTime && !AttackType()) CardChangeAnim(AnimType.attack2, true);
            return true;
        }
        return false;
    }
    /// <summary>
    /// 索敌时间间隔
    /// </summary>
    protected float findTime = 0;
    protected virtual void GetFindTime()
    {
        // Searches for targets at most every 0.25 seconds.
        findTime=TimeManager.TimeTime+0.25f;
    }
    public virtual void Spotting(bool _isWall = false)
    {
        if (TimeManager.TimeTime > findTime)
        {
            GetFindTime();
            // Collects zombies within spottingLen of the card on the zombie layer.
            List<Transform> list = RangeDetector.Inst.Sphere(Tran, spottingLen, LayerMask.GetMask(GameLayer.Zombie.ToString()));
            AIZombies _ai = null;
            int mostTag = 0;
            float len = float.MaxValue;
            foreach (var item in list)
            {
                AIZombies ai = AIManager.Inst.GetTagetAIZombie(Tran, item, _isWall);
                if (ai == null) continue;
                // Zombies tagged noOrdinary and rebels are never chosen.
                if (ai.AtkTag == AtkZombieTagEnum.noOrdinary || ai.IsRebel) continue;
                float _len = Vector3.Distance(Tran.position, ai.Tran.position);
                // Priority is 4 for assisted zombies or a type this card has a bonus against, 3
                // for a zombie in a strike list, otherwise 1. The highest priority wins and the
                // nearest breaks ties: a priority 3 zombie at 5 units beats a priority 1 zombie at
                // 2.
                int _mostTag = 1;
                if (ai.AtkTag == AtkZombieTagEnum.beingAssisted || (isNormal && ai.Type == 0) || (isBoss && ai.Type > 0))
                {
                    _mostTag = 4;
                }
                else if (strikeManRemote.Contains(ai) || strikeManMelee.Contains(ai))
                {
                    _mostTag = 3;
                }
                if (_mostTag > mostTag || (_mostTag == mostTag && _len < len))
                {
                    _ai = ai;
                    mostTag = _mostTag;
                    len = _len;
                }
            }
            // The target changes only when a candidate was found, and the swing cycle restarts
            // from End.
            if (_ai != null)
            {
                targetAI = _ai;
                ChangeAtkState(ProcessState.End);
            }
            
        }
    }
    /// <summary>
    /// 播放卡牌音效
    /// </summary>
    protected void PlaySoundCardMelee()
    {
        // In the town a looping ambient sound keyed by card id plays; in checkpoints and the temp
        // camp a one-shot plays; other modes play nothing.
        string soundKey = SoundType.Card.ToString() + id.ToString();
        SoundEffect soundEffect = IsMelee ? SoundEffect.CardMeleeAtk : SoundEffect.CardRemoteAtk;
        SoundSource source = IsMelee ? SoundSource.CardMelee : SoundSource.CardRemote;
        if (GameProp.Inst.FunModule == FunModuleEnum.TheTown)
        {
            SoundManager.Inst.PlayCycleAmbientSound(soundKey, soundEffect, source);
        }
        else if (GameProp.Inst.IsCheckpoint)
        {
            SoundManager.Inst.PlayLevelOnceSound(soundEffect);
        }
        else if (GameProp.Inst.IsTempCamp)
        {
            SoundManager.Inst.PlayLevelOnceSound(soundEffect);
        }
    }
    /// <summary>
    /// 暂停卡牌音效
    /// </summary>
    protected void PauseSoundCardMelee()
    {
        // Only the town and checkpoint sounds are paused; the temp camp one-shot is left alone.
        string soundKey = SoundType.Card.ToString() + id.ToString();
        if (GameProp.Inst.FunModule == FunModuleEnum.TheTown)
        {
            SoundManager.Inst.PauseCycleAmbientSound(soundKey);
        }
        else if (GameProp.Inst.IsCheckpoint)
        {
            SoundManager.Inst.PauseLevelLoopSound(soundKey);
        }
    }
    public void AtkEnemy()
    {
        // A target that can no longer be attacked is dropped before anything else.
        if (IsTargetAIDie()) return;
        if (targetAI.Tran == null)
        {
            RidAtkTargetrAI();
            return;
        }
        Vector3 targetPos = targetAI.Tran.position;
        // The aim point is flattened to the card's height so LookAt turns the card without tilting
        // it.
        targetPos.y = Tran.position.y;
        bool isPrepare = atkState == ProcessState.Prepare;
        bool isRun = atkState == ProcessState.Run;
        // In End the card decides whether to drop the target, chase it or start a swing; Prepare
        // and Run are handled further down.
        if (!isPrepare && !isRun)
        {
            // Melee cards drop a target more than spottingLen + scopeLen from their home point:
            // with 5 and 3, anything over 8 units away.
            if (IsMelee && Vector3.Distance(atkInitPos, targetPos) > spottingLen + scopeLen)
            {
                RidAtkTargetrAI();
                return;
            }
            //墙体判断（因导航栏没地方执行此类判断）
            if (IsMelee && AIManager.Inst.IsWall(Tran, targetAI.Tran))
            {
                RidAtkTargetrAI();
                return;
            }
            //离开攻击范围
            float _lenL = Vector3.Distance(Tran.position, targetAI.Tran.position) - (volume + targetAI.volume);
            if (_lenL > AtkRange)
            {
                isAtkEenter = false;
                // Out of range, a ranged main card drops the target at once and a ranged non-main
                // card keeps it until it is 0.3 further out; melee cards, and ranged ones within
                // that margin, run towards it.
                if (!IsMelee && (isMain || _lenL > AtkRange + 0.3f))
                {
                    RidAtkTargetrAI();
                }
                else
                {
                    if (!moveNav.IsAgent) moveNav.ChangeEnable(true);
                    CardChangeAnim(AnimType.run, true);
                    //刷新攻击位置
                    moveNav.ChangeTarget(targetAI.Tran.position);
                }
            }
            if (_lenL < AtkRange * config.cardAtkSpot) isAtkEenter = true;
            if (isAtkEenter)
            {
                // On entering range the nav agent stops; the cards listed in AttackType play
                // attack0 while stopping.
                if (moveNav.IsAgent)
                {
                    if (!AttackType()) CardChangeAnim(AnimType.attack0);
                    moveNav.ChangeEnable(false);
                }
                // When the clip is longer than the interval, the animation is sped up to fit: a
                // 1.2 second clip with a 0.8 interval plays at 1.5 and counts as 0.8 long.
                if (IsAtkTime())
                {
                    Tran.LookAt(targetPos);
                    float timeScale = 1f;
                    float finalAtkInterval = FinalAtkInterval;
                    if (atkAnimPlayTime > finalAtkInterval)
                    {
                        timeScale = atkAnimPlayTime / finalAtkInterval;
                        atkAnimPlayTimeCur = finalAtkInterval;
                    }
                    else
                    {
                        atkAnimPlayTimeCur = atkAnimPlayTime;
                    }
                    anim.speed = timeScale;
                    CardChangeAnim(AtkAnim);
                    // The hit itself is delivered on the next call, in the Prepare branch.
                    ChangeAtkState(ProcessState.Prepare);
                }
            }
        }
        else
        {
            if (isPrepare)
            {
                if (IsMelee)
                {
                    PlaySoundCardMelee();
                    // With the shot passive, a melee card sweeps a sector around itself and each
                    // zombie found takes AtkNum × shotAtkNum directly through BeHurt, without
                    // HarmMonomer's bonuses, slow, heal or reflect; the current target gets no
                    // separate delayed hit in this case.
                    if (isShot)
                    {
                        int l = 5;
                        List<Transform> list = RangeDetector.Inst.SectorAll(Tran, 120, 32f, l, GameLayer.Zombie.ToString(), Color.blue);
                        Transform tranEffect = EffectManager.Inst.CreatEffect("shanxing", tran.position, 0.5f).transform;
                        tranEffect.localScale = new Vector3(l, 1f, l);
                        foreach (var item in list)
                        {
                            AIZombies _ai = AIManager.Inst.GetTagetAIZombie(Tran, item, false);
                            if (_ai != null)
                            {
                                float harm = AtkNum * shotAtkNum;
                                _ai.BeHurt(harm, false);
                                StatisticManager.Inst.AddData(StatisticType.CardDamage, (long)harm, CardID);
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
                    // Ranged cards fire a straight bullet at the current target with a multiplier
                    // of 1.
                    RemoteAtk(targetAI, 1f, false);
                    PlaySoundCardMelee();
                }
                // Run lasts as long as the swing length chosen for this attack.
                atkStartTime = TimeManager.TimeTime + atkAnimPlayTimeCur;
                ChangeAtkState(ProcessState.Run);
            }
            else
            {
                if (TimeManager.TimeTime > atkStartTime)
                {
                    bool _isAtkLast = AttackType();
                    // After the swing, cards for which AttackType is true start moving again; the
                    // listed cards stay stopped unless the target can no longer be attacked.
                    if (_isAtkLast || (_isAtkLast == false && AIManager.Inst.IsCanAtkAIZombie(targetAI) == false)) moveNav.ChangeEnable(true);
                    ChangeAtkState(ProcessState.End);
                }
            }
        }
    }
    public void RidAtkTargetrAI()
    {
        // Removes the zombie from the strike lists while targetAI still refers to it, then clears
        // the target and schedules the return to End.
        ControlStrike(targetAI, false);
        PauseSoundCardMelee();
        targetAI = null;
        ChangeAtkStateLateEnd();
    }
    protected bool IsTargetAIDie()
    {
        if (!AIManager.Inst.IsCanAtkAIZombie(targetAI))
        {
            RidAtkTargetrAI();
            return true;
        }
        return false;
    }
    public void CardChangeAnim(AnimType _animType, bool _once = false)
    {
        // On a real change the old clip's exit hook and the new clip's enter hook run; speed is
        // reset to 1 unless the new clip is AtkAnim, so a sped-up attack keeps its speed.
        if (currentAnim != _animType)
        {
            Treatment(currentAnim, false);
            Treatment(_animType, true);
            if (_animType != AtkAnim)
            {
                anim.speed = 1f;
            }
        }
        if (_once) ChangeAnimOnce(_animType);
        else ChangeAnim(_animType);
    }
    /// <summary>
    /// 卡牌动画特殊情况的特殊处理
    /// </summary>
    /// <param name="_animType"></param>
    /// <param name="_isStart"></param>
    public void Treatment(AnimType _animType, bool _isStart)
    {
        // All four attack clips share one hook; clips not listed have none.
        switch (_animType)
        {
            case AnimType.walk:
                SpecialHandling_Walk(_isStart);
                break;
            case AnimType.run:
                SpecialHandling_Run(_isStart);
                break;
            case AnimType.moyu:
                SpecialHandling_Moyu(_isStart);
                break;
            case AnimType.attack:
            case AnimType.attack0:
            case AnimType.attack1:
            case AnimType.attack2:
                SpecialHandling_Attack(_isStart);
                break;
            case AnimType.attackIdle:
                SpecialHandling_AttackIdle(_isStart);
                break;
            case AnimType.skill:
                SpecialHandling_Skill(_isStart);
                break;
            case AnimType.idle:
                SpecialHandling_Idle(_isStart);
                break;
        }
    }
    protected bool AttackType()
    {
        // The listed cards use attack1 in place of attack, play attack0 and attack2 during a swing
        // and keep the nav stopped after it; every other card returns true.
        switch (cardID)
        {
            case 3:
            case 15:
            case 16:
            case 17:
            case 28:
            case 29:
            case 31:
            case 32:
            case 36:
                return false;
            default:
                return true;
        }
    }
    private void SpecialHandling_Walk(bool _isEnterAtk)
    {
    }
    private void SpecialHandling_Run(bool _isEnterAtk)
    {
    }
    private void SpecialHandling_Moyu(bool _isEnterAtk)
    {
        // Card 8 shows a prop that plays its moyu animation for 3.15 seconds and is then hidden;
        // leaving the clip hides it at once.
        if(cardID == 8)
        {
            GameObject apple = tran.GetChild(2).GetChild(0).gameObject;
            if (_isEnterAtk)
            {
                apple.GetComponent<Animator>().Play("moyu");
                apple.SetActive(true);
                SeqCallback seqCallback = new SeqCallback();
                seqCallback.GetSeq(3.15f, () =>
                {
                    apple.gameObject.SetActive(false);
                });
            }
            else
            {
                apple.SetActive(false);
            }
        }
    }

    public void SpecialHandling_Attack(bool _isEnterAtk)
    {
        switch (cardID)
        {
            case 1:
                // Card 1 moves its texture offset to 1 while attacking and back to 0.5 otherwise.
                Material material = tran.GetChild(0).GetChild(0).GetChild(0).GetComponent<SkinnedMeshRenderer>().materials[0];
                float x1 = _isEnterAtk ? 1f : 0.5f;
                Vector2 offset1 = new Vector2(x1, 0);
                material.SetTextureOffset("_MainTex", offset1);
                break;
            case 22:
                // Card 22 always shows its attack model in the instance port.
                if (GameProp.Inst.IsInstancePort) _isEnterAtk = true;
                tran.GetChild(0).GetChild(0).gameObject.SetActive(!_isEnterAtk);
                tran.GetChild(0).GetChild(1).gameObject.SetActive(_isEnterAtk);
                // Two child models swap visibility, and anim is pointed at the visible one so
                // later animation calls drive it.
                anim = tran.GetChild(0).GetChild(_isEnterAtk ? 1 : 0).GetComponent<Animator>();
                break;
            case 25:
                tran.GetChild(0).GetChild(0).gameObject.SetActive(!_isEnterAtk);
                tran.GetChild(0).GetChild(1).gameObject.SetActive(_isEnterAtk);
                anim = tran.GetChild(0).GetChild(_isEnterAtk ? 1 : 0).GetComponent<Animator>();
                break;
            default:
                break;
        }
    }
    private void SpecialHandling_AttackIdle(bool _isEnterAtk)
    {
        switch (cardID)
        {
            case 25:
                tran.GetChild(0).GetChild(0).gameObject.SetActive(!_isEnterAtk);
                tran.GetChild(0).GetChild(1).gameObject.SetActive(_isEnterAtk);
                anim = tran.GetChild(0).GetChild(_isEnterAtk ? 1 : 0).GetComponent<Animator>();
                break;
            default:
                break;
        }
    }
    private void SpecialHandling_Skill(bool _isEnterAtk)
    {
        switch (cardID)
        {
            case 21:
                // Card 21 only switches its texture on entry; OnDie switches it back.
                if (_isEnterAtk) Skill21Switch(_isEnterAtk);
                break;
            case 25:
                tran.GetChild(0).GetChild(0).gameObject.SetActive(!_isEnterAtk);
                tran.GetChild(0).GetChild(1).gameObject.SetActive(_isEnterAtk);
                anim = tran.GetChild(0).GetChild(_isEnterAtk ? 1 : 0).GetComponent<Animator>();
                break;
            default:
                break;
        }
    }
    private void SpecialHandling_Idle(bool _isEnterAtk)
    {
    }
    public void Skill21Switch(bool _isEnterAtk)
    {
        Material material_21 = tran.GetChild(0).GetChild(0).GetChild(0).GetComponent<SkinnedMeshRenderer>().materials[0];
        // Offset 0.5 is the skill look and 0 the normal one.
        float x_21 = _isEnterAtk ? 0.5f : 0f;
        Vector2 offset_21 = new Vector2(x_21, 0);
        material_21.SetTextureOffset("_MainTex", offset_21);
    }
    public float GetAnimationTime(AnimType animType)
    {
        float returnTime = 0;
        RuntimeAnimatorController ac = anim.runtimeAnimatorController;
        // Matches clip names to the enum name and keeps the first match; 0 when none matches.
        foreach (AnimationClip clip in ac.animationClips) //动画片段
        {
            if (clip.name == animType.ToString()) //如果在动画片段中找到 attack 动画，则返回动画片段的时间
            {
                returnTime = clip.length;
                break;
            }
        }
        return returnTime;
    }
    #endregion

    /// <summary>
    /// 状态机
    /// 工作状态
    /// </summary>
    protected class StateWork : IStateAI
    {
        private AICardHero ai;
        private bool isEnter;
        /// <summary>
        /// Reads myBehavior, which during OnEnter of a state entered through ChangeBehavior is
        /// still the previous behavior.
        /// </summary>
        private bool IsAtk { get { return ai.myBehavior == CardBehaviorEnum.fighting; } }
        public override void OnEnter(AIBase _ai)
        {
            ai = _ai as AICardHero;
            ai.targetRoom = ai.workRoom;
            DebugGame.Log("卡牌开始工作" + ai.workRoom+"  "+ai.id+"  "+ai.roomID);
            isEnter = false;
            ai.RunAtkOrDaily(false);
            // Entry and exit points are both the card's slot point.
            ai.startStr = ai.endStr = ai.GetBiteStr;
            // Unless fighting, the card is snapped to its slot in the work room with its daily
            // skin and starts idling.
            if (!IsAtk)
            {
                ai.Tran.position = ai.GetFindWayPos(ai.endStr, ai.roomID = ai.workRoom);
                ai.Tran.rotation = Quaternion.Euler(ai.GetFindWayRotation(ai.endStr, ai.roomID));
                ai.ChangeSkin(false);
                ai.IsSame();
                EnterIdle();
            }
        }
        private bool IsNight { get { return TimeManager.Inst.IsNight(); } }
        /// <summary>
        /// 休闲动画
        /// </summary>
        private void EnterIdle()
        {
            ai.CardChangeAnim(AnimType.idle);
            isEnter = true;
            // Starts the 20 second wander timer and plans a moyu clip 5 to 15 seconds from now.
            idleTime = TimeManager.TimeTime;
            isLazz = false;
            animTime = TimeManager.TimeTime + UnityEngine.Random.Range(5f, 15f);
        }
        private float idleTime;
        private bool isLazz;
        private float animTime;
        private void Idel()
        {
            // A fighting card first walks back down the door path; once out, at night it runs to
            // its combat point and switches to Atk, marking isWorkToAtk so StateAtk does not
            // teleport it.
            if (IsAtk)
            {
                if (!ai.BreakPoint(false)) return;
                if (IsNight)
                {
                    ai.isWorkToAtk = true;
                    ai.RunAtkOrDaily(true);
                    ai.CardChangeAnim(AnimType.run, true);
                    ai.moveNav.ChangeTarget(ai.GetFindWayPos(ai.GetBiteStrAtk, ai.workRoom));
                    ai.ChangeState(EmployeeActivityEnum.Atk);
                    return;
                }
            }
            if (!isEnter) EnterIdle();
            if (TimeManager.TimeTime > animTime && !isLazz)
            {
                isLazz = true;
                ai.CardChangeAnim(AnimType.moyu);
            }
            // After 20 seconds idle the card walks to a random idle point other than its current
            // one.
            if (TimeManager.TimeTime - idleTime > 20)
            {
                List<string> findWays = MapManager.Inst.GetPathSignList(PathStr.cardidle, ai.workRoom);
                findWays.Remove(ai.endStr);
                string str = findWays.Count > 0 ? findWays[UnityEngine.Random.Range(0, findWays.Count)] : null;
                // In room 1 slot 1 picks from the first half and other slots from past the middle,
                // clamped to the last index: with 6 points, slot 1 gets 0 to 2 and other slots 4
                // or 5.
                if (ai.workRoom == 1 && findWays.Count > 0)
                {
                    str = findWays[Mathf.Min(ai.bite == 1 ? UnityEngine.Random.Range(0, (int)(findWays.Count * 0.5f)) : UnityEngine.Random.Range((int)(findWays.Count * 0.5f) + 1, findWays.Count), findWays.Count - 1)];
                }
                if (findWays.Count > 0)
                {
                    ai.CardChangeAnim(AnimType.walk);
                    ai.GetStartPath(str, ai.workRoom);
                }
                // Cleared so the idle setup runs again once the walk ends.
                isEnter = false;
            }
        }
        public override void OnExit()
        {
            DebugGame.Log("离开");
            ai.isEnterState = false;
            ai = null;
        }
        public override void OnFixedUpdate()
        {
            // Idle logic runs only while IsWalkOut is true.
            if (ai.IsWalkOut)
            {
                Idel();
            }
        }
    }
    /// <summary>
    /// 攻击状态
    /// </summary>
    protected class StateAtk : IStateAI
    {
        private AICardHero ai;
        public override void OnEnter(AIBase _ai)
        {
            ai = _ai as AICardHero;
            ai.isEnterState = false;
            // A card sent here by StateWork is already running to its combat point, so it is not
            // moved.
            if (ai.isWorkToAtk)
            {
                ai.isWorkToAtk = false;
            }
            else
            {
                // Otherwise the card switches to its attack model, is placed at its combat point
                // with the fighting skin, and its nav target is its own position.
                ai.SpecialHandling_Attack(true);
                ai.targetRoom = ai.workRoom;
                ai.startStr = ai.endStr = ai.GetBiteStrAtk;
                ai.Tran.position = ai.GetFindWayPos(ai.endStr, ai.roomID = ai.workRoom);//出生
                ai.Tran.rotation = Quaternion.Euler(ai.GetFindWayRotation(ai.endStr, ai.roomID));
                ai.ChangeSkin(true);
                ai.moveNav.ChangeTarget(ai.tran.position);
                ai.IsSame();    
                DebugGame.Log(ai.tran.name + "卡牌开始战斗" + ai.targetRoom + "  " + ai.workRoom + "  " + ai.endStr);
            }
        }
        private void AtkPrepare()
        {
            // Runs once the nav agent has arrived; the position reached becomes atkInitPos, the
            // home point that melee range and spotting return to. Night leads to Atk, day to Rest.
            if (ai.BreakPoint(false))
            {
                ai.isEnterState = true;
                ai.CardChangeAnim(AnimType.attackIdle,false);
                ai.atkInitPos = ai.Tran.position;
                ai.moveNav.ChangeTarget(ai.atkInitPos);
                ai.RunAtkOrDaily(true);
                if (IsNight) ChangeState(2);
                else ChangeState(1);

            }
        }
        private void Atk()
        {
            // Death or daylight ends combat: stun, target and strike lists are cleared and the
            // card goes to rest.
            if (ai.hp <= 0 || !IsNight)
            {
                ai.isRigidity = false;
                ai.targetAI = null;
                ai.ClearStrike();
                ChangeState(1);
            }
            else
            {
                // Stun expiry and regeneration are processed before the stun and outside-control
                // checks, so a stunned card still heals.
                ai.Rigidity();
                ai.FixedH();
                if (ai.IsRigidity) return;
                if (ai.controlState != 0) return;
                ai.AtkUpdate();
            }
        }
        private void Rest()
        {
            // A hurt card at night runs to the first door point, climbs the door path and then
            // heals 1% of HPMax each second in the moyu pose: with HPMax 200 that is 2 hp a
            // second.
            if (ai.hp < ai.HPMax)
            {
                if (IsNight)
                {
                    // A restIndex of -1 means the climb has not begun, so the card first runs to
                    // the door.
                    if (ai.restIndex == -1)
                    {
                        if (!ai.moveNav.IsAgent)
                        {
                            ai.RunAtkOrDaily(true);
                            ai.CardChangeAnim(AnimType.run);
                        }
                        Transform path = MapManager.Inst.path.Find("Card/door/" + ai.GetBiteStr);
                        ai.moveNav.ChangeTarget(path.GetChild(0).position);
                        if (!ai.moveNav.IsArrived) return;
                    }
                    if (ai.BreakPoint(true))
                    {
                        ai.CardChangeAnim(AnimType.moyu, true);
                        if (TimeManager.TimeTime - hT > 1)
                        {
                            DebugGame.Log("回血" + ai.hp + " || " + ai.HPMax);
                            ai.HPControl(0.01f * ai.HPMax, true);
                            hT = TimeManager.TimeTime;
                        }
                    }
                }
                else
                {
                    // By day a hurt card is healed to full at once.
                    ai.hp = ai.HPMax;
                    ai.ChangeHpUI();
                }
            }
            else
            {
                // A healthy card climbs back down the door path before heading out.
                if (!ai.BreakPoint(false)) return;
                // The run target is set only once per trip; isIdle resets on arrival.
                if (!isIdle)
                {
                    ai.RunAtkOrDaily(true);
                    ai.CardChangeAnim(AnimType.run,true);
                    DebugGame.Log(ai.GetBiteStr + " " + ai.workRoom);
                    Vector3 pos = ai.GetFindWayPos(ai.GetBiteStrAtk, ai.workRoom);
                    ai.moveNav.ChangeTarget(pos);
                    DebugGame.Log(ai.moveNav.IsAgent + " 卡牌是否到达目的地 " + ai.moveNav.IsArrived + "  " + ai.moveNav.tagerVe3 + "  " + ai.tran.position);
                    isIdle = true;
                }
                if (ai.moveNav.IsArrived)
                {
                    isIdle = false;
                    // On arrival the card goes to sub-state 0 facing its slot direction; by day it
                    // hands over to the work state.
                    ChangeState(0);
                    ai.Tran.rotation = Quaternion.Euler(ai.GetFindWayRotation(ai.GetBiteStr, ai.workRoom));
                    ai.CardChangeAnim(AnimType.moyu);
                    ai.RunAtkOrDaily(false);
                    if (!IsNight)
                    {
                        ai.ChangeState(EmployeeActivityEnum.Work);
                        ai.moveAI.ChangeTarget(ai.Tran.position, true);
                    }
                }

            }
        }
        private void Idle()       //意外情况--切至战斗后
        {
            // Sub-state 0 waits for night and then switches to Atk.
            if (IsNight)
            {
                ai.RunAtkOrDaily(true);
                ai.CardChangeAnim(AnimType.attackIdle, false);
                ChangeState(2);
            }
        }
        /// <summary>
        /// 0 is idle, 1 rest and 2 attack.
        /// </summary>
        private int state = 0;
        private float hT = 0;
        private bool isIdle = false;
        private bool IsNight { get { return TimeManager.Inst.IsNight(); } }
        private void ChangeState(int _state)
        {
            DebugGame.Log("战斗卡牌切换状态" + _state);
            state = _state;
            // Also calls the card's base ChangeState; IsRest is true only in rest, which turns
            // navigation on and plays the run clip.
            ai.ChangeState();
            ai.IsRest = state == 1;
            if (ai.IsRest)
            {
                ai.moveNav.ChangeEnable(true);
                ai.CardChangeAnim(AnimType.run,true);
            }
        }
        public override void OnExit()
        {
            DebugGame.Log("离开");
            // Puts the normal model back, returns to daily movement, empties the strike lists and
            // restores walking speed.
            ai.SpecialHandling_Attack(false);
            ai.RunAtkOrDaily(false);
            ai.ClearStrike();
            ai.SetWalkSpeed(true);
            ai = null;
        }
        public override void OnFixedUpdate()
        {
            // Until the combat point is reached only AtkPrepare is tried, and only after the nav
            // agent reports arrival.
            if (!ai.isEnterState)
            {
                if (ai.moveNav.IsArrived) AtkPrepare();
            }
            else
            {
                switch (state)
                {
                    case 0:
                        Idle();
                        break;
                    case 1:
                        Rest();
                        break;
                    case 2:
                        Atk();
                        break;
                }
            }
        }
    }
    /// <summary>
    /// 休眠状态
    /// </summary>
    protected class StateSleep : IStateAI
    {
        private AICardHero ai;
        public override void OnEnter(AIBase _ai)
        {
            ai = _ai as AICardHero;
            DebugGame.Log("开始办公室休息");
            Transform tranRoom = MapManager.Inst.path.Find("Card/office");
            // The card is placed at the office point given by CardManage for its id, facing the
            // room's direction, in the moyu pose with its daily skin.
            Transform tranPath = tranRoom.GetChild(CardManage.Inst.GetOfficeIndex(ai.id));
            ai.Tran.position = tranPath.position;
            ai.Tran.rotation = Quaternion.Euler(ai.GetTranRotation(tranRoom));
            ai.CardChangeAnim(AnimType.moyu);
            ai.ChangeSkin(false);
        }
        public override void OnExit()
        {
            DebugGame.Log("离开");
            // Frees the card's office point on leaving.
            CardManage.Inst.PositionOfficeRemoval(ai.id);
            ai.isEnterState = false;
            ai = null;
        }
        public override void OnFixedUpdate()
        {
        }
    }
}
