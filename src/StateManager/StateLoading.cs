/*
 * Loading state whose enter, exit and per-tick hooks all do nothing.
 */
using UnityEngine;

/// <summary>
/// 加载中
/// </summary>
public class StateLoading : IState
{
    public override void OnEnter()
    {
        
    }

    public override void OnExit()
    {
        
    }

    public override void OnFixedUpdate()
    {
        
    }
}
