/*
 * Builds and runs a two-card monthly-card panel. OnLoad looks up each card's child nodes by path,
 * fills fixed localized labels and reward counts from game config, sets each buy button's price
 * text and binds the button listeners. OnShow, and any MonthCardEvent received while attached,
 * redraw a card from MonthCardManager's active flag, claimed flag and remaining days. OnAttach
 * subscribes to MonthCardEvent and OnHide detaches it. Buying and claiming are passed to
 * MonthCardManager and DateHandle; a click does not redraw the panel itself, which waits for
 * MonthCardEvent or the next OnShow.
 */
using Cysharp.Text;
using UnityEngine;

public class UIMonthCard : UIBase
{
    /// 第一张月卡
    private Transform MonthCardOneTran;
    /// 月卡剩余天数
    private MultiText OneRemainingDateText;
    /// 月卡剩余天
    private MultiText OneRemainingDateTwoText;
    /// 未激活
    private MultiText OneUnactivated;
    /// 月卡ia数量
    private MultiText MCOneIANumberText;
    /// 每日奖励领取成功
    private Transform OneDailyRewardReceiveSuccessfully;
    /// 月卡购买按钮
    private UnityEngine.UI.Button OneBuyButton;
    /// 每日领取按钮
    private UnityEngine.UI.Button OneGetButton;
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
    /// 详情背景
    private GameObject DesTabObj;
    /// <summary>
    /// Single text inside DesTabObj shared by both Help buttons; each Help handler rewrites it
    /// before showing the tab, so one popup serves both entries.
    /// </summary>
    private MultiText DescText;
    public override UILayer Layer { get { return UILayer.Back; } }

    protected override void OnLoad()
    {
        base.OnLoad();
        // Every path below must match the prefab hierarchy: Transform.Find returns null on a miss,
        // and the chained GetComponent or Find call then throws.
        MonthCardOneTran = transform.Find("MainTab/MonthCardOne");
        MonthCardOneTran.Find("Title").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(6000);
        MonthCardOneTran.Find("RemainingDays").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(6002);

        OneRemainingDateText = MonthCardOneTran.Find("RemainingDate/RemainingDayText").GetComponent<MultiText>();
        OneRemainingDateTwoText = MonthCardOneTran.Find("RemainingDate/RemainingDateTextTwo").GetComponent<MultiText>();
        OneRemainingDateTwoText.text = UIMainProp.Inst.GetLanguageStr(6008);
        OneUnactivated = MonthCardOneTran.Find("RemainingDate/Unactivated").GetComponent<MultiText>();
        OneUnactivated.text = UIMainProp.Inst.GetLanguageStr(6006);

        // Cached before the Help handlers are built because those lambdas read DesTabObj and
        // DescText when they run.
        DesTabObj = MonthCardOneTran.Find("PrivilegeDescribe/DesTab").gameObject;
        DescText = DesTabObj.transform.Find("back/desc").GetComponent<MultiText>();
        // The fixed percentages fill the localized string's placeholders; a string that refers to
        // a placeholder index beyond the arguments given makes string.Format throw
        // FormatException.
        MonthCardOneTran.Find("PrivilegeDescribe/Picture1/MultiText").GetComponent<MultiText>().text = string.Format(UIMainProp.Inst.GetLanguageStr(6009), "10%");
        MonthCardOneTran.Find("PrivilegeDescribe/Picture2/MultiText").GetComponent<MultiText>().text = string.Format(UIMainProp.Inst.GetLanguageStr(6010), "50%", "400%");
        // The first callback given to SetDUAction fills DescText and shows the tab, and the second
        // hides it, so the tab stays visible only between the two calls.
        MonthCardOneTran.Find("PrivilegeDescribe/Picture2/Help").gameObject.AddComponent<ButtonDUCheck>().SetDUAction(() => {
            DescText.text = string.Format(UIMainProp.Inst.GetLanguageStr(6011), "50%", "400%");
            DesTabObj.SetActive(true);
        }, () => {
            DesTabObj.SetActive(false);
        });
        MonthCardOneTran.Find("PrivilegeDescribe/Picture3/MultiText").GetComponent<MultiText>().text = string.Format(UIMainProp.Inst.GetLanguageStr(6012), "50%", "50%");
        MonthCardOneTran.Find("PrivilegeDescribe/Picture3/Help").gameObject.AddComponent<ButtonDUCheck>().SetDUAction(() => {
            DescText.text = string.Format(UIMainProp.Inst.GetLanguageStr(6013), "50%", "50%");
            DesTabObj.SetActive(true);
        }, () => {
            DesTabObj.SetActive(false);
        });
        MonthCardOneTran.Find("PrivilegeDescribe/Picture4/MultiText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(6014);
        MonthCardOneTran.Find("ImmediateAccessBg/ImmediateAccess").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(6003);
        // The count is shown with an "X" prefix, so a config value of 300 reads "X300".
        MonthCardOneTran.Find("ImmediateAccessBg/Number").GetComponent<MultiText>().text = "X" + GameProp.Inst.MyGameConfig.SmallMonthCardImmediateAccess.ToString();
        MonthCardOneTran.Find("DailyRewardBg/DailyReward").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(6004);
        OneGetButton = MonthCardOneTran.Find("DailyRewardBg/BG/GetButton").GetComponent<UnityEngine.UI.Button>();
        OneDailyRewardReceiveSuccessfully = MonthCardOneTran.Find("DailyRewardBg/BG/ReceiveSuccessfully");
        MonthCardOneTran.Find("DailyRewardBg/BG/GetButton/Number").GetComponent<MultiText>().text = "X" + GameProp.Inst.MyGameConfig.SmallMonthCardEveryDay.ToString();
        MonthCardOneTran.Find("PromptTwo").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(6005);
        OneBuyButton = MonthCardOneTran.Find("BuyButton").GetComponent<UnityEngine.UI.Button>();
        // The local shop entry is looked up even when it is not needed, but it is only used as the
        // fallback in the else branch.
        ShopItem itemOne = ShopItemReader.Lookup(ShopItemProp.ShopItemId.ONE_PAYMENT_CARD);
        var productOne = SDKManager.Inst.GetShopItem(ShopItemProp.ShopItemId.ONE_PAYMENT_CARD);
        // With a store product, the text is its price, a space and its currency code, such as
        // "4.99 USD"; otherwise it is the local Price plus "$", so a Price of 5 gives "5$".
        if (productOne != null)
        {
            OneBuyButton.transform.Find("Text").GetComponent<MultiText>().text = productOne.price + " " + productOne.currencyCode;
        }
        else
        {
            OneBuyButton.transform.Find("Text").GetComponent<MultiText>().text = itemOne.Price.ToString() + "$";
        }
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
        // Binding happens last because every listener target has to be cached first.
        ButtonClickBinding();
    }
    /// 按键绑定
    private void ButtonClickBinding()
    {
        // Buy passes the card's shop id to MonthCardManager and then calls BuryThePoint. The card
        // is redrawn later, through MonthCardEvent.
        OneBuyButton.onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            MonthCardManager.Inst.OpeningMonthCard(MonthCardManager.Inst.ShopIdOne);
            SDKManager.inst.BuryThePoint(462);
        });
        OneGetButton.onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            // Claiming goes through DateHandle with the same shop id. RefreshCard matches that id
            // against the event's Index to decide which card to redraw.
            DateHandle.Inst.GetMonthlyCardReward(MonthCardManager.Inst.ShopIdOne);
            SDKManager.inst.BuryThePoint(464);
        });
        TwoBuyButton.onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            MonthCardManager.Inst.OpeningMonthCard(MonthCardManager.Inst.ShopIdTwo);
            SDKManager.inst.BuryThePoint(460);
        });
        TwoGetButton.onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            DateHandle.Inst.GetMonthlyCardReward(MonthCardManager.Inst.ShopIdTwo);
            SDKManager.inst.BuryThePoint(465);
        });
        ExitButton.onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            // Exit runs OnHide directly. OnHide sends the closing notifications and removes the
            // subscription, and only then asks UIManager to hide the panel.
            OnHide();
        });

    }
    /// 显示
    protected override void OnShow(object[] paramObjects)
    {
        base.OnShow(paramObjects);
        // Paired with OnClickButton(false) in OnHide.
        UIMainProp.Inst.OnClickButton(true);
        RefreshCardOne();
        RefreshCardTwo();
        // Runs after both cards have been redrawn from the current manager state.
        MonthCardManager.Inst.RefreshIsTipsState();
    }
    /// 通知
    protected override void OnAttach(object[] paramObjects)
    {
        // WITHDRAW_COIN is sent with false here and with true in OnHide. RefreshCard is attached
        // here and detached in OnHide; the detach works because delegates built from the same
        // method and target compare equal.
        GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event(UIMainProp.UIMainRefreshType.EXIT_UIMONTHCARD));/// 刷新月卡提示 
        GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event(UIMainProp.UIMainRefreshType.WITHDRAW_COIN, false));// 隐藏UIMain UIMainCom
        GlobalNotifier.Attach(EventProp.MonthCardEvent.Name, RefreshCard);/// 加载月卡事件
        base.OnAttach(paramObjects);
    }
    /// 逻辑运行
    protected override void OnFixedUpdate()
    {
        // Runs on every fixed tick while the panel is active, keeping MonthCardManager's
        // time-based state moving while the cards are on screen.
        MonthCardManager.Inst.UpdateTime();
        base.OnFixedUpdate();
    }
    /// 隐藏
    protected override void OnHide()
    {
        UIMainProp.Inst.OnClickButton(false);
        // Besides the notifications, the MonthCardEvent listener is detached, so later card events
        // no longer reach this panel's widgets after it closes.
        GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event(UIMainProp.UIMainRefreshType.REFRESH_MONTHCARD));
        GlobalNotifier.Notify(EventProp.ExitUIMonthCardEvent.Name, new EventProp.ExitUIMonthCardEvent());/// 退出月卡刷新红点
        GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event(UIMainProp.UIMainRefreshType.WITHDRAW_COIN, true));/// 显示
        GlobalNotifier.Detach(EventProp.MonthCardEvent.Name, RefreshCard);/// 移除月卡监听
        UIManager.Hide<UIMonthCard>();
    }
    /// 刷新月卡
    private void RefreshCard(NotifyEvent obj)
    {
        // The subscription is on MonthCardEvent.Name, so obj is expected to be that type. An Index
        // that matches neither shop id leaves both cards unchanged.
        EventProp.MonthCardEvent evt = obj as EventProp.MonthCardEvent;
        if (evt.Index == MonthCardManager.Inst.ShopIdOne)
        {
            RefreshCardOne();
        }
        else if (evt.Index == MonthCardManager.Inst.ShopIdTwo)
        {
            RefreshCardTwo();
        }
    }
    /// 刷新月卡一
    private void RefreshCardOne()
    {
        // State table: active with nothing claimed enables the Get button and the Uemonthget
        // marker and hides the success mark; active and claimed disables the button and shows the
        // success mark; inactive shows Unactivated and keeps the button disabled.
        OneRemainingDateText.gameObject.SetActive(MonthCardManager.Inst.MonthCardOne);
        OneRemainingDateTwoText.gameObject.SetActive(MonthCardManager.Inst.MonthCardOne);
        OneUnactivated.gameObject.SetActive(!MonthCardManager.Inst.MonthCardOne);
        // Remaining days followed by the suffix string, so 12 days gives "12" plus that suffix.
        // The text is set even when the label is hidden.
        OneRemainingDateText.text = MonthCardManager.Inst.RemainingDaysOne.ToString() + UIMainProp.Inst.GetLanguageStr(6007);
        OneGetButton.interactable = MonthCardManager.Inst.MonthCardOne && !MonthCardManager.Inst.GetStateOne;
        OneDailyRewardReceiveSuccessfully.gameObject.SetActive(MonthCardManager.Inst.GetStateOne);
        // Looked up by path on every refresh instead of being cached. It uses the same condition
        // as the Get button's interactable flag.
        MonthCardOneTran.Find("DailyRewardBg/BG/Uemonthget").gameObject.SetActive(MonthCardManager.Inst.MonthCardOne && !MonthCardManager.Inst.GetStateOne);
    }
    /// 刷新月卡二
    private void RefreshCardTwo()
    {
        // Same rules as RefreshCardOne, driven by MonthCardTwo, GetStateTwo and RemainingDaysTwo.
        TwoRemainingDateText.text = MonthCardManager.Inst.RemainingDaysTwo.ToString() + UIMainProp.Inst.GetLanguageStr(6007);
        TwoRemainingDateText.gameObject.SetActive(MonthCardManager.Inst.MonthCardTwo);
        TwoRemainingDateTwoText.gameObject.SetActive(MonthCardManager.Inst.MonthCardTwo);
        TwoUnactivated.gameObject.SetActive(!MonthCardManager.Inst.MonthCardTwo);
        TwoGetButton.interactable = MonthCardManager.Inst.MonthCardTwo && !MonthCardManager.Inst.GetStateTwo;
        TwoDailyRewardReceiveSuccessfully.gameObject.SetActive(MonthCardManager.Inst.GetStateTwo);
        MonthCardTwoTran.Find("DailyRewardBg/BG/Uemonthget").gameObject.SetActive(MonthCardManager.Inst.MonthCardTwo && !MonthCardManager.Inst.GetStateTwo);
    }
}
