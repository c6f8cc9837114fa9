/// <summary>
/// TempcampTask 表的一行（字段顺序与类型同 TempcampTaskReader.cs 的读取顺序）
/// </summary>
[PreLoadAttributes]
public class TempcampTask
{
    [KeyPropAttributes]
    public int ID { get; set; }
    public int TargetType { get; set; }
    /// <summary>
    /// Target1 is a string while TargetType, Jump and both reward columns are ints, so target
    /// values need parsing before use.
    /// </summary>
    public string Target1 { get; set; }
    public int Jump { get; set; }
    public int RweardType { get; set; }
    public int RweardNum { get; set; }
}
