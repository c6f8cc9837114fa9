/// <summary>
/// 引导状态(对话、点击、时间轴)：GuideManager 切换时先退出旧状态再进入新状态
/// </summary>
public interface IGuideState
{
    void OnEnter();
    void OnExit();
}
