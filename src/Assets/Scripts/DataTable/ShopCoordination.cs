/// <summary>
/// ShopCoordination 表的一行（字段顺序与类型同 ShopCoordinationReader.cs 的读取顺序）
/// </summary>
[PreLoadAttributes]
public class ShopCoordination
{
    /// <summary>
    /// Key column that rows are looked up by.
    /// </summary>
    [KeyPropAttributes]
    public int ID { get; set; }
    public int Effect { get; set; }
    public int ShopID { get; set; }
    public int Type { get; set; }
    /// <summary>
    /// Price, Duration, the trigger and value pairs, Vanishing, Priority and the award columns are
    /// stored as raw text; this class does no parsing.
    /// </summary>
    public string Price { get; set; }
    public string Duration { get; set; }
    public int UpperLimit { get; set; }
    public string Trigger1 { get; set; }
    public string Value1 { get; set; }
    public string Trigger2 { get; set; }
    public string Value2 { get; set; }
    public string Vanishing { get; set; }
    /// <summary>
    /// Performance is the only float column.
    /// </summary>
    public float Performance { get; set; }
    public string Priority { get; set; }
    public string AwardType { get; set; }
    public string AwardNum { get; set; }
}
