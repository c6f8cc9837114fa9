/// <summary>
/// Checkpoint 表的一行（字段顺序与类型同 CheckpointReader.cs 的读取顺序）
/// </summary>
[PreLoadAttributes]
public class Checkpoint
{
    /// <summary>
    /// KeyPropAttributes marks ID as the column the rows are keyed by.
    /// </summary>
    [KeyPropAttributes]
    public int ID { get; set; }
    public int Customs { get; set; }
    public string Property { get; set; }
    public int Target { get; set; }
    /// <summary>
    /// TargetNum is read as a float, unlike the int Target beside it.
    /// </summary>
    public float TargetNum { get; set; }
    public int Scenario { get; set; }
    public int CardNum { get; set; }
    public int TurretNum { get; set; }
    public int AwardType1 { get; set; }
    /// <summary>
    /// Award1 and Award2 keep the cell text as strings; nothing here parses them into numbers.
    /// </summary>
    public string Award1 { get; set; }
    public int AwardType2 { get; set; }
    public string Award2 { get; set; }
    public int StartID { get; set; }
    public int EndID { get; set; }
    public int ClickID { get; set; }
    public int BackgroundID { get; set; }
    public int ISBoos { get; set; }
    public int UnlockFacilityID { get; set; }
    public int UnlockFacilityRoomID { get; set; }
}
