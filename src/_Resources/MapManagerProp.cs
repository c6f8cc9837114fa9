using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A plain class rather than a component; its one shared instance is reached through Inst, and all
/// state lives in the instance fields below.
/// </summary>
public class MapManagerProp
{
    /// <summary>
    /// The instance is taken from the generic Singleton holder when the class is first used, so
    /// static callers and Inst-qualified calls inside the class hit the same object.
    /// </summary>
    public static readonly MapManagerProp Inst = Singleton<MapManagerProp>.Inst;

    /// <summary>
    /// Read through GameProp on every access rather than cached, so the current game config is
    /// always used.
    /// </summary>
    MyGameConfig config => GameProp.Inst.MyGameConfig;

    /// <summary>
    /// Runtime rooms keyed by their 1-based table ID. Only the private three-argument AddBaseRoom
    /// adds to it, and it ignores an ID that is already present.
    /// </summary>
    Dictionary<int, BaseRoom> baseRoomDic = new Dictionary<int, BaseRoom>();
    /// <summary>
    /// The same room objects grouped by facility type. GetRoomIDs and GetRooms index it directly,
    /// so asking for a type with no registered room throws KeyNotFoundException.
    /// </summary>
    Dictionary<MapFacilityEnum, List<BaseRoom>> baseRoomTypeDic = new Dictionary<MapFacilityEnum, List<BaseRoom>>();
    /// <summary>
    /// Filled only when a new map is built: [0] is the first table row belonging to the current
    /// map's Home, [1] the last, [2] the row count.
    /// </summary>
    int[] tableMArray = new int[3];
    /// <summary>
    /// One Map per entry; GetMapCurrent selects the entry at (int)currentMap, and the whole list is
    /// what gets serialized.
    /// </summary>
    List<Map> mapUnlock = new List<Map>();
    public Dictionary<int, BaseRoom> BaseRoomDic => baseRoomDic;
    MainMapEnum currentMap;
    /// <summary>
    /// Set to true only on the path that builds a fresh map, so other code can tell a first-time
    /// camp from a restored one.
    /// </summary>
    public bool isCreatFirest;

    /// <summary>
    /// CreatMap must come first because the progress update and daily paper start may read map data
    /// that only exists afterwards.
    /// </summary>
    public void Start()
    {
        CreatMap();
        UIMainProp.Inst.LoginAmountProgress(0.7f);
        DailyPaperManager.Inst.Start();
    }
    public int CurrentMapID() { return (int)currentMap; }
    /// <summary>
    /// Two paths: with saved JSON it restores the maps, refreshes each room's facility lists from
    /// the table and returns early; without it, it builds a new Map from config and table rows and
    /// saves it.
    /// </summary>
    void CreatMap()
    {
        //读表中MapID
        string readJson = ReadWrite.Inst.MapDate.Read(false); //脏数据页面上要求不清理此数据

        DebugGame.LogError("营地：账号存在历史信息" + readJson);

        RoomInfo[] rooms;
        int arraySize;
        int facId;
        if (!string.IsNullOrEmpty(readJson))
        {
            // SetMapDateJson replaces mapUnlock, so GetMapCurrent below returns the restored map,
            // whose AI car JSON is then handed to AIManager.
            SetMapDateJson(readJson);
            AIManager.Inst.ReadAICarJson(GetMapCurrent().attribute.aiCarJson);
            //读存档中数据

            rooms = GetMapCurrent().facilities.rooms;

            DebugGame.LogError("注册设施表" + rooms.Length + "   " + RoomReader.dataCount);
            // Bounded by both the table size and the saved room count. Saved rooms[i] is paired
            // with table row i+1, so a save with fewer rooms than the table refreshes only the
            // rooms it has.
            for (int i = 0; i < RoomReader.dataCount && i < rooms.Length;i++) {
                RoomInfo r = rooms[i];
                //从表中比对 设施数量 
                List<int> ss = PublicFunction.SplitStringToInt(RoomReader.Lookup(i+1).RoomContent, ';');
                DebugGame.Log("注册"+i+"   "+ss.Count+"  "+r.id+"  "+r.isUnlock);
                //从存档中得到 设施数量
                arraySize = (int)ss.Count;
                // The array sizes come from the current table, not from the save, so a room picks
                // up facility slots added to the table.
                r.Set_AllContent_Facid(arraySize);
                r.Set_AllContent_IconIndex(arraySize);
                for (int j = 0; j < arraySize; ++j)
                {
                      facId = ss[j];
                    r.Set_AllContent_Facid(j, facId);
                }

                //  AI
                foreach (var level in  r.allContent_Level)
                {
                    // Only positive saved levels are re-applied; level 0 entries are left as they
                    // are.
                    if (level > 0)    r.AllContent_Level_Assignment(level);
                }
               
            }

            // Each saved room is offered for registration, but AddBaseRoom(RoomInfo) returns null
            // for locked rooms, so only unlocked ones enter the dictionaries.
            for (int i = 0; i < rooms.Length; ++i)
            {
                AddBaseRoom(rooms[i]);
            }
            // On both paths the map's money is overwritten with the player's coin value rather
            // than kept from the map save.
            ControlMapMoney(PlayerProp.Inst.Coin);
            BattleProp.Inst.GetzombieStrengthValue();
            // The hired flag is kept in separate storage and copied back into the restored
            // attribute only when it reads 1.
            if(ReadWrite.Inst.HasHired.Read(false)==1) Inst.GetAttribute().hashired = 1;
            return;
        }


        // New-map path: starting attributes come from config arrays. startMap indices 0 to 5 are
        // health, contact, noise, resources, processed resources and zombie-wave probability.
        isCreatFirest = true;
        Map newMap = new Map();
        newMap.attribute = new MapAttribute();

        // The starting clock value is whatever TimeManager returns for 20f.
        newMap.attribute.curTime = TimeManager.Inst.SetTimeMap(20f);
        newMap.attribute.morale = config.moraleRange[0];

        newMap.attribute.health = config.startMap[0];
        newMap.attribute.contact = config.startMap[1];
        newMap.attribute.noise = config.startMap[2];
        newMap.attribute.resources = config.startMap[3];
        newMap.attribute.processedResources = config.startMap[4];
   
        newMap.attribute.fitness = config.initialAttributes[0];
        newMap.attribute.feedDegree = config.initialAttributes[1];
        newMap.attribute.mood = config.initialAttributes[2];
        newMap.attribute.mealsQueue = OtherStr.start.ToString();
        newMap.attribute.dogVitality = "1000,1000,1000,1000";//狗舍4个位置的初始活力（AIDog满活力1000）
        newMap.attribute.zWaveProbability = config.startMap[5];
        int startID = 0;

        //找到当前设施总数
        for (int i = 1; i <= RoomReader.dataCount; ++i)
        {
            if (RoomReader.Lookup(i).Home == (int)currentMap + 1)
            {
                // The zero check lets only the first matching row set the start index.
                if (tableMArray[0] == 0)
                {
                    tableMArray[0] = startID = i;
                }
            }
            else if (startID != 0)
            {
                tableMArray[1] = i - 1;
                tableMArray[2] = tableMArray[1] - tableMArray[0] + 1;
                break;
            }
      
            if(i == RoomReader.dataCount)
            {
                tableMArray[1] = i;
                tableMArray[2] = tableMArray[1] - tableMArray[0]+1;
            }
        }

        newMap.facilities = new MapFacilities();
        // The array length is the block size, while the fill loop writes rooms[i] starting at
        // i=tableMArray[0]-1. Room index is table ID minus one, the same mapping
        // GetMapRoomNumerical uses.
        newMap.facilities.rooms = new RoomInfo[tableMArray[2]];
        //创建基础设施数据

        for (int i = tableMArray[0] - 1; i < tableMArray[1]; ++i)
        {
            RoomInfo r = newMap.facilities.rooms[i] = new RoomInfo();
            List<int> ss = PublicFunction.SplitStringToInt(RoomReader.Lookup(i+1).RoomContent, ';');
            arraySize = (int)ss.Count;
            r.id = i + 1;
            r.Set_AllContent_Facid(arraySize);
            r.allContent_Level = new int[arraySize];
            r.Set_AllContent_IconIndex(arraySize);
            for (int j = 0; j < arraySize; ++j)
            {
                r.Set_AllContent_Facid(j, ss[j]);
            }
        }
        //解锁初始roomid
        mapUnlock.Add(newMap);
        // Both lookups are cleared so the new map starts with only its free rooms registered.
        baseRoomDic.Clear();
        baseRoomTypeDic.Clear();
        for (int i = tableMArray[0]; i <= tableMArray[1]; ++i)
        {
            Room r = RoomReader.Lookup(i);
            // Rooms with no unlock prerequisite and a zero price are registered at once as
            // starting rooms.
            if (r.UnlockPre == 0 && r.UnlockPrice == 0)
                AddBaseRoom(i, r);
        }

        ControlMapMoney(PlayerProp.Inst.Coin);
        DebugGame.Log("营地：" + mapUnlock.Count + " 初始地图：  " + GetMapDateJson());
        BattleProp.Inst.GetzombieStrengthValue();
		// The freshly built map is saved right away, so the next launch takes the restore path.
		WriteMapDateJson();

    }

    /// <summary>
    /// 开启新房间时涉及新房间的继承人创建的逻辑
    /// </summary>
    BaseRoom GetBaseRoom(int _type,int _i=0)
    {
        BaseRoom room = null;
        //基础设施类型 
        switch (_type)
        {
            case 1: room = new DoorRoom(); onlyRoomID[7] = _i; break;//大门
            case 2: room = new TowerRoom(); break;//塔防
            case 3: room = new QuestTeamRoom(); break;//考察团
            case 4: room = new WarehouseRoom(); onlyRoomID[2] = _i; break;//仓库
            case 5: room = new DayDormitoryRoom(); onlyRoomID[5] = _i; break;//白天宿舍   
            case 6: room = new DayRoom(); break;//白天室外
            case 7: room = new NightDormitoryRoom(); onlyRoomID[4] = _i; break;//夜间宿舍   
            case 8: room = new NightRoom(); break;//夜间室外

            case 9: room = new DiningRoom(); break;//餐厅
            case 10: room = new KennerRoom(); onlyRoomID[6] = _i; break;//犬舍
            case 11: room = new GuardRoom(); break;//守卫处
            case 12: room = new HospitalRoom();onlyRoomID[1] = _i;  break;//医务室
            case 13: room = new CleaningRoom(); break;//清洁房
            case 14: room = new BuildTeamRoom(); onlyRoomID[3] = _i; break;//建造团
            case 15: room = new BunkerRoom(); onlyRoomID[0] = _i; break;//防空洞
            case 16: room = new ElectricRoom(); break;//发电站
            case 17: room = new WaterRoom(); break;//制水所
            default: room = new BaseRoom();break;
        }
        return room;
    }

    /// <summary>
    /// Throws if mapUnlock is empty, which is the state before CreatMap has run.
    /// </summary>
    public Map GetMapCurrent() { return mapUnlock[(int)currentMap]; }
    /// <summary>
    /// Averages health, mood, feed degree and fitness and scales by 1/1000. Example: 800, 600, 700
    /// and 900 sum to 3000, giving 3000/4000 = 0.75.
    /// </summary>
    public float OperatingAverage()
    {
        float capacity = 0;
        capacity = (GetHealth()
            + AIManager.Inst.Mood
            + AIManager.Inst.FeedDegree
            + AIManager.Inst.Fitness) / 4000;
        DebugGame.LogError("当前尸潮概率_____卫生:" + GetHealth() + "_____心情:" + AIManager.Inst.Mood + "_____饱食度:" + AIManager.Inst.FeedDegree + "_____健康:" + AIManager.Inst.Fitness + "_____平均值:" + capacity);
        return capacity ;
    }
    public float GetHealth() {
        return GetAttribute().health;
    }
    /// <summary>
    /// Negative stored noise is reported as 0; contact below is clamped the same way.
    /// </summary>
    public float GetNoise() { return Mathf.Max(GetAttribute().noise,0); }
    public float GetContact() { return Mathf.Max(GetAttribute().contact, 0); }
    public int GetMapZombieStrength()
    {
        return 0;
    }
    public int GetMapLevel() { return (int)currentMap + 1; }
    public MapAttribute GetAttribute() { return GetMapCurrent().attribute; }
    /// <summary>
    /// _id is the 1-based table ID, so ID 1 reads rooms[0].
    /// </summary>
    public RoomInfo GetMapRoomNumerical(int _id)
    {
        return GetMapCurrent().facilities.rooms[_id - 1];
    }


    /// <summary>
    /// Returns null for an ID that was never registered, instead of throwing.
    /// </summary>
    public BaseRoom GetRoom(int _roomID)
    {
        BaseRoom br = null;
        baseRoomDic.TryGetValue(_roomID, out br);
        return br;
    }
    /// <summary>
    /// Linear scan in dictionary order; returns the first room of that type, or -1 when there is
    /// none.
    /// </summary>
    public int GetRoomID(MapFacilityEnum _type)
    {
        foreach (var item in baseRoomDic)
        {
            if (item.Value.Type == (int)_type)
                return item.Value.ID;
        }
        return -1;
    }
    public BaseRoom GetWorkRoom(MapFacilityEnum _enum)
    {
        foreach (var item in baseRoomDic)
        {
            if (item.Value.Type == (int)_enum)
                return item.Value;
        }
        return null;
    }
    /// <summary>
    /// 获取可用造时间的房间个数
    /// </summary>
    public int GetBuildRoomNum()
    {
        int num = 0;
        foreach (var item in baseRoomDic)
        {
            BaseRoom baseRoom = item.Value;
            if (baseRoom == null)
            {
                continue;
            }
            if (baseRoom.isBuildAchieve && RoomReader.Lookup(baseRoom.ID).UnlockPrice>0 )
            {
                num++;
            }
        }
        return num;
    }
    public List<int> GetRoomIDs(MapFacilityEnum _type)
    {
        List<int> temp = new List<int>();
        List<BaseRoom> t = baseRoomTypeDic[_type];
        for (int i = 0; i < t.Count; i++)
        {
            temp.Add(t[i].ID);
        }
        return temp;
    }
    /// <summary>
    /// Returns a new list so callers can extend it without changing baseRoomTypeDic;
    /// GetAllDormitoryRoom depends on this.
    /// </summary>
    public List<BaseRoom> GetRooms(MapFacilityEnum _type)
    {
        List<BaseRoom> temp = new List<BaseRoom>();
        List<BaseRoom> t = baseRoomTypeDic[_type];
        for (int i = 0; i < t.Count; i++)
        {
            temp.Add(t[i]);
        }
        return temp;
    }

    /// <summary>
    /// An unset slot holds 0, and GetRoom(0) then finds nothing, so the getter returns null. The
    /// hospital getter checks for 0 explicitly first.
    /// </summary>
    public BunkerRoom GetBunkerRoom()
    {
        return GetRoom(onlyRoomID[0]) as BunkerRoom;
    }

    public HospitalRoom GetHospitalRoom()
    {
        if (onlyRoomID[1] == 0) return null;
        return GetRoom(onlyRoomID[1]) as HospitalRoom;
    }
    public WarehouseRoom GetWarehouseRoom()
    {
        return GetRoom(onlyRoomID[2]) as WarehouseRoom;
    }
    public BuildTeamRoom GetBuildingRoom()
    {
        return GetRoom(onlyRoomID[3]) as BuildTeamRoom;
    }
    public NightDormitoryRoom GetNightDormitoryRoom()
    {
        return GetRoom(onlyRoomID[4]) as NightDormitoryRoom;
    }
    public DayDormitoryRoom GetDayDormitoryRoom()
    {
        return GetRoom(onlyRoomID[5]) as DayDormitoryRoom;
    }
    public DoorRoom GetDoorRoom()
    {
        return GetRoom(onlyRoomID[7]) as DoorRoom;
    }
    public KennerRoom GetKennerRoom()
    {
        return GetRoom(onlyRoomID[6]) as KennerRoom;
    }
    /// <summary>
    /// Filled only by GetBaseRoom; the slot layout is listed on that method.
    /// </summary>
    int[] onlyRoomID = new int[8];
    public void WriteMapDateJson()
    {
        ReadWrite.Inst.MapDate.Write(GetMapDateJson());
    }
    /// <summary>
    /// Copies mapUnlock into a Maps wrapper because JsonUtility serializes objects, not bare lists.
    /// </summary>
    string GetMapDateJson()
    {
        Maps m = new Maps();
        m.map = new Map[mapUnlock.Count];
        for (int i = 0; i < mapUnlock.Count; i++)
        {
            m.map[i] = mapUnlock[i];
        }
        return JsonUtility.ToJson(m);
    }
    /// <summary>
    /// Rebuilds mapUnlock from JSON. Electricity and water are zeroed so they can be recomputed at
    /// runtime. dayNum and checkpointID take the larger of the saved and separately stored values
    /// and write that back, so both agree. Example: save says day 5, storage says 7, both become 7.
    /// </summary>
    public void SetMapDateJson(string _json)
    {
        Maps m = JsonUtility.FromJson<Maps>(_json);
        mapUnlock.Clear();
        for (int i = 0; i < m.map.Length; i++)
        {
            Map map = m.map[i];
            //电和水的数值不从存档中读取  
            map.attribute.electricty = map.attribute.electrictyMax = map.attribute.water = map.attribute.waterMax = 0;
            mapUnlock.Add(map);
            //两个新字段
           map.attribute.dayNum= Mathf.Max(ReadWrite.Inst.DayNum.Read(false), map.attribute.dayNum);
            ReadWrite.Inst.DayNum.Write(map.attribute.dayNum);

           map.attribute.checkpointID= Mathf.Max(ReadWrite.Inst.CheckpointID.Read(false), map.attribute.checkpointID);
            ReadWrite.Inst.CheckpointID.Write(map.attribute.checkpointID);
        }


    }
    //获取关卡的配置(5:11)
    public CampDate GetCurrentCampDate()
    {
        // The camp config row is keyed by map level, which is currentMap+1.
        return CampDateReader.Lookup(GetMapLevel());
    }

    /// <summary>
    /// Room IDs 1, 2 and 3 return true; every other ID returns false.
    /// </summary>
    public bool IsAmbientLight(int _roomID)//获取室内 室外
    {
        
        return _roomID < 4;
    }

    #region 器材库
    public Dictionary<  int, List<AIInstrument>> InstrumentDict = new Dictionary<int, List<AIInstrument>>(); //器械不属于地图属性或设施
    /// <summary>
    /// Returns the registered count for the type, or 0 with an error log when the type has no
    /// entry.
    /// </summary>
    public int GetInstrumentNum(int _typeId)
    {
        if (InstrumentDict.ContainsKey(_typeId))
        {
            return InstrumentDict[_typeId].Count;
        }
        else
        {
            DebugGame.LogError("字典中不存在该器械");
            return 0;
        }
    }
    /// <summary>
    /// Hands out the first instrument whose IsOn is false and switches it on before returning it,
    /// so repeated calls claim different instruments. Returns null when all are on or the type is
    /// unknown.
    /// </summary>
    public AIInstrument GetRestInstrument(int _typeId)
    {
        if (InstrumentDict.ContainsKey(_typeId))
        {
            for (int i = 0; i < InstrumentDict[_typeId].Count; i++)
            {
                var tempValue = InstrumentDict[_typeId][i];
                if (tempValue.IsOn == false)
                {
                    tempValue.SetIsOn(true);
                    return tempValue;
                }
            }
            DebugGame.LogError("未存在剩余");
            return null;
        }
        else
        {
            DebugGame.LogError("字典中不存在该器械");
            return null;
        }
    }
    #endregion



    #region AI上岗


    /// <summary>
    /// 存储tower的roomId 
    /// </summary>
    List<int> roomTowerIds;
    /// <summary>
    /// Built lazily on first access and never refreshed, so tower rooms registered after the first
    /// call are not seen by the tower methods.
    /// </summary>
    List<int> RoomTowersIds
    {
        get
        {
            if (roomTowerIds == null)
            {
                roomTowerIds = GetRoomIDs(MapFacilityEnum.tower);
            }
            return roomTowerIds;
        }
    }
    int towerIndex;
    /// <summary>
    /// Round-robin search over tower rooms. Each attempt asks the room at towerIndex, then advances
    /// the index, which persists between calls. Example with two rooms and index 0: room 0 is
    /// checked and the index becomes 1; if room 0 had nothing, room 1 is checked and the index
    /// returns to 0.
    /// </summary>
    public AITower TryGetTower()
    {
        AITower tower = null;
        for (int i = 0; i < RoomTowersIds.Count; i++)
        {
            tower = ForAllTypeTower();
            towerIndex = (towerIndex + 1) % RoomTowersIds.Count;
            if (tower != null)
                break;
        }
        return tower;
    }
    /// <summary>
    /// Tries free towers in a fixed priority: weapon station, then molotov cocktail, then snowball.
    /// Returns null when the room has none of the three.
    /// </summary>
    AITower ForAllTypeTower()
    {
        TowerRoom room = GetRoom(RoomTowersIds[towerIndex]) as TowerRoom;
        AITower tower = null;
        tower = room.GetRestTower(ContentType.WEAPONSTATION);
        if (tower != null)
        {
            return tower;
        }
        tower = room.GetRestTower(ContentType.MOLOTOVCOCKTAIL);
        if (tower != null)
        {
            return tower;
        }
        tower = room.GetRestTower(ContentType.SNOWBALL);
        return tower;       
    }

    /// <summary>
    /// 根据寻路距离 排序
    /// </summary>
    public List<AITower>[] GetAllAITower(bool _isAll, bool _isNeedPeople = true)
    {
        List<AITower>[] temp = new List<AITower>[2];
        //reverse
        if (_isAll)
        {
            var rm = GetRoom(RoomTowersIds[0]) as TowerRoom;
            if (rm != null)
                temp[0] = rm.GetAITowersInRoom();
            var rm1 = GetRoom(RoomTowersIds[1]) as TowerRoom;
            if (rm != null)
                temp[1] = rm1.GetAITowersInRoom();
        }
        else
        {
            var rm = GetRoom(RoomTowersIds[0]) as TowerRoom;
            if (rm != null)
                temp[0] = rm.GetPeopleAITowersInRoom(_isNeedPeople);
            temp[0].Sort((p1, p2) => p2.ID.CompareTo(p1.ID));
            var rm1 = GetRoom(RoomTowersIds[1]) as TowerRoom;
            if (rm != null)
                temp[1] = rm1.GetPeopleAITowersInRoom(_isNeedPeople);
            temp[1].Sort((p1, p2) => p2.ID.CompareTo(p1.ID));
        }
        return temp;
    }

    /// <summary>
    /// Same selection and sorting as GetAllAITower.
    /// </summary>
    public List<AITower>[] GetAllAITower_Patrol(bool _isAll, bool _isNeedPeople = true)
    {
        List<AITower>[] temp = new List<AITower>[2];
        //reverse
        if (_isAll)
        {
            var rm = GetRoom(RoomTowersIds[0]) as TowerRoom;
            if (rm != null)
                temp[0] = rm.GetAITowersInRoom();
            var rm1 = GetRoom(RoomTowersIds[1]) as TowerRoom;
            if (rm != null)
                temp[1] = rm1.GetAITowersInRoom();
        }
        else
        {
            var rm = GetRoom(RoomTowersIds[0]) as TowerRoom;
            if (rm != null)
                temp[0] = rm.GetPeopleAITowersInRoom(_isNeedPeople);
            temp[0].Sort((p1, p2) => p2.ID.CompareTo(p1.ID));
            var rm1 = GetRoom(RoomTowersIds[1]) as TowerRoom;
            if (rm != null)
                temp[1] = rm1.GetPeopleAITowersInRoom(_isNeedPeople);
            temp[1].Sort((p1, p2) => p2.ID.CompareTo(p1.ID));
        }
        return temp;
    }
    /// <summary>
    /// Sums TowerNum over every cached tower room; each ID must resolve to a TowerRoom.
    /// </summary>
    public int TowerNum()
    {
        int num = 0;
        for (int i = 0; i < RoomTowersIds.Count; i++)
        {
            num += (GetRoom(RoomTowersIds[i]) as TowerRoom).TowerNum;
        }
        return num;
    }

    /// <summary>
    /// 根据寻路距离 排序
    /// </summary>
    public List<AIExplorationEquipment>[] GetAllAIExplorationEquipment()
    {
        List<int> temp = GetRoomIDs(MapFacilityEnum.questTeam);
        for (int i = 0; i < temp.Count - 1; i++)
        {
            for (int j = i + 1; j < temp.Count; j++)
            {
                if (temp[i] > temp[j])
                {
                    int num = temp[i];
                    temp[i] = temp[j];
                    temp[j] = num;
                }
            }
        }
        List<AIExplorationEquipment>[] result = new List<AIExplorationEquipment>[2];
        for (int i = 0; i < temp.Count; i++)
        {
            var rm = GetRoom(temp[i]) as QuestTeamRoom;
            result[i] = rm.GetAllRestExplorationEquipment();
        }
        return result;
    }
    /// <summary>
    /// Same ordering as GetAllAIExplorationEquipment, but collects equipment already in use.
    /// </summary>
    public List<AIExplorationEquipment>[] GetAllAIExplorationEquipment_Used()
    {
        List<int> temp = GetRoomIDs(MapFacilityEnum.questTeam);
        for (int i = 0; i < temp.Count - 1; i++)
        {
            for (int j = i + 1; j < temp.Count; j++)
            {
                if (temp[i] > temp[j])
                {
                    int num = temp[i];
                    temp[i] = temp[j];
                    temp[j] = num;
                }
            }
        }
        List<AIExplorationEquipment>[] result = new List<AIExplorationEquipment>[2];
        for (int i = 0; i < temp.Count; i++)
        {
            var rm = GetRoom(temp[i]) as QuestTeamRoom;
            result[i] = rm.GetAllExplorationEquipment_Used();
        }
        return result;
    }
    /// <summary>
    /// Returns the first free equipment of the lowest-ID quest room that has any; the inner loop
    /// returns at its first element, or null when nothing is free.
    /// </summary>
    public AIExplorationEquipment TryGetExplorationEquipment()
    {
        List<AIExplorationEquipment>[] temp = GetAllAIExplorationEquipment();
        for (int i = 0; i < temp.Length; i++)
        {
            if (temp[i] != null)
            {
                for (int j = 0; j < temp[i].Count; j++)
                {
                    return temp[i][j];
                }
            }
        }

        return null;
    }
    #endregion

    /// <summary>
    /// 获取塔防等级的总和
    /// </summary>
    /// <returns></returns>
    public int GetCampTowerLevel()
    {
        int towerLevelNum = 0;
        var temp = Inst.GetAllAITower(true);
        for (int i = 0; i < temp.Length; i++)
        {
            for (int j = 0; j < temp[i].Count; j++)
            {
                towerLevelNum += TRoomcontentReader.Lookup(temp[i][j].ID).Menulevel;
            }
        }
        return towerLevelNum;
    }
    bool hasAllTowerLv8;
    /// <summary>
    /// Latches: once the summed tower level has reached 8, it stays true even if later sums are
    /// lower.
    /// </summary>
    public bool IsAllTowerLv8()
    {
        if (!hasAllTowerLv8 && GetCampTowerLevel() >= 8)
        {
            hasAllTowerLv8 = true;
        }
        return hasAllTowerLv8;
    }
    /// <summary>
    /// Sums the Menulevel of every door plank; 5 or more counts as reached.
    /// </summary>
    public bool IsAllDoorLv2()
    {
        int doorLev = 0;
        foreach (var plank in GetDoorRoom().GetDoorPlanks())
        {
            doorLev += plank.Menulevel;
        }
        DebugGame.Log("check guide IsAllDoorLv2 " + doorLev);
        if (doorLev < 5) return false;
        return true;
    }
    /// <summary>
    /// 假数值
    /// </summary>
    /// <returns></returns>
    public float GetCampCleaness()
    {
        return GetMapCurrent().attribute.health;
    }
    /// <summary>
    /// 假数值
    /// </summary>
    /// <returns></returns>
    public float GetCampFoodness()
    {
        return 0;
    }

    public LowData lowData;
    public bool isCorrection;//修正指引存档,将存档调回1-5.
    /// <summary>
    /// Runs only when isCorrection is set. It copies the guide JSON kept on the map attribute back
    /// into guide storage and reloads GuideManager from it.
    /// </summary>
    public void CorrectionData()
    {
        if (!isCorrection) return;
        string str = GetAttribute().guideJson;
        if (!string.IsNullOrEmpty(str))
        {
            ReadWrite.Inst.GuideData.Write(str);
            GuideManager.Inst.GetGuideData(str);
        }
    }
    #region 维修1 
    /// <summary>
    /// Skipped while the repairman is building. Otherwise it takes the first door needing repair,
    /// then the first roadblock, sets the AI to repair and returns that target. Returns null when
    /// nothing needs work.
    /// </summary>
    public int[] RepairManTryGetWorkTarget(AIRepairman _ai)
    {
        int[] repringMan = new int[3];
        List<int> doors = GetRoomIDs(MapFacilityEnum.door);
        if (_ai.WorkState != WorkState_AIRepairman.build)
        {
            for (int i = 0; i < doors.Count; i++)
            {
                int[] repringMan1 = (GetRoom(doors[i]) as DoorRoom).TryGetDoorRoomNeedRepairing(_ai);
                if (repringMan1 != null)
                {
                    _ai.workState = WorkState_AIRepairman.repair;
                    return repringMan1;
                }
            }
            for (int i = 0; i < doors.Count; i++)
            {
                int[] repringMan1 = (GetRoom(doors[i]) as DoorRoom).TryGetRoadblockNeedRepairing(_ai);
                if (repringMan1 != null)
                {
                    _ai.workState = WorkState_AIRepairman.repair;
                    return repringMan1;
                }
            }
        }
        return null;
    }
    #endregion

    #region 金钱
    /// <summary>
    /// Returns true when the stored marker string is empty or contains none of checkpoint,
    /// prosperity or nextday; returns false if any of these appears.
    /// </summary>
    public bool Check_Comment()
    {
        //不弹框
        string _str = GetAttribute().hascommentui;
        if (string.IsNullOrEmpty(_str))
        {
            return true;
        }
        else
        {
            //弹框
            if (_str.Contains("checkpoint") || _str.Contains("prosperity") || _str.Contains("nextday"))
            {
                return false;
            }
            return true;
        }
    }
    public float GetMapMoney() { return GetMapCurrent().attribute.money; }
    public bool IsExpendMoney(float _money) { return GetMapCurrent().attribute.money >= _money; }
    /// <summary>
    /// Adds or subtracts with no bounds check (callers can use IsExpendMoney first), refreshes the
    /// diamond UI, and does not save.
    /// </summary>
    public float ControlMapMoney(float _money, bool _isAdd)
    {
        if (_isAdd)
            GetMapCurrent().attribute.money += _money;
        else
            GetMapCurrent().attribute.money -= _money;
        DebugGame.Log("金钱结算 钻石");
        GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event((int)Refreash_UIMain.diamond));
        return GetMapMoney();
    }

    /// <summary>
    /// Sets money to an absolute value instead of adjusting it; CreatMap uses this to copy in the
    /// player's coin count.
    /// </summary>
    public void ControlMapMoney(float _money)
    {
        GetMapCurrent().attribute.money = _money;
        DebugGame.Log("金钱结算 钻石 "+_money);
        GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event((int)Refreash_UIMain.diamond));
    }

    public void ControlMapAwardCoupon(int _awardCoupon)
    {
        GetMapCurrent().attribute.awardCoupon = _awardCoupon;
        GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event((int)Refreash_UIMain.awardCoupon));
    }
    #endregion

    /// <summary>
    /// The cleaning fields are runtime state marked NonSerialized; their persistent form is the
    /// cleanQueue string built by SetDateClean.
    /// </summary>
    [NonSerialized] List<int> cleanList = new List<int>();//打扫顺序
    /// <summary>
    /// Maps a room whose cleaning failed to the rubbish index it reached, so GetBaseRoomClean can
    /// hand the room out again.
    /// </summary>
    [NonSerialized] Dictionary<int, int> cleanFailDic = new Dictionary<int, int>();
    [NonSerialized] int cleanSign;//打扫标记
    /// <summary>
    /// Room IDs currently being cleaned; GetBaseRoomClean skips failed rooms listed here.
    /// </summary>
    [NonSerialized] public List<int> cleanRooming = new List<int>();//true正在打扫   false  未打扫
    /// <summary>
    /// 计算士气值
    /// </summary>
    public void AverageAttribute()
    {
        float num = 0;
        float sun = 0;
        foreach (var item in baseRoomDic)
        {
            BaseRoom br = item.Value;
            if (br.IsHealth)
            {
                sun += br.Health;
                num++;
            }
        }
        float classBonus = GameProp.Inst.byThen2;
        float moraleNum = GetMorale();            //启用幼儿园 优化士气
        DebugGame.Log("士气值：初始" + moraleNum);
        float moraleNum2 = moraleNum + (((float)(AIManager.Inst.Fitness) * 0.02f + (float)(AIManager.Inst.FeedDegree) * 0.03f + (float)(AIManager.Inst.Mood) * 0.05f) - moraleNum) * classBonus;
        DebugGame.Log("士气值： 健康" + AIManager.Inst.Fitness
            + " 饱食度" + AIManager.Inst.FeedDegree
            + "  心情" + AIManager.Inst.Mood);
        GetMapCurrent().attribute.morale = Mathf.Min(moraleNum2, config.moraleRange[1]);
        // Pushes the new morale to the towers, refreshes the zombie wave and saves.
        BattleProp.Inst.SetMoralTower(GetMorale());
        //刷新尸潮
        AIManager.Inst.ChangeZombie();
        WriteMapDateJson();

    }
    /// <summary>
    /// These public fields keep the intermediate values from the last GetProfitPerHour call.
    /// </summary>
    public float ResMultiplier1;
    public float ResTeamMax;
    public float WarehouseUpper;
    public float ResConvertedAll;
    public float End_ProfitPerHour;
    /// <summary>
    /// 获取每小时临时资源产量 = 考察团采集速度*个数 和仓库升级上限     ;;;每小时
    /// </summary>
    /// <returns></returns>
    public float GetProfitPerHour()
    {
        float num=0;
        float num1 = 0;

        float num2 = 0;
        float ResourceConversion = 0;
        foreach (var roomID in GetRoomIDs(MapFacilityEnum.questTeam))
        {
            QuestTeamRoom qt = GetRoom(roomID) as QuestTeamRoom;
            if (qt.PeopleNumber > 0)
            {                
                num +=qt.ResourcesOnce;
                num1 += qt.ResourcesOnce1;
                num2 +=qt.ResourcesMax;                
            }
        }
         ResourceConversion = GetWarehouseRoom().WarehouseUpper;
        // This local hides the field of the same name; it is copied into the field through this a
        // few lines below.
        float ResConvertedAll = GetWarehouseRoom().ResConvertedAll * 24;
        ResMultiplier1 = num;
        ResTeamMax = num2;
         WarehouseUpper = ResourceConversion;
         this.ResConvertedAll = ResConvertedAll;       

        float num3 = Mathf.Min( Mathf.Min(
            Mathf.Min(num, num2), WarehouseUpper), 
            ResConvertedAll) * (0.5f * GameProp.Inst.byThen);
        UIEffectManager.Inst.SetWareHouse();
        return num3;
    }

    /// <summary>
    /// 获取每分钟临时资源产量 = 考察团采集速度*个数 和仓库升级上限
    /// </summary>
    /// <returns></returns>
    public float GetProfitPerMinutes()
    {
        // Multiplies by 0.0167, about 1/60, to turn the hourly figure into a per-minute one.
        return GetProfitPerHour() * 0.0167f;
    }

    #region 临时资源
    public float GetMapProcessedResources() { return GetMapCurrent().attribute.processedResources; }
    public bool IsExpendProcessedResources(float _value) { return GetMapCurrent().attribute.processedResources >= _value; }
    /// <summary>
    /// Adding caps the total at the warehouse limit. Subtracting first cuts the current value down
    /// to that limit, then subtracts with no lower bound. Both update the warehouse bookkeeping,
    /// refresh the warehouse UI and save.
    /// </summary>
    public float ControlMapProcessedResources(float _value, bool _isAdd)
    {
        if (_isAdd)
        {
            GetMapCurrent().attribute.processedResources = Mathf.Min(GetMapCurrent().attribute.processedResources + _value, GetWarehouseRoom().WarehouseUpper);
            GetWarehouseRoom().TemporaryResourcesStorage(_value);
        }
        else
        {
            GetMapCurrent().attribute.processedResources = Mathf.Min(GetMapCurrent().attribute.processedResources, GetWarehouseRoom().WarehouseUpper);
            GetMapCurrent().attribute.processedResources -= _value;
            GetWarehouseRoom().TemporaryResourcesConsumption(_value);
        }
        UIEffectManager.Inst.SetWareHouse();
        WriteMapDateJson();
        DebugGame.Log("临时资源值：" + GetMapCurrent().attribute.processedResources + ":" + _value);
        return GetMapProcessedResources();
    }
    /// <summary>
    /// When guide timeline 14 is not done, the chip area is flagged unlocked before guide 14
    /// starts, so the area is open when the guide begins.
    /// </summary>
    public void ReturnDiscoveryTeam()
    {
        if (!GuideProp.Inst.Check_Timeline(14))
        {
            DebugGame.LogError("TODO：跳转引导  芯片引导");
            //区域前置解锁 先于引导
            UIProp.Inst.IsUnlockChip2 = true;
            GuideManager.Inst.EnterGuideOnce(14);
        }
    }
    #endregion
    #region 资源
    public double GetMapResources() { return GetMapCurrent().attribute.resources; }
    public bool IsExpendResources(float _value) { return GetMapCurrent().attribute.resources >= _value; }
    /// <summary>
    /// Resources are stored as a double. Adding feeds the seven-day task and reports one-time
    /// tracking points when the total passes 1,000,000 or 10,000,000. Subtracting updates the pig
    /// schedule. With _isJump false the save and UI refresh are skipped, for batched changes.
    /// </summary>
    public double ControlMapResources(float _value,
        bool _isAdd = true,
        bool _isJump=true
        )
    {
        if (_isAdd)
        {
            GetMapCurrent().attribute.resources += _value;
            //7的任务
            ActivitySevenDayProp.Inst.TaskJudgment(ActivitySevenDayProp.TaskType.type9, (int)_value);
            double a = GetMapCurrent().attribute.resources;
            if (a > 10000000)
            {
                SDKManager.inst.BuryThePointOnce(1064);
            }
            else if (a > 1000000)
            {
                SDKManager.inst.BuryThePointOnce(1063);
            }
        }
        else
        {
            GetMapCurrent().attribute.resources -= _value;
            //集齐星星领取限时钻石的任务
            DiamondPigProp.Inst.UpdatePigSchedule((int)_value);
        }
        DebugGame.Log("资源值：" + GetMapCurrent().attribute.resources + ":" + _value);
        if (_isJump)
        {
            WriteMapDateJson();
            GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event((int)Refreash_UIMain.resources));
        }
        return GetMapResources();
    }
    #endregion
    #region 属性
    /// <summary>
    /// Noise and contact are rebuilt as plain sums over all rooms. Health moves toward the average
    /// of staff and room health at rate byThen2. Example: health 50; staff total 300 over 3 and
    /// rooms 200 over 2 average 100; with byThen2 0.2 the result is 60.
    /// </summary>
    public void UpdateAttribute()
    {
        MapAttribute attr = GetAttribute();
        attr.noise = 0;    
        attr.contact = 0;
        float health=0;
        int healthNum = 0;
        foreach (var item in baseRoomDic)
        {
            BaseRoom br=item.Value;
            attr.contact += br.Contact;
            attr.noise += br.Noise;
            if (br.IsHealth)
            {
                health+= br.Health;
                healthNum++;
            }
        }
        DebugGame.Log("AI刷新属性后置初始值:地图卫生\n初始:" + attr.health + "  员工总卫生:" + AIManager.Inst.Health + "  员工卫生个数:" + AIManager.Inst.HealthNum + "\n  房间总卫生:" + health+"  房间总个数:"+healthNum);
        attr.health = attr.health + ((AIManager.Inst.Health + health) / (AIManager.Inst.HealthNum + healthNum) - attr.health) * GameProp.Inst.byThen2;
        DebugGame.Log("AI刷新属性后置最终值:地图卫生" + attr.health);
        BattleProp.Inst.GetzombieStrengthValue();
    }

    #region 士气
    public float GetMorale() { return GetMapCurrent().attribute.morale; }
    public void ControlMorale(float _value, bool _isAdd)
    {
        // The sign comes from _isAdd, and the result is clamped to the range 0 to moraleRange[1].
        GetMapCurrent().attribute.morale = Mathf.Clamp(GetMapCurrent().attribute.morale + (_isAdd ? 1 : -1) * _value, 0, config.moraleRange[1]);
        GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent((int)Refreash_UIMain.morale));
    }
    #endregion
    #endregion


    #region 设计



    #region 房间 建筑
    /* 房间管理 
     * 计算房间增加的属性
     */

    /// <summary>
    /// 解锁设施  
    /// </summary>
    public bool UnLockBaseRoom(int _i)
    {
        if (GetRoom(_i) != null)
        {
            return true;
        }
        Room r = RoomReader.Lookup(_i);

        BaseRoom baseRoom = AddBaseRoom(_i, r);

        //检查后续建造区域是否可用
        Room r1= RoomReader.Lookup(_i + 1);
        // RoomReader.Lookup may return null past the last row, which is why r1 is checked before
        // use.
        if (r1 != null && MapManager.Inst.MapCreat!=null)
        {
            if (r1.Type == (int)MapFacilityEnum.dormitoryDayRoom ||  r1.Type == (int)MapFacilityEnum.dormitoryNightRoom)
            {
                Inst.RefreshRoomBuildaleState(_i + 1);
            }
        }

        baseRoom.Start(false); //解锁新建建筑自动出现器械
        WriteMapDateJson();
        return true;
    }
    /// <summary>
    /// 如果不可解锁 返回false 和原因  _limit 0钱 1水 2电
    /// </summary>
    public bool IsUnLockBaseRoom(int _i, out List<int> _limit)
    {
        Room r = RoomReader.Lookup(_i);
        List<int> l = new List<int>();
        if (!IsExpendResources(r.UnlockPrice))
            l.Add(0);
        if (!IsEnoughWater(r.WaterConsumption))
            l.Add(1);
        if (!IsEnoughEletricty(r.PowerConsumption))
            l.Add(2);
        _limit = l;
        if (_limit.Count > 0)
            return false;
        return true;
    }
    /// <summary>
    /// Creates the subclass and unlocks it from the table, for new rooms; the RoomInfo overload
    /// below unlocks from save data.
    /// </summary>
    BaseRoom AddBaseRoom(int _i, Room _table)
    {
        BaseRoom room = GetBaseRoom(_table.Type, _i);
        room.Unlock(_i);
        AddBaseRoom(_i:_i, _room:room, _table:_table);
        
        return room;
    }
    /// <summary>
    /// 加载存档数据
    /// </summary>
    BaseRoom AddBaseRoom(RoomInfo info)
    {
        // Locked saved rooms return null and stay out of the dictionaries.
        if (!info.isUnlock) return null;
        int key = info.id;
        Room _table = RoomReader.Lookup(key);
        BaseRoom room = GetBaseRoom(_table.Type, key);
        room.Unlock(info);
        AddBaseRoom(_i: key, _room: room, _table:_table);
        
        return room;
    }
    /// <summary>
    /// Adding a dormitory room sets the owning dormitory's capacity to 2 through onlyRoomID, so the
    /// day or night dormitory must already be registered. Duplicates return before any change.
    /// </summary>
    void AddBaseRoom(int _i,BaseRoom _room, Room _table )
    {
        if (baseRoomDic.ContainsKey(_i)) return;

        MapFacilityEnum type = (MapFacilityEnum)_table.Type;
        if (type == MapFacilityEnum.dormitoryDayRoom)
        {
            GetDayDormitoryRoom().SetMaxPeopleNumber(2);
        }
        else if (type == MapFacilityEnum.dormitoryNightRoom)
        {
            GetNightDormitoryRoom().SetMaxPeopleNumber(2);
        }

        baseRoomDic.Add(_i, _room);
        if (baseRoomTypeDic.ContainsKey(type))
        {
            baseRoomTypeDic[type].Add(_room);
        }
        else
        {
            List<BaseRoom> temp = new List<BaseRoom>();
            temp.Add(_room);
            baseRoomTypeDic.Add(type, temp);
        }
    }

    /// <summary>
    /// 根据类型判断该类型是否解锁
    /// </summary>
    /// <param name="_type"></param>
    /// <returns></returns>
    public bool IsTheTypeNotUnlock(int _type)
    {
        // Returns true when some unlocked room in the current map's saved list has the given table
        // Type, and false otherwise.
        RoomInfo[] roominfos=Inst.GetMapCurrent().facilities.rooms;
        for (int i = 0; i < roominfos.Length; i++)
        {
            if (RoomReader.Lookup(roominfos[i].id) != null &&
                roominfos[i].isUnlock &&
                RoomReader.Lookup(roominfos[i].id).Type == _type)
                return true;
        }
        return false;
    }
    #endregion
    #region 发电站

    public float GetElectricty() { return GetMapCurrent().attribute.electricty; }
    public float GetRemainingElectricty() { return ElectrictyMax() - GetElectricty(); }
    /// <summary>
    /// 发电站
    /// </summary>
    /// <returns></returns>
    public float ElectrictyMax()
    {
        // The stored maximum is scaled by the science bonus; for example, a base of 100 with a
        // bonus of 0.2 gives 120.
        return GetMapCurrent().attribute.electrictyMax * (1f + ScienceManage.Inst.GetScienceAttributeNum(ScienceHallEffectEnum.electricity));
    }
    public void UpgradeElectrictyMax(float _value)
    {
        GetMapCurrent().attribute.electrictyMax += _value;
    }
    public void RefreshElecticty(float _value)
    {
        GetMapCurrent().attribute.electricty += _value;
    }
    public bool IsEnoughEletricty(float _value)
    {
        // A zero request always passes; otherwise used plus requested must not exceed the scaled
        // maximum.
        if (_value == 0)
            return true;
        return GetElectricty() + _value <= ElectrictyMax();
    }

    #endregion
    #region 水源井

    public float GetWater() { return GetMapCurrent().attribute.water; }
  
    #endregion


    #region 制水所
    public float WaterMax()
    {
        // The science-scaled maximum is also multiplied by the water room's storage factor, so a
        // water room must be registered.
        return GetMapCurrent().attribute.waterMax * (1f + ScienceManage.Inst.GetScienceAttributeNum(ScienceHallEffectEnum.amountWater)) * GetWorkRoom(MapFacilityEnum.waterRoom).WaterStorage;
    }   
    public void UpgradeWaterMax(float _value)
    {
        GetMapCurrent().attribute.waterMax += _value;
    }
    public void RefreshWater(float _value)
    {
        GetMapCurrent().attribute.water += _value;
    }
    public bool IsEnoughWater(float _value)
    {
        if (_value == 0)
            return true;
        return GetWater() + _value <= WaterMax();
    }
    public float GetRemainingWater() { return WaterMax() - GetWater(); }
    #endregion

    /// <summary>
    /// 建造房屋消耗电 水
    /// </summary>
    public void Consume_BuildCost(int _roomid)
    {
        Room r = RoomReader.Lookup(_roomid);
        Inst.RefreshElecticty(r.PowerConsumption);
        Inst.RefreshWater(r.WaterConsumption);
    }
    #endregion

    #region 防空洞 战斗
    /// <summary>
    /// Shows the mask, clears the human list of every room, then lets the bunker end the wave.
    /// </summary>
    public void EndResinTide()
    {
        UIManager.Show<UIMask>();
        foreach (var item in baseRoomDic)
        { item.Value.CleanHumanList(); }
        GetBunkerRoom().EndResinTide();
    }
    /// <summary>
    /// test
    /// </summary>
    public Vector3 GetRunArea(Transform _tran,float _x=0.5f,float _y=0.5f)  //存在IOS平台异常bug 应构建模型非材质showFacility   pc无bug 模型错位
    {
        Vector2 area = new Vector2(_tran.localScale.x * _x, _tran.localScale.y * _y);
        return _tran.position + new Vector3(GetRanOnNum(area.x), 0, GetRanOnNum(area.y));
    }
    float GetRanOnNum(float _num)
    {
        return UnityEngine.Random.Range(-_num, _num);
    }

    #endregion

    #region 图标寻找
    /// <summary>
    /// 大门工具属性值
    /// </summary>
    /// <returns></returns>
    public int GetDoorHpMax(out float _hp)
    {
        List<int> doorIds = GetRoomIDs(MapFacilityEnum.door);
        int maxHp = 0;
        _hp = 0;
        for (int i = 0; i < doorIds.Count; i++)
        {
            var room = GetRoom(doorIds[i]) as DoorRoom;
            if (room.HpMax < maxHp || i == 0)
            {
                maxHp = (int)room.HpMax;
                _hp = room.Hp;
            }
        }
        if (doorIds.Count > 0)
            return maxHp;
        else
            DebugGame.LogError("未寻找到大门房间");
        return 0;
    }
    /// <summary>
    /// 重置组件的HP点
    /// </summary>
    public void ResetDoorHp()
    {
        List<int> doorIds = GetRoomIDs(MapFacilityEnum.door);
        for (int i = 0; i < doorIds.Count; i++)
        {
            var room = GetRoom(doorIds[i]) as DoorRoom;
            if (room.Hp < 1)
                room.AddHp(1);
        }
    }
    /// <summary>
    /// Adds the first door's maximum HP to the maximum HP of each of its roadblocks and truncates
    /// to int; needs at least one door.
    /// </summary>
    public int GetDoorAndBarricadesHpMax()
    {
        float hpAndmax = 0;
        List<int> doors = GetRoomIDs(MapFacilityEnum.door);
        DoorRoom dt = GetRoom(doors[0]) as DoorRoom;
        hpAndmax += dt.HpMax;
        var roadblks =dt.GetAIRoadblocks();
        for (int i = 0; i < roadblks.Count; i++)
        {
            hpAndmax += roadblks[i].MaxHp;
        }
        return (int)hpAndmax;
    }
    public int GetDoorAndBarricadesHp()
    {
        float hpAndmax = 0;
        List<int> doors = GetRoomIDs(MapFacilityEnum.door);
        DoorRoom dt = GetRoom(doors[0]) as DoorRoom;
        hpAndmax += dt.Hp;
        var roadblks =dt.GetAIRoadblocks();
        for (int i = 0; i < roadblks.Count; i++)
        {
            hpAndmax +=roadblks[i].Hp;
        }
        return (int)hpAndmax;
    }
    #endregion
    #region ai住宿 工作绑定
    /// <summary>
    /// Order: day capacity, night capacity, day occupants, night occupants.
    /// </summary>
    public int[] GetDormitoryNum() {
        return new int[] {
            GetDayDormitoryRoom().MaxPeopleNumber,
            GetNightDormitoryRoom().MaxPeopleNumber,
            GetDayDormitoryRoom().PeopleNumber,
            GetNightDormitoryRoom().PeopleNumber };
    }
    public bool IsMaxNumberDormitory(bool _isNight)
    {
        if ((_isNight && GetNightDormitoryRoom().IsNotMaxNumberDormitory()) ||
            ((!_isNight) && GetDayDormitoryRoom().IsNotMaxNumberDormitory()))
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// With _dorBaseRoom 0 it makes a new assignment: it finds the dormitory and a non-full
    /// dormitory room and picks a work room by employee type. Otherwise it restores from save,
    /// re-registering the floor and the warehouse or hospital shift. Both paths then add one
    /// occupant and bind the AI.
    /// </summary>
    public void GetDormitory(
        AIHuman _ai,
        bool _isNight,
        byte _dorBaseRoom = 0,
        byte _dorRoomID = 0,
        bool _isUp = false,

        byte _workRoom = 0,
        int _facID = 0
        )
    {
        if (_ai.ID == 7)
        {
            DebugGame.Log("check GetDormitory " + _dorBaseRoom);
        }
        if (_dorBaseRoom == 0)
        {
            foreach (var item in baseRoomDic)
            {
                DormitoryRoom dr = null;
                if (_isNight == false)
                {
                    // The scan stops at the first free dormitory room, so _dorBaseRoom keeps
                    // whatever dormitory ID was met before that point in dictionary order.
                    if (item.Value.Type == (int)MapFacilityEnum.dormitoryDay)
                    {
                        _dorBaseRoom = (byte)item.Value.ID;
                    }
                    if (item.Value.Type == (int)MapFacilityEnum.dormitoryDayRoom)
                    {
                        dr = item.Value as DormitoryRoom;
                    }
                }
                else
                {
                    if (item.Value.Type == (int)MapFacilityEnum.dormitoryNight)
                    {
                        _dorBaseRoom = (byte)item.Value.ID;
                    }
                    if (item.Value.Type == (int)MapFacilityEnum.dormitoryNightRoom)
                    {
                        dr = item.Value as DormitoryRoom;
                    }
                }
                if (dr != null && (!dr.IsMaxNumber))
                {
                    _dorRoomID = (byte)item.Value.ID;
                    _isUp = !dr.Registered();
                    break;
                }
            }

            if (_workRoom == 0)
            {
                switch ((EmployeeType)_ai.ID)
                {
                    case EmployeeType.Cook:
                        DebugGame.Log("厨师绑定");
                        // Takes the first dining room ID, so at least one dining room must be
                        // registered. The byte casts here truncate IDs above 255.
                        _workRoom = (byte)GetRoomIDs(MapFacilityEnum.dining)[0];
                        break;
                    case EmployeeType.Warehouse:
                        _workRoom = (byte)GetWarehouseRoom().ID;
                        break;
                    case EmployeeType.Doctor:
                        _workRoom = (byte)GetHospitalRoom().ID;
                        break;
                    case EmployeeType.Partrol:
                        _workRoom = (byte)PartrolBind(_ai, out _facID);
                        break;
                    case EmployeeType.Guard:
                        _workRoom = (byte)GetGuardRoom().ID;
                        break;
                    case EmployeeType.Explorer:
                        _workRoom = (byte)AIEPartrolRoomOrFac(_ai, out _facID);
                        break;
                }
            }
        }
        else
        {

            //用于铆钉查询
            (GetRoom(_dorRoomID) as DormitoryRoom).Registered(!_isUp);//_isup翻转   _isup == true 为1楼
            switch ((EmployeeType)_ai.ID)
            {
                case EmployeeType.Warehouse:
                    GetWarehouseRoom().Registered(_isNight);
                    break;
                case EmployeeType.Doctor:
                    GetHospitalRoom().Registered(_isNight);
                    break;
            }
        }

        if (!_isNight)
        {
            GetDayDormitoryRoom().ModifyPeopleNumber(1, _ai.Tran.name);
        }
        else
        {
            GetNightDormitoryRoom().ModifyPeopleNumber(1, _ai.Tran.name);
        }

        _ai.BindingRoom(_dorBaseRoom, _dorRoomID, _isUp, _workRoom, _facID);

    }

    /// <summary>
    /// 探险组寻找目标
    /// </summary>
    /// <param name="_ai"></param>
    /// <param name="_facID"></param>
    /// <returns></returns>
    int AIEPartrolRoomOrFac(AIHuman _ai, out int _facID)
    {
        int a = 0;
        _facID = 0;

        AIExplorationEquipment aiep = null;
        if (ExplorationEquipment == null)
        {
            aiep = TryGetExplorationEquipment();
        }
        else
        {
            aiep = ExplorationEquipment;
            ExplorationEquipment = null;
        }
        if (aiep != null)
        {
            a = (byte)aiep.GetRoomId();
            _facID = (byte)aiep.Roomenuid;
            aiep.SetMeister(_ai);
            (_ai as AIExplore).SetExplorationEquipment(aiep);
        }
        return a;
    }
    /// <summary>
    /// 根据ai数据刷新的岗位绑定塔防
    /// </summary>
    public void PartrolBind(AIHuman _ai)
    {
        var install = GetRoom(_ai.WorkRoom).InstrumentList;

        AITower tow = GetRoom(_ai.WorkRoom).GetInstrument(_ai.BindingFacID) as AITower;
        if (tow != null)
        {
            tow.SetMeister(_ai);
            (_ai as AIPatrol).SetTower(tow);
            DebugGame.LogError("check 绑定塔：" + _ai.WorkRoom + ":" + _ai.BindingFacID);
            return;
        }
        DebugGame.LogError("Error:为搜寻到绑定塔：" + _ai.WorkRoom + ":" + _ai.BindingFacID);
        foreach (var item in install)
        {
            if (item.Unitdescript != (int)Unitdescript.fireA && item.Unitdescript != (int)Unitdescript.fireB && item.Roomenuid == _ai.BindingFacID)
            {
                tow = item as AITower;
                tow.SetMeister(_ai);
                (_ai as AIPatrol).SetTower(tow);
            }
        }
    }
    /// <summary>
    /// Same handoff pattern as the exploration binding: a pending PrePartrolTower is used once and
    /// cleared, otherwise TryGetTower searches round-robin. Returns 0 when no tower is free.
    /// </summary>
    int PartrolBind(AIHuman _ai, out int _facID)
    {
        int a = 0;
        _facID = 0;

        AITower tow = null;
        DebugGame.Log("check PartrolBind ");
        if (PrePartrolTower == null)
        {
            tow = TryGetTower();
        }
        else
        {
            tow = PrePartrolTower;
            PrePartrolTower = null;
        }
        DebugGame.Log("......." + tow);
        if (tow != null)
        {
            a = (byte)tow.GetRoomId();
            _facID = (byte)tow.Roomenuid;
            tow.SetMeister(_ai);
            (_ai as AIPatrol).SetTower(tow);
        }
        return a;
    }

    /// <summary>
    /// 2023更新  根据ai数据刷新的岗位绑定探索
    /// </summary>
    public void ExplorationBind(AIHuman _ai)
    {
        var install = GetRoom(_ai.WorkRoom).InstrumentList;
        AIExplorationEquipment aiep = GetRoom(_ai.WorkRoom).GetInstrument(_ai.BindingFacID) as AIExplorationEquipment;
        if (aiep != null)
        {
            aiep.SetMeister(_ai);
            (_ai as AIExplore).SetExplorationEquipment(aiep);
            return;
        };
        foreach (var item in install)
        {
            if (item.Roomenuid == _ai.BindingFacID)
            {
                aiep = item as AIExplorationEquipment;
                aiep.SetMeister(_ai);
                (_ai as AIExplore).SetExplorationEquipment(aiep);
            }
        }
    }

    /// <summary>
    /// One-shot handoff slots: set ahead of time and cleared by the binding methods once used.
    /// </summary>
    public AITower PrePartrolTower;//AI绑定点，预览洪水时方便巡逻兵报名
    public AIExplorationEquipment ExplorationEquipment;//AI绑定点，预览洪水时方便巡逻兵报名
    
    /// <summary>
    /// 解除工作绑定
    /// </summary>
    /// <returns></returns>
    public void BindingRemove(int _ID,
        int _dorBaseRoom, int _dorRoom,
        bool _isUp,
        int _workRoom, int _facID, bool _isNight)
    {
        var b = GetRoom(_dorRoom) as DormitoryRoom;
        if (_workRoom != 0)
        {
            GetRoom(_workRoom).ReducePeopleNumber();
            
        }

        if (b == null)
        {
            DebugGame.LogError("check ttt " + _ID + ":" + (b == null) + " : " + (_dorRoom));
        }
        else
        {
            b.RegisteredRemove(_isUp);
        }
        if (_isNight)
        {
            GetNightDormitoryRoom().ModifyPeopleNumber(-1, "");
        }
        else
        {
            GetDayDormitoryRoom().ModifyPeopleNumber(-1, "");
        }
        switch ((EmployeeType)_ID)
        {
            case EmployeeType.Warehouse:
                _workRoom = onlyRoomID[2];
                break;
            case EmployeeType.Doctor:
                _workRoom = onlyRoomID[1];
                break;
            case EmployeeType.Explorer:

            case EmployeeType.Partrol:

            case EmployeeType.Guard:
                break;
            case EmployeeType.Dog:
                break;
        }
    }
    #endregion

    #region 堂食 卫生间 床铺
    public byte GetRoomQueue(int _roomID, AIHuman _ai)
    {
        // Delegates to the room's own queue and returns the position byte it gives.
        return GetRoom(_roomID).EnterQueue(_ai);
    }
    /// <summary>
    /// DiningBinding holds groups separated by semicolons, each a comma list whose first entry is
    /// the dining room. Example: "9,2,3;10,4,5" with 4 returns 10. Returns 0 when no group lists
    /// the ID.
    /// </summary>
    public byte GetEatRoom(int _baseRID)
    {
        string[] foodQueue = PublicFunction.SplitStringToString(GetCurrentCampDate().DiningBinding, ';').ToArray();
        for (int i = 0; i < foodQueue.Length; i++)
        {
            List<int> ss = PublicFunction.SplitStringToInt(foodQueue[i], ',');
            if (ss.Contains(_baseRID))
            {
                return (byte)ss[0];
            }
        }
        return 0;
    }

   #region 打扫顺序
    /// <summary>
    /// 根据大顺序 寻找一次可打扫房间
    /// </summary>
    /// <returns> int[] 返回区域类型表中的index 和 Code</returns>
    public int[] GetBaseRoomClean(out int _index)
    {
        if (cleanFailDic.Count > 0)
        {
            //分清失败的领域id 轮流发放 寻找身处的垃圾索引是否准备修复 
            int code = -1;
            foreach (var item in cleanFailDic)
            {
                if (!cleanRooming.Contains(item.Key))
                {
                    code = item.Key;
                    break;
                }
            }
            if (code > 0)
            {
                _index = cleanFailDic[code];
                cleanFailDic.Remove(code);
                BaseRoom br = GetRoom(code);
                br.IsClean = true;
                return new int[] { br.Type, br.ID };
            }
        }
        _index = 0;
        // GetCleanID moves cleanSign past rooms that are unregistered or already marked clean and
        // stops at the first registered room not marked clean.
        GetCleanID(0);
        int cleanid = cleanList[cleanSign];
        foreach (var item in baseRoomDic)
        {
            // The room must be finished building; it is marked clean-assigned and the pointer
            // moves on. If it is not built, {-1,-1} comes back and the pointer stays.
            if (item.Value.ID == cleanid && item.Value.isBuildAchieve)
            {
                item.Value.IsClean = true;
                CleanSignAdd();
                return new int[] { item.Value.Type, item.Value.ID };
            }
        }
        DebugGame.LogPurple("寻找打扫房间失败");
        return new int[] { -1, -1 };
    }
    void GetCleanID(int _num)
    {
        // Recursion is capped after more steps than there are rooms, so a full lap of clean or
        // missing rooms ends instead of looping forever.
        if (_num > baseRoomDic.Count)
        {
            DebugGame.Log("打扫超出索引范围" + _num);
            return;
        }
        foreach (var item in baseRoomDic)
        {
            if (item.Value.ID == cleanList[cleanSign])
            {
                if (item.Value.IsClean)
                {
                    break;
                }
                return;
            }
        }
        CleanSignAdd();
        GetCleanID(_num + 1);
    }
    /// <summary>
    /// Wraps the pointer to 0 at the end of cleanList, making the order circular.
    /// </summary>
    void CleanSignAdd()
    {
        cleanSign++;
        if (cleanSign >= cleanList.Count)
        {
            cleanSign = 0;
        }
    }
    /// <summary>
    /// 结束打扫
    /// </summary>
    public void CleanRoomEnd(int _roomID, float _health, bool _isOver, int _index = 0)
    {
        Transform rb = MapManager.Inst.GetRubbish1(_roomID);
        Transform rb2 = MapManager.Inst.GetRubbish2(_roomID);
        if (_isOver)
        {
            var room = GetRoom(_roomID);
            if (room != null)
                room.CleanEnd(_isOver, _health);
            if (cleanFailDic.ContainsKey(_roomID))
            {
                cleanFailDic.Remove(_roomID);
            }

            if (rb != null)
            {
                if (!room.IsRubbish()) //1级房间不关闭 2级
                {
                    foreach (Transform item in rb)
                    {
                        item.gameObject.SetActive(false);
                    }
                    foreach (Transform item in rb2)
                    {
                        item.gameObject.SetActive(false);
                    }

                }
            }
        }
        else
        {
            if (!cleanFailDic.ContainsKey(_roomID))
            {
                cleanFailDic.Add(_roomID, _index);
            }
            else
            {
                cleanFailDic[_roomID] = _index;
            }
            // Child index is _index minus one, floored at 0; for example _index 3 hides child 2 in
            // both rubbish groups.
            int index = Mathf.Max(0, _index - 1);
            if (rb != null && rb.childCount > index)
            {
                rb.GetChild(index).gameObject.SetActive(false);
                rb2.GetChild(index).gameObject.SetActive(false);
            }
            DebugGame.Log("垃圾"+_roomID+"  "+ index +"   ");
        }
        SetDateClean();
    }

    /// <summary>
    /// Acts as a set: adding an ID already present or removing an absent one does nothing.
    /// </summary>
    public void ControlCleanRoom(bool _isAdd,int _roomID)
    {
        if (_isAdd)
        {
            if (!cleanRooming.Contains(_roomID))
                cleanRooming.Add(_roomID);
        }
        else
        {
            if (cleanRooming.Contains(_roomID))
                cleanRooming.Remove(_roomID);
        }
    }
  #endregion

    #endregion
    #region 医生
    public bool GetIsDocter()
    {
       return GetHospitalRoom() != null;
    }
    #endregion
    #region 巡逻

    /// <summary>
    /// 给到巡逻路线
    /// </summary>
    public string GetPatorlPath(ref int guardsPathIndex)
    {
        return (GetWorkRoom(MapFacilityEnum.guard) as GuardRoom).GetPathStr( ref guardsPathIndex);
    }

    /// <summary>
    /// 为加载存档 获取保存的巡逻 路线
    /// </summary>
    public string GetPatorlPath(int guardsPathIndex)
    {
        return (GetWorkRoom(MapFacilityEnum.guard) as GuardRoom).PathAll[guardsPathIndex];
    }
    /// <summary>
    /// 结束巡查
    /// </summary>
    public void EndPathStr( int guardsPathIndex)
    {
        (GetWorkRoom(MapFacilityEnum.guard) as GuardRoom).EndPathStr( guardsPathIndex);
    }
    public GuardRoom GetGuardRoom()
    {
       return (GetWorkRoom(MapFacilityEnum.guard) as GuardRoom);
    }
    #endregion

    #region 员工时间轴

    /// <summary>
    /// Caches timelines under keys such as "3_True"; the key has no map part, so entries stay as
    /// first built for the map that was current then.
    /// </summary>
    Dictionary< string,List<EmployeeTimeAxis>> timeAxisDict = new Dictionary<string, List<EmployeeTimeAxis>>();

    public List<EmployeeTimeAxis> GetEmpolyeeTime( int _id, bool _isNight)
    {
        string _key = _id + "_" + _isNight;    //每一个员工都关联一个key
        DebugGame.Log("check GetEmpolyeeTime " +_key );
        if (timeAxisDict.ContainsKey(_key))
        {
            return timeAxisDict[_key];    //字典里有该key
        }
        List<EmployeeTimeAxis> timeList = new List<EmployeeTimeAxis>(); //字典里没有该key就创建一个EmployeeTimeAxis类
        bool hasValue = false;
        // Assumes the table groups rows: once matching rows have started, the first non-matching
        // row ends the scan, so one employee's rows for one shift must be contiguous.
        for (int i = 1; i <= EmployeeTimeAxisReader.dataCount; i++)
        {
            EmployeeTimeAxis ts = EmployeeTimeAxisReader.Lookup(i); //从表里面一条一条的查
            if (ts.Home == CurrentMapID() + 1
                && ts.Employee == _id
                && ts.isNight == (_isNight ? 1 : 0)
                )

            {
                if (!hasValue)
                {
                    hasValue = true;
                }
                timeList.Add(ts); //timeList记录符合家的id和工作的id相同，并且时间段相同的值（因各个工作有多个时间段）
            }
            else
            {
                if (hasValue)
                {
                    break;
                }
            }
        }
        timeAxisDict.Add(_key, timeList);//将当前的字典key 和 对应的结果记录放入timeAxisDict这个字典中，方便下次直接查找
        return timeList;
    }
    /// <summary>
    /// 获得该工作对应的行为个数 一个Employee 满足 又匹配夜晚和白天的活动个数
    /// </summary>
    /// <param name="_employeeId"></param>
    /// <param name="_isNight"></param>
    /// <returns></returns>
    public int GetSingleEmployeeActivityNum(int _employeeId, bool _isNight)
    {
        return GetEmpolyeeTime(_employeeId, _isNight).Count;
    }
    /// <summary>
    /// _employeeId   id
    /// _activity  状态
    /// _isNight  是否是夜晚
    /// _time   活动次数（ 睡觉对应3次 其它工作 1次）
    /// </summary>
    public EmployeeTimeAxis GetTimeAxis(int _employeeId ,EmployeeActivityEnum _activity, bool _isNight, int _time = 0)
    {
        List<EmployeeTimeAxis> timeList = GetEmpolyeeTime(_employeeId, _isNight); //获得当前人物的活动轴总表
        int i = 0;
        for (int j = 0; j < timeList.Count; j++)
        {
            EmployeeTimeAxis ts = timeList[j]; //获得当前人物的一条活动对应的信息
            if (ts.Activity == (int)_activity)  //看当前时间轴的状态对应的活动等不等于 当前这个工作的状态
            {
                if (_time == i)
                {
                    return ts;
                }
                i++;
            }
        }
        return EmployeeTimeAxisReader.Lookup(1);
    }
    /// <summary>
    /// 返回当前活动 根据当前时间
    /// </summary>
    /// <param name="_employeeId"></param>
    /// <param name="_isNight"></param>
    /// <returns></returns>

    public EmployeeTimeAxis GetTimeAxisWithTime(int _employeeId, bool _isNight)
    {
        string _key = _employeeId +"_"+ _isNight;
        List<EmployeeTimeAxis> timeList = GetEmpolyeeTime(_employeeId, _isNight);
        DebugGame.LogError("时间长度" + timeList.Count);
        float currentTime = TimeManager.Inst.TimeFloat;
        for (int i = 0; i < timeList.Count; i++)
        {
            EmployeeTimeAxis ts = timeList[i];
            // A start after the end means the window crosses midnight. Example: start 22, end 6
            // matches 23 and 3 but not 12. Returns null with an error when no window matches.
            if (ts.StartTime > ts.EndTime)
            {
                if (currentTime >= ts.StartTime || currentTime < ts.EndTime)
                {
                    return ts;
                }
            }
            else
            {
                if (currentTime >= ts.StartTime && currentTime < ts.EndTime)
                {
                    return ts;
                }
            }

        }
        DebugGame.LogError("Error:无法获得员工" + _key + " 的当前时间" + TimeManager.Inst.TimeFloat + "对应的活动.");
        return null;
    }
    #endregion

    #region 数据
    /// <summary>
    /// SetDateDooHP does nothing until GetDateDoorHP has run, so an unloaded state cannot overwrite
    /// the saved door HP.
    /// </summary>
    bool isGetHp;
    /// <summary>
    /// 获取大门 和路障的 hp数据
    /// </summary>
    public void GetDateDoorHP()
    {
        isGetHp = true;
        if (!string.IsNullOrEmpty(GetAttribute().doorHPQueue))
        {
            // One segment per door in GetRooms order; the trailing separator adds an empty last
            // segment that the loop does not reach.
            string[] hps = GetAttribute().doorHPQueue.Split(';');
            List<BaseRoom>  doorrooms=GetRooms(MapFacilityEnum.door);
            for (int i = 0; i < doorrooms.Count; i++)
            {
                (doorrooms[i] as DoorRoom).GetHPList(hps[i]);
            }
        }
        else
        {
            SetDateDooHP();
        }
    }
   public void SetDateDooHP(bool isDoorEnd=false)
    {
        if (!isGetHp)
        {
            return;
        }
            MapAttribute attr = GetAttribute();
        // At night the HP string is left untouched unless isDoorEnd forces a write.
        if(TimeManager.Inst.IsNight(-1)&& !isDoorEnd)
        {
            return;
        }
        attr.doorHPQueue = "";
        List<BaseRoom> doorrooms = GetRooms(MapFacilityEnum.door);
        foreach (var item in doorrooms)
        {
            attr.doorHPQueue += (item as DoorRoom).SetHPList() + ';';
        }
    }
    /// <summary>
    /// 获取堂食数据
    /// </summary>
    public void GetDateMeals()
    {
        // Same segment-per-room format as the door HP, one segment per dining room; an empty
        // string is first filled with the current meal state.
        if (!string.IsNullOrEmpty(GetAttribute().mealsQueue))
        {
            string[] hps = GetAttribute().mealsQueue.Split(';');
            List<BaseRoom> diningRooms = GetRooms(MapFacilityEnum.dining);
            for (int i = 0; i < diningRooms.Count; i++)
            {
                (diningRooms[i] as DiningRoom).GetMealList(hps[i]);
            }
        }
        else
        {
            SetDateMeals();
        }
    }
    /// <summary>
    /// 存储食物数据
    /// </summary>
    public void SetDateMeals(bool _isWrite=false)
    {
        // The string is rebuilt from scratch so every dining room writes one segment; it is saved
        // to disk only when _isWrite is set.
        GetAttribute().mealsQueue = "";
        List<BaseRoom> diningRooms = GetRooms(MapFacilityEnum.dining);
        foreach (var item in diningRooms)
        {
            GetAttribute().mealsQueue += (item as DiningRoom).SetMealList()+ ';';
        }
        DebugGame.Log("堂食序列 " + GetAttribute().mealsQueue);
        if (_isWrite)
        {
            WriteMapDateJson();
        }
    }
    //洗衣机
    public void GetDateWashMac()
    {
        // Dirty clothes use one segment per dormitory, in the day-then-night order of
        // GetAllDormitoryRoom, which SetDateWashMac also uses.
        if (!string.IsNullOrEmpty(GetAttribute().dirtyClothes))
        {
            string[] hps = GetAttribute().dirtyClothes.Split(';');
            List<BaseRoom> brs = GetAllDormitoryRoom();
            for (int i = 0; i < brs.Count; i++)
            {
                (brs[i] as BaseDormitoryRoom).GetWashMac(hps[i]);
            }
        }
        else
        {
            SetDateWashMac();
        }
    }
    public void SetDateWashMac()
    {
        GetAttribute().dirtyClothes = "";
        List<BaseRoom> brs = GetAllDormitoryRoom();
        foreach (var item in brs)
        {
            GetAttribute().dirtyClothes += (item as BaseDormitoryRoom).SetWashMac() + ';';
        }
    }
    /// <summary>
    /// Day dormitories come first, then night ones; the get and set methods depend on this order to
    /// line up segments.
    /// </summary>
    List<BaseRoom> GetAllDormitoryRoom()
    {
        List<BaseRoom> result = GetRooms(MapFacilityEnum.dormitoryDay);
        List<BaseRoom> a = GetRooms(MapFacilityEnum.dormitoryNight);
        foreach (var item in a)
        {
            result.Add(item);
        }
        return result;
    }
    //打扫
    public void GetDateClean()
    {
        cleanList.Clear();  //绑定最大的打扫数  
        //清扫房间记录失败序列
        cleanFailDic.Clear();                                             //本地缓存修改 //防空洞过后需重制
        DebugGame.Log("打扫房间" + GetAttribute().cleanQueue);
        string[] IdNum = GetCurrentCampDate().CleanOrder.Split(',');         //获得打扫顺序表里的房源id
        foreach (var item in IdNum)
        {
            cleanList.Add(int.Parse(item));
        }
        if (!string.IsNullOrEmpty(GetAttribute().cleanQueue))
        {
            string[] id = GetAttribute().cleanQueue.Split(';');
            for (int i = 0; i < id.Length; i++)
            {
                if (i == 0)
                {
                    cleanSign = int.Parse(id[0]);
                }
                else
                {
                    string id1 = id[i];
                    if (!string.IsNullOrEmpty(id1))
                    {
                        string[] kk = id1.Split(',');
                        cleanFailDic.Add(int.Parse(kk[0]), int.Parse(kk[1]));
                    }
                }
            }
        }
        else
        {
            SetDateClean();
        }
    }
    /// <summary>
    /// 存储 清洁顺序
    /// </summary>
    public void SetDateClean()
    {
        string roomID = cleanSign + ";";  //进的打扫次序 的第几个位子
        foreach (var item in cleanFailDic)   //打扫的房间List
        {
            roomID += item.Key + "," + item.Value + ";";
        }
        GetAttribute().cleanQueue = roomID;
    }

    /// <summary>
    /// Copies the current guide data into the map attribute so CorrectionData can restore it later.
    /// </summary>
    public void SetDateGuide()
    {
        GetAttribute().guideJson = ReadWrite.Inst.GuideData.Read(false);
    }

    /// <summary>
    /// 限制建造区域  表现
    /// </summary>
    public void RefreshRoomBuildaleState(int _id,bool _isxiujian=false)
    {
        Transform other = MapManager.Inst.other;
        Transform add = other.Find("add/" + _id);
        if (add == null)
        {
            return;
        }
        //已经存在    
        if (GetRoom(_id) != null | _isxiujian==true)
        {
            if (add != null)  add.gameObject.SetActive(false);
            return;
        }
      Room R= RoomReader.Lookup(_id);
        if (R != null)
        {
            if (RoomReader.Lookup(_id).Type == (int)MapFacilityEnum.dormitoryDayRoom || RoomReader.Lookup(_id).Type == (int)MapFacilityEnum.dormitoryNightRoom)
            {
                // GetMapRoomNumerical(_id - 1) reads rooms[_id - 2], which is the room from the
                // previous table row.
                if (!(Inst.GetMapRoomNumerical(_id - 1)).isUnlock)
                {
                    add.gameObject.SetActive(false);
                    return;
                }
            }
            add.gameObject.SetActive(true);
            //依照章节判断变色    
            if (CheckpointProp.Inst.GetLevel > RoomReader.Lookup(_id).UnlockPre)
            {
                ChangeColor(add, true, _id);
                add.Find("add").GetComponent<Animator>().enabled = true;
            }
            else
            {
                ChangeColor(add, false, _id);
                add.Find("add").GetComponent<Animator>().enabled = false;
            }
        }
        else
        {
            add.gameObject.SetActive(false);
        }
    }

    
    /// <summary>
    /// Keeps one MaterialPropertyBlock per room ID and sets its float shader property to 0 when
    /// activatable and 1 otherwise, on every child mesh renderer of the marker.
    /// </summary>
    private void ChangeColor(Transform tran,bool isActivate, int roomid)
    {
        Transform add = tran.Find("add");
        if (add != null)
        {
            if (!roomMPBDic.ContainsKey(roomid))
            {
                roomMPBDic.Add(roomid, new MaterialPropertyBlock());
            }

            foreach (Transform item in add)
            {
                MeshRenderer meshRenderer = item.GetComponent<MeshRenderer>();
                if (meshRenderer != null)
                {
                    MaterialPropertyBlock mpb = roomMPBDic[roomid];
                    mpb.SetFloat("_Zhihui", isActivate ? 0 : 1);
                    meshRenderer.SetPropertyBlock(mpb);
                }
            }
        }
    }

    Dictionary<int, MaterialPropertyBlock> roomMPBDic = new Dictionary<int, MaterialPropertyBlock>();
    //阻挡ID  加载绑定状态
    public int GetTowerIndex(int _towerFacid)
    {
        int sub = 0;
        if(_towerFacid<=14)
        {
            sub = 10;
        }
        if (_towerFacid >= 15 && _towerFacid <= 16)
        {
            sub = 14;
        }
        if (_towerFacid >= 17 && _towerFacid <= 18)
        {
            sub = 16;
        }
        if (_towerFacid >= 19 && _towerFacid <= 25)
        {
            sub = 21;
        }
        if (_towerFacid >= 26 && _towerFacid <= 27)
        {
            sub = 25;
        }
        if (_towerFacid >= 28 && _towerFacid <= 29)
        {
            sub = 27;
        }
        return _towerFacid - sub;
    }

    #region  低价超值礼包

    /// <summary>
    /// 服务器数据加载地方
    /// </summary>
    /// <param name="_str"></param>
    public void SetLowData(string _str,long _time)
    {
        DebugGame.LogError("当前服务器时间戳  : "+ _time+"\n" + _str);
        if (!string.IsNullOrEmpty(_str))
        {
            lowData = JsonUtility.FromJson<LowData>(_str);
            ShopManager.Inst.Time = _time;
            return;
        }

        lowData = new LowData()
        {
            isBuy = false,
            buyPack = "",
            unPack = "",
            pigNum = 0,
            time = _time
        };

        WriteLowData();
    }
    /// <summary>
    /// 高优先级已经读写存档 不需要时间限制
    /// --低价超值礼包
    /// </summary>
    public void WriteLowData()
    {
        // Marks the data changed, so the next GetLowData returns it, and writes it to storage.
        isLowDataChange = true;
        string str = JsonUtility.ToJson(lowData);
        ReadWrite.Inst.LowData.Write(str);
    }

    public bool isLowDataChange;
    public string GetLowData()
    {
        // Returns the JSON once per change and an empty string otherwise, clearing the flag so
        // repeated calls do not resend it.
        if (!isLowDataChange) return "";
        isLowDataChange = false;
        return JsonUtility.ToJson(lowData);
    }
    #endregion
    #endregion
}
