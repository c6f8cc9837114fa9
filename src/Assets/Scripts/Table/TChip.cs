/// <summary>
/// TChip 表的一行（字段顺序与类型同 TChipReader.cs 的读取顺序）
/// </summary>
[PreLoadAttributes]
public class TChip
{
    /// <summary>
    /// Same row layout rule: declaration order and types follow TChipReader's read order.
    /// </summary>
    [KeyPropAttributes]
    public int ID { get; set; }
    public int Name { get; set; }
    public int Introduce { get; set; }
    public int Rarity { get; set; }
    public int Skill1 { get; set; }
    public int Skill2 { get; set; }
    public int Skill3 { get; set; }
}
