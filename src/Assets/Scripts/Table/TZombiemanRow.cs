/// <summary>
/// TZombieman 表的一行（字段顺序与类型同 TZombieman.cs 的读取顺序）
/// </summary>
[PreLoadAttributes]
public class TZombieman
{
    [KeyPropAttributes]
    public int ID { get; set; }
    /// <summary>
    /// Name is an int: UIZombiesIllustratedHandbook passes it to UIMainProp.Inst.GetLanguage to get
    /// the displayed name.
    /// </summary>
    public int Name { get; set; }
    public int Introduce { get; set; }
    public int Type { get; set; }
    public float HP { get; set; }
    public float Atk { get; set; }
    public float AtkSp { get; set; }
    public float AtkFun { get; set; }
    public float AtkRange { get; set; }
    public float SpottingLen { get; set; }
    public float Speed { get; set; }
    public float CheckpointSpeed { get; set; }
    public int Combateffectiveness { get; set; }
    public float Tenacity { get; set; }
    public int Fun { get; set; }
    public string SkillID { get; set; }
    public string Arts { get; set; }
    public string Features { get; set; }
    /// <summary>
    /// Kept as text; the handbook sets the icon sprite only when this parses as an int, otherwise
    /// the list item keeps whatever sprite it already had.
    /// </summary>
    public string Icon { get; set; }
    public int DailyDrop { get; set; }
    public float DailyAtkRange { get; set; }
}
