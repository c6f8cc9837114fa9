/*
 * Keeps the live state of one map room and links the saved room record, the room's table row and
 * the facility instruments spawned inside it. Unlock binds the record, builds facDics (each
 * facility id mapped to its content rows in level order), then Consume applies health and resource
 * use. Start spawns an instrument for every built slot, and ContentUpgrade raises one slot,
 * creates or upgrades its instrument, books the resource change and cost, and saves the map.
 * Instrument effects add to the room's noise, contact and water totals. Health drops through
 * HourToBroadcast and HealthControl, which also show or hide rubbish objects. Subclasses hook in
 * through the empty virtual On* methods.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base class for concrete rooms; the casts to TowerRoom, WarehouseRoom, BuildTeamRoom and
/// AIRoadblock further down branch on the runtime type.
/// </summary>
public class BaseRoom : InterfaceRoom
{
    /// <summary>
    /// Read-only view of facDics for other classes; it is the same dictionary, so callers see every
    /// rebuild made by UnlockCommon.
    /// </summary>
    public Dictionary<int, List<int>> FacDics { get { return facDics; } }
    /// <summary>
    /// Key is a facility id (Facid); the value is the list of TRoomcontent row ids for that
    /// facility, in ascending row id, so list index n holds the row for level n + 1.
    /// </summary>
    private Dictionary<int, List<int>> facDics = new Dictionary<int, List<int>>();

    /// <summary>
    /// The saved room record bound by Unlock; ID reads it, so most members fail with a null
    /// reference until Unlock has run.
    /// </summary>
    protected RoomInfo roomInfo;
    /// <summary>
    /// Row of the Room table for this room, looked up by ID in UnlockCommon; Type, IconIndex,
    /// Cleaning and the consumption values come from it.
    /// </summary>
    public Room tableDate;

    /// <summary>
    /// Upper bound for Health, set from tableDate.Cleaning in Consume; a value of 0 makes IsHealth
    /// false, and HealthControl then does nothing.
    /// </summary>
    protected float healthMax;
    /// <summary>
    /// 房间容纳人数
    /// </summary>
    protected int peopleNumber;
    private Dictionary<int, TRoomcontent> tRoomContent;
    /// <summary>
    /// noise, contact and waterStorage are running sums that GetEfficacy adds to from each
    /// instrument's bufferDic.
    /// </summary>
    protected float noise = 0;//噪音
    protected float contact = 0;//接触传染
    protected float waterStorage = 0;//存水

    /// <summary>
    /// Set to the current TimeManager.TimeTime by ChangeState, so subclasses can measure how long
    /// the room has been in its current state.
    /// </summary>
    protected float stateTime;//状态改变时间

    /// <summary>
    /// 功能设施列表
    /// </summary>
    protected List<AIInstrument> instrumentList = new List<AIInstrument>();

    /// <summary>
    /// While false, Update skips the instruments and OnUpdate, and IsRubbish reports false.
    /// </summary>
    public bool isBuildAchieve = true;//建造状态

    #region 房间信息
    public int ID
    {
        get
        {
            return roomInfo.id;
        }
    }
    /// <summary>
    /// 房间类型
    /// </summary>
    public int Type { get { return tableDate.Type; } }

    /// <summary>
    /// icon图标
    /// </summary>
    public int IconIndex { get { return tableDate.IconIndex; } }

    /// <summary>
    /// 当前房间设施数量，可设定，暂无
    /// </summary>
    public int ContentNum { get { return roomInfo.Get_AllContent_Facid().Length; } }

    /// <summary>
    /// 生命值(开始显示,建造完成或游戏开始初始化满血)，改变通知UI，是否清理状态
    /// </summary>
    public float Health
    {
        // Reads health through MapManagerProp by ID on every access rather than from the roomInfo
        // field.
        get
        {
            RoomInfo _num = MapManagerProp.Inst.GetMapRoomNumerical(ID);
            return _num.health;
        }
        set
        {
            RoomInfo _num = MapManagerProp.Inst.GetMapRoomNumerical(ID);
            // Stored health is clamped to 0..healthMax; with healthMax 1000, setting 1200 stores
            // 1000 and setting -50 stores 0.
            _num.health = Mathf.Clamp(value, 0, healthMax);
            UIEffectManager.Inst.SetClean(ID, value, healthMax);
        }
    }
    /// <summary>
    /// Rooms whose table Cleaning value is 0 have no health and never get dirty.
    /// </summary>
    public bool IsHealth { get { return healthMax > 0; } }

    /// <summary>
    /// 房间人数等于房间容纳人数取最大值，通知UI
    /// </summary>
    public virtual int PeopleNumber
    {
        // Plain counter that only AddPeopleNumber and ReducePeopleNumber change here; subclasses
        // may override all three.
        get
        {
            return peopleNumber;
        }
    }
    /// <summary>
    /// 增加人数
    /// </summary>
    public virtual void AddPeopleNumber()
    {
        // No capacity check is made here, so the count can pass the room's capacity unless an
        // override adds one.
        peopleNumber++;
    }
    /// <summary>
    /// 减少人数
    /// </summary>
    public virtual void ReducePeopleNumber()
    {
        // No lower bound is checked, so more calls than AddPeopleNumber take the count below zero.
        peopleNumber--;
    }

    /// <summary>
    /// 获取当前设施图标
    /// </summary>
    /// <returns></returns>
    public int GetRoomContentIconIndex(int _pos)
    {
        return roomInfo.GetPosInFact(_pos);
    }
    public List<AIInstrument> InstrumentList { get { return instrumentList; } }

    /// <summary>
    /// Linear search on Roomenuid, which callers in this class match against facility ids; returns
    /// the first match or null.
    /// </summary>
    public AIInstrument GetInstrument(int _id)
    {
        foreach (var ai in instrumentList)
        {
            if (ai.Roomenuid == _id)
            {
                return ai;
            }
        }
        return null;
    }

    #endregion

    #region 效果

    /// <summary>
    /// 获取噪音
    /// </summary>
    public float Noise { get { return noise; } }
    /// <summary>
    /// 获取接触传播
    /// </summary>
    public float Contact { get { return contact; } }
    /// <summary>
    /// 获取存水
    /// </summary>
    public float WaterStorage { get { return 1 + waterStorage; } }

    /// <summary>
    /// Adds the noise, contact and waterTank entries of an instrument's effect dictionary to the
    /// room totals, passes the whole dictionary to OnGetEfficacy, and asks MapManagerProp to
    /// recompute map attributes unless the call comes from the initial Start.
    /// </summary>
    protected virtual void GetEfficacy(Dictionary<int, float> _dic, bool _isStart = false)
    {
        foreach (var _value in _dic)
        {
            // Keys are cast to ContentEffectEnum; keys other than the three handled ones are left
            // for OnGetEfficacy.
            switch ((ContentEffectEnum)_value.Key)
            {
                case ContentEffectEnum.noise:
                    noise += _value.Value;
                    break;
                case ContentEffectEnum.contact:
                    contact += _value.Value;
                    break;
                case ContentEffectEnum.waterTank:
                    waterStorage += _value.Value;
                    break;
            }
        }
        OnGetEfficacy(_dic);
        // During Start each spawned instrument passes _isStart true, so the map-wide attribute
        // refresh is not run once for every instrument on load.
        if (!_isStart)
        {
            MapManagerProp.Inst.UpdateAttribute();
        }
    }

    protected virtual void OnGetEfficacy(Dictionary<int, float> _dic)
    {

    }

    #endregion

    #region 初始化
    /// <summary>
    /// Binds a record that already exists, as when loading; UnlockCommon(false) keeps the saved
    /// slot levels and applies no table start levels.
    /// </summary>
    public void Unlock(RoomInfo _info)
    {
        roomInfo = _info;
        UnlockCommon(false);
    }
    /// <summary>
    /// Fresh unlock: takes the record from MapManagerProp, marks it unlocked, and lets UnlockCommon
    /// give slots their table start levels.
    /// </summary>
    public void Unlock(int _id)
    {
        roomInfo = MapManagerProp.Inst.GetMapRoomNumerical(_id);
        roomInfo.isUnlock = true;
        UnlockCommon(true);
    }

    private void UnlockCommon(bool _isStartUnlock)
    {
        // Must come first, because Type, Cleaning and the consumption values used in Consume are
        // read from tableDate.
        tableDate = RoomReader.Lookup(ID);

        // One facility id per slot; the list index is the slot position (pos) used by the level
        // accessors.
        List<int> m_AllContentFacID = PublicFunction.ArrayIntToList(roomInfo.Get_AllContent_Facid());

        UIEffectManager.Inst.SetRoomName(ID);

        // Cleared so a second unlock of the same room does not add the level rows twice.
        facDics.Clear();

        // Walks every content row by id from 1 to dataCount, so each facility's list is in row-id
        // order. For example, rows 10, 11 and 12 with Facid 5 give facDics[5] = [10, 11, 12] when
        // a slot has facility 5.
        for (int i = 1; i <= TRoomcontentReader.dataCount; i++)
        {
            TRoomcontent contentTable = TRoomcontentReader.Lookup(i);
            int _facId = contentTable.Facid;
            if (m_AllContentFacID.Contains(_facId))
            {
                if (facDics.ContainsKey(_facId))
                {
                    facDics[_facId].Add(i);
                }
                else
                {
                    List<int> _list = new List<int>();
                    _list.Add(i);
                    facDics.Add(_facId, _list);
                    // Only on the first row found for a facility, and only if the icon array
                    // exists and IconIndex - 1 is below its length, is that icon entry set to the
                    // facility id.
                    if (roomInfo.Get_AllContent_IconIndex() != null && contentTable.IconIndex - 1 < roomInfo.Get_AllContent_IconIndex().Length)
                    {
                        roomInfo.Set_AllContent_IconIndex(contentTable.IconIndex - 1, _facId);
                    }
                }
                // On a fresh unlock, a row with Start above 0 sets that level on the first slot
                // holding this facility; a later row of the same facility with Start above 0
                // overwrites it, and any further slots with the same facility get nothing.
                if (_isStartUnlock && contentTable.Start > 0)
                {
                    // The break stops at the first matching slot.
                    for (int j = 0; j < m_AllContentFacID.Count; j++)
                    {
                        if (m_AllContentFacID[j] == _facId)
                        {
                            roomInfo.AllContent_Level_Assignment(j, contentTable.Start);
                            break;
                        }
                    }
                }
            }
        }

        // Must run after facDics is built, because Consume calls GetCurrentContentID, which
        // indexes facDics.
        Consume();
        OnUnlock();
    }

    #endregion

    #region 基础方法
    protected virtual void OnUnlock()
    {

    }

    /// <summary>
    /// 初始化属性消耗
    /// </summary>
    public void Consume()
    {

        // Stored health is read before Health is set, and healthMax is assigned before the setter
        // runs so that the clamp uses this room's maximum.
        float num = MapManagerProp.Inst.GetMapRoomNumerical(ID).health;
        healthMax = tableDate.Cleaning;
        // Zero or negative stored health is treated as a new room and starts from the config
        // startRoomHealth, clamped to healthMax.
        if (num <= 0)
        {
            Health = GameProp.Inst.MyGameConfig.startRoomHealth;
        }
        else
        {
            Health = num;
        }

        // Base power and water use are booked only when no room is being built, or when this room
        // is not in that room's build queue.
        if (MapManagerProp.Inst.GetBuildingRoom() == null ||
            (MapManagerProp.Inst.GetBuildingRoom() != null && !MapManagerProp.Inst.GetBuildingRoom().IsBuildQueue(ID)))
        {
            MapManagerProp.Inst.RefreshElecticty(tableDate.PowerConsumption);
            MapManagerProp.Inst.RefreshWater(tableDate.WaterConsumption);
        }

        // For every slot with level above 0, ResetRoomAttr runs in login mode, which books the
        // full water and power of the current row rather than a change.
        for (int i = 0; i < roomInfo.allContent_Level.Length; i++)
        {
            if (roomInfo.AllContent_Level(i) > 0)
            {
                ResetRoomAttr(GetCurrentContentID(i), true);
            }
        }

        // Tells listeners to refresh the resource display after the changes above.
        GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(0));
    }
    /// <summary>
    /// 房间升级
    /// </summary>
    public void Upgrade()
    {
        OnUpgrade();
    }
    protected virtual void OnUpgrade()
    {

    }

    /// <summary>
    /// Order is: subclass people cleanup, then the instruments are taken out of this room's list
    /// from the end backward, then OnExit.
    /// </summary>
    public void Exit()
    {
        CleanHumanList();

        for (int i = instrumentList.Count - 1; i >= 0; i--)
        {
            var _ai = instrumentList[i];
            instrumentList.Remove(_ai);
            _ai = null;
        }

        OnExit();
    }
    protected virtual void OnExit()
    {

    }
    public virtual void CleanHumanList()
    {

    }

    /// <summary>
    /// OnStart runs before the instruments are requested and OnLateStart after. Instruments join
    /// instrumentList inside the load callback of CreatAIInstrument, so the list holds them only
    /// once those callbacks have run.
    /// </summary>
    public virtual void Start(bool _isStart = true)
    {
        OnStart();
        // Only slots with level above 0 get an instrument; each uses the row for its current
        // level.
        for (int i = 0; i < roomInfo.Get_AllContent_Facid().Length; i++)
        {
            if (roomInfo.AllContent_Level(i) > 0)
            {
                CreatAIInstrument(GetCurrentContentID(i), _isStart, i);
            }
        }
        OnLateStart();
    }
    protected virtual void OnStart()
    {

    }
    protected virtual void OnLateStart()
    {

    }

    /// <summary>
    /// 设施升级
    /// </summary>
    /// <param name="_stateId">设施编号</param>
    public void ContentUpgrade(int _stateId)
    {
        roomInfo.AllContent_Level_Up(_stateId);
        int level = roomInfo.AllContent_Level(_stateId);
        int _contenlevel = GetCurrentContentID(_stateId);
        DebugGame.Log("check upgrade 升级后等级" + level.ToString() + " : " + _contenlevel.ToString());
        // Level 1 means the slot has just been built, so a new instrument is spawned; higher
        // levels reuse the existing one.
        if (level > 1)// 之后的升级
        {
            DebugGame.Log("升级并删除原有设施" + _contenlevel.ToString());
            CreatAIInstrumentUpgrade(_contenlevel);
        }
        else
        {
            CreatAIInstrument(_contenlevel, false, _stateId);//第一次建造
        }

        // Non-login mode books only the difference from the previous row.
        ResetRoomAttr(_contenlevel, false);

        OnContentUpgrade(_stateId);

        //花费
        MapManagerProp.Inst.ControlMapResources(Get_UngradeContentCost(_contenlevel), false, true);

        //任务判定 升级单个设施

        TaskProp.Inst.TaskJudgment(TaskProp.TaskType.type3, ID, Type, 0);

        //七天目标判定
        ActivitySevenDayProp.Inst.TaskJudgment(ActivitySevenDayProp.TaskType.type4, ID, Type, 0);

        // Saved last, so the stored map holds the new level and the resources after the cost.
        MapManagerProp.Inst.WriteMapDateJson();
    }

    protected virtual void InstrumentUpInform()
    {

    }

    /// <summary>
    /// 设施升级做额外的事情
    /// </summary>
    protected virtual void OnContentUpgrade(int _pos)
    {

    }

    /// <summary>
    /// 升级钱
    /// </summary>
    /// <param name="_contentId"></param>
    /// <returns></returns>
    public float Get_UngradeContentCost(int _contentId)
    {
        //宿舍室内装修和餐厅装修可以减少金币消耗
        float _fValue = TRoomcontentReader.Lookup(_contentId).Upprice;
        // For room types 6 and 8 the price is cut by a science fraction; Upprice 200 with 0.1
        // gives 180 before rounding.
        if (Type == 6 || Type == 8)
        {
            _fValue = _fValue * (1 - ScienceManage.Inst.GetScienceAttributeNum(ScienceHallEffectEnum.priceDormitoryParts));
        }
        return Mathf.Round(_fValue);
    }
    /// <summary>
    /// 获取设施ID冲当前pos
    /// 加入科研树可以通过科研解锁，数据不是TContentUnlockReader这样子，key值变化
    /// </summary>
    /// <returns></returns>
    public int GetCurrentContentID(int _pos)
    {
        int currentLevelIndex = 0;//当前设施等级
        if (roomInfo.AllContent_Level(_pos) > 0)
        {
            currentLevelIndex = roomInfo.AllContent_Level(_pos) - 1;
        }
        return facDics[GetInsFacId(_pos)][currentLevelIndex];
    }
    /// <summary>
    /// 获取设施ID冲当前pos
    /// 加入科研树可以通过科研解锁，数据不是TContentUnlockReader这样子，key值变化
    /// </summary>
    /// <returns></returns>
    public int GetNextLvContentID(int _pos)
    {
        int currentLevelIndex = 0;//当前设施等级
        if (roomInfo.AllContent_Level(_pos) > 0)
        {
            currentLevelIndex = roomInfo.AllContent_Level(_pos) - 1;
        }

        // From level 1 upward the index moves one past the current level's index; level 0 already
        // points at the first row, which is what building targets.
        if (roomInfo.AllContent_Level(_pos) != 0)
        {
            currentLevelIndex += 1;
        }

        int _facID = GetInsFacId(_pos);
        if (currentLevelIndex < facDics[_facID].Count)
        {
            return facDics[_facID][currentLevelIndex];
        }
        else
        {
            return facDics[_facID][currentLevelIndex - 1];
        }
    }


    /// <summary>
    /// Number of slots in the room, one entry per facility position.
    /// </summary>
    public int GetCurrentContentLength()
    {
        return roomInfo.allContent_Level.Length;
    }
    /// <param name="_pos">设施Pos，Type相同，不同[1,2,3]</param>
    /// <returns></returns>
    public int GetInsFacId(int _pos)
    {
        return roomInfo.AllContent_Facid(_pos);
    }

    public TRoomcontent GetTRoomcontent(int _pos)
    {
        return TRoomcontentReader.Lookup(GetCurrentContentID(_pos));
    }

    /// <summary>
    /// 一个设施最多等级
    /// </summary>
    /// <returns></returns>
    public int GetFacMaxLeve(int _pos)
    {
        return facDics[roomInfo.AllContent_Facid(_pos)].Count;
    }

    public int GetFacAllLevel()
    {
        return roomInfo.AllLevel;
    }

    /// <summary>
    /// 获取最小的等级集合
    /// </summary>
    /// <returns></returns>
    public List<int> GetFacLevelMin(int _scriptID, int _level)
    {
        List<int> _list = new List<int>();
        foreach (var ai in instrumentList)
        {
            if (ai.Unitdescript == _scriptID)
            {
                if (ai.Menulevel >= _level)
                {
                    _list.Add(ai.Roomenuid);
                }
            }
        }
        return _list;
    }

    /// <summary>
    /// 获取休息ai
    /// </summary>
    /// <returns></returns>
    public AIInstrument GetRestInstrument(bool _isnight = false)
    {
        for (int i = 0; i < instrumentList.Count; i++)
        {
            var _ai = instrumentList[i];

            // The instrument's ID is a content row id, so the row for its current level decides
            // whether it is a resting spot.
            if (TRoomcontentReader.Lookup(_ai.ID).Man == 1)
            {
                if (_isnight)
                {
                    if (!_ai.IsPeopleNight)
                    {
                        _ai.SetIsPeopleNight(true);
                        return _ai;
                    }
                }
                else
                {
                    if (!_ai.IsPeople)
                    {
                        _ai.SetIsPeople(true);
                        return _ai;
                    }
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Counts the resting spots (rows with Man == 1) whether or not they are taken.
    /// </summary>
    public int GetRestInstrumentNumber()
    {
        int _num = 0;
        for (int i = 0; i < instrumentList.Count; i++)
        {
            var _ai = instrumentList[i];
            if (TRoomcontentReader.Lookup(_ai.ID).Man == 1)
            {
                _num += 1;
            }
        }

        return _num;
    }

    /// <summary>
    /// 创建Ai
    /// </summary>
    private void CreatAIInstrument(int _currentId, bool _isStart = true, int _pos = 0)
    {
        int roomID = ID;
        TRoomcontent _table = TRoomcontentReader.Lookup(_currentId);
        string _pathStr = roomID + "/dot/" + _table.Facid;

        // startIndex goes up before each request and down in its callback, so it counts loads
        // still pending.
        MapManager.Inst.startIndex += 1;
        GameProp.Inst.ABCreatObjAsny(ABProjectEnum.resource_prefab_instrument, _table.Resources1, new CallBack<Object>((Object _get) =>
        {
            MapManager.Inst.startIndex -= 1;
            GameObject _creatobj = _get as GameObject;
            GameObject _objCreatNow = GameObject.Instantiate(_creatobj);
            _objCreatNow.name = _creatobj.name;
            PublicFunction.PositionReturnZero(_objCreatNow.transform, MapManager.Inst.root.Find(_pathStr));

            // The Unitdescript of the row decides which instrument type AIManager binds to the
            // object.
            AIInstrument _ai = AIManager.Inst.GetInstrument(_objCreatNow, _table.Unitdescript);
            // Born then LateBorn(this) must both run before the instrument is listed, so that it
            // knows its row and its room.
            _ai.Born(_objCreatNow.transform, _currentId);
            _ai.LateBorn(this);
            instrumentList.Add(_ai);
            InstrumentDictExtent.AddInstrument(MapManagerProp.Inst.InstrumentDict, TRoomcontentReader.Lookup(_currentId).Unitdescript, _ai);
            // The _isStart flag is passed on so that loads made during Start skip the map
            // attribute refresh.
            GetEfficacy(_ai.bufferDic, _isStart);

            OnCreateAIInstrument(_currentId, _isStart, _pos, _ai);
        }), true);
    }

    protected virtual void OnCreateAIInstrument(int _currentId, bool _isStart, int _pos, AIInstrument _ai)
    {
        
    }

    /// <summary>
    /// 重新创建ai，设置为升级模式
    /// </summary>
    protected virtual void CreatAIInstrumentUpgrade(int _contentID)
    {
        GameObject _creatobj = AIManager.Inst.CreatObjInstrument(roomInfo.id, _contentID);
        // Matches on Roomenuid with the facility id of the new row; the upgrade expects an
        // instrument for that facility to exist already.
        AIInstrument _ai = FindAIInstrumentWithRoomId(TRoomcontentReader.Lookup(_contentID).Facid);
        DebugGame.Log("升级" + _creatobj + ":::" + _ai);
        _ai.Upgrade(_creatobj.transform, _contentID);
        GetEfficacy(_ai.bufferDic, false);
    }


    #endregion
    #region 进入排队
    /// <summary>
    /// Default result 0; queueing subclasses override both methods.
    /// </summary>
    public virtual byte EnterQueue(AIHuman _ai)
    {
        return 0;
    }
    public virtual void ExitQueue(AIHuman _ai)
    {
    }
    #endregion

    /// <summary>
    /// Books a row's water and power. In login mode it uses the row's full values; otherwise it
    /// uses the change from the previous row. A positive table value raises the map maximum (the
    /// row produces), and a zero or negative one is passed negated to the consumption refresh. For
    /// example, PowerEle 20 against 12 on the previous row raises the power maximum by 8 on
    /// upgrade, or by 20 at login.
    /// </summary>
    private void ResetRoomAttr(int _currentId, bool _isLogin, int _facID = -1)
    {
        TRoomcontent _selfTable = TRoomcontentReader.Lookup(_currentId);

        // A positive _facID filters out rows of other facilities; the default -1 turns the filter
        // off.
        if (_facID > 0 && _selfTable.Facid != _facID)
        {
            return;
        }

        float _waterChange = CheckChangeValueWithId(_currentId,ContentAttrType.water);
        float _electricityChange = CheckChangeValueWithId(_currentId, ContentAttrType.electricity);

        bool _isWater = _selfTable.PowerWater > 0;
        bool _isEle = _selfTable.PowerEle > 0;

        // Nothing is booked when the change against the previous row is 0.
        if (_waterChange != 0)
        {
            if (_isWater)
            {
                MapManagerProp.Inst.UpgradeWaterMax(_isLogin ? _selfTable.PowerWater : _waterChange);
            }
            else
            {
                MapManagerProp.Inst.RefreshWater(-(_isLogin ? _selfTable.PowerWater : _waterChange));
            }
        }

        if (_electricityChange != 0)
        {
            if (_isEle)
            {
                MapManagerProp.Inst.UpgradeElectrictyMax(_isLogin ? _selfTable.PowerEle : _electricityChange);
            }
            else
            {
                MapManagerProp.Inst.RefreshElecticty(-(_isLogin ? _selfTable.PowerEle : _electricityChange));
            }
        }

        //任务判断
        TaskProp.Inst.TaskJudgment(TaskProp.TaskType.type2, TRoomcontentReader.Lookup(_currentId).Facid, _selfTable.Unitdescript, _selfTable.Menulevel);

        TaskProp.Inst.TaskJudgment(TaskProp.TaskType.type3, ID, Type, 0);
        //七天目标判定
        ActivitySevenDayProp.Inst.TaskJudgment(ActivitySevenDayProp.TaskType.type4, ID, Type, 0);
    }

    /// <summary>
    /// pos升级资源增长
    ///<param name="_pos">升级pos</param> 
    ///<param name="_type">0水 1电 2气 3食物 4幸福 5时间 6生命</param> 
    /// </summary>
    public float CheckChangeValue(int _pos, ContentAttrType _type)
    {
        TRoomcontent selfTable = null;
        TRoomcontent nextTable = null;
        bool isStart = roomInfo.AllContent_Level(_pos) == 0;

        selfTable = TRoomcontentReader.Lookup(GetCurrentContentID(_pos));

        if (!isStart)
        {
            if (!TRoomcontentReader.GetAllKey().Contains(GetCurrentContentID(_pos) + 1))
            {
                return 0;
            }
            nextTable = TRoomcontentReader.Lookup(GetCurrentContentID(_pos) + 1);
            if (nextTable.Facid != selfTable.Facid)
            {
                return 0;
            }
        }
        switch (_type)
        {
            case ContentAttrType.water:
                if (!isStart)
                {
                    return nextTable.PowerWater - selfTable.PowerWater;
                }
                return selfTable.PowerWater;
            case ContentAttrType.electricity:
                if (!isStart)
                {
                    return nextTable.PowerEle - selfTable.PowerEle;
                }
                return selfTable.PowerEle;
            case ContentAttrType.fitness:
                //属性
                return 0;
            case ContentAttrType.foodness:
                return 0;
            case ContentAttrType.happiness:
                return 0;
            // Time is compared here, unlike in CheckChangeValueWithId, which returns 0 for it.
            case ContentAttrType.time:
                if (!isStart)
                {
                    return nextTable.Time - selfTable.Time;
                }
                return selfTable.Time;
            case ContentAttrType.health:
                return 0;
            default:
                return 0;
        }
    }

    /// <summary>
    /// 根据设施ID获取升级改变量
    ///<param name="_contentId">升级ID</param> 
    ///<param name="_type">0水 1电 2健身 3食物 4幸福 5时间 6生命</param> 
    /// </summary>
    public float CheckChangeValueWithId(int _contentId, ContentAttrType _type)
    {
        TRoomcontent selfTable = null;
        TRoomcontent preTable = null;

        selfTable = TRoomcontentReader.Lookup(_contentId);
        bool isStart = selfTable.Menulevel == 1;
        if (!isStart)
        {
            preTable = TRoomcontentReader.Lookup(_contentId - 1);
            if (preTable.Facid != selfTable.Facid)
            {
                return 0;
            }
        }
        switch (_type)
        {
            case ContentAttrType.water:
                if (!isStart)
                {
                    return selfTable.PowerWater - preTable.PowerWater;
                }
                return selfTable.PowerWater;
            case ContentAttrType.electricity:
                if (!isStart)
                {
                    return selfTable.PowerEle - preTable.PowerEle;
                }
                return selfTable.PowerEle;
            case ContentAttrType.fitness:
                //属性
                return 0;
            case ContentAttrType.foodness:
                return 0;
            case ContentAttrType.happiness:
                return 0;
            case ContentAttrType.time:
                return 0;
            case ContentAttrType.health:
                return 0;
            default:
                return 0;
        }
    }

    /// <summary>
    /// 设施属性升级改变值
    /// <param name="_pos">设施pos</param>
    /// <param name="_effecIndex">1~7 属性</param>
    /// </summary>
    public float CheckChangeValue(int _pos, int _effecIndex)
    {
        TRoomcontent selfTable = null;
        TRoomcontent nextTable = null;

        bool isStart = roomInfo.AllContent_Level(_pos) == 0;

        selfTable = TRoomcontentReader.Lookup(GetCurrentContentID(_pos));
        //value
        if (!isStart)
        {
            if (!TRoomcontentReader.GetAllKey().Contains(GetCurrentContentID(_pos) + 1))
            {
                return 0;
            }
            nextTable = TRoomcontentReader.Lookup(GetCurrentContentID(_pos) + 1);
            if (nextTable.Facid != selfTable.Facid)
            {
                return 0;
            }
        }
        int effectType = 0;
        float effectValue = 0;
        switch (_effecIndex)
        {
            case 1:
                effectType = selfTable.Effect1;
                effectValue = isStart ? selfTable.Effectvalue1 : nextTable.Effectvalue1 - selfTable.Effectvalue1;
                break;
            case 2:
                effectType = selfTable.Effect2;
                effectValue = isStart ? selfTable.Effectvalue2 : nextTable.Effectvalue2 - selfTable.Effectvalue2;
                break;
            case 3:
                effectType = selfTable.Effect3;
                effectValue = isStart ? selfTable.Effectvalue3 : nextTable.Effectvalue3 - selfTable.Effectvalue3;
                break;
            case 4:
                effectType = selfTable.Effect4;
                effectValue = isStart ? selfTable.Effectvalue4 : nextTable.Effectvalue4 - selfTable.Effectvalue4;
                break;
            case 5:
                effectType = selfTable.Effect5;
                effectValue = isStart ? selfTable.Effectvalue5 : nextTable.Effectvalue5 - selfTable.Effectvalue5;
                break;
            case 6:
                effectType = selfTable.Effect6;
                effectValue = isStart ? selfTable.Effectvalue6 : nextTable.Effectvalue6 - selfTable.Effectvalue6;
                break;
            case 7:
                effectType = selfTable.Effect7;
                effectValue = isStart ? selfTable.Effectvalue7 : nextTable.Effectvalue7 - selfTable.Effectvalue7;
                break;
            default:
                return 0;
        }

        // Non-tower rooms, and towers without an AITower at this slot, get the raw table value.
        if (!(this is TowerRoom))
        {
            return effectValue;
        }

        AITower _ai = (this as TowerRoom).GetAITower(_pos);
        if (_ai == null)
        {
            return effectValue;
        }

        switch (effectType)
        {
            case (int)ContentEffectEnum.damage:
                return Mathf.Round(_ai.Recalculate_Atk(effectValue));
            case (int)ContentEffectEnum.atkSpd:
                return _ai.Recalculate_AtkInterval(effectValue);
            case (int)ContentEffectEnum.atkRange:
                return _ai.Recalculate_AtkRange(effectValue);
            default:
                return effectValue;
        }
    }

    /// <summary>
    /// 角色状态取值
    /// </summary>
    /// <param name="_pos"></param>
    public float CheckValue(int _pos, ContentAttrType _type, out bool _isActive)
    {
        TRoomcontent selfTable = null;
        _isActive = false;
        float _value = 0;
        selfTable = TRoomcontentReader.Lookup(GetCurrentContentID(_pos));

        switch (_type)
        {
            case ContentAttrType.water:
                _value = selfTable.PowerWater;
                break;
            case ContentAttrType.electricity:
                _value = selfTable.PowerEle;
                break;
            case ContentAttrType.fitness:
                _value = 0;
                break;
            case ContentAttrType.foodness:
                _value = 0;
                break;
            case ContentAttrType.happiness:
                _value = 0;
                break;
            case ContentAttrType.time:
                _value = 0;
                break;
            case ContentAttrType.health:
                _value = 0;
                break;
            case ContentAttrType.effectValue:
                // For effectValue the figure comes from the live instrument, matched by facility
                // id, not from the table.
                _value = FindEffectValueInInstrument(GetInsFacId(_pos));
                break;
        }

        if (_value != 0)
        {
            _isActive = true;
        }

        if (roomInfo.AllContent_Level(_pos) == 0)
        {
            return 0;
        }
        return _value;
    }

    /// <summary>
    /// _tableId picks the figure: -3 time, -2 water, -1 power, 1 to 7 an effect slot. Every branch
    /// returns 0 when no instrument matches the slot's current row. An unknown id leaves type 0 and
    /// value 0 and passes them to Recalculate_ContentValue.
    /// </summary>
    public float CheckValue(int _pos, TRoomcontent _roomcontent, int _tableId)
    {
        int _type = 0;
        float _value = 0;
        int ailistId = FindAIInstrumentIDForBite(_pos);

        switch (_tableId)
        {
            case -3:
                // Time 60 in a dining type, with a dining card effect of 0.2, becomes 60 * 0.8 =
                // 48; the other types listed keep the table time.
                float _res = ailistId == 0 ? 0 : _roomcontent.Time;
                DebugGame.Log(_res);
                if (_res > 0)
                {
                    switch ((ContentType)FindAIInstrumentForBite(_pos).Unitdescript)
                    {
                        case ContentType.SINK://洗衣机
                            break;
                        case ContentType.REFRIGERATION://冰箱
                            break;
                        case ContentType.SMOKEEXTRACTOR://烟雾机
                            break;
                        case ContentType.STOVE://炉
                        case ContentType.SERVINGCOUNTER://售卖窗口
                        case ContentType.DININGHALLTABLE://餐桌
                            _res *= (1 - CardManage.Inst.GetMapEffect(CardMapEffectEnum.dining));
                            break;
                        case ContentType.HOSPITALBED://健康检查
                            // Two cuts multiply: 60 * (1 - 0.1) * (1 - 0.2) = 43.2.
                            _res *= (1 - CardManage.Inst.GetMapEffect(CardMapEffectEnum.hospital)) * (1 - ScienceManage.Inst.GetScienceAttributeNum(ScienceHallEffectEnum.treatmentTime));
                            break;
                        case ContentType.CLEANINGSUPPLIES://清洁台
                            _res *= (1 - CardManage.Inst.GetMapEffect(CardMapEffectEnum.cleaning));
                            break;
                    }
                }
                return _res;
            case -2:
                if (ailistId != 0)
                {
                    return _roomcontent.PowerWater;
                }
                return 0;
            case -1:
                if (ailistId != 0)
                {
                    return _roomcontent.PowerEle;
                }
                return 0;
            case 1:
                _type = _roomcontent.Effect1;
                _value = _roomcontent.Effectvalue1;
                break;
            case 2:
                _type = _roomcontent.Effect2;
                _value = _roomcontent.Effectvalue2;
                break;
            case 3:
                _type = _roomcontent.Effect3;
                _value = _roomcontent.Effectvalue3;
                break;
            case 4:
                _type = _roomcontent.Effect4;
                _value = _roomcontent.Effectvalue4;
                break;
            case 5:
                _type = _roomcontent.Effect5;
                _value = _roomcontent.Effectvalue5;
                break;
            case 6:
                _type = _roomcontent.Effect6;
                _value = _roomcontent.Effectvalue6;
                break;
            case 7:
                _type = _roomcontent.Effect7;
                _value = _roomcontent.Effectvalue7;
                break;
        }
        if (ailistId != 0)
        {
            return Recalculate_ContentValue(_pos, (ContentEffectEnum)_type, _value);
        }
        return 0;
    }

    /// <summary>
    /// Applies card and science boosts to an effect value. Damage, attack speed and range are
    /// returned unchanged outside tower rooms; in a tower room they ignore _value and read the live
    /// AITower stats. Boosts multiply, so resTeam 100 with card 0.1 and science 0.2 gives 100 * 1.1
    /// * 1.2 = 132.
    /// </summary>
    public float Recalculate_ContentValue(int _pos, ContentEffectEnum _contentEffectId, float _value)
    {
        if (_contentEffectId == ContentEffectEnum.damage || _contentEffectId == ContentEffectEnum.atkSpd || _contentEffectId == ContentEffectEnum.atkRange)
        {
            if (!(this is TowerRoom))
            {
                return _value;
            }
        }

        switch (_contentEffectId)
        {
            case ContentEffectEnum.increaseSatiety:
                _value *= 1 + CardManage.Inst.GetMapEffect(CardMapEffectEnum.diningAdd);
                break;
            case ContentEffectEnum.damage:
                return Mathf.Round((this as TowerRoom).GetAITower(_pos).Atk);
            case ContentEffectEnum.atkSpd:
                // Formatting to two decimals and parsing back rounds the interval, so 1.236
                // becomes 1.24.
                return float.Parse((this as TowerRoom).GetAITower(_pos).FinalAtkInterval.ToString("f2"));
            case ContentEffectEnum.atkRange:
                return (this as TowerRoom).GetAITower(_pos).AtkRange;
            case ContentEffectEnum.hp:
                // The instrument is found by facility id; when its Unitdescript is 1015 it is cast
                // to AIRoadblock and its MaxHp replaces the table value.
                AIInstrument _ai = GetInstrument(GetInsFacId(_pos));
                if (_ai.Unitdescript == 1015)
                {
                    _value = (_ai as AIRoadblock).MaxHp;
                }
                break;
            case ContentEffectEnum.resTeam://资源小队资源获取
                _value *= (1 + CardManage.Inst.GetMapEffect(CardMapEffectEnum.questTeam)) * (1 + ScienceManage.Inst.GetScienceAttributeNum(ScienceHallEffectEnum.exploreResources));
                break;
            case ContentEffectEnum.resTeamMax://资源小队最大资源量
                _value *= (1 + CardManage.Inst.GetMapEffect(CardMapEffectEnum.questTeamAdd)) * (1 + ScienceManage.Inst.GetScienceAttributeNum(ScienceHallEffectEnum.exploreResourcesCeiling));
                break;
            case ContentEffectEnum.warehouseUpper://仓库上限
                _value *= (1 + CardManage.Inst.GetMapEffect(CardMapEffectEnum.warehouse)) * (1 + ScienceManage.Inst.GetScienceAttributeNum(ScienceHallEffectEnum.warehouseCeiling));
                break;
            case ContentEffectEnum.resConverted://发电机能源转换
                if (this is WarehouseRoom)
                {
                    float _res = (this as WarehouseRoom).ProportionRes;
                }
                break;
            case ContentEffectEnum.gateRepairSpeed://小队修复速度
                if (this is BuildTeamRoom)
                {
                    _value *= (1 + ScienceManage.Inst.GetScienceAttributeNum(ScienceHallEffectEnum.repairSpeed));
                }
                break;

            case ContentEffectEnum.patorlSpdAdd://巡逻人员移动速度
                _value *= (1 + ScienceManage.Inst.GetScienceAttributeNum(ScienceHallEffectEnum.employeesMovementSpeed));
                break;

            case ContentEffectEnum.reduceFurnaceTime:
            case ContentEffectEnum.mealTime:
            case ContentEffectEnum.eatingTime:
                _value *= (1 + CardManage.Inst.GetMapEffect(CardMapEffectEnum.dining));
                break;
            case ContentEffectEnum.patrolResTime:
                _value *= 1 + CardManage.Inst.GetMapEffect(CardMapEffectEnum.guard);
                break;
            case ContentEffectEnum.patrolAtkAdd:
                _value *= 1 + CardManage.Inst.GetMapEffect(CardMapEffectEnum.guardAdd);
                break;
            case ContentEffectEnum.increaseOperating:
                _value *= 1 + CardManage.Inst.GetMapEffect(CardMapEffectEnum.hospitalAdd);
                break;
        }

        return _value;
    }


    /// <summary>
    /// Returns the slot's current row id when an instrument with that ID is in the room, else 0;
    /// callers use 0 to mean the slot has no live instrument.
    /// </summary>
    public int FindAIInstrumentIDForBite(int _biteID)
    {
        foreach (var item in instrumentList)
        {
            if (GetCurrentContentID(_biteID) == item.ID)
            {
                return item.ID;
            }
        }
        return 0;
    }

    /// <summary>
    /// Same match as FindAIInstrumentIDForBite, but returns the instrument, or null.
    /// </summary>
    public AIInstrument FindAIInstrumentForBite(int _biteID)
    {
        foreach (var item in instrumentList)
        {
            if (GetCurrentContentID(_biteID) == item.ID)
            {
                return item;
            }
        }
        return null;
    }

    public int GetLevelWithInstrument(int _pos)
    {
        return roomInfo.AllContent_Level(_pos);
    }


    /// <summary>
    /// 获取第几个设施
    /// </summary>
    public AIInstrument FindAIInstrumentWithRoomId(int _contentID)
    {
        AIInstrument _ai = null;
        foreach (var item in instrumentList)
        {
            if (item.Roomenuid == _contentID)
            {
                return item;
            }
        }
        return _ai;
    }

    /// <summary>
    /// All instruments of one ContentType, compared through Unitdescript; the list is empty when
    /// none match.
    /// </summary>
    public List<AIInstrument> GetContentTypeAIInstrument(ContentType _contentType)
    {
        List<AIInstrument> _list = new List<AIInstrument>();
        foreach (var item in instrumentList)
        {
            if (item.Unitdescript == (int)_contentType)
            {
                _list.Add(item);
            }
        }
        return _list;
    }

    /// <summary>
    /// Matches the content row id (ID) instead of Roomenuid, so it finds an instrument only at the
    /// exact level given.
    /// </summary>
    protected AIInstrument FindInstrumentWithTheId(int _contentID)
    {
        AIInstrument _ai = null;
        foreach (var item in instrumentList)
        {
            if (item.ID == _contentID)
            {
                return item;
            }
        }
        return _ai;
    }

    /// <summary>
    /// Expects an instrument for the facility to exist, since the result is used without a null
    /// check.
    /// </summary>
    protected float FindValueInInstrument(int _contnentID, int _effectId)
    {
        AIInstrument _ai = FindAIInstrumentWithRoomId(_contnentID);
        return _ai.GetMyBufferValue(_effectId);
    }

    /// <summary>
    /// A value comes back only when the instrument has exactly one effect entry; a missing
    /// instrument, or zero or several entries, gives 0.
    /// </summary>
    public float FindEffectValueInInstrument(int _contnentID)
    {
        AIInstrument _ai = FindAIInstrumentWithRoomId(_contnentID);
        if (_ai == null)
        {
            return 0;
        }
        if (_ai.bufferDic.Count == 1)
        {
            foreach (var _var in _ai.bufferDic)
            {
                return _var.Value;
            }
        }
        return 0;
    }

    #region 刷新

    /// <summary>
    /// 每12小时或者单次健康值扣除
    /// </summary>
    public virtual void HourToBroadcast(float _h)
    {
        MyGameConfig config = GameProp.Inst.MyGameConfig;
        float _valueD = GameProp.Inst.GetIntervalFinal(MapManagerProp.Inst.GetHealth(), config.healthDownSec, config.healthDownRoom);
        HealthControl(_valueD, false);
    }
    /// <summary>
    /// 场景update调用
    /// </summary>
    public void Update()
    {
        if (!isBuildAchieve)
        {
            return;
        }

        // Walking from the end keeps the remaining indices valid if an entry is removed during the
        // pass.
        for (int i = instrumentList.Count - 1; i >= 0; i--)
        {
            instrumentList[i].Update();
        }

        OnUpdate();
    }
    protected virtual void OnUpdate()
    {

    }

    /// <summary>
    /// 状态切换，重置状态时间
    /// </summary>
    protected virtual void ChangeState()
    {
        stateTime = TimeManager.TimeTime;
    }
    #endregion
    #region 清理部分

    /// <summary>
    /// 是否处于清理状态
    /// </summary>
    public bool IsClean { get; set; }

    /// <summary>
    /// 自然增益或减持状态下耐久系数
    /// </summary>
    public void HealthControl(float _num, bool _isAdd)
    {
        if (!IsHealth)
        {
            return;
        }
        if (_isAdd)
        {
            Health += _num;
        }
        else
        {
            //效果
            Health -= _num * (1 - CardManage.Inst.GetMapEffect(CardMapEffectEnum.cleaningDown)) * (1 - ScienceManage.Inst.GetScienceAttributeNum(ScienceHallEffectEnum.roomHealthFalling)) * TimeManager.Inst.protection;
        }

        Transform _rubbish1 = MapManager.Inst.GetRubbish1(ID);
        Transform _rubbish2 = MapManager.Inst.GetRubbish2(ID);

        // When the first rubbish root exists, the second one is expected as well, since its
        // children are walked without a null check.
        if (_rubbish1 != null)
        {
            bool _isRu = IsRubbish();

            foreach (Transform _t in _rubbish1)
            {
                _t.gameObject.SetActive(_isRu);
            }
            foreach (Transform _t in _rubbish2)
            {
                _t.gameObject.SetActive(_isRu);
            }

            // The first root follows IsRubbish. The second root is only re-evaluated while the
            // room is dirty, but its children are hidden whenever the room is clean.
            _rubbish1.gameObject.SetActive(_isRu);

            if (_isRu)
            {
                bool _isshow = IsRubbish2();
                _rubbish2.gameObject.SetActive(_isshow);
            }
        }
    }


    /// <summary>
    /// 清理结束时判断是否可以补充状态值
    /// </summary>
    public void CleanEnd(bool _isOver, float _addHealth)
    {
        if (_isOver)
        {
            Health += _addHealth;
        }
        IsClean = false;
    }

    /// <summary>
    /// 脏污1
    /// </summary>
    public bool IsRubbish()
    {
        // Health 650 on a built room with health counts as dirty; 701 does not.
        return Health <= 700 && IsHealth && isBuildAchieve;
    }
    /// <summary>
    /// 脏污2
    /// </summary>
    public bool IsRubbish2()
    {
        // Checks health alone; HealthControl calls it only after IsRubbish is true, so 250 shows
        // both rubbish levels.
        return Health <= 300;
    }

    #endregion
}
