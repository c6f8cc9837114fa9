/// <summary>
/// TStrength 表的一行（字段顺序与类型同 TStrength.cs 的读取顺序）
/// </summary>
[PreLoadAttributes]
public class TStrength
{
    [KeyPropAttributes]
    public int ID { get; set; }
    public int StrengthID { get; set; }
    public int ZombieID { get; set; }
    /// <summary>
    /// HP, Atk, Speed, AtkSp and Tenacity share their names and float types with the matching
    /// columns of TZombieman.
    /// </summary>
    public float HP { get; set; }
    public float Atk { get; set; }
    public float Speed { get; set; }
    public float AtkSp { get; set; }
    public float Tenacity { get; set; }
}
