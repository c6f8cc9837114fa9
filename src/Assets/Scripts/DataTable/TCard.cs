/// <summary>
/// TCard 表的一行（字段顺序与类型同 TCardReader.cs 的读取顺序）
/// </summary>
[PreLoadAttributes]
public class TCard
{
    /// <summary>
    /// Key column that rows are looked up by.
    /// </summary>
    [KeyPropAttributes]
    public int ID { get; set; }
    /// <summary>
    /// Name, Introduce, Rarity and Fun are whole-number columns.
    /// </summary>
    public int Name { get; set; }
    public int Introduce { get; set; }
    public int Rarity { get; set; }
    public int Fun { get; set; }
    /// <summary>
    /// AtkBasic through HpAdd are fractional values.
    /// </summary>
    public float AtkBasic { get; set; }
    public float HPBasic { get; set; }
    public float AtkSpeed { get; set; }
    public float AtkLen { get; set; }
    public float SpottingLen { get; set; }
    public float Speed { get; set; }
    public float HpAdd { get; set; }
    /// <summary>
    /// Skill1 to Skill3 are whole-number columns.
    /// </summary>
    public int Skill1 { get; set; }
    public int Skill2 { get; set; }
    public int Skill3 { get; set; }
    public int Enable { get; set; }
    public float Atkkill { get; set; }
    public float Skikill { get; set; }
    public float PortAtkLen { get; set; }
    /// <summary>
    /// WayObtaining is the only string column.
    /// </summary>
    public string WayObtaining { get; set; }
}
