/// <summary>
/// CheckpointFeatures 表的一行（字段顺序与类型同 CheckpointFeaturesReader.cs 的读取顺序）
/// </summary>
[PreLoadAttributes]
public class CheckpointFeatures
{
    [KeyPropAttributes]
    public int Id { get; set; }
    public float Effect { get; set; }
    public int Describe { get; set; }
}
