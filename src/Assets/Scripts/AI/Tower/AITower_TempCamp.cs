/*
 * Runs a temporary-camp tower whose stats come from an AIInstrument_Tempcamp_Attr buffer
 * dictionary, scaled by chip, camp-science and hero-skill multipliers. TempcampBorn loads every
 * stat through UpgradeAttr and binds the tower to ChipProp, and OnUpdate then runs AttackUpdate
 * each frame. Trigger callbacks keep aiZombieList filled with zombies in range. AttackUpdate fires
 * a Bullet at the chosen zombie once per attack interval, loops or pauses a per-position firing
 * sound, and advances and prunes live bullets. Exit_OneTurnOver ends all bullets and empties both
 * lists between rounds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AITower_TempCamp : AITower
{
    /// <summary>
    /// Stat source for this tower. UpgradeAttr, the Next* properties and Snow_fx read it through
    /// numeric buffer keys: 10 attack, 11 attack interval, 12 attack range, 13 attack function and
    /// 15 hp.
    /// </summary>
    private AIInstrument_Tempcamp_Attr attr;
    public ChipProp.ChipObject mTCChip;

    public ChipProp.ChipObject MTCChip
    {
        get
        {
            return mTCChip;
        }
    }

    public AITower_TempCamp(AIInstrument_Tempcamp_Attr _attr)
    {
        attr = _attr;
    }

    public ContentType MContentType
    {
        get
        {
            // With no attr the type falls back to ContentType.NULL, which GetTempcampScienceEnum
            // maps to TempcampScienceEnum.Null.
            if (attr != null)
            {
                return attr.ContentType;
            }
            return ContentType.NULL;
        }
    }
    /// <summary>
    /// Part of the sound group name in AttackUpdate, so each camp position starts and pauses its
    /// own firing loop.
    /// </summary>
    public int PosId
    {
        get
        {
            return attr.PosID;
        }
    }
    public override float GetDamage(AIZombies _zombie, out bool _IsCritical)
    {
        // The chip is pointed at this zombie before its damage effect is read on the next line.
        if (MTCChip != null)
        {
            MTCChip.ResetCurTarget(_zombie);
        }
        // Adds the chip damage effect on top of Atk, which already includes the chip attack
        // effect.
        float value = Atk * (1 + ChipProp.Inst.GetChipEffectValue(ChipProp.ChipSkillType.damage, MTCChip));
        // The critical flag uses the truncated Atk. For example, with Atk 10.7 the threshold is
        // 30, so value is 10.7 * (1 + e) and the hit counts as critical once the damage effect e
        // reaches about 1.81.
        _IsCritical = value >= (int)Atk * 3f;
        return value;
    }
    public float Atk
    {
        get
        {
            // Base attack plus the hero-skill flat bonus, times three multipliers. For example, xe
            // 20 and basic 5, with chip 0.2, science fx 1.5 and hero fx 0.1, give 25 * 1.2 * 1.5 *
            // 1.1 = 49.5.
            return (xe + atk_heroSkill_basic) * (1 + ChipProp.Inst.GetChipEffectValue(ChipProp.ChipSkillType.atk, MTCChip)) * TempCampScienceProp.Inst.GetTempcampScienceFx(GetTempcampScienceEnum(this.MContentType)) * (1 + TempCampProp.Inst.atk_heroSkill_fx);
        }
    }
    /// <summary>
    /// Scales an added attack amount by the chip and science factors only. Unlike Atk, it leaves
    /// out atk_heroSkill_basic and the (1 + atk_heroSkill_fx) factor.
    /// </summary>
    public float Recalculate_Atk(float _addValue)
    {
        return _addValue * (1 + ChipProp.Inst.GetChipEffectValue(ChipProp.ChipSkillType.atk, MTCChip)) * TempCampScienceProp.Inst.GetTempcampScienceFx(GetTempcampScienceEnum(this.MContentType));
    }
    public TempcampScienceEnum GetTempcampScienceEnum(ContentType _TYPE)
    {
        switch (_TYPE)
        {
            case ContentType.WEAPONSTATION:
                return TempcampScienceEnum.WeaponUp;
            case ContentType.MOLOTOVCOCKTAIL:
                return TempcampScienceEnum.MolotovUp;
            case ContentType.SNOWBALL:
                return TempcampScienceEnum.SnowUp;
            default:
                // Content types without a camp-science upgrade get Null, so GetTempcampScienceFx
                // decides their factor.
                return TempcampScienceEnum.Null;
        }
    }
    /// <summary>
    /// The Next* values give the next-level value from GetMyBuffer_AddValue and return 0 when attr
    /// is missing. float.Parse throws if the stored text is not a number.
    /// </summary>
    public float NextHp
    {
        get
        {
            if (attr == null)
            {
                return 0;
            }
            return float.Parse(attr.GetMyBuffer_AddValue(15));
        }
    }
    public float NextAtk
    {
        get
        {
            if (attr == null)
            {
                return 0;
            }
            return float.Parse(attr.GetMyBuffer_AddValue(10));
        }
    }
    public float NextAtkInterval
    {
        get
        {
            if (attr == null)
            {
                return 0;
            }
            return float.Parse(attr.GetMyBuffer_AddValue(11));
        }
    }
    public float NextAtkRange
    {
        get
        {
            if (attr == null)
            {
                return 0;
            }
            return float.Parse(attr.GetMyBuffer_AddValue(12));
        }
    }
    public override float Snow_fx
    {
        get
        {
            string value = attr.GetMyBufferValue(ContentEffectEnum.atkSlow);
            DebugGame.Log("check tower Snow_fx " + value);
            // A missing or empty atkSlow entry means no slowing, so the result is 0 and the parse
            // is skipped.
            if(string.IsNullOrEmpty(value))
            {
                return 0;
            }
            return float.Parse(value);
        }
    }
    public override void TempcampBorn(AIInstrument_Tempcamp_Attr _attr, Transform _tran, int _id)
    {
        // The base birth runs first, and the stats are loaded after it.
        base.TempcampBorn(_attr, _tran, _id);
        // Loads attack, range, interval and function from the buffer before anything reads Atk or
        // FinalAtkInterval.
        UpgradeAttr(TowerAttr.all);
        mContentType = attr.ContentType;
        if (ChipProp.Inst != null)
        {
            // Binding is skipped when no ChipProp instance exists. In that case MTCChip is
            // whatever the field already holds.
            ChipProp.Inst.BindChipObjwithTower(this);
        }
    }
    public enum LevelTowerAttr
    {
        atk = 1,
        atkspd = 2,
        boomrange = 3,
        atkrange = 4,
        slowValue = 5
    }
    protected override void OnBorn()
    {
        // Colliders are bound on the parent transform. The Animator found here is what receives
        // the "fire" trigger in AttackUpdate.
        BindingColTools(Tran.parent);
        xf = tran.GetComponentInChildren<Animator>();
        effectT = PublicFunction.GetObjInChildWithName(Tran, "effect");
    }
    protected override void OnUpdate()
    {
        AttackUpdate();
    }
    protected override void OnUpgrade()
    {
        base.OnUpgrade();
        DebugGame.LogError("炮塔升级");
    }
    /// <summary>
    /// Each case reads one buffer key into its field. A missing key logs an error and falls back to
    /// a default: attack 0, range 0, interval 1. A missing function key leaves AtkFunction
    /// unchanged.
    /// </summary>
    protected override void UpgradeAttr(TowerAttr attr)
    {
        switch (attr)
        {
            case TowerAttr.atk:
                {
                    // An empty dictionary also fails the key check below, so attack ends at 0
                    // either way.
                    if (this.attr.MyBufferDic.Count == 0)
                    {
                        xe = 0;
                    }
                    if (this.attr.MyBufferDic.ContainsKey(10))
                    {
                        xe = float.Parse(this.attr.GetMyBufferValue(10));
                    }
                    else
                    {
                        DebugGame.LogError("Atk属性为null");
                        xe = 0;
                    }
                }
                break;
            case TowerAttr.atkrange:
                {
                    if (this.attr.MyBufferDic.ContainsKey(12))
                    {
                        atkRange = float.Parse(this.attr.GetMyBufferValue(12));
                        // The range collider is refreshed only when a range value exists. A
                        // missing range sets atkRange to 0 without calling UpdateAtkRange.
                        UpdateAtkRange();
                    }
                    else
                    {
                        DebugGame.LogError("AtkRange属性为null");
                        atkRange = 0;
                    }
                }
                break;
            case TowerAttr.atkspd:
                {
                    if (this.attr.MyBufferDic.ContainsKey(11))
                    {
                        basicAtkInterval = float.Parse(this.attr.GetMyBufferValue(11));
                    }
                    else
                    {
                        DebugGame.LogError("AtkSpd属性为null");
                        basicAtkInterval = 1;
                    }
                    // Runs whether or not the key existed, so the final interval is always
                    // recomputed from basicAtkInterval.
                    AtkInterval();
                }
                break;
            case TowerAttr.atkfunction:
                if (this.attr.MyBufferDic.ContainsKey(13))
                {
                    AtkFunction = int.Parse(this.attr.GetMyBufferValue(13));
                }
                break;
            // Applies each attribute in turn. atkeffect and atkvalue have no case in this switch
            // and do nothing here.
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
    /// <summary>
    /// Fires at most one shot per frame. With interval 0.5 and a timer of 0.62, one bullet fires
    /// and the timer drops to 0.12.
    /// </summary>
    private void AttackUpdate()
    {
        if (aiZombieList.Count > 0)
        {
            // A zero interval returns from the whole method, so that frame also skips the sound
            // pause and the bullet updates.
            if (FinalAtkInterval == 0)
            {
                return;
            }
            bulletTimer += Time.deltaTime;
            if (bulletTimer >= FinalAtkInterval)
            {
                //目標 和鎖定目標
                int index = CheckZombieList();
                // CheckZombieList may return an index outside the list. In that case no bullet
                // fires, but the timer below is still reduced.
                if (index >= 0 && index < aiZombieList.Count)
                {
                    TurnTo(Tran, aiZombieList[index].Tran);
                    //子弹 锁定敌人
                    InstrumentAttack(aiZombieList[index]);
                    if (xf != null)
                    {
                        xf.SetTrigger("fire");
                    }
                }
                // Subtracting the interval keeps the leftover time, so the firing rate stays even
                // across uneven frames. A timer above 1000 resets to 0 so a long stall does not
                // leave a large backlog.
                bulletTimer = bulletTimer > 1000 ? 0 : bulletTimer - FinalAtkInterval;
                string soundGroupName;
                // Only weapon stations and automatic turrets have a firing loop. It is started
                // once and left playing while targets remain.
                switch (attr.ContentType)
                {
                    case ContentType.WEAPONSTATION:
                    case ContentType.AUTOMATICTURRET:
                        soundGroupName = SoundType.AIInstrument.ToString() + PosId.ToString() + "TempCamp";
                        if (!SoundManager.Inst.IsPlayLevelCycleAmbientSound(soundGroupName))
                        {
                            SoundEffect soundEffect = attr.ContentType == ContentType.WEAPONSTATION ? SoundEffect.WeaponStationAtk : SoundEffect.AutomaticTurretAtk;
                            SoundManager.Inst.PlayLevelTurretAmbientSound(soundGroupName, soundEffect, true, true);
                        }
                        break;
                }
            }
        }
        // With no targets the loop is paused. Any type other than a weapon station pauses the
        // AutomaticTurretAtk effect.
        if (aiZombieList.Count == 0)
        {
            string soundGroupName = SoundType.AIInstrument.ToString() + PosId.ToString() + "TempCamp";
            if (SoundManager.Inst.IsPlayLevelCycleAmbientSound(soundGroupName))
            {
                SoundEffect soundEffect = attr.ContentType == ContentType.WEAPONSTATION ? SoundEffect.WeaponStationAtk : SoundEffect.AutomaticTurretAtk;
                SoundManager.Inst.PauseLevelTurretLoopSound(soundGroupName, soundEffect);
            }
        }
        if (mBullets == null)
        {
            return;
        }
        if (mBullets.Count > 0)
        {
            // The loop runs backwards so RemoveAt does not shift bullets that have not been
            // visited yet.
            for (int i = mBullets.Count - 1; i >= 0; i--)
            {
                mBullets[i].Update();
                // A bullet's Update may shrink the list, so the count is checked before indexing.
                // A bullet is removed once its object is inactive.
                if (mBullets.Count <= i || !mBullets[i].obj.activeSelf)
                {
                    mBullets.RemoveAt(i);
                }
            }
        }
    }
    protected void InstrumentAttack(AIZombies _enemy)
    {
        // The "as" cast yields null when the enemy is not an AIZombies_TempCamp, and that null
        // goes to the Bullet.
        Bullet bullet = new Bullet(_enemy as AIZombies_TempCamp, this);
        mBullets.Add(bullet);
    }
    protected override void OnExit()
    {
        base.OnExit();
    }
    /// <summary>
    /// Calls Exit on every bullet before clearing the list. The zombie list is cleared even when
    /// mBullets is null.
    /// </summary>
    public void Exit_OneTurnOver()
    {
        if (mBullets != null)
        {
            foreach (var item in mBullets)
            {
                item.Exit();
            }
            mBullets.Clear();
        }
        aiZombieList.Clear();
    }

    public override void OnTriggerEnter(Collider _col)
    {
        if (_col.gameObject.layer == (int)GameLayer.Zombie)
        {
            ColTools colTools = _col.GetComponent<ColTools>();
            if (colTools != null)
            {
                AIZombies ai = colTools.ai as AIZombies;
                // BeMonitoring is called on every entry, but the list check keeps each zombie in
                // aiZombieList only once.
                ai.BeMonitoring(this);
                if (!aiZombieList.Contains(ai))
                {
                    aiZombieList.Add(ai);
                }
            }
        }
    }
    public override void OnTriggerExit(Collider _col)
    {
        if (_col.gameObject.layer == (int)GameLayer.Zombie)
        {
            ColTools colTools = _col.GetComponent<ColTools>();
            if (colTools != null)
            {
                RemoveZombieAI(colTools.ai as AIZombies);
            }
        }
    }
    /// <summary>
    /// When removal empties the list, zombies on the Zombie layer within AtkRange are gathered
    /// again. This includes the removed zombie if it is still inside that sphere.
    /// </summary>
    public void RemoveZombieAI(AIZombies _ai)
    {
        if (aiZombieList.Contains(_ai))
        {
            aiZombieList.Remove(_ai);
        }
        if (aiZombieList.Count == 0)
        {
            foreach (var other in RangeDetector.Inst.Sphere(tran, AtkRange, LayerMask.GetMask(new string[] { GameLayer.Zombie.ToString() })))
            {
                ColTools colTools = other.GetComponent<ColTools>();
                if (colTools != null)
                {
                    AIZombies ai = colTools.ai as AIZombies;
                    if (ai != null)
                    {
                        aiZombieList.Add(ai);
                    }
                }
            }
        }
    }
}
