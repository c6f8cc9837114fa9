/*
 * Switch state; its OnExit runs inside StateManager.FixedUpdate before next is applied, so leaving
 * it always enters StateLogin.
 */
using UnityEngine;

/// <summary>
/// 切换角色
/// </summary>
public class StateSwitch : IState
{
    public override void OnEnter()
    {

    }

    public override void OnExit()
    {
        StateManager.TranslateTo<StateLogin>();
    }

    public override void OnFixedUpdate()
    {

    }
}
