/*
 * Base for checkpoint obstacles. At birth it records ID as initialID, binds collision on the first
 * child and stores its start position. Trigger enter and exit are ignored once the checkpoint
 * state is End. Otherwise the collider resolves to an attackable AIZombiesCheckoint, which goes to
 * the ControlAIEnter and ControlAIExit hooks that subclasses override. DropHp absorbs nothing by
 * default, and OnExit unregisters the obstacle from CheckpointAIManager.
 */
using UnityEngine;
/// <summary>
/// 关卡障碍物基
/// </summary>
public class AIRoadblockBasic_Checkpoint : AIInstrument
{
    public CheckpointManager.OccupyGrid occupyGrid;
    protected AIRoadblockEnum aIRoadblockEnum;
    protected int initialID = 0;
    public Vector3 atkInitPos = Vector3.zero;
    /// <summary>
    /// A 0–1 chance, compared against a random roll in subclass DropHp, to ignore a hit entirely.
    /// </summary>
    public float skill_dodge_46 = 0f;
    public AIRoadblockEnum AIRoadblockEnum
    {
        get
        {
            return this.aIRoadblockEnum;
        }
    }
    public int InitialID
    {
        get
        {
            return this.initialID;
        }
    }
    protected MyGameConfig Config
    {
        get
        {
            return GameProp.Inst.MyGameConfig;
        }
    }
    protected override void OnBorn()
    {
        base.OnBorn();
        initialID = ID;
        DebugGame.Log("出生" + initialID.ToString());
        // Assumes the obstacle's collider sits on child 0. The door and door plank skip this
        // method and bind elsewhere.
        BindingColTools(tran.GetChild(0));
        atkInitPos = tran.position;
    }
    public void InItData(CheckpointManager.OccupyGrid _occupyGrid, AIRoadblockEnum _aIRoadblockEnum)
    {
        this.occupyGrid = _occupyGrid;
        this.aIRoadblockEnum = _aIRoadblockEnum;
    }
    /// <summary>
    /// Left empty, so the base reset does not run for these obstacles.
    /// </summary>
    protected override void ResetDic(bool _isUpgrade)
    {

    }
    /// <summary>
    /// 帧更新
    /// </summary>
    protected override void OnUpdate()
    {
        base.OnUpdate();
    }


    /// <summary>
    /// 碰撞进入
    /// </summary>
    /// <param name="_col"></param>
    public override void OnTriggerEnter(Collider _col)
    {
        // Does not call the base handler, unlike OnTriggerExit.
        if (CheckpointManager.Inst.GameState == ProcessState.End)
        {
            return;
        }
        DebugGame.Log("关卡障碍物进入碰撞");
        AIZombiesCheckoint aI =GetTagetAIZombie(_col.transform);
        if (aI != null)
        {
            ControlAIEnter(aI);
        }
    }
    protected virtual void ControlAIEnter(AIZombiesCheckoint _ai)
    {
    }

    /// <summary>
    /// 碰撞离开
    /// </summary>
    /// <param name="_col"></param>
    public override void OnTriggerExit(Collider _col)
    {
        // The base exit handler runs before the End check, so it runs even after the checkpoint
        // has ended.
        base.OnTriggerExit(_col);
        if (CheckpointManager.Inst.GameState == ProcessState.End)
        {
            return;
        }
        DebugGame.Log("离开碰撞");
        AIZombiesCheckoint aI = GetTagetAIZombie(_col.transform);
        if (aI != null)
        {
            ControlAIExit(aI);
        }
    }
    protected virtual void ControlAIExit(AIZombiesCheckoint _ai)
    {

    }
    public AIZombiesCheckoint GetTagetAIZombie(Transform _targetTran)
    {
        ColTools colTools = _targetTran.GetComponent<ColTools>();
        if (colTools == null)
        {
            return null;
        }
        AIZombiesCheckoint ai = colTools.ai as AIZombiesCheckoint;
        // IsCanAtkAIZombie is checked first, so a failed cast to AIZombiesCheckoint returns null
        // here instead of reading IsDie.
        if(!IsCanAtkAIZombie(ai)|| ai.IsDie)
        {
            return null;
        }
        return ai;
    }
    public bool IsCanAtkAIZombie(AIZombiesCheckoint _ai)
    {
        return _ai != null && !_ai.IsDie && !_ai.IsRebel;
    }
    /// <summary>
    /// The default takes no damage and reports 0. The roadblock and plank subclasses override it.
    /// </summary>
    public virtual float DropHp(float _num, params DamageSource[] damageSources)
    {
        return 0;
    }
    protected override void OnExit()
    {
        CheckpointAIManager.Inst.RemoveAIRoadback(this);
        base.OnExit();
    }
}
