/// <summary>
/// 常用提示语的语言表 ID(LangueTxt)，与其它界面的同类提示同号：
/// 10009 功能未解锁(商店/卡牌按钮)，10008 关卡未解锁(关卡按钮)
/// </summary>
public static class TextID
{
    public const int ShopUnlockTips = 10009;      //商店未解锁
    public const int ScienceUnlockTips = 10009;   //科技未解锁
    public const int InstanceUnlockTips = 10008;  //关卡(副本)未解锁
}
