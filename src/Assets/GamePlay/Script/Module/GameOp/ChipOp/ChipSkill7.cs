/*
 * Returns a flat value of 200 and asks the chip object whether this skill id is in effect.
 */
using UnityEngine;

//芯片技能_冲击
public class ChipSkill7 : ChipSkillBase
{
    bool isKill = false;


    //冲击技能
    public override float GetValue()
    {  
        return 200;
    }



    public override bool IsEffective()
    {
        return  mChipObj.GetIsEffect(id);

    }
}
