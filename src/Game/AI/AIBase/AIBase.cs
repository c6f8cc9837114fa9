/*
 * Base for map AI that are plain objects, not components. Born binds a transform and table ID,
 * clears the exit flag, stamps stateTime and runs OnBorn. Update, called by a manager, runs
 * OnUpdate and then steps the state machine, and skips both after Exit or when there is no
 * transform. Exit runs OnExit only once, and OnExit detaches the collision forwarder set up by
 * BindingColTools.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 所有地图AI（人物、丧尸、设施、塔）的基类。
/// 不是组件：由各管理器 new 出来，Born 绑定场景物体，管理器每帧调用 Update。
/// </summary>
public class AIBase
{
    protected Transform tran;
    /// <summary>AI 对应的场景物体</summary>
    public Transform Tran { get { return tran; } }
    public GameObject gameObject { get { return tran != null ? tran.gameObject : null; } }

    protected int id;
    /// <summary>表ID</summary>
    public int ID { get { return id; } }

    /// <summary>AI 状态机（状态在 Update 中推进）</summary>
    public IStateManager MyStateManager;

    /// <summary>基础攻击力</summary>
    protected float basicAtk;
    protected float hp;
    protected float hpMax;
    /// <summary>1 / hpMax</summary>
    protected float hpMaxFx;
    public float Hp { get { return hp; } }
    public float HPMax { get { return hpMax; } }

    /// <summary>头顶血条（UIProp 顶点UI）</summary>
    protected Transform vertexUI;
    protected ColTools colTools;
    protected Animator anim;
    /// <summary>进入当前状态的时间</summary>
    protected float stateTime;

    protected bool isExit;
    public bool IsExit { get { return isExit; } }

    /// <summary>
    /// 出生：绑定物体与表ID
    /// </summary>
    public virtual void Born(Transform _tran, int _id)
    {
        tran = _tran;
        id = _id;
        isExit = false;
        stateTime = TimeManager.TimeTime;
        // The state machine survives repeated Born calls, so a reused AI keeps its existing
        // IStateManager instead of getting a new one.
        if (MyStateManager == null)
        {
            MyStateManager = new IStateManager();
        }
        OnBorn();
    }

    protected virtual void OnBorn()
    {
    }

    /// <summary>
    /// 每帧由管理器调用：先跑自身逻辑，再推进状态机
    /// </summary>
    public virtual void Update()
    {
        if (isExit || tran == null)
        {
            return;
        }
        OnUpdate();
        // isExit is checked again because OnUpdate may call Exit, and the state machine must not
        // step in that same frame.
        if (!isExit && MyStateManager != null)
        {
            MyStateManager.FixedUpdate();
        }
    }

    protected virtual void OnUpdate()
    {
    }

    /// <summary>
    /// 退出（回收/销毁）
    /// </summary>
    public void Exit()
    {
        if (isExit)
        {
            return;
        }
        isExit = true;
        OnExit();
    }

    protected virtual void OnExit()
    {
        if (colTools != null)
        {
            // The ai reference is cleared before the forwarder is dropped, so the component left
            // on the scene object no longer points at this exited AI.
            colTools.ai = null;
            colTools = null;
        }
    }

    /// <summary>
    /// 记录进入状态的时间(技能类等外部也会调用)
    /// </summary>
    public void ChangeState()
    {
        stateTime = TimeManager.TimeTime;
    }

    /// <summary>
    /// 把碰撞转发器挂到物体上，碰撞回调回到本AI
    /// </summary>
    public void BindingColTools(Transform _tran)
    {
        if (_tran == null)
        {
            return;
        }
        // An existing ColTools on the object is reused and one is added only when missing; Born
        // then points it at this AI.
        colTools = _tran.GetComponent<ColTools>();
        if (colTools == null)
        {
            colTools = _tran.gameObject.AddComponent<ColTools>();
        }
        colTools.Born(this);
    }

    public virtual void OnTriggerEnter(Collider _col)
    {
    }

    public virtual void OnTriggerExit(Collider _col)
    {
    }

    public virtual void OnSkillColEnter(Collider _col)
    {
    }

    public virtual void OnSkillColExit(Collider _col)
    {
    }

    /// <summary>
    /// 整点（游戏时间）通知
    /// </summary>
    public virtual void HourToBroadcast(float _h)
    {
    }

    /// <summary>
    /// 刷新头顶血条
    /// </summary>
    public virtual void ChangeHpUI()
    {
        if (vertexUI == null)
        {
            return;
        }
        // The fill ratio is clamped to 0..1 and is 0 when hpMax is not positive; for example, hp
        // 30 of 120 gives 0.25.
        float value = hpMax > 0f ? Mathf.Clamp01(hp / hpMax) : 0f;
        Transform hpTran = vertexUI.Find("hp");
        Slider slider = hpTran != null ? hpTran.GetComponent<Slider>() : vertexUI.GetComponentInChildren<Slider>();
        if (slider != null)
        {
            slider.value = value;
        }
        // The bar is only ever switched on here, never off. It appears once health is strictly
        // between empty and full, so a hidden bar stays hidden at full or zero.
        if (!vertexUI.gameObject.activeSelf && value < 1f && value > 0f)
        {
            vertexUI.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// 暂停/恢复动画
    /// </summary>
    public virtual void AnimPasue(bool _isPasue)
    {
        if (anim != null)
        {
            // Resuming always sets speed 1, whatever the speed was before the pause.
            anim.speed = _isPasue ? 0f : 1f;
        }
    }

    protected static void Destroy(Object _obj)
    {
        if (_obj != null)
        {
            Object.Destroy(_obj);
        }
    }
}
