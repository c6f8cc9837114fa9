/// <summary>
/// TempcampScience 表的一行（字段顺序与类型同 TempcampScienceReader.cs 的读取顺序）
/// </summary>
[PreLoadAttributes]
public class TempcampScience
{
    [KeyPropAttributes]
    public int ID { get; set; }
    public int EffectID { get; set; }
    public float UpBasic { get; set; }
    public float UpNum { get; set; }
}
