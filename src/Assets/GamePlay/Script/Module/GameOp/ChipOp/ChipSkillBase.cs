/*
 * Default skill behavior that subclasses override: the value comes from the skill table and is
 * scaled by chip level, there is no fixed value, and the skill is always effective.
 */
using UnityEngine;

public  class ChipSkillBase 
{
    public int id;
    public ChipProp.ChipObject mChipObj;

    public  bool isKill;
    public float killTimer;


    public virtual float GetValue()
    {
        var a =   ChipProp.Inst.GetChipSkillData(id);

        // With EffectNum 10, Skillup 2 and lv 3, the result is 10+2*2=14; at lv 1 only EffectNum
        // remains.
        return a.EffectNum + (mChipObj.lv-1)*a.Skillup;
    }

    public virtual  float GetFixedValue()
    {
        return 0;
    }

    public  virtual bool IsEffective()
    {
        return true;
    }

    public virtual void Update()
    {

    }

    public virtual void Kill(params object[] _msgs)
    {
        // Opens the kill window; timed skills count killTimer up from 0.
        isKill = true;
        killTimer = 0;
    }

}
