/// <summary>
/// 房间设施的单位描述(TRoomcontent.Unitdescript)中需要单独识别的类型：巡逻队的两个开火点不可绑定巡逻员
/// </summary>
public enum Unitdescript
{
    fireA = 1012,
    fireB = 1013,
}
