/// <summary>
/// 通用常量
/// </summary>
public class GeneralProp
{
    /// <summary>
    /// 商店补给(礼包)触发类型, 与 ShopManager.UnlockStatic 的 _type 一致
    /// </summary>
    public static class SupplyType
    {
        /// <summary>
        /// 12: 离线退出 / 启动完成后触发
        /// </summary>
        public const int type12 = 12;
    }
}
