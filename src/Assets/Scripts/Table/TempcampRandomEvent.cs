/// <summary>
/// TempcampRandomEvent 表的一行（字段顺序与类型同 TempcampRandomEventReader.cs 的读取顺序）
/// </summary>
[PreLoadAttributes]
public class TempcampRandomEvent
{
    [KeyPropAttributes]
    public int ID { get; set; }
    public int mainDescId { get; set; }
    /// <summary>
    /// Each of the three fixed choices has an int description id and an int end description id;
    /// rewardLevel is a string and weight a float.
    /// </summary>
    public int choice1_DescId { get; set; }
    public int choice2_DescId { get; set; }
    public int choice3_DescId { get; set; }
    public int choice1_EndDescId { get; set; }
    public int choice2_EndDescId { get; set; }
    public int choice3_EndDescId { get; set; }
    public int rewardType { get; set; }
    public string rewardLevel { get; set; }
    public float weight { get; set; }
}
