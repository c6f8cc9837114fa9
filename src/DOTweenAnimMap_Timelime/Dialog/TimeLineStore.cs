/// <summary>
/// 引导时间轴编号(Guide 表 Timeline 列、TimelineManagerTimeline_编号)：
/// 训练分支 3 -> 16(训练大厅) -> 5 -> 6 -> 7 由 TimelineManager.SP_ChooseBranch 串起；招募 8 按是否已招过人切到 18 或 19
/// </summary>
public enum TimeLineStore
{
    Training_Start_0 = 3,
    Training_Start_1 = 4,
    Training_Start_2 = 5,
    Training_Start_3 = 6,
    Training_Hall_1 = 16,
    Recruitment = 8,
    Recruitment_cast_0 = 18,
    Recruitment_cast_1 = 19,
}
