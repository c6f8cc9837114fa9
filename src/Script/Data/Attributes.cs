/// <summary>
/// Attributes 表的一行（字段顺序与类型同 AttributesReader.cs 的读取顺序）
/// </summary>
[PreLoadAttributes]
public class Attributes
{
    /// <summary>
    /// ID keys the row; every column, including the lower-case ones, is an int.
    /// </summary>
    [KeyPropAttributes]
    public int ID { get; set; }
    public int effect { get; set; }
    public int artnum { get; set; }
    public int descId { get; set; }
    public int attrTextId { get; set; }
}
