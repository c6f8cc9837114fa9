/*
 * Boosts the base value the closer the chip's current target is to the door, up to 3x at distance
 * 0.
 */
using UnityEngine;

/// <summary>
/// 越靠近障碍物伤害越高
/// </summary>
public class ChipSkill18: ChipSkillBase
{
    public override float GetValue()
    {
        float value = base.GetValue();
        float dis = 100;

        if (mChipObj.curEnemyTarget != null && mChipObj.curEnemyTarget.Tran != null)
        {
            // By default the door position is the second door plank; Checkpoint and TempCamp modes
            // use their own door.
            Vector3 pos = MapManagerProp.Inst.GetDoorRoom().GetDoorPlanks()[1].Tran.position;
            if (GameProp.Inst.FunModule == FunModuleEnum.Checkpoint)
                pos = CheckpointAIManager.Inst.aiDoor.Tran.position;
            else if (GameProp.Inst.FunModule == FunModuleEnum.TempCamp)
                pos = TempCampAIManager.Inst.GetDoor().Tran.position;

            

             dis = Vector3.Distance(mChipObj.curEnemyTarget.Tran.position, pos);
        }

        // Distance is clamped to 0..100. At 25 the multiplier is 1+2*0.75=2.5, and with no target
        // dis stays 100, giving 1x.
        return value*(1+2.0f*(1-Mathf.Clamp(dis,0,100)* 0.01f));
    }
}
