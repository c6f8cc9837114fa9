/// <summary>
/// TempCampGiftPack 表的一行（字段顺序与类型同 TempCampGiftPackReader.cs 的读取顺序）
/// </summary>
[PreLoadAttributes]
public class TempCampGiftPack
{
    [KeyPropAttributes]
    public int ID { get; set; }
    public int CommodityID { get; set; }
    public int Level { get; set; }
    public float Price { get; set; }
    public string ArticleTypes { get; set; }
    /// <summary>
    /// Unlike TLevelGiftPack, which has six ArticleNumber columns with the sixth as a string, this
    /// table has twelve and every one is an int, so the two row types are not interchangeable.
    /// </summary>
    public int ArticleNumber1 { get; set; }
    public int ArticleNumber2 { get; set; }
    public int ArticleNumber3 { get; set; }
    public int ArticleNumber4 { get; set; }
    public int ArticleNumber5 { get; set; }
    public int ArticleNumber6 { get; set; }
    public int ArticleNumber7 { get; set; }
    public int ArticleNumber8 { get; set; }
    public int ArticleNumber9 { get; set; }
    public int ArticleNumber10 { get; set; }
    public int ArticleNumber11 { get; set; }
    public int ArticleNumber12 { get; set; }
}
