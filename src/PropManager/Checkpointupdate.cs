/// <summary>
/// Checkpointupdate 表的一行（字段顺序与类型同 CheckpointupdateReader.cs 的读取顺序）
/// </summary>
[PreLoadAttributes]
public class Checkpointupdate
{
    /// <summary>
    /// ID is the row key. Each int AttrN column is followed by its float AttrNValue column.
    /// </summary>
    [KeyPropAttributes]
    public int ID { get; set; }
    public int Attr1 { get; set; }
    public float Attr1Value { get; set; }
    public int Attr2 { get; set; }
    public float Attr2Value { get; set; }
    public float AttrBasicPrice { get; set; }
    public float PriceAdd { get; set; }
}
