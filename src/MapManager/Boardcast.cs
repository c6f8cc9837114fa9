/// <summary>
/// Boardcast 表的一行（字段顺序与类型同 BoardcastReader.cs 的读取顺序）
/// </summary>
[PreLoadAttributes]
public class Boardcast
{
    [KeyPropAttributes]
    public int ID { get; set; }
    public int Text { get; set; }
    public int Iptnum { get; set; }
    public int Time { get; set; }
    public string Icon { get; set; }
}
