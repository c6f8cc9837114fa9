/// <summary>
/// TaskChapter 表的一行（字段顺序与类型同 TaskChapterReader.cs 的读取顺序）
/// </summary>
[PreLoadAttributes]
public class TaskChapter
{
    [KeyPropAttributes]
    public int ID { get; set; }
    public int RweardType { get; set; }
    public int RweardNum { get; set; }
    public int Text { get; set; }
}
