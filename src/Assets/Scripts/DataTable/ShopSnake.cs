/// <summary>
/// ShopSnake 表的一行（字段顺序与类型同 ShopSnakeReader.cs 的读取顺序）
/// </summary>
[PreLoadAttributes]
public class ShopSnake
{
    [KeyPropAttributes]
    public int ID { get; set; }
    public string Price { get; set; }
    public int AwardType { get; set; }
    public int AwardNum { get; set; }
}
