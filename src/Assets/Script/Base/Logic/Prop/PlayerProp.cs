/// <summary>
/// 玩家货币: 钻石(Coin) 与 抽奖券(Coupon)
/// 数值以服务器为准: 登录时由用户信息(UserInfoData.diamond / coupon)写入, 每次服务器结算后由回包覆盖;
/// 客户端只做余额判断, 余额不足的消耗一律拒绝.
/// </summary>
public class PlayerProp
{
    public static readonly PlayerProp Inst = Singleton<PlayerProp>.Inst;

    int coin;
    int coupon;

    /// <summary>
    /// 钻石
    /// </summary>
    public int Coin { get { return coin; } set { coin = value < 0 ? 0 : value; } }

    /// <summary>
    /// 抽奖券
    /// </summary>
    public int Coupon { get { return coupon; } set { coupon = value < 0 ? 0 : value; } }

    /// <summary>
    /// 钻石是否足够消耗
    /// </summary>
    public bool IsExpendCoin(float _value)
    {
        // Float costs compare against the int balance, so a cost of 10.5 needs 11 coins. The
        // setters clamp negative balances to 0.
        return _value <= coin;
    }

    /// <summary>
    /// 抽奖券是否足够消耗
    /// </summary>
    public bool IsExpendCoupon(int _value)
    {
        return _value <= coupon;
    }
}
