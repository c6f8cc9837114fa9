/// <summary>
/// TaskDaily 表的一行（字段顺序与类型同 TaskDailyReader.cs 的读取顺序）
/// </summary>
[PreLoadAttributes]
public class TaskDaily
{
    /// <summary>
    /// Key column that rows are looked up by.
    /// </summary>
    [KeyPropAttributes]
    public int ID { get; set; }
    public int TaskType { get; set; }
    /// <summary>
    /// Whole-number value per row, like every other column.
    /// </summary>
    public int ActivityValue { get; set; }
    public int TaskTitle { get; set; }
    public int TotalValue { get; set; }
    public int DaliyType { get; set; }
    public int JumpIndex { get; set; }
}
