/// <summary>
/// 商品表(ShopItem)中有固定用途的商品id
/// </summary>
public class ShopItemProp
{
    public static class ShopItemId
    {
        /// <summary>
        /// 小月卡 (MonthCardManager.ShopIdOne)
        /// </summary>
        public const int ONE_PAYMENT_CARD = 11;
        /// <summary>
        /// 大月卡 (MonthCardManager.ShopIdTwo)
        /// </summary>
        public const int TWO_PAYMENT_CARD = 12;
    }
}
