/// <summary>
/// TempCampRank 表的一行（字段顺序与类型同 TempCampRankReader.cs 的读取顺序）
/// </summary>
[PreLoadAttributes]
public class TempCampRank
{
    [KeyPropAttributes]
    public int ID { get; set; }
    public string IdList { get; set; }
    public string AwardList { get; set; }
}
