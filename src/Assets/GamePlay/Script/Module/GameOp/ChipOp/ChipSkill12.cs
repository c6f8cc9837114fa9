/*
 * Scales the base skill value by the share of door health that is missing, so the value rises as
 * the defended door weakens. Current and max door health come from the map manager by default.
 * Checkpoint mode swaps in its own door when one exists, and TempCamp mode always swaps in its own
 * door.
 */
using UnityEngine;

/// <summary>
/// 血量越低伤害越高
///每掉1%血量伤害提升1%
/// </summary>
public class ChipSkill12 : ChipSkillBase
{
    public override float GetValue()
    {
        float tempHp = 0;
        float maxvalue = MapManagerProp.Inst.GetDoorHpMax(out tempHp);
        switch (GameProp.Inst.FunModule)
        {
            case FunModuleEnum.Main:
                break;
            case FunModuleEnum.Checkpoint:
                if (CheckpointAIManager.Inst.aiDoor != null) {
                    tempHp = CheckpointAIManager.Inst.aiDoor.Hp;
                    maxvalue = CheckpointAIManager.Inst.aiDoor.MaxHp;
                }
                break;
            case FunModuleEnum.TempCamp:
                tempHp = TempCampAIManager.Inst.GetDoor().Hp;
                maxvalue = TempCampAIManager.Inst.GetDoor().MaxHp;
                break;
            case FunModuleEnum.Explore:
                break;
            case FunModuleEnum.InstancePort:
                break;

        }
        // disPer is the missing fraction: hp 30 of max 100 gives 0.7, so the result is 1.7 times
        // the base value.
        float disPer = 1 - (tempHp / maxvalue);

        return (1+ disPer )* base.GetValue();
    }

    public override bool IsEffective()
    {
        return true;
    }
}
