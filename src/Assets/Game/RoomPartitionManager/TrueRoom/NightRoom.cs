using UnityEngine;

/// <summary>
/// 宿舍-夜
/// </summary>
public class NightRoom : DormitoryRoom
{
}
