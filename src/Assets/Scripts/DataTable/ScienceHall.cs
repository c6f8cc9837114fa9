/// <summary>
/// ScienceHall 表的一行（字段顺序与类型同 ScienceHallReader.cs 的读取顺序）
/// </summary>
[PreLoadAttributes]
public class ScienceHall
{
    /// <summary>
    /// Key column that rows are looked up by.
    /// </summary>
    [KeyPropAttributes]
    public int ID { get; set; }
    public int TypeID { get; set; }
    public int Name { get; set; }
    public int Introduce { get; set; }
    public int Icon { get; set; }
    /// <summary>
    /// Attribute, Ascension, Cost and PriceAdd are the fractional columns; every other column is a
    /// whole number.
    /// </summary>
    public float Attribute { get; set; }
    public float Ascension { get; set; }
    public float Cost { get; set; }
    public float PriceAdd { get; set; }
    public int MaxLv { get; set; }
    public int Pre { get; set; }
    public int Enable { get; set; }
}
