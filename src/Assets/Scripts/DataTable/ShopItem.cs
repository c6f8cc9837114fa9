/// <summary>
/// ShopItem 表的一行（字段顺序与类型同 ShopItemReader.cs 的读取顺序）
/// </summary>
[PreLoadAttributes]
public class ShopItem
{
    [KeyPropAttributes]
    public int ID { get; set; }
    public string Note { get; set; }
    public int Type { get; set; }
    public float Price { get; set; }
}
