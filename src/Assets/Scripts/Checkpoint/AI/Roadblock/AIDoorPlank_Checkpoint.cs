/*
 * A door plank that takes hits for its checkpoint door. Init registers the plank with the door,
 * and DropHp reduces the damage and passes it on.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 门板
/// </summary>
public class AIDoorPlank_Checkpoint : AIRoadblockBasic_Checkpoint
{
    public AIDoor_Checkpoint AIDoor;
    public void Init(AIDoor_Checkpoint _aIDoor)
    {
        AIDoor = _aIDoor;
        AIDoor.ADDAIDoorPlank(this);
    }
    protected override void OnBorn()
    {
        // Skips the base OnBorn, so both ids become int.MaxValue instead of ID. ColTools is bound
        // on the plank's own transform.
        initialID = id = int.MaxValue;
        BindingColTools(tran);
    }
    public override float DropHp(float _num, params DamageSource[] damageSources)
    {
        // A hit can be dodged twice, first by the plank's skill_dodge_46 roll here and then by the
        // door's Dodge roll.
        if (UnityEngine.Random.Range(0f, 1f) < this.skill_dodge_46)
        {
            return 0;
        }
        // Damage reduction from the science hall, so a 0.2 reduction turns 100 into 80. The return
        // value is always 0, and the real effect is the door's hp loss.
        _num *= 1 - ScienceManage.Inst.GetScienceAttributeNum(ScienceHallEffectEnum.doorReductionInjury);
        AIDoor.DropHp(_num, this, damageSources);
        return 0f;
    }
    public void BeDestroyed()
    {

    }
}
