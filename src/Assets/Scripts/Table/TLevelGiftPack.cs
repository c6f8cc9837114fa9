/// <summary>
/// TLevelGiftPack 表的一行（字段顺序与类型同 TLevelGiftPackReader.cs 的读取顺序）
/// </summary>
[PreLoadAttributes]
public class TLevelGiftPack
{
    [KeyPropAttributes]
    public int ID { get; set; }
    public int CommodityID { get; set; }
    public int Level { get; set; }
    public float Price { get; set; }
    public string ArticleTypes { get; set; }
    public int ArticleNumber1 { get; set; }
    public int ArticleNumber2 { get; set; }
    public int ArticleNumber3 { get; set; }
    public int ArticleNumber4 { get; set; }
    public int ArticleNumber5 { get; set; }
    /// <summary>
    /// Typed string while ArticleNumber1 to ArticleNumber5 are int, so numeric use of it needs
    /// parsing first; the type has to stay in step with the reader's read order.
    /// </summary>
    public string ArticleNumber6 { get; set; }
}
