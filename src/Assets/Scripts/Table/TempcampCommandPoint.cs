/// <summary>
/// TempcampCommandPoint 表的一行（字段顺序与类型同 TempcampCommandPointReader.cs 的读取顺序）
/// </summary>
[PreLoadAttributes]
public class TempcampCommandPoint
{
    [KeyPropAttributes]
    public int ID { get; set; }
    /// <summary>
    /// Every column apart from the ID key is a float, including CD, Expend and EffectNum, so
    /// readers get fractional values.
    /// </summary>
    public float Forward { get; set; }
    public float CD { get; set; }
    public float Expend { get; set; }
    public float Range { get; set; }
    public float EffectNum { get; set; }
}
