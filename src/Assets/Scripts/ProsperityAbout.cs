/// <summary>
/// One row pairing a KeyPropAttributes-tagged Id with an int Num.
/// </summary>
[PreLoadAttributes]
public class ProsperityAbout 
{
    [KeyPropAttributes]
    public int Id { get; set; }
    /// <summary>
    /// 达成条件繁荣兴值
    /// </summary>
    public int Num { get; set; }
}
