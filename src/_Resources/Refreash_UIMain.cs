/// <summary>
/// 主界面刷新类型(MapManagerProp 发送)：
/// resources/diamond/awardCoupon 作为 Refresh_UIMain2Event 的 state(UIMain/UIMain2: 0 筹码 1 钻石；UIShop: 2 抽卡券)，
/// morale 作为 RefreshResEvent 的 state(UIMain: 4 士气)
/// </summary>
public enum Refreash_UIMain
{
    resources = 0,   //筹码(地图资源)
    diamond = 1,     //钻石(地图金钱)
    awardCoupon = 2, //抽卡券
    morale = 4,      //士气
}
