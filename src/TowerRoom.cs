/*
 * Tower-floor room that extends BaseRoom with lookups over its instrumentList of AITower units,
 * and pushes room-wide buffs down to those towers. Effect dictionaries arriving through
 * OnGetEfficacy accumulate into the range and slow fields. A range change immediately makes each
 * tower of the four tower content types recompute its range, and setting AtkSpd_heroSkill_fx
 * likewise makes them recompute their attack interval. Creating an instrument recounts the cached
 * tower number and may call IncreaseCampHumanMax. InstrumentUpInform swaps map models by
 * instrument levels, and Change_GuidePoint shows or recycles a guide marker based on the first two
 * instruments' levels.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 房间类-哨塔层
/// </summary>
public class TowerRoom : BaseRoom
{
    protected override void OnStart()
    {
        base.OnStart();
    }

    protected override void OnLateStart()
    {
        base.OnLateStart();
        // Refreshes the normal and upgraded map models from the instruments' current levels as the
        // room finishes starting.
        InstrumentUpInform();
    }

    public float atk_heroSkill_fx { get; set; } //屈狄亚攻击增幅

    private float atkSpd_heroSkill_fx; //老汪攻击速度增幅

    public float AtkSpd_heroSkill_fx
    {
        get { return atkSpd_heroSkill_fx; }
        set
        {
            // The value is stored before the refresh below runs, so any tower that reads this
            // property while recomputing its interval sees the new figure.
            atkSpd_heroSkill_fx = value;
            //老王技能产生效果 刷新一次攻击间隔(判断但前攻击是否是充能攻击)
            TowerAtkInterval();
        }
    }

    /// <summary>
    /// 攻击范围增幅
    /// </summary>
    protected float addAtkFun = 0;

    /// <summary>
    /// 减速效果是需要单独计算的，判断的时候要使用Max
    /// </summary>
    protected float downZombieSpd = 0;

    /// <summary>
    /// 获得ai哨塔
    /// </summary>
    public AITower GetAITower(int _index)
    {
        // Maps the slot index to a facility id through roomInfo, then scans for the instrument
        // with that Roomenuid. A match that is not an AITower is skipped and the scan continues;
        // if nothing fits, the error is logged and null is returned.
        for (int i = 0; i < instrumentList.Count; i++)
        {
            if (roomInfo.AllContent_Facid(_index) == instrumentList[i].Roomenuid)
            {
                AITower _tower = instrumentList[i] as AITower;
                if (_tower != null) return _tower;
            }
        }
        DebugGame.LogError("获取Aitower失败，点击序号:" + _index);
        return null;
    }

    public int GetAITowerIndex(AITower _tower)
    {
        // Reverse of GetAITower: returns the position of the tower's Roomenuid in roomInfo's
        // facility id array, or -1 after logging. The array is fetched again on every iteration
        // and every comparison.
        for (int i = 0; i < roomInfo.Get_AllContent_Facid().Length; i++)
        {
            if (roomInfo.Get_AllContent_Facid()[i] == _tower.Roomenuid)
            {
                return i;
            }
        }
        DebugGame.LogError("获取AitowerIndex失败，点击序号:" + _tower);
        return -1;

    }

    /// <summary>
    /// 小时转播
    /// </summary>
    public override void HourToBroadcast(float _h)
    {
        // Iterating from the end means an instrument that removes itself from instrumentList
        // during its own HourToBroadcast does not cause the next one to be skipped. The towers are
        // notified before the base room.
        for (int i = instrumentList.Count - 1; i >= 0; i--)
        {
            instrumentList[i].HourToBroadcast(_h);
        }
        base.HourToBroadcast(_h);
    }

    /// <summary>
    /// 获得ai哨塔
    /// </summary>
    public AITower GetAITower_WithFacId(int _facid)
    {
        // Same as GetAITower, but it matches the given facility id directly, without the roomInfo
        // index lookup.
        for (int i = 0; i < instrumentList.Count; i++)
        {
            if (_facid == instrumentList[i].Roomenuid)
            {
                AITower _tower = instrumentList[i] as AITower;
                if (_tower != null) return _tower;
            }
        }
        DebugGame.LogError("获取Aitower失败，点击序号:" + _facid);
        return null;
    }

    /// <summary>
    /// 获得ai哨塔 墙壁从高到低
    /// </summary>
    public List<AITower> GetAITowersInRoom()
    {
        List<AITower> _towerList = new List<AITower>();
        foreach (AIInstrument _instrument in instrumentList)
        {
            // Checks the instrument's own Unitdescript against the four tower content types;
            // matches are cast to AITower and added in instrumentList order.
            if (_instrument.Unitdescript == (int)ContentType.TOWERIN || _instrument.Unitdescript == (int)ContentType.ARCANE || _instrument.Unitdescript == (int)ContentType.SAKURATOWER || _instrument.Unitdescript == (int)ContentType.AUTOMATICTURRET)
            {
                AITower _tower = _instrument as AITower;
                _towerList.Add(_tower);
            }
        }
        return _towerList;
    }

    /// <summary>
    /// 获得ai哨塔 _isNeedPeople：需要人 墙壁从高到低
    /// </summary>
    public List<AITower> GetPeopleAITowersInRoom(bool _isNeedPeople)
    {
        List<AITower> _towerList = new List<AITower>();
        foreach (AIInstrument _instrument in instrumentList)
        {
            // With _isNeedPeople true, only manned towers are kept; with false, only unmanned ones
            // are kept.
            if (_instrument.Unitdescript == (int)ContentType.TOWERIN || _instrument.Unitdescript == (int)ContentType.ARCANE || _instrument.Unitdescript == (int)ContentType.SAKURATOWER || _instrument.Unitdescript == (int)ContentType.AUTOMATICTURRET)
            {
                AITower _tower = _instrument as AITower;
                if (_isNeedPeople ? _tower.IsHavePeople : !_tower.IsHavePeople) _towerList.Add(_tower);
            }
        }
        return _towerList;
    }

    /// <summary>
    /// 获得塔的数量
    /// </summary>
    /// <returns></returns>
    [HideInInspector] private int towerNum = -1; //哨塔层工作的哨塔总量

    public int TowerNum
    {
        get
        {
            // A negative value means the towers have not been counted yet, so the first read
            // computes the count lazily; OnCreateAIInstrument also recounts on every new
            // instrument.
            if (towerNum < 0) CalculateTowerNum();
            return towerNum;
        }
    }

    protected override void OnContentUpgrade(int _pos)
    {
        base.OnContentUpgrade(_pos);
    }

    protected override void OnCreateAIInstrument(int _currentId, bool _isStart, int _pos, AIInstrument _ai)
    {
        base.OnCreateAIInstrument(_currentId, _isStart, _pos, _ai);
        // Recounts the whole list, then handles only the newly created id. For example, two
        // counted instruments plus a new counted one give TowerNum 3, along with one
        // IncreaseCampHumanMax(7, 1) call.
        CalculateTowerNum();
        CalculateTowerNum2(_currentId);
    }

    /// <summary>
    /// 攻击范围增幅 (UI面板判断大小时使用Max)
    /// </summary>
    public float AddAtkFun
    {
        get { return addAtkFun; }
    }

    /// <summary>
    /// 获得效果
    /// </summary>
    protected override void OnGetEfficacy(Dictionary<int, float> _dic)
    {
        base.OnGetEfficacy(_dic);
        // Key 16 adds to the range bonus and refreshes tower ranges at once, key 17 only
        // accumulates into downZombieSpd, and other keys are left to the base handler. Both are
        // additive across calls, so two entries of 0.1 for key 16 give addAtkFun 0.2.
        foreach (var item in _dic)
        {
            switch (item.Key)
            {
                case 16:
                    addAtkFun += item.Value;
                    DebugGame.Log("增加哨塔攻击范围");
                    TowerAtkRange();
                    break;
                case 17:
                    downZombieSpd += item.Value;
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// 哨塔攻击范围增幅
    /// </summary>
    public void TowerAtkRange()
    {
        foreach (AIInstrument _instrument in instrumentList)
        {
            // Unlike the lookups above, the type check reads Unitdescript from the
            // TRoomcontentReader entry for the instrument's ID rather than from the instrument
            // itself.
            TRoomcontent _t = TRoomcontentReader.Lookup(_instrument.ID);
            if (_t.Unitdescript == (int)ContentType.TOWERIN || _t.Unitdescript == (int)ContentType.ARCANE || _t.Unitdescript == (int)ContentType.SAKURATOWER || _t.Unitdescript == (int)ContentType.AUTOMATICTURRET)
            {
                AITower _tower = _instrument as AITower;
                _tower.UpdateAtkRange();
            }
        }
    }
    /// <summary>
    /// 哨塔充能时间   老王技能：AtkSpd_heroSkill_fx
    /// </summary>
    public void TowerAtkInterval()
    {
        // Uses the same table-based filter as TowerAtkRange; each matching tower recomputes its
        // interval through AtkInterval.
        foreach (AIInstrument _instrument in instrumentList)
        {
            TRoomcontent _t = TRoomcontentReader.Lookup(_instrument.ID);
            if (_t.Unitdescript == (int)ContentType.TOWERIN || _t.Unitdescript == (int)ContentType.ARCANE || _t.Unitdescript == (int)ContentType.SAKURATOWER || _t.Unitdescript == (int)ContentType.AUTOMATICTURRET)
            {
                AITower _tower = _instrument as AITower;
                _tower.AtkInterval();
            }
        }
    }

    /// <summary>
    /// 获得空闲的
    /// </summary>
    public AITower GetRestTower(ContentType _type)
    {
        // Returns the first unmanned instrument, in list order, whose Unitdescript equals the
        // requested type. It returns null when every match is manned or nothing matches.
        for (int i = 0; i < instrumentList.Count; i++)
        {
            if (instrumentList[i].Unitdescript == (int)_type)
            {
                AITower _ai = instrumentList[i] as AITower;
                if (!_ai.IsHavePeople) return _ai;
            }
        }
        return null;
    }

    /// <summary>
    /// 获取空闲的角色所有哨塔
    /// </summary>
    /// <returns>The rest tower all.</returns>
    public List<AITower> GetAllRestTower()
    {
        List<AITower> aiList = new List<AITower>();
        for (int i = 0; i < instrumentList.Count; i++)
        {
            // Unlike GetRestTower, any AITower qualifies regardless of content type, and
            // instruments that are not towers are dropped by the null check.
            AITower _ai = instrumentList[i] as AITower;
            if (_ai != null && !_ai.IsHavePeople)
            {
                    aiList.Add(_ai);
            }
        }
        return aiList;
    }

    /// <summary>
    /// 计算哨塔数量
    /// </summary>
    private void CalculateTowerNum()
    {
        // Counts every instrument whose Unitdescript is neither 1010 nor 1011. For example,
        // descriptors 1001, 1010, 1011 and 1002 give towerNum 2.
        int num = 0;
        for (int i = 0; i < instrumentList.Count; i++)
        {
            int _unitDesc = instrumentList[i].Unitdescript;
            if (_unitDesc != 1010 && _unitDesc != 1011)
            {
                num++;
            }
        }
        towerNum = num;
    }

    private void CalculateTowerNum2(int _theId)
    {
        // Applies the same 1010/1011 exclusion to the new id looked up in TRoomcontentReader, so
        // only instruments that CalculateTowerNum would count trigger the camp call.
        TRoomcontent content = TRoomcontentReader.Lookup(_theId);
        int _unitDesc = content.Unitdescript;
        if (_unitDesc != 1010 && _unitDesc != 1011)
        {
            AIManager.Inst.IncreaseCampHumanMax(7, 1);
        }
    }

    /// <summary>
    /// 获得哨塔层设备的总等级  (特殊货船的提升)
    /// </summary>
    private int instrumentTotalGrade;

    public int InstrumentTotalGrade { get { return instrumentTotalGrade; } }

    private int unlockATNumber;
    protected override void InstrumentUpInform()
    {
        // Both totals restart at zero so that repeated calls do not add onto earlier results.
        unlockATNumber = 0;
        instrumentTotalGrade = 0;
        foreach (AIInstrument in_i in instrumentList)
        {
            instrumentTotalGrade += in_i.Menulevel;
            //激活氩王塔数量
            if (in_i.Unitdescript == 1011 && in_i.Menulevel > 0) unlockATNumber++;
        }
        // A total level of 60 or more hides the map object at ID/ID and shows its _up variant. For
        // example, four instruments at level 15 sum to exactly 60 and show the upgraded model.
        bool b1 = instrumentTotalGrade >= 60;
        MapManager.Inst.body.Find(ID + "/" + ID).gameObject.SetActive(!b1);
        MapManager.Inst.body.Find(ID + "/" + ID + "_up").gameObject.SetActive(b1);

        // Two or more instruments with Unitdescript 1011 and a level above zero show the _up
        // lookout object. Room ID 2 uses index 1, and any other ID uses index 2.
        bool b2 = unlockATNumber >= 2;
        //13可能不是这样的结构
        int _index1 = ID == 2 ? 1 : 2;
        MapManager.Inst.other.Find("liaowangta" + _index1).gameObject.SetActive(!b2);
        MapManager.Inst.other.Find("liaowangta" + _index1 + "_up").gameObject.SetActive(b2);
    }

    [HideInInspector] private GameObject guidePoint; // 引导组件1

    public GameObject GuidePoint { get { return guidePoint; } }

    /// <summary>
    /// 改变塔提示
    /// </summary>
    /// <param name="_iscreate"></param>
    public void Change_GuidePoint(bool _iscreate)
    {
        // Only the first two instruments are checked; with fewer than two, the marker is left
        // unchanged.
        if (instrumentList == null) return;
        if (instrumentList.Count < 2) return;
        bool _l = instrumentList[0].Menulevel >= 3 && instrumentList[1].Menulevel >= 3;
        DebugGame.Log("check guide Change_GuidePoint " + instrumentList[0].Menulevel + " : " + instrumentList[1].Menulevel + " : " + _l + " : " + _iscreate);
        if (!_l && _iscreate)
        {
            // A marker is created only when asked to, when at least one of the two instruments is
            // below level 3, and when none exists yet, so repeated calls do not stack markers.
            if (guidePoint == null) guidePoint = UIProp.Inst.GetVertex(27, MapManager.Inst.other.Find("towerpoint/towerPoint" + ID), 4).gameObject;
        }
        else if (!_iscreate && _l)
        {
            // Removal happens only when asked to and both instruments have reached level 3; every
            // other combination leaves the marker as it is.
            DebugGame.Log("check guide Change_GuidePoint " + guidePoint);
            if (guidePoint != null)
            {
                UIProp.Inst.RecycleVertex(27, guidePoint);
                guidePoint = null;
            }
        }
    }
}
