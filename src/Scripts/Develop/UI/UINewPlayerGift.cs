/*
 * Popup for the new-player gift pack. It fills the pack's icons, counts and price from the shop
 * table for ShopProp.Inst.newplayer_id, and refills only when that id changes. While it is shown,
 * it counts down the offer's remaining time. The buy button requests an order number and passes
 * the result on for payment. On hide it restores the main button state and asks ShopManager to
 * open the next pack popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class UINewPlayerGift : UIBase
{
    MultiText timerText;
    /// <summary>
    /// Shop id the view was last filled for; OnShow compares it with the current id to decide
    /// whether to refill.
    /// </summary>
    int curUIShopId = 0;
    public override UILayer Layer => UILayer.Message;

    /// <summary>
    /// Set only when OnShow turned the main button on, so OnHide turns it off once and only then.
    /// </summary>
    bool isbuttonopen;
    protected override void OnLoad()
    {
        base.OnLoad();
       
        Load_NewPlayerGiftBag();

        transform.GetComponent<Button>().onClick.AddListener(() =>
        {
            UIManager.Hide<UINewPlayerGift>();
        });

        timerText = transform.Find("levelGiftBag/bag/giftObj/back/timer/prompt").GetComponent<MultiText>();
    }

    protected override void OnShow(object[] paramObjects)
    {
        base.OnShow(paramObjects);

        Debug.LogError("弹出  新手礼包");

        // A new id refills the pack and shows the timer again, which may have been hidden when it
        // reached zero.
        if (curUIShopId != ShopProp.Inst.newplayer_id)
        {
            Load_NewPlayerGiftBag();
            timerText.gameObject.SetActive(true);
        }

        if (GameProp.Inst.isUpdate)
        {
            UIMainProp.Inst.OnClickButton(true);
            isbuttonopen = true;
        }

        // Ids 0 and -1 are not tracked; otherwise the point is 1238 + id - 60, e.g. id 61 gives
        // 1239.
        if(ShopProp.Inst.newplayer_id!=0 && ShopProp.Inst.newplayer_id != -1)
        {
            SDKManager.inst.BuryThePoint(1238 + ShopProp.Inst.newplayer_id - 60);
        }
    }

    protected override void OnFixedUpdate()
    {
        base.OnFixedUpdate();

        // Updated only while the timer is visible; at zero or below it is hidden and stays hidden
        // until a new id is loaded.
        if (timerText.gameObject.activeSelf)
        {
            float _remaintime = ShopProp.Inst.Get_NewPlayerRemaintime();
            timerText.text = PublicFunction.GetTimeStr_Three(_remaintime," ");
            if (_remaintime <= 0)
            {
                timerText.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// 加载一次新手礼包
    /// </summary>
    private void Load_NewPlayerGiftBag()
    {

        // curUIShopId keeps the unmapped shop id, which purchase and tracking use; only the table
        // lookup below uses the remapped id.
        int id = curUIShopId = ShopProp.Inst.newplayer_id;

        // Shop ids 60 to 63 map to table rows 29 to 32 (e.g. 62 to 31); any other id is looked up
        // unchanged.
        switch (id)
        {
            case 60:
                id = 29;
                break;
            case 61:
                id = 30;
                break;
            case 62:
                id = 31;
                break;
            case 63:
                id = 32;
                break;
        }

        ShopCoordination _shopinfo = ShopCoordinationReader.Lookup(id);
        // AwardNum must have at least three ';' entries; the third is a "sprite,count" pair and
        // the first two are plain counts.
        string[] _contentType = _shopinfo.AwardType.Split(';');
        string[] _contentNum = _shopinfo.AwardNum.Split(';');

        DebugGame.Log("check np load " + _shopinfo.AwardType + " : " + _shopinfo.AwardNum);

        // Table rows 31 and 32 get frame suffix 5; all others get 4.
        transform.Find("levelGiftBag/bag/giftObj/back/prop/icon0").GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_raritybg, "bg_common_frame_0" + (id == 31 || id == 32 ? "5" : "4"));
        transform.Find("levelGiftBag/bag/giftObj/back/prop/icon0/Image").GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_card_head, _contentNum[2].Split(',')[0]);
        transform.Find("levelGiftBag/bag/giftObj/back/prop/icon0/number").GetComponent<MultiText>().text = _contentNum[2].Split(',')[1];
        transform.Find("levelGiftBag/bag/giftObj/back/prop/icon1/number").GetComponent<MultiText>().text = _contentNum[0];
        transform.Find("levelGiftBag/bag/giftObj/back/prop/icon2/number").GetComponent<MultiText>().text = _contentNum[1];


        transform.Find("levelGiftBag/bag/giftObj/back/name").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6320);
        transform.Find("levelGiftBag/bag/giftObj/back/price").GetComponent<MultiText>().text = ShopManager.Inst.GetShopPrice(ShopProp.Inst.newplayer_id, 0);


        // Listeners are cleared first because this method runs again on each refill; otherwise one
        // click would send several order requests.
        transform.Find("levelGiftBag/bag/giftObj/back").GetComponent<Button>().onClick.RemoveAllListeners();
        transform.Find("levelGiftBag/bag/giftObj/back").GetComponent<Button>().onClick.AddListener(() =>
        {

            ShopProp.Inst.GetOrderNum(curUIShopId, PayNewPlayerGitbag);

            SDKManager.inst.BuryThePoint(1242 + curUIShopId - 60);
        });

    }

  

    void Refresh_Newplaygiftbag()
    {

    }

    /// <summary>
    /// Callback given to GetOrderNum; it forwards the name and optional payload to DateHandle.
    /// </summary>
    void PayNewPlayerGitbag(string _name, string _payLoad = null)
    {
        DateHandle.Inst.PayNewPlayerGift(_name, _payLoad);
    }

    protected override void OnHide()
    {
        base.OnHide();

        if (isbuttonopen)
        {
            UIMainProp.Inst.OnClickButton(false);
            isbuttonopen = false;
        }

        ShopManager.Inst.OpenPopUpUI(ShopManager.PackEnum.newPlayer);
    }


}
