/// <summary>
/// 僵尸手册(从招募界面打开)：与僵尸图鉴相同的列表，关闭时关自己
/// </summary>
public class UIZombieManual : UIZombiesIllustratedHandbook
{
    protected override void Close()
    {
        // Closing hides the view registered under UIZombieManual's own type.
        UIManager.Hide<UIZombieManual>();
    }
}
