/// <summary>
/// TempCampAchievement 表的一行（字段顺序与类型同 TempCampAchievementReader.cs 的读取顺序）
/// </summary>
[PreLoadAttributes]
public class TempCampAchievement
{
    [KeyPropAttributes]
    public int ID { get; set; }
    /// <summary>
    /// These columns start lowercase; rewardValue is a float while rewardLimit, rewardType, rarity
    /// and icon are ints.
    /// </summary>
    public int rewardLimit { get; set; }
    public int rewardType { get; set; }
    public float rewardValue { get; set; }
    public int rarity { get; set; }
    public int icon { get; set; }
}
