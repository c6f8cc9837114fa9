/*
 * A speed bump that sets a zombie's speedBump_fx to the configured slowdown on entry and back to 0
 * on exit, calling ChangeSpeed each time.
 */
using UnityEngine;
/// <summary>
/// 减速带
/// </summary>
public class AISpeedBumps : AIRoadblockBasic_Checkpoint
{
    protected override void ControlAIEnter(AIZombiesCheckoint _ai)
    {
        DebugGame.Log("进入减速带");
        _ai.speedBump_fx = Config.speedBump;
        _ai.ChangeSpeed();
    }
    protected override void ControlAIExit(AIZombiesCheckoint _ai)
    {
        DebugGame.Log("离开减速带");
        _ai.speedBump_fx = 0;
        _ai.ChangeSpeed();
    }
}
