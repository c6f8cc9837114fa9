/*
 * Serializable holder with one Vector2 list, initialised empty so fresh instances have zero
 * positions.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 关卡地图配置(resource_json/uilevelJson编号)：每个关卡按钮在地图上的位置
/// </summary>
[Serializable]
public class Json_UILevel
{
    public List<Vector2> LevelBtnPoss = new List<Vector2>();
}
