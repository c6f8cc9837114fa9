/*
 * Shows only the second monthly card, built the same way as that card in UIMonthCard: localized
 * labels, config reward counts, and a price taken from the store product or, failing that, from
 * the local shop table. The Back, Exit and Buy buttons all close the panel through
 * UIManager.Hide<UIMonthCardGame>. OnShow draws the card once from MonthCardManager. No
 * MonthCardEvent is subscribed, so the card is not redrawn while the panel stays open; only
 * OnFixedUpdate keeps calling MonthCardManager.UpdateTime.
 */
using UnityEngine;
public class UIMonthCardGame : UIBase
{
    /// 第二张月卡
    private Transform MonthCardTwoTran;
    /// 月卡剩余天数
    private MultiText TwoRemainingDateText;
    /// 月卡剩余天
    private MultiText TwoRemainingDateTwoText;
    /// 未激活
    private MultiText TwoUnactivated;
    /// 月卡ia数量
    private MultiText MCTwoIANumberText;
    /// 每日奖励领取成功
    private Transform TwoDailyRewardReceiveSuccessfully;
    /// 月卡购买按钮
    private UnityEngine.UI.Button TwoBuyButton;
    /// 每日领取按钮
    private UnityEngine.UI.Button TwoGetButton;
    /// 退出按钮
    UnityEngine.UI.Button ExitButton;
    public override UILayer Layer { get { return UILayer.Back; } }

    protected override void OnLoad()
    {
        base.OnLoad();
        // A second close path alongside ExitButton. It hides the panel directly through UIManager.
        transform.Find("Back").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            UIManager.Hide<UIMonthCardGame>();
        });
        /// 第二张月卡
        MonthCardTwoTran = transform.Find("MainTab/MonthCardTwo");
        MonthCardTwoTran.Find("Title").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(6001);
        MonthCardTwoTran.Find("RemainingDays").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(6002);

        TwoRemainingDateText = MonthCardTwoTran.Find("RemainingDate/RemainingDayText").GetComponent<MultiText>();
        TwoRemainingDateTwoText = MonthCardTwoTran.Find("RemainingDate/RemainingDateTextTwo").GetComponent<MultiText>();
        TwoRemainingDateTwoText.text = UIMainProp.Inst.GetLanguageStr(6008);
        TwoUnactivated = MonthCardTwoTran.Find("RemainingDate/Unactivated").GetComponent<MultiText>();
        TwoUnactivated.text = UIMainProp.Inst.GetLanguageStr(6006);
        MonthCardTwoTran.Find("PrivilegeDescribe/Picture1/MultiText").GetComponent<MultiText>().text = string.Format(UIMainProp.Inst.GetLanguageStr(6009), "20%");
        MonthCardTwoTran.Find("PrivilegeDescribe/Picture2/MultiText").GetComponent<MultiText>().text = string.Format(UIMainProp.Inst.GetLanguageStr(6015), "1");
        MonthCardTwoTran.Find("PrivilegeDescribe/Picture3/MultiText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(6016);
        MonthCardTwoTran.Find("Advertisement/MultiText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(6017);
        MonthCardTwoTran.Find("ImmediateAccessBg/ImmediateAccess").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(6003);
        MonthCardTwoTran.Find("ImmediateAccessBg/Number").GetComponent<MultiText>().text = "X" + GameProp.Inst.MyGameConfig.BigMonthCardImmediateAccess.ToString();
        MonthCardTwoTran.Find("DailyRewardBg/DailyReward").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(6004);
        TwoGetButton = MonthCardTwoTran.Find("DailyRewardBg/BG/GetButton").GetComponent<UnityEngine.UI.Button>();
        TwoDailyRewardReceiveSuccessfully = MonthCardTwoTran.Find("DailyRewardBg/BG/ReceiveSuccessfully");
        MonthCardTwoTran.Find("DailyRewardBg/BG/GetButton/Number").GetComponent<MultiText>().text = "X" + GameProp.Inst.MyGameConfig.BigMonthCardEveryDay.ToString();
        MonthCardTwoTran.Find("PromptTwo").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(6005);
        TwoBuyButton = MonthCardTwoTran.Find("BuyButton").GetComponent<UnityEngine.UI.Button>();
        // Store product price and currency when SDKManager has an entry; otherwise the local Price
        // with "$" appended.
        ShopItem itemTwo = ShopItemReader.Lookup(ShopItemProp.ShopItemId.TWO_PAYMENT_CARD);
        var productTwo = SDKManager.Inst.GetShopItem(ShopItemProp.ShopItemId.TWO_PAYMENT_CARD);
        if (productTwo != null)
        {
            TwoBuyButton.transform.Find("Text").GetComponent<MultiText>().text = productTwo.price + " " + productTwo.currencyCode;
        }
        else
        {
            TwoBuyButton.transform.Find("Text").GetComponent<MultiText>().text = itemTwo.Price.ToString() + "$";
        }
        //按钮
        ExitButton = transform.Find("MainTab/ExitButton").GetComponent<UnityEngine.UI.Button>();
        ButtonClickBinding();
    }
    /// 按键绑定
    private void ButtonClickBinding()
    {
        // After starting the purchase and calling BuryThePoint, this handler closes the panel at
        // once. UIMonthCard's buy button leaves its panel open instead.
        TwoBuyButton.onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            MonthCardManager.Inst.OpeningMonthCard(MonthCardManager.Inst.ShopIdTwo);
            SDKManager.inst.BuryThePoint(460);
            UIManager.Hide<UIMonthCardGame>();
        });
        ExitButton.onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            UIManager.Hide<UIMonthCardGame>();
        });
    }
    /// 刷新月卡二
    private void RefreshCardTwo()
    {
        // An active card shows the remaining-days text and hides Unactivated. The Get button and
        // the Uemonthget marker are on only when the card is active and today's reward is
        // unclaimed; the success mark follows the claimed flag alone.
        TwoRemainingDateText.text = MonthCardManager.Inst.RemainingDaysTwo.ToString() + UIMainProp.Inst.GetLanguageStr(6007);
        TwoRemainingDateText.gameObject.SetActive(MonthCardManager.Inst.MonthCardTwo);
        TwoRemainingDateTwoText.gameObject.SetActive(MonthCardManager.Inst.MonthCardTwo);
        TwoUnactivated.gameObject.SetActive(!MonthCardManager.Inst.MonthCardTwo);
        TwoGetButton.interactable = MonthCardManager.Inst.MonthCardTwo && !MonthCardManager.Inst.GetStateTwo;
        TwoDailyRewardReceiveSuccessfully.gameObject.SetActive(MonthCardManager.Inst.GetStateTwo);
        MonthCardTwoTran.Find("DailyRewardBg/BG/Uemonthget").gameObject.SetActive(MonthCardManager.Inst.MonthCardTwo && !MonthCardManager.Inst.GetStateTwo);
    }
    /// 显示
    protected override void OnShow(object[] paramObjects)
    {
        base.OnShow(paramObjects);
        UIMainProp.Inst.OnClickButton(true);
        // Here RefreshIsTipsState runs before the card is drawn, and the card is drawn only on
        // each show.
        MonthCardManager.Inst.RefreshIsTipsState();
        RefreshCardTwo();
    }
    /// 通知
    protected override void OnAttach(object[] paramObjects)
    {
        // Only forwards to the base class; nothing is attached here, so OnHide has nothing to
        // detach.
        base.OnAttach(paramObjects);
    }
    /// 逻辑运行
    protected override void OnFixedUpdate()
    {
        // Keeps MonthCardManager's time-based state moving on every fixed tick while this panel is
        // active.
        MonthCardManager.Inst.UpdateTime();
        base.OnFixedUpdate();
    }
    /// 隐藏
    protected override void OnHide()
    {
        // Clears the OnClickButton flag that OnShow set and asks UIManager to hide UIMonthCard.
        // This panel itself is closed through UIManager.Hide<UIMonthCardGame> in its button
        // handlers.
        UIMainProp.Inst.OnClickButton(false); UIManager.Hide<UIMonthCard>();
    }
}
