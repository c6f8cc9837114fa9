/*
 * Runs the in-game shop screen on top of UIBase, covering card draws, free ad draws, level and
 * regular gift bags, money bags, chests and paid diamond packs. OnLoad finds child objects by
 * path, sets their localized labels and wires every button. OnShow attaches to GlobalNotifier
 * events and refreshes each section from the ShopProp, PlayerProp, TempcampShop and config
 * singletons, and OnFixedUpdate keeps the countdown and counter texts current. Purchases are not
 * settled here: buttons ask ShopProp for an order number or call DateHandle, and the results come
 * back as notifier events that MessageProcessing, MessageProcessingTwo and OnPropChange route to
 * the matching refresh method. The fields atIndex, AtPresentID and pointID carry state from a
 * click to the later payment callback.
 */
using CS;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using DG.Tweening;
using System.Linq;
using UnityEngine.Events;

public class UIShop : UIBase {   //  UI商店
    /// <summary>
    /// This screen always reports UILayer.Back as its layer to the UIBase machinery.
    /// </summary>
    public override UILayer Layer
    {
        get
        {
            return UILayer.Back;
        }
    }

    #region 变量
    private Transform MainTab;//主菜单
    private Transform Content;//内容区

    private MultiText RaffleTicketValue;// 钻石券
    private Transform giftBag;//礼包
    private MultiText giftBag_title;//Tab
    private Button giftBag_promptBut;// 提示
    private Transform giftObjOne;//抽卡券
    private MultiText giftObjOne_Name;//名字
    private MultiText giftObjOne_describeText;//提示

    private Button giftObjOne_OnceLuckyDraw;//单抽
    private GameObject giftObjOne_OnceLuckyDrawOne;//单抽钻石
    private GameObject giftObjOne_OneDiamond;//单抽钻石图
    private GameObject giftObjOne_OneRaffleTicket;//单抽券图
    private MultiText giftObjOne_priceOne;//价格

    private Button giftObjOne_TenTimesLuckyDraw;//十连单抽
    private GameObject giftObjOne_OnceLuckyDrawTen;//十连抽钻石
    private GameObject giftObjOne_TenDiamond;//十连钻石图
    private GameObject giftObjOne_TenRaffleTicket;//十连券图
    private MultiText giftObjOne_priceTwo;//价格

    private MultiText giftObjOne_MinimumGuaranteeText;//最小保障数目

    private Transform giftObjTwo;//筹码
    private MultiText giftObjTwo_Name;//名字
    private MultiText giftObjTwo_describeText;//提示
    private MultiText giftObjTwo_price;//刷新次数++

    private Transform giftObjThree;//免费抽
    private MultiText giftObjThree_Name;//提示
    private MultiText giftObjThree_describeText;//提示
    private MultiText giftObjThree_describeTextTwo;//提示
    private Button giftObjThree_LuckyDraw;//免费抽
    private GameObject giftObjThree_LuckyDrawRedObj;
    private MultiText giftObjThree_freeNumber;//免费抽次数
    private GameObject giftObjThree_LuckyDrawTwo;//免费抽物体2
    private MultiText giftObjThree_freeNumberTwo;//免费抽次数

    private GameObject giftObjThree_Reset;//刷新 
    private MultiText giftObjThree_ResetTime;//免费抽刷新时间
    private MultiText giftObjThree_ResetTimeTwo;//免费抽刷新时间

    //关卡礼包信息
    private Transform levelGiftBag;
    private Transform levelGiftBag_giftObj;
    private Button levelGiftBag_back;
    private MultiText levelGiftBag_name;//奖励等级
    private List<Transform> levelGiftBag_props;//显示道具
    private MultiText levelGiftBag_prompt;//提示信息
    private MultiText levelGiftBag_price;//购买价格
    //关卡礼包
    //常规礼包
    private Transform TempCampGiftBag;
    //常规礼包

    private Transform moneyBag;//金钱袋
    private Transform moneyBag_ObjOne;//金钱袋第一项
    private MultiText moneyBag_TextOne;//增益数
    private Transform moneyBag_ObjTwo;//金钱袋第二项
    private MultiText moneyBag_TextTwo;//增益数
    private Transform moneyBag_ObjThree;//金钱袋第三项
    private MultiText moneyBag_TextThree;//增益数

    private Transform chestBag;//宝箱
    private MultiText chestBag_title;//标题
    /// <summary>
    /// Filled with exactly three entries in OnLoad. SetChestItems addresses them by the server's
    /// 1-based itemIndex minus one.
    /// </summary>
    private List<ShopChestItem> chestItems = new List<ShopChestItem>();//宝箱物体
    private MultiText chestBag_timeText;//时间
    private Button chestBag_refreshBut;//刷新
    public void SetChestItem()
    {//设置宝箱

    }

    private Transform otherBag;//礼包
    private MultiText otherBag_title;//Tab
    /// <summary>
    /// Six entries, one per otherObj slot. Entry 0 is the ad slot, which gets no purchase handler
    /// and no price text.
    /// </summary>
    private List<ShopOtherItem> otherItems = new List<ShopOtherItem>();//特殊物品组

    private Transform otherObj0;// 特殊物品组 
    private GameObject otherObj0_LuckyDraw;//免费抽
    private GameObject otherObj0_Reset;//重置
    private GameObject otherObj0_Red;//提示
    private MultiText otherObj0_ResetTime;//刷新时间
    private MultiText otherObj0_Number;//免费抽次数

    private Transform Explain;//说明
    private Transform purchaseDetails;//购买详情
    private MultiText purchaseDetails_titleText;
    private Image purchaseDetails_icon;// 图
    private MultiText purchaseDetails_prompt;//提示
    private MultiText purchaseDetails_describe;//描述
    private Button purchaseDetails_BuyButtonOne;//按钮
    private MultiText BuyButtonOne_name;// 名字
    private MultiText BuyButtonOne_price;// 价钱
    private Button purchaseDetails_BuyButtonTwo;// 按钮
    private MultiText BuyButtonTwo_name;// 名字
    private MultiText BuyButtonTwo_price;// 价钱

    private Transform Cards;// 抽到的卡
    /// <summary>
    /// Filled from the direct children of Cards/Bg/Main/GameObject, in hierarchy order.
    /// </summary>
    private List<Transform> cards = new List<Transform>();//卡组 
    #endregion

    //配置表
    private MyGameConfig config { get { return GameProp.Inst.MyGameConfig; } }
#region 继承
    /// <summary>
    /// Binds every referenced child by hierarchy path. Transform.Find returns null for a path that
    /// does not exist, so renaming a child in the prefab makes the following GetComponent or Find
    /// throw a NullReferenceException here.
    /// </summary>
    protected override void OnLoad()
    {
#region 初始化
        // Hiding through UIManager is what leads to OnHide, which closes the popups and detaches
        // the listeners.
        Find("Back").GetComponent<Button>().onClick.AddListener(delegate () { UIManager.Hide<UIShop>(); });

        MainTab = transform.Find("MainTab");//UI显示区
        Content = MainTab.Find("Scroll View/Viewport/Content");//内容区

        RaffleTicketValue = MainTab.Find("Bg/RaffleTicket/value").GetComponent<MultiText>();

        giftBag = Content.Find("giftBag");
        giftBag_title = giftBag.Find("title/title").GetComponent<MultiText>();
        giftBag_title.text = UIMainProp.Inst.GetLanguage(6100);
        giftBag_promptBut = giftBag.Find("title/promptBut").GetComponent<Button>();
        // The prompt button only opens the Explain panel. The Cancel handler bound further down is
        // what closes it again.
        giftBag_promptBut.onClick.AddListener(() => { Explain.gameObject.SetActive(true); });

        giftObjOne = giftBag.Find("bag/giftObjOne");
        giftObjOne_Name = giftObjOne.Find("back/Name").GetComponent<MultiText>();
        giftObjOne_describeText = giftObjOne.Find("back/describeText").GetComponent<MultiText>();
        giftObjOne_OnceLuckyDraw = giftObjOne.Find("back/OnceLuckyDraw/Button").GetComponent<Button>();
        giftObjOne_OnceLuckyDrawOne = giftObjOne.Find("back/OnceLuckyDraw/ButtonOne").gameObject;
        giftObjOne_OneDiamond = giftObjOne.Find("back/OnceLuckyDraw/Diamond").gameObject;
        giftObjOne_OneRaffleTicket = giftObjOne.Find("back/OnceLuckyDraw/RaffleTicket").gameObject;
        // A single draw goes straight to DrawCardPrompt(true), which posts the request with no
        // confirmation dialog.
        giftObjOne_OnceLuckyDraw.onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            DrawCardPrompt(true);
        });
        giftObjOne_priceOne = giftObjOne.Find("back/OnceLuckyDraw/Button/MultiText").GetComponent<MultiText>();
        giftObjOne_TenTimesLuckyDraw = giftObjOne.Find("back/TenTimesLuckyDraw/Button").GetComponent<Button>();
        giftObjOne_OnceLuckyDrawTen = giftObjOne.Find("back/TenTimesLuckyDraw/ButtonOne").gameObject;
        // The ten-draw diamond price label is written once at load from config and is not
        // rewritten in OnShow.
        giftObjOne.Find("back/TenTimesLuckyDraw/Diamond/Number").GetComponent<MultiText>().text = config.TenStraightPrices.ToString();
        giftObjOne_TenDiamond = giftObjOne.Find("back/TenTimesLuckyDraw/Diamond").gameObject;
        giftObjOne_TenRaffleTicket = giftObjOne.Find("back/TenTimesLuckyDraw/RaffleTicket").gameObject;
        // A ten draw goes through DrawCardPrompt(false), which asks for confirmation before
        // posting.
        giftObjOne_TenTimesLuckyDraw.onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            DrawCardPrompt(false);
        });
        giftObjOne_priceTwo = giftObjOne.Find("back/TenTimesLuckyDraw/Button/MultiText").GetComponent<MultiText>();

        // These labels are set only here, so they keep the language that was active when the
        // screen loaded.
        giftObjOne_Name.text = UIMainProp.Inst.GetLanguage(6101);
        giftObjOne_describeText.text = UIMainProp.Inst.GetLanguage(6200) + UIMainProp.Inst.GetLanguage(6201);
        giftObjOne_priceOne.text = UIMainProp.Inst.GetLanguage(6103);
        giftObjOne_OnceLuckyDrawOne.transform.Find("MultiText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6103);
        giftObjOne_priceTwo.text = UIMainProp.Inst.GetLanguage(6104);

        giftObjOne_OnceLuckyDrawTen.transform.Find("MultiText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6104);
        giftObjOne_MinimumGuaranteeText = giftObjOne.Find("back/MinimumGuaranteeBg/Number").GetComponent<MultiText>();
        giftObjOne.Find("back/MinimumGuaranteeBg/Description").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6318);

        giftObjTwo = giftBag.Find("bag/giftObjTwo");
        giftObjTwo.Find("back").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            Buy_Chip(1);
        });
        giftObjTwo_Name = giftObjTwo.Find("back/Name").GetComponent<MultiText>();
        giftObjTwo_describeText = giftObjTwo.Find("back/describeText").GetComponent<MultiText>();
        giftObjTwo_price = giftObjTwo.Find("back/price").GetComponent<MultiText>();
        giftObjTwo_price = giftObjTwo.Find("back/EXTRACT").GetComponent<MultiText>();
        giftObjTwo_Name.text = UIMainProp.Inst.GetLanguage(6102);
        giftObjTwo_describeText.text = UIMainProp.Inst.GetLanguage(6200) + UIMainProp.Inst.GetLanguage(6202);

        giftObjThree = giftBag.Find("bag/giftObjThree");
        giftObjThree_Name = giftObjThree.Find("back/Name").GetComponent<MultiText>();
        giftObjThree_describeText = giftObjThree.Find("back/describeText").GetComponent<MultiText>();
        giftObjThree_describeTextTwo = giftObjThree.Find("back/describeTextTwo").GetComponent<MultiText>();
        giftObjThree_LuckyDraw = giftObjThree.Find("back/LuckyDraw").GetComponent<Button>();
        // The handler uses giftObjThree_LuckyDrawRedObj, which is only assigned a few lines below.
        // This works because the lambda runs at click time, after OnLoad has finished. It sets the
        // red dot from IsTips before the ad or draw request starts.
        giftObjThree_LuckyDraw.onClick.AddListener(() =>
        {
            giftObjThree_LuckyDrawRedObj.SetActive(ShopProp.Inst.IsTips);
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            GetTCardAD();
        });
        giftObjThree_LuckyDrawRedObj = giftObjThree.Find("back/LuckyDraw/red").gameObject;
        giftObjThree_freeNumber = giftObjThree.Find("back/LuckyDraw/GameObject/freeNumber").GetComponent<MultiText>();
        giftObjThree_LuckyDrawTwo = giftObjThree.Find("back/LuckyDrawTwo").gameObject;
        giftObjThree_freeNumberTwo = giftObjThree.Find("back/LuckyDrawTwo/freeImageTwo/freeNumber").GetComponent<MultiText>();

        giftObjThree_Reset = giftObjThree.Find("back/Reset").gameObject;
        giftObjThree_ResetTime = giftObjThree.Find("back/Reset/ResetTime").GetComponent<MultiText>();
        giftObjThree_ResetTimeTwo = giftObjThree.Find("back/Reset/ResetTimeText").GetComponent<MultiText>();

        giftObjThree_Name.text = UIMainProp.Inst.GetLanguage(6102);
        giftObjThree_describeText.text = "";
        giftObjThree_describeTextTwo.text = UIMainProp.Inst.GetLanguage(6200) + UIMainProp.Inst.GetLanguage(6202);
        giftObjThree.Find("back/LuckyDraw/GameObject/free").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6203);
        giftObjThree.Find("back/LuckyDrawTwo/freeImageTwo/free").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6203);
        giftObjThree_ResetTimeTwo.text = UIMainProp.Inst.GetLanguage(6204);

        //关卡礼包
        levelGiftBag = Content.Find("levelGiftBag/main");
        levelGiftBag.Find("title/title").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6315);
        levelGiftBag_giftObj = levelGiftBag.Find("levelGlft/bag/giftObj");
        levelGiftBag_back = levelGiftBag_giftObj.Find("back").GetComponent<Button>();
        levelGiftBag_name = levelGiftBag_giftObj.Find("back/name").GetComponent<MultiText>();
        levelGiftBag_props = new List<Transform>();
        // Collects up to three prop slots named icon0 to icon2 and skips any that are missing. The
        // list can therefore hold fewer than three, and RefreshDisplayGiftBag indexes into it by
        // the number of reward entries.
        for (int i = 0; i < 3; i++)
        {
            Transform tempProp = levelGiftBag_giftObj.Find("back/prop/icon" + i);
            if (tempProp != null)
            {
                levelGiftBag_props.Add(tempProp);
            }
        }
        levelGiftBag_prompt = levelGiftBag_giftObj.Find("back/prompt").GetComponent<MultiText>();
        levelGiftBag_price = levelGiftBag_giftObj.Find("back/price").GetComponent<MultiText>();

        // Both arrow buttons step atIndex by one. RefreshDisplayGiftBag hides the right arrow on
        // the last bag and the left arrow on the first, which keeps taps inside the list.
        levelGiftBag.Find("levelGlft/bag/RButton").GetComponent<Button>().onClick.AddListener(() =>
        {
            RefreshDisplayGiftBag(atIndex + 1);
        });
        levelGiftBag.Find("levelGlft/bag/LButton").GetComponent<Button>().onClick.AddListener(() =>
        {
            RefreshDisplayGiftBag(atIndex - 1);

        });
        TempCampGiftBag = levelGiftBag.Find("giftObj6");   //常规礼包
        // The regular gift bag always uses shop id 38.
        TempCampGiftBag.Find("back").GetComponent<Button>().onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            // The assignment expression stores 38 in pointID and passes it on in one step, so
            // PostPayGiftBag can report the same id after payment.
            ShopProp.Inst.GetOrderNum(pointID = 38, PostPayGiftBag);
            SDKManager.inst.BuryThePoint(947);
        });
        TempCampGiftBag.Find("back/name").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6419);
        TempCampGiftBag.Find("back/prompt").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6420);
        // Prefers TempcampShop's price string for id 38. If that string is null or whitespace, the
        // code falls back to the Price of TempCampGiftPack 6 with "$" appended, so a Price of 5
        // shows "5$".
        if (TempcampShop.Inst.GetCommodityPrices(38) != null && !string.IsNullOrWhiteSpace(TempcampShop.Inst.GetCommodityPrices(38)))
        {
            TempCampGiftBag.Find("back/price").GetComponent<MultiText>().text = TempcampShop.Inst.GetCommodityPrices(38);
        }
        else
        {
            TempCampGiftPack tempCampGiftPack = TempCampGiftPackReader.Lookup(6);
            TempCampGiftBag.Find("back/price").GetComponent<MultiText>().text = tempCampGiftPack.Price + "$";
        }
        // Shows the count of the first item in pack 6 in icon0. The item list must have at least
        // one entry, or the [0] index throws ArgumentOutOfRangeException.
        TempCampGiftPack tempCampGiftPackTwo = TempCampGiftPackReader.Lookup(6);
        List<TempCampShopItem> tempCampShopItemTwo = TempcampShop.Inst.GetTempCampShopItemData(tempCampGiftPackTwo);
        TempCampGiftBag.Find("back/prop/icon0").Find("number").GetComponent<MultiText>().text = tempCampShopItemTwo[0].Number.ToString();
        #endregion
        #region 金钱袋
        moneyBag = Content.Find("moneyBag/main");
        moneyBag.Find("title/title").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6300);

        moneyBag_ObjOne = moneyBag.Find("moneyObj0");
        // All three money bag tiers follow the same pattern. The config diamond price is checked
        // with IsExpendCoin before the confirmation opens. If the player is short, only a hint
        // event with language entry 6312 is sent and nothing is bought.
        moneyBag_ObjOne.Find("back").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            if (PlayerProp.Inst.IsExpendCoin(GameProp.Inst.MyGameConfig.PurchaseMoneyOne))
            {
                // The id 127 is only passed to BuryThePoint. The type code "tm1" picks the price
                // and reward text in BuyMoneyBagObj and is also sent to PurchaseGameCurrency.
                BuyMoneyBagObj(127, "tm1");
            }
            else
            {
                GlobalNotifier.Notify(EventProp.HintMessageEvent.Name, new EventProp.HintMessageEvent(1, UIMainProp.Inst.GetLanguage(6312)));
            }
        });
        moneyBag_ObjOne.Find("back/main/nameText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6301);
        moneyBag_ObjOne.Find("back/main/Price/DiamondNumber").GetComponent<MultiText>().text = GameProp.Inst.MyGameConfig.PurchaseMoneyOne.ToString();
        // The reward value is filled in by RefreshMoneyBagText each time the screen is shown.
        moneyBag_TextOne = moneyBag_ObjOne.Find("back/main/Earnings/money/value").GetComponent<MultiText>();

        moneyBag_ObjTwo = moneyBag.Find("moneyObj1");
        moneyBag_ObjTwo.Find("back").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            if (PlayerProp.Inst.IsExpendCoin(GameProp.Inst.MyGameConfig.PurchaseMoneyTwo))
            {
                BuyMoneyBagObj(129, "tm2");
            }
            else
            {
                GlobalNotifier.Notify(EventProp.HintMessageEvent.Name, new EventProp.HintMessageEvent(1, UIMainProp.Inst.GetLanguage(6312)));
            }
        });
        moneyBag_ObjTwo.Find("back/main/nameText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6302);
        moneyBag_ObjTwo.Find("back/main/Price/DiamondNumber").GetComponent<MultiText>().text = GameProp.Inst.MyGameConfig.PurchaseMoneyTwo.ToString();
        moneyBag_TextTwo = moneyBag_ObjTwo.Find("back/main/Earnings/money/value").GetComponent<MultiText>();

        moneyBag_ObjThree = moneyBag.Find("moneyObj2");
        moneyBag_ObjThree.Find("back").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            if (PlayerProp.Inst.IsExpendCoin(GameProp.Inst.MyGameConfig.PurchaseMoneyThree))
            {
                BuyMoneyBagObj(131, "tm3");
            }
            else
            {
                GlobalNotifier.Notify(EventProp.HintMessageEvent.Name, new EventProp.HintMessageEvent(1, UIMainProp.Inst.GetLanguage(6312)));
            }
        });
        moneyBag_ObjThree.Find("back/main/nameText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6303);
        moneyBag_ObjThree.Find("back/main/Price/DiamondNumber").GetComponent<MultiText>().text = GameProp.Inst.MyGameConfig.PurchaseMoneyThree.ToString();
        moneyBag_TextThree = moneyBag_ObjThree.Find("back/main/Earnings/money/value").GetComponent<MultiText>();
        #endregion

        #region 宝箱
        chestBag = Content.Find("chestBag");
        chestBag_title = chestBag.Find("title/title").GetComponent<MultiText>();
        chestBag_timeText = chestBag.Find("title/Image/timeText").GetComponent<MultiText>();
        chestBag_refreshBut = chestBag.Find("title/refreshBut").GetComponent<Button>();
        chestBag_refreshBut.onClick.AddListener(delegate ()
        {
            DateHandle.Inst.RefreshShopList();
        });
        // Builds one ShopChestItem per chestObj0 to chestObj2 and caches its references. itemIndex
        // is the 0-based slot; the server's 1-based index is mapped onto it in SetChestItems.
        for (int i = 0; i < 3; i++)
        {
            var item = new ShopChestItem();
            item.otherObj = chestBag.Find("chestObj" + i);
            item.otherObj_back = item.otherObj.Find("back");
            item.otherObj_back_Button = item.otherObj_back.GetComponent<Button>();
            item.otherObj_back_image = item.otherObj_back.GetComponent<Image>();
            Transform main = item.otherObj_back.Find("main");//主预设物体
            item.otherObj_nameText = main.Find("nameText").GetComponent<MultiText>();
            item.otherObj_icon = main.Find("icon").GetComponent<Image>();
            item.otherObj_FREE = main.Find("GameObject/FREE");
            item.otherObj_FreeText = item.otherObj_FREE.Find("FreeText").GetComponent<MultiText>();
            item.otherObj_FreeText.text = UIMainProp.Inst.GetLanguage(6203);
            item.otherObj_Diamond = main.Find("GameObject/Diamond");
            item.otherObj_DiamondNumber = item.otherObj_Diamond.Find("DiamondNumber").GetComponent<MultiText>();
            item.otherObj_Purchased = main.Find("GameObject/Purchased");
            item.otherObj_Discount = main.Find("Discount");
            item.otherObj_DiscountText = main.Find("Discount/MultiText").GetComponent<MultiText>();
            item.itemIndex = i;
            chestItems.Add(item);
        }
        // Applies the chest data ShopProp already holds at load. Later updates arrive through
        // UIShopEvent type 2.
        SetChestItems();
        #endregion

        #region 特殊物品
        otherBag = Content.Find("otherBag/main");
        // The paid diamond section is shown or hidden once, from IS_PAY as it is at load time.
        otherBag.gameObject.SetActive(MainProp.Inst.IS_PAY);
        otherBag_title = otherBag.Find("title/title").GetComponent<MultiText>();
        otherBag_title.text = UIMainProp.Inst.GetLanguage(6205);

        int[] buyDiamondCount = GameProp.Inst.MyGameConfig.BuyDiamondCount;
        // Six slots map to shop ids 5 to 10 (shopBaseId = i + 5). BuyDiamondCount must have at
        // least six entries, or buyDiamondCount[i] throws.
        for (int i = 0; i < 6; i++)
        {
            int shopBaseId = i + 5;
            var item = new ShopOtherItem();
            item.otherObj = otherBag.Find("bag/otherObj" + i).transform;
            item.otherObj_back = item.otherObj.Find("back").GetComponent<Button>();
            // Slot 0 is the ad slot and is wired separately below. Slots 1 to 5 get a purchase
            // handler. shopBaseId is declared inside the loop body, so each closure keeps its own
            // value; slot 3, for example, always buys id 8.
            if (i != 0)          // 其他物品数据
            {
                item.otherObj_back.onClick.AddListener(delegate ()
                {
                    // Taps are ignored while the guide is running, so no order is requested.
                    if(GameProp.Inst.isGuide)
                    {
                        return;
                    }
                    //埋点
                    List<int> newArray = new List<int> { 5, 6, 7, 8, 9,10 };
                    List<int> silverCurrency = new List<int> { 132, 133, 134, 135, 136,137 };
                    // Passes shopBaseId together with two parallel six-entry lists that are
                    // aligned by position, so 5 pairs with 132 and 10 pairs with 137.
                    SDKManager.inst.BuryThePoint(shopBaseId,newArray, silverCurrency);
                    
                    // The order number comes back asynchronously through PostPayRecharge, which
                    // hands the name and payload to DateHandle.
                    ShopProp.Inst.GetOrderNum(shopBaseId, PostPayRecharge);
                });
                item.otherObj_priceText = item.otherObj.Find("back/main/Price/Number").GetComponent<MultiText>();

                // Uses the store item's localized price and currency code when SDKManager has one
                // for the id. Otherwise it shows the ShopItem table price with "$" appended.
                IAPShopItem IAPitem = SDKManager.Inst.GetShopItem(shopBaseId);
                if(IAPitem!= null){
                    item.otherObj_priceText.text = IAPitem.price + " " + IAPitem.currencyCode;
                }else{
                    ShopItem temItem;
                    temItem = ShopItemReader.Lookup(shopBaseId);
                    item.otherObj_priceText.text = temItem.Price + "$";
                }
            }
            
            item.otherObj_nameText = item.otherObj.Find("back/main/nameText").GetComponent<MultiText>();
            item.otherObj_nameText.text = buyDiamondCount[i].ToString();
            item.otherObj_icon = item.otherObj.Find("back/main/nameText").GetComponent<Image>();
            otherItems.Add(item);
        }

        otherObj0 = otherBag.Find("bag/otherObj0").transform;
        // The ad slot does nothing unless isPayDAd is set. When it is, the video ad plays first
        // and GetPayAD is only requested from the ad's completion callback.
        otherObj0.Find("back").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            if (ShopProp.Inst.isPayDAd)
            {
                SDKManager.inst.ShowVideoAD(()=> {
                    DateHandle.Inst.GetPayAD(null);
                });
            }
        });
        otherObj0_LuckyDraw = otherObj0.Find("back/main/LuckyDraw").gameObject;
        otherObj0_Reset = otherObj0.Find("back/main/Reset").gameObject;
        otherObj0_ResetTime = otherObj0.Find("back/main/Reset/ResetTime").GetComponent<MultiText>();
        otherObj0.Find("back/main/Reset/ResetTimeText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(6422); ;
        otherObj0_Number = otherObj0.Find("back/main/FreeNumber/Number").GetComponent<MultiText>();
        otherObj0_Red = otherObj0.Find("back/main/red").gameObject;
        #endregion

        #region 购买钻石说明
        Explain = transform.Find("Explain");
        Explain.Find("Bg/title/titleText").GetComponent<MultiText>();
        Transform ShowContentε = Explain.Find("Bg/Main");
        ShowContentε.Find("GameObject/LicensingBox/title").GetComponent<MultiText>();
        ShowContentε.Find("GameObject/LicensingBox/Image/Text").GetComponent<MultiText>();
        ShowContentε.Find("GameObject/ComponentBox/title").GetComponent<MultiText>();
        ShowContentε.Find("GameObject/ComponentBox/Image/Text").GetComponent<MultiText>();
        ShowContentε.Find("GameObject/CardBox/title").GetComponent<MultiText>();
        ShowContentε.Find("GameObject/CardBox/Image/Text").GetComponent<MultiText>();
        // Cancel is the only way to close the Explain panel other than OnHide.
        ShowContentε.Find("Cancel").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            Explain.gameObject.SetActive(false);
        });
        #endregion

        #region 抽卡
        purchaseDetails = transform.Find("purchaseDetails");
        purchaseDetails_titleText = purchaseDetails.Find("Bg/title/titleText").GetComponent<MultiText>();
        // The close button plays the flash-out tween and deactivates the popup only in its
        // completion callback, so the animation can finish before the object is hidden.
        purchaseDetails.Find("Bg/title/Button").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            DoTweenManager.Inst.UITween_flashout(purchaseDetails.GetComponent<RectTransform>(), () =>
            {
                purchaseDetails.gameObject.SetActive(false);
            });
        });
        Transform Content20f = purchaseDetails.Find("Bg/Main");
        purchaseDetails_icon = Content20f.Find("icon").GetComponent<Image>();
        purchaseDetails_prompt = Content20f.Find("icon/Image/prompt").GetComponent<MultiText>();
        purchaseDetails_describe = Content20f.Find("describe").GetComponent<MultiText>();

        purchaseDetails_BuyButtonOne = Content20f.Find("BuyButtonOne").GetComponent<Button>();
        // BuyCardOne and BuyCardTwo post extract ids 2 and 3, the same ids used for the single and
        // ten draws.
        purchaseDetails_BuyButtonOne.onClick.AddListener(BuyCardOne);
        BuyButtonOne_name = Content20f.Find("BuyButtonOne/name").GetComponent<MultiText>();
        BuyButtonOne_price = Content20f.Find("BuyButtonOne/GameObject/price").GetComponent<MultiText>();

        purchaseDetails_BuyButtonTwo = Content20f.Find("BuyButtonTwo").GetComponent<Button>();
        purchaseDetails_BuyButtonTwo.onClick.AddListener(BuyCardTwo);
        BuyButtonTwo_name = Content20f.Find("BuyButtonTwo/name").GetComponent<MultiText>();
        BuyButtonTwo_price = Content20f.Find("BuyButtonTwo/GameObject/price").GetComponent<MultiText>();

        Cards = transform.Find("Cards");
        // Iterating a Transform enumerates only its direct children, so nested objects are not
        // added to cards.
        foreach (Transform item in Cards.Find("Bg/Main/GameObject"))
        {
            cards.Add(item);
        }

        Cards.Find("Bg/title/Button").GetComponent<Button>().onClick.AddListener(delegate ()
        {
            Cards.gameObject.SetActive(false);
        });
        #endregion
    }

    /// <summary>
    /// The shop ID of the level gift bag on display, taken from ShopProp.displayGbIDs. The buy
    /// handler reads it at click time.
    /// </summary>
    int AtPresentID;
    /// <summary>
    /// The position of AtPresentID in displayGbIDs. The arrow buttons step it.
    /// </summary>
    private int atIndex;
    /// <summary>
    /// Set by the regular gift bag click and read later in PostPayGiftBag's completion callback.
    /// </summary>
    private int pointID;
    /// <summary>
    /// The order-number callback for the diamond packs, forwarded unchanged to DateHandle.
    /// </summary>
    private void PostPayRecharge(string _name, string _payLoad)
    {
        DateHandle.Inst.PostPayRecharge(_name, _payLoad);
    }

    private void OnClick()
    {
        DebugGame.Log("点击事件");
    }

    /// <summary>
    /// Runs on every fixed timestep while the screen is active, so both countdown texts and the
    /// free-draw counters are rewritten continuously instead of on events.
    /// </summary>
    protected override void OnFixedUpdate()
    {
        Refresh_DADInfoTime();
        Refresh_GiftObjThree();
    }
    /// <summary>
    /// The listeners are attached before the refreshes below. OnPropChange acts only on states 1
    /// and 2, so the Refresh_UIMain2Event states 4 and 9 that this method sends are ignored by this
    /// screen's own handler.
    /// </summary>
    protected override void OnShow(params object[] paramObjects)
    {
        GlobalNotifier.Attach(EventProp.UIShopEvent.Name, MessageProcessing);
        GlobalNotifier.Attach(EventProp.UITempCampShopEvent.Name, MessageProcessingTwo);
        GlobalNotifier.Attach(EventProp.Refresh_UIMain2Event.Name, OnPropChange);
        base.OnShow(paramObjects);
        // Puts the scroll content back at y 0 on each show, so the list does not keep the previous
        // scroll offset.
        var pos = Content.transform.localPosition;
        Content.transform.localPosition = new Vector3(pos.x, 0, pos.z);

        RefreshRaffleTicket();//抽卡券
        GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event(4, 0));
        GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event(9));//关闭全局引导
        UIMainProp.Inst.OnClickButton(true);
        // Must run before InitLevelGiftBag, which reads displayGbIDs.
        ShopProp.Inst.RefreshDisplayGbIDs();
        // InitLevelGiftBag checks the regular bag's current active state. RefreshTempCampGiftBag
        // runs next and sets the shared parent's visibility again from both conditions, so its
        // result is the one that stands.
        InitLevelGiftBag();   //刷新等级礼包
        RefreshTempCampGiftBag(); //常规礼包刷新
        Refresh_GiftObjOne();   //刷新抽卡
        Refresh_MinimumGuarantee();   //刷新最小保障显示
        DebugGame.Log("check uishop IsGuideTemp " + (!GameProp.Inst.IsGuideTemp).ToString());
        // Vertical scrolling is turned off while the guide is running.
        transform.Find("MainTab/Scroll View").GetComponent<ScrollRect>().vertical = !GameProp.Inst.isGuide;
        RefreshMoneyBagText();
        giftObjThree_LuckyDrawRedObj.SetActive(ShopProp.Inst.IsTips);

        ShopProp.Inst.IsVerify = true;
        Refresh_DADInfo();

        // The optional first argument must be a boxed int. A value of 1 scrolls to the bottom,
        // because a verticalNormalizedPosition of 0 is the bottom in a ScrollRect. Any other boxed
        // type throws InvalidCastException at the cast.
        if (paramObjects != null && paramObjects.Length > 0)
        {
            if (paramObjects[0] != null && (int)paramObjects[0] == 1)
            {
                transform.Find("MainTab/Scroll View").GetComponent<ScrollRect>().verticalNormalizedPosition = 0;
            }
        }
    }

    /// <summary>
    /// The hourly profit is truncated to int before it is multiplied, so 12.7 per hour gives 720,
    /// 2880 and 7200. Very large profits can overflow int and wrap, because the arithmetic is
    /// unchecked.
    /// </summary>
    private void RefreshMoneyBagText()
    {
        moneyBag_TextOne.text = ((int)MapManagerProp.Inst.GetProfitPerHour() * 60).ToString();
        moneyBag_TextTwo.text = ((int)MapManagerProp.Inst.GetProfitPerHour() * 240).ToString();
        moneyBag_TextThree.text = ((int)MapManagerProp.Inst.GetProfitPerHour() * 600).ToString();
    }
    /// <summary>
    /// Opens a confirmation dialog for a money bag. The reward shown is the label text as it was at
    /// tap time, and an unknown shopType falls back to the tier-one values. Only on confirm does it
    /// report the id and ask DateHandle to buy the currency.
    /// </summary>
    private void BuyMoneyBagObj(int id, string shopType)
    {
        UITIPSMessage ms;
        string FirstText = UIMainProp.Inst.GetLanguage(404);
        string SecondText = UIMainProp.Inst.GetLanguage(6313);
        string purch = GameProp.Inst.MyGameConfig.PurchaseMoneyOne.ToString();
        string obt = moneyBag_TextOne.text;
        switch (shopType)
        {
            case "tm1":
                purch = GameProp.Inst.MyGameConfig.PurchaseMoneyOne.ToString();
                obt = moneyBag_TextOne.text;
                break;
            case "tm2":
                purch = GameProp.Inst.MyGameConfig.PurchaseMoneyTwo.ToString();
                obt = moneyBag_TextTwo.text;
                break;
            case "tm3":
                purch = GameProp.Inst.MyGameConfig.PurchaseMoneyThree.ToString();
                obt = moneyBag_TextThree.text;
                break;
        }
        // Language entry 6313 is formatted with the price as {0} and the reward as {1}. A template
        // that uses a higher index throws FormatException.
        SecondText = string.Format(SecondText, purch, obt);
        
        ms = new UITIPSMessage(FirstText, SecondText, () => {
            SDKManager.inst.BuryThePoint(id);
            DateHandle.Inst.PurchaseGameCurrency(shopType);
        });
        UIManager.Show<UITIPS>(ms);
    }

    /// <summary>
    /// Handles global refresh states: 1 redraws the draw buttons, 2 redraws the ticket count, and
    /// every other state is ignored.
    /// </summary>
    private void OnPropChange(NotifyEvent notifyEvent)
    {
        var eventProp = notifyEvent as EventProp.Refresh_UIMain2Event;
        if (eventProp != null)
        {
            switch (eventProp.state)
            {
                case 1:
                    Refresh_GiftObjOne();   //刷新抽卡
                    break;
                case 2:
                    RefreshRaffleTicket();//抽卡券
                    break;
                    
                default:
                    break;
            }
        }
    }
    /// <summary>
    /// Routes UIShopEvent by type: 1 passes the drawn cards to SetCard, 2 rebuilds the chests, 3
    /// closes both popups, 4 rebuilds the level gift bag, 5 updates the guarantee counter and 6
    /// refreshes the ad slot.
    /// </summary>
    void MessageProcessing(NotifyEvent obj)
    {
        var eventProp = obj as EventProp.UIShopEvent;
        if (eventProp != null)
        {
            switch (eventProp.type)
            {
                case 1:
                    SetCard(eventProp.obtainCardDatas);
                    break;
                case 2:
                    SetChestItems();
                    break;
                case 3:
                    purchaseDetails.gameObject.SetActive(false);
                    Cards.gameObject.SetActive(false);
                    break;
                case 4:
                    InitLevelGiftBag();
                    break;
                case 5:
                    Refresh_MinimumGuarantee();
                    break;
                case 6:
                    {
                        Refresh_DADInfo();
                    }
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Only state 0 is handled; it refreshes the regular gift bag's visibility.
    /// </summary>
    void MessageProcessingTwo(NotifyEvent obj)
    {
        var eventProp = obj as EventProp.UITempCampShopEvent;
        if (eventProp != null)
        {
            switch (eventProp.state)
            {
                case 0:
                    {
                        RefreshTempCampGiftBag();
                    }
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Detaches the UIShopEvent and Refresh_UIMain2Event handlers, notifies Refresh_UIMain2Event
    /// states 3 (true) and 13, and closes all three popups so the next show starts with them
    /// hidden.
    /// </summary>
    protected override void OnHide()
    {
        GlobalNotifier.Detach(EventProp.UIShopEvent.Name, MessageProcessing);
        GlobalNotifier.Detach(EventProp.Refresh_UIMain2Event.Name, OnPropChange);
        // 关闭贴边效果
        GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event(3, true));
        GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event(13));

        base.OnHide();
        Cards.gameObject.SetActive(false);
        purchaseDetails.gameObject.SetActive(false);
        Explain.gameObject.SetActive(false);
        UIMainProp.Inst.OnClickButton(false);
        // Outside the guide, the IsTips flag is cleared unless ShopAdWatchNum is exactly 6.
        // IsTipsTwo is always cleared, and state 21 (false) is notified.
        if (!GameProp.Inst.isGuide)
        {
            if(ShopProp.Inst.ShopAdWatchNum != 6)
            {
                ShopProp.Inst.IsTips = false;
            }
            ShopProp.Inst.IsTipsTwo = false;
            GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event(21, false));
        }
    }
#endregion
#region 抽奖
    /// <summary>
    /// Reads the prices of ShopItem ids 2 and 3 and enables each buy button only when the player
    /// can spend that amount, then shows the popup with the flash tween.
    /// </summary>
    private void OpenPurchaseDetails()
    {
        // The (int) cast truncates toward zero if the table price has a fraction.
        int priceOne = (int)ShopItemReader.Lookup(2).Price;
        int priceTwo = (int)ShopItemReader.Lookup(3).Price;
        purchaseDetails_BuyButtonOne.interactable = PlayerProp.Inst.IsExpendCoin(priceOne);
        purchaseDetails_BuyButtonTwo.interactable = PlayerProp.Inst.IsExpendCoin(priceTwo);
        BuyButtonOne_price.text = priceOne.ToString();
        BuyButtonTwo_price.text = priceTwo.ToString();
        purchaseDetails.gameObject.SetActive(true);
        DoTweenManager.Inst.UITween_flash(purchaseDetails.GetComponent<RectTransform>());
    }

    /// <summary>
    /// 抽奖二次确认
    /// </summary>
    private void DrawCardPrompt(bool isOnce)
    {
        int drawNum = 0;//抽卡总数
        int itemId = 0;
        DebugGame.Log("抽奖抽奖");
        // Single draw: daily task type8 is credited with 1, then extract id 2 is posted at once
        // with an empty callback.
        if (isOnce)
        {//单抽
            // The task progress is recorded on the tap itself, before the request's result is
            // known.
            TaskDailyProp.Inst.TaskJudgment(TaskDailyProp.TaskDailyType.type8, 1, 1);
            drawNum = PlayerProp.Inst.IsExpendCoupon(1) ? 1 : 2;
            itemId = 2;
            DateHandle.Inst.PostTCardExtract(itemId, () => { });
        }
        else
        {//十连抽
            // Ten draw: task progress is credited with 10 when tapped, even before the dialog is
            // answered. drawNum is reused as a language key, 6319 when 10 coupons can be spent and
            // 6308 otherwise. The text is formatted with the ten-draw price and 10, and only
            // Confirm posts extract id 3.
            TaskDailyProp.Inst.TaskJudgment(TaskDailyProp.TaskDailyType.type8, 10, 1);
            if (PlayerProp.Inst.IsExpendCoupon(10))
            {
                drawNum = 6319;
            }
            else
            {
                drawNum = 6308;
            }
            itemId = 3;
            string FirstText = UIMainProp.Inst.GetLanguage(404);
            string SecondText = UIMainProp.Inst.GetLanguage(drawNum);
            SecondText = string.Format(SecondText, config.TenStraightPrices, 10);
            UITIPSMessage message = new UITIPSMessage(FirstText, SecondText, () =>
            {
                DateHandle.Inst.PostTCardExtract(itemId, () => { });
            });
            UIManager.Show<UITIPS>(message);
        }
    }
    /// <summary>
    /// 购买卡牌 1
    /// </summary>
    private void BuyCardOne()
    {
        // Posts extract id 2 directly with an empty callback. Results arrive through the notifier
        // events handled above.
        DateHandle.Inst.PostTCardExtract(2, () => { });
    }
    /// <summary>
    /// 购买卡牌 2
    /// </summary>
    private void BuyCardTwo()
    {
        // Posts extract id 3 directly with an empty callback.
        DateHandle.Inst.PostTCardExtract(3, () => { });
    }

    /// <summary>
    /// 获取免费抽卡广告
    /// </summary>
    private void GetTCardAD()
    {
        // Once ShopAdWatchNum reaches 6, the free draw is requested without an ad. Below 6, the
        // code reports point 760, plays a video ad and requests the draw only from the ad's
        // completion callback. A count of 3 takes the ad path, and a count of 6 takes the direct
        // path.
        if (ShopProp.Inst.ShopAdWatchNum >= 6)
        {

            TaskDailyProp.Inst.TaskJudgment(TaskDailyProp.TaskDailyType.type8, 1, 1);
            DateHandle.Inst.GetTCardAD(() => { });
        }
        else
        {
            SDKManager.inst.BuryThePoint(760);
            SDKManager.inst.ShowVideoAD(() =>
            {
                TaskDailyProp.Inst.TaskJudgment(TaskDailyProp.TaskDailyType.type8, 1, 1);
                DateHandle.Inst.GetTCardAD(() => { });
            });
        }

    }
    /// <summary>
    /// 设置卡牌图像开启数据
    /// </summary>
    /// <param name="obtainCardDatas"></param>
    private void SetCard(List<ObtainCardData> obtainCardDatas)
    {
    }
    /// <summary>
    /// 刷新抽卡 TChip
    /// </summary>
    void Refresh_GiftObjOne()
    {
        // The single-draw button is usable with one coupon or enough coin for SingleDrawPrice.
        // During the guide the price checked is 0. The alternate object is shown when the check
        // fails.
        bool isCoupon = PlayerProp.Inst.IsExpendCoupon(1) || PlayerProp.Inst.IsExpendCoin(GameProp.Inst.isGuide ? 0 : config.SingleDrawPrice);
        giftObjOne_OnceLuckyDraw.gameObject.SetActive(isCoupon);
        giftObjOne_OnceLuckyDrawOne.gameObject.SetActive(!isCoupon);
        if (GameProp.Inst.isGuide)
        {
            // During the guide the label shows language entry 6203 instead of the price. Otherwise
            // a price of 150 reads "X150".
            giftObjOne.Find("back/OnceLuckyDraw/Diamond/Number").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6203);
        }
        else
        {
            giftObjOne.Find("back/OnceLuckyDraw/Diamond/Number").GetComponent<MultiText>().text = "X" + config.SingleDrawPrice.ToString();
        }
        // The same check for the ten draw, using 10 coupons or TenStraightPrices.
        bool isCouponTwo = PlayerProp.Inst.IsExpendCoupon(10) || PlayerProp.Inst.IsExpendCoin(config.TenStraightPrices);
        giftObjOne_TenTimesLuckyDraw.gameObject.SetActive(isCouponTwo);
        giftObjOne_OnceLuckyDrawTen.gameObject.SetActive(!isCouponTwo);
    }

    //刷新抽卡 最小保障
    private void Refresh_MinimumGuarantee()
    {
        // Shown as current/max, for example "37/50" when 37 of DrawCardMaxNumber 50 have been
        // counted.
        giftObjOne_MinimumGuaranteeText.text = ShopProp.Inst.minimumGuaranteeNumber.ToString() + "/" + GameProp.Inst.MyGameConfig.DrawCardMaxNumber.ToString();
    }

    //刷新抽卡 TChip
    void Refresh_GiftObjThree()
    {
        // The free image shows only while fewer than 6 ads have been watched. isBuyStart switches
        // between the LuckyDraw button and the LuckyDrawTwo and Reset objects. Both counters read,
        // for example, "(2/6)".
        giftObjThree.Find("back/LuckyDraw/GameObject/freeImage").gameObject.SetActive(ShopProp.Inst.ShopAdWatchNum < 6);
        giftObjThree_LuckyDraw.gameObject.SetActive(ShopProp.Inst.isBuyStart);
        giftObjThree_LuckyDrawTwo.SetActive(!ShopProp.Inst.isBuyStart);
        giftObjThree_freeNumber.text = "(" + ShopProp.Inst.ShopAdWatchNum + "/6)";
        giftObjThree_freeNumberTwo.text = "(" + ShopProp.Inst.ShopAdWatchNum + "/6)";
        giftObjThree_Reset.SetActive(!ShopProp.Inst.isBuyStart);
        // Once any ad has been watched, the reset text comes from ShopProp.GetDayADTime. At zero
        // it shows the time left in the current day.
        if (ShopProp.Inst.ShopAdWatchNum > 0)
        {
            giftObjThree_ResetTime.text = ShopProp.Inst.GetDayADTime();
        }
        else
        {
            giftObjThree_ResetTime.text = TimeManager.Inst.GetTodayRemainTimeString();
        }
    }
#endregion
#region 筹码(改版废弃)
    /// <summary>
    /// 购买筹码
    /// </summary>
    /// <param name="_id">数据商店id</param>
    void Buy_Chip(int _id)
    {
        // Posts a chip extract for the given shop id and passes ChipProp's callback through.
        DateHandle.Inst.PostTChipExtract(_id, ChipProp.Inst.Callback_ObtainChip_ShopAd);
    }
#endregion
#region 宝箱
    /// <summary>
    /// 设置宝箱物体
    /// </summary>
    private void SetChestItems()
    {
        // Each server entry's itemIndex is 1-based, so itemIndex 1 fills chestItems[0]. A value
        // outside 1 to 3 throws ArgumentOutOfRangeException. Slots with no entry keep whatever
        // they showed before.
        for (int i = 0; i < ShopProp.Inst.ListDtoRes.Length; i++)
        {
            listDtoRes temData = ShopProp.Inst.ListDtoRes[i];
            chestItems[temData.itemIndex - 1].InitDate(temData);
        }
    }
    //公用
    private void DrawEventTrigger(Transform _draw, System.Action _action)
    {

        UIDrawBtu draw = _draw.GetComponent<UIDrawBtu>();
        if (draw == null)
        {
            draw = _draw.gameObject.AddComponent<UIDrawBtu>();
            draw.transition = Selectable.Transition.None;
        }
        draw.OnClickPress.AddListener(() =>
        {
            _action.Invoke();
        });
    }
#endregion
#region 等级礼包
    //数据初始化
    void InitLevelGiftBag()
    {
        // Hides the level bag carousel when there are no IDs, and hides the whole container only
        // when the regular bag is also inactive. Otherwise it shows the last ID, so [3, 6, 9]
        // opens on index 2, ID 9.
        var _data = ShopProp.Inst.displayGbIDs;
        levelGiftBag.Find("levelGlft").gameObject.SetActive(_data.Count != 0);
        if (_data.Count == 0 && !TempCampGiftBag.gameObject.activeSelf)
        {
            levelGiftBag.parent.gameObject.SetActive(false);
        }
        else
        {
            levelGiftBag.parent.gameObject.SetActive(true);
            RefreshDisplayGiftBag(ShopProp.Inst.displayGbIDs.Count - 1);
        }
    }

    //显示指定礼包
    private void RefreshDisplayGiftBag(int index)
    {
        // With an empty list there is nothing to display, and indexing displayGbIDs would throw.
        if (ShopProp.Inst.displayGbIDs.Count <= 0)
        {
            return;
        }
        // The right arrow shows while index < Count - 1 and the left arrow while index > 0. With 3
        // IDs at index 2, only the left arrow is visible.
        levelGiftBag.Find("levelGlft/bag/RButton").gameObject.SetActive(index < ShopProp.Inst.displayGbIDs.Count - 1);
        levelGiftBag.Find("levelGlft/bag/LButton").gameObject.SetActive(index > 0);
        atIndex = index;
        AtPresentID = ShopProp.Inst.displayGbIDs[index];
        // The shop table id is 12 plus the gift bag ID, and the background sprite cycles on ID %
        // 3. ID 5 gives shop id 17 and sprite "btn_shop_lb_02".
        int _shopid = 12 + AtPresentID;
        ShopCoordination _data = ShopManager.Inst.GetShopTabele(_shopid);
        string atName = "btn_shop_lb_0";
        atName += (AtPresentID % 3);
        levelGiftBag_back.GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_shop, atName);
        // When the table has no row, only atIndex, AtPresentID and the background change; the
        // name, props, price and click handler stay from the previous bag.
        if (_data != null)
        {
            levelGiftBag_name.text = string.Format(UIMainProp.Inst.GetLanguage(6317), AtPresentID);
            Sprite sprite3 = null;
            foreach (Transform item in levelGiftBag_props)
            {
                item.gameObject.SetActive(false);
            }
            //道具
            string[] types = _data.AwardType.Split(';');
            string[] nums = _data.AwardNum.Split(';');
            Vector2 sizeDelta = new Vector2(92, 92);

            for (int i = 0; i < types.Length; i++)
            {
                int num = 0;
                // Entries that contain a comma ("head,count" for type 31) are not parsed here, so
                // num stays 0 until case 31 parses the count.
                if (!nums[i].Contains(","))
                {
                    num = int.Parse(nums[i]);
                }

                Sprite sp = null;
                Sprite sp2 = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_raritybg, "bg_common_frame_07");
                string snm = "";

                switch (int.Parse(types[i]))
                {
                    case 1:
                        sp = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_attributeicon, "24");
                        snm = num.ToString();
                        break;
                    // Only amounts of 1000 or more get text, shown in whole thousands by integer
                    // division, so 2500 shows "2K". Below 1000, snm stays empty.
                    case 9:
                        sp = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_attributeicon, "10");
                        if (num >= 1000)
                        {
                            snm = (num / 1000).ToString() + "K";
                        }
                        break;
                    case 2:
                        sp = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_attributeicon, "32");
                        snm = num.ToString();
                        break;
                    case 3:
                        sp = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_attributeicon, "23");
                        snm = num.ToString();
                        break;
                    case 4:
                        sp = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_attributeicon, "31");
                        snm = num.ToString();
                        break;
                    // sizeDelta is declared outside the loop, so after a type 31 entry the later
                    // entries are also drawn at 135. temp[0] names the card head sprite, and "19"
                    // selects the alternate frame and banner. sprite3 keeps the last type 31
                    // entry's banner.
                    case 31:
                        sizeDelta = new Vector2(135, 135);
                        if (!string.IsNullOrEmpty(nums[i]))
                        {
                            var temp = nums[i].Split(",");
                            if (temp.Length >= 2)
                            {
                                num = int.Parse(temp[1]);
                                sp = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_card_head, temp[0]);
                                if (temp[0] == "19")
                                {
                                    sp2 = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_raritybg, "bg_common_frame_05");
                                    sprite3 = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_shop, "bg_shop_bannerjs_02");
                                }
                                else
                                {
                                    sp2 = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_raritybg, "bg_common_frame_04");
                                    sprite3 = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_shop, "bg_shop_bannerjs_01");
                                }
                            }
                        }

                        snm = num.ToString();
                        break;
                    case 5:
                        break;
                    case 6:
                        break;
                    case 7:
                        break;
                    case 8:
                        break;
                    default:
                        break;
                }
                // Entries whose count is 0 stay hidden, because every slot was deactivated above.
                if (num > 0)
                {
                    // Slots fill from the end, so with 3 entries the first goes to slot 2.
                    // levelGiftBag_props must hold at least types.Length slots.
                    int _index = types.Length - i - 1;
                    levelGiftBag_props[_index].Find("number").GetComponent<MultiText>().text = snm;
                    var tempImage = levelGiftBag_props[_index].Find("Image").GetComponent<Image>();
                    tempImage.sprite = sp;
                    tempImage.GetComponent<RectTransform>().sizeDelta = sizeDelta;
                    levelGiftBag_props[_index].GetComponent<Image>().sprite = sp2;//蓝色背景
                    levelGiftBag_props[_index].gameObject.SetActive(true);
                }
            }

            // Set to null when no type 31 entry produced a banner, which clears the previous
            // portrait.
            levelGiftBag_back.transform.Find("Portrait").GetComponent<Image>().sprite = sprite3;

            levelGiftBag_prompt.text = UIMainProp.Inst.GetLanguage(6316);
            levelGiftBag_price.text = ShopManager.Inst.GetShopPrice(_shopid,0);
            // Clearing the listeners first leaves exactly one handler, bound to this bag's
            // _shopid, however often the carousel is refreshed.
            levelGiftBag_back.onClick.RemoveAllListeners();
            levelGiftBag_back.onClick.AddListener(() =>
            {
                SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
                // _shopid is captured for this refresh. The order number comes back through
                // PlayLevelGitbag.
                ShopProp.Inst.GetOrderNum(_shopid, PlayLevelGitbag);
                List<int> newArray = new List<int> { 1,2,3,4,5,6,7,8,9,10,
                                                     11,12,13,14,15,16,17,18,19,20 };
                List<int> silverCurrency = new List<int> { 855, 856, 857, 858, 859, 860, 861, 862, 863, 864,
                                                           865, 866, 867, 868, 869, 870, 871, 872, 873, 874 };
                // AtPresentID is read when clicked. The lists pair IDs 1 to 20 with 855 to 874 by
                // position.
                SDKManager.inst.BuryThePoint(AtPresentID,newArray, silverCurrency);
            });
        }
    }

    /// <summary>
    /// Forwards the order callback to DateHandle.PayLevelGift. The default null payload lets
    /// callers omit it.
    /// </summary>
    private void PlayLevelGitbag(string _name,string _payLoad = null)
    {
        DateHandle.Inst.PayLevelGift(_name,_payLoad);
    }

#endregion
#region  刷新钻石券
    /// <summary>
    /// With at least 1 coupon the single draw shows the ticket icon instead of the diamond, and
    /// with at least 10 the ten draw does too. Holding 7 coupons shows a ticket for the single draw
    /// and a diamond for the ten draw.
    /// </summary>
    private void RefreshRaffleTicket()
    {
        RaffleTicketValue.text = PlayerProp.Inst.Coupon.ToString();

        bool couponOne = PlayerProp.Inst.Coupon >= 1;
        giftObjOne_OneDiamond.SetActive(!couponOne);
        giftObjOne_OneRaffleTicket.SetActive(couponOne);

        bool couponTwo = PlayerProp.Inst.Coupon >= 10;
        giftObjOne_TenDiamond.SetActive(!couponTwo);
        giftObjOne_TenRaffleTicket.SetActive(couponTwo);
    }
#endregion
#region 常规礼包
    /// <summary>
    /// The regular bag shows when id 38 can be purchased, and the shared container shows when
    /// either it or any level bag is available.
    /// </summary>
    private void RefreshTempCampGiftBag()
    {
        TempCampGiftBag.gameObject.SetActive(TempcampShop.Inst.ISCanPurchase(38));
        var _data = ShopProp.Inst.displayGbIDs;
        levelGiftBag.parent.gameObject.SetActive((_data.Count > 0 || TempCampGiftBag.gameObject.activeSelf));
    }

    private void PostPayGiftBag(string _name, string _payLoad)
    {
        // The analytics point is reported only in the completion callback of the activity payment.
        // The lists pair 33 to 38 with 934 to 948 by position.
        DateHandle.Inst.PostActivityPayRecharge(_name, _payLoad, () =>
        {
            List<int> newArray = new List<int> { 33,34,35,36,37,38 };
            List<int> silverCurrency = new List<int> { 934, 938, 940, 942, 944, 948 };
            SDKManager.inst.BuryThePoint(pointID,newArray, silverCurrency);
        });
    }
#endregion
#region 最新ui
    /// <summary>
    /// Sets the ad slot's red dot from getDAdTipe, switches between the LuckyDraw and Reset objects
    /// on isPayDAd, and shows getDAdNumber.
    /// </summary>
    private void Refresh_DADInfo()
    {
        otherObj0_Red.SetActive(ShopProp.Inst.getDAdTipe);
        otherObj0_LuckyDraw.SetActive(ShopProp.Inst.isPayDAd);
        otherObj0_Reset.SetActive(!ShopProp.Inst.isPayDAd);
        otherObj0_Number.text = ShopProp.Inst.getDAdNumber.ToString();
    }

    /// <summary>
    /// The countdown is written only while the ad is unavailable. It shows DAdCountTime once any
    /// has been claimed, and the time left today when the count is 0.
    /// </summary>
    private void Refresh_DADInfoTime()
    {
        if (!ShopProp.Inst.isPayDAd)
        {
            if (ShopProp.Inst.getDAdNumber > 0)
            {
                otherObj0_ResetTime.text = ShopProp.Inst.DAdCountTime;
            }
            else
            {
                otherObj0_ResetTime.text = TimeManager.Inst.GetTodayRemainTimeString();
            }
        }
    }

#endregion
}
