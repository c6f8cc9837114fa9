/// <summary>
/// Zombieanimal 表的一行（字段顺序与类型同 Zombieanimal.cs 的读取顺序）
/// </summary>
[PreLoadAttributes]
public class Zombieanimal
{
    [KeyPropAttributes]
    public int ID { get; set; }
    public int ZombiesIntensity { get; set; }
    /// <summary>
    /// IntervalTimeMin and IntervalTimeMax are floats; MaxNumber and Hp are ints, unlike the float
    /// HP of TZombieman.
    /// </summary>
    public float IntervalTimeMin { get; set; }
    public float IntervalTimeMax { get; set; }
    public int MaxNumber { get; set; }
    public int Hp { get; set; }
}
