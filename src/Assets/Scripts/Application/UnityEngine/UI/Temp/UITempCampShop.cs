using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

#if SECOND_COPY // ShopOtherItem stands twice: the fuller copy in UIShop_Chest.cs is built
public class ShopOtherItem
{
    public Transform otherObj;
    public Button otherObj_back;
    public MultiText otherObj_nameText;
    public Image otherObj_icon;
    public MultiText otherObj_priceText;
}
#endif

public class UITempCampShop : UIBase
{
    private Transform MainTab;

    //顶部 钻石数值
    private MultiText machineTxt;
    private MultiText diamondT;

    private Transform giftBag;
    private Transform giftObj1;
    private Transform giftObj2;
    private Transform giftObj3;
    private Transform giftObj4;
    private Transform giftObj5;
    private Transform giftObj6;

    private Transform slotCoinBag;
    private Transform slotCoinObj0;
    private GameObject slotCoin0_FreeImgae;
    private Transform slotCoin0_Reset;
    private MultiText slotCoin0_ResetTime;
    private Transform slotCoin0_Free;
    private MultiText slotCoin0_freeNumber;
    private GameObject redHintObj;
    private Transform slotCoinObj1;
    private Transform slotCoinObj2;

    private Transform otherBag;
    private MultiText otherBag_title;
    private List<ShopOtherItem> otherItems = new List<ShopOtherItem>();

    private int pointID = 0;
    public override UILayer Layer => UILayer.Back;

    protected override void OnLoad()
    {
        MainTab = transform.Find("MainTab");

        machineTxt = GetComponent<MultiText>("MainTab/Bg/bottom/machine/MultiText");
        diamondT = GetComponent<MultiText>("MainTab/Bg/bottom/DiamondBag/value");

        MainTab.Find("QuitButton").GetComponent<Button>().onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton();
            UIManager.Hide<UITempCampShop>();
        });


        #region   礼物包
        giftBag = MainTab.Find("Scroll View/Viewport/Content/giftBag");
        giftBag.Find("title/title").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(6206);

        //礼物大包  item1
        giftObj1 = giftBag.Find("bag/giftObj1");
        giftObj1.Find("back").GetComponent<Button>().onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton();
            ShopProp.Inst.GetOrderNum(pointID = 33, PostPayGiftBag);
            //埋点
            SDKManager.inst.BuryThePoint(933);
        });
        giftObj1.Find("back/name").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6410);
        giftObj1.Find("back/description").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6200);
        giftObj1.Find("back/prompt").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6420);
        giftObj1.Find("back/description1/MultiText").GetComponent<MultiText>().text = string.Format(UIMainProp.Inst.GetLanguage(6411), 6);
        giftObj1.Find("back/description2/MultiText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6412);
        giftObj1.Find("back/description3/MultiText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6413);
        giftObj1.Find("back/description4/MultiText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6481);

        if (TempcampShop.Inst.GetCommodityPrices(33) != null && !string.IsNullOrWhiteSpace(TempcampShop.Inst.GetCommodityPrices(33)))
        {
            giftObj1.Find("back/price").GetComponent<MultiText>().text = TempcampShop.Inst.GetCommodityPrices(33);
        }
        else
        {
            TempCampGiftPack temp = TempCampGiftPackReader.Lookup(1);
            giftObj1.Find("back/price").GetComponent<MultiText>().text = temp.Price.ToString() + "$";
        }

        //礼物小包 item2
        giftObj2 = giftBag.Find("bag/giftObj2");
        giftObj2.Find("back").GetComponent<Button>().onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton();
            ShopProp.Inst.GetOrderNum(pointID = 34, PostPayGiftBag);
            //埋点
            SDKManager.inst.BuryThePoint(937);
        });
        giftObj2.Find("back/name").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6415);
        giftObj2.Find("back/prompt").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6414);
        if (TempcampShop.Inst.GetCommodityPrices(34) != null && !string.IsNullOrWhiteSpace(TempcampShop.Inst.GetCommodityPrices(34)))
        {
            giftObj2.Find("back/price").GetComponent<MultiText>().text = TempcampShop.Inst.GetCommodityPrices(34);
        }
        else
        {
            TempCampGiftPack temp = TempCampGiftPackReader.Lookup(2);
            giftObj2.Find("back/price").GetComponent<MultiText>().text = temp.Price.ToString() + "$";
        }
        var tempCampGiftPack1 = TempCampGiftPackReader.Lookup(2);
        var tempCampShopItemData1 = TempcampShop.Inst.GetTempCampShopItemData(tempCampGiftPack1);
        for(int i=0;i<tempCampShopItemData1.Count;i++)
        {
            var temp = tempCampShopItemData1[i];
            var temp1 = giftObj2.Find("back/prop/icon" + i);
            temp1.Find("Image").GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_temppropobjicon, "icon_barracks_tf_0" + (i + 2),true);
            temp1.Find("number").GetComponent<MultiText>().text = temp.Number.ToString();
        }

        //礼物小包 item3
        giftObj3 = giftBag.Find("bag/giftObj3");
        giftObj3.Find("back").GetComponent<Button>().onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton();
            ShopProp.Inst.GetOrderNum(pointID = 35, PostPayGiftBag);
            //埋点
            SDKManager.inst.BuryThePoint(939);
        });
        giftObj3.Find("back/name").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6416);
        giftObj3.Find("back/prompt").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6414);
        if (TempcampShop.Inst.GetCommodityPrices(35) != null && !string.IsNullOrWhiteSpace(TempcampShop.Inst.GetCommodityPrices(35)))
        {
            giftObj3.Find("back/price").GetComponent<MultiText>().text = TempcampShop.Inst.GetCommodityPrices(35);
        }
        else
        {
            TempCampGiftPack temp = TempCampGiftPackReader.Lookup(3);
            giftObj3.Find("back/price").GetComponent<MultiText>().text = temp.Price.ToString() + "$";
        }

        var tempCampGiftPack2 = TempCampGiftPackReader.Lookup(3);
        var tempCampShopItemData2 = TempcampShop.Inst.GetTempCampShopItemData(tempCampGiftPack2);
        giftObj3.Find("back/prop/icon0").Find("number").GetComponent<MultiText>().text = tempCampShopItemData2[0].Number.ToString();


        //礼物小包 item4
        giftObj4 = giftBag.Find("bag/giftObj4");
        giftObj4.Find("back").GetComponent<Button>().onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton();
            ShopProp.Inst.GetOrderNum(pointID = 36, PostPayGiftBag);
            //埋点
            SDKManager.inst.BuryThePoint(941);
        });
        giftObj4.Find("back/name").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6417);
        giftObj4.Find("back/prompt").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6414);
        if (TempcampShop.Inst.GetCommodityPrices(36) != null && !string.IsNullOrWhiteSpace(TempcampShop.Inst.GetCommodityPrices(36)))
        {
            giftObj4.Find("back/price").GetComponent<MultiText>().text = TempcampShop.Inst.GetCommodityPrices(36);
        }
        else
        {
            TempCampGiftPack temp = TempCampGiftPackReader.Lookup(4);
            giftObj4.Find("back/price").GetComponent<MultiText>().text = temp.Price.ToString() + "$";
        }
        var tempCampGiftPack3 = TempCampGiftPackReader.Lookup(4);
        var tempCampShopItemData3 = TempcampShop.Inst.GetTempCampShopItemData(tempCampGiftPack3);
        for(int i=0;i<2;i++)
        {
            var temp = tempCampShopItemData3[i];
            var temp1 = giftObj4.Find("back/prop/icon" + i);
            temp1.Find("number").GetComponent<MultiText>().text = temp.Number.ToString();
        }


        //礼物小包 item5
        giftObj5 = giftBag.Find("bag/giftObj5");
        giftObj5.Find("back").GetComponent<Button>().onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton();
            ShopProp.Inst.GetOrderNum(pointID = 37, PostPayGiftBag);
            //埋点
            SDKManager.inst.BuryThePoint(943);
        });
        giftObj5.Find("back/name").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6418);
        giftObj5.Find("back/prompt").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6414);
        if (TempcampShop.Inst.GetCommodityPrices(37) != null && !string.IsNullOrWhiteSpace(TempcampShop.Inst.GetCommodityPrices(37)))
        {
            giftObj5.Find("back/price").GetComponent<MultiText>().text = TempcampShop.Inst.GetCommodityPrices(37);
        }
        else
        {
            TempCampGiftPack temp = TempCampGiftPackReader.Lookup(5);
            giftObj5.Find("back/price").GetComponent<MultiText>().text = temp.Price.ToString() + "$";
        }

        var tempCampGiftPack4 = TempCampGiftPackReader.Lookup(5);
        var tempCampShopItemData4 = TempcampShop.Inst.GetTempCampShopItemData(tempCampGiftPack4);
        for(int i=0;i<2;i++)
        {
            var temp = tempCampShopItemData4[i];
            var temp1 = giftObj5.Find("back/prop/icon" + i);
            temp1.Find("number").GetComponent<MultiText>().text = temp.Number.ToString();
        }


        //礼物小包 item6
        giftObj6 = giftBag.Find("bag/giftObj6");
        giftObj6.Find("back").GetComponent<Button>().onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton();
            ShopProp.Inst.GetOrderNum(pointID = 38, PostPayGiftBag);
            //埋点
            SDKManager.inst.BuryThePoint(945);

        });
        giftObj6.Find("back/name").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6419);
        giftObj6.Find("back/prompt").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6420);
        if (TempcampShop.Inst.GetCommodityPrices(38) != null && !string.IsNullOrWhiteSpace(TempcampShop.Inst.GetCommodityPrices(38)))
        {
            giftObj6.Find("back/price").GetComponent<MultiText>().text = TempcampShop.Inst.GetCommodityPrices(38);
        }
        else
        {
            TempCampGiftPack temp = TempCampGiftPackReader.Lookup(6);
            giftObj6.Find("back/price").GetComponent<MultiText>().text = temp.Price.ToString() + "$";
        }
        var tempCampGiftPack5 = TempCampGiftPackReader.Lookup(6);
        var tempCampShopItemData5 = TempcampShop.Inst.GetTempCampShopItemData(tempCampGiftPack5);
        giftObj6.Find("back/prop/icon0").Find("number").GetComponent<MultiText>().text = tempCampShopItemData5[0].Number.ToString();
        #endregion

        #region 拉霸币
        slotCoinBag = MainTab.Find("Scroll View/Viewport/Content/slotCoinBag/main");
        slotCoinBag.Find("title/title").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(6207);

        slotCoinObj0 = slotCoinBag.Find("slotCoinObj0");
        slotCoin0_FreeImgae = slotCoinObj0.Find("back/LuckyDraw/freeImage").gameObject;
        slotCoin0_Reset = slotCoinObj0.Find("back/Reset");
        slotCoin0_ResetTime = slotCoinObj0.Find("back/Reset/ResetTime").GetComponent<MultiText>();
        slotCoinObj0.Find("back/Reset/ResetTimeText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(6422);
        slotCoin0_Free = slotCoinObj0.Find("back/FreeNumber");
        slotCoin0_freeNumber = slotCoinObj0.Find("back/FreeNumber/Number").GetComponent<MultiText>();
        slotCoinObj0.Find("back/FreeNumber/Free").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(6421);
        redHintObj = slotCoinObj0.Find("back/Red").gameObject;

        slotCoinObj0.Find("back").GetComponent<Button>().onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton();
            if (TempcampShop.Inst.AdNumber >= 6)
            {
                DateHandle.Inst.PostActivityADRecharge("ad_0", () =>
                {
                    SDKManager.inst.BuryThePoint(936);
                });
                SDKManager.inst.BuryThePoint(1044);
            }
            else
            {
                SDKManager.inst.ShowVideoAD(() =>
                {
                    DateHandle.Inst.PostActivityADRecharge("ad_0", () =>
                    {
                        SDKManager.inst.BuryThePoint(936);
                    });
                    //埋点
                    SDKManager.inst.BuryThePoint(935);
                });
            }
        });

        slotCoinObj1 = slotCoinBag.Find("slotCoinObj1");
        slotCoinObj1.Find("back").GetComponent<Button>().onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton();
            DateHandle.Inst.PostActivityADRecharge("ad_1", () =>
            {
                SDKManager.inst.BuryThePoint(952);
            });
        });
        slotCoinObj1.Find("back/main/nameText").GetComponent<MultiText>().text = TempCampProp.Inst.config.SlotCoinTwo.ToString();
        slotCoinObj1.Find("back/main/Price/DiamondNumber").GetComponent<MultiText>().text = (50).ToString();


        slotCoinObj2 = slotCoinBag.Find("slotCoinObj2");
        slotCoinObj2.Find("back").GetComponent<Button>().onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton();
            DateHandle.Inst.PostActivityADRecharge("ad_2", () =>
            {
                SDKManager.inst.BuryThePoint(953);
            });
        });
        slotCoinObj2.Find("back/main/nameText").GetComponent<MultiText>().text = TempCampProp.Inst.config.SlotCoinThree.ToString();
        slotCoinObj2.Find("back/main/Price/DiamondNumber").GetComponent<MultiText>().text = (200).ToString();

        #endregion


        //钻石
        otherBag = MainTab.Find("Scroll View/Viewport/Content/otherBag/main");
        otherBag.gameObject.SetActive(MainProp.Inst.IS_PAY);
        otherBag_title = otherBag.Find("title/title").GetComponent<MultiText>();
        otherBag_title.text = UIMainProp.Inst.GetLanguage(6205);

        int[] BuyCount = GameProp.Inst.MyGameConfig.BuyDiamondCount;
        for (int i = 0; i < 6; i++)
        {
            int _id = i + 5;
            ShopOtherItem otherItem = new ShopOtherItem();
            otherItem.otherObj = otherBag.Find("bag/otherObj" + i).transform;
            otherItem.otherObj_back = otherItem.otherObj.Find("back").GetComponent<Button>();
            int _j = i;
            otherItem.otherObj_back.onClick.AddListener(() =>
            {
                int _pointID = _j + 1;
                List<int> _disposableList = new List<int>() { 1, 2, 3, 4, 5, 6 };
                List<int> _disposableList2 = new List<int>() { 954, 956, 958, 960, 962, 964 };

                //埋点
                SDKManager.inst.BuryThePoint(pointID = _pointID, _disposableList, _disposableList2);
                ShopProp.Inst.GetOrderNum(_id, PostPayRecharge);
            });
            otherItem.otherObj_nameText = otherItem.otherObj.Find("back/main/nameText").GetComponent<MultiText>();
            otherItem.otherObj_nameText.text = BuyCount[i].ToString();
            otherItem.otherObj_icon = otherItem.otherObj.Find("back/main/nameText").GetComponent<Image>();
            otherItem.otherObj_priceText = otherItem.otherObj.Find("back/main/Price/Number").GetComponent<MultiText>();

            IAPShopItem iAPShopItem = SDKManager.Inst.GetShopItem(_id);
            if (iAPShopItem != null)
            {
                otherItem.otherObj_priceText.text = iAPShopItem.price + " " + iAPShopItem.currencyCode;
            }
            else
            {
                ShopItem item = ShopItemReader.Lookup(_id);
                otherItem.otherObj_priceText.text = item.Price.ToString()+"$";
            }

            otherItems.Add(otherItem);
        }
    }

    protected override void OnShow(object[] paramObjects)
    {
        RefreshGiftBag();
        RefreshADInfo();
        RefreshMachine();
        RefreshDiamond(null);
        transform.Find("MainTab/Scroll View").GetComponent<ScrollRect>().verticalNormalizedPosition = TempcampShop.Inst.IsTips || paramObjects.Length != 0 ? 0 : 1;
    }

    protected override void OnAttach(object[] paramObjects)
    {
        GlobalNotifier.Attach(EventProp.UITempCampShopEvent.Name, MessageProcessing);//页面更新
        GlobalNotifier.Attach(EventProp.Refresh_UIMain2Event.Name, RefreshDiamond);
        GlobalNotifier.Attach(EventProp.RefreshTempcampResEvent.Name, OnPropChange);
        base.OnAttach(paramObjects);
    }

    protected override void OnFixedUpdate()
    {
        RefreshADCountDown();
    }

    protected override void OnHide()
    {
        GlobalNotifier.Detach(EventProp.UITempCampShopEvent.Name, MessageProcessing);//页面更新
        GlobalNotifier.Detach(EventProp.Refresh_UIMain2Event.Name, RefreshDiamond);
        GlobalNotifier.Detach(EventProp.RefreshTempcampResEvent.Name, OnPropChange);

        if (TempcampShop.Inst.AdNumber < 6)
        {
            TempcampShop.Inst.IsTips = false;
        }
        GlobalNotifier.Notify(EventProp.TempcampEvent.Name, new EventProp.TempcampEvent(8));//红点刷新
        base.OnHide();
    }

    private void MessageProcessing(NotifyEvent obj)
    {
        if (obj is EventProp.UITempCampShopEvent notify)
        {
            switch (notify.state)
            {
                case 0://礼物包刷新
                    {
                        RefreshGiftBag();
                        break;
                    }
                case 1://活动次数
                    {
                        RefreshADInfo();
                        break;
                    }
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// 礼物包刷新
    /// </summary>
    private void RefreshGiftBag()
    {
        giftObj1.gameObject.SetActive(TempcampShop.Inst.ISCanPurchase(33));
        giftObj2.gameObject.SetActive(TempcampShop.Inst.ISCanPurchase(34) && TempCampProp.Inst.MapData.isScienceGet);
        giftObj3.gameObject.SetActive(TempcampShop.Inst.ISCanPurchase(35));
        giftObj4.gameObject.SetActive(TempcampShop.Inst.ISCanPurchase(36));
        giftObj5.gameObject.SetActive(TempcampShop.Inst.ISCanPurchase(37));
        giftObj6.gameObject.SetActive(TempcampShop.Inst.ISCanPurchase(38));
        bool _isShow = TempcampShop.Inst.ISCanPurchase(33) || (TempcampShop.Inst.ISCanPurchase(34) && TempCampProp.Inst.MapData.isScienceGet) ||
            TempcampShop.Inst.ISCanPurchase(35) || TempcampShop.Inst.ISCanPurchase(36) || TempcampShop.Inst.ISCanPurchase(37) ||
            TempcampShop.Inst.ISCanPurchase(38);
        giftBag.gameObject.SetActive(_isShow);
    }

    /// <summary>
    /// 刷新广告
    /// </summary>
    private void RefreshADInfo()
    {
        slotCoinObj0.Find("back").GetComponent<Button>().interactable = TempcampShop.Inst.IsAdBuy;
        slotCoin0_FreeImgae.SetActive(TempcampShop.Inst.AdNumber < 6);
        slotCoinObj0.Find("back/LuckyDraw").gameObject.SetActive(TempcampShop.Inst.IsAdBuy);
        slotCoin0_Reset.gameObject.SetActive(!TempcampShop.Inst.IsAdBuy);
        if (TempcampShop.Inst.AdNumber > 0)
        {
            slotCoin0_ResetTime.text = TempcampShop.Inst.ADCountDownStr;
        }
        else
        {
            slotCoin0_ResetTime.text = TimeManager.Inst.GetTodayRemainTimeString();
        }
        slotCoin0_freeNumber.text = TempcampShop.Inst.AdNumber.ToString();
        redHintObj.SetActive(TempcampShop.Inst.IsTips);
    }

    private void RefreshADCountDown()
    {
        RefreshADInfo();
    }

    private void PostPayGiftBag(string _name, string _payLoad)
    {
        DateHandle.Inst.PostActivityPayRecharge(_name, _payLoad, () =>
        {
            List<int> _eventIDList = new List<int>() { 33, 34, 35, 36, 37, 38 };
            List<int> _eventIDList2 = new List<int>() { 934, 938, 940, 942, 944, 946 };
            //埋点
            SDKManager.inst.BuryThePoint(pointID, _eventIDList, _eventIDList2);//非一次性
        });
    }

    private void PostPayRecharge(string _name, string _payLoad)
    {
        DateHandle.Inst.PostPayRecharge(_name, _payLoad, () =>
        {
            List<int> _eventIDList = new List<int>() { 1, 2, 3, 4, 5, 6 };
            List<int> _eventIDList2 = new List<int>() { 955, 957, 959, 961, 963, 965 };

            //埋点
            SDKManager.inst.BuryThePoint(pointID, _eventIDList, _eventIDList2);//非一次性
            Debug.Log(_name + "   " + _payLoad);
        });
    }

    /// <summary>
    /// 自动ui刷新
    /// </summary>
    private void RefreshMachine()
    {
        machineTxt.text = TempCampSlotMachine.Inst.SlotMachine.ToString();
    }

    /// <summary>
    ///刷新钻石
    /// </summary>
    /// <param name="obj"></param>
    public void RefreshDiamond(NotifyEvent obj)
    {
        diamondT.text = PlayerProp.Inst.Coin.ToString();
    }

    /// <summary>
    /// 属性值改变回调
    /// </summary>
    /// <param name="notifyEvent"></param>
    private void OnPropChange(NotifyEvent notifyEvent)
    {
        if (notifyEvent is EventProp.RefreshTempcampResEvent notify)
        {
            switch (notify.state)
            {
                case 2://刷新老虎机
                    {
                        RefreshMachine();
                        break;
                    }
            }
        }
    }
}
