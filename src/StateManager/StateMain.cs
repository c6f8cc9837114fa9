/*
 * Main running state: starts GameProp on entry, exits it when left, and each tick updates only the
 * module selected by GameProp.Inst.FunModule.
 */
using UnityEngine;

/// <summary>
/// 正常状态
/// </summary>
public class StateMain : IState
{
    public override void OnEnter()
    {
        GameProp.Inst.Start();//CG laoding部分初始化
    }

    public override void OnExit()
    {
        GameProp.Inst.Exit();
    }

    public override void OnFixedUpdate()
    {
        // Net and any other unlisted value fall to default, so no module updates while an _isNet
        // callback Post is pending.
        switch (GameProp.Inst.FunModule)
        {
            case FunModuleEnum.Main:
                GameProp.Inst.Update();//laoding 部分updata
                break;
            case FunModuleEnum.Checkpoint:
                CheckpointManager.Inst.Update();
                break;
            case FunModuleEnum.TempCamp:
                TempCampManage.Inst.Update();
                break;
            case FunModuleEnum.Explore:
                ExploreProp.Inst.Update();
                break;
            case FunModuleEnum.InstancePort:
                InstancePortManager.Inst.Update();
                break;
            default:
                break;
        }
    }

}
