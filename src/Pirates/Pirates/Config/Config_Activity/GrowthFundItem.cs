/*
 * Holds one row of growth-fund reward data, keyed by ID, with up to three resource slots.
 */
using System;

[PreLoadAttributes]
public class GrowthFundItem
{
    [KeyPropAttributes]
    public int ID { get; set; } // ID
    public int Phase { get; set; } // 基金阶段，1为基金等级小于9级，2为玩家基金等级大于等于9级
    public int Type { get; set; } // 等级奖励类型1代表免费，2代表付费
    public int Level { get; set; } // 等级
    /// <summary>
    /// Each slot pairs a resource type with its amount, matched by the One, Two and Three suffixes.
    /// </summary>
    public int FreeTypeOne { get; set; } // 资源类型
    public int FreeNumOne { get; set; } //资源数量
    public int FreeTypeTwo { get; set; } // 资源类型
    public int FreeNumTwo { get; set; } //资源数量
    public int FreeTypeThree { get; set; } // 资源类型
    public int FreeNumThree { get; set; } //资源数量
}
