/// <summary>
/// TempcampFacility 表的一行（字段顺序与类型同 TempcampFacilityReader.cs 的读取顺序）
/// </summary>
[PreLoadAttributes]
public class TempcampFacility
{
    /// <summary>
    /// Shares many column names with TRoomcontentTableItem, but here Upprice and each Effectvalue
    /// are strings where TRoomcontent has int and float, so values must be parsed before
    /// arithmetic.
    /// </summary>
    [KeyPropAttributes]
    public int Id { get; set; }
    public int Menulevel { get; set; }
    public int UnitnameId { get; set; }
    public int Text { get; set; }
    public int Unitdescript { get; set; }
    public string Upprice { get; set; }
    public int Effect1 { get; set; }
    public string Effectvalue1 { get; set; }
    public int Effect2 { get; set; }
    public string Effectvalue2 { get; set; }
    public int Effect3 { get; set; }
    public string Effectvalue3 { get; set; }
    public int Effect4 { get; set; }
    public string Effectvalue4 { get; set; }
    public int Effect5 { get; set; }
    public string Effectvalue5 { get; set; }
    public int Effect6 { get; set; }
    public string Effectvalue6 { get; set; }
    public int Effect7 { get; set; }
    public string Effectvalue7 { get; set; }
    /// <summary>
    /// Resources1 and Resources2 are strings as in TRoomcontentTableItem; this table has no
    /// IconIndex, power, time or Facid columns.
    /// </summary>
    public string Resources1 { get; set; }
    public string Resources2 { get; set; }
}
