/// <summary>
/// TChipSkill 表的一行（字段顺序与类型同 TChipSkillReader.cs 的读取顺序）
/// </summary>
[PreLoadAttributes]
public class TChipSkill
{
    /// <summary>
    /// Effect is a string, while its value comes from EffectNum and SkillUp as floats.
    /// </summary>
    [KeyPropAttributes]
    public int ID { get; set; }
    public int Name { get; set; }
    public int Introduce { get; set; }
    public int Icon { get; set; }
    public int Rarity { get; set; }
    public string Effect { get; set; }
    public float EffectNum { get; set; }
    public float SkillUp { get; set; }
}
