/*
 * Runs a placed checkpoint defence tower: it computes the tower's attack, range and interval from
 * its attribute record, chip, hero skills, science bonuses, level upgrades and checkpoint
 * features, then fires bullets at zombies it tracks through its trigger collider. InitData must
 * run first, because almost every property reads mAttr, and it also loads the upgrade table into
 * mTable. OnBorn creates the range indicator and resets the attack timer. After that, each
 * OnUpdate calls AttackUpdate, which fires on the interval, drives the looping turret sound and
 * updates or drops live bullets. Upgrade_Level raises one of two upgrade slots; the property
 * setters then recompute the collider radius or the attack interval straight away.
 */
using UnityEngine;
using System.Collections.Generic;
public class AITower_Checkpoint:AITower
{
    private float Combateffectiveness
    {
        get
        {
            // A value of 1 marks the cached value as not yet computed, so the table lookup runs on
            // first read; if the lookup itself returns 1, it runs again on every read.
            if(combateffectiveness == 1f)
            {
                TRoomcontent tempTableTRoomContent = TRoomcontentReader.Lookup(mAttr.tableID);
                combateffectiveness = CheckpointProp.Inst.GetCombateffectivenessNumber(1, tempTableTRoomContent.Unitdescript);
            }

            return combateffectiveness;
        }
    }

    private float fightingNumber;
    public float FightingNumber
    {
        get 
        {
            // Defaults to 1 so a tower without a chip keeps its score unchanged. For example, atk
            // 20 at interval 0.5 with effectiveness 1.5 and chip factor 2 gives 20/0.5*1.5*2 =
            // 120.
            float tempMchipFightingNumber = 1;
            if(MChip!=null)
            {
                tempMchipFightingNumber = MChip.FightingNumber();
            }
            // Uses the base attack and base interval from mAttr, not Atk or the final interval, so
            // level and skill bonuses don't change this score.
            fightingNumber = (atk / atkInterval * Combateffectiveness) * tempMchipFightingNumber;
            return fightingNumber; 
        }
    }
    /// <summary>
    /// Numeric values match the attribute ids read from the upgrade table's Attr1 and Attr2, which
    /// Upgrade_Level casts to this enum.
    /// </summary>
    public enum LevelTowerAttr
    {
        atk = 1,atkspd =2,boomrange=3,atkrange=4,slowValue=5
    }
    public AITowerAttribute mAttr;
    public virtual float GetDamage(AIZombies _zombie, out bool _IsCritical)
    {
        if(MChip!=null)
        {
            //如果目标有改变（换目标了，就重置vschip,用于伤害衰减计算）
            MChip.ResetCurTarget(_zombie);
        }
        //（1防御塔自身基础伤害2防御塔mcp攻击加成3防御塔伤害发挥加成）
        float NormalDamage = Atk;
        // The type bonuses apply only when both conditions hold: molotovs against zombies of Type
        // 0, and automatic turrets against any other Type. Otherwise each factor is 1.
        float Damage = (Atk) * (1 + ChipProp.Inst.GetChipEffectValue(ChipProp.ChipSkillType.damage, MChip))
            * (this.mContentType == ContentType.MOLOTOVCOCKTAIL && _zombie.Type == 0 ? (1 + ScienceManage.Inst.GetScienceAttributeNum(ScienceHallEffectEnum.molotovCocktailsDamage)) : 1)
            * (this.mContentType == ContentType.AUTOMATICTURRET && _zombie.Type != 0 ? (1 + ScienceManage.Inst.GetScienceAttributeNum(ScienceHallEffectEnum.automaticTurretDamage)) : 1) 
            ;
        // Critical means the chip and type multipliers together reach at least 3x Atk. For
        // example, a chip damage of 0.5 and a molotov bonus of 1.0 give 1.5*2 = 3, which counts as
        // critical.
        _IsCritical = Damage >= NormalDamage * 3f;
        return Damage;
    }

    public float Atk
    {
        get
        {
            // The flat hero-skill bonus is added before the multipliers are applied. Base 10, hero
            // +2 and a chip of 0.25 with the other factors at 0 give 12*1.25 = 15.
            float value = (this.atk + atk_heroSkill_basic) * (1 + ChipProp.Inst.GetChipEffectValue(ChipProp.ChipSkillType.atk, MChip))*(1+CheckpointAIManager.Inst.atk_heroSkill_fx)
                * (1 + atk_level_fx) * (1 + CheckpointProp.Inst.GetFeaturesNum(CheckpointProp.FeaturesType.turrnetAtkAdd));

            if(mAttr.tower_atkFunction == ContentType.MOLOTOVCOCKTAIL)
            {
                value *=(1+ CheckpointProp.Inst.GetFeaturesNum(CheckpointProp.FeaturesType.turrentMolotovAtkAdd));
            }

            return value;
        }
    }
    float atk { get { return mAttr.tower_basicAtk; } }
    ChipProp.ChipObject MChip
    {
        get
        {
            return mAttr.tower_mchip;
        }
    }
    float combateffectiveness = 1f;
    public float AtkRange
    {
        get
        {
            // The turret range reduction is the only factor that subtracts; a reduction of 1 or
            // more makes the range zero or negative.
            float value = (basic_atkRange + atkRange_heroSkill_basic) * (1 + ChipProp.Inst.GetChipEffectValue(ChipProp.ChipSkillType.atkRange, MChip)) * (1 + ScienceManage.Inst.GetScienceAttributeNum(ScienceHallEffectEnum.weaponRange)) * 
                (1 + atkRange_heroSkill_fx)
                 * (1 + atkRange_level_fx)* (1 + CheckpointProp.Inst.GetFeaturesNum(CheckpointProp.FeaturesType.turrentRangeAdd)) * (1 - CheckpointProp.Inst.GetFeaturesNum(CheckpointProp.FeaturesType.turrentRangeReduce));  //计算范围加成

            // Only the weapon station and snowball get an extra type-specific range factor; every
            // other type keeps the shared result.
            switch(mAttr.tower_atkFunction)
            {
                case ContentType.WEAPONSTATION:
                    value *= (1 + CheckpointProp.Inst.GetFeaturesNum(CheckpointProp.FeaturesType.turrentBasicRangeAdd));
                    break;
                case ContentType.SNOWBALL:
                    value *= (1 + CheckpointProp.Inst.GetFeaturesNum(CheckpointProp.FeaturesType.turrentSnowballsRangeAdd));
                    break;
            }

            return value;
        }
    }
    float basic_atkRange { get { return mAttr.tower_basicAtkrange; } }

    /// <summary>
    /// Write-only: assigning a value recomputes the collider radius and the indicator scale at
    /// once.
    /// </summary>
    float AtkRange_level_fx
    {
        set
        {
            atkRange_level_fx = value;
            Refresh_Atkrange();
        }
    }
    public void Refresh_Atkrange()
    {
        float _value = AtkRange;

       
        // The trigger radius sets which zombies OnTriggerEnter sees, so it has to follow every
        // range change.
        mTriggerCol.radius = _value; 
        // The indicator is scaled to the diameter (range 3 gives 6) on x and z, with y set to 0.
        Vector3 pos = Vector3.one*_value*2;
        pos.y = 0;
        showRangeObj.transform.localScale = pos;

        // A recalculation always leaves the range indicator hidden; Refresh_Atrrange shows it
        // again.
        showRangeObj.gameObject.SetActive(false);
    }
    UnityEngine.CapsuleCollider mTriggerCol;
    public void Refresh_Atrrange(bool _isopen)
    {
        if (showRangeObj == null)
        {
            return;
        }
        showRangeObj.gameObject.SetActive(_isopen);
    }
    GameObject showRangeObj;
    public override void AtkInterval()
    {
        // The hero-skill speed bonus is taken as a flat cut from the base interval; the
        // multipliers are then passed to PublicFunction, which gives the final interval.
        var value1 = atkInterval - AtkSpd_heroSkill_basic;
        var value2 = 1f * (1 + ChipProp.Inst.GetChipEffectValue(ChipProp.ChipSkillType.atkSpd, MChip)) *
        (1 + CheckpointAIManager.Inst.AtkSpd_heroSkill_fx) * (1 + AtkSpd_level_fx) * (1 + CheckpointProp.Inst.GetFeaturesNum(CheckpointProp.FeaturesType.turrentAtkSpdAdd)) * (1 - CheckpointProp.Inst.GetFeaturesNum(CheckpointProp.FeaturesType.turrentAtkSpdReduce));

        // Only automatic turrets get the extra attack speed feature factor.
        if(mAttr.tower_atkFunction == ContentType.AUTOMATICTURRET)
        {
            value2 *= (1 + CheckpointProp.Inst.GetFeaturesNum(CheckpointProp.FeaturesType.turrentAutoAtkSpdAdd));
        }


        var value3 = PublicFunction.Get_AtkInterval_OnAtkspdUp(value1, value2);
        finalAtkInterval = value3;
    }
    float atkSpd_level_fx;
    float atkInterval { get { return mAttr.tower_basicAtkInterval; } }

    /// <summary>
    /// Assigning a value recomputes finalAtkInterval, so a speed upgrade takes effect on the next
    /// frame.
    /// </summary>
    float AtkSpd_level_fx
    {
        get { return atkSpd_level_fx; }
        set
        {
            atkSpd_level_fx = value;
            AtkInterval();
        }
    }
    float boomRange_level_fx;
    public float BoomRange_level_fx
    {
        get { return boomRange_level_fx; }
    }
    public float SlowValue_level_fx
    {
        get { return slowValue_level_fx; }
    }
    /// <summary>
    /// Reads the snow effect straight from mAttr; level upgrades never change it.
    /// </summary>
    float slowValue_level_fx
    {
        get
        {
            return mAttr.tower_snowFx;
        }
    }

    int lv_levelUpgrade1 = 0;
    public int Lv_levelUpgrade1 { get { return lv_levelUpgrade1; } }
    public float Lv_levelUpCost1
    {
        get
        {
            // Levels 0 to 2 have a price; past that, -1 means no further upgrade. With PriceAdd 50
            // and AttrBasicPrice 100, level 2 costs 200 and level 3 returns -1.
            if (lv_levelUpgrade1 <= 2)
            { 
                return lv_levelUpgrade1 * mTable.PriceAdd + mTable.AttrBasicPrice; 
            }
            return -1;
        }
    }
    int lv_levelUpgrade2 = 0;
    public int Lv_levelUpgrade2 { get { return lv_levelUpgrade2; } }
    public float Lv_levelUpCost2
    {
        get
        {
            if (lv_levelUpgrade2 <= 2)
            { 
                return lv_levelUpgrade2 * mTable.PriceAdd + mTable.AttrBasicPrice; 
            }
            return -1;
        }
    }

    Checkpointupdate mTable;
    /// <summary>
    /// 升级属性优先顺序：按升级属性升级最低的类型升级，数值相同按照升级伤害>升级减CD>升级范围爆炸范围
    /// </summary>
    public int PriorityUpgradeAttribute()
    {
        // Returns the slot with fewer upgrades; on a tie, slot 0 (attribute 1) wins.
        if (lv_levelUpgrade1 > lv_levelUpgrade2)
        {
            return 1;
        }
        return 0;
    }
    /// <summary>
    /// 升级属性优先顺序：按升级属性升级最低的类型升级，数值相同按照升级伤害>升级减CD>升级范围爆炸范围
    /// </summary>
    public int PriorityUpgradeAttributeLevel()
    {
        // Returns the lower of the two slot levels, which is the level of the slot picked by
        // PriorityUpgradeAttribute.
        if (lv_levelUpgrade1 > lv_levelUpgrade2)
        {
            return lv_levelUpgrade2;
        }
        return lv_levelUpgrade1;
    }
    UnityEngine.Animator mani;
    int[] mapCoordinates=new int[3];
    public int[] MapCoordinates { get { return mapCoordinates; } }
    /// <summary>
    /// 1.炮台  2.攻击道具  3.雪球道具
    /// </summary>
    public int MContentType
    {
        get
        {
            // Besides returning the table id (1 to 4), each known type sets AtkFunction as a side
            // effect; the default returns 1 and leaves AtkFunction as it was.
            switch (mAttr.tower_atkFunction)
            {
                case ContentType.WEAPONSTATION: { AtkFunction = 1; return 1; }
                case ContentType.MOLOTOVCOCKTAIL: { AtkFunction = 2; return 2; }
                case ContentType.SNOWBALL: { AtkFunction = 2; return 3; }
                case ContentType.AUTOMATICTURRET: { AtkFunction = 1; return 4; }
                default:return 1;
            }
        }
    }

    int initialID;//初始化ID
    public int InitialID
    {
        get
        {
            return initialID;
        }
    }
    public void InitData(AITowerAttribute _ai, int _initialID, int _line, int _row, int _layer, CheckpointManager.OccupyGrid _occupyGrid ,string _baseName="")
    {
        initialID = _initialID;
        // Must be set before the range, interval and table calls below, since all of them read
        // mAttr.
        mAttr = _ai;
        mTriggerCol = tran.GetComponent<UnityEngine.CapsuleCollider>();
        Refresh_Atkrange();
        AtkInterval();
        lv_levelUpgrade1 = 0;
        lv_levelUpgrade2 = 0;
        // The upgrade table row is chosen by the tower type id from MContentType.
        mTable = CheckpointupdateReader.Lookup(MContentType);
        DebugGame.Log(
            "check AITower_Checkpoint OnBorn:\n 攻击力：" + Atk.ToString() + "，攻击范围:" + AtkRange.ToString()+ "，攻击间隔: "+FinalAtkInterval.ToString()+ "，防御塔类型:" + mContentType.ToString()
            );
        mapCoordinates[0] = _line;
        mapCoordinates[1] = _row;
        mapCoordinates[2] = _layer;
        // Stores the tower type here; AttackUpdate and InstrumentAttack switch on mContentType.
        mContentType = mAttr.tower_atkFunction;
        occupyGrid = _occupyGrid;
        baseName = _baseName;



        GameProp.Inst.ChangeColor(Tran, CheckpointProp.Inst.IsNightColor);
    }

    public void Init()
    {
        lv_levelUpgrade1 = 0;
        lv_levelUpgrade2 = 0;
        atk_level_fx = 0f;
        // These setters already recompute the interval and range; the explicit calls below
        // recompute them again with all level values reset.
        AtkSpd_level_fx = 0f;
        boomRange_level_fx = 0;
        AtkRange_level_fx = 0;
        Refresh_Atkrange();
        AtkInterval();

        // Dropping the tracked targets stops AttackUpdate from firing until new zombies enter the
        // trigger.
        aiZombieList.Clear();

        if(MChip!=null)
        {
            MChip.curEnemyTarget = null;
        }
    }
    public CheckpointManager.OccupyGrid occupyGrid;

    public string baseName;
    float atk_level_fx;
    float atkRange_level_fx;
    protected override void OnBorn()
    {
        BindingColTools(Tran);
        // Starting at float.MaxValue makes the first attack fire as soon as a target is tracked;
        // the >1000 check in AttackUpdate then resets the timer.
        bulletTimer = float.MaxValue;
        showRangeObj = GameProp.Inst.ABCreatObj("TowerRange", ABProjectEnum.resource_prefab_other);
        showRangeObj.transform.SetParent(tran);
        showRangeObj.transform.localPosition = Vector3.zero;

        //effect
        effectT = PublicFunction.GetObjInChildWithName(Tran, "effect");


        mani = tran.GetComponentInChildren<Animator>();
    }

    public override void LateBorn(BaseRoom _room)
    {
        base.LateBorn(_room);
    }
    protected override void OnUpdate()
    {
        AttackUpdate();
    }
    protected override void OnUpgrade()
    {
        base.OnUpgrade();
    }
    void AttackUpdate()
    {
        if (aiZombieList.Count > 0)
        {
            // A zero interval blocks firing; this return also skips the sound and bullet updates
            // below for this frame.
            if (FinalAtkInterval == 0)
            {
                return;
            }

            bulletTimer += UnityEngine.Time.deltaTime;

            if (bulletTimer >= FinalAtkInterval)
            {
                // The index from CheckZombieList is range-checked before use, so an out-of-range
                // result just skips the shot while the timer still advances.
                int index = CheckZombieList();
                if (index >= 0 && index < aiZombieList.Count)
                {
                    // Turns the first child of the tower toward the target before the bullet is
                    // spawned.
                    TurnTo(Tran.GetChild(0), aiZombieList[index].Tran);

                    InstrumentAttack(aiZombieList[index]);

                    if (mani!=null)
                    {
                        mani.SetTrigger("fire");
                    }
                }
                // Subtracting the interval keeps the leftover time, so interval 0.5 with a timer
                // of 0.53 leaves 0.03. A timer over 1000, such as the MaxValue start, resets to 0
                // instead.
                bulletTimer = bulletTimer > 1000 ? 0 : bulletTimer - FinalAtkInterval;

                //音效控制
                switch (mContentType)
                {
                    case ContentType.WEAPONSTATION:
                    case ContentType.AUTOMATICTURRET:
                        // The sound tag is built per facid, so towers with the same facid share
                        // one looping sound.
                        string soundTag = SoundType.AIInstrument.ToString() + mAttr.facid.ToString();
                        if(!SoundManager.Inst.IsPlayLevelCycleAmbientSound(soundTag))
                        {
                            SoundEffect effect=mContentType==ContentType.WEAPONSTATION? SoundEffect.WeaponStationAtk: SoundEffect.AutomaticTurretAtk;
                            // The loop starts only while the checkpoint is running, but it can be
                            // paused in any state.
                            if(CheckpointManager.Inst.GameState==ProcessState.Run)
                            {
                                SoundManager.Inst.PlayLevelTurretAmbientSound(soundTag, effect);
                            }
                           
                        }
                        
                        break;
                }
            }
        }


        // With no targets, the shared loop for this tag is paused if it is playing.
        if (aiZombieList.Count==0)
        {
            //音效控制
            string soundTag = SoundType.AIInstrument.ToString() + mAttr.facid.ToString();
            if (SoundManager.Inst.IsPlayLevelCycleAmbientSound(soundTag))
            {
                SoundEffect effect = mContentType == ContentType.WEAPONSTATION ? SoundEffect.WeaponStationAtk : SoundEffect.AutomaticTurretAtk;
                SoundManager.Inst.PauseLevelTurretLoopSound(soundTag, effect);
            }
        }

        if (mBullets.Count > 0)
        {
            // Iterates backwards so RemoveAt doesn't shift bullets that haven't been visited yet.
            for (int i = mBullets.Count - 1; i >= 0; i--)
            {
                mBullets[i].Update();
                // Bullet.Update may shrink the list, so the index is checked again before the
                // bullet's object is read.
                if (mBullets.Count <= i || !mBullets[i].obj.activeSelf)
                {
                    mBullets.RemoveAt(i);
                }
            }
        }


    }
    protected void InstrumentAttack(AIZombies _enemy)
    {
        // Each shot is one Bullet holding the target and this tower; the bullet is updated through
        // mBullets until its object becomes inactive.
        Bullet tempt = new Bullet(_enemy, this);

        mBullets.Add(tempt);

        switch(mContentType)
        {
            case ContentType.WEAPONSTATION:
                break;
            case ContentType.MOLOTOVCOCKTAIL:
                break;
            case ContentType.SNOWBALL:
                break;
            case ContentType.ILLUMINATION:
                break;
            case ContentType.AUTOMATICTURRET:
                break;
        }
    }
    protected override void OnExit()
    {
        if (mBullets != null)
        {
            // Each bullet is exited and the list dropped, so AttackUpdate must not run after
            // OnExit.
            foreach (Bullet item in mBullets)
            {
                item.Exit();
            }
            mBullets = null;
        }

        CheckpointAIManager.Inst.RemoveAITurret(this);
        // Resets levels, targets and the chip's current target before the base exit runs.
        Init();
        base.OnExit();
    }
    public override void OnTriggerEnter(Collider _col)
    {

        // Only colliders on layer 10 carrying ColTools are treated as zombies.
        if (_col.gameObject.layer == 10)
        {
            ColTools t = _col.GetComponent<ColTools>();
            if (null != t)
            {
                AIZombies _enemy = t.ai as AIZombies;
                // The zombie is told it is being watched on every trigger entry, even when it is
                // already in the list.
                _enemy.BeMonitoring(this);
                // The Contains check stops duplicate entries when the same zombie enters again.
                if (!aiZombieList.Contains(_enemy))
                {
                    aiZombieList.Add(_enemy);
                }
            }
        }
    }

    public override void OnTriggerExit(Collider _col)
    {
        if (_col.gameObject.layer == 10)
        {
            ColTools t = _col.GetComponent<ColTools>();
            if (null != t)
            {
                RemoveZombieAI(t.ai as AIZombies);
            }
        }
    }
    public void RemoveZombieAI(AIZombies _ai)
    {
        if (aiZombieList.Contains(_ai))
        {
            aiZombieList.Remove(_ai);
        }

        // When the last target leaves, a sphere scan at the current AtkRange refills the list with
        // zombies still in range.
        if (0 == aiZombieList.Count)
        {
            Transform[] rttr = RangeDetector.Inst.Sphere(tran, AtkRange, LayerMask.GetMask(GameLayer.Zombie.ToString())).ToArray();
            for (int i = 0,length= rttr.Length; i < length; i++)
            {
                var t = rttr[i].GetComponent<ColTools>();
                if (null != t)
                {
                    AIZombies enemyTran = t.ai as AIZombies;
                    if (null != enemyTran)
                    {
                        aiZombieList.Add(enemyTran);
                    }
                }
            }
        }
    }
    public void Upgrade_Level(int _index)
    {
        DebugGame.Log("check AITower_Checkpoint 升级前:\n 攻击力：" + Atk.ToString() + "，攻击范围:" + AtkRange.ToString()+ "，攻击间隔: "+FinalAtkInterval.ToString()+ "，防御塔类型:" + mContentType.ToString());
        // Slot 0 uses attribute 1 from the table and any other index uses attribute 2; only 0 and
        // 1 raise a level.
        float tempvalue =  _index== 0 ? mTable.Attr1Value : mTable.Attr2Value;         
        int tempType = _index == 0 ? mTable.Attr1 : mTable.Attr2;
        if (_index == 0)
        {
            lv_levelUpgrade1 += 1;
        }
        else if (_index == 1)
        {
            lv_levelUpgrade2 += 1;
        }
        switch ((AITower_Checkpoint.LevelTowerAttr)(tempType))
        {
            case AITower_Checkpoint.LevelTowerAttr.atk:
                {
                    // Atk reads this field live, so no refresh call is needed.
                    atk_level_fx += tempvalue;
                    break;
                }
            case AITower_Checkpoint.LevelTowerAttr.atkspd:
                {
                    // Going through the setter recomputes finalAtkInterval.
                    AtkSpd_level_fx += tempvalue;
                    break;
                }

            case AITower_Checkpoint.LevelTowerAttr.boomrange:
                {
                    // Only stored here; BoomRange_level_fx exposes it to other code.
                    boomRange_level_fx += tempvalue;
                    break;
                }
            case AITower_Checkpoint.LevelTowerAttr.atkrange:
                {
                    // Assigned through the setter so the collider radius and indicator update at
                    // once.
                    AtkRange_level_fx = atkRange_level_fx + tempvalue;
                    break;
                }
            // Slow value upgrades change nothing, because the slow effect comes from mAttr.
            case AITower_Checkpoint.LevelTowerAttr.slowValue:
                break;
        }
        DebugGame.Log(
                "check AITower_Checkpoint 升级后:\n 攻击力：" + Atk.ToString() + "，攻击范围:" + AtkRange.ToString() + "，攻击间隔: " + FinalAtkInterval.ToString() + "，防御塔类型:" + mContentType.ToString()
                );

    }

    public float GetCost(int _index)
    {
        // Index 0 gives the slot 1 cost; any other index gives the slot 2 cost, and -1 means the
        // slot is maxed.
        return (_index == 0 ? Lv_levelUpCost1 : Lv_levelUpCost2);
    }
}
