/// <summary>
/// TCombateffectiveness 表的一行（字段顺序与类型同 TCombateffectivenessReader.cs 的读取顺序）
/// </summary>
[PreLoadAttributes]
public class TCombateffectiveness
{
    /// <summary>
    /// The key is spelled Id here, rather than ID as in the sibling tables.
    /// </summary>
    [KeyPropAttributes]
    public int Id { get; set; }
    public int Type { get; set; }
    public int RealId { get; set; }
    public float Combateffectiveness { get; set; }
}
