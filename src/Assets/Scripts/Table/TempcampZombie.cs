/// <summary>
/// TempcampZombie 表的一行（字段顺序与类型同 TempcampZombieReader.cs 的读取顺序）
/// </summary>
[PreLoadAttributes]
public class TempcampZombie
{
    [KeyPropAttributes]
    public int ID { get; set; }
    public int Level { get; set; }
    public float Time { get; set; }
    public int Point { get; set; }
    /// <summary>
    /// ZombiemanID is its own int column, separate from the keyed ID; HP, ATK and Speed are floats
    /// as in TZombieman.
    /// </summary>
    public int ZombiemanID { get; set; }
    public float HP { get; set; }
    public float ATK { get; set; }
    public float Speed { get; set; }
}
