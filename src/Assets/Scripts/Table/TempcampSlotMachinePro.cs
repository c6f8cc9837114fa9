/// <summary>
/// TempcampSlotMachinePro 表的一行（字段顺序与类型同 TempcampSlotMachineProReader.cs 的读取顺序）
/// </summary>
[PreLoadAttributes]
public class TempcampSlotMachinePro
{
    [KeyPropAttributes]
    public int ID { get; set; }
    public int AwardType { get; set; }
    /// <summary>
    /// AwardNum and AwardNumMax are separate int columns; Need is also an int, and no column here
    /// is a float.
    /// </summary>
    public int AwardNum { get; set; }
    public int AwardNumMax { get; set; }
    public int Need { get; set; }
}
