/*
 * Shared UI helper singleton: caches icon sprites per atlas, pools screen-space vertex widgets
 * that follow world objects, shows floating damage numbers, pools UI effects, answers
 * feature-unlock queries from guide and level progress, and routes room jumps to UIRoom or
 * UIBuild. Vertices are popped from per-type stacks or instantiated from prefab "vertex" plus
 * type, then parented under the current vertex root. Each gets a VertexFollow that re-projects its
 * target every LateUpdate through GetVertexPos. Switching the vertex root through SetBloodTran
 * destroys every pooled vertex and effect, so pools do not carry objects into a new mode. Damage
 * numbers are tracked in damageList and recycled after 0.8 seconds or in bulk.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 通用界面数据:
/// 图标获取, 跟随场景物体的界面顶点(血条/计时/提示, 对象池), 伤害飘字, 通用特效, 功能解锁判断, 跳转房间
/// </summary>
public class UIProp
{
    public static readonly UIProp Inst = Singleton<UIProp>.Inst;

    /// <summary>
    /// 建造计时条的顶点类型
    /// </summary>
    public const int BuildTimer = 3;

    /// <summary>
    /// 伤害飘字的顶点类型
    /// </summary>
    const int DamageVertex = 4;

    /// <summary>
    /// 顶点检测(AICheck)类型
    /// </summary>
    public enum CheckValueType
    {
        卖掉 = 2,
    }

    #region 界面状态
    /// <summary>
    /// 打开房间界面时是否调整镜头
    /// </summary>
    public bool isChangeCamera;
    /// <summary>
    /// 房间界面打开后要选中的设施(-1 无)
    /// </summary>
    public int roomOpenID = -1;
    /// <summary>
    /// 是否为当前版本(可以更换头像/昵称)
    /// </summary>
    public bool IsCurrentVersion = true;
    /// <summary>
    /// 引导中提前解锁芯片
    /// </summary>
    public bool IsUnlockChip2;
    /// <summary>
    /// 引导中提前解锁关卡
    /// </summary>
    public bool IsUnlockCheckpoint2;
    #endregion

    #region 功能解锁
    /// <summary>
    /// 引导关闭时所有由引导解锁的功能直接开放
    /// </summary>
    bool GuideOff { get { return !GameProp.Inst.IsGuideOpen; } }

    /// <summary>
    /// 关卡(引导13解锁)
    /// </summary>
    public bool IsUnlockCheckpoint { get { return IsUnlockCheckpoint2 || GuideOff || GuideProp.Inst.Check_Timeline(13) || CheckpointProp.Inst.Level > 1; } }
    /// <summary>
    /// 卡牌(通关第3关)
    /// </summary>
    public bool IsUnlockCard { get { return CheckpointProp.Inst.Level > 3; } }
    /// <summary>
    /// 商店(通关第5关)
    /// </summary>
    public bool IsUnlockShop { get { return CheckpointProp.Inst.Level > 5; } }
    /// <summary>
    /// 营地(招募过人员)
    /// </summary>
    public bool IsUnlockCamp { get { return GuideOff || ReadWrite.Inst.HasHired.Read() == 1 || CheckpointProp.Inst.Level > 1 || GuideProp.Inst.Check_Timeline(8); } }
    /// <summary>
    /// 科技馆(引导12)
    /// </summary>
    public bool IsUnlockScience { get { return GuideOff || GuideProp.Inst.Check_Timeline(12); } }
    /// <summary>
    /// 芯片(引导14)
    /// </summary>
    public bool IsUnlockChip { get { return IsUnlockChip2 || GuideOff || GuideProp.Inst.Check_Timeline(14); } }
    /// <summary>
    /// 每日/每周任务(繁荣度奖励解锁)
    /// </summary>
    public bool IsUnlockDailyAndWeekTask { get { return ProsperityProp.Inst.IsDaily; } }

    /// <summary>
    /// 功能解锁通知: 1 卡牌  3 关卡  4 商店
    /// </summary>
    public void UnlockNotice(int _type)
    {
        DebugGame.Log("功能解锁 " + _type);
        // Only refreshes UIMain2 with state 5; _type is used just for the log line.
        GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event(5));
    }
    #endregion

    #region 图标
    /// <summary>
    /// Maps each sprite type to its bundle. Locked or gray variants share a bundle with their
    /// normal icons and differ only by name suffix, and types not listed fall back to resource_ui.
    /// </summary>
    static readonly Dictionary<SpritesType, ABProjectEnum> spritesPath = new Dictionary<SpritesType, ABProjectEnum>
    {
        { SpritesType.ChipIcon, ABProjectEnum.resource_ui_chipicon },
        { SpritesType.UIMakeIcon, ABProjectEnum.resource_ui_functionalprop },
        { SpritesType.ContentIcon_unlock, ABProjectEnum.resource_ui_roomcontenticon },
        { SpritesType.ContentLockIcon, ABProjectEnum.resource_ui_roomcontenticon },
        { SpritesType.TechIcon, ABProjectEnum.TechIcon },
        { SpritesType.Zombies, ABProjectEnum.resource_ui_zombie },
        { SpritesType.CardSkillIcon, ABProjectEnum.resource_ui_card_roomskill },
        { SpritesType.TempPropObjIcon, ABProjectEnum.resource_ui_temppropobjicon },
        { SpritesType.FacNoContent, ABProjectEnum.resource_ui_buildroom },
        { SpritesType.FacNewContent, ABProjectEnum.resource_ui_buildroom },
        { SpritesType.UI, ABProjectEnum.resource_ui_roomicon },
        { SpritesType.UIGray, ABProjectEnum.resource_ui_roomicon },
    };
    /// <summary>
    /// Keyed by type and sprite name, e.g. "UIGray/12_gray", so the same index in different types
    /// never collides.
    /// </summary>
    Dictionary<string, Sprite> spriteCache = new Dictionary<string, Sprite>();

    /// <summary>
    /// 图集中的图标
    /// </summary>
    public Sprite GetSprites(SpritesType _type, int _index)
    {
        string name = SpriteName(_type, _index);
        string key = _type + "/" + name;
        Sprite sprite;
        // A cached null is not returned; the lookup is retried below.
        if (spriteCache.TryGetValue(key, out sprite) && sprite != null)
            return sprite;
        ABProjectEnum path;
        if (!spritesPath.TryGetValue(_type, out path))
            path = ABProjectEnum.resource_ui;
        sprite = GameProp.Inst.ABGetSprite(path, name);
        // The result is cached even when it is null.
        spriteCache[key] = sprite;
        return sprite;
    }

    static string SpriteName(SpritesType _type, int _index)
    {
        // Gray variants append a suffix, e.g. ContentLockIcon with index 7 gives "7_gray", while
        // TechIcon with index 7 gives "7".
        switch (_type)
        {
            case SpritesType.ContentLockIcon:
            case SpritesType.FacNoContent:
            case SpritesType.UIGray:
                return _index + "_gray";
            default:
                return _index.ToString();
        }
    }

    /// <summary>
    /// 文字颜色(正文, 描边)
    /// </summary>
    public void ChangeTextColor(Text _text, string _color, string _outline)
    {
        if (_text == null) return;
        _text.color = PublicFunction.GetColorToString(_color);
        // The outline colour changes only if the text has an Outline component.
        Outline outline = _text.GetComponent<Outline>();
        if (outline != null)
            outline.effectColor = PublicFunction.GetColorToString(_outline);
    }

    Image chameleon;
    /// <summary>
    /// 主界面变色龙图片
    /// </summary>
    public void ChameleonSet(Image _image)
    {
        // Keeps the reference and resets its tint to white.
        chameleon = _image;
        if (chameleon != null)
            chameleon.color = Color.white;
    }

    /// <summary>
    /// 营地状态描述语言id(卫生/饱食/心情/健康的平均值分档)
    /// </summary>
    public int GetCampDescriptionText()
    {
        // Tiers are inclusive at the lower bound. For example, 0.75 gives 2461, 0.6 gives 2462,
        // 0.3 gives 2463 and anything under 0.25 gives 2464.
        float average = MapManagerProp.Inst.OperatingAverage();
        if (average >= 0.75f) return CampDescriptionText;
        if (average >= 0.5f) return CampDescriptionText + 1;
        if (average >= 0.25f) return CampDescriptionText + 2;
        return CampDescriptionText + 3;
    }
    /// <summary>
    /// 营地状态描述(好->差)的第一个语言id
    /// </summary>
    const int CampDescriptionText = 2461;
    #endregion

    #region 顶点(跟随场景物体的界面)
    /// <summary>
    /// The vertex root for the current mode; bloodTranMain stays the main-screen root.
    /// </summary>
    Transform bloodTran;
    Transform bloodTranMain;
    /// <summary>
    /// One stack of inactive vertex objects per vertex type number.
    /// </summary>
    Dictionary<int, Stack<GameObject>> vertexPool = new Dictionary<int, Stack<GameObject>>();
    /// <summary>
    /// Damage numbers still on screen, so they can be recycled in bulk or by their timer, but not
    /// twice.
    /// </summary>
    List<GameObject> damageList = new List<GameObject>();

    /// <summary>
    /// 主界面顶点根节点
    /// </summary>
    public void Start(Transform _bloodTran)
    {
        // At start both roots point at the main-screen node.
        bloodTranMain = bloodTran = _bloodTran;
    }
    /// <summary>
    /// The four mode-specific setters all go through SetBloodTran.
    /// </summary>
    public void SetBloodTranCheck(Transform _bloodTran) { SetBloodTran(_bloodTran); }
    public void SetBloodTranTempCamp(Transform _bloodTran) { SetBloodTran(_bloodTran); }
    public void SetBloodTranInstancePort(Transform _bloodTran) { SetBloodTran(_bloodTran); }
    public void SetBloodTranExplore(Transform _bloodTran) { SetBloodTran(_bloodTran); }

    void SetBloodTran(Transform _bloodTran)
    {
        //切换玩法后旧的顶点都属于上一场景
        ReleaseAllPool();
        // Set after the release, so later vertices are created under the new root.
        bloodTran = _bloodTran;
    }

    Transform BloodTran
    {
        get
        {
            // In the main module the main root wins; otherwise the mode root is used, falling back
            // to the main root when it is null.
            if (GameProp.Inst.FunModule == FunModuleEnum.Main && bloodTranMain != null)
                return bloodTranMain;
            return bloodTran != null ? bloodTran : bloodTranMain;
        }
    }

    /// <summary>
    /// 临时隐藏主界面顶点(人员界面等)
    /// </summary>
    public void TempHideBloodTran(bool _isHide)
    {
        // Affects only the main-screen root, not a mode root.
        if (bloodTranMain != null)
            bloodTranMain.gameObject.SetActive(!_isHide);
    }

    /// <summary>
    /// 场景坐标 -> 顶点根节点下的界面坐标
    /// </summary>
    public Vector3 GetVertexPos(Vector3 _pos, float _h = 0)
    {
        // Prefers the CameraManager camera, then Camera.main; with neither, every vertex sits at
        // the root's origin.
        Camera camera = CameraManager.Inst != null ? CameraManager.Inst.GetCamera : null;
        if (camera == null) camera = Camera.main;
        if (camera == null) return Vector3.zero;
        // _h raises the world point before projecting, lifting the widget above the target.
        Vector3 screen = camera.WorldToScreenPoint(_pos + Vector3.up * _h);
        Vector3 scale = GameProp.Inst.temp;
        if (scale == Vector3.zero) scale = Vector3.one;
        // The result is relative to the screen centre and multiplied by GameProp's scale, with
        // zero treated as one. For example, on a 1080x1920 screen a point projecting to (540,
        // 1460) at scale 1 gives (0, 500, 0).
        return new Vector3((screen.x - Screen.width * 0.5f) * scale.x, (screen.y - Screen.height * 0.5f) * scale.y, 0);
    }

    public Transform GetVertex(int _type, Transform _follow, float _h = 0)
    {
        GameObject go = PopVertex(_type);
        // Born positions the widget immediately, so it doesn't flash at a pooled object's old spot
        // for a frame.
        ControlVettex(go, true).Born(_follow, _h);
        return go.transform;
    }

    public Transform GetVertex<T>(T _type, Transform _follow, float _h = 0) where T : Enum
    {
        // Uses the enum's numeric value as the pool key, e.g. VertexUIEnum.hint uses pool 28.
        return GetVertex(Convert.ToInt32(_type), _follow, _h);
    }

    public void RecycleVertex(int _type, GameObject _obj)
    {
        if (_obj == null) return;
        VertexFollow follow = _obj.GetComponent<VertexFollow>();
        // Stopped first so the pooled object no longer moves with its old target.
        if (follow != null) follow.Stop();
        _obj.SetActive(false);
        Stack<GameObject> pool;
        if (!vertexPool.TryGetValue(_type, out pool))
            vertexPool[_type] = pool = new Stack<GameObject>();
        // The Contains check keeps one object from being pushed twice, which would later hand it
        // to two users at once.
        if (!pool.Contains(_obj))
            pool.Push(_obj);
    }

    public void RecycleVertex<T>(T _type, GameObject _obj) where T : Enum
    {
        RecycleVertex(Convert.ToInt32(_type), _obj);
    }

    /// <summary>
    /// 已有的顶点改为跟随新目标
    /// </summary>
    public void Get_NewVertexPos(GameObject _obj, Transform _follow)
    {
        VertexFollow follow = ControlVettex(_obj, true);
        // Keeps the existing height offset and only swaps the target.
        follow.Born(_follow, follow.H);
    }

    /// <summary>
    /// 顶点跟随开关, 返回跟随组件
    /// </summary>
    public VertexFollow ControlVettex(GameObject _obj, bool _isOpen)
    {
        VertexFollow follow = _obj.GetComponent<VertexFollow>();
        // Adds the follower if the prefab lacks one.
        if (follow == null) follow = _obj.AddComponent<VertexFollow>();
        follow.enabled = _isOpen;
        return follow;
    }

    GameObject PopVertex(int _type)
    {
        Stack<GameObject> pool;
        GameObject go = null;
        if (vertexPool.TryGetValue(_type, out pool))
        {
            // Skips pooled entries that were destroyed meanwhile, since they compare equal to
            // null.
            while (pool.Count > 0 && go == null)
                go = pool.Pop();
        }
        if (go == null)
        {
            go = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_ui_part, "vertex" + _type);
            // The fixed name is how Recycle_GuideConstructIcon finds type-25 icons among the
            // root's children.
            go.name = "vertex" + _type;
        }
        Transform parent = BloodTran;
        // Only reparents when the parent differs, then resets scale and rotation so widgets moved
        // between roots look the same.
        if (parent != null && go.transform.parent != parent)
        {
            go.transform.SetParent(parent);
            go.transform.localScale = Vector3.one;
            go.transform.localRotation = Quaternion.identity;
        }
        go.SetActive(true);
        return go;
    }

    /// <summary>
    /// 伤害/治疗飘字
    /// </summary>
    /// <param name="_isSon">飘字位置在目标的"hp"子节点</param>
    /// <param name="_tran">目标</param>
    /// <param name="_num">数值</param>
    /// <param name="_isAdd">治疗</param>
    /// <param name="_source">伤害来源(可多个, 含暴击时放大显示)</param>
    public void ShowDamage(bool _isSon, Transform _tran, float _num, bool _isAdd, params DamageSource[] _source)
    {
        // Nothing is shown when there is no target or no vertex root.
        if (_tran == null || BloodTran == null) return;
        // Counts as critical if any listed source is Critical.
        bool critical = _source != null && Array.IndexOf(_source, DamageSource.Critical) >= 0;
        Transform follow = _tran;
        if (_isSon)
        {
            Transform hp = _tran.Find("hp");
            // Falls back to the target itself when it has no "hp" child.
            if (hp != null) follow = hp;
        }
        // No height offset on the hp child; 2 units above the target otherwise.
        Transform damage = GetVertex(DamageVertex, follow, _isSon ? 0 : 2);
        damageList.Add(damage.gameObject);
        Text text = damage.GetComponentInChildren<Text>();
        if (text != null)
        {
            // Rounds the magnitude up, e.g. _num -12.3 with _isAdd false shows "-13".
            text.text = (_isAdd ? "+" : "-") + Mathf.CeilToInt(Mathf.Abs(_num));
            // Green for healing, yellow for critical damage, white for other damage.
            text.color = _isAdd ? Color.green : (critical ? Color.yellow : Color.white);
        }
        damage.localScale = Vector3.one * (critical ? 1.5f : 1f);
        GameObject obj = damage.gameObject;
        DoTweenManager.Inst.DelayFunction(0.8f, () =>
        {
            // Remove fails if RecycleCheckAllDamage or ReleaseAllPool already cleared the list, so
            // the delayed callback doesn't recycle the object a second time.
            if (damageList.Remove(obj))
                RecycleVertex(DamageVertex, obj);
        });
    }

    /// <summary>
    /// 回收所有伤害飘字
    /// </summary>
    public void RecycleCheckAllDamage()
    {
        // Walks backwards and skips destroyed entries before clearing the whole list.
        for (int i = damageList.Count - 1; i >= 0; i--)
        {
            if (damageList[i] != null)
                RecycleVertex(DamageVertex, damageList[i]);
        }
        damageList.Clear();
    }

    /// <summary>
    /// 引导中建造图标(类型25)全部回收
    /// </summary>
    public void Recycle_GuideConstructIcon()
    {
        Stack<GameObject> pool;
        if (vertexPool.TryGetValue(25, out pool))
        {
            // Pooled icons are hidden again. Then every active child named vertex25 under the
            // current root is recycled, which covers icons still in use.
            foreach (GameObject go in pool)
                if (go != null) go.SetActive(false);
        }
        Transform parent = BloodTran;
        if (parent == null) return;
        for (int i = parent.childCount - 1; i >= 0; i--)
        {
            GameObject child = parent.GetChild(i).gameObject;
            if (child.activeSelf && child.name == "vertex25")
                RecycleVertex(25, child);
        }
    }

    /// <summary>
    /// 释放所有对象池
    /// </summary>
    public void ReleaseAllPool()
    {
        // Cleared first, so pending damage timers find nothing to recycle.
        damageList.Clear();
        foreach (var pool in vertexPool.Values)
        {
            foreach (GameObject go in pool)
            {
                // Only pooled objects are destroyed; vertices still in use are in no pool and stay
                // under their parent.
                if (go != null) GameObject.Destroy(go);
            }
        }
        vertexPool.Clear();
        foreach (var pool in effectPool.Values)
        {
            foreach (GameObject go in pool)
            {
                if (go != null) GameObject.Destroy(go);
            }
        }
        effectPool.Clear();
    }
    #endregion

    #region 特效
    Transform linkEffectTran;
    /// <summary>
    /// 界面特效挂点(抽卡/关卡胜利等)
    /// </summary>
    public Transform linkEffect
    {
        get
        {
            if (linkEffectTran == null)
            {
                // Created on first use and left inactive until a caller shows it.
                GameObject go = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_effect, "linkEffect");
                go.name = "linkEffect";
                go.SetActive(false);
                linkEffectTran = go.transform;
            }
            return linkEffectTran;
        }
    }

    /// <summary>
    /// One stack of inactive effect objects per GameGear kind.
    /// </summary>
    Dictionary<GameGear, Stack<GameObject>> effectPool = new Dictionary<GameGear, Stack<GameObject>>();

    public Transform CreateEffect(GameGear _gear)
    {
        Stack<GameObject> pool;
        GameObject go = null;
        if (effectPool.TryGetValue(_gear, out pool))
        {
            while (pool.Count > 0 && go == null)
                go = pool.Pop();
        }
        if (go == null)
        {
            go = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_effect, _gear.ToString());
            go.name = _gear.ToString();
            // New effects go under the UIHintMessage node, which GetTran loads without opening if
            // needed; reused effects keep the parent they had.
            Transform parent = UIManager.GetTran<UIHintMessage>();
            if (parent != null) go.transform.SetParent(parent);
        }
        go.SetActive(true);
        return go.transform;
    }

    public void RecycleEffect(GameGear _gear, GameObject _obj)
    {
        if (_obj == null) return;
        // Deactivated and pushed back for the next CreateEffect of the same kind.
        _obj.SetActive(false);
        Stack<GameObject> pool;
        if (!effectPool.TryGetValue(_gear, out pool))
            effectPool[_gear] = pool = new Stack<GameObject>();
        pool.Push(_obj);
    }
    #endregion

    /// <summary>
    /// 打开房间界面
    /// </summary>
    /// <param name="_roomID">房间id</param>
    /// <param name="_tab">"task_{设施序号}" 或空</param>
    /// <returns>打开的界面名</returns>
    public string JumpRoom(string _roomID, string _tab)
    {
        int roomID;
        // A non-numeric id opens nothing and returns an empty name.
        if (!int.TryParse(_roomID, out roomID)) return "";
        //未解锁的房间打开建造界面
        if (MapManagerProp.Inst.GetRoom(roomID) == null)
        {
            // A room MapManagerProp doesn't return opens the build screen for that id instead.
            UIManager.Show<UIBuild>(roomID);
            return nameof(UIBuild);
        }
        if (string.IsNullOrEmpty(_tab))
            UIManager.Show<UIRoom>(roomID);
        else
            UIManager.Show<UIRoom>(roomID, _tab);
        return nameof(UIRoom);
    }
}

/// <summary>
/// 界面顶点: 每帧把自己放到所跟随物体在屏幕上的位置
/// </summary>
public class VertexFollow : MonoBehaviour
{
    Transform target;
    float h;
    /// <summary>
    /// Exposes the height offset so Get_NewVertexPos can keep it when retargeting.
    /// </summary>
    public float H { get { return h; } }

    public void Born(Transform _target, float _h)
    {
        target = _target;
        h = _h;
        // Re-enables the follower, since Stop and ControlVettex may have disabled it.
        enabled = true;
        Follow();
    }

    public void Stop()
    {
        target = null;
        // Disabling stops LateUpdate, and clearing the target makes any direct Follow call a
        // no-op.
        enabled = false;
    }

    void LateUpdate()
    {
        // Runs in LateUpdate so the target's final position for the frame is used.
        Follow();
    }

    void Follow()
    {
        if (target == null) return;
        // Sets the local position, so the centred coordinates from GetVertexPos land correctly
        // when the parent is the vertex root.
        transform.localPosition = UIProp.Inst.GetVertexPos(target.position, h);
    }
}
