/// <summary>
/// TempcampIndex 表的一行（字段顺序与类型同 TempcampIndexReader.cs 的读取顺序）
/// </summary>
[PreLoadAttributes]
public class TempcampIndex
{
    [KeyPropAttributes]
    public int ID { get; set; }
    public int StartID { get; set; }
    public int EndID { get; set; }
    public float WinTime { get; set; }
}
