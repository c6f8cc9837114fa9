/// <summary>
/// TCardUP 表的一行（字段顺序与类型同 TCardUPReader.cs 的读取顺序）
/// </summary>
[PreLoadAttributes]
public class TCardUP
{
    [KeyPropAttributes]
    public int ID { get; set; }
    public float HP { get; set; }
    public float Atk { get; set; }
}
