/// <summary>
/// TChipCost 表的一行（字段顺序与类型同 TChipCostReader.cs 的读取顺序）
/// </summary>
[PreLoadAttributes]
public class TChipCost
{
    /// <summary>
    /// The six cost columns come in base and Up pairs, in the reader's read order.
    /// </summary>
    [KeyPropAttributes]
    public int ID { get; set; }
    public int SS { get; set; }
    public int SSUp { get; set; }
    public int SR { get; set; }
    public int SRUp { get; set; }
    public int SSR { get; set; }
    public int SSRUp { get; set; }
}
