/*
 * Gives the chip's tower an attack-speed bonus for 3 seconds after a kill. Kill sets the bonus and
 * registers this skill with ChipProp. Update counts killTimer up, and at 3 seconds it clears
 * isKill, unregisters the skill and resets the bonus to 0.
 */
using UnityEngine;

/// <summary>
/// 本芯片杀敌 后加速 持续3秒 
/// </summary>
public class ChipSkill17 : ChipSkillBase
{
    AITower chipTower;

    public override float GetValue()
    {
        return base.GetValue();
    }

    public override bool IsEffective()
    {
        
        // Effective only during the post-kill window.
        return isKill;
    }

    public override void Update()
    {
        base.Update();
        killTimer += Time.deltaTime;

        if (killTimer >= 3)
        {
            isKill = false;
            ChipProp.Inst.CancelChipSkill(this);
            if (chipTower != null)
                chipTower.AtkSpd_chipKill_fx =0;

        }
    }

    public override void Kill(params object[] _msgs)
    {
        base.Kill();
        if (_msgs.Length>0)
        {
            ChipProp.ChipObject _chipObj = _msgs[0] as ChipProp.ChipObject;

            chipTower = _chipObj.mTower != null ? _chipObj.mTower : _chipObj.mTempcampTower;


            if (chipTower != null)
                chipTower.AtkSpd_chipKill_fx = GetValue() * 0.01f;

            ChipProp.Inst.RegisterChipSkill(this);

        }
    }

}
