/// <summary>
/// Task 表的一行（字段顺序与类型同 TaskReader.cs 的读取顺序）
/// </summary>
[PreLoadAttributes]
public class Task
{
    /// <summary>
    /// Key column that rows are looked up by.
    /// </summary>
    [KeyPropAttributes]
    public int ID { get; set; }
    public int Chapter { get; set; }
    public int TargetType { get; set; }
    /// <summary>
    /// Target1 is kept as text, while Target2 is a whole number.
    /// </summary>
    public string Target1 { get; set; }
    public int Target2 { get; set; }
    public int Jump { get; set; }
    public int Tab { get; set; }
    public int RweardType { get; set; }
    public int RweardNum { get; set; }
    public int TextID { get; set; }
}
