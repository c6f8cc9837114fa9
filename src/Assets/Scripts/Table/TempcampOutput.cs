/// <summary>
/// TempcampOutput 表的一行（字段顺序与类型同 TempcampOutputReader.cs 的读取顺序）
/// </summary>
[PreLoadAttributes]
public class TempcampOutput
{
    [KeyPropAttributes]
    public int ID { get; set; }
    /// <summary>
    /// Output, CarMoney and KillRewards are strings, while CarSpeed and KillChance are floats read
    /// straight from the table.
    /// </summary>
    public string Output { get; set; }
    public float CarSpeed { get; set; }
    public string CarMoney { get; set; }
    public string KillRewards { get; set; }
    public float KillChance { get; set; }
}
