/*
 * Drives a world-space canvas whose child nodes are addressed by slash paths; Node and Comp create
 * any missing node or component on demand. Inst builds the canvas from the asset bundle on first
 * use, and Awake and OnDestroy keep the static reference pointing at the live object. Pick-up
 * numbers are pooled per prefab key: CreatGetJump takes or builds one, and Update lifts it over
 * JumpTime and returns it to its pool. Booths have a pool of their own. The attr node's visibility
 * is recomputed from three flags whenever any of them changes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 主场景上的世界空间界面(挂在地图上方的画布 "UIEffectManager")：
/// 资源跳字(CreatGetJump)、仓库货架LED与临时资源(other2/led1、led2、warehouse)、洗衣篮(other2/laundry1 白班宿舍、laundry2 夜班宿舍)、
/// 餐数(other2/meal)、考察车计时(car/房间id)、房间名(roomName/房间id)、房间清洁度(attr/房间id/clean)、储存室领取台(booth)、大门受击界面(door)。
/// 第一次使用时从资源包 resource_prefab_ui 的 "UIEffectManager" 预制体创建。
/// </summary>
public class UIEffectManager : MonoBehaviour
{
    private static UIEffectManager inst;

    public static UIEffectManager Inst
    {
        get
        {
            if (inst == null)
            {
                GameObject go = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_ui, "UIEffectManager");
                go.name = "UIEffectManager";
                inst = go.GetComponent<UIEffectManager>();
                // Falls back to adding the component when the prefab does not carry one.
                if (inst == null) inst = go.AddComponent<UIEffectManager>();
            }
            return inst;
        }
    }

    /// <summary>跳字上升高度与时长</summary>
    const float JumpHeight = 1.5f;
    const float JumpTime = 1f;

    /// <summary>
    /// One rising number, holding its start position, the seconds elapsed and the pool key it
    /// returns to.
    /// </summary>
    class Jump
    {
        public Transform tran;
        public Vector3 start;
        public float time;
        public string poolKey;
    }

    private readonly List<Jump> jumps = new List<Jump>();
    private readonly Dictionary<string, List<GameObject>> jumpPool = new Dictionary<string, List<GameObject>>();
    private readonly List<GameObject> boothPool = new List<GameObject>();
    /// <summary>属性条(清洁度)是否开启显示(测试面板开关)</summary>
    private bool isShowAtt = true;
    /// <summary>滑动地图时临时隐藏属性条</summary>
    private bool isAttrHidden;
    /// <summary>引导中</summary>
    private bool isGuide;

    private void Awake()
    {
        inst = this;
    }

    private void OnDestroy()
    {
        if (inst == this) inst = null;
    }

    private void Update()
    {
        // Iterates backwards so that RemoveAt does not skip the following entry.
        for (int i = jumps.Count - 1; i >= 0; i--)
        {
            Jump j = jumps[i];
            // Entries whose object was destroyed elsewhere are dropped without pooling.
            if (j.tran == null)
            {
                jumps.RemoveAt(i);
                continue;
            }
            j.time += Time.deltaTime;
            // Progress t runs from 0 to 1 over JumpTime. For example, at 0.5 s the number sits
            // 0.75 above its start, and at 1 s it reaches 1.5 and is pooled.
            float t = Mathf.Clamp01(j.time / JumpTime);
            j.tran.position = j.start + Vector3.up * (JumpHeight * t);
            if (t >= 1f)
            {
                jumps.RemoveAt(i);
                j.tran.gameObject.SetActive(false);
                jumpPool[j.poolKey].Add(j.tran.gameObject);
            }
        }
    }

    /// <summary>
    /// 跳字：在世界坐标 _pos 处显示 "+数值" 并上升消失。_type：0 临时资源 1 洗衣 2 餐食 3 基因碎片
    /// </summary>
    public void CreatGetJump(int _type, Vector3 _pos, string _value)
    {
        // Each type has its own prefab and pool; for example, type 2 uses the key "getJump2" for
        // both.
        string key = "getJump" + _type;
        if (!jumpPool.TryGetValue(key, out List<GameObject> list))
        {
            list = new List<GameObject>();
            jumpPool.Add(key, list);
        }
        GameObject go = null;
        // Skips pooled entries whose objects were destroyed meanwhile, which Unity's == null
        // reports as null.
        while (list.Count > 0 && go == null)
        {
            go = list[list.Count - 1];
            list.RemoveAt(list.Count - 1);
        }
        if (go == null)
        {
            go = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_ui_part, key);
            if (go == null) return;
            go.transform.SetParent(Node("jump"), false);
        }
        go.SetActive(true);
        // Set after parenting, so _pos is a world position whatever the transform of the jump
        // node.
        go.transform.position = _pos;
        Comp<Text>(go.transform, "Text").text = "+" + _value;
        jumps.Add(new Jump { tran = go.transform, start = _pos, time = 0, poolKey = key });
    }

    /// <summary>
    /// 跳字(按跳字类型)
    /// </summary>
    public void CreatGetJump(UIEffectGType _type, Vector3 _pos, string _value)
    {
        CreatGetJump((int)_type, _pos, _value);
    }

    /// <summary>
    /// 餐厅的剩余餐数
    /// </summary>
    public void SetMeal(int _mealNums)
    {
        Comp<Text>(transform, "other2/meal/Text").text = _mealNums.ToString();
    }

    /// <summary>
    /// 宿舍洗衣篮：已洗好的/需要洗的件数(白班宿舍 laundry1，夜班宿舍 laundry2)
    /// </summary>
    public void SetLaundry(bool _isNight, int _needWashNum, int _laundryNum)
    {
        // Shows washed over needed; for example, 3 washed of 8 needed gives "3/8".
        Comp<Text>(transform, (_isNight ? "other2/laundry2" : "other2/laundry1") + "/Text").text = _laundryNum + "/" + _needWashNum;
    }

    /// <summary>
    /// 仓库临时资源：当前量/上限
    /// </summary>
    public void SetWareHouse()
    {
        WarehouseRoom warehouse = MapManagerProp.Inst.GetWarehouseRoom();
        // Without a warehouse room the cap is 0. Both values are truncated to int, so 123.7 of
        // 500.0 shows "123/500".
        float upper = warehouse != null ? warehouse.WarehouseUpper : 0;
        Comp<Text>(transform, "other2/warehouse/Text").text =
            ((int)MapManagerProp.Inst.GetMapProcessedResources()) + "/" + ((int)upper);
    }

    /// <summary>
    /// 考察车计时条显示/隐藏
    /// </summary>
    public void ChangeTimeCar(int _roomId, bool _isShow)
    {
        Node("car/" + _roomId).gameObject.SetActive(_isShow);
    }

    /// <summary>
    /// 考察车计时条进度(0~1)
    /// </summary>
    public void ChangeTimeCar2(int _roomId, float _progress)
    {
        Node("car/" + _roomId).gameObject.SetActive(true);
        // Setting progress also makes the bar visible, and the fill is clamped, so 1.3 shows full.
        Comp<Image>(transform, "car/" + _roomId + "/fill").fillAmount = Mathf.Clamp01(_progress);
    }

    /// <summary>
    /// 储存室领取台：在世界坐标 _pos 处放一个(子节点 booth/text (1) 显示待领取数量)
    /// </summary>
    public Transform CreateBooth(Vector3 _pos)
    {
        GameObject go = null;
        while (boothPool.Count > 0 && go == null)
        {
            go = boothPool[boothPool.Count - 1];
            boothPool.RemoveAt(boothPool.Count - 1);
        }
        if (go == null)
        {
            go = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_ui_part, "booth");
            go.transform.SetParent(Node("booths"), false);
        }
        go.SetActive(true);
        go.transform.position = _pos;
        return go.transform;
    }

    /// <summary>
    /// 回收领取台
    /// </summary>
    public void RecycleBooth(GameObject _booth)
    {
        // The Contains check keeps a booth from entering the pool twice, which would hand the same
        // object to two callers.
        if (_booth == null || boothPool.Contains(_booth)) return;
        _booth.SetActive(false);
        boothPool.Add(_booth);
    }

    /// <summary>
    /// 房间名：取房间表的名字(多语言)显示在房间上方
    /// </summary>
    public void SetRoomName(int _roomId)
    {
        Room table = RoomReader.Lookup(_roomId);
        if (table == null) return;
        Transform label = Node("roomName/" + _roomId);
        // Labels set while a guide is running start hidden.
        label.gameObject.SetActive(!isGuide);
        Comp<Text>(label, "Text").text = UIMainProp.Inst.GetLanguage(table.RoomName);
    }

    /// <summary>
    /// 房间清洁度条
    /// </summary>
    public void SetClean(int _roomId, float _value, float _max)
    {
        // A max of zero or less shows empty instead of dividing by zero; for example, 30 of 120
        // fills a quarter.
        Comp<Image>(transform, "attr/" + _roomId + "/clean").fillAmount = _max > 0 ? Mathf.Clamp01(_value / _max) : 0;
    }

    /// <summary>
    /// 大门受击界面节点
    /// </summary>
    public Transform GetDoorVertex()
    {
        return Node("door");
    }

    /// <summary>
    /// 引导开始/结束：引导中隐藏房间名与属性条
    /// </summary>
    public void ControlGuide(bool _isGuide)
    {
        isGuide = _isGuide;
        Node("roomName").gameObject.SetActive(!_isGuide);
        RefreshAttr();
    }

    /// <summary>
    /// 主相机就绪：画布用游戏相机
    /// </summary>
    public void StartCamera()
    {
        Canvas canvas = GetComponent<Canvas>();
        if (canvas == null) canvas = gameObject.AddComponent<Canvas>();
        canvas.renderMode = RenderMode.WorldSpace;
        canvas.worldCamera = CameraManager.Inst.gameCamera;
    }

    /// <summary>
    /// 测试面板：属性条显示开关
    /// </summary>
    public void ShowAtt(bool _isShow)
    {
        isShowAtt = _isShow;
        RefreshAttr();
    }

    /// <summary>
    /// 停止滑动地图：属性条重新出现
    /// </summary>
    public void Notify_AttrShow()
    {
        isAttrHidden = false;
        RefreshAttr();
    }

    /// <summary>
    /// 滑动地图中：隐藏属性条
    /// </summary>
    public void Callback_AttrDiappear()
    {
        isAttrHidden = true;
        RefreshAttr();
    }

    void RefreshAttr()
    {
        // Shown only when the panel switch is on, the map is not being dragged and no guide is
        // running.
        Node("attr").gameObject.SetActive(isShowAtt && !isAttrHidden && !isGuide);
    }

    /// <summary>
    /// 取(必要时建)路径上的节点
    /// </summary>
    Transform Node(string _path)
    {
        return Node(transform, _path);
    }

    /// <summary>
    /// 取(必要时建) _root 下路径上的节点
    /// </summary>
    static Transform Node(Transform _root, string _path)
    {
        // Fast path for a full path that already exists. Otherwise each segment is found or
        // created in turn, so "car/12" creates car if needed, then 12 under it.
        Transform t = _root.Find(_path);
        if (t != null) return t;
        Transform parent = _root;
        foreach (string part in _path.Split('/'))
        {
            Transform child = parent.Find(part);
            if (child == null)
            {
                // New nodes get a RectTransform so they lay out inside the canvas.
                child = new GameObject(part, typeof(RectTransform)).transform;
                child.SetParent(parent, false);
            }
            parent = child;
        }
        return parent;
    }

    /// <summary>
    /// 取(必要时建) _root 下路径处节点上的组件(没有就挂上)
    /// </summary>
    static T Comp<T>(Transform _root, string _path) where T : Component
    {
        Transform t = Node(_root, _path);
        T c = t.GetComponent<T>();
        // A missing component is added, so a newly created node gets, for example, an empty Text.
        if (c == null) c = t.gameObject.AddComponent<T>();
        return c;
    }
}
