/// <summary>
/// TAttackModuleFeatures 表的一行（字段顺序与类型同 TAttackModuleFeaturesReader.cs 的读取顺序）
/// </summary>
[PreLoadAttributes]
public class TAttackModuleFeatures
{
    [KeyPropAttributes]
    public int ID { get; set; }
    public float Num { get; set; }
}
