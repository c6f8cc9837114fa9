/// <summary>
/// TaskSevenDayAward 表的一行（字段顺序与类型同 TaskSevenDayAwardReader.cs 的读取顺序）
/// </summary>
[PreLoadAttributes]
public class TaskSevenDayAward
{
    [KeyPropAttributes]
    public int ID { get; set; }
    public int Complete { get; set; }
    public int Type { get; set; }
    public int Num { get; set; }
}
