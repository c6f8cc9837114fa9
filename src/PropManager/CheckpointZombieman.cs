/// <summary>
/// CheckpointZombieman 表的一行（字段顺序与类型同 CheckpointZombiemanReader.cs 的读取顺序）
/// </summary>
[PreLoadAttributes]
public class CheckpointZombieman
{
    /// <summary>
    /// ID is the row key. Level, Point and ZombiemanID are ints, while Time, Strength and Drop are
    /// floats.
    /// </summary>
    [KeyPropAttributes]
    public int ID { get; set; }
    public int Level { get; set; }
    public float Time { get; set; }
    public int Point { get; set; }
    public int ZombiemanID { get; set; }
    public float Strength { get; set; }
    public float Drop { get; set; }
}
