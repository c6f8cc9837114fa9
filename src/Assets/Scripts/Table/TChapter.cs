/// <summary>
/// TChapter 表的一行（字段顺序与类型同 TChapterReader.cs 的读取顺序）
/// </summary>
[PreLoadAttributes]
public class TChapter
{
    /// <summary>
    /// Properties must keep this order and these types to match how TChapterReader reads fields.
    /// </summary>
    [KeyPropAttributes]
    public int ID { get; set; }
    public int ChapterID { get; set; }
    public int FeaturesID { get; set; }
    public float FeaturesNum { get; set; }
    public int Target { get; set; }
    public float TargetNum { get; set; }
    public float Time { get; set; }
    public int RefreshDot { get; set; }
    public int ZombieID { get; set; }
    public float Strength { get; set; }
    public int Award1 { get; set; }
    /// <summary>
    /// Reward ids are ints while their amounts are strings.
    /// </summary>
    public string AwardNum1 { get; set; }
    public int Award2 { get; set; }
    public string AwardNum2 { get; set; }
}
