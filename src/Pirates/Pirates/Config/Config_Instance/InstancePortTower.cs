/// <summary>
/// Holds one tower-type row, keyed by Id; Resources1 and Resources2 are comma-separated strings
/// whose entries pair up by position, a resource type with its amount.
/// </summary>
[PreLoadAttributes]
public class InstancePortTower
{
    [KeyPropAttributes]
    public int Id { get; set; } // 编号ID
    public int Menulevel { get; set; } // 塔类别编号
    public int UnitnameId { get; set; } // 塔类别名
    public int Unitdescript { get; set; } // 塔类别描述
    public float Upprice { get; set; } // 升级价格，这里单位为1W 
    public float AtkFx { get; set; } // 塔类别攻击频率，表现为塔转动攻击
    public float AtkRange { get; set; } // 塔类别攻击范围
    public string Resources1 { get; set; } // 资源类型ID,需裁剪(1,2,1,2,3)
    public string Resources2 { get; set; } // 资源数量 ，需对数组资源类型进行拆分(7,9,8,19,20)
}
