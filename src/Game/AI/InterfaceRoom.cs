/// <summary>
/// 房间的公共基类（BaseRoom 及各类房间由此派生）
/// </summary>
public abstract class InterfaceRoom
{
}
