/*
 * Night-shift dormitory: isNight is set before base start logic runs.
 */
using UnityEngine;

/// <summary>
/// 夜班宿舍
/// </summary>
public class NightDormitoryRoom : BaseDormitoryRoom
{
    protected override void OnStart()
    {
        isNight = true;
        base.OnStart();
    }
}
