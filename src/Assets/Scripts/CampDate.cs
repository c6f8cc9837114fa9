/// <summary>
/// 各个表格的数据
/// </summary>
[PreLoadAttributes]
public class CampDate 
{
    /// <summary>
    /// Id is the only property here tagged KeyPropAttributes. The class holds no logic, so each
    /// value is whatever the loader assigns, and unset fields stay null or zero.
    /// </summary>
    [KeyPropAttributes]
    public int Id { get; set; }
    //白班职责
    public string DayManID { get; set; }
    //黑班职责
    public string NightManID { get; set; }
    //昼夜职责
    public string DayNightManID { get; set; }
    //清洁顺序
    public string CleanOrder { get; set; }
    //进食类型对应设施种类
    public string BindingFac { get; set; }
    //进食对应设施
    public string LargestFac { get; set; }
    //进食最大次
    public int MaxGetEat { get; set; }
    //清洁开始时间
    public float CleanStartTime { get; set; }
    //吃饱类型对应设施种类
    public string DiningBinding { get; set; }
    //进食时增加的值
    public float DiningFeed { get; set; }
    //收容对应设施
    public string Asylum { get; set; }
    //巡逻点
    public string Patrol { get; set; }
    //初始化工作
    public string Initializer { get; set; }
    //维修时间
    public string RepairTime { get; set; }

    /// <summary>
    /// Dogfreetime and RepairTime are strings, while CleanStartTime is a float, so whoever reads
    /// these two must parse them.
    /// </summary>
    public string Dogfreetime { get; set; }
}
