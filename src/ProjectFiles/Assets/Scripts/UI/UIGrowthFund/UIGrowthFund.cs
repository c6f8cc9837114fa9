/*
 * Drives a three-tab growth fund screen in which each tab lists level rows with three reward
 * slots. A slot can be claimed once its row is unlocked, and the second and third slots also need
 * a matching purchase. OnLoad looks up every widget by path, wires the purchase, tab and back
 * buttons, and loads two icon sprites. It then creates one row per GrowthFundItemInfo in the
 * unlocked or locked container of its tab and keeps each row by item ID in timeDic. OnShow
 * refreshes the header, picks the first visible tab and draws it through ToggleOption. Claims and
 * purchases are handed to DateHandle; nothing here redraws after those calls, so rows, tab buttons
 * and header labels update only through the notifications handled by OnPropChange and
 * OnPropChange2.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class UIGrowthFund : UIBase
{
    #region Title
    /// <summary>
    /// Header area: a level block plus the diamond and money counters kept current by
    /// Refresh_Diamond and Refresh_Money.
    /// </summary>
    private Transform TitleTran;

    /// <summary>
    /// 等级
    /// </summary>
    private Transform construction;

    /// <summary>
    /// 钻石
    /// </summary>
    private MultiText diamondText;

    /// <summary>
    /// 资金
    /// </summary>
    private MultiText moneyText;
    #endregion

    #region 升格奖励
    /// <summary>
    /// 升格奖励总钻石数量
    /// </summary>
    private MultiText totalGFDiamondText;
    #endregion

    #region MainTab
    /// <summary>
    /// Tabs are numbered 1, 2 and 3 (One, Two, Three) throughout the class. For each tab there is a
    /// root, an Unlock wrapper and two containers holding unlocked and locked rows. GetItemParent
    /// chooses between those containers, and ToggleOption sizes the Unlock wrapper to the unlocked
    /// container's height.
    /// </summary>
    private Transform MainTab;
    #region OneTable
    private Transform OneTran;
    private Transform One_Unlock;
    private Transform One_UnlockContent;
    private Transform One_LockContent;
    #endregion
    #region TwoTable
    private Transform TwoTran;
    private Transform Two_Unlock;
    private Transform Two_UnlockContent;
    private Transform Two_LockContent;
    #endregion
    #region ThreeTable
    private Transform ThreeTran;
    private Transform Three_Unlock;
    private Transform Three_UnlockContent;
    private Transform Three_LockContent;
    #endregion
    #endregion

    #region Btns
    /// <summary>
    /// Tab switch buttons and their highlight objects. RefreshButton hides the buttons of finished
    /// or unavailable tabs, and ToggleOption shows only the highlight of the selected tab.
    /// </summary>
    private Button OneButton;
    private Button TwoButton;
    private Button ThreeButton;

    private Transform Select1Tran;
    private Transform Select2Tran;
    private Transform Select3Tran;
    #endregion

    /// <summary>
    /// Reward icon sizes: vector1 goes with spriteType1 when a reward type equals 1, and vector2
    /// goes with spriteType2 for any other type.
    /// </summary>
    Vector2 vector1 = new Vector2(180, 180);
    Vector2 vector2 = new Vector2(100, 100);
    private Sprite spriteType1;
    private Sprite spriteType2;

    /// <summary>
    /// Row transform for each growth fund item ID, filled once in LoadItem. RefreshItem reads it
    /// with the indexer, so an ID that was never loaded throws KeyNotFoundException there.
    /// </summary>
    private Dictionary<int, Transform> timeDic = new Dictionary<int, Transform>();

    /// <summary>
    /// Currently selected tab (1 to 3), set by ToggleOption and reused when an OpenLevel
    /// notification redraws the visible tab.
    /// </summary>
    private int index;

    public override UILayer Layer
    {
        get { return UILayer.Back; }
    }

    protected override void OnLoad()
    {
        base.OnLoad();

        // Widget paths must match the prefab hierarchy. Transform.Find returns null for a missing
        // path, and the chained calls after it would then throw.
        TitleTran = transform.Find("Title");

        construction = TitleTran.Find("construction");
        construction.Find("txt1").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(10025);
        diamondText = TitleTran.Find("DiamondBag/value").GetComponent<MultiText>();
        moneyText = TitleTran.Find("moneyBag/moneyText").GetComponent<MultiText>();


        // The upgrade reward panel's texts are set once here; only its Number label changes later,
        // per tab, in ToggleOption.
        Transform t = transform.Find("UPTab");
        t.Find("Description1").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(13500, "", "", false, true);
        totalGFDiamondText = t.Find("Number").GetComponent<MultiText>();
        t.Find("Description2").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(13503, "", "", false, true);
        t.Find("Description3").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(13501, "", "", false, true);


        MainTab = transform.Find("MainTab");

        MainTab.Find("BagOne/Up/Freebg/FreeText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(6203, "", "", false, true);
        OneTran = MainTab.Find("BagOne");
        // The shop IDs for this tab are read once and captured by both purchase listeners below.
        // Each purchase button first requests an order number and passes UnlockGrowthFund as the
        // callback.
        GrowthFundShopInfo shopInfoOne = GrowthFundShopInfoReader.Lookup(1);
        OneTran.Find("Up/OneOrderButtonbg/OneOrderButton").GetComponent<Button>().onClick.AddListener(
            () =>
            {
                SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
                //传入埋点id
                SDKManager.inst.BuryThePoint(1362);

                ShopProp.Inst.GetOrderNum(shopInfoOne.ShopIDOne, UnlockGrowthFund);
            });
        OneTran.Find("Up/OneOrderButtonbg/SENIORText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(13506, "", "", false, true);
        // The first button of each tab shows the price of a shop number (40, 42, 44) that
        // RefreshButton also passes to IsUnlockList for the same tab.
        OneTran.Find("Up/OneOrderButtonbg/OneOrderButton/Text").GetComponent<MultiText>().text = ShopManager.Inst.GetShopPrice(40);
        OneTran.Find("Up/TwoOrderButtonbg/TwoOrderButton").GetComponent<Button>().onClick.AddListener(
            () =>
            {
                SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
                //传入埋点id
                SDKManager.inst.BuryThePoint(1363);

                ShopProp.Inst.GetOrderNum(shopInfoOne.ShopIDTwo, UnlockGrowthFund);
            });
        OneTran.Find("Up/TwoOrderButtonbg/SENIORText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(13507, "", "", false, true);
        OneTran.Find("Up/TwoOrderButtonbg/TwoOrderButton/Text").GetComponent<MultiText>().text = ShopManager.Inst.GetShopPrice(41);
        // Unlock wraps UnlockContent, while LockContent sits beside it under the same Content
        // object.
        One_Unlock = MainTab.Find("BagOne/bag/Viewport/Content/Unlock");
        One_UnlockContent = MainTab.Find("BagOne/bag/Viewport/Content/Unlock/UnlockContent");
        One_LockContent = MainTab.Find("BagOne/bag/Viewport/Content/LockContent");

        TwoTran = MainTab.Find("BagTwo");
        TwoTran.Find("Up/Freebg/FreeText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(6203, "", "", false, true);
        GrowthFundShopInfo shopInfoTwo = GrowthFundShopInfoReader.Lookup(2);
        TwoTran.Find("Up/OneOrderButtonbg/OneOrderButton").GetComponent<Button>().onClick.AddListener(
            () =>
            {
                SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
                //传入埋点id
                SDKManager.inst.BuryThePoint(1364);

                ShopProp.Inst.GetOrderNum(shopInfoTwo.ShopIDOne, UnlockGrowthFund);
            });
        TwoTran.Find("Up/OneOrderButtonbg/SENIORText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(13506, "", "", false, true);
        TwoTran.Find("Up/OneOrderButtonbg/OneOrderButton/Text").GetComponent<MultiText>().text = ShopManager.Inst.GetShopPrice(42);
        TwoTran.Find("Up/TwoOrderButtonbg/TwoOrderButton").GetComponent<Button>().onClick.AddListener(
            () =>
            {
                SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
                //传入埋点id
                SDKManager.inst.BuryThePoint(1365);

                ShopProp.Inst.GetOrderNum(shopInfoTwo.ShopIDTwo, UnlockGrowthFund);
            });
        TwoTran.Find("Up/TwoOrderButtonbg/SENIORText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(13507, "", "", false, true);
        TwoTran.Find("Up/TwoOrderButtonbg/TwoOrderButton/Text").GetComponent<MultiText>().text = ShopManager.Inst.GetShopPrice(43);
        Two_Unlock = MainTab.Find("BagTwo/bag/Viewport/Content/Unlock");
        Two_UnlockContent = MainTab.Find("BagTwo/bag/Viewport/Content/Unlock/UnlockContent");
        Two_LockContent = MainTab.Find("BagTwo/bag/Viewport/Content/LockContent");

        ThreeTran = MainTab.Find("BagThree");
        ThreeTran.Find("Up/Freebg/FreeText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(6203, "", "", false, true);
        GrowthFundShopInfo shopInfoThree = GrowthFundShopInfoReader.Lookup(3);
        ThreeTran.Find("Up/OneOrderButtonbg/OneOrderButton").GetComponent<Button>().onClick.AddListener(
            () =>
            {
                SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
                //传入埋点id
                SDKManager.inst.BuryThePoint(1366);

                ShopProp.Inst.GetOrderNum(shopInfoThree.ShopIDOne, UnlockGrowthFund);
            });
        ThreeTran.Find("Up/OneOrderButtonbg/SENIORText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(13506, "", "", false, true);
        ThreeTran.Find("Up/OneOrderButtonbg/OneOrderButton/Text").GetComponent<MultiText>().text = ShopManager.Inst.GetShopPrice(44);
        ThreeTran.Find("Up/TwoOrderButtonbg/TwoOrderButton").GetComponent<Button>().onClick.AddListener(
            () =>
            {
                SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
                //传入埋点id
                SDKManager.inst.BuryThePoint(1367);

                ShopProp.Inst.GetOrderNum(shopInfoThree.ShopIDTwo, UnlockGrowthFund);
            });
        ThreeTran.Find("Up/TwoOrderButtonbg/SENIORText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(13507, "", "", false, true);
        ThreeTran.Find("Up/TwoOrderButtonbg/TwoOrderButton/Text").GetComponent<MultiText>().text = ShopManager.Inst.GetShopPrice(45);
        Three_Unlock = MainTab.Find("BagThree/bag/Viewport/Content/Unlock");
        Three_UnlockContent = MainTab.Find("BagThree/bag/Viewport/Content/Unlock/UnlockContent");
        Three_LockContent = MainTab.Find("BagThree/bag/Viewport/Content/LockContent");

        Transform t1 = MainTab.Find("Btns");
        t1.Find("backBtn").GetComponent<Button>().onClick.AddListener(
            () =>
            {
                // Hiding runs OnHide, which restores the main screen state and detaches this
                // window's listeners.
                UIManager.Hide<UIGrowthFund>();
                SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            });

        Select1Tran = t1.Find("GameObject/OneButton/Select1");
        Select2Tran = t1.Find("GameObject/TwoButton/Select2");
        Select3Tran = t1.Find("GameObject/ThreeButton/Select3");

        // Tab buttons only switch tabs and do not recheck availability; RefreshButton covers that
        // by hiding unavailable buttons.
        OneButton = t1.Find("GameObject/OneButton").GetComponent<Button>();
        OneButton.onClick.AddListener(
            () =>
            {
                ToggleOption(1);
            });
        TwoButton = t1.Find("GameObject/TwoButton").GetComponent<Button>();
        TwoButton.onClick.AddListener(
            () =>
            {
                ToggleOption(2);
            });
        ThreeButton = t1.Find("GameObject/ThreeButton").GetComponent<Button>();
        ThreeButton.onClick.AddListener(
            () =>
            {
                ToggleOption(3);
            });

        // The sprites must be loaded before InitInte, because every row built there takes its
        // reward icons from spriteType1 and spriteType2.
        spriteType1 = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_shop, "icon_shop_zs_01", true);
        spriteType2 = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_shop, "icon_main_qian", true);

        // Rows are created once per load. Later redraws reuse them through timeDic instead of
        // creating new ones.
        InitInte();
    }

    protected override void OnShow(object[] paramObjects)
    {
        base.OnShow(paramObjects);

        construction.Find("Image/lvTxt").GetComponent<MultiText>().text = ProsperityProp.Inst.Level.ToString();
        construction.Find("amountTxt").GetComponent<MultiText>().text = ProsperityProp.Inst.ConstructionStr;

        Refresh_Money();
        Refresh_Diamond();

        // RefreshButton updates tab button visibility and also returns the tab to open first,
        // which ToggleOption then draws.
        int id = RefreshButton();

        ToggleOption(id);
    }

    protected override void OnAttach(object[] paramObjects)
    {
        base.OnAttach(paramObjects);
        //设置主界面上button按钮状态
        UIMainProp.Inst.OnClickButton(true);

        // Sends a Money refresh with false while this window is attached; OnHide sends the same
        // event with true.
        GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name,
            new EventProp.Refresh_UIMain2Event((int)EventProp.UIMain2PortEvent.Money, false));

        // The listeners attached here are detached in OnHide, so the handlers only run between
        // attach and hide.
        GlobalNotifier.Attach(EventProp.UIGrowthFundPortEvent.Name, OnPropChange);
        GlobalNotifier.Attach(EventProp.Refresh_UIMain2Event.Name, OnPropChange2);
    }

    protected override void OnFixedUpdate()
    {
        base.OnFixedUpdate();

    }

    protected override void OnHide()
    {
        base.OnHide();
        // Mirrors OnAttach: it releases the main screen button state, sends the Money refresh with
        // true and detaches both listeners, so a hidden window stops redrawing.
        UIMainProp.Inst.OnClickButton(false);

        GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name,
            new EventProp.Refresh_UIMain2Event((int)EventProp.UIMain2PortEvent.Money, true));

        GlobalNotifier.Detach(EventProp.UIGrowthFundPortEvent.Name, OnPropChange);
        GlobalNotifier.Detach(EventProp.Refresh_UIMain2Event.Name, OnPropChange2);
    }

    /// <summary>
    /// getReward redraws only the row with the event's ID, and OpenLevel redraws every row of the
    /// selected tab. Portal recomputes tab button visibility, and any other state is ignored.
    /// </summary>
    private void OnPropChange(NotifyEvent obj)
    {
        EventProp.UIGrowthFundPortEvent _event = obj as EventProp.UIGrowthFundPortEvent;
        if (_event != null)
        {
            switch (_event.state)
            {
                case (int)EventProp.UIGrowthFundPortEvent.Type.getReward:
                    RefreshItem(_event.id);
                    return;

                case (int)EventProp.UIGrowthFundPortEvent.Type.OpenLevel:
                    RefreshItems(index);
                    return;

                case (int)EventProp.UIGrowthFundPortEvent.Type.Portal:

                    break;

                default:
                    return;
            }

            // Only the Portal case reaches this line. The returned tab ID is discarded, so the
            // selected tab stays as it is even if its button was just hidden.
            RefreshButton();
        }
    }

    /// <summary>
    /// Updates the header currency labels; states other than Money and Diamond are ignored.
    /// </summary>
    private void OnPropChange2(NotifyEvent notifyEvent)
    {
        EventProp.Refresh_UIMain2Event _event = notifyEvent as EventProp.Refresh_UIMain2Event;
        if (_event != null)
        {
            switch (_event.state)
            {
                case (int)EventProp.UIMain2PortEvent.Money:
                    Refresh_Money();
                    break;

                case (int)EventProp.UIMain2PortEvent.Diamond:
                    Refresh_Diamond();
                    break;
            }
        }
    }

    /// <summary>
    /// 刷新 资金
    /// </summary>
    public void Refresh_Money()
    {
        // The money label shows GetMapResources and the diamond label in Refresh_Diamond shows
        // GetMapMoney, each shortened by GetBigDateBrief from its string form.
        moneyText.text = PublicFunction.GetBigDateBrief(MapManagerProp.Inst.GetMapResources().ToString());
    }

    /// <summary>
    /// 刷新 钻石
    /// </summary>
    public void Refresh_Diamond()
    {
        diamondText.text = PublicFunction.GetBigDateBrief(MapManagerProp.Inst.GetMapMoney().ToString());
    }

    private void InitInte()
    {
        // GrowthFundInfoDic must hold keys 1, 2 and 3, or the indexer throws. Rows are built in
        // list order, and j is the list position, so only the first row of each list starts with
        // its Up markers hidden.
        Dictionary<int, List<GrowthFundItemInfo>> map = GrowthFundProp.Inst.GrowthFundInfoDic;
        for (int i = 1; i <= 3; i++)
        {
            List<GrowthFundItemInfo> items = map[i];
            for (int j = 0; j < items.Count; j++)
            {
                LoadItem(items[j], i, j);
            }
        }
    }

    /// <summary>
    /// 加载item
    /// </summary>
    private void LoadItem(GrowthFundItemInfo _info, int _type, int _index)
    {
        // Null entries are skipped and get no timeDic entry. The container is chosen from IsUnlock
        // at load time, and RefreshItem moves the row later if that changes.
        if (_info == null)
            return;
        Transform parent = GetItemParent(_type, _info.IsUnlock);
        GameObject item = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_ui_part, "GrowthFundItemObj", true);
        item.transform.SetParent(parent);
        item.transform.localScale = Vector3.one;
        item.transform.SetAsLastSibling();
        item.name = _info.GrowthFundItem.ID.ToString();
        // This is the only call that passes _isStart as true, so the claim listeners are added
        // once per row and later redraws do not stack duplicates.
        RefreshItemInfo(item.transform, _info, _index, true);

        // Dictionary.Add throws if two items share an ID.
        timeDic.Add(_info.GrowthFundItem.ID, item.transform);
    }

    private Transform GetItemParent(int _type, bool _isUnlock)
    {
        // A type outside 1 to 3 falls through the switch and gets One_UnlockContent.
        Transform parent = One_UnlockContent;
        switch (_type)
        {
            case 1:
                if (_isUnlock)
                    parent = One_UnlockContent;
                else
                    parent = One_LockContent;
                break;

            case 2:
                if (_isUnlock)
                    parent = Two_UnlockContent;
                else
                    parent = Two_LockContent;
                break;

            case 3:
                if (_isUnlock)
                    parent = Three_UnlockContent;
                else
                    parent = Three_LockContent;
                break;
        }

        return parent;
    }

    /// <summary>
    /// 刷新button
    /// </summary>
    private int RefreshButton()
    {
        // Tabs are checked from 3 down to 1, so the lowest visible tab overwrites id. With tabs 2
        // and 3 visible the result is 2, and with none visible it stays 1. A tab is visible while
        // its rewards are not all claimed and its shop number passes IsUnlockList.
        int id = 1;

        bool flag3 = !GrowthFundProp.Inst.IsGetFinish(3) && ShopManager.Inst.IsUnlockList(44);
        ThreeButton.gameObject.SetActive(flag3);
        if (flag3)
            id = 3;

        bool flag2 = !GrowthFundProp.Inst.IsGetFinish(2) && ShopManager.Inst.IsUnlockList(42);
        TwoButton.gameObject.SetActive(flag2);
        if (flag2)
            id = 2;

        // Tab 1 also requires IsUnlockList(42), the same check that gates tab 2.
        bool flag1 = !GrowthFundProp.Inst.IsGetFinish(1) && ShopManager.Inst.IsUnlockList(40) && ShopManager.Inst.IsUnlockList(42);
        OneButton.gameObject.SetActive(flag1);
        if (flag1)
            id = 1;

        return id;
    }


    /// <summary>
    /// Hides each of the tab's two purchase buttons once GetShopinfo reports its shop ID, then
    /// redraws every loaded row of that tab.
    /// </summary>
    private void RefreshItems(int _type)
    {
        GrowthFundShopInfo info = GrowthFundShopInfoReader.Lookup(_type);
        switch (_type)
        {
            case 1:
                OneTran.Find("Up/OneOrderButtonbg/OneOrderButton").gameObject.SetActive(!GrowthFundProp.Inst.GetShopinfo(info.ShopIDOne));
                OneTran.Find("Up/TwoOrderButtonbg/TwoOrderButton").gameObject.SetActive(!GrowthFundProp.Inst.GetShopinfo(info.ShopIDTwo));
                break;

            case 2:
                TwoTran.Find("Up/OneOrderButtonbg/OneOrderButton").gameObject.SetActive(!GrowthFundProp.Inst.GetShopinfo(info.ShopIDOne));
                TwoTran.Find("Up/TwoOrderButtonbg/TwoOrderButton").gameObject.SetActive(!GrowthFundProp.Inst.GetShopinfo(info.ShopIDTwo));
                break;

            case 3:
                ThreeTran.Find("Up/OneOrderButtonbg/OneOrderButton").gameObject.SetActive(!GrowthFundProp.Inst.GetShopinfo(info.ShopIDOne));
                ThreeTran.Find("Up/TwoOrderButtonbg/TwoOrderButton").gameObject.SetActive(!GrowthFundProp.Inst.GetShopinfo(info.ShopIDTwo));
                break;
        }

        List<GrowthFundItemInfo> items = GrowthFundProp.Inst.GrowthFundInfoDic[_type];
        for (int i = 0; i < items.Count; i++)
        {
            int id = items[i].ID;
            // Only rows for IDs present in timeDic are redrawn.
            if (timeDic.ContainsKey(id))
                RefreshItem(id);
        }
    }

    private void RefreshItem(int _id)
    {
        // Reads the item's current state, moves the row if its unlock state now maps to another
        // container, and redraws it. A moved row goes to the end of its new container, after any
        // rows moved there earlier.
        GrowthFundItemInfo itemInfo = GrowthFundProp.Inst.GetGrowthFundItemInfo(_id);
        Transform item = timeDic[_id];

        Transform parent = GetItemParent(itemInfo.GrowthFundItem.Phase, itemInfo.IsUnlock);
        if (item.parent != parent)
        {
            item.SetParent(parent);
            item.localScale = Vector3.one;
            item.SetAsLastSibling();
            item.name = itemInfo.ID.ToString();
        }
        // The row whose ID equals its phase's StartID gets 0, which hides both Up markers; every
        // other row gets 1 and shows them.
        int index = GrowthFundShopInfoReader.Lookup(itemInfo.GrowthFundItem.Phase).StartID == _id ? 0 : 1;

        RefreshItemInfo(item, itemInfo, index);

    }

    /// <summary>
    /// Each row has three slots: rewards0 to rewards2 map to GetStarts[0] to [2] and to claim
    /// indexes 1 to 3. overlay covers a slot while the row is locked, ReceiveSuccessfully marks a
    /// claimed slot, and Uemonthget marks a claimable one. Slot 0 needs only the unlock; slots 1
    /// and 2 also need GetShopinfo(_info, 1) or (_info, 2), and without it their lock is shown.
    /// </summary>
    private void RefreshItemInfo(Transform _tran, GrowthFundItemInfo _info, int _index, bool _isStart = false)
    {
        if (_tran == null || _info == null)
            return;

        GrowthFundItem item = _info.GrowthFundItem;

        // The Up markers in both the Activate and Unactivated states follow _index, shown for any
        // value other than 0.
        _tran.Find("Bg/Activate/Up").gameObject.SetActive(_index != 0);
        _tran.Find("Bg/Activate/Level/MultiText").GetComponent<MultiText>().text = item.Level.ToString();
        _tran.Find("Bg/Unactivated/Up").gameObject.SetActive(_index != 0);
        _tran.Find("Bg/Unactivated/Level/MultiText").GetComponent<MultiText>().text = item.Level.ToString();
        _tran.Find("Bg/Activate").gameObject.SetActive(_info.IsUnlock);
        _tran.Find("Bg/Unactivated").gameObject.SetActive(!_info.IsUnlock);

        // The closures capture the _info object passed at load time, and ClaimButtonClick reads
        // its unlock and claim state from that object.
        if (_isStart)
        {
            _tran.Find("rewards0").GetComponent<Button>().onClick.AddListener(
                () =>
                {
                    ClaimButtonClick(_info, 1);
                });
        }
        // Type 1 uses spriteType1 at 180 by 180; any other type uses spriteType2 at 100 by 100.
        _tran.Find("rewards0/icon").GetComponent<Image>().sprite = item.FreeTypeOne == 1 ? spriteType1 : spriteType2;
        _tran.Find("rewards0/icon").GetComponent<RectTransform>().sizeDelta = item.FreeTypeOne == 1 ? vector1 : vector2;
        _tran.Find("rewards0/number").GetComponent<MultiText>().text = item.FreeNumOne.ToString();
        _tran.Find("rewards0/overlay").gameObject.SetActive(!_info.IsUnlock);
        _tran.Find("rewards0/Uemonthget").gameObject.SetActive(_info.IsUnlock && !_info.GetStarts[0]);
        _tran.Find("rewards0/ReceiveSuccessfully").gameObject.SetActive(_info.GetStarts[0]);
        _tran.Find("rewards1/icon").GetComponent<Image>().sprite = item.FreeTypeTwo == 1 ? spriteType1 : spriteType2;
        _tran.Find("rewards1/icon").GetComponent<RectTransform>().sizeDelta = item.FreeTypeTwo == 1 ? vector1 : vector2;
        if (_isStart)
        {
            _tran.Find("rewards1").GetComponent<Button>().onClick.AddListener(
                () =>
                {
                    ClaimButtonClick(_info, 2);
                });
        }
        _tran.Find("rewards1/number").GetComponent<MultiText>().text = item.FreeNumTwo.ToString();
        _tran.Find("rewards1/overlay").gameObject.SetActive(!_info.IsUnlock);
        _tran.Find("rewards1/ReceiveSuccessfully").gameObject.SetActive(_info.GetStarts[1]);
        _tran.Find("rewards1/Uemonthget").gameObject.SetActive(_info.IsUnlock && !_info.GetStarts[1] && GrowthFundProp.Inst.GetShopinfo(_info, 1));
        _tran.Find("rewards1/lock").gameObject.SetActive(!GrowthFundProp.Inst.GetShopinfo(_info, 1));
        _tran.Find("rewards2/icon").GetComponent<Image>().sprite = item.FreeTypeThree == 1 ? spriteType1 : spriteType2;
        _tran.Find("rewards2/icon").GetComponent<RectTransform>().sizeDelta = item.FreeTypeThree == 1 ? vector1 : vector2;
        if (_isStart)
        {
            _tran.Find("rewards2").GetComponent<Button>().onClick.AddListener(
                () =>
                {
                    ClaimButtonClick(_info, 3);
                });
        }
        _tran.Find("rewards2/number").GetComponent<MultiText>().text = item.FreeNumThree.ToString();
        _tran.Find("rewards2/overlay").gameObject.SetActive(!_info.IsUnlock);
        _tran.Find("rewards2/ReceiveSuccessfully").gameObject.SetActive(_info.GetStarts[2]);
        _tran.Find("rewards2/Uemonthget").gameObject.SetActive(_info.IsUnlock && !_info.GetStarts[2] && GrowthFundProp.Inst.GetShopinfo(_info, 2));
        _tran.Find("rewards2/lock").gameObject.SetActive(!GrowthFundProp.Inst.GetShopinfo(_info, 2));
    }

    /// <summary>
    /// _index is 1 to 3 for slots rewards0 to rewards2. A locked row shows hint 13504, and a second
    /// or third slot without GetShopinfo(_info, _index - 1) shows hint 13505. Otherwise an
    /// unclaimed slot is requested from DateHandle, and an already claimed slot only plays the
    /// click sound. For example, tapping rewards2 passes 3, so GetShopinfo(_info, 2) and
    /// GetStarts[2] are checked.
    /// </summary>
    private void ClaimButtonClick(GrowthFundItemInfo _info, int _index)
    {
        SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);

        GrowthFundItem item = _info.GrowthFundItem;
        if (!_info.IsUnlock)
        {
            // The language text gets 8 formatted into its placeholder and is then passed through
            // ReplaceSwap.
            GlobalNotifier.Notify(EventProp.HintMessageEvent.Name,
            new EventProp.HintMessageEvent((int)EventProp.HintMessageEvent.Type.Text,
            PublicFunction.ReplaceSwap(string.Format(UIMainProp.Inst.GetLanguage(13504), 8))));
            return;
        }
        if (_index != 1 && !GrowthFundProp.Inst.GetShopinfo(_info, _index - 1))
        {
            GlobalNotifier.Notify(EventProp.HintMessageEvent.Name,
            new EventProp.HintMessageEvent((int)EventProp.HintMessageEvent.Type.Text,
            PublicFunction.ReplaceSwap(string.Format(UIMainProp.Inst.GetLanguage(13505), 8))));
            return;
        }
        if (_index == 1 && !_info.GetStarts[0])
        {
            DateHandle.Inst.GetGrowthFundReward(item.ID, _index);
            return;
        }

        if (_index != 1 && GrowthFundProp.Inst.GetShopinfo(_info, _index - 1) && !_info.GetStarts[_index - 1])
        {
            DateHandle.Inst.GetGrowthFundReward(item.ID, _index);
            return;
        }
    }

    /// <summary>
    /// Shows only the selected tab and its highlight, stores the tab in index and redraws its
    /// buttons and rows. The header total comes from GFDiamonds[_type - 1], so _type must be 1 to
    /// 3.
    /// </summary>
    private void ToggleOption(int _type)
    {
        Select1Tran.gameObject.SetActive(_type == 1);
        Select2Tran.gameObject.SetActive(_type == 2);
        Select3Tran.gameObject.SetActive(_type == 3);
        OneTran.gameObject.SetActive(_type == 1);
        TwoTran.gameObject.SetActive(_type == 2);
        ThreeTran.gameObject.SetActive(_type == 3);

        index = _type;
        RefreshItems(_type);

        Vector2 vector = Vector2.zero;

        totalGFDiamondText.text = GrowthFundProp.Inst.GFDiamonds[_type - 1].ToString();

        switch (_type)
        {
            case 1:
                // A verticalNormalizedPosition of 1 scrolls the list back to the top.
                OneTran.Find("bag").GetComponent<ScrollRect>().verticalNormalizedPosition = 1;
                // The Unlock wrapper gets a width of 1080 and the unlocked container's current
                // height, so the wrapper matches the unlocked rows.
                vector = new Vector2(1080, One_UnlockContent.GetComponent<RectTransform>().sizeDelta.y);
                One_Unlock.GetComponent<RectTransform>().sizeDelta = vector;
                // The Image under Content is shown only when at least one unlocked row exists.
                OneTran.Find("bag/Viewport/Content/Image").gameObject.SetActive(One_UnlockContent.childCount > 0);
                // Disabling and then re-enabling Content runs OnDisable and OnEnable on its
                // components, so UI layout components mark the layout for rebuild after rows have
                // moved.
                OneTran.Find("bag/Viewport/Content").gameObject.SetActive(false);
                OneTran.Find("bag/Viewport/Content").gameObject.SetActive(true);
                break;

            case 2:
                TwoTran.Find("bag").GetComponent<ScrollRect>().verticalNormalizedPosition = 1;
                vector = new Vector2(1080, Two_UnlockContent.GetComponent<RectTransform>().sizeDelta.y);
                Two_Unlock.GetComponent<RectTransform>().sizeDelta = vector;
                TwoTran.Find("bag/Viewport/Content/Image").gameObject.SetActive(Two_UnlockContent.childCount > 0);
                TwoTran.Find("bag/Viewport/Content").gameObject.SetActive(false);
                TwoTran.Find("bag/Viewport/Content").gameObject.SetActive(true);
                break;

            case 3:
                ThreeTran.Find("bag").GetComponent<ScrollRect>().verticalNormalizedPosition = 1;
                vector = new Vector2(1080, Three_UnlockContent.GetComponent<RectTransform>().sizeDelta.y);
                Three_Unlock.GetComponent<RectTransform>().sizeDelta = vector;
                ThreeTran.Find("bag/Viewport/Content/Image").gameObject.SetActive(Three_UnlockContent.childCount > 0);
                ThreeTran.Find("bag/Viewport/Content").gameObject.SetActive(false);
                ThreeTran.Find("bag/Viewport/Content").gameObject.SetActive(true);
                break;
        }

        //埋点
        List<int> listInt = new List<int>() { 1, 2, 3 };
        // BuryThePoint receives the selected tab and two parallel lists that pair tabs 1, 2 and 3
        // with 1359, 1360 and 1361.
        List<int> _listInt = new List<int>() { 1359, 1360, 1361 };
        SDKManager.inst.BuryThePoint(_type, listInt, _listInt);
    }

    private void UnlockGrowthFund(string _name, string _payLoad)
    {
        // Every purchase button gives this method to GetOrderNum as its callback. The name and
        // payload are forwarded unchanged to DateHandle.UnlockGrowthFund.
        DateHandle.Inst.UnlockGrowthFund(_name, _payLoad);

    }
}
