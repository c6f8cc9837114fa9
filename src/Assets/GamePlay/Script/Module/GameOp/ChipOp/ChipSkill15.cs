/*
 * Raises the base skill value by 2% for each living zombie, capped at +200%. The count comes from
 * the global AI manager, except in TempCamp mode, which reads its own zombie count.
 */
using UnityEngine;

/// <summary>
/// 每只丧尸存活, 本核心伤害提升2%, 最多提升200%
/// </summary>
public class ChipSkill15 : ChipSkillBase
{
    public override float GetValue()
    {
        float numZombies = AIManager.Inst.ZombiesNum;

        switch (GameProp.Inst.FunModule)
        {
            case FunModuleEnum.TempCamp:
                numZombies = TempCampAIManager.Inst.ZombiesCount;
                break;
            case FunModuleEnum.Main:
                break;
            case FunModuleEnum.Checkpoint:
                break;
            case FunModuleEnum.Explore:
                break;
            case FunModuleEnum.InstancePort:
                break;
        }

        base.GetValue();

        // With 40 zombies, change is 0.8 and the result is 1.8x base; with 150 it clamps to 2,
        // giving 3x.
        float change = Mathf.Clamp(numZombies * 0.02f, 0, 2);


        return  base.GetValue()*(1+change);
    }
}
