/// <summary>
/// TaskDailyActivity 表的一行（字段顺序与类型同 TaskDailyActivityReader.cs 的读取顺序）
/// </summary>
[PreLoadAttributes]
public class TaskDailyActivity
{
    /// <summary>
    /// Key column that rows are looked up by.
    /// </summary>
    [KeyPropAttributes]
    public int ID { get; set; }
    public int TaskType { get; set; }
    public int ActivityValue { get; set; }
    /// <summary>
    /// RweardType and RweardValue are stored as text here, unlike the whole-number reward columns
    /// in Task.
    /// </summary>
    public string RweardType { get; set; }
    public string RweardValue { get; set; }
}
