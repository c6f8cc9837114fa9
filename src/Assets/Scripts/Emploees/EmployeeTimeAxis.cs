using UnityEngine;

[PreLoadAttributes]
public class EmployeeTimeAxis 
{

    [KeyPropAttributes]
    public int Id { get; set; }
    /// <summary>
    /// 房间类型
    /// </summary>
    public int Home { get; set; }
    /// <summary>
    /// 员工类型
    /// </summary>
    public int Employee { get; set; }
    /// <summary>
    /// 白天(1)/黑夜(0)
    /// </summary>
    public int isNight { get; set; }
    /// <summary>
    /// 工作种类
    /// </summary>
    public int Activity { get; set; }
    /// <summary>
    /// 开始时间
    /// </summary>
    public float StartTime { get; set; }
    /// <summary>
    /// 结束时间
    /// </summary>
    public float EndTime { get; set; }
    /// <summary>
    /// 文本索引 -->活动名称
    /// </summary>
    public int ActivityName { get; set; }
    /// <summary>
    /// 文本索引 -->描述
    /// </summary>
    public int ActivityDescription { get; set; }
    /// <summary>
    /// 图标
    /// </summary>
    public string ArtIcon { get; set; }

}
