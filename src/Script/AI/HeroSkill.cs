/*
 * Runs one skill of a card hero, picked by the table row's ID, against the hero AI it was built
 * with. Upgrad sets the level and applies passive stat bonuses. Update runs the per-frame aura
 * passives first, then, once ReleaseSkill has set isEnter, drives the active skill through State:
 * run (walk to the target in checkpoint mode), handup (wait out the skill animation), rigidity
 * (keep timed buffs for durationTime), then back to no. Every strength value comes from
 * GetSkillNum, SkillNum plus SkillAdd times Lv, so values are only meaningful after Upgrad has set
 * Lv. Timed buffs are written into the hero AI, the hero's tower or the mode's manager in
 * TimeBuffer_Enter and reset in TimeBuffer_Exit; Exit resets the auras and some tower buffs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HeroSkill
{
/// <summary>
/// Hero whose fields every skill reads and writes; targets, positions, HP and attack values all
/// come from it.
/// </summary>
protected AICardHero ai;
    /// <summary>
    /// ID picks the behaviour in every switch below; SkillNum, SkillAdd, CD, Duration, Scope and
    /// AtkLen give the numbers.
    /// </summary>
    protected TCardSkill table;
    /// <summary>
    /// Skill level, 0 until the first Upgrad; it multiplies SkillAdd in every value formula.
    /// </summary>
    protected int Lv;
    /// <summary>
    /// Length of the hero's skill animation, read when the skill is released; handup waits this
    /// long before the timed buffer starts.
    /// </summary>
    private float handupTime;
    private float stateTime;
    /// <summary>
    /// Time of the last tick that IsUpdateTime let through; the aura passives and the timed-buffer
    /// ticks of this skill share it.
    /// </summary>
    private float updateTime;
    /// <summary>
    /// Release time that every cooldown is measured from; ReleaseSkill and ChangeSkillStartTime
    /// reset it.
    /// </summary>
    private float skillStartTime;
    /// <summary>
    /// Time the rigidity state began; rigidity ends once durationTime has passed since then.
    /// </summary>
    private float durationStateTieme;
    /// <summary>
    /// How long rigidity lasts; taken from table Duration, but IDs 31 and 42 overwrite it with the
    /// skill value when the buffer starts.
    /// </summary>
    private float durationTime;
    protected State state = State.no;
    /// <summary>
    /// Set by a successful release and cleared when rigidity ends; while false, Update runs only
    /// the aura passives.
    /// </summary>
    protected bool isEnter;
    /// <summary>
    /// IDs 17, 18 and 29 heal, so they release only while the hero's Hp is below HPMax.
    /// </summary>
    private bool isBloodReturn;
    /// <summary>
    /// IDs 26, 39 and 40 release without needing a zombie target.
    /// </summary>
    private bool isEnergy;
    /// <summary>
    /// Zombies slowed by aura 54 on the last tick, kept so their slow can be reset when they leave
    /// range or the skill exits; created on first use.
    /// </summary>
    private List<AIZombies> aiZombieList54;
    private List<AIZombies> aiZombieList55;
    /// <summary>
    /// The one effect attached to the hero by GetEffect; a new GetEffect call removes the old one
    /// first.
    /// </summary>
    private GameObject effectObj;
    /// <summary>
    /// Last known target position, returned by GetTargetVe3 when the target is gone.
    /// </summary>
    private Vector3 targetVe3;

    public TCardSkill Table => this.table;
    public int Id => this.table.ID;

    private Color debugColor => Color.green;

    /// <summary>
    /// Multiplier on the cooldown of every skill except ID 42 and skills whose CD is 0; the default
    /// 1 leaves CD unchanged.
    /// </summary>
    public float cd_fx = 1;

    /// <summary>
    /// Zombies turned by skill 36; Passive_36 keeps at most two.
    /// </summary>
    private List<AIZombies> rebelAIZombiesList = new List<AIZombies>();
    
    /// <summary>
    /// Buff effects spawned per tower by skills 26 and 40, recycled when the buff ends.
    /// </summary>
    private List<GameObject> skillObjList = new List<GameObject>();

    /// <summary>
    /// Copies Duration and sets the release flags by ID; IDs 50, 53 and 63 also mark the hero AI at
    /// construction, before any level is set.
    /// </summary>
    public HeroSkill(AICardHero _ai, TCardSkill _table)
    {
        this.ai = _ai;
        this.table = _table;
        this.durationTime = _table.Duration;
        switch (this.table.ID)
        {
            case 26:
            case 39:
            case 40:
                this.isEnergy = true;
                break;
            case 17:
            case 18:
            case 29:
                this.isBloodReturn = true;
                break;
            case 50:
                // 设置上 脚本属性
                this.ai.isShot = true;
                break;
            case 53:
                // 设置上 脚本属性
                this.ai.isBoss = true;
                break;
            case 63:
                // 设置上 脚本属性
                this.ai.isNormal = true;
                break;
        }

    }

    //获取我所在的哨塔
    public TowerRoom GetMyTower()
    {
        // The `as` cast gives null when the hero's workRoom is not a TowerRoom.
        int roomId = CardManage.Inst.GetHeroAttribute(this.ai.ID).workRoom;
        return MapManagerProp.Inst.GetRoom(roomId) as TowerRoom;
    }
    public void Upgrad(int _level)
    {
        // Level difference, e.g. going from 2 to 5 gives 3; the additive passives add only this
        // increment, so repeated Upgrad calls do not stack the whole value again.
        int d_value = _level - Lv;
        // Lv is set before the dispatch so the passives compute with the new level; 52, 61 and 66
        // take no difference because they pass or assign the full value at that level.
        Lv = _level;

        switch (this.table.ID)
        {
            case 49:
                this.Passive_49(d_value);
                break;
            case 50:
                this.Passive_50(d_value);
                break;
            case 51:
                this.Passive_51(d_value);
                break;
            case 52:
                this.Passive_52();
                break;
            case 53:
                this.Passive_53(d_value);
                break;
            case 58:
                this.Passive_58(d_value);
                break;
            case 61:
                this.Passive_61();
                break;
            case 62:
                this.Passive_62(d_value);
                break;
            case 63:
                this.Passive_63(d_value);
                break;
            case 66:
                this.Passive_66();
                break;
        }
    }

    //反击加成
    public void Passive_49(int _level)
    {
        // Adds the increment to the counter-attack value; with SkillNum 0.1, SkillAdd 0.02, first
        // Upgrad to 1 adds 0.12.
        this.ai.fightBack += GetSkillNumOffset(_level, this.ai.fightBack);
    }

    //远程攻击加成
    public void Passive_50(int _level)
    {          
        this.ai.shotAtkNum += GetSkillNumOffset(_level, this.ai.shotAtkNum);
    }      

    //闪避百分比
    public void Passive_51(int _level)
    {
        // Logs the increment that the next line adds to the dodge value.
        DebugGame.LogError("卡牌技能被动51——闪避率增加——"+ GetSkillNumOffset(_level, this.ai.skill_dodge_51));
        this.ai.skill_dodge_51 += GetSkillNumOffset(_level, this.ai.skill_dodge_51);
    }

    //一定几率触发增加回血buff
    protected void Passive_52()
    {
        // Passes the full skill value at the current level, not an increment.
        this.ai.ChangeSkillHpproBability(this.GetSkillNum());
    }

    //BOSS增伤
    protected void Passive_53(int _diff)
    {
        this.ai.skill_damage_fx_boss += this.GetSkillNumOffset(_diff, this.ai.skill_damage_fx_boss);
    }

    //英雄->额外数量
    protected void Passive_58(int _level)
    {
        this.ai.normalNum += this.GetSkillNumOffset(_level, this.ai.normalNum);
    }

    //被动被动攻击英雄附加的秒数
    protected void Passive_61()
    {
        this.ai.ChangeAttackSlowDownBasic(this.GetSkillNum());
    }

    //随机生产僵尸
    protected void Passive_62(int _level)
    {
        // The manager's current rate is the origin value, so while the rate is 0 the full skill
        // value is applied.
        ZombiesGeneratedManager.Inst.Upgrade_zombieGenerate(
            this.GetSkillNumOffset(_level, ZombiesGeneratedManager.Inst.Skill_zombieGenerate_Rate));
    }

    //增加减速比例
    public void Passive_63(int _level)
    {
        this.ai.downProbability += this.GetSkillNumOffset(_level, this.ai.downProbability);
    }

    /// <summary>
    /// 获取技能值增量：Lv或原始值为0时返回完整技能值，否则返回等级差对应的增量
    /// </summary>
    /// <param name="_levelOffset">等级差</param>
    /// <param name="_originValue">当前属性值</param>
    /// <returns></returns>
    private float GetSkillNumOffset(int _levelOffset, float _originValue)
    {
        DebugGame.Log("check guide skill " +  _levelOffset);
        // First application: when Lv or the attribute is 0, the full value is returned. E.g.
        // SkillNum 0.1, SkillAdd 0.02, attribute 0, upgrade 0 to 1 returns 0.12; then 1 to 3
        // returns 0.04, total 0.16, which equals SkillNum plus 3 times SkillAdd.
        if (Lv == 0 || _originValue == 0)
        {
            // 防止为0(还要判断下任务是否激活，如果没激活Lv也是为0)
            return GetSkillNum();
        }
        else
        {
            // Only the per-level part is added for later upgrades, since SkillNum was already
            // included on the first application.
            return table.SkillAdd * _levelOffset;
        }
    }


    //技能冷却时间缩减
    public void Passive_66()
    {
        DebugGame.Log("技能66减少CD百分比:" +(table.SkillNum+Lv *table.SkillAdd));
        // Assigned, not added, so upgrades do not compound. E.g. SkillNum 0.1, SkillAdd 0.02, Lv 5
        // gives 1 - 0.1 - 0.1 = 0.8, and IsTrigger then waits 80% of CD.
        this.ai.skillSubTime = 1 - this.table.SkillNum - Lv * this.table.SkillAdd;
    }

    //诅咒墓地
    public float Passive_56()
    {
        // Counts zombie hits within Scope around the hero.
        int nm = RangeDetector.Inst.Sphere(ai.Tran, table.Scope, LayerMask.GetMask(GameLayer.Zombie.ToString())).Count;
        // One stack per three zombies, capped at 10, times the skill value: 14 zombies give
        // floor(4.662) = 4 stacks; 40 zombies give 13, capped to 10.
        return Math.Min(10, Mathf.FloorToInt(nm * 0.333f)) * (this.table.SkillAdd * Lv + this.table.SkillNum);
    }

    //吸血蝙蝠
    public float Passive_59()
    {
        // One stack per 100 camp tower levels, capped at 10: level 250 gives 2 stacks times the
        // skill value.
        return Math.Min(10, Mathf.FloorToInt(MapManagerProp.Inst.GetCampTowerLevel() * 0.01f)) * (this.table.SkillAdd * Lv + this.table.SkillNum);
    }

    //吸血蝙蝠
    public float Passive_60()
    {
        // Same formula as Passive_59.
        return Math.Min(10, Mathf.FloorToInt(MapManagerProp.Inst.GetCampTowerLevel() * 0.01f)) * (this.table.SkillAdd * Lv + this.table.SkillNum);
    }

    //饱食度（万圣节）
    public float Passive_64()
    {
        // Linear and uncapped: FeedDegree 500 gives 0.5 times the skill value.
        return AIManager.Inst.FeedDegree * 0.001f * (this.table.SkillAdd * Lv + this.table.SkillNum);
    }

    //清洁度（万圣节）
    public float Passive_65()
    {
        // Same linear rule with camp cleanliness: 300 gives 0.3 times the skill value.
        return MapManagerProp.Inst.GetCampCleaness() * 0.001f * (this.table.SkillAdd * Lv + this.table.SkillNum);
    }

    /// <summary>
    /// 每帧执行缓冲状态技能
    /// </summary>
    public void PassiveBuffer_Update()
    {
        // Runs every frame whether or not an active release is in progress.
        switch (this.table.ID)
        {
            case 36:
                Passive_36();
                break;
            case 54:
                // Auras 54 and 55 tick only after more than a second has passed since the last
                // allowed tick.
                if (IsUpdateTime(1f))
                {
                    ImmediateEffect_54();
                }       
                break;
            case 55:
                if (IsUpdateTime(1))
                {
                    ImmediateEffect_55();
                }
                break;
        }
    }

    //叛变
    protected void Passive_36()
    {
        // Walks backwards so removing an entry does not skip the next one; dead, null or zero-HP
        // zombies free a slot.
        for (int i = this.rebelAIZombiesList.Count - 1; i >= 0; i--)
        {
            AIZombies ai = this.rebelAIZombiesList[i];
            if(ai == null || ai.IsDie || ai.Hp == 0)
            {
                this.rebelAIZombiesList.Remove(ai);
            }
        }
        // With two rebels already held, no new search is made.
        if(this.rebelAIZombiesList.Count >= 2)
        {
            return;
        }
        // Looks for candidates within AtkLen, not Scope.
        List<Transform> trList = RangeDetector.Inst.Sphere(this.ai.Tran, this.table.AtkLen, LayerMask.GetMask(GameLayer.Zombie.ToString()));
        foreach (Transform item in trList)
        {
            ColTools colTools = item.GetComponent<ColTools>();
            if(colTools == null)
            {
                // A hit without ColTools, or whose ai is not an AIZombies, ends this frame's scan;
                // the next frame searches again.
                return;
            }
            AIZombies ai = colTools.ai as AIZombies;
            if (ai == null)
            {
                return;
            }           
            // Only zombies with Type 0 and Fun 1 that are not already held can be turned.
            if(ai.Type == 0 && ai.Fun == 1 && !this.rebelAIZombiesList.Contains(ai))
            {             
                this.rebelAIZombiesList.Add(ai);
                // Tags the zombie as rebel, makes it follow the hero and subscribes
                // RemoveRebelAIZombies so the zombie itself can report its release.
                ai.ChangeAtkTag(AtkZombieTagEnum.rebel, true);
                ai.SetFollowTargetAI(this.ai);
                this.ai.ControlStrike(ai, false);
                ai.rebelAIZombies += RemoveRebelAIZombies;
                // Heroes that are not IsMain mark the zombie with a controlMark 2 units above it,
                // and checkpoint zombies are also renamed and registered with CheckpointAIManager.
                if(!this.ai.IsMain)
                {
                    Transform t = GameProp.Inst.ABCreatObj("controlMark", ABProjectEnum.resource_prefab_zombie).transform;
                    t.SetParent(ai.Tran);
                    t.localScale = Vector3.one;
                    t.localPosition = new Vector3(0, 2, 0);
                    t.name = "controlMark";
                    AIZombiesCheckoint ai1 = ai as AIZombiesCheckoint;
                    if (ai1 != null)
                    {
                        ai1.names.name += "__被控制";
                        CheckpointAIManager.Inst.AddControlZombies(ai1);
                    }
                }
                // The hero stops attacking a zombie it now controls.
                if(this.ai.targetAI == ai)
                {
                    this.ai.targetAI = null;
                }
                // Stops as soon as the second rebel is taken.
                if(this.rebelAIZombiesList.Count >= 2)
                {
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Invoked through the zombie's rebelAIZombies event; clears the rebel tag and puts the skill
    /// into rigidity, which Update only acts on while isEnter is set.
    /// </summary>
    private void RemoveRebelAIZombies(AIZombies _ai)
    {
        if (this.rebelAIZombiesList.Contains(_ai))
        {
            this.rebelAIZombiesList.Remove(_ai);
        }
        _ai.ChangeAtkTag(AtkZombieTagEnum.rebel, false);
        this.state = State.rigidity;
    }

    private bool IsUpdateTime(float _timer)
    {
        // Strictly greater, so a tick needs more than _timer seconds; updateTime starts at 0, so
        // the first call passes once game time exceeds _timer.
        if(TimeManager.TimeTime - this.updateTime > _timer)
        {
            this.updateTime = TimeManager.TimeTime;
            return true;
        }
        return false;
    }

    //是延时技能
    private bool IsTimeBufferSkill()
    {
        // IDs whose effect lasts through rigidity; ReleaseSkill sends them straight into handup
        // without calling ImmediateEffect.
        switch (this.table.ID)
        {
            case 20:
            case 22:
            case 26:
            case 27:
            case 29:
            case 31:
            case 32:
            case 39:
            case 40:
            case 48:
            case 57:
                return true;
        }
        return false;
    }
    /// <summary>
    /// 缓冲状态技能开始
    /// </summary>
    protected void TimeBuffer_Enter()
    {
        DebugGame.LogError("卡牌：释放技能" + this.table.ID + "__" + this.durationTime);
        // Runs once, when handup ends, for every released skill; each value set here is undone by
        // the matching case in TimeBuffer_Exit.
        switch (this.table.ID)
        {
            //闪避20
            case 20:
                this.ai.skill_dodge_20 = ImmediateEffect_20();
                break;
            //增加射击速度22
            case 22:
                this.ai.skill_atkNum_22 = ImmediateEffect_22();
                break;
          
            case 26:
                ImmediateEffect_26_40(true);
                break;

            //27增加范围伤害
            case 27:
                this.ai.skill_damage_fx_boom = this.ImmediateEffect_27();
                break;

            //29减少伤害
            case 29:
                // A fixed 0.2 reduction, independent of level.
                this.ai.ChangeSkillDamageReductionBasic(0.2f);              
                break;

            case 31:
                // Skill 31 uses its skill value as the buffer length in seconds instead of table
                // Duration.
                this.durationTime = GetSkillNum();
                this.ai.isSkill_dodge_31 = true;
                break;
            case 32:
                float tag_32 = GetSkillNum();
                DebugGame.LogError("卡牌：释放技能32__提升百分比" + tag_32);
                this.ai.skill_atkNum_32 = tag_32;
                this.ai.skill_atkSpd_32 = tag_32;
                // Attaches the card21 effect to the hero through GetEffect; the exit case removes
                // it.
                GetEffect("card21_skill_attack");
                this.ai.ChangeSkillSpeedFx(tag_32);
                break;

            case 39:
                ImmediateEffect_39(true);
                break;
            case 40:
                ImmediateEffect_26_40(true);
                break;
            case 42:
                // Skill 42 only changes how long rigidity lasts; its damage is dealt by
                // ImmediateEffect.
                this.durationTime = GetSkillNum();
                break;
            case 48:
                this.ai.skill_atkSpd_48 = ImmediateEffect_48();
                // Hit rate drops by 50 during the buffer; exit adds the 50 back.
                this.ai.ChangeSkill_hitrate_fx(-50);
                break;
            case 57:
                this.ai.ChangeSkillRestoreHpFx(ImmediateEffect_57());
                break;
        }
    }

    /// <summary>
    /// 缓冲状态技能运行
    /// </summary>
    protected void TimeBuffer_Update()
    {
        // Called every frame of rigidity; each case acts at most once a second: 18 and 29 heal a
        // share of HPMax, 38 damages zombies in Scope.
        switch (this.table.ID)
        {
            case 18:
                if (IsUpdateTime(1f)) { ImmediateEffect_18(); }
                break;
            case 29:
                if (IsUpdateTime(1f)) { ImmediateEffect_29(); }
                break;

            case 38:
                if (IsUpdateTime(1f)) { ImmediateEffect_38(); }
                break;
        }
    }
    /// <summary>
    /// 缓冲状态技能结束
    /// </summary>
    protected void TimeBuffer_Exit()
    {
        // Runs when rigidity ends and, for 26, 39 and 40, also from ExitPre.
        DebugGame.Log("卡牌：结束技能" + this.Id + "   " + this.handupTime);
        switch (this.table.ID)
        {
            //闪避20
            case 20:
                this.ai.skill_dodge_20 = 0;
                break;
            //增加射击速度22
            case 22:
                this.ai.skill_atkNum_22 = 0;
                break;
      
            case 26:
                ImmediateEffect_26_40(false);
                break;

            //27增加范围伤害
            case 27:
                this.ai.skill_damage_fx_boom = 0;
                break;

            //29减少伤害
            case 29:
                this.ai.ChangeSkillDamageReductionBasic(0);              
                break;

            case 31:
                this.ai.isSkill_dodge_31 = false;
                break;
            case 32:
                this.ai.skill_atkNum_32 = 0;
                this.ai.skill_atkSpd_32 = 0;
                this.ai.ChangeSkillSpeedFx(0);
                // Skill 32 also switches off the hero's Skill21 state and removes the effect
                // attached on enter.
                this.ai.Skill21Switch(false);
                this.RemoveEffectObj();
                break;

            case 39:
                ImmediateEffect_39(false);
                break;
            case 40:
                // Skill 40 removes the attached effect, then clears the same tower buff as 26.
                RemoveEffectObj();
                ImmediateEffect_26_40(false);
                break;
            case 48:
                this.ai.skill_atkSpd_48 = 0;
                // Restores the 50 hit rate taken on enter, then calls BeRigidity(3) on the hero
                // before its state is refreshed.
                this.ai.ChangeSkill_hitrate_fx(50);
                this.ai.BeRigidity(3);
                this.ai.ChangeState();
                break;
            case 57:
                this.ai.ChangeSkillRestoreHpFx(0);
                break;
        }
    }

    //释放技能期间立即触发的效果18回血技能
    protected void ImmediateEffect_18()
    {
        // Heals a share of max HP: skill value 0.05 with HPMax 2000 heals 100.
        float value = GetSkillNum() * this.ai.HPMax;
        this.ai.HPControl(value, true);
    }

    //20闪避技能
    protected float ImmediateEffect_20()
    {
        return GetSkillNum();
    }

    //22增加射击速度技能
    protected float ImmediateEffect_22()
    {
        return GetSkillNum();
    }
   
    //26 40增加攻速技能 
    protected void ImmediateEffect_26_40(bool _isEnter)
    {
        // Writes the buff to the owner for the current mode and writes 0 on exit (value times 0):
        // the hero's tower in Main, the manager in Checkpoint and TempCamp, where effects are also
        // spawned per tower.
        float value = GetSkillNum();
        switch (GameProp.Inst.FunModule)
        {
            // 主界面功能模块
            case FunModuleEnum.Main:
                GetMyTower().atk_heroSkill_fx = value * (_isEnter ? 1 : 0);
                break;
            // 副本功能模块
            case FunModuleEnum.Checkpoint:
                CheckpointAIManager.Inst.atk_heroSkill_fx = value * (_isEnter ? 1 : 0);
                if(_isEnter)
                {
                    foreach (var item in CheckpointAIManager.Inst.TowerList)
                    {
                        Debug.Log(item.Tran);
                        GameObject obj = EffectManager.Inst.CreatEffect(ABProjectEnum.resource_prefab_effect_heroskill, "card29_skill_buff", item.Tran.position);
                        skillObjList.Add(obj);
                    }
                }
                else
                {
                    // Recycles every spawned effect, then empties the list so the next enter
                    // starts fresh.
                    for (int i = skillObjList.Count - 1; i >= 0 ; i--)
                    {
                        EffectManager.Inst.Rrecycling(skillObjList[i]);
                    }
                    skillObjList.Clear();

                }
                break;
            case FunModuleEnum.TempCamp:
                TempCampProp.Inst.atk_heroSkill_fx = value * (_isEnter ? 1 : 0);
                if(_isEnter)
                {
                    foreach (var item in TempCampAIManager.Inst.AIInstrument_Tempcamp_Attrs)
                    {
                        // The instrument at PosID 1 gets no effect; towers or transforms that are
                        // missing are skipped.
                        if (item.PosID != 1)
                        {
                            AITower_TempCamp towerTempCamp = TempCampAIManager.Inst.GetInstrumentTower(item.PosID);
                            if (towerTempCamp == null)
                            {
                                continue;
                            }
                                Transform itemTr = towerTempCamp.Tran;
                                if (itemTr == null)
                                {
                                    continue;
                                }
                                Vector3 itemVe3 = itemTr.position;
                                GameObject obj = EffectManager.Inst.CreatEffect(ABProjectEnum.resource_prefab_effect_heroskill, "card29_skill_buff",
                                    itemVe3 + new Vector3(0,0.5f,0));
                                skillObjList.Add(obj);                          
                        }
                    }
                }
                else
                {
                    for (int i = skillObjList.Count - 1; i >= 0; i--)
                    {
                        EffectManager.Inst.Rrecycling(skillObjList[i]);
                    }
                    skillObjList.Clear();
                }
                break;
        }
        DebugGame.Log("哨塔技能" + this.Id + "  生效值" + value);
    }

    //27一段时间内增加范围伤害技能
    protected float ImmediateEffect_27()
    {
        return GetSkillNum();
    }

    //29治疗包技能
    protected void ImmediateEffect_29()
    {
        float value = GetSkillNum() * this.ai.HPMax;

        this.ai.HPControl(value, true);
    }

    //38诅咒
    protected void ImmediateEffect_38()
    {
        List<Transform> outList = RangeDetector.Inst.Sphere(this.ai.Tran, this.table.Scope, LayerMask.GetMask(GameLayer.Zombie.ToString()));
        foreach (Transform item in outList)
        {
            this.ai.HarmMonomer(item, GetSkillNum());
        }
    }

    //39 个人攻速技能
    protected void ImmediateEffect_39(bool _isEnter)
    {
        float value = GetSkillNum();
        // Only Main and Checkpoint get this buff; in other modes nothing is written.
        switch (GameProp.Inst.FunModule)
        {
            // 主界面功能模块
            case FunModuleEnum.Main:
                GetMyTower().AtkSpd_heroSkill_fx = value * (_isEnter ? 1 : 0);
                break;
            // 副本功能模块
            case FunModuleEnum.Checkpoint:
                CheckpointAIManager.Inst.AtkSpd_heroSkill_fx = value * (_isEnter ? 1 : 0);
                break;
        }
        DebugGame.Log("哨塔技能" + this.Id + "  生效值" + value);
    }
    /// <summary>
    /// 减速去除
    /// </summary>
    protected void ImmediateEffect_54()
    {
        // Each tick sets hero_spd_fx on every eligible zombie in Scope and records it; recorded
        // zombies not found this tick get 0 and are dropped, so a zombie leaving range loses the
        // slow within about a second.
        if (aiZombieList54 == null)
        {
            aiZombieList54 =new List<AIZombies>() ;
        }
        //开始减速
        List<AIZombies> enterZombie = new List<AIZombies>();
        List<Transform> list = RangeDetector.Inst.Sphere(this.ai.Tran, this.table.Scope, LayerMask.GetMask(GameLayer.Zombie.ToString()));
        foreach (var item in list)
        {
            var zombie = AIManager.Inst.GetTagetAIZombie(ai.Tran, item,false);
            // Zombies tagged noOrdinary, rebels and zombies without a transform are never slowed.
            if (zombie != null && zombie.Tran != null && zombie.AtkTag!= AtkZombieTagEnum.noOrdinary && !zombie.IsRebel)
            {
                enterZombie.Add(zombie);
                // Reapplied on every tick to all zombies in range, not only those newly entered.
                zombie.ChangeAttr(ZombiesAttrChanged.hero_spd_fx, GetSkillNum()); 
                if (!aiZombieList54.Contains(zombie))
                    aiZombieList54.Add(zombie);
            }
        }
        // Backwards loop so removal does not skip entries.
        for (int i = aiZombieList54.Count - 1; i >= 0; i--)
        {

            var item =aiZombieList54[i];
            // Destroyed zombies are dropped without a reset, since there is nothing left to
            // change.
            if (item == null || item.Tran == null)
            {
                aiZombieList54.Remove(item);
                continue;
            }
            if (!enterZombie.Contains(item))
            {
                item.ChangeAttr(ZombiesAttrChanged.hero_spd_fx, 0f);
                aiZombieList54.Remove(item);
            }
        }
    }

    /// <summary>
    /// 降低攻击力
    /// </summary>
    protected void ImmediateEffect_55()
    {
        // Same tick pattern as aura 54, but on hero_atk_fx, so zombies leaving Scope get their
        // attack value reset to 0.
        if (aiZombieList55 == null)
        {
            aiZombieList55 =new List<AIZombies>() ;
        }
        //开始降低攻击力
        List<AIZombies> enterZombie = new List<AIZombies>();
        List<Transform> list = RangeDetector.Inst.Sphere(this.ai.Tran, this.table.Scope, LayerMask.GetMask(GameLayer.Zombie.ToString()));
        foreach (var item in list)
        {
            var zombie = AIManager.Inst.GetTagetAIZombie(ai.Tran, item, false);
            // Same eligibility as aura 54: not noOrdinary, not rebel, transform present.
            if (zombie != null && zombie.Tran != null && zombie.AtkTag != AtkZombieTagEnum.noOrdinary && !zombie.IsRebel)
            {
                enterZombie.Add(zombie);
                zombie.ChangeAttr(ZombiesAttrChanged.hero_atk_fx, GetSkillNum()); 
                if (!aiZombieList55.Contains(zombie))
                    aiZombieList55.Add(zombie);
            }
        }
        for (int i = aiZombieList55.Count - 1; i >= 0; i--)
        {
            var item =aiZombieList55[i];
            if (item == null || item.Tran == null)
            {
                aiZombieList55.Remove(item);
                continue;
            }
            if (!enterZombie.Contains(item))
            {
                item.ChangeAttr(ZombiesAttrChanged.hero_atk_fx, 0f);
                aiZombieList55.Remove(item);
            }
        }
    }
    /// <summary>
    /// 释放技能期间立即触发的效果（瞬发技）
    /// </summary>
    protected void ImmediateEffect()
    {
        // Called once per release from ReleaseSkillEffect, for skills not listed in
        // IsTimeBufferSkill.
        switch (this.table.ID)
        {
            //回血17
            case 17:
                this.ImmediateEffect_17();
                break;
            //钢盔19
            case 19:
                this.ImmediateEffect_19();
                break;
            //震荡波21
            case 21:
                // Skills 21 and 30 share the box attack with a width of 2.
                this.ImmediateEffect_21_30(2);
                break;
            //斧头23 抛物线飞向的敌人
            case 23:
            //回旋镖24 抛物线飞向的敌人
            case 24:
            //手雷25 抛物线飞向的敌人
            case 25:
                // Damage is the skill value times the hero's AtkNum: 1.5 with AtkNum 200 gives
                // 300.
                this.Parabola(this.ai.targetAI, GetSkillNum() * ai.AtkNum);
                break;
            //哨卫28
            case 28:
                this.ImmediateEffect_28();
                break;
            //震地30
            case 30:
                this.ImmediateEffect_21_30(2);
                break;
            //蓝冰凝结33
            case 33:
                this.ImmediateEffect_33();
                break;
            case 34:
                this.ImmediateEffect_34();
                break;
            case 35:
                this.ImmediateEffect_35();
                break;
            case 37:
                this.ImmediateEffect_37();
                break;
            case 41:
                this.ImmediateEffect_41();
                break;
            //42 顺时旋转型武器 武器飞向怪物
            case 42:
                // Skill 42's projectile is given no damage value.
                this.Parabola(this.ai.targetAI);
                break;
            case 43:
                this.ImmediateEffect_43();
                break;
            case 47:
                this.ImmediateEffect_47();
                break;
            case 44:
                this.ImmediateEffect_44();
                break;
            case 45:
                this.ImmediateEffect_45();
                break;
            case 46:
                this.ImmediateEffect_46();
                break;
            case 48:
                this.ImmediateEffect_48();
                break;
            //恢复（百分比） 瞬时技能 57
            case 57:
                this.ImmediateEffect_57();
                break;
        }
    }

  
    

    //17立即生效的回血技能
    protected void ImmediateEffect_17()
    {
        float value = GetSkillNum() * this.ai.HPMax;
        this.ai.HPControl(value, true);
    }

    //19钢盔技能
    protected void ImmediateEffect_19()
    {
        RangeDetector rangeDetector = RangeDetector.Inst;
        Transform tr = this.ai.Tran;
        // A 120 degree sector with detection radius 32 and attack range Scope, in front of the
        // hero.
        float angle = 120f;
        float detectionRadius = 32f;
        float atkRange = this.table.Scope;
        string mask = GameLayer.Zombie.ToString();
        List<Transform> list = rangeDetector.SectorAll(tr, angle, detectionRadius, atkRange, mask, this.debugColor);

        //临时特效
        GameObject obj = EffectManager.Inst.CreatEffect("shanxing", this.ai.Tran.position, 0.5f);
        // The sector effect is scaled to Scope on x and z so it matches the hit area.
        obj.transform.localScale = new Vector3(this.table.Scope, 1, this.table.Scope);
        obj.transform.rotation = Quaternion.Euler(DAnalysisMethod.Inst.GetInspectorRotationValueMethod(ai.Tran));
        foreach (Transform item in list)
        {
            this.ai.HarmMonomer(item, GetSkillNum());
        }
    }

    //震荡波21
    protected void ImmediateEffect_21_30(float _size)
    {
        bool isNull = false;
        // The hero turns toward a live target; with no target it keeps its facing.
        Vector3 t_targetAIVe3 = GetTargetVe3(out isNull);

        if (!isNull)
        {
            this.ai.Tran.LookAt(t_targetAIVe3);
        }

        float atkRange = this.table.Scope;

        // The box centre sits half the range ahead, so the box runs from the hero forward: Scope 6
        // gives a centre 3 ahead and a length of 6.
        Vector3 cnt = this.ai.Tran.position + this.ai.Tran.forward * 0.5f * atkRange;
        Quaternion rotate = Quaternion.Euler(DAnalysisMethod.Inst.GetInspectorRotationValueMethod(ai.Tran));
        List<Transform> list = RangeDetector.Inst.LookAroundAllBox(cnt, rotate, atkRange, _size, GameLayer.Zombie.ToString(), debugColor);
        DebugGame.LogError("技能范围内" + list.Count);
        foreach (Transform item in list)
        {
            this.ai.HarmMonomer(item, GetSkillNum());
        }
    }

    //哨卫技能
    protected void ImmediateEffect_28()
    {
        //真实伤害
        float num = GetSkillNum();
        //搜索范围
        List<Transform> trList = RangeDetector.Inst.Sphere(this.ai.Tran, this.ai.AtkRange + this.ai.volume, LayerMask.GetMask(GameLayer.Zombie.ToString()));

        // Picks the highest Type, and among equal Types the nearest; a Type 2 zombie at 9 wins
        // over a Type 1 at 2.
        float weightDistan = float.MaxValue;
        int weightPriority = 0;
        AIZombies aiZombies = null;

        foreach (Transform trTemp in trList)
        {

            ColTools col = trTemp.GetComponent<ColTools>();
            if (col == null) { continue; }
            AIZombies ai = col.ai as AIZombies;
            if (AIManager.Inst.IsCanAtkAIZombie(ai))
            {
                //计算距离
                var tempValue = Vector3.Distance(this.ai.Tran.position, trTemp.position);
                //优先级权重
                if (weightPriority < ai.Type || (weightPriority == ai.Type && weightDistan > tempValue))
                {
                    weightDistan = tempValue;
                    weightPriority = ai.Type;
                    aiZombies = ai;
                }
            }
        }

        // With no valid zombie in range, the hero's current target is used, which may be null.
        if (aiZombies == null)
        {
            aiZombies = this.ai.targetAI;
        }

        // Damage is the raw skill value, not scaled by AtkNum.
        this.ai.DelayedHarmMonomer(true, aiZombies, num, DamageSource.Hero);
    }

    private void Parabola(AIZombies _ai, float _atkNum = 0)
    {
        // Spawns the "b_" plus ID projectile at the hero and aims it at the target's position at
        // this moment, with Scope, damage and table Duration.
        GameObject arrow = EffectManager.Inst.CreatEffect_HeroSkill("b_" + this.Id, this.ai.Tran.position);
        HeroSkill_Parabola hsp = arrow.AddComponent<HeroSkill_Parabola>();
        hsp.Born(_ai.Tran.position, this.Id, this.table.Scope, _atkNum, this.table.Duration, this.ai.IsMain);
    }
    private void PersistentParabola(AIZombies _ai, float _atkNum=0)
    {
        GameObject arrow = EffectManager.Inst.CreatEffect_HeroSkill("b_" + this.Id, this.ai.Tran.position);
        // Same as Parabola but with the persistent projectile component, which takes no duration.
        HeroSkill_PersistentParabola hsp = arrow.AddComponent<HeroSkill_PersistentParabola>();
        hsp.Born(_ai.Tran.position, this.Id, this.table.Scope, _atkNum, this.ai.IsMain);
    }

    //蓝冰凝结系列技能
    protected void ImmediateEffect_33()
    {
        // Hits with the skill value; the HarmMonomer overload without a transform picks its own
        // target.
        this.ai.HarmMonomer(GetSkillNum());
        
    }

    //召唤系列技能
    protected void ImmediateEffect_34()
    {
        HeroSkill_Summon aiSummon = GetAISummon();
        // Summon damage is the skill value times the hero's AtkNum.
        aiSummon.ImmediateEffect_34(this.ai, this.table, GetSkillNum() * ai.AtkNum);
    }

    protected void ImmediateEffect_35()
    {
        // Skill 35 summons two at once.
        int num = 2;
        for (int i = 0; i < num; i++)
        {
            HeroSkill_Summon aiSummon = GetAISummon();
            aiSummon.ImmediateEffect_35(this.ai, this.table, GetSkillNum() * ai.AtkNum);
        }
    }

    private HeroSkill_Summon GetAISummon()
    {
        //创建对象
        GameObject obj = ObjectPool.GetInstance().ABGetObj(ABProjectEnum.resource_prefab_human_card,"cardHeroSummon");
        obj.transform.parent = this.ai.Tran.transform.parent;
        // Each summon is placed 1 to 2 units along world x from the hero, sharing its parent and
        // rotation.
        obj.transform.position = this.ai.Tran.transform.position + new Vector3(UnityEngine.Random.Range(1f, 2f) ,0,0);
        obj.transform.rotation = this.ai.Tran.transform.rotation;
        //添加脚本
        HeroSkill_Summon aiSummon = new HeroSkill_Summon();
        aiSummon.GetAISummon(obj);
        return aiSummon;
    }

    protected void ImmediateEffect_37()
    {
        List<Transform> outList = RangeDetector.Inst.Sphere(this.ai.Tran, this.table.Scope, LayerMask.GetMask(GameLayer.Zombie.ToString()));
        foreach (Transform item in outList)
        {
            this.ai.HarmMonomer(item, GetSkillNum());
            // Every zombie in Scope is both damaged and knocked down using the same skill value.
            this.ai.BeKnockDownZombie(item, GetSkillNum());
        }
    }

    //41连锁闪电
    protected void ImmediateEffect_41()
    {
        GameObject arrow = EffectManager.Inst.CreatEffect_HeroSkill("b_" + this.Id, this.ai.Tran.position);
        HeroSkill_Chain hsp = arrow.AddComponent<HeroSkill_Chain>();
        float atkValue = GetSkillNum() * this.ai.AtkNum;
        // The chain starts at the hero's current target and uses the hero's AtkRange.
        hsp.Born(this.ai.targetAI, this.Id, this.ai.AtkRange, atkValue, this.ai.IsMain);
    }

    protected void ImmediateEffect_43()
    {
        float val = GetSkillNum() * this.ai.AtkNum;
        this.Parabola(this.ai.targetAI, val);
        //斧头技能
        //因为真实伤害在主动攻击有，所以搜索范围在这
        //搜索范围
        List<Transform> trList = RangeDetector.Inst.Sphere(this.ai.Tran, this.table.AtkLen, LayerMask.GetMask(GameLayer.Zombie.ToString()));

        // sum counts every hit, including the main target, so at most the first two hits are
        // examined: hits [target, A, B] give one extra throw at A.
        int sum = 0;
        foreach (Transform item in trList)
        {
            sum++;
            AIZombies aiZombies = AIManager.Inst.GetTagetAIZombie(this.ai.Tran, item, false);
            if (aiZombies != null && aiZombies != this.ai.targetAI)
            {
                this.Parabola(aiZombies, val);
            }
            if (sum >= 2) { return; }
        }
    }

    protected void ImmediateEffect_44()
    {
        //真实伤害
        float num = GetSkillNum();
        //搜索范围
        List<Transform> trList = RangeDetector.Inst.Sphere(this.ai.Tran, this.ai.AtkRange + this.ai.volume, LayerMask.GetMask(GameLayer.Zombie.ToString()));

        float weightDistan = float.MaxValue;
        int weightPriority = 0;
        AIZombies aiZombies =null;


        foreach (Transform trTemp in trList)
        {


            ColTools col = trTemp.GetComponent<ColTools>();
            if (col == null) { continue; }
            AIZombies ai = col.ai as AIZombies;
            if (AIManager.Inst.IsCanAtkAIZombie(ai))
            {
                // Type 1 ranks as 0 here, so Type 1 and Type 0 zombies only win through the
                // distance rule.
                int tempType = ai.Type;
                //优先级权重
                if (tempType == 1)
                {
                    tempType = 0;
                }
                //计算距离
                var tempValue = Vector3.Distance(this.ai.Tran.position, trTemp.position);
                if (weightPriority < tempType || (weightPriority == ai.Type && weightDistan>tempValue))
                {
                    weightDistan = tempValue;
                    weightPriority = tempType;
                    aiZombies = ai;
                }
            }
        }

        // Falls back to the current target, which may be null.
        if (aiZombies == null)
        {
            aiZombies = this.ai.targetAI;
        }
        this.ai.DelayedHarmMonomer(true, aiZombies, num, DamageSource.Hero) ;
    }

    //持续回旋镖
    protected void ImmediateEffect_45()
    {
        float val = GetSkillNum() * ai.AtkNum;
        PersistentParabola(this.ai.targetAI,val);
    }
    //持续爆破效果（道具）
    protected void ImmediateEffect_46()
    {
        this.PersistentParabola(this.ai.targetAI, GetSkillNum());
    }

    protected void ImmediateEffect_47()
    {
        GameObject obj = EffectManager.Inst.CreatEffect_HeroSkill("b_" + this.Id, this.ai.Tran.position);
        HeroSkill_Bomber hsp = obj.AddComponent<HeroSkill_Bomber>();
        // The bomber gets Scope, damage of skill value times AtkNum, and whether the hero is main.
        hsp.Born(this.table.Scope, GetSkillNum() * ai.AtkNum, this.ai.IsMain);
    }
    
    //激情驱动48
    protected float ImmediateEffect_48()
    {
        return GetSkillNum();
    }

    //恢复（百分比）
    protected float ImmediateEffect_57()
    {
        return GetSkillNum();
    }

    //获取技能的值
    private float GetSkillNum()
    {
        // SkillNum 0.2, SkillAdd 0.05, Lv 4 gives 0.4.
        return this.table.SkillNum + this.table.SkillAdd * Lv;
    }

    public void Update()
    {
        // Aura passives run before the isEnter check, so they keep working outside active
        // releases.
        this.PassiveBuffer_Update();//每帧执行带buf的被动技能

        if (!this.isEnter) { return; }
        switch (this.state)
        {
            case State.no:
                // In state no, keeps asking IsTrigger until a release happens.
                this.IsTrigger();
                break;
            case State.run:
                bool isNull = false;
                // The target is re-read every frame; if it is lost the last known position is
                // used.
                Vector3 inspectorVe3 = GetTargetVe3(out isNull);

                //返回目标点
                this.ai.ChangeMoveTarget(inspectorVe3);
                // Within AtkRange the skill fires; with no live target the hero first calls
                // Spotting.
                if (Vector3.Distance(this.ai.Tran.position, inspectorVe3) < this.ai.AtkRange)
                {
                    if (isNull)
                    {
                        this.ai.Spotting();
                    }
                    this.ReleaseSkillEffect();
                }
                break;
            case State.handup:
                // Once the animation length has passed, the hero may start other skills, the timed
                // buffer starts for any ID, and the duration clock starts.
                if (TimeManager.TimeTime - this.stateTime > this.handupTime)
                {
                    this.ai.isSkill = false;
                    DebugGame.Log("isSkill 结束");
                    this.TimeBuffer_Enter();
                    this.ChangeState(State.rigidity);
                    this.durationStateTieme = TimeManager.TimeTime;
                }
                break;
            case State.rigidity:
                this.TimeBuffer_Update();//释放期间

                // Rigidity applies to instant skills too, using table Duration; at its end buffs
                // are undone and the hero returns to attack idle and state no.
                if (TimeManager.TimeTime - this.durationStateTieme > this.durationTime)
                {
                    this.isEnter = false;
                    this.TimeBuffer_Exit();
                    this.ai.CardChangeAnim(AnimType.attackIdle);
                    this.ai.ChangeState();
                    this.ChangeState(State.no);
                }
                break;
        }
    }
    //判断是否触发
    public bool IsTrigger(AIZombies _ai=null)
    {
        float triggerTime;
        //42技能cd从外部修改
        if (this.Id == 42)
        {
            // Skill 42's cooldown shrinks with level: SkillNum 10 and SkillAdd 0.5 at Lv 4 give 8
            // seconds.
            triggerTime = this.table.SkillNum - this.table.SkillAdd * Lv;
        }
        else if (this.table.CD == 0)
        {
            // A zero CD never triggers automatically.
            return false;
        }
        else
        {
            // CD 20 with skillSubTime 0.8 and cd_fx 1 gives 16 seconds.
            triggerTime = (this.table.CD * this.ai.skillSubTime)*cd_fx;
        }

        if (TimeManager.TimeTime - this.skillStartTime >= triggerTime)
        {
            // In checkpoint mode automatic release needs AutomaticCombatState; other modes always
            // proceed.
            if (GameProp.Inst.FunModule != FunModuleEnum.Checkpoint ||
                CheckpointProp.Inst.AutomaticCombatState)
            {
                switch (GameProp.Inst.FunModule)
                {
                    // 大本营
                    case FunModuleEnum.Main:
                     SoundManager.Inst.PlaySingleAmbientSound(SoundEffect.CardSkill, SoundSource.CardSkill, Vector3.zero, true);
                     break;
                    // 波次挑战
                    case FunModuleEnum.Checkpoint:
                        SoundManager.Inst.PlayLevelOnceSound(SoundEffect.CardSkill);
                        break;
                    // 临时基地
                    case FunModuleEnum.TempCamp:
                        SoundManager.Inst.PlayLevelOnceSound(SoundEffect.CardSkill);
                        break;
                }
                // The sound plays before ReleaseSkill decides, and IsTrigger returns true even
                // when the release is refused.
                if (this.ReleaseSkill(_ai) && GameProp.Inst.FunModule == FunModuleEnum.Checkpoint)
                {
                    // 通知UI技能触发
                    GlobalNotifier.Notify(EventProp.UICheckPointEvent.Name, 
                        new EventProp.UICheckPointEvent(12, new object[] {this.ai}));
                }
                return true;
            }
        }             
        return false;
    }

    public float GetSkillRemainingCD()
    {
        // Remaining cooldown, never below 0: CD 16 with 5 seconds elapsed gives 11.
        float cd = GetSkillCD() - (TimeManager.TimeTime - this.skillStartTime);
        return cd<0?0:cd;
    }

    public float GetSkillCD()
    {
        float time;
        //42技能cd从外部修改
        if (this.Id == 42)
        {
            // Must match the cooldown rule in IsTrigger.
            time = this.table.SkillNum - this.table.SkillAdd * Lv;
        }
        else if (this.table.CD == 0)
        {
            return 0;
        }
        else
        {
            time = (this.table.CD * this.ai.skillSubTime)*cd_fx;
        }
        return time;
    }

    //释放
    public bool ReleaseSkill(AIZombies _ai=null)
    {
        //冷却未结束返回
        if (GetSkillRemainingCD()>0)
        {
            return false;
        }

        //持续时间类累倍
        if (ai.isSkill) { 
            return false; }
        bool isReleaseTypeZombie = _ai != null;

        // Release needs a given zombie, a heal skill with the hero below max HP, or an energy
        // skill.
        bool t_isCanBloodReturn= this.isBloodReturn && this.ai.Hp<this.ai.HPMax;
        //释放时立即触发
        if (isReleaseTypeZombie || t_isCanBloodReturn || this.isEnergy)
        {
            // Handup will wait for this animation length.
            this.handupTime = this.ai.GetAnimationTime(AnimType.skill);
            this.ai.isSkill = true;
            DebugGame.Log("isSkill 开始 :" + this.IsTimeBufferSkill() + "  " + this.table.ID);
            //先进入上限
            this.skillStartTime = TimeManager.TimeTime;
            this.isEnter = true;

            // Timed buffers start their animation right away; checkpoint instant skills first walk
            // to the target; others fire at once.
            if (this.IsTimeBufferSkill())
            {
                this.ai.CardChangeAnim(AnimType.skill);
                this.ChangeState(State.handup);
                this.ai.ChangeState();
                this.ReplaceEffect();
            }
            else if (GameProp.Inst.FunModule == FunModuleEnum.Checkpoint )
            {
                this.ChangeState(State.run);
                // Movement is enabled so the hero can walk; ReleaseSkillEffect disables it on
                // arrival.
                this.ai.ControlMoveAI(true);
                this.ai.CardChangeAnim(AnimType.run, true);
                bool isNull = false;
                Vector3 t_targetAIVe3 = GetTargetVe3(out isNull);
                //返回目标点
                this.ai.ChangeMoveTarget(t_targetAIVe3);

            }
            else
            {
                this.ReleaseSkillEffect();
            }
            return true;
        }else
        {
            // A heal skill at full HP shows hint 10001; a refusal without a given zombie shows
            // 10002.
            if(t_isCanBloodReturn==false && isBloodReturn) { GlobalNotifier.Notify(EventProp.HintMessageEvent.Name, new EventProp.HintMessageEvent(1, UIMainProp.Inst.GetLanguage(10001))); }
            else if (!isReleaseTypeZombie) { GlobalNotifier.Notify(EventProp.HintMessageEvent.Name, new EventProp.HintMessageEvent(1, UIMainProp.Inst.GetLanguage(10002)));  }
            // The hero's attack state is closed out after a refused release.
            this.ai.ChangeAtkStateLateEnd();
            return false;
        }
    }
    //释放技能
    private void ReleaseSkillEffect()
    {
        // Stops movement, plays the skill animation, enters handup and applies the instant effect,
        // in that order.
        this.ai.ControlMoveAI(false);
        //特效
        this.ai.CardChangeAnim(AnimType.skill);

        this.ChangeState(State.handup);
        this.ai.ChangeState();
        //技能触发期间特效引起触发事件
        this.ImmediateEffect();

        this.ReplaceEffect();
    }

    //补充替换特效
    private void ReplaceEffect()
    {
        //替换特效
        switch (this.Id)
        {
            case 30:
                EffectManager.Inst.CreatEffect_HeroSkill("card19_skill_begin", this.ai.Tran.position, 3);
                Quaternion rotate = Quaternion.Euler(DAnalysisMethod.Inst.GetInspectorRotationValueMethod(ai.Tran));
                // While the guide flag is set, skill 30's attack effect uses a fixed rotation
                // once, and the flag is cleared.
                if(CheckpointProp.Inst.Hasguide_39) 
                {
                    DebugGame.Log("check guide skillrotation "+ rotate);
                    rotate = new Quaternion(0f, -0.06375f, 0f, 0.99797f);
                    CheckpointProp.Inst.Hasguide_39=false;
                }
                EffectManager.Inst.CreatEffectDelayHeroSkillRotate(0.6f, "card19_skill_attack", this.ai.Tran.position,rotate, 3);
                break;
            case 32:
                EffectManager.Inst.CreatEffect_HeroSkill("card21_skill_begin", this.ai.Tran.position, 3);
                break;
            case 37:
                EffectManager.Inst.CreatEffect_HeroSkill("card25_skill_begin", this.ai.Tran.position, 3);
                EffectManager.Inst.CreatEffectDelayHeroSkill(0.5f, "card25_skill_attack", this.ai.Tran.position, 3);
                break;
            case 40:
                EffectManager.Inst.CreatEffect_HeroSkill("card29_skill_begin", this.ai.Tran.position, 3);
                EffectManager.Inst.CreatEffectDelayHeroSkill(2.2f, "card29_skill_attack", this.ai.Tran.position, 3);
                break;
        }
        //如果有技能图标替换
        if(GameProp.Inst.FunModule == FunModuleEnum.Checkpoint)
        {
            //给技能图标
            Transform tr = UIProp.Inst.GetVertex((int)UIVertex.heroSkillAtt, this.ai.Tran, 2);
            tr.Find ("cont/01").GetComponent<SpriteRenderer>().sprite = UIProp.Inst.GetSprites(SpritesType.CardSkillIcon, this.Id -1);
            DoTweenManager.Inst.DelayFunction(3,()=> { UIProp.Inst.RecycleVertex((int)UIVertex.heroSkillAtt, tr.gameObject); });

        }
    }
    protected void ChangeState(State _state)
    {
        // Recording the time lets handup measure its wait from the state change.
        this.state = _state;
        this.stateTime = TimeManager.TimeTime;
    }
    public void Exit()
    {
        this.ExitPre();
    }
    /// <summary>
    /// Resets every zombie still held by aura 54 or 55 and runs the timed exit for 26, 39 and 40,
    /// whose buffs sit on towers or managers rather than the hero.
    /// </summary>
    public void ExitPre()
    {
        this.RemoveEffectObj();
        switch (this.Id)
        {
            case 54:
                if (aiZombieList54 != null)
                {
                    for (int i = aiZombieList54.Count - 1; i >= 0; i--)
                    {
                        aiZombieList54[i].ChangeAttr(ZombiesAttrChanged.hero_spd_fx, 0f);
                    }
                    aiZombieList54.Clear();
                }
                break;
            case 55:
                if (aiZombieList55 != null)
                {
                    for (int i = aiZombieList55.Count - 1; i >= 0; i--)
                    {
                        aiZombieList55[i].ChangeAttr(ZombiesAttrChanged.hero_atk_fx, 0f);
                    }
                    aiZombieList55.Clear();
                }
                break;
            case 40:
            case 26:
            case 39:
                //技能生效期间离开触发
                this.TimeBuffer_Exit();
                break;
        }
    }

    //修改技能起效时间比如当前不在攻击状态下
    public void ChangeSkillStartTime()
    {
        // Restarts the cooldown from now, as if the skill had just been released.
        this.skillStartTime = TimeManager.TimeTime;
    }

    //获取外效果-并且自动删除重复外效果
    public void GetEffect(string _name)
    {
        // Prefers the checkpoint effect of that name, else takes one from the temporary pool, and
        // attaches it at the hero's origin; nothing is attached when the hero has no transform.
        RemoveEffectObj();

        if(this.ai.Tran == null) { return; }

        GameObject obj = EffectManager.Inst.GetCheckpointEffect(_name);
        if (obj == null) { obj = ObjectPoolTemp.GetInstance().ABGetObj(ABProjectEnum.resource_prefab_effect_heroskill, _name); }

        obj.transform.SetParent(this.ai.Tran);
        obj.transform.localPosition = Vector3.zero;
        this.effectObj = obj;
    }

    public void RemoveEffectObj()
    {
        if (this.effectObj != null)
        {
            UnityEngine.Object.Destroy(this.effectObj);
        }
    }

    public Vector3 GetTargetVe3(out bool _isNull)
    {
        // Refreshes the cached position only while the target and its transform exist; _isNull
        // tells callers the returned position is stale.
        if (this.ai.targetAI != null && this.ai.targetAI.Tran != null)
        {
            _isNull = false;
            this.targetVe3 = this.ai.targetAI.Tran.position;
            return this.targetVe3;
        }
        _isNull = true;
        return this.targetVe3;
    }

    /// <summary>
    /// Active-release states that Update switches on; ChangeState also records the time of each
    /// change.
    /// </summary>
    protected enum State
    {
        /// <summary>
        /// 我不检测
        /// </summary>
        no,
        //移动
        run,
        //动作释放中
        handup,
        //持续时间
        rigidity,
    }
}
