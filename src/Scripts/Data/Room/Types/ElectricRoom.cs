using UnityEngine;

/// <summary>
/// 电力设施，主要处理各种充电
/// </summary>
public class ElectricRoom : BaseRoom {

    protected override void OnUnlock()
    {

    }
}
