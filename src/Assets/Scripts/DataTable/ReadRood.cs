/// <summary>
/// ReadRood 表的一行（字段顺序与类型同 ReadRoodReader.cs 的读取顺序）
/// </summary>
[PreLoadAttributes]
public class ReadRood
{
    /// <summary>
    /// Key column that rows are looked up by.
    /// </summary>
    [KeyPropAttributes]
    public int ID { get; set; }
    public string name { get; set; }
    /// <summary>
    /// add1 to add7 are all kept as raw strings; this class does no parsing.
    /// </summary>
    public string add1 { get; set; }
    public string add2 { get; set; }
    public string add3 { get; set; }
    public string add4 { get; set; }
    public string add5 { get; set; }
    public string add6 { get; set; }
    public string add7 { get; set; }
}
