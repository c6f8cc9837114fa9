/*
 * Keeps one instance per screen type under a persistent canvas root and drives the UIBase
 * lifecycle through CallLoad, CallShow, CallHide and CallFixedUpdate. Load instantiates and
 * registers a screen, and Show activates it and moves it to the end of the open stack. Hide takes
 * a screen off the stack, hides or destroys it, then reopens any Jump source recorded for it with
 * that source's last parameters. All state lives in static collections, which EnsureRoot resets
 * whenever the root has to be built again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 界面管理：所有界面(UIBase 子类)的打开、关闭与查询。
/// <para>
/// 根节点 "UIRoot"(Canvas，常驻)在第一次使用时创建，下面按 UILayer 顺序每层一个同名子节点(Normal、Back、High、Message、Loading、Net，
/// 后面的层显示在上面)，另有界面相机 "UICamera"(正交，1 世界单位 = 1 像素，界面坐标即屏幕坐标)。
/// </para>
/// <para>
/// Show&lt;T&gt;：第一次打开时按类名从资源包 resource_prefab_ui 实例化界面预制体(缺失时为占位物体)，挂到其 Layer 节点下，
/// 挂上(或取到)T 组件并调用 OnLoad；每次打开激活物体、置于本层最上面、记入打开栈，调用 OnAttach(仅从关闭变为打开时)与 OnShow(参数)。
/// Hide&lt;T&gt;：调用 OnHidePre、OnHide，隐藏物体(IsDestroyWhenHide 时销毁)，移出打开栈；若该界面是 Jump 带返回打开的，随后重新打开来源界面。
/// 打开中的界面每个固定帧由 UIManager.FixedUpdate() 调用 OnFixedUpdate(启动类每个固定帧调用它)。
/// </para>
/// <para>
/// 基础界面：主界面 UIMain、UIMain2 与 Normal 层的界面(如据点主界面)。Home() 关闭 Back、High、Message、Normal 层中的非基础界面，
/// Loading 层(登录、引导)与 Net 层(网络遮罩、提示)不受影响；Judge_IsOnlyBaseUI() 判断 Back、High、Message 层是否只剩基础界面。
/// </para>
/// </summary>
public static class UIManager
{
    /// <summary>
    /// Created by EnsureRoot; a null or destroyed root makes the next access rebuild everything.
    /// </summary>
    private static GameObject root;
    private static Camera uiCamera;
    /// <summary>
    /// EnsureRoot fills this with one node for every UILayer value, so once the root exists a
    /// lookup by layer always finds an entry.
    /// </summary>
    private static readonly Dictionary<UILayer, Transform> layers = new Dictionary<UILayer, Transform>();
    /// <summary>已加载的界面(类型 -> 实例)</summary>
    private static readonly Dictionary<Type, UIBase> loaded = new Dictionary<Type, UIBase>();
    /// <summary>打开栈：按打开(或再次打开)的先后，最后一个在最上面</summary>
    private static readonly List<UIBase> openStack = new List<UIBase>();
    /// <summary>每个界面最近一次打开的参数</summary>
    private static readonly Dictionary<Type, object[]> lastParams = new Dictionary<Type, object[]>();
    /// <summary>Jump 带返回：目标界面关闭后重新打开的来源界面</summary>
    private static readonly Dictionary<Type, Type> jumpBack = new Dictionary<Type, Type>();
    /// <summary>基础界面的类名</summary>
    private static readonly HashSet<string> baseUIs = new HashSet<string> { "UIMain", "UIMain2" };

    /// <summary>
    /// UI 根节点(第一次访问时创建)
    /// </summary>
    public static Transform Root
    {
        get
        {
            EnsureRoot();
            return root.transform;
        }
    }

    /// <summary>
    /// 界面相机：界面节点的 position 经它 WorldToScreenPoint 得到屏幕坐标
    /// </summary>
    public static Camera UICamera
    {
        get
        {
            EnsureRoot();
            return uiCamera;
        }
    }

    /// <summary>
    /// 取某层的节点
    /// </summary>
    public static Transform GetLayer(UILayer _layer)
    {
        EnsureRoot();
        return layers[_layer];
    }

    /// <summary>
    /// 打开界面
    /// </summary>
    public static T Show<T>(params object[] paramObjects) where T : UIBase
    {
        // The cast is applied to null when loading fails, so callers get null rather than an
        // exception.
        return (T)Show(typeof(T), paramObjects);
    }

    /// <summary>
    /// 关闭界面(未打开时不做事)
    /// </summary>
    public static void Hide<T>() where T : UIBase
    {
        Hide(typeof(T));
    }

    /// <summary>
    /// 取界面根节点，或界面下 _path 处的节点；界面尚未加载时先加载(不打开)
    /// </summary>
    public static Transform GetTran<T>(string _path = "") where T : UIBase
    {
        // Uses Load, not Show, so a screen that was never opened is created inactive and stays
        // hidden.
        UIBase ui = Load(typeof(T));
        if (ui == null) return null;
        return string.IsNullOrEmpty(_path) ? ui.transform : ui.transform.Find(_path);
    }

    /// <summary>
    /// 界面是否打开
    /// </summary>
    public static bool GetTranOpen<T>() where T : UIBase
    {
        UIBase ui = Get(typeof(T));
        // A destroyed or never-loaded screen counts as closed.
        return ui != null && ui.IsOpen;
    }

    /// <summary>
    /// 按类名判断界面是否打开
    /// </summary>
    public static bool CheckOpen(string _uiName)
    {
        if (string.IsNullOrEmpty(_uiName)) return false;
        foreach (UIBase ui in OpenList())
        {
            // Compares the simple class name, without namespace.
            if (ui.GetType().Name == _uiName) return true;
        }
        return false;
    }

    /// <summary>
    /// 回到主界面：关闭 Back、High、Message、Normal 层中的非基础界面
    /// </summary>
    public static void Home()
    {
        List<UIBase> list = OpenList();
        // Walks a copy from the top of the stack down, so hiding screens, and any reopening that
        // triggers, does not disturb the loop.
        for (int i = list.Count - 1; i >= 0; i--)
        {
            UIBase ui = list[i];
            if (IsBaseUI(ui)) continue;
            if (ui.Layer == UILayer.Loading || ui.Layer == UILayer.Net) continue;
            // The return link is dropped first; otherwise hiding this screen would reopen its
            // source.
            jumpBack.Remove(ui.GetType());
            Hide(ui.GetType());
        }
    }

    /// <summary>
    /// 从界面 TFrom 跳到界面 TTo：关闭 TFrom，以参数打开 TTo；_isBack 为 true 时 TTo 关闭后重新打开 TFrom(用它上次的参数)
    /// </summary>
    public static void Jump<TTo, TFrom>(bool _isBack, params object[] paramObjects) where TTo : UIBase where TFrom : UIBase
    {
        Type from = typeof(TFrom);
        Type to = typeof(TTo);
        UIBase fromUI = Get(from);
        // Read before hiding, because Hide clears IsOpen.
        bool fromOpen = fromUI != null && fromUI.IsOpen;
        // If TFrom was itself opened by a Jump with return, hiding it reopens its own source here,
        // before TTo is shown above it.
        Hide(from);
        // A return link is recorded only when TFrom was actually open and differs from TTo. In
        // every other case any old link for TTo is removed, so closing TTo won't reopen a previous
        // source.
        if (_isBack && fromOpen && to != from)
        {
            jumpBack[to] = from;
        }
        else
        {
            jumpBack.Remove(to);
        }
        Show(to, paramObjects);
    }

    /// <summary>
    /// Back、High、Message 层是否只剩基础界面(没有别的界面挡在主界面上)
    /// </summary>
    public static bool Judge_IsOnlyBaseUI()
    {
        foreach (UIBase ui in OpenList())
        {
            // Base screens include every Normal-layer screen, and Loading and Net screens never
            // make the result false.
            if (IsBaseUI(ui)) continue;
            if (ui.Layer == UILayer.Back || ui.Layer == UILayer.High || ui.Layer == UILayer.Message) return false;
        }
        return true;
    }

    /// <summary>
    /// 每个固定帧：打开中的界面依打开顺序执行 OnFixedUpdate(由启动类调用)
    /// </summary>
    public static void FixedUpdate()
    {
        // Works on a copy, so a screen's OnFixedUpdate can open or close screens without breaking
        // the iteration.
        List<UIBase> list = OpenList();
        for (int i = 0; i < list.Count; i++)
        {
            UIBase ui = list[i];
            // Skips screens closed earlier in this same pass.
            if (ui == null || !ui.IsOpen) continue;
            try
            {
                ui.CallFixedUpdate();
            }
            catch (Exception e)
            {
                // When one screen throws, the exception is logged and the remaining screens still
                // update.
                Debug.LogException(e);
            }
        }
    }

    #region 内部
    private static bool IsBaseUI(UIBase _ui)
    {
        // Any screen on the Normal layer counts as base regardless of its name.
        return baseUIs.Contains(_ui.GetType().Name) || _ui.Layer == UILayer.Normal;
    }

    /// <summary>
    /// 打开栈的副本(去掉已被销毁的)
    /// </summary>
    private static List<UIBase> OpenList()
    {
        // Destroyed Unity objects compare equal to null, so screens destroyed elsewhere drop out
        // of the stack here.
        openStack.RemoveAll(ui => ui == null);
        return new List<UIBase>(openStack);
    }

    private static UIBase Get(Type _type)
    {
        if (loaded.TryGetValue(_type, out UIBase ui))
        {
            if (ui != null) return ui;
            loaded.Remove(_type); //物体已被销毁
        }
        return null;
    }

    private static UIBase Show(Type _type, object[] _params)
    {
        UIBase ui = Load(_type);
        if (ui == null) return null;
        // Stored so a Jump return can reopen this screen with the same arguments; null becomes an
        // empty array.
        if (_params == null) _params = new object[0];
        lastParams[_type] = _params;

        ui.gameObject.SetActive(true);
        // Draws it above the other screens of the same layer.
        ui.transform.SetAsLastSibling();
        // Remove then Add moves an already open screen to the top of the stack without listing it
        // twice.
        openStack.Remove(ui);
        openStack.Add(ui);
        ui.CallShow(_params);
        return ui;
    }

    private static void Hide(Type _type)
    {
        UIBase ui = Get(_type);
        if (ui == null || !ui.IsOpen) return;
        // Removed before CallHide, so OnHidePre and OnHide already see the stack without this
        // screen.
        openStack.Remove(ui);
        ui.CallHide();
        if (ui == null) return; //OnHide 里销毁了自己
        // Destroyed screens are also dropped from loaded, so the next Show instantiates the prefab
        // again.
        if (ui.IsDestroyWhenHide)
        {
            loaded.Remove(_type);
            UnityEngine.Object.Destroy(ui.gameObject);
        }
        else
        {
            ui.gameObject.SetActive(false);
        }

        if (jumpBack.TryGetValue(_type, out Type from))
        {
            // The link is removed before reopening, so it fires once. p is null if the source was
            // never shown, and Show turns that into no parameters.
            jumpBack.Remove(_type);
            lastParams.TryGetValue(from, out object[] p);
            Show(from, p);
        }
    }

    /// <summary>
    /// 加载界面：实例化预制体(按类名)，挂到层节点下，挂上界面组件，调用 OnLoad；已加载的直接返回
    /// </summary>
    private static UIBase Load(Type _type)
    {
        UIBase ui = Get(_type);
        if (ui != null) return ui;
        // Rejects types that are not UIBase and abstract types, since neither can be added as the
        // screen component.
        if (!typeof(UIBase).IsAssignableFrom(_type) || _type.IsAbstract)
        {
            DebugGame.LogError("不是界面类型：" + _type);
            return null;
        }
        EnsureRoot();

        // The prefab is found by the bare class name, e.g. UIRoom loads the asset named UIRoom
        // from resource_prefab_ui.
        GameObject go = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_ui, _type.Name);
        if (go == null)
        {
            DebugGame.LogError("界面预制体加载失败：" + _type.Name);
            return null;
        }
        go.name = _type.Name;
        // A matching component already on the prefab is reused; otherwise one of the exact type is
        // added.
        ui = go.GetComponent(_type) as UIBase;
        if (ui == null)
        {
            ui = go.AddComponent(_type) as UIBase;
        }
        // Layer is read from the new instance, so a subclass override picks the parent node, and
        // false keeps the prefab's local layout.
        go.transform.SetParent(layers[ui.Layer], false);
        // Registered before OnLoad, so code in OnLoad that loads this type finds this instance
        // instead of creating another.
        loaded[_type] = ui;
        ui.CallLoad();
        // A screen loaded only for lookup is left inactive; Show activates it afterwards.
        if (!ui.IsOpen && ui != null)
        {
            ui.gameObject.SetActive(false);
        }
        return ui;
    }

    /// <summary>
    /// 创建 UI 根节点、层节点与界面相机
    /// </summary>
    private static void EnsureRoot()
    {
        // The root is DontDestroyOnLoad, so this normally runs once. If the root was destroyed,
        // every cached screen went with it, so all collections are reset.
        if (root != null) return;
        layers.Clear();
        loaded.Clear();
        openStack.Clear();
        jumpBack.Clear();
        lastParams.Clear();

        root = new GameObject("UIRoot", typeof(RectTransform));
        UnityEngine.Object.DontDestroyOnLoad(root);
        root.layer = 5; //UI
        Canvas canvas = root.AddComponent<Canvas>();
        canvas.renderMode = RenderMode.ScreenSpaceOverlay;
        CanvasScaler scaler = root.AddComponent<CanvasScaler>();
        scaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
        // Canvas content scales against a 1080x1920 reference resolution.
        scaler.referenceResolution = new Vector2(1080, 1920);
        root.AddComponent<GraphicRaycaster>();
        RectTransform rootRect = (RectTransform)root.transform;
        rootRect.sizeDelta = new Vector2(Screen.width, Screen.height);
        rootRect.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);

        GameObject cam = new GameObject("UICamera");
        cam.transform.SetParent(root.transform, false);
        // The camera sits at the screen centre, and with orthographicSize set to half the screen
        // height it spans exactly the screen. For example, on a 1920-pixel-high screen, size 960
        // covers y 0 to 1920.
        cam.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, -1000f);
        uiCamera = cam.AddComponent<Camera>();
        uiCamera.orthographic = true;
        uiCamera.orthographicSize = Screen.height / 2f;
        uiCamera.nearClipPlane = 0.1f;
        uiCamera.farClipPlane = 2000f;
        // Depth 10 with depth-only clearing draws over lower-depth cameras without erasing their
        // image.
        uiCamera.depth = 10;
        uiCamera.clearFlags = CameraClearFlags.Depth;
        uiCamera.cullingMask = 1 << 5; //UI

        // Creates one child per UILayer value in Enum.GetValues order (ascending value). Later
        // siblings render above earlier ones, so enum order sets the stacking.
        foreach (UILayer layer in Enum.GetValues(typeof(UILayer)))
        {
            GameObject go = new GameObject(layer.ToString(), typeof(RectTransform));
            go.layer = 5;
            RectTransform rt = (RectTransform)go.transform;
            rt.SetParent(root.transform, false);
            // Each layer node stretches over the whole root.
            rt.anchorMin = Vector2.zero;
            rt.anchorMax = Vector2.one;
            rt.sizeDelta = Vector2.zero;
            rt.anchoredPosition = Vector2.zero;
            layers[layer] = rt;
        }
    }
    #endregion
}
