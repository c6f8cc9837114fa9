/// <summary>
/// 每日/每周任务领奖后发给主界面的 RefreshResEvent 编号(UIMain.OnPropChange 的 case)
/// </summary>
public enum PlayerResTypeProp
{
    ActivityValue = 33,     //活跃度变化：刷新主界面任务红点
    ActivityDiaomond = 34,  //每日活跃宝箱/任务领奖：刷新每日任务红点
    WeekDiaomond = 35,      //每周活跃宝箱/任务领奖：刷新每周任务红点
}
