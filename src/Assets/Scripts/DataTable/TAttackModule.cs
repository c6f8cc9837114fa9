/// <summary>
/// TAttackModule 表的一行（字段顺序与类型同 TAttackModuleReader.cs 的读取顺序）
/// </summary>
[PreLoadAttributes]
public class TAttackModule
{
    /// <summary>
    /// Key column that rows are looked up by.
    /// </summary>
    [KeyPropAttributes]
    public int ID { get; set; }
    public float IntervalMin { get; set; }
    public float IntervalMax { get; set; }
    public int StrengthID { get; set; }
    /// <summary>
    /// CreatTime, CreatID, CreatRan and CreatRanDot stay as raw strings; this class does no
    /// parsing.
    /// </summary>
    public string CreatTime { get; set; }
    public string CreatID { get; set; }
    public string CreatRan { get; set; }
    public string CreatRanDot { get; set; }
    public int CreatMax { get; set; }
    /// <summary>
    /// The Tide columns repeat CreatTime through CreatMax in the same order and with the same
    /// types.
    /// </summary>
    public string CreatTimeTide { get; set; }
    public string CreatIDTide { get; set; }
    public string CreatRanTide { get; set; }
    public string CreatRanDotTide { get; set; }
    public int CreatMaxTide { get; set; }
}
