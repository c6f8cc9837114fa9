/*
 * When its chip kills an enemy, damages each zombie inside a 20-unit sphere around the killed
 * enemy. Kill expects the chip object at index 0 and the killed zombie at index 1. Damage comes
 * from the chip's tower, or from its TempCamp tower when that is null, scaled by GetValue as a
 * percent.
 */
using UnityEngine;

/// <summary>
/// 本芯片杀敌爆炸
/// </summary>
public class ChipSkill16 : ChipSkillBase
{
    float BoomRadius=20;


    public override float GetValue()
    {
        return base.GetValue();
    }

    public override bool IsEffective()
    {
        return base.IsEffective();
    }

    public override void Kill(params object[] _msgs)
    {
        // Sets isKill and resets killTimer before the splash is applied.
        base.Kill(_msgs);
        if (_msgs.Length>0) //0 ChipProp.ChipObject 1 AIZombies
        {
            ChipProp.ChipObject _chipObj = _msgs[0] as ChipProp.ChipObject;

            AITower tower = _chipObj.mTower != null ? _chipObj.mTower : _chipObj.mTempcampTower;


            AIZombies enemy = _msgs[1] as AIZombies;
            // Only colliders on the Zombie layer are collected, and each needs a ColTools whose ai
            // is an AIZombies to be hurt.
            Transform[] arr = RangeDetector.Inst.Sphere(enemy.Tran, BoomRadius, LayerMask.GetMask(GameLayer.Zombie.ToString()) ).ToArray();
            foreach (Transform obj in arr)
            {
                ColTools tool = obj.GetComponent<ColTools>();
                if (tool!=null)
                {
                    AIZombies ai = tool.ai as AIZombies;
                    if (ai != null)
                    {
                        enemy.SetDamageSource(tower);
                        bool isCrit;
                        // Tower damage of 100 with a value of 30 gives 30 to each zombie in range;
                        // the crit flag is discarded.
                        float v = tower.GetDamage(enemy, out isCrit) * GetValue() * 0.01f ;
                        ai.BeHurt(v,false);

                        EffectManager.Inst.CreatEffect("boom", enemy.Tran.position + new Vector3(0, 1f, 0), 1);
                    }
                }
             
            }
        }
    }
}
