/*
 * Holds one box row: a box type, an unlock time, a money value, and five reward slots. Each slot
 * has a reward string, a re*_num string and an int quantity.
 */
using UnityEngine;
[PreLoadAttributes]
public class BoxData 
{
    [KeyPropAttributes]
    public int Id { get; set; }
    /// <summary>
    /// 宝箱类型，1，2，3
    /// </summary>
    public int boxtype { get; set; }
    public int unlocktime { get; set; }
    public int money { get; set; }
    /// <summary>
    /// All five slots share this shape. A slot the table leaves empty keeps null strings and a zero
    /// quantity.
    /// </summary>
    public string reward1 { get; set; }
    public string re1_num { get; set; }
    public int quantity1 { get; set; }
    public string reward2 { get; set; }
    public string re2_num { get; set; }
    public int quantity2 { get; set; }
    public string reward3 { get; set; }
    public string re3_num { get; set; }
    public int quantity3 { get; set; }
    public string reward4 { get; set; }
    public string re4_num { get; set; }
    public int quantity4 { get; set; }
    public string reward5 { get; set; }
    public string re5_num { get; set; }
    public int quantity5 { get; set; }
    
}
