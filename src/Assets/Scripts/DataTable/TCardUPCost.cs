/// <summary>
/// TCardUPCost 表的一行（字段顺序与类型同 TCardUPCostReader.cs 的读取顺序）
/// </summary>
[PreLoadAttributes]
public class TCardUPCost
{
    [KeyPropAttributes]
    public int ID { get; set; }
    public float Money { get; set; }
}
