/*
 * Runs a defensive tower that tracks zombies inside its trigger collider, chooses one each attack
 * interval and fires through the InstrumentAttack hook, while also updating its own bullets. Base
 * stats are loaded by UpgradeAttr from buffer dictionary entries, then scaled by chip effects,
 * room hero-skill factors, a science bonus and a morale multiplier in Atk, AtkRange and
 * AtkInterval. The computed range also sets the radius of the parent's CapsuleCollider, so trigger
 * enter and exit follow the range. HourToBroadcast switches the tower on at hour 21 and off at
 * hour 6, clearing targets and bullets, and firing also needs isPeopleOn set through SetPeopleOn.
 */
using System.Collections.Generic;
using UnityEngine;

public class AITower : AIInstrument
{
    /// <summary>
    /// Selects which stat UpgradeAttr reloads; the all value runs each of the others in turn.
    /// </summary>
    protected enum TowerAttr
    {
        atk,
        atkrange,
        atkspd,
        atkfunction,
        atkeffect,
        atkvalue,
        all
    }

    /// <summary>
    /// Base attack loaded from buffer key 10; BasicAtk returns it unscaled, while Atk applies every
    /// multiplier.
    /// </summary>
    protected float xe;
    protected float atkRange;
    /// <summary>
    /// Seconds between shots before speed bonuses, loaded from buffer key 11, and set to 1 when
    /// that key is missing.
    /// </summary>
    protected float basicAtkInterval = 1f;
    /// <summary>
    /// Recomputed by AtkInterval whenever the basic interval or either speed bonus changes; a value
    /// of zero stops AttackUpdate from firing.
    /// </summary>
    protected float finalAtkInterval;
    private float atkSpd_heroSkill_basic;
    private float atkSpd_chipKill_basic;
    public int AtkFunction;
    public ContentType mContentType;
    private float damage_heroSkill_fx;
    private bool isPeopleOn;
    public ChipProp.ChipObject MChip;
    public List<Bullet> mBullets = new List<Bullet>();
    /// <summary>
    /// Starting at float.MaxValue makes the first attack fire as soon as a target is available; the
    /// over-1000 check in AttackUpdate then resets it to 0 instead of subtracting.
    /// </summary>
    public float bulletTimer = float.MaxValue;
    private AIPatrol m_meister;
    protected Transform effectT;
    protected Animator xf;
    /// <summary>
    /// Zombies currently inside the trigger collider, added by OnTriggerEnter and pruned by
    /// OnTriggerExit, CheckZombieList and ClearList.
    /// </summary>
    protected List<AIZombies> aiZombieList = new List<AIZombies>();
    private int num;

    /// <summary>
    /// Checks only for an assigned meister, whereas IsHavePeople also returns true when
    /// Unitdescript is 1011.
    /// </summary>
    public override bool IsPeople => m_meister != null;

    public AIPatrol M_meister => m_meister;

    public float atk_heroSkill_basic { get; set; }

    public float atkRange_heroSkill_fx { get; set; }

    public float atkRange_heroSkill_basic { get; set; }

    public Transform EffectT
    {
        get
        {
            if (effectT == null)
            {
                return tran;
            }

            return effectT;
        }
    }

    public bool IsHavePeople
    {
        get
        {
            if (Unitdescript == 1011)
            {
                return true;
            }

            return m_meister != null;
        }
    }

    private Vector3 killmsg_TargetPos;

    /// <summary>
    /// Points the chip at the target first, then scales Atk by the chip damage bonus. The hit is
    /// critical when damage reaches three times the truncated Atk: with Atk 10.7 and bonus 2.0,
    /// damage 32.1 is at least 30, so it is critical.
    /// </summary>
    public virtual float GetDamage(AIZombies _zombie, out bool _IsCritical)
    {
        if (MChip != null)
        {
            MChip.ResetCurTarget(_zombie);
        }

        var damage = (Atk * (1f + ChipProp.Inst.GetChipEffectValue(ChipProp.ChipSkillType.damage, MChip)));
        _IsCritical = damage >= (int)Atk * 3f;
        return damage;
    }

    /// <summary>
    /// Computed as (base + hero flat bonus) × (1 + chip atk) × (1 + room hero factor, or 0 without
    /// a TowerRoom) × morale. For example, base 20, hero 5, chip 0.2, room 0.1 and morale 1 give 25
    /// × 1.2 × 1.1 = 33.
    /// </summary>
    public float Atk
    {
        get
        {
            return ((xe + atk_heroSkill_basic) * (1 + ChipProp.Inst.GetChipEffectValue(ChipProp.ChipSkillType.atk, MChip))
                                               * (1 + (GetMyRoom() != null ? GetMyRoom().atk_heroSkill_fx : 0)) *
                                               BattleProp.Inst.MoralTower);
        }
    }

    public float BasicAtk
    {
        get { return xe; }
    }

    /// <summary>
    /// Applies the same chip, room and morale multipliers as Atk to a supplied value, but leaves
    /// out atk_heroSkill_basic.
    /// </summary>
    public float Recalculate_Atk(float _addValue)
    {
        return _addValue * (1 + ChipProp.Inst.GetChipEffectValue(ChipProp.ChipSkillType.atk, MChip))
               * (1 + (GetMyRoom() != null ? GetMyRoom().atk_heroSkill_fx : 0)) * BattleProp.Inst.MoralTower;
    }

    /// <summary>
    /// Unlike AtkRange, this adds no room AddAtkFun and applies the science weapon-range bonus
    /// whatever the content type.
    /// </summary>
    public float Recalculate_AtkRange(float _addValue)
    {
        return (_addValue + atkRange_heroSkill_basic) * (1 + ChipProp.Inst.GetChipEffectValue(ChipProp.ChipSkillType.atkRange, MChip))
                                                      *   (1 + ScienceManage.Inst.GetScienceAttributeNum(ScienceHallEffectEnum.weaponRange))
                                                      * (1 + atkRange_heroSkill_fx);
    }

    public float BasicAtkRange
    {
        get { return atkRange; }
    }

    /// <summary>
    /// Computed as (base + room AddAtkFun + hero flat) × (1 + chip range) × (1 + science range, for
    /// WEAPONSTATION only) × (1 + hero range factor). For example, 5 + 1 + 0 with a chip bonus of
    /// 0.5 on a non-weapon-station tower gives 6 × 1.5 = 9.
    /// </summary>
    public float AtkRange
    {
        get
        {
            return ((atkRange + ((GetRoom() as TowerRoom) != null ? (GetRoom() as TowerRoom).AddAtkFun : 0) +
                     atkRange_heroSkill_basic) *
                    (1 + ChipProp.Inst.GetChipEffectValue(ChipProp.ChipSkillType.atkRange, MChip)) *
                    (1 + (mContentType == ContentType.WEAPONSTATION
                        ? ScienceManage.Inst.GetScienceAttributeNum(ScienceHallEffectEnum.weaponRange)
                        : 0)) * (1 + atkRange_heroSkill_fx));
        }
    }

    public float FinalAtkInterval
    {
        get { return finalAtkInterval; }
    }

    /// <summary>
    /// Shots per minute, truncated: an interval of 0.75 gives 80.
    /// </summary>
    public int FinalAtkSpd
    {
        get { return (int)(60 / finalAtkInterval); }
    }

    /// <summary>
    /// The reduce term is the basic interval minus the hero speed bonus. The add term is (1 + chip
    /// speed + chip kill speed) × (1 + room hero speed factor). PublicFunction combines the two
    /// terms into the final interval.
    /// </summary>
    public virtual void AtkInterval()
    {
        float _attrReduce = basicAtkInterval - AtkSpd_heroSkill_basic;
        float _attrAdd = 1 * (1 + ChipProp.Inst.GetChipEffectValue(ChipProp.ChipSkillType.atkSpd, MChip) + AtkSpd_chipKill_fx)
                               * (1 + (GetMyRoom() != null ? GetMyRoom().AtkSpd_heroSkill_fx : 0));

        finalAtkInterval = PublicFunction.Get_AtkInterval_OnAtkspdUp(_attrReduce, _attrAdd);
    }

    public float BasicAtkInterval
    {
        get { return basicAtkInterval; }
    }

    /// <summary>
    /// Both setters recompute the interval at once, so finalAtkInterval follows every bonus change.
    /// </summary>
    public float AtkSpd_heroSkill_basic
    {
        get { return atkSpd_heroSkill_basic; }
        set
        {
            atkSpd_heroSkill_basic = value;
            AtkInterval();
        }
    }

    public float AtkSpd_chipKill_fx
    {
        get { return atkSpd_chipKill_basic; }
        set
        {
            atkSpd_chipKill_basic = value;
            AtkInterval();
        }
    }

    /// <summary>
    /// The supplied value replaces the reduce term, and the chip kill speed bonus is left out of
    /// the add term.
    /// </summary>
    public float Recalculate_AtkInterval(float _addValue)
    {
        float _attrreduce = _addValue;
        float _attAdd = 1 * (1 + ChipProp.Inst.GetChipEffectValue(ChipProp.ChipSkillType.atkSpd, MChip))
                            * (1 + (GetMyRoom() != null ? GetMyRoom().AtkSpd_heroSkill_fx : 0));
        return PublicFunction.Get_AtkInterval_OnAtkspdUp(_attrreduce, _attAdd);
    }

    /// <summary>
    /// Reads buffer key 17; Is_Snow is true for any positive value.
    /// </summary>
    public virtual float Snow_fx
    {
        get { return GetMyBufferValue(17); }
    }

    public virtual bool Is_Snow
    {
        get { return Snow_fx > 0; }
    }

    private bool IsPeopleOn
    {
        get { return isPeopleOn; }
    }

    public TowerRoom GetMyRoom()
    {
        return GetRoom() as TowerRoom;
    }

    #region 生命周期函数

    /// <summary>
    /// Binds collider tools on the parent, which also holds the range CapsuleCollider. It then
    /// caches the first child Animator used for the fire trigger and the "effect" child that
    /// EffectT falls back from.
    /// </summary>
    protected override void OnBorn()
    {
        base.OnBorn();

        BindingColTools(Tran.parent);
        xf = tran.GetComponentInChildren<Animator>();
        effectT = PublicFunction.GetObjInChildWithName(Tran, "effect");
    }

    /// <summary>
    /// The initial on state matches the hours HourToBroadcast switches at: on from hour 21 through
    /// hour 6.
    /// </summary>
    public override void LateBorn(BaseRoom _room)
    {
        base.LateBorn(_room);

        if (ChipProp.Inst != null)
        {
            ChipProp.Inst.BindChipObjwithTower(this);
        }

        UpgradeAttr(TowerAttr.all);

        SetIsOn(TimeManager.Inst.H >= 21 || TimeManager.Inst.H <= 6);
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();

        AttackUpdate();
    }

    /// <summary>
    /// Reloads every stat after the base upgrade and looks up the effect child again instead of
    /// keeping the old reference.
    /// </summary>
    protected override void OnUpgrade()
    {
        DebugGame.LogError("???升级前" + Tran.name + ":" + xe + "  " + AtkRange);
        base.OnUpgrade();

        UpgradeAttr(TowerAttr.all);
        effectT = PublicFunction.GetObjInChildWithName(Tran, "effect");

        DebugGame.LogError("???升级后" + xe + "  " + AtkRange);
    }

    #endregion

    #region AttackUpdate

    /// <summary>
    /// Firing needs targets, the tower on and people on; sound pausing and bullet updates run every
    /// frame regardless.
    /// </summary>
    void AttackUpdate()
    {
        if (aiZombieList.Count > 0 && IsOn && IsPeopleOn)
        {
            // A zero interval would make the timer check pass every frame, so attacking is skipped
            // entirely.
            if (FinalAtkInterval == 0) return;
            bulletTimer += Time.deltaTime;
            if (bulletTimer >= FinalAtkInterval)
            {
                num++;
                // A return value of -1 means no valid target; the timer is still consumed below,
                // so the next check waits a full interval.
                int _zombieLength = CheckZombieList();
                if (_zombieLength >= 0 && _zombieLength < aiZombieList.Count)
                {
                    TurnTo(Tran, aiZombieList[_zombieLength].Tran);
                    InstrumentAttack(aiZombieList[_zombieLength]);

                    if (mContentType == ContentType.WEAPONSTATION || mContentType == ContentType.AUTOMATICTURRET)
                    {
                        // The loop sound key includes Roomenuid so each room keeps its own looping
                        // sound, and it is started only if not already playing.
                        string _music = SoundType.AIInstrument.ToString() + Roomenuid;
                        if (!SoundManager.Inst.IsPlayCycleAmbientSound(_music))
                        {
                            // Room 2 plays from the left tower source; every other room plays from
                            // the right.
                            SoundSource _source = RoomId == 2 ? SoundSource.LTower : SoundSource.RTower;
                            SoundEffect _effect = mContentType == ContentType.WEAPONSTATION
                                ? SoundEffect.WeaponStationAtk
                                : SoundEffect.AutomaticTurretAtk;
                            SoundManager.Inst.PlayCycleAmbientSound(_music, _effect, _source);
                        }
                    }

                    if (xf != null)
                    {
                        xf.SetTrigger("fire");
                    }

                    if (m_meister != null)
                    {
                        // The meister's animation depends on level: weapon stations switch above
                        // level 15, slingshots and rock throwers at level 36.
                        switch (mContentType)
                        {
                            case ContentType.WEAPONSTATION:
                                if (Menulevel <= 15)
                                {
                                    m_meister.ChangeAni(AnimType.weapon1_7);
                                }
                                else
                                {
                                    m_meister.ChangeAni(AnimType.weapon2_7);
                                }

                                break;
                            case ContentType.SLINGSHOOT:
                            case ContentType.THROWROCK:
                                if (Menulevel < 36)
                                {
                                    m_meister.ChangeAni(AnimType.throw_7);
                                }
                                else
                                {
                                    m_meister.ChangeAni(AnimType.weapon3_7);
                                }

                                break;
                        }
                    }
                }

                // Subtracting keeps the overshoot: with interval 0.5 and timer 0.62, the next shot
                // comes 0.38 seconds later.
                bulletTimer = bulletTimer > 1000 ? 0 : bulletTimer - FinalAtkInterval;
            }
        }

        // Pauses this room's looping attack sound once no zombies remain in range.
        if (aiZombieList.Count == 0)
        {
            string _music = SoundType.AIInstrument.ToString() + Roomenuid;
            if (SoundManager.Inst.IsPlayCycleAmbientSound(_music))
            {
                SoundManager.Inst.PauseCycleAmbientSound(_music);
            }
        }

        if (mBullets.Count > 0)
        {
            // Iterating backwards lets inactive bullets be removed without skipping the next one.
            for (int i = mBullets.Count - 1; i >= 0; i--)
            {
                mBullets[i].Update();
                if (mBullets[i].obj.activeSelf == false)
                {
                    mBullets.Remove(mBullets[i]);
                }
            }
        }
    }

    protected virtual void InstrumentAttack(AIZombies _enemy)
    {
    }

    /// <summary>
    /// Weapon stations rotate only their first child, turrets rotate the whole transform, and
    /// slingshots and rock throwers never turn.
    /// </summary>
    protected void TurnTo(Transform _tran, Transform _targetTran)
    {
        switch (mContentType)
        {
            case ContentType.WEAPONSTATION:
                _tran.GetChild(0).LookAt(_targetTran);
                break;
            case ContentType.SLINGSHOOT:
            case ContentType.THROWROCK:
            {
                break;
            }
            case ContentType.AUTOMATICTURRET:
                _tran.LookAt(_targetTran);
                break;
        }
    }

    #endregion

    /// <summary>
    /// Stores the victim's position for Get_KillMsg and forwards the kill to the chip.
    /// </summary>
    public void KillEffect(AIZombies _aIZombies)
    {
        killmsg_TargetPos = _aIZombies.Tran.position;
        if (MChip != null)
        {
            MChip.GetKillEffect(ChipProp.ChipSkillType.kill, _aIZombies);
        }

        int num = aiZombieList.Count;
    }

    #region ColPosition

    /// <summary>
    /// Only type 0 returns a value, the boxed last kill position; any other type returns null.
    /// </summary>
    public object Get_KillMsg(int _type)
    {
        if (_type == 0)
            return killmsg_TargetPos;
        else
            return null;
    }

    /// <summary>
    /// Every entry calls BeMonitoring, while the Contains check keeps each zombie in the list only
    /// once.
    /// </summary>
    public override void OnTriggerEnter(Collider _col)

    {
        if (_col.gameObject.layer == 10) //zombie
        {
            var _ai = GetAIZombies(_col);
            if (_ai != null)
            {
                _ai.BeMonitoring(this);
                if (!aiZombieList.Contains(_ai))
                {
                    aiZombieList.Add(_ai);
                }
            }
        }
    }

    public override void OnTriggerExit(Collider _col)
    {
        if (_col.gameObject.layer == 10)
        {
            var _ai = GetAIZombies(_col);
            if (_ai != null)
            {
                RemoveZombieAI(_ai);
            }
        }
    }

    /// <summary>
    /// Returns null when the collider has no ColTools, the tool has no ai, or that ai is not an
    /// AIZombies.
    /// </summary>
    private AIZombies GetAIZombies(Collider _col)
    {
        AIZombies _ai = null;
        ColTools _col_tool = _col.GetComponent<ColTools>();
        if (_col_tool == null)
        {
            return _ai;
        }

        var AIbase = _col_tool.ai;
        if (AIbase == null)
        {
            return _ai;
        }

        return AIbase as AIZombies;
    }

    public void RemoveZombieAI(AIZombies _ai)
    {
        if (aiZombieList.Contains(_ai))
        {
            aiZombieList.Remove(_ai);
        }
    }

    /// <summary>
    /// Walks the list from end to start, removing null, dead or non-attackable zombies and skipping
    /// packets. Among in-range zombies not tagged noOrdinary or guide, the lowest index wins, but a
    /// beingAssisted zombie is returned immediately. After a removal below the chosen index, the
    /// index is decremented: a choice at 5 becomes 4 when entry 3 is removed.
    /// </summary>
    public int CheckZombieList()
    {
        int _length = -1;
        for (int i = aiZombieList.Count - 1; i >= 0; i--)
        {
            var _zombie = aiZombieList[i];
            if (_zombie == null)
            {
                aiZombieList.Remove(_zombie);
                if (_length > i) _length--;
                continue;
            }

            if (_zombie.Tran.name == "AIZombiesPacket" || _zombie is AIZombiesPacket)
            {
                continue;
            }

            // Normal towers allow one extra unit beyond the collider radius; checkpoint towers use
            // their own AtkRange with no margin.
            float _attackRange = AtkRange + 1;
            if (this is AITower_Checkpoint)
            {
                _attackRange = (this as AITower_Checkpoint).AtkRange;
            }

            if (Vector3.Distance(_zombie.Tran.position, tran.position) <= _attackRange)
            {
                if (!AIManager.Inst.IsCanAtkAIZombie(_zombie) || _zombie.Hp <= 0)
                {
                    aiZombieList.Remove(_zombie);
                    if (_length > i) _length--;
                }
                else
                {
                    if (_zombie.AtkTag != AtkZombieTagEnum.noOrdinary && _zombie.AtkTag != AtkZombieTagEnum.guide)
                    {
                        _length = i;
                        if (_zombie.AtkTag == AtkZombieTagEnum.beingAssisted)
                        {
                            return _length;
                        }
                    }
                }
            }
        }

        return _length;
    }

    #endregion

    /// <summary>
    /// At hour 6 the tower switches off, targets and bullets clear, and a working meister is
    /// released. Hour 8 clears again, and hour 21 switches the tower on. isPeopleOn is not set back
    /// to true here.
    /// </summary>
    public override void HourToBroadcast(float _h)
    {
        base.HourToBroadcast(_h);

        switch ((int)_h)
        {
            case 6:
                SetIsOn(false);
                ClearList();
                if (m_meister != null && IsPeopleOn)
                {
                    m_meister.WorkOver();
                }

                SetPeopleOn(false);
                break;
            case 8:
                ClearList();
                break;
            case 21:
                SetIsOn(true);

                break;
        }
    }

    /// <summary>
    /// Each bullet gets Exit before the list is dropped, and the chip loses its current target.
    /// </summary>
    void ClearList()
    {
        aiZombieList.Clear();

        if (mBullets.Count > 0)
        {
            for (int i = mBullets.Count - 1; i >= 0; i--)
            {
                mBullets[i].Exit();
            }
        }

        mBullets.Clear();
        if (MChip != null)
        {
            MChip.curEnemyTarget = null;
        }
    }

    /// <summary>
    /// AITurret instances are always treated as manned, whatever argument is passed.
    /// </summary>
    public void SetPeopleOn(bool _isPeople = true)
    {
        if (this is AITurret)
        {
            _isPeople = true;
        }

        isPeopleOn = _isPeople;
    }

    /// <summary>
    /// A human that is not an AIPatrol leaves m_meister null.
    /// </summary>
    public void SetMeister(AIHuman _ai)
    {
        AIPatrol _aiPeople = _ai as AIPatrol;
        m_meister = _aiPeople;
    }

    public void RemoveMeister()
    {
        m_meister = null;
    }

    #region 升级

    /// <summary>
    /// Buffer keys map as 10 to attack, 12 to range, 11 to interval and 13 to attack function. A
    /// missing key logs an error and falls back to 0 (or a 1 second interval), and a missing
    /// function key keeps the previous value.
    /// </summary>
    protected virtual void UpgradeAttr(TowerAttr attr)
    {
        switch (attr)
        {
            case TowerAttr.atk:
                if (myBufferDic.Count == 0)
                    xe = 0;
                if (myBufferDic.ContainsKey(10))
                {
                    xe = GetMyBufferValue(10);
                }
                else
                {
                    DebugGame.LogError("Atk属性为null");
                    xe = 0;
                }


                break;
            case TowerAttr.atkrange:
                if (myBufferDic.ContainsKey(12))
                {
                    atkRange = GetMyBufferValue(12);
                    // Resizes the trigger collider at once so detection matches the new range.
                    UpdateAtkRange();
                }
                else
                {
                    DebugGame.LogError("AtkRange属性为null");
                    atkRange = 0;
                }

                break;
            case TowerAttr.atkspd:
                if (myBufferDic.ContainsKey(11))
                {
                    basicAtkInterval = GetMyBufferValue(11);
                }
                else
                {
                    DebugGame.LogError("AtkSpd属性为null");
                    basicAtkInterval = 1f;
                }

                AtkInterval();
                break;
            case TowerAttr.atkfunction:
                if (myBufferDic.ContainsKey(13))
                    AtkFunction = (int)GetMyBufferValue(13);
                break;
            case TowerAttr.all:

                UpgradeAttr(TowerAttr.atk);
                UpgradeAttr(TowerAttr.atkeffect);
                UpgradeAttr(TowerAttr.atkfunction);
                UpgradeAttr(TowerAttr.atkrange);
                UpgradeAttr(TowerAttr.atkspd);
                UpgradeAttr(TowerAttr.atkvalue);
                break;
        }
    }

    public void UpdateAtkFunction()
    {
    }

    /// <summary>
    /// The collider radius is the full computed AtkRange, so trigger events follow chip, room, hero
    /// and science bonuses.
    /// </summary>
    public void UpdateAtkRange()
    {
        Tran.parent.GetComponent<CapsuleCollider>().radius = AtkRange;
    }

    #endregion
}
