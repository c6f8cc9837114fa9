/*
 * On entry, starts DateHandle; its completion callback starts MapManagerProp, wakes HeadProp and
 * requests StateMain, which takes effect on the next StateManager.FixedUpdate.
 */
using UnityEngine;

/// <summary>
/// 登录中
/// </summary>
public class StateLogin : IState
{
    public override void OnEnter()
    {
        DateHandle.Inst.Start(() =>
        {
            DebugGame.LogBlue("获取登录信息成功");

            MapManagerProp.Inst.Start();
            HeadProp.Inst.Awake();
            StateManager.TranslateTo<StateMain>();

        });

    }

    public override void OnExit()
    {
        
    }

    public override void OnFixedUpdate()
    {
        
    }
}
