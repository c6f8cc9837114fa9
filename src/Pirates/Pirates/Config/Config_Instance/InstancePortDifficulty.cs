/// <summary>
/// Holds one difficulty row of port-instance data, keyed by ID; the tower fields are strings that
/// callers must split into per-tower values, as their own comments note.
/// </summary>
[PreLoadAttributes]
public class InstancePortDifficulty
{
    [KeyPropAttributes]
    public int ID { get; set; } // ID
    public int ResourcePointNum { get; set; } // 资源点数量
    public string TowerTotalType { get; set; } // 防御塔种类，从易到难加进去，eg (1-2),代码里需要做拆分
    public string TowerTotalLevel { get; set; } // 防御塔等级  (1-5)
    public string EachTowerBasicAtk { get; set; } // 每座防御塔基础攻击力数组
    public int FirstPassReward { get; set; } // 首次通关奖励资源点
    public int PassReward1 { get; set; } // 副本瓜分奖励资源点1
    public int PassReward2 { get; set; } // 副本瓜分奖励资源点2
}
