/// <summary>
/// TCardSkill 表的一行（字段顺序与类型同 TCardSkillReader.cs 的读取顺序）
/// </summary>
[PreLoadAttributes]
public class TCardSkill
{
    /// <summary>
    /// Key column that rows are looked up by.
    /// </summary>
    [KeyPropAttributes]
    public int ID { get; set; }
    public int Name { get; set; }
    public int Introduce { get; set; }
    public int Type { get; set; }
    public int Rarity { get; set; }
    /// <summary>
    /// TakeEffect is the only string column.
    /// </summary>
    public string TakeEffect { get; set; }
    public int BasicFun { get; set; }
    public int Fun { get; set; }
    /// <summary>
    /// AtkLen through CD are all fractional values.
    /// </summary>
    public float AtkLen { get; set; }
    public float SkillNum { get; set; }
    public float SkillAdd { get; set; }
    public float Scope { get; set; }
    public float Duration { get; set; }
    public float CD { get; set; }
}
