/*
 * Two deferred state machines: IStateManager, one per AI, hands its AIBase to OnEnter, while the
 * static StateManager runs the global IState states. TranslateTo only stores the next state.
 * FixedUpdate later calls OnExit on the old state, OnEnter on the new one, then OnFixedUpdate, all
 * in the same tick.
 */
using UnityEngine;

public abstract class IStateAI
{
     public virtual void OnEnter(AIBase _ai)
    { }

     public virtual void OnExit()
    { }

     public virtual void OnFixedUpdate()
    { }
}

/// <summary>
/// AI转状态机
/// </summary>
public class IStateManager
{
    private IStateAI current, next;

    private AIBase ai;
    /// <summary>
    /// 转到对应的状态
    /// </summary>
    public void TranslateTo<T>(AIBase _ai) where T : IStateAI, new()
    {
        // Only the last request before a tick takes effect, together with the AI passed in that
        // call.
        this.next = new T();
        
        if(_ai is AIRepairman)
        {
            DebugGame.Log("check airepair TranslateTo "+next?.ToString());
        }

        ai = _ai;
    }


   

    /// <summary>
    /// 状态机的状态及变化等操作需要放在FixedUpdate中处理的
    /// </summary>
    public void FixedUpdate()
    {
        if (this.next != null)
        {
            this.current?.OnExit();
            this.current = this.next;
            this.next = null;
            this.current?.OnEnter(this.ai);
        }

        this.current?.OnFixedUpdate();
    }

}

/// <summary>
/// 状态管理器
/// </summary>
public static class StateManager
{
    // 当前状态
    private static IState current, next;

    /// <summary>
    /// 转到对应的状态
    /// </summary>
    public static void TranslateTo<T>() where T : IState, new()
    {
        // Overwrites any pending request.
        next = new T();
    }

    /// <summary>
    /// 状态机的状态及变化等操作需要放在FixedUpdate中处理的
    /// </summary>
    public static void FixedUpdate()
    {
        if (next != null)
        {
            current?.OnExit();
            current = next; 
            next = null;
            current?.OnEnter();
        }
        current?.OnFixedUpdate();
    }
}
