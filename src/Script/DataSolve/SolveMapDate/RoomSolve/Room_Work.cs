/*
 * Lends out instruments whose Unitdescript is 1016 as cleaning tools, tracked through their on
 * flag. GetFacTime claims the first tool that is off and returns its id and run time. EndFacUse
 * returns the tool by that id, GetFacUseNum reads its buffer value 4, and CleanHumanList switches
 * all such tools off. DayDormitoryRoom starts in day mode.
 */
using UnityEngine;

public class CleaningRoom : BaseRoom
{
    public override int PeopleNumber
    {
        get
        {
            // The count comes from AIManager's workers of type 3, not from the humans stored in
            // this room.
            return AIManager.Inst.GetWorkHumanNumber(3);
        }
    }


    /// <summary>
    /// When no tool is free, it returns 0 and the id 0. A claimed tool stays on until EndFacUse or
    /// CleanHumanList.
    /// </summary>
    public float GetFacTime(out int _facID)
    {
        foreach (AIInstrument ai in InstrumentList)
        {
            if (!ai.IsOn && TRoomcontentReader.Lookup(ai.ID).Unitdescript == 1016)
            {
                _facID = ai.Roomenuid;
                ai.SetIsOn(true);
                DebugGame.Log("获取打扫用具" + _facID);
                return ai.RunTime;
            }
        }
        DebugGame.LogError("没有获取到打扫用具！！！");

        _facID = 0;
        return 0;
    }

    /// <summary>
    /// Every instrument with a matching id is switched off, not just the first.
    /// </summary>
    public void EndFacUse(int _facID)
    {
        foreach (AIInstrument ai in InstrumentList)
        {
            if (ai.Roomenuid == _facID)
            {
                ai.SetIsOn(false);
                DebugGame.Log("返还打扫用具" + _facID);
            }
        }
    }

    public float GetFacUseNum(int _facID)
    {
        foreach (AIInstrument ai in InstrumentList)
        {
            if (ai.Roomenuid == _facID)
            {
                return ai.GetMyBufferValue(4);
            }
        }
        return 0;
    }

    public override void CleanHumanList()
    {
        foreach (AIInstrument ai in InstrumentList)
        {
            if (TRoomcontentReader.Lookup(ai.ID).Unitdescript == 1016)
            {
                ai.SetIsOn(false);
            }
        }
    }

}

public class DayDormitoryRoom : BaseDormitoryRoom
{
    protected override void OnStart()
    {
        // This is set before base.OnStart runs, so that start-up sees false.
        isNight = false;
        base.OnStart();
    }
}

public class DayRoom : DormitoryRoom
{

}
