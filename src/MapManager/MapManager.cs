/*
 * Loads the camp map prefab and caches its named child transforms. Start then builds path graphs
 * for the whole camp, the guide route and each room, collects mouse spawn points, sets room build
 * visuals, and starts the rooms' async facility loading. Update waits until startIndex is at or
 * below zero on a later frame, runs the one-time post-load chain, and from then on updates every
 * room each frame. Exit destroys the map and resets this state so Start can run again.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 营地场景: 创建地图物体, 提供各节点(root 房间根, body 房间模型, other 其他物体, path 寻路点, click 点击区域),
/// 寻路(全局/引导/每个房间), 路灯, 垃圾, 建造中的房间表现.
/// 地图数据(房间解锁/等级)在 MapManagerProp, 这里只管场景物体.
/// </summary>
public class MapManager
{
    public static readonly MapManager Inst = Singleton<MapManager>.Inst;

    /// <summary>
    /// 创建出的地图
    /// </summary>
    public GameObject MapCreat;
    public Transform root;
    public Transform body;
    public Transform other;
    public Transform path;
    public Transform click;
    /// <summary>
    /// 僵尸攻击大门的集合点
    /// </summary>
    public Transform atkWith_1;
    /// <summary>
    /// 时间光照
    /// </summary>
    public MapTimeUpdate timeUpdate;
    /// <summary>
    /// 正在异步加载的设施数
    /// </summary>
    public int startIndex;
    //载入开始的帧: 载入结束最早在下一帧, 开始时发出的服务器请求(空投箱...)已回
    int startFrame;

    /// <summary>
    /// 全局寻路
    /// </summary>
    public FindWayPath findWay;
    /// <summary>
    /// 引导寻路
    /// </summary>
    public FindWayPath findWayGuide;
    /// <summary>
    /// 房间id -> 房间内寻路
    /// </summary>
    public Dictionary<string, FindWayPath> roomFindWay = new Dictionary<string, FindWayPath>();
    /// <summary>
    /// 老鼠出生区域 -> 出生点
    /// </summary>
    public Dictionary<int, List<Transform>> mouseInvolvesDic = new Dictionary<int, List<Transform>>();

    /// <summary>
    /// isLoadOver makes the post-load chain run once per Start and holds back the per-room updates
    /// until then.
    /// </summary>
    bool isLoadOver;
    /// <summary>营地(设施与员工)载入完成时调用一次</summary>
    public System.Action onLoadOver;

    public void Start()
    {
        // An existing map object is reused. After Exit a fresh one is created, while calling Start
        // twice without Exit only looks up the children again.
        if (MapCreat == null)
        {
            MapCreat = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_other, "Map");
            MapCreat.name = "Map";
        }
        Transform map = MapCreat.transform;
        root = map.Find("root");
        body = map.Find("body");
        other = map.Find("other");
        path = map.Find("path");
        click = map.Find("click");
        atkWith_1 = other.Find("atkWith_1");
        timeUpdate = MapCreat.GetComponent<MapTimeUpdate>();
        if (timeUpdate == null)
            timeUpdate = MapCreat.AddComponent<MapTimeUpdate>();

        findWay = new FindWayPath(path);
        findWayGuide = new FindWayPath(path.Find("guidepath"));
        // Room graphs come first from the room data keys, then from every child of path/rooms.
        // GetRoomFindWay caches by name, so a room found both ways gets one graph.
        roomFindWay.Clear();
        foreach (var room in MapManagerProp.Inst.BaseRoomDic)
            GetRoomFindWay(room.Key);
        Transform rooms = path.Find("rooms");
        for (int i = 0; i < rooms.childCount; i++)
            GetRoomFindWay(rooms.GetChild(i).name);

        mouseInvolvesDic.Clear();
        Transform mouse = other.Find("mouse");
        for (int i = 0; i < mouse.childCount; i++)
        {
            int key;
            Transform area = mouse.GetChild(i);
            // Only areas with integer names are kept, and a repeated number overwrites the earlier
            // list.
            if (!int.TryParse(area.name, out key))
                continue;
            List<Transform> list = new List<Transform>();
            foreach (Transform point in area)
                list.Add(point);
            mouseInvolvesDic[key] = list;
        }

        //已建好的房间显示完成状态, 建造中的显示脚手架
        foreach (var room in MapManagerProp.Inst.BaseRoomDic)
            BuildRooms(room.Key.ToString(), !room.Value.isBuildAchieve);
        //存档里已建的设施(器械)异步创建, 全部完成后 Update 里算载入结束(startIndex)
        foreach (var room in MapManagerProp.Inst.BaseRoomDic)
            room.Value.Start();

        // Lamps start on for hours below 5 or from 19 onward; for example, hours 4 and 20 are on
        // and hour 12 is off.
        ControlStreetLamp(TimeManager.Inst.H < 5 || TimeManager.Inst.H >= 19);
        isLoadOver = false;
        startFrame = Time.frameCount;
    }

    FindWayPath GetRoomFindWay(int _roomID)
    {
        return GetRoomFindWay(_roomID.ToString());
    }

    FindWayPath GetRoomFindWay(string _roomID)
    {
        FindWayPath find;
        if (!roomFindWay.TryGetValue(_roomID, out find))
        {
            // A missing room node yields a FindWayPath with a null root, which is still cached so
            // later calls do not search again.
            find = new FindWayPath(path.Find("rooms/" + _roomID));
            roomFindWay[_roomID] = find;
        }
        return find;
    }

    public void Update()
    {
        //设施异步加载完成后, 之后的建设度变化才算繁荣度升级
        if (!isLoadOver && startIndex <= 0 && MapCreat != null && Time.frameCount > startFrame)
        {
            isLoadOver = true;
            //引导关闭时营地如走完引导一样: 引导的时间轴(1..40; 41 是可重复的门引导, 不记录)都算播放过, 与引导数据一起存储
            if (!GameProp.Inst.IsGuideOpen && !GuideProp.Inst.Check_Timeline(40))
            {
                // Range(1, 39) yields 1 through 39, giving "0,1,...,39". Timeline 40 is added
                // afterwards, and the check on 40 above keeps this from running again.
                GuideProp.Inst.GetData("0," + string.Join(",", System.Linq.Enumerable.Range(1, 39)));
                GuideProp.Inst.Add_Timeline_OnOver(40);
            }
            //存档里房间的运行数据(打扫顺序, 大门hp, 堂食, 洗衣机)读回到已创建的房间与设施
            MapManagerProp.Inst.GetDateClean();
            MapManagerProp.Inst.GetDateDoorHP();
            MapManagerProp.Inst.GetDateMeals();
            MapManagerProp.Inst.GetDateWashMac();
            // Time, AI creation and prosperity start only after the saved room state above has
            // been restored.
            TimeManager.Inst.Start();
            AIManager.Inst.StartCreat();
            ProsperityProp.Inst.LoadOver();
            //空投点(繁荣度7级起)按箱子状态显示
            AirDropProp.Inst.LateStart();
            TaskProp.Inst.Awake();
            TaskDailyProp.Inst.Awake();
            //引导开启时: 新营地(无员工)从第一幕开始, 否则按任务章节恢复引导场景
            if (GameProp.Inst.IsGuideOpen)
                GuideManager.Inst.Start();
            else //引导关闭时如引导退出(GuideManager.ExitGuide)一样打开提示界面
                UIManager.Show<UIHintMessage>();
            //引导关闭时引导章节(0)直接完成, 与由引导解锁的功能一样
            if (!GameProp.Inst.IsGuideOpen && TaskProp.Inst.CurrentChapter == 0)
            {
                // Only chapter 0 is completed this way, and the task UI is told to refresh through
                // an update event carrying 0.
                TaskProp.Inst.OneKeyCompleteChapter();
                GlobalNotifier.Notify(EventProp.UITaskUpdate.Name, new EventProp.UITaskUpdate(0));
            }
            //七日活动由引导第20步激活(引导关闭时直接激活); 已激活时服务器返回原激活时间, 主界面此时已在监听刷新
            if (!GameProp.Inst.IsGuideOpen || GuideProp.Inst.Check_Timeline(20))
                DateHandle.Inst.GetTaskSevenDayTaskActivate(() => { });
            ShopManager.Inst.Start();
            // onLoadOver is cleared after it is invoked, so subscribers run once per load, and a
            // handler added during the call is dropped too.
            onLoadOver?.Invoke();
            onLoadOver = null;
        }
        //房间与其设施(塔, 门板...)的每帧更新(BaseRoom.Update: 场景update调用)
        if (isLoadOver)
            foreach (var room in MapManagerProp.Inst.BaseRoomDic)
                room.Value.Update();
    }

    public void Exit()
    {
        if (MapCreat != null)
            GameObject.Destroy(MapCreat);
        MapCreat = null;
        // After this, ControlStreetLamp and BuildRooms return early until Start runs again.
        root = body = other = path = click = atkWith_1 = null;
        timeUpdate = null;
        findWay = findWayGuide = null;
        roomFindWay.Clear();
        mouseInvolvesDic.Clear();
        // startIndex is zeroed so a pending count from the old map cannot hold back the next load.
        startIndex = 0;
        isLoadOver = false;
        ProsperityProp.Inst.Clear();
    }

    #region 寻路
    /// <summary>
    /// 房间内的寻路点
    /// </summary>
    public Vector3 GetPathPos(string _name, int _roomID)
    {
        Transform point = path.Find("rooms/" + _roomID + "/" + _name);
        // If the direct lookup fails, the room graph searches the same node again, then falls back
        // to that node's position, or to the origin.
        return point != null ? point.position : GetRoomFindWay(_roomID).GetPathPos(_name);
    }

    /// <summary>
    /// 房间内名字包含标记的寻路点
    /// </summary>
    public List<string> GetPathSignList(PathStr _sign, int _roomID)
    {
        List<string> list = new List<string>();
        Transform room = path.Find("rooms/" + _roomID);
        string sign = _sign.ToString();
        for (int i = 0; i < room.childCount; i++)
        {
            string name = room.GetChild(i).name;
            // Contains is ordinal and case-sensitive, so a sign matches any child name that
            // contains it anywhere.
            if (name.Contains(sign))
                list.Add(name);
        }
        return list;
    }

    /// <summary>
    /// 房间内名字不包含任何一个标记的寻路点
    /// </summary>
    public List<string> GetPathSignListReverse(List<string> _signs, int _roomID)
    {
        List<string> list = new List<string>();
        Transform room = path.Find("rooms/" + _roomID);
        for (int i = 0; i < room.childCount; i++)
        {
            string name = room.GetChild(i).name;
            // A name is kept only if none of the signs occurs in it; an empty sign list keeps
            // every child.
            bool contains = false;
            foreach (string sign in _signs)
            {
                if (name.Contains(sign))
                {
                    contains = true;
                    break;
                }
            }
            if (!contains)
                list.Add(name);
        }
        return list;
    }
    #endregion

    #region 场景物体
    /// <summary>
    /// 路灯开关
    /// </summary>
    public void ControlStreetLamp(bool _isOpen)
    {
        if (other == null) return;
        Transform lamps = other.Find("streetLamp");
        for (int i = 0; i < lamps.childCount; i++)
        {
            // Only lamps with a child named light are switched, and the lamp object itself stays
            // active.
            Transform light = lamps.GetChild(i).Find("light");
            if (light != null) light.gameObject.SetActive(_isOpen);
        }
    }

    /// <summary>
    /// 房间垃圾(一级)
    /// </summary>
    public Transform GetRubbish1(int _roomID)
    {
        // Looked up as body/roomID/rubbish1, giving null when the room or its rubbish node is
        // absent.
        return body.Find(_roomID + "/rubbish1");
    }

    /// <summary>
    /// 房间垃圾(二级)
    /// </summary>
    public Transform GetRubbish2(int _roomID)
    {
        return body.Find(_roomID + "/rubbish2");
    }

    /// <summary>
    /// 营地车辆
    /// </summary>
    public Transform GetCarTran(int _index)
    {
        return other.Find("car/" + _index);
    }

    /// <summary>
    /// 房间建造表现: 建造中显示脚手架, 完成显示房间
    /// </summary>
    public void BuildRooms(string _roomID, bool _isBuilding)
    {
        if (MapCreat == null) return;
        Transform build = other.Find("build/" + _roomID);
        // The scaffold and the room model are always set opposite each other, so one is shown and
        // the other hidden.
        build.gameObject.SetActive(_isBuilding);
        Transform room = body.Find(_roomID);
        room.gameObject.SetActive(!_isBuilding);
        Transform add = other.Find("add/" + _roomID);
        // The add marker is only hidden once building is done, and it is never shown again here.
        if (add != null && !_isBuilding) add.gameObject.SetActive(false);
    }

    /// <summary>
    /// 加速建造完成
    /// </summary>
    public void BuildRooms_Accelerate(string _roomID)
    {
        BuildRooms(_roomID, false);
    }

    /// <summary>
    /// 尸潮结束
    /// </summary>
    public void EndResinTide()
    {
        MapManagerProp.Inst.EndResinTide();
    }

    /// <summary>
    /// 整点广播
    /// </summary>
    public void HourToBroadcast(float _h)
    {
        GuideManager.Inst.HourToBroadcast(_h);
        // The hour is truncated for the event; for example, 18.7 becomes 18.
        GlobalNotifier.Notify(EventProp.RefreshPerHour.Name, new EventProp.RefreshPerHour((int)_h));
    }
    #endregion
}

/// <summary>
/// 地图上的时间光照: 保存当前时间的光照插值(0 夜 ~ 1 昼)
/// </summary>
public class MapTimeUpdate : MonoBehaviour
{
    float time = 1;
    public float CurrentTime { get { return time; } }

    public void UpdateTime(float _time)
    {
        // Input is clamped to 0..1, so 1.4 stores 1; the value starts at 1 until the first update.
        time = Mathf.Clamp01(_time);
    }
}
