/// <summary>
/// 房间类-水层
/// </summary>
public class WaterRoom : BaseRoom
{
    /// <summary>
    /// 解锁时
    /// </summary>
    protected override void OnUnlock()
    {
    }

}
