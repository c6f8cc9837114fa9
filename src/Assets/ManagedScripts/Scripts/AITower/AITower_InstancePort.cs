/*
 * Runs a tower on an instance port: it reads its stats from the attribute object passed to the
 * constructor, tracks the zombies that enter its trigger, and fires a Bullet at a chosen one each
 * time its timer passes the attack interval. InstancePortBorn must run before any update, because
 * it sets the transform, id, interval, stats, price tracking, range indicator and bullet list that
 * the rest uses. Upgrade_TakeMoney pays for the next level in slices until nothing is left, then
 * hands the upgrade to InstancePortAIManager, which comes back through OnUpgrade. The trigger
 * callbacks fill and drain aiZombieList, and CheckZombieList prunes it and picks the target.
 */
using UnityEngine;
using System.Collections.Generic;


public class AITower_InstancePort : AITower
{
    /// <summary>
    /// Set only by the constructor; every stat getter and UpgradeAttr read this object, while
    /// InstancePortBorn uses its own parameter only for the interval switch.
    /// </summary>
    AIInstrument_InstancePort_Attr attr;

    public AIInstrument_InstancePort_Attr Attr { get { return attr; } }

    public AITower_InstancePort(AIInstrument_InstancePort_Attr _attr)
    {
        attr = _attr;
    }
    #region nonsence
    public ContentType MContentType
    {
        get
        {
            if (attr != null)
            {
                return attr.ContentType;
            }
            return ContentType.NULL;
        }
    }
    public int PosId { get { return attr.PosID; } }
    AICheck_InstancePort maicheck;
    /// <summary>
    /// restmoney is what remains to pay for the next level; money_pertake is the most one
    /// Upgrade_TakeMoney call draws, reset to a tenth of the price in InstancePortBorn and
    /// OnUpgrade.
    /// </summary>
    float restmoney;
    float money_pertake = 25;
    public float RestMoney { get { return restmoney; } }

    /// <summary>
    /// Range indicator whose "Canvas/range" RectTransform is sized to the attack diameter.
    /// </summary>
    Transform mrange;

    /// <summary>
    /// 最终伤害  = 塔自身基础伤害 * 伤害加成
    /// </summary>
    public override float GetDamage(AIZombies _zombie, out bool _IsCritical)
    {
        if (MChip != null)
        {
            //如果目标有改变（换目标了，就重置vschip,用于伤害衰减计算）
            MChip.ResetCurTarget(_zombie);
        }
        // Base attack scaled by the chip bonus, e.g. Atk 10 with a chip value of 0.5 gives 15.
        float value = Atk * (1 + ChipProp.Inst.GetChipEffectValue(ChipProp.ChipSkillType.damage,MChip));

        // The threshold truncates Atk to an int first; with Atk 10 a hit counts as critical only
        // when the chip value is at least 2.
        _IsCritical = value >= (int)Atk * 3f;
        return value;
    }
    /// <summary>
    /// basicAtk comes from the AttackSpeed buffer entry (see UpgradeAttr), multiplied by an integer
    /// per content type from InstancePortProp.
    /// </summary>
    public float Atk { get { return (basicAtk)* atk_difficulty; } }
    public float AtkRange { get { return atkRange; } }
    int atk_difficulty { get { return InstancePortProp.Inst.GetTowerBasicAtk(attr.ContentType); } }
    public float NextAtk
    {
        get
        {
            if (attr == null)
            {
                return 0;
            }

            return attr.GetMyBuffer_AddValue((int)ContentEffectEnum.AttackSpeed);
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

            // Unlike its neighbours, this one looks up the buffer with a TowerAttr value cast to
            // int rather than a ContentEffectEnum key.
            return attr.GetMyBuffer_AddValue((int)AITower.TowerAttr.atkspd);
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

            return attr.GetMyBuffer_AddValue((int)ContentEffectEnum.AddZombieCancelRange);
        }
    }

    /// <summary>
    /// Stays 0 for every content type except SNOWBALL, which InstancePortBorn sets to 0.2.
    /// </summary>
    float snow_fx;
    public override float Snow_fx
    {
        get
        {
            return snow_fx;
        }
    }
    #endregion
    public void InstancePortBorn(AIInstrument_InstancePort_Attr _attr, Transform _tran, int _id, AICheck_InstancePort _aicheck, Transform _airange)
    {
        tran = _tran;
        id = _id;
        MyStateManager = new IStateManager();
        OnBorn();
        switch (_attr.ContentType)
        {
            case ContentType.WEAPONSTATION:
                {
                    // 200/1000f is 0.2 seconds; content types not listed keep whatever
                    // basicAtkInterval already held.
                    basicAtkInterval = 200/1000f;
                    break;
                }
            case ContentType.MOLOTOVCOCKTAIL:
                {
                    basicAtkInterval = 2;
                    break;
                }
            case ContentType.SNOWBALL:
                {
                    snow_fx = 0.2f;
                    basicAtkInterval = 2;
                    break;
                }
        }
        // Runs before mrange is assigned, so the atkrange branch skips the indicator and only sets
        // the collider radius; the indicator is sized a few lines down instead. It needs tran set
        // above, since it reaches the collider through Tran.parent.parent.
        UpgradeAttr(AITower.TowerAttr.all);
        mContentType = attr.ContentType;
        restmoney = attr.Price;
        // Truncated tenth of the price, e.g. a price of 250 gives slices of 25.
        money_pertake = (int)(restmoney / 10f);
        maicheck = _aicheck;
        maicheck.Born(this, (int)UIProp.CheckValueType.卖掉);

        mrange = _airange;
        mrange.Find("Canvas/range").GetComponent<RectTransform>().sizeDelta = Vector3.one * this.AtkRange * 2;
        this.mBullets = new List<Bullet>();
    }

    protected override void OnBorn()
    {
        // Binds to the grandparent, the same object whose CapsuleCollider radius UpgradeAttr sets
        // to the attack range.
        BindingColTools(Tran.parent.parent);

        anim = tran.GetComponentInChildren<Animator>();

        effectT = PublicFunction.GetObjInChildWithName(Tran, "effect");
    }

    protected override void OnUpdate()
    {
        AttackUpdate();
    }

    protected override void OnUpgrade()
    {
        base.OnUpgrade();
        DebugGame.Log("check iptower OnUpgrade " + this.attr.MenuLevel.ToString() + " : " + this.attr.MaxLv.ToString());
        // At max level the check is exited and dropped; otherwise payment tracking restarts from
        // the new level's price.
        if (this.attr.MenuLevel == this.attr.MaxLv)
        {
            maicheck.Exit();
            maicheck = null;
        }
        else
        {
            // The assignment inside the call resets restmoney to the new price before it is
            // clamped for display.
            maicheck.Refresh_rest(Mathf.Clamp(restmoney = this.attr.Price, 0, 9999999f));
            money_pertake = (int)(restmoney / 10f);
        }

        // Shows the range indicator again if the tower is active but the indicator is hidden.
        if (!mrange.gameObject.activeSelf && Tran.gameObject.activeSelf)
        {
            mrange.gameObject.SetActive(true);
        }
    }

    protected override void UpgradeAttr(AITower.TowerAttr attr)
    {
        switch (attr)
        {
            case AITower.TowerAttr.atk:
                {
                    if (this.attr.MyBufferDic.Count == 0)
                    {
                        basicAtk = 0;
                    }
                    if (this.attr.MyBufferDic.ContainsKey((int)ContentEffectEnum.AttackSpeed))
                    {
                        basicAtk = this.attr.GetMyBufferValue((int)ContentEffectEnum.AttackSpeed);
                    }
                    else
                    {
                        DebugGame.LogError("Atk数据为null");
                        basicAtk = 0;
                    }


                    break;
                }
            case AITower.TowerAttr.atkrange:
                {
                    if (this.attr.MyBufferDic.ContainsKey((int)ContentEffectEnum.AddZombieCancelRange))
                    {
                        atkRange = this.attr.GetMyBufferValue((int)ContentEffectEnum.AddZombieCancelRange);
                        // Keeping the trigger radius equal to the range makes enter and exit
                        // events match the attack area.
                        Tran.parent.parent.GetComponent<CapsuleCollider>().radius = this.AtkRange;
                        if (mrange != null)
                        {
                            // Width and height are the diameter, e.g. range 5 gives 10 by 10.
                            this.mrange.Find("Canvas/range").GetComponent<RectTransform>().sizeDelta = Vector3.one * this.AtkRange * 2;
                        }
                    }
                    else
                    {
                        DebugGame.LogError("AtkRange数据为null");
                        atkRange = 0;
                    }


                    break;
                }
            case AITower.TowerAttr.atkspd:
                {
                    this.AtkInterval();
                    break;
                }
            case AITower.TowerAttr.atkfunction:
                {
                    if (this.attr.MyBufferDic.ContainsKey((int)AITower.TowerAttr.atkfunction))
                    {
                        // Without the key, AtkFunction keeps its previous value.
                        this.AtkFunction = (int)this.attr.GetMyBufferValue((int)AITower.TowerAttr.atkfunction);
                    }
                    break;
                }
            case AITower.TowerAttr.all:
                {
                    // atkeffect and atkvalue have no case in this switch, so those two calls do
                    // nothing here.
                    UpgradeAttr(AITower.TowerAttr.atk);
                    UpgradeAttr(AITower.TowerAttr.atkeffect);
                    UpgradeAttr(AITower.TowerAttr.atkfunction);
                    UpgradeAttr(AITower.TowerAttr.atkrange);
                    UpgradeAttr(AITower.TowerAttr.atkspd);
                    UpgradeAttr(AITower.TowerAttr.atkvalue);
                    break;
                }
        }
    }
    public bool Upgrade_TakeMoney()
    {

        if (RestMoney <= 0)
        {
            return false;
        }

        // Draws the smaller of the remainder and the slice, or all the player has if that is
        // short. Example: remainder 30, slice 25, currency 10 draws 10 and leaves 20.
        float temp = Mathf.Min(restmoney, money_pertake);
        if (!InstancePortProp.Inst.IsEnoughCurrency(temp))
        {
            temp = InstancePortProp.Inst.InstanceportCurrency;
        }
        restmoney = Mathf.Clamp(restmoney - temp, 0, 9999999f);
        InstancePortProp.Inst.ControlCurrency(temp, false);
        maicheck.Refresh_rest(Mathf.Clamp(restmoney, 0, 9999999f));
        // True only on the call that brings the remainder to 0, which also triggers the upgrade,
        // counter, sound and effect.
        bool isFull = restmoney <= 0;

        if (isFull)
        {
            InstancePortAIManager.Inst.UpAIInstrument(attr);
            InstancePortProp.Inst.Set_HasbuildorupgradeNum();
            SoundManager.Inst.PlayLevelOnceSound(SoundEffect.ITurretUp);
            EffectManager.Inst.CreatEffect("port_weaponup", Tran.position, 2);
        }

        return isFull;
    }

    private void AttackUpdate()
    {
        // The timer only advances while targets are listed, so it holds its value when the list is
        // empty.
        if (aiZombieList.Count>0)
        {
            // Returning here also skips the sound pause and bullet updates below for this frame.
            if (this.FinalAtkInterval == 0)
            {
                return;
            }

            bulletTimer += UnityEngine.Time.deltaTime;

            if (bulletTimer >= this.FinalAtkInterval)
            {
                DebugGame.Log("check iptower AttackUpdate " + this.FinalAtkInterval.ToString());
                int index = CheckZombieList();
                if (index >= 0 && index < aiZombieList.Count)
                {
                    TurnTo(this.Tran, aiZombieList[index].Tran);

                    InstrumentAttack(aiZombieList[index]);

                    if (anim != null)
                    {
                        anim.SetTrigger("fire");
                    }
                }
                // Carries the leftover time over, e.g. interval 0.2 and timer 0.25 leave 0.05; the
                // timer is consumed even when no valid target was found, and drops to 0 past 1000.
                bulletTimer = bulletTimer > 1000 ? 0 : bulletTimer - this.FinalAtkInterval;


                //音效控制
                switch (attr.ContentType)
                {
                    case ContentType.WEAPONSTATION:
                    case ContentType.AUTOMATICTURRET:
                        // The tag includes PosId so each port has its own looping fire sound,
                        // started once and left playing while this port fires.
                        string soundTag = SoundType.AIInstrument.ToString() + PosId.ToString() + "InstancePort";
                        if(!SoundManager.Inst.IsPlayLevelSingleCycleAmbientSound(soundTag))
                        {
                            SoundEffect effect = attr.ContentType == ContentType.WEAPONSTATION ? SoundEffect.WeaponStationAtk : SoundEffect.AutomaticTurretAtk;
                            SoundManager.Inst.PlayLevelCycleAmbientSound(soundTag,effect,tran.position);
                        }
                       

                        break;
                }
            }
        }

        //音效控制
        if(aiZombieList.Count==0)
        {
            // Pauses this port's loop once no targets remain.
            string soundTag = SoundType.AIInstrument.ToString() + PosId.ToString() + "InstancePort";
            if (SoundManager.Inst.IsPlayLevelSingleCycleAmbientSound(soundTag))
            {
                SoundManager.Inst.PauseLevelCycleAmbientSound(soundTag);
            }
        }

        if (mBullets == null)
        {
            return;
        }
        if (this.mBullets.Count > 0)
        {
            // Walks backwards so RemoveAt never shifts an entry not yet visited; the Count check
            // covers a bullet's Update having shrunk the list.
            for (int i = this.mBullets.Count - 1; i >= 0; i--)
            {
                this.mBullets[i].Update();
                if (mBullets.Count <= i || !this.mBullets[i].obj.activeSelf)
                {
                    this.mBullets.RemoveAt(i);
                }
            }
        }
    }

    protected void InstrumentAttack(AIZombies _enemy)
    {
        Bullet tempt = new Bullet(_enemy as AIZombies_InstancePort, this);
        mBullets.Add(tempt);
    }
    /// <summary>
    /// Walks from the end, dropping null, unattackable and dead entries and skipping packets and
    /// zombies beyond range plus 1. It keeps the lowest non-guiding index, but returns at once on a
    /// beingAssisted one; -1 means no target. Example: [guide, ordinary, ordinary] returns 1.
    /// </summary>
    public int CheckZombieList()
    {
        int temp = -1;
        for (int i = this.aiZombieList.Count - 1; i >= 0; i--)
        {
            AIZombies _enemy = this.aiZombieList[i];
            if (null == _enemy)
            {
                this.aiZombieList.Remove(_enemy);
                // A removal below temp shifts the chosen entry down one, so temp follows it.
                if (temp > i) temp--;
                continue;
            }
            if (_enemy.Tran.name == "AIZombiesPacket" || (_enemy is AIZombiesPacket))
            {
                continue;
            }

            float dis2 = this.AtkRange + 1;
            bool isdis = Vector3.Distance(_enemy.Tran.position, this.tran.position) > dis2;
            if (isdis)
            {
                continue;
            }

            bool isfly = !AIManager.Inst.IsCanAtkAIZombie(_enemy);
            if (isfly || _enemy.Hp <= 0)
            {
                this.aiZombieList.RemoveAt(i);
                // Same index correction as for null entries.
                if (temp > i)
                {
                    temp--;
                }
                continue;
            }
            bool isguiding = _enemy.AtkTag == AtkZombieTagEnum.noOrdinary || _enemy.AtkTag == AtkZombieTagEnum.guide;
            bool isassist = _enemy.AtkTag == AtkZombieTagEnum.beingAssisted;
            if (!isguiding)
            {
                temp = i;
                if (isassist)
                {
                    return temp;
                }
            }

        }
        return temp;
    }
    protected override void OnExit()
    {
        base.OnExit();
        Exit_OneTurnOver();
    }

    /// <summary>
    /// Exits every live bullet and empties both lists without exiting the tower itself.
    /// </summary>
    public void Exit_OneTurnOver()
    {
        if (this.mBullets != null)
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

        // While MenuLevel is 0 the tower ignores every entering collider.
        if (attr.MenuLevel == 0)
        {
            return;
        }
        if (_col.gameObject.layer == 10)
        {
            ColTools t = _col.GetComponent<ColTools>();
            if (null != t)
            {
                AIZombies _enemy = t.ai as AIZombies;
                // BeMonitoring runs even when the zombie is already listed or the tower is
                // inactive; only the add is guarded.
                _enemy.BeMonitoring(this);
                if (!aiZombieList.Contains(_enemy) && tran.gameObject.activeSelf)
                {
                    aiZombieList.Add(_enemy);
                }
            }
        }
        else if (_col.gameObject.layer == 8)
        {
            DebugGame.Log("check iptower OnTriggerEnter : 加速了！");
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
    /// <summary>
    /// When the list empties, the tower rescans a sphere of its attack range on the Zombie layer
    /// and refills the list, but only above level 0.
    /// </summary>
    public void RemoveZombieAI(AIZombies _ai)
    {
        if (aiZombieList.Contains(_ai))
        {
            aiZombieList.Remove(_ai);
        }

        if (0 == aiZombieList.Count)
        {
            Transform[] rttr = RangeDetector.Inst.Sphere(tran, AtkRange, LayerMask.GetMask(GameLayer.Zombie.ToString())).ToArray();
            for (int i = 0; i < rttr.Length; i++)
            {
                var t = rttr[i].GetComponent<ColTools>();
                if (null != t)
                {
                    var _aiEnemy = t.ai as AIZombies;
                    if (null != _aiEnemy)
                    {
                        if (attr.MenuLevel > 0)
                        {
                            aiZombieList.Add(_aiEnemy);
                        }
                    }
                }
            }
        }
    }
}
