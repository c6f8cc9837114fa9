/// <summary>
/// TZombiemanSkill 表的一行（字段顺序与类型同 TZombiemanSkill.cs 的读取顺序）
/// </summary>
[PreLoadAttributes]
public class TZombiemanSkill
{
    [KeyPropAttributes]
    public int ID { get; set; }
    /// <summary>
    /// Type is the only int column besides ID; every other value of the skill is read as a float.
    /// </summary>
    public int Type { get; set; }
    public float TriggerTime { get; set; }
    public float Idel { get; set; }
    public float AtkAdd { get; set; }
    public float CD { get; set; }
    public float Range { get; set; }
}
