using UnityEngine;

/// <summary>
/// 界面基类：挂在界面预制体的根物体上，由 UIManager 打开/关闭。
/// 调用顺序：第一次打开时 OnLoad(只一次)；每次打开 OnAttach(注册事件) -> OnShow(参数)；已打开时再打开只调 OnShow；
/// 打开期间每个固定帧 OnFixedUpdate；关闭时 OnHidePre -> OnHide，然后隐藏(IsDestroyWhenHide 时销毁，销毁时 OnDestroy)。
/// </summary>
public abstract class UIBase : MonoBehaviour
{
    /// <summary>
    /// 界面所在的层(UI根节点下的同名子节点)
    /// </summary>
    public virtual UILayer Layer
    {
        get { return UILayer.Normal; }
    }

    /// <summary>
    /// 关闭时是否销毁(否则只隐藏，下次打开复用)
    /// </summary>
    public virtual bool IsDestroyWhenHide
    {
        get { return false; }
    }

    /// <summary>
    /// 是否加载过(OnLoad 已调用)
    /// </summary>
    public bool IsLoaded { get; private set; }

    /// <summary>
    /// 是否处于打开状态
    /// </summary>
    public bool IsOpen { get; private set; }

    /// <summary>
    /// 第一次打开时调用一次：取节点、绑定按钮
    /// </summary>
    protected virtual void OnLoad() { }

    /// <summary>
    /// 每次从关闭变为打开时调用(在 OnShow 之前)：注册事件
    /// </summary>
    protected virtual void OnAttach(params object[] paramObjects) { }

    /// <summary>
    /// 每次打开时调用：按参数刷新
    /// </summary>
    protected virtual void OnShow(params object[] paramObjects) { }

    /// <summary>
    /// 关闭前调用(在 OnHide 之前)
    /// </summary>
    protected virtual void OnHidePre() { }

    /// <summary>
    /// 关闭时调用：注销事件
    /// </summary>
    protected virtual void OnHide() { }

    /// <summary>
    /// 打开期间每个固定帧调用
    /// </summary>
    protected virtual void OnFixedUpdate() { }

    /// <summary>
    /// 界面物体销毁时(Unity 消息)
    /// </summary>
    protected virtual void OnDestroy() { }

    /// <summary>
    /// 刘海屏适配：子类在 OnLoad 里按 GameProp.offset_Height 下移顶部节点
    /// </summary>
    protected virtual void ScreenAdjust_OnLoad() { }

    /// <summary>
    /// 取界面下路径 _path 处物体上的组件
    /// </summary>
    public T GetComponent<T>(string _path) where T : Component
    {
        Transform t = string.IsNullOrEmpty(_path) ? transform : transform.Find(_path);
        if (t == null)
        {
            DebugGame.LogError(GetType().Name + " 找不到节点 " + _path);
            return null;
        }
        return t.GetComponent<T>();
    }

    /// <summary>
    /// 取界面下路径 _path 处的节点
    /// </summary>
    protected Transform Find(string _path)
    {
        return transform.Find(_path);
    }

    #region UIManager 调用
    internal void CallLoad()
    {
        if (IsLoaded) return;
        IsLoaded = true;
        OnLoad();
    }

    internal void CallShow(object[] _params)
    {
        bool wasOpen = IsOpen;
        IsOpen = true;
        if (!wasOpen)
        {
            OnAttach(_params);
        }
        OnShow(_params);
    }

    internal void CallHide()
    {
        if (!IsOpen) return;
        OnHidePre();
        IsOpen = false;
        OnHide();
    }

    internal void CallFixedUpdate()
    {
        if (IsOpen) OnFixedUpdate();
    }
    #endregion
}
