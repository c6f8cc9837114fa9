/*
 * Runs the gate room: it tracks the gate's hit points, cuts incoming damage in DropHp, heals the
 * gate once per second while repairmen work, and saves or loads the gate's hp together with each
 * roadblock's hp as one text string. It also keeps the visuals of four door slots in line with the
 * gate's state. Those slots swap between a normal, a half-damaged and a fully broken model and
 * play raise or lower animations. Many methods share hp, maxHp, brokenE, isUp and the repairman
 * list. ChangeHpUI reads the UI transform that OnStart fetches, so hp changes are expected to come
 * after OnStart.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DoorRoom:BaseRoom
{
    /// <summary>
    /// Key of the last repair loop sound started by NotifyAIRepair, kept so ShopSound can pause it.
    /// </summary>
    private string soundKey = "";
    /// <summary>
    /// Sum of every efficacy value under key 10; DropHp returns it.
    /// </summary>
    float damage = 0;
    protected float maxHp;
    /// <summary>
    /// Sum of every efficacy value under key 17.
    /// </summary>
    protected float downZombieSpd;

    /// <summary>
    /// 大门攻击力
    /// </summary>
    public float Damage
    {
        get
        {
            return damage;
        }
    }
    /// <summary>
    /// 大门生命值上限
    /// </summary>
    public float HpMax
    {
        get
        {
            // Truncates maxHp toward zero but hands back a float, e.g. maxHp 150.7 gives 150; the
            // 30% thresholds that use HpMax work from this truncated value.
            return (int)maxHp;
        }
    }
    /// <summary>
    /// 获取策划填表数据
    /// </summary>
    protected override void OnGetEfficacy(Dictionary<int, float> _dic)
    {
        // Entries are added on top of what is already held, so repeated calls keep raising the
        // totals.
        base.OnGetEfficacy(_dic);

        foreach (var item in _dic)
        {
            switch (item.Key)
            {
                case 15:
                    // The cap must rise before AddHp, because AddHp clamps to maxHp; the gate then
                    // keeps the same missing amount, e.g. hp 80/100 with +20 becomes 100/120.
                    maxHp += item.Value;
                    AddHp(item.Value);
                    break;
                case 10:
                    damage += item.Value;
                    break;
                case 17:
                    downZombieSpd += item.Value;
                    break;
            }
        }
    }

    /// <summary>
    /// Starts at 1, not 0, the same floor DropHp restores after a breach; every other write clamps
    /// it to 0..maxHp.
    /// </summary>
    float hp = 1;
    /// <summary>
    /// 大门hp
    /// </summary>
    public float Hp
    {
        get
        {
            return hp;
        }
    }
    /// <summary>
    /// UI holder whose child "hp" carries the Slider that ChangeHpUI fills.
    /// </summary>
    private Transform vertexUI;
    /// <summary>
    /// 攻击类UI
    /// </summary>
    protected Transform VertexUI
    {
        get
        {
            return vertexUI;
        }
    }
    /// <summary>
    /// Parent transform; its child named after this room's ID is the anchor for damage popups and
    /// the upgrade icon.
    /// </summary>
    Transform body { get { return MapManager.Inst.body; } }

    protected override void OnStart()
    {
        base.OnStart();

        // Only assigned here, so ChangeHpUI relies on this having run.
        vertexUI = UIEffectManager.Inst.GetDoorVertex();

        DebugGame.Log("check broken hp " + hp + " : " + (maxHp * 0.3f));
    }

    protected override void OnContentUpgrade(int _pos)
    {
        DebugGame.Log("大门：升级设施" + _pos + "  " + GetCurrentContentID(_pos));
        // 如果是路障，则需要刷新大门血量
        if (TRoomcontentReader.Lookup(GetCurrentContentID(_pos)).Unitdescript == (int)ContentType.GATECELLS)
        {
            MapManagerProp.Inst.SetDateDooHP(true);
        }
        // Re-chooses the look from hp alone, so a completely broken gate can come back as good or
        // half damaged after an upgrade.
        Refresh_DoorModel();
    }

    protected override void OnCreateAIInstrument(int _currentId, bool _isStart, int _pos,AIInstrument _ai)
    {
        base.OnCreateAIInstrument(_currentId, _isStart, _pos,_ai);
        DebugGame.Log("大门：创建设施" + _currentId);
        // 如果是路障，则需要刷新大门血量
        if (TRoomcontentReader.Lookup(_currentId).Unitdescript == (int)ContentType.GATECELLS)
        {
            MapManagerProp.Inst.SetDateDooHP(true);
        }
    }

    
    protected override void OnUpdate()
    {
        base.OnUpdate();
        // Runs every frame but does nothing until NotifyRoom has switched repair on.
        Repairing();
    }

    /// <summary>
    /// Game time of the last breach, used below as a 3 second cooldown.
    /// </summary>
    float time = 0;

    /// <summary>
    /// 门掉血
    /// </summary>
    /// <param name="_num"></param>
    public float DropHp(float _num, params DamageSource[] damageSources)
    {
        //新手引导，不会受到伤害
        if(GameProp.Inst.FunModule != FunModuleStage.clearMineState)
        {
            // Outside clearMineState no damage is taken and 0 is returned, before any popup.
            return 0;
        }


        //白天，大门生命值低于50%时，减免伤害70%
        if (ReadWrite.Inst.DayNum.Read() == 0 && hp < maxHp * 0.5f)
        {
            _num *= 0.3f;
        }
      
        //减免大门的伤害比例
        _num *= (1 - ScienceManage.Inst.GetScienceAttributeNum(ScienceHallEffectEnum.doorReductionInjury));

        hp = Mathf.Clamp(hp - _num, 0, maxHp);

        // 白天过关卡，不会把门打坏，存档也不会
        if(hp < 1 && ReadWrite.Inst.DayNum.Read() == 0)
        {
            DebugGame.LogError("大门锁血！！！");
            hp = 1; // 白天过关卡，不会把门打坏，存档也不会
        }
        ChangeHpUI();

        // Breach: within 3 seconds of the last one the call returns 0 at once and hp stays at 0.
        // Otherwise it records the time, triggers the guide once, resets hp to 1 and refreshes the
        // map's gate hp data.
        if (hp <= 0)
        {
            if (TimeManager.TimeTime - time < 3)
            {
                return 0;
            }
            time = TimeManager.TimeTime;
            DebugGame.Log("大门被攻破");
            GuideManager.Inst.EnterGuideOnce(41);
            hp = 1;
            MapManagerProp.Inst.SetDateDooHP(true);
        }
        // 生命值低于30%时改变外观
        else if (hp <= HpMax * 0.3f && hp > 1)
        {
            // 首次进入半损状态时播放提示音
            if(brokenE != brokenEnum.halfDamage)
            {
                SoundManager.Inst.playNGClip(SoundEffect.GateBloodVolumePrompt);
            }
            ChangeBroken(brokenEnum.halfDamage);
        }

        //角色移动的smoothParent在Main场景中，这里要传的transform是body，但是enemy的parent都是这个smoothParent。
        //如果不手动传入body的transform，会报出找不到target的错误
        UIProp.Inst.ShowDamage(false, body.Find( ID+""), _num,false, damageSources);
        // Returns the gate's own attack value, not the damage taken; early exits return 0.
        return Damage;
    }

    private int addNum = 0;

    public void Door_EndResinTide()
    {
        // Forces the fully broken look without touching hp.
        ChangeBroken(brokenEnum.completelyBroken);
    }


    /// <summary>
    /// 获取所有阻拦物
    /// </summary>
    /// <returns></returns>
    public List<AIDoorPlank> GetDoorPlanks()
    {
        // Keeps instrumentList order; BrokenControl and the door animation methods index entries 0
        // to 3, so they need at least four planks.
        List<AIDoorPlank> _ai = new List<AIDoorPlank>();
        foreach (var item in instrumentList)
        {
            if (TRoomcontentReader.Lookup(item.ID).Unitdescript == (int)ContentType.DOORPLANK)
            {
                _ai.Add(item as AIDoorPlank);
            }
        }
        return _ai;
    }

    /// <summary>
    /// 添加大门hp
    /// </summary>
    /// <param name="_num"></param>
    public void AddHp(float _num)
    {
        // Clamps to 0..maxHp, so a negative amount lowers hp and cannot go below 0.
        hp = Mathf.Clamp(hp + _num, 0, maxHp);
        DebugGame.Log("check doorroom hp " + hp);
        ChangeHpUI();
    }

    /// <summary>
    /// 保存读取信息
    /// </summary>
    /// <param name="_str"></param>
    public void GetHPList(string _str)
    {
        DebugGame.Log("大门hp：" + _str);
        // Expects the SetHPList format, e.g. "80|50|40|" splits into "80", "50", "40" and a
        // trailing empty entry; float.Parse throws on text that is not a number.
        string[] _strList = _str.Split('|');
        hp = Mathf.Clamp(float.Parse(_strList[0]), 0, HpMax);
        ChangeHpUI();

        // Roadblock values are matched by their order among roadblock cells in instrumentList,
        // starting after the gate's field, so save and load must see the same order. A missing or
        // empty field gives that roadblock float.MaxValue.
        int num = 1;
        foreach (var item in instrumentList)
        {
            if (TRoomcontentReader.Lookup(item.ID).Unitdescript == (int)ContentType.GATECELLS)
            {
                AIRoadblock AIR = item as AIRoadblock;
                if ((num < _strList.Length) && (!string.IsNullOrEmpty(_strList[num])))
                {
                    AIR.SetHp(float.Parse(_strList[num]));
                }
                else
                {
                    AIR.SetHp(float.MaxValue);
                }
                num++;
            }
        }
        // 如果是完好状态，根据血量刷新破损状态
        if (brokenE == brokenEnum.goodCondition)
        {
            // Runs only from the good state; hp 1, the breach floor, counts as completely broken.
            if (hp <= 1)
            {
                ChangeBroken(brokenEnum.completelyBroken);
            }
            else if (hp <= maxHp * 0.3f)
            {
                ChangeBroken(brokenEnum.halfDamage);
            }
            else
            {
                brokenE = brokenEnum.goodCondition;
            }
        }
    }

    public string SetHPList()
    {
        // Gate hp first, then each roadblock cell's hp in list order, every value followed by '|',
        // e.g. hp 80 and roadblocks at 50 and 40 give "80|50|40|".
        string _strList = "";
        _strList += (hp + "|");
        foreach (var item in instrumentList)
        {
            if (TRoomcontentReader.Lookup(item.ID).Unitdescript == (int)ContentType.GATECELLS)
            {
                AIRoadblock AIR = item as AIRoadblock;
                _strList += (AIR.Hp + "|");
            }
        }

        return _strList;
    }

    private void ChangeHpUI()
    {
        // The fill is the fraction hp/maxHp, and the bar is hidden while the gate is at full hp.
        VertexUI.Find("hp").GetComponent<Slider>().value = hp / maxHp;
        VertexUI.gameObject.SetActive(hp < maxHp);
    }
    
    /// <summary>
    /// 刷新大门外观
    /// </summary>
    private void Refresh_DoorModel()
    {
        // 如果生命值为半死状态
        if (hp <= HpMax * 0.3f)
        {
            // This never picks the completely broken state.
            ChangeBroken(brokenEnum.halfDamage);
        }
        else
        {
            ChangeBroken(brokenEnum.goodCondition);
        }
    }


    /// <summary>
    /// 获取一个路障，用位置判断
    /// </summary>
    /// <param name="_ve"></param>
    /// <returns></returns>
    public AIRoadblock TryGetOtherRoadback(Vector3 _ve)
    {
        // Nearest roadblock cell with hp above 0, or null when none; the 1,000,000 starting
        // distance also leaves out any that lie farther than that.
        AIRoadblock AIR = null;
        float distance = 1000000;
        foreach (var item in instrumentList)
        {

            if (TRoomcontentReader.Lookup(item.ID).Unitdescript == (int)ContentType.GATECELLS)
            {
                AIRoadblock _ai = item as AIRoadblock;
                var dis = Vector3.Distance(_ai.Tran.position, _ve);
                if (_ai.Hp > 0 && dis < distance)
                {
                    distance = dis;
                    AIR = _ai;
                }
            }
        }
        return AIR;
    }

    /// <summary>
    /// 获取一个损坏的路障，返回3个值为0，2，1
    /// </summary>
    /// <param name="_ai"></param>
    /// <returns></returns>
    public int[] TryGetRoadblockNeedRepairing(AIRepairman _ai)
    {
        // Picks the damaged roadblock cell with the fewest repairmen; ties keep the earlier one.
        // Example: A with 2, B with 1 and C with 1 picks B, adds this repairman and returns {room
        // ID, B's Roomenuid, 2}. Null when nothing is damaged.
        int _minRepairNum = 99;
        int _minRepairIndex = -1;

        for (int i = 0; i < instrumentList.Count; i++)
        {
            // Reads Unitdescript from the instrument itself here, not from the content table as
            // the other loops do.
            if (instrumentList[i].Unitdescript == (int)ContentType.GATECELLS)
            {
                AIRoadblock _roadblock = instrumentList[i] as AIRoadblock;
                DebugGame.Log("遍历" + _roadblock.Hp + ":" + _roadblock.MaxHp);
                if (_roadblock.Hp < _roadblock.MaxHp)
                {
                    if (_minRepairIndex == -1)
                    {
                        _minRepairIndex = i;
                        _minRepairNum = _roadblock.aIRepairmens.Count;
                    }
                    else
                    {
                        if (_roadblock.aIRepairmens.Count < _minRepairNum)
                        {
                            _minRepairIndex = i;
                            _minRepairNum = _roadblock.aIRepairmens.Count;
                        }
                    }
                }
            }
        }

        AIRoadblock _AIR = (_minRepairIndex == -1) ? null : instrumentList[_minRepairIndex] as AIRoadblock;

        if (_AIR != null)
        {
            _AIR.AddRepairMan(_ai);
            DebugGame.Log("损坏路障" + _AIR.Hp + ":" + _AIR.MaxHp);
            return new int[] { ID, _AIR.Roomenuid, _AIR.aIRepairmens.Count };
        }
        else
        {
            DebugGame.Log("未寻找到损坏路障");
        }

        return null;
    }

    /// <summary>
    /// 获取所有路障信息
    /// </summary>
    /// <returns></returns>
    public List<AIRoadblock> GetAIRoadblocks()
    {
        List<AIRoadblock> ais = new List<AIRoadblock>();
        for (int i = 0; i < instrumentList.Count; i++)
        {
            if (instrumentList[i].Unitdescript == (int)ContentType.GATECELLS)
            {
                AIRoadblock _roadblock = instrumentList[i] as AIRoadblock;
                ais.Add(_roadblock);
            }
        }
        return ais;
    }

    /// <summary>
    /// Repairmen assigned to the gate itself; only those with IsEnterState set count toward the
    /// heal rate below.
    /// </summary>
    List<AIRepairman> aIRepairmens = new List<AIRepairman>();
    int aIRepairingMens
    {
        get
        {
            int _num = 0;
            for (int i = 0; i < aIRepairmens.Count; i++)
            {
                if (aIRepairmens[i].IsEnterState)
                {
                    _num++;
                }
            }
            return _num;
        }
    }

    /// <summary>
    /// 获取是否要修理自己
    /// </summary>
    /// <param name="_ai"></param>
    /// <returns></returns>
    public int[] TryGetDoorRoomNeedRepairing(AIRepairman _ai)
    {
        DebugGame.Log("check door " + hp + ":" + maxHp);
        // Registers a repairman only while the gate is damaged and only once. The third value
        // cycles 1 to 4 with the list size, e.g. sizes 1, 4 and 5 give 1, 4 and 1; menu id 0 is
        // what NotifyAIRepair treats as the gate.
        if (hp < maxHp && !aIRepairmens.Contains(_ai))
        {
            aIRepairmens.Add(_ai);
            int _num = aIRepairmens.Count % 4;
            int _roomMenuID = 0;//大门唯独是0
            return new int[] { ID, _roomMenuID, (_num == 0) ? 4 : _num };
        }
        return null;
    }
    public void EndRepairing(AIRepairman _ai)
    {
        // Only drops the repairman; the repair loop's on or off state is not changed here.
        if (aIRepairmens.Contains(_ai))
        {
            aIRepairmens.Remove(_ai);
        }
    }

    bool isRepairing = false;
    float repairTimer = 0;

    public void NotifyRoom(bool _isStart)
    {
        // Resetting the timer makes the first heal come a full second after repair starts.
        isRepairing = _isStart;
        repairTimer = 0;
    }

    private void Repairing()
    {
        if (!isRepairing)
        {
            return;
        }

        repairTimer += Time.deltaTime;

        // Heals once per second of gathered frame time, and any time past 1 is dropped when the
        // timer resets. The amount is GateRepairSpeed times the repairmen who have entered, e.g. 5
        // × 3 = 15; with none entered it heals 0 but keeps ticking.
        if (repairTimer >= 1)
        {
            AddHp(MapManagerProp.Inst.GetBuildingRoom().GateRepairSpeed * aIRepairingMens);
            // 如果生命值为半死状态
            if (hp <= HpMax * 0.3f)
            {
                ChangeBroken(brokenEnum.halfDamage);
            }
            else
            {
                ChangeBroken(brokenEnum.goodCondition);
            }

            // The map's gate hp data is refreshed with false on every tick.
            MapManagerProp.Inst.SetDateDooHP(false);
            //如果血满了
            if (hp >= maxHp)
            {
                //这里要倒着来，因为AIR.WorkOver()这个方法会影响数组的数量
                for (int i = aIRepairmens.Count - 1; i >= 0; i--)
                {
                    AIRepairman AIR = aIRepairmens[i];
                    if (AIR.IsEnterState)
                    {
                        AIR.WorkOver();
                        aIRepairmens.Remove(AIR);
                    }
                }

                isRepairing = false;
            }

            repairTimer = 0;
        }
    }


    public void NotifyAIRepair(AIRepairman _ai, int _roomMenuId, bool _isStart)
    {
        DebugGame.Log("接受修理通知" + _roomMenuId + ":" + _isStart);

        if (_isStart)
        {
            //开启修理循环音效
            soundKey = "Door" + _roomMenuId;
            // The sound is placed at the first door plank, so at least one plank must exist.
            SoundManager.Inst.PlayCycleAmbientSound("Door" + _roomMenuId, SoundEffect.RepairAndBuild,
                SoundSource.Null, GetDoorPlanks()[0].Tran.position);
        }
        else
        {
            //暂停修理循环音效
            SoundManager.Inst.PauseCycleAmbientSound("Door" + _roomMenuId);
        }

        //先判断从什么位置回来的
        if (!_isStart && aIRepairmens.Contains(_ai))
        {
            aIRepairmens.Remove(_ai);
        }

        // Menu id 0 is the gate: repair stays on if this call starts it or any listed repairman
        // has entered.
        if (_roomMenuId == 0)
        {
            NotifyRoom(_isStart || aIRepairingMens > 0);
            return;
        }
        else
        {
            // Any other id selects the matching roadblock, which keeps repairing if this call
            // starts it or another repairman on it has entered.
            for (int i = 0; i < instrumentList.Count; i++)
            {
                if (instrumentList[i].Roomenuid == _roomMenuId)
                {
                    (instrumentList[i] as AIRoadblock).SetIsRepairing(_isStart || (instrumentList[i] as AIRoadblock).aIRepairmens.Exists(a => a != _ai && a.IsEnterState));
                }
            }
        }

        //这里必须放在末尾，因为SetIsRepairing会判断修理路障是否结束
        if (!_isStart)
        {
            //角色工作完成，必须修理到100%才会改变为待机状态
            for (int i = 0; i < instrumentList.Count; i++)
            {
                if (instrumentList[i].Roomenuid == _roomMenuId)
                {
                    (instrumentList[i] as AIRoadblock).BrokenControl(brokenEnum.goodCondition, true);
                }
            }
        }
    }

    public void ShopSound()
    {
        // Pauses whichever loop NotifyAIRepair last started.
        SoundManager.Inst.PauseCycleAmbientSound(soundKey);
    }

    /// <summary>
    /// Pooled icon fetched from UIProp; null whenever it is not shown.
    /// </summary>
    GameObject guidePoint;
    /// <summary>
    /// 根据强化，显示一个强化？图标
    /// </summary>
    /// <param name="_iscreate"></param>
    public void Change_GuidePoint(bool _iscreate)
    {
        if (instrumentList == null)
        {
            return;
        }
        // Needs at least four instruments; iscreate is true only when the first four are all at
        // Menulevel 2 or more.
        if (instrumentList.Count < 4)
        {
            return;
        }
        bool iscreate = instrumentList[0].Menulevel >= 2 && instrumentList[1].Menulevel >= 2 && instrumentList[2].Menulevel >= 2 && instrumentList[3].Menulevel >= 2;

        DebugGame.Log("check change_guidepoint " + (!iscreate) + " : " + _iscreate);
        // The icon is added only when asked for and not all four are upgraded. It is recycled only
        // when all four are upgraded and it is not asked for; any other mix leaves it as it is.
        if (!iscreate && _iscreate)
        {
            if (guidePoint == null)
            {
                guidePoint = UIProp.Inst.GetVertex(VertxType.DoorStrong, body.Find(ID + ""), 4).gameObject;
            }
        }
        else if (iscreate && !_iscreate)
        {
            if (guidePoint != null)
            {
                UIProp.Inst.RecycleVertex(VertxType.DoorStrong, guidePoint);
                guidePoint = null;
            }
        }
    }

    /// <summary>
    /// 移除门口强化的ui
    /// </summary>
    public void Change_GuidePoint_Close()
    {
        if (guidePoint != null)
        {
            // Recycles the icon whatever the upgrade levels are.
            UIProp.Inst.RecycleVertex(VertxType.DoorStrong, guidePoint);
            guidePoint = null;
        }
    }
    #region 修复与破损状态

    /// <summary>
    /// 破损程度
    /// </summary>
    public brokenEnum brokenE = brokenEnum.goodCondition;
    /// <summary>
    /// Shared blocker object, looked up once under MapManager.other and then cached.
    /// </summary>
    GameObject door_fullbroken;

    /// <summary>
    /// 改变破损状态
    /// </summary>
    /// <param name="_e"></param>
    void ChangeBroken(brokenEnum _e)
    {
        // Skipping the same state keeps repeated calls from rebuilding the visuals; RefreshBroken
        // goes around this check to reapply the current state.
        if (brokenE == _e)
        {
            return;
        }
        brokenE = _e;
        BrokenControl(_e);
    }
    /// <summary>
    /// 刷新破损状态
    /// </summary>
    public void RefreshBroken()
    {
        DebugGame.LogBlue(brokenE.ToString());
        // The good state is left as it is, so only a damaged look is reapplied.
        if (brokenE == brokenEnum.goodCondition)
        {
            //因为初始化状态时，是goodCondition状态，所以会return。
            return;
        }
        BrokenControl(brokenE);
    }

    /// <summary>
    /// 破损控制
    /// </summary>
    private void BrokenControl(brokenEnum _nextBroken)
    {
        DebugGame.Log("check 破损状态" + _nextBroken);

        if (this == null)
        {
            return;
        }

        List<AIDoorPlank> aIDoorPlanks = GetDoorPlanks();
        DebugGame.Log("check 破损状态" + aIDoorPlanks.Count);

        // Slots 1 to 4 are found under root/ID/dot/i, and slot i takes its model name from plank
        // i-1. Each slot has three models and the state picks which one is visible.
        for (int i = 1; i <= 4; i++)
        {
            Transform _door = MapManager.Inst.root.Find(ID + "/dot/" + i);
            TRoomcontent _trc = TRoomcontentReader.Lookup(aIDoorPlanks[i - 1].ID);
            Transform _resources1 = _door.Find(_trc.Resources1);
            // The normal model is visible only in the good state.
            _resources1.gameObject.SetActive(_nextBroken == brokenEnum.goodCondition);

            //设置强化人
            if (_resources1.GetChild(0) != null && _nextBroken == brokenEnum.goodCondition
                && !_resources1.GetChild(0).gameObject.activeSelf)
            {
                _resources1.GetChild(0).gameObject.SetActive(true);
                _resources1.GetChild(0).GetChild(0).gameObject.SetActive(true);
            }

            //先将门复原坐标
            _resources1.Find("men").localPosition = isUp ? Vector3.zero : downVe3;
            _resources1.Find("men").GetComponent<Animator>().enabled = false;
            DebugGame.Log("check 破损状态" + _resources1.gameObject.activeSelf);

            Transform _t = null;
            // 如果为破损摆门
            string _resources2 = "men_0_" + OtherStr.broken;
            // Half damaged model for the slot, shown only in the half damaged state.
            _t = AIManager.Inst.CreatObjInstrumentBroken(_resources2, _door, OtherStr.broken).transform;
            _t.gameObject.SetActive(_nextBroken == brokenEnum.halfDamage);
            //先将门复原坐标
            _t.Find("men").localPosition = isUp ? Vector3.zero : downVe3;
            _t.Find("men").GetComponent<Animator>().enabled = false;

            // 保证关卡刚开始不就显示破损摆门
            if (_t.gameObject.activeSelf && _t.GetComponent<MeshRenderer>() != null)
            {
                _t.GetComponent<MeshRenderer>().enabled = true;
            }
            //全毁去的摆门3
            string _beforeReff = "men_0_allbroken";
            // Fully ruined model for the slot, shown only when completely broken.
            AIManager.Inst.CreatObjInstrumentBroken(_beforeReff, _door, OtherStr.brokefull).transform.gameObject.SetActive(_nextBroken == brokenEnum.completelyBroken);
        }

        if (door_fullbroken == null)
        {
            door_fullbroken = MapManager.Inst.other.Find("door_brokefull").gameObject;
        }
        // The shared blocker is shown only when completely broken.
        door_fullbroken.SetActive(brokenEnum.completelyBroken == _nextBroken);
        // 保证关卡刚开始不就显示破损封堵
        if (door_fullbroken.gameObject.activeSelf && door_fullbroken.GetComponent<MeshRenderer>() != null)
        {
            door_fullbroken.GetComponent<MeshRenderer>().enabled = true;
        }
    }




    //按下开门
    public void OpenDoor()
    {
        // Works only while the gate is up and no leaf animation is running. It lowers the door,
        // then opens every ROADBLOCK piece, a content type separate from the GATECELLS cells.
        if (!isUp || IsDoorAnimPlay())
        {
            return;
        }
        DoorDownStart();

        //打开路障
        List<AIInstrument> AIRs = GetContentTypeAIInstrument(ContentType.ROADBLOCK);
        for (int i = 0; i < AIRs.Count; i++)
        {
            (AIRs[i] as AIRoadblock)?.OpenRoadnlock();
        }
    }

    //按下关门
    public void CloseDoor()
    {
        // The mirror of OpenDoor: it works only while the gate is down, then raises the door and
        // closes the roadblocks.
        if (isUp || IsDoorAnimPlay())
        {
            return;
        }
        DoorUpStart();

        //关闭路障
        List<AIInstrument> AIRs = GetContentTypeAIInstrument(ContentType.ROADBLOCK);
        for (int i = 0; i < AIRs.Count; i++)
        {
            (AIRs[i] as AIRoadblock)?.ExitRoadnlock();
        }
    }

    /// <summary>
    /// Local offset of a lowered leaf, used for snapping and for newly upgraded planks.
    /// </summary>
    Vector3 downVe3 = new Vector3(0, -3.76f, 0);

    /// <summary>
    /// Flipped when an animation starts, not when it ends; IsDoorAnimPlay stops a second press
    /// midway.
    /// </summary>
    bool isUp = true;
    /// <summary>
    /// 大门修改状态下降
    /// </summary>
    private void DoorDownStart()
    {
        isUp = false;
        List<AIDoorPlank> aIDoorPlanks = GetDoorPlanks();
        for (int i = 1; i <= 4; i++)
        {
            Transform _door = MapManager.Inst.root.Find(ID + "/dot/" + i);
            TRoomcontent _trc = TRoomcontentReader.Lookup(aIDoorPlanks[i - 1].ID);
            Transform _resources1 = _door.Find(_trc.Resources1 + "/men");

            string beroken = OtherStr.broken.ToString();
            Transform _resources3 = _door.Find(beroken + "/men");

            // Good state: animate the normal leaf. Half damaged: animate the broken leaf and snap
            // the hidden normal leaf so both agree if the state changes. Completely broken: snap
            // both without animation; the broken leaf may be missing.
            if (brokenE == brokenEnum.goodCondition)
            {
                Animator _animator = _resources1.GetComponent<Animator>();
                _animator.enabled = true;
                _animator.Play("door_down");

            }
            else if (brokenE == brokenEnum.halfDamage)
            {
                Animator _animator = _resources3.GetComponent<Animator>();
                _animator.enabled = true;
                _animator.Play("door_down");
                _resources1.localPosition = downVe3;
            }
            else
            {
                //完全破损状态
                _resources1.localPosition = downVe3;
                if (_resources3 != null)
                {
                    _resources3.localPosition = downVe3;
                }
            }
        }
    }

    /// <summary>
    /// 大门修改状态上升
    /// </summary>
    private void DoorUpStart()
    {
        isUp = true;
        List<AIDoorPlank> aIDoorPlanks = GetDoorPlanks();
        for (int i = 1; i <= 4; i++)
        {
            Transform _door = MapManager.Inst.root.Find(ID + "/dot/" + i);
            TRoomcontent _trc = TRoomcontentReader.Lookup(aIDoorPlanks[i - 1].ID);
            Transform _resources1 = _door.Find(_trc.Resources1 + "/men");
            string beroken = OtherStr.broken.ToString();
            Transform _resources3 = _door.Find(beroken + "/men");

            // Same three cases as DoorDownStart, moving toward Vector3.zero.
            if (brokenE == brokenEnum.goodCondition)
            {
                Animator _animator = _resources1.GetComponent<Animator>();
                _animator.enabled = true;
                _animator.Play("door_up");
            }
            else if (brokenE == brokenEnum.halfDamage)
            {
                Animator _animator = _resources3.GetComponent<Animator>();
                _animator.enabled = true;
                _animator.Play("door_up");
                _resources1.localPosition = Vector3.zero;
            }
            else
            {
                // 完全破损状态
                _resources1.localPosition = Vector3.zero;
                if (_resources3 != null)
                {
                    _resources3.localPosition = Vector3.zero;
                }
            }
        }
    }

    protected override void CreatAIInstrumentUpgrade(int _contentID)
    {
        base.CreatAIInstrumentUpgrade(_contentID);

        //区分什么建筑
        TRoomcontent _trc = TRoomcontentReader.Lookup(_contentID);
        // Finds the instrument for the upgraded content through its Facid.
        AIInstrument _ai = FindAIInstrumentWithRoomId(TRoomcontentReader.Lookup(_contentID).Facid);
        if (_trc.Unitdescript == (int)ContentType.DOORPLANK)
        {
            // A replaced plank leaf is put at the current up or down position so it matches the
            // others.
            Vector3 vector3 = isUp ? Vector3.zero : downVe3;
            _ai.Tran.Find("men").localPosition = vector3;
        }
        if (_trc.Unitdescript == (int)ContentType.GATECELLS)
        {
            ((_ai as AIRoadblock))?.RefreshLZPositon();
        }
    }

    /// <summary>
    /// 是否正在进行动画
    /// </summary>
    /// <returns></returns>
    private bool IsDoorAnimPlay()
    {
        List<AIDoorPlank> aIDoorPlanks = GetDoorPlanks();
        for (int i = 1; i <= 4; i++)
        {
            Transform _door = MapManager.Inst.root.Find(ID + "/dot/" + i);
            TRoomcontent _trc = TRoomcontentReader.Lookup(aIDoorPlanks[i - 1].ID);
            Transform _resources1 = _door.Find(_trc.Resources1 + "/men");
            string _resources2 = OtherStr.broken.ToString();
            Transform _broken2 = _door.Find(_resources2 + "/men");

            // A normalizedTime strictly between 0 and 1 means a clip is mid-play. The completely
            // broken state has no animation and never counts as playing.
            if (brokenE == brokenEnum.goodCondition)
            {
                float _num = _resources1.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime;//标准化事件，为小于1
                if (_num < 1 && _num > 0)
                {
                    return true;
                }
            }
            else if (brokenE == brokenEnum.halfDamage)
            {
                float _num = _broken2.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime;//标准化事件，为小于1
                if (_num < 1 && _num > 0)
                {
                    return true;
                }
            }
        }
        return false;
    }
    #endregion
}
