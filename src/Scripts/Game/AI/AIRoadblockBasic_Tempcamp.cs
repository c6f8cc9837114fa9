/*
 * Base roadblock for the tempcamp level. On spawn it records its starting id, binds collision
 * tools to its first child and stores a bullet origin. Trigger enter and exit look up a live,
 * non-rebel zombie through ColTools and pass it to the virtual ControlAIEnter and ControlAIExit
 * hooks, which are empty here. Both triggers do nothing once the game state is End. On exit the
 * block unregisters itself from TempCampAIManager before base cleanup runs.
 */
using UnityEngine;

/// <summary>
/// 关卡路障基本类
/// </summary>
public class AIRoadblockBasic_Tempcamp : AIInstrument
{
    /// <summary>
    /// 障碍物的格子
    /// </summary>
    public CheckpointManager.OccupyGrid occupyGrid;
    /// <summary>
    /// 障碍物类型
    /// </summary>
    protected AIRoadblockEnum aIRoadblockEnum;

    /// <summary>
    /// 初始id
    /// </summary>
    protected  int initialID;
    /// <summary>
    /// 障碍物类型
    /// </summary>
    public AIRoadblockEnum AIRoadblockEnum
    {
        get
        {
            return aIRoadblockEnum;
        }
    }

    /// <summary>
    /// 原始id
    /// </summary>
    public int InitialID
    {
        get
        {
            return initialID;
        }
    }


    /// <summary>
    /// 游戏配置
    /// </summary>
    protected MyGameConfig Config
    {
        get
        {
            return GameProp.Inst.MyGameConfig;
        }
    }

    // 子弹出发点
    public Vector3 atkInitPos;
    /// <summary>
    /// 定义的公共变量通过技能增加(必须与Atk_CarShield相同)
    /// </summary>
    public float skill_dodge_46;

    protected override void OnBorn()
    {
        base.OnBorn();
        // Captured at spawn and exposed through InitialID.
        initialID = ID;
        DebugGame.Log("出生"+initialID);
        // The prefab must have at least one child, because the collision tools are bound to child
        // 0.
        BindingColTools(tran.GetChild(0));
        // Taken once at spawn and not updated if the block moves.
        atkInitPos = tran.position;
    }

    public void InItData(CheckpointManager.OccupyGrid _occupyGrid, AIRoadblockEnum _aIRoadblockEnum)
    {
        occupyGrid = _occupyGrid;
        aIRoadblockEnum = _aIRoadblockEnum;
    }
    /// <summary>
    /// Left empty because roadblocks have no upgrade effects to rebuild.
    /// </summary>
    protected override void ResetDic(bool _isUpgrade)
    {
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
    }
    /// <summary>
    /// Unlike OnTriggerExit, this does not call the base handler.
    /// </summary>
    public override void OnTriggerEnter(Collider _col)
    {
        if (CheckpointManager.Inst.GameState == ProcessState.End)
        {
            return;
        }
        DebugGame.Log("关卡障碍物进入碰撞");
        AIZombies_TempCamp aiZomOwner = GetTagetAIZombie(_col.transform);
        //碰撞处理
        if (aiZomOwner!=null)
        {
            ControlAIEnter(aiZomOwner);
        }
        
    }

    /// <summary>
    /// 控制碰撞中的怪物
    /// </summary>
    /// <param name="_ai"></param>
    protected virtual void ControlAIEnter(AIZombies_TempCamp _ai)
    {

    }

    /// <summary>
    /// 结束碰撞
    /// </summary>
    /// <param name="_col"></param>
    public override void OnTriggerExit(Collider _col)
    {
        base.OnTriggerExit(_col);
        if (CheckpointManager.Inst.GameState == ProcessState.End)
        {
            return;
        }
        DebugGame.Log("离开碰撞");

        AIZombies_TempCamp aiZomOwner = GetTagetAIZombie(_col.transform);

        if (aiZomOwner!=null)
        {
            ControlAIExit(aiZomOwner);
        }

      
    }

    /// <summary>
    /// 控制碰撞中的怪物退出
    /// </summary>
    /// <param name="_ai"></param>
    protected virtual void ControlAIExit(AIZombies_TempCamp _ai)
    {

    }


    public AIZombies_TempCamp GetTagetAIZombie(Transform _targetTran)
    {
        ColTools tagetTools = _targetTran.GetComponent<ColTools>();
        if (tagetTools == null)
        {
            return null;
        }
        // The as cast yields null for non-zombie owners; IsCanAtkAIZombie rejects null first, so
        // the IsDie check is never reached with null.
        AIZombies_TempCamp aiZom = tagetTools.ai as AIZombies_TempCamp;
        if (IsCanAtkAIZombie(aiZom)==false ||aiZom.IsDie)
        {
            return null;
        }

        return aiZom;

    }

    public bool IsCanAtkAIZombie(AIZombies_TempCamp _ai)
    {
        
        // Targets must be non-null, alive and not rebel.
        if (_ai !=null && false == _ai.IsDie && _ai.IsRebel == false)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 掉血
    /// </summary>
    /// <param name="_num"></param>
    public virtual float DropHp(float _num, params DamageSource[] damageSources)
    {
        // The base block takes no damage and always reports 0.
        return 0;
    }


    protected override void OnExit()
    {      
        // Unregisters before the base exit so the manager no longer lists a leaving block.
        TempCampAIManager.Inst.RemoveAIRoadback(this);        
        base.OnExit();
    }
}
