/// <summary>
/// TRoomcontent 表的一行（字段顺序与类型同 TRoomcontent.cs 的读取顺序）
/// </summary>
[PreLoadAttributes]
public class TRoomcontent : TRoomcontentTableItem
{
}

/// <summary>
/// TRoomcontent 行的字段（调用处以此名取行）
/// </summary>
public class TRoomcontentTableItem
{
    /// <summary>
    /// The columns are declared here and inherited unchanged by TRoomcontent, so adding, removing
    /// or reordering a property here changes both types and must follow the reader's read order.
    /// </summary>
    [KeyPropAttributes]
    public int Id { get; set; }
    public int Facid { get; set; }
    public int Menulevel { get; set; }
    public string Unitname { get; set; }
    /// <summary>
    /// CheckpointManager.GetDesignationInfo passes this id to UIMainProp.Inst.GetLanguage to name a
    /// placed turret; the Unitname string above is not read there.
    /// </summary>
    public int UnitnameId { get; set; }
    public int Text { get; set; }
    public int Unitdescript { get; set; }
    public int Upprice { get; set; }
    public float PowerEle { get; set; }
    public float PowerWater { get; set; }
    public int Start { get; set; }
    public int CensorshipPre { get; set; }
    public int Man { get; set; }
    public float Time { get; set; }
    public int Construction { get; set; }
    /// <summary>
    /// Effect1 to Effect7 each pair with the float Effectvalue of the same number, giving seven
    /// fixed slots rather than a list.
    /// </summary>
    public int Effect1 { get; set; }
    public float Effectvalue1 { get; set; }
    public int Effect2 { get; set; }
    public float Effectvalue2 { get; set; }
    public int Effect3 { get; set; }
    public float Effectvalue3 { get; set; }
    public int Effect4 { get; set; }
    public float Effectvalue4 { get; set; }
    public int Effect5 { get; set; }
    public float Effectvalue5 { get; set; }
    public int Effect6 { get; set; }
    public float Effectvalue6 { get; set; }
    public int Effect7 { get; set; }
    public float Effectvalue7 { get; set; }
    public string Resources1 { get; set; }
    public string Resources2 { get; set; }
    public int IconIndex { get; set; }
}
