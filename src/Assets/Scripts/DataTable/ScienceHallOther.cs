/// <summary>
/// ScienceHallOther 表的一行（字段顺序与类型同 ScienceHallOtherReader.cs 的读取顺序）
/// </summary>
[PreLoadAttributes]
public class ScienceHallOther
{
    [KeyPropAttributes]
    public int ID { get; set; }
    public float Output { get; set; }
    public float Max { get; set; }
    public float Expend { get; set; }
}
