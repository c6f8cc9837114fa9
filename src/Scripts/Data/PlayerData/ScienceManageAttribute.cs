/// <summary>
/// 科技馆科技属性管理
/// </summary>
public class ScienceTechnologyAttribute
{
    public int level;
    public float attributeNumber;
}
