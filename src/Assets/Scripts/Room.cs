using UnityEngine;
using UnityEngine.UI;

[PreLoadAttributes]
public class Room
{
    [KeyPropAttributes]
    public int Id { get; set; }


    public int Home { get; set; }
    /// <summary>
    /// 房间类型
    /// </summary>
    public int RoomId { get; set; }
    /// <summary>
    /// 文本索引
    /// </summary>
    public int RoomName { get; set; }

    public int RoomMS { get; set; }
    /// <summary>
    /// 解锁条件（前置房间）
    /// </summary>
    public int UnlockPre { get; set; }
    /// <summary>
    /// 解锁条件（价格）
    /// </summary>
    public float UnlockPrice { get; set; }
    /// <summary>
    /// 建造时间
    /// </summary>
    public float BuildTime { get; set; }
    /// <summary>
    /// 清洁度
    /// </summary>
    public float Cleaning { get; set; }
    /// <summary>
    /// 电力消耗
    /// </summary>
    public float PowerConsumption { get; set; }
    /// <summary>
    /// 用水消耗
    /// </summary>
    public float WaterConsumption { get; set; }

    public string RoomContent { get; set; }
    /// <summary>
    /// 类型
    /// </summary>
    public int Type { get; set; }

    public string Fatherpath { get; set; }

    public int IconIndex { get; set; }

    public int NumberPeopleMax { get; set; }

    public int StatsIcon { get; set; }
}
