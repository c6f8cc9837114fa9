using UnityEngine;

[PreLoadAttributes]
public class Employee
{
    [KeyPropAttributes]
    public int Id { get; set; }
    /// <summary>
    /// 员工ID
    /// </summary>
    public int EmployeeId { get; set; }
    /// <summary>
    /// 员工职业
    /// </summary>
    public int Profession { get; set; }
    /// <summary>
    /// 初始血量
    /// </summary>
    public float Hp { get; set; }
    /// <summary>
    /// 移动速度
    /// </summary>
    public float Speed { get; set; }
    /// <summary>
    /// 跑动速度
    /// </summary>
    public float runSpeed { get; set; }
    /// <summary>
    /// 攻击力
    /// </summary>
    public float Atk { get; set; }
    /// <summary>
    /// 攻击速度
    /// </summary>
    public float AtkSpeed { get; set; }
    /// <summary>
    /// 攻击范围
    /// </summary>
    public float AtkRange { get; set; }
    /// <summary>
    /// 健康值
    /// </summary>
    public float HealthMax { get; set; }
    /// <summary>
    /// 健康值消耗
    /// </summary>
    public float HealthDownFx { get; set; }
    /// <summary>
    /// 饱食度
    /// </summary>
    public float SatietyMax { get; set; }
    /// <summary>
    /// 饱食度消耗
    /// </summary>
    public float SatietyDownFx { get; set; }
    /// <summary>
    /// 幸福值
    /// </summary>
    public float HappinessMax { get; set; }
    /// <summary>
    /// 幸福值消耗
    /// </summary>
    public float HappinessDownFx { get; set; }
    /// <summary>
    /// 活力
    /// </summary>
    public float Vitality { get; set; }
    /// <summary>
    /// 行为模式
    /// </summary>
    public int AIMode { get; set; }
    /// <summary>
    /// 文本索引 -->名称
    /// </summary>
    public int Name { get; set; }
    /// <summary>
    /// 文本索引 -->描述
    /// </summary>
    public int Description { get; set; }
    public int Max { get; set; }
    public string Icon { get; set; }
}
