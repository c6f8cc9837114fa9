/*
 * Offers the temporary-camp VIP gift pack, commodity 33, in one of two layouts: giftObjGame while
 * TempCampManage is in the Run state, giftObjMain otherwise. Both purchase buttons request an
 * order number with PostPayGiftBag as callback, record point 933 and close the window.
 * PostPayGiftBag posts the payment and reports pointID through the SDK once that post calls back.
 * OnShow fills price and prompt depending on VIP status and pauses a running game with
 * SuspendedStart; OnHide resumes it with SuspendedEnd if the game is still running.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UITempCampVipBuy : UIBase
{
    public override UILayer Layer { get { return UILayer.Message; } }
    private int pointID;
    private Transform giftObjGame;
    private Transform giftObjMain;

    protected override void OnLoad()
    {
        base.OnLoad();
        // A click on the root object, outside the panels, closes the window.
        transform.GetComponent<Button>().onClick.AddListener(() =>
        {
            UIManager.Hide<UITempCampVipBuy>();
        });

        giftObjGame = transform.Find("Main/giftObjGame");
        giftObjGame.Find("Title").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(6410);
        giftObjGame.Find("BuyButton").GetComponent<Button>().onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            // pointID is set to 33 inside the argument, before GetOrderNum runs, so PostPayGiftBag
            // later reads 33.
            ShopProp.Inst.GetOrderNum(pointID = 33, PostPayGiftBag);
            SDKManager.inst.BuryThePoint(933);
            // The window closes right after the request; the order result arrives later through
            // PostPayGiftBag, which uses only the pointID field.
            UIManager.Hide<UITempCampVipBuy>();
        });

        giftObjMain = transform.Find("Main/giftObjMain");
        giftObjMain.Find("back").GetComponent<Button>().onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            ShopProp.Inst.GetOrderNum(pointID = 33, PostPayGiftBag);
            SDKManager.inst.BuryThePoint(933);
            UIManager.Hide<UITempCampVipBuy>();
        });
        giftObjMain.Find("back/name").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6410);
        giftObjMain.Find("back/description").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6200);
        giftObjMain.Find("back/description1/MultiText").GetComponent<MultiText>().text = string.Format(UIMainProp.Inst.GetLanguage(6411), 6);
        giftObjMain.Find("back/description2/MultiText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6412);
        giftObjMain.Find("back/description3/MultiText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6413);
        giftObjMain.Find("back/description4/MultiText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6481);

    }

    protected override void OnShow(params object[] paramObjects)
    {
        base.OnShow(paramObjects);
        // Layout is chosen once per showing from the game state at that moment.
        bool _isFun = TempCampManage.Inst.GameState == ProcessStateAug.Run;
        giftObjGame.gameObject.SetActive(_isFun);
        giftObjMain.gameObject.SetActive(!_isFun);

        //支付价格
        if (!TempcampShop.Inst.IsVIP)
        {
            // The store price is preferred; null or whitespace falls back to TempCampGiftPack row
            // 1, e.g. Price 4.99 shows "4.99$".
            if (TempcampShop.Inst.GetCommodityPrices(33) != null && !string.IsNullOrWhiteSpace(TempcampShop.Inst.GetCommodityPrices(33)))
            {
                giftObjGame.Find("BuyButton/text").GetComponent<MultiText>().text = giftObjMain.Find("back/price").GetComponent<MultiText>().text = TempcampShop.Inst.GetCommodityPrices(33);
            }
            else
            {
                TempCampGiftPack _table = TempCampGiftPackReader.Lookup(1);
                giftObjGame.Find("BuyButton/text").GetComponent<MultiText>().text = giftObjMain.Find("back/price").GetComponent<MultiText>().text = _table.Price.ToString() + "$";
            }
            giftObjMain.Find("back/prompt").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6420);
        }
        else
        {
            giftObjGame.Find("BuyButton/text").GetComponent<MultiText>().text = giftObjMain.Find("back/price").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(10041);
            // Turning off the Button components stops both purchase clicks for a player who is
            // already VIP.
            giftObjGame.Find("BuyButton").GetComponent<Button>().enabled = false;
            giftObjMain.Find("back").GetComponent<Button>().enabled = false;

            giftObjMain.Find("back/prompt").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6510);
        }

        // Any non-empty parameter list selects the plain text; otherwise command point 4's
        // EffectNum is scaled by 100, e.g. 0.5 shows as 50.
        if (paramObjects != null && paramObjects.Length != 0)
        {
            //倍率
            giftObjGame.Find("BG/describe").GetComponent<MultiText>().text = string.Format(UIMainProp.Inst.GetLanguageStr(6480));
        }
        else
        {
            TempcampCommandPoint _table = TempcampCommandPointReader.Lookup(4);
            giftObjGame.Find("BG/describe").GetComponent<MultiText>().text = string.Format(UIMainProp.Inst.GetLanguageStr(6470), _table.EffectNum * 100);
        }
        //停止战斗
        if (_isFun)
            TempCampManage.Inst.SuspendedStart();
    }

    protected override void OnAttach(params object[] paramObjects)
    {
        base.OnAttach(paramObjects);
    }

    protected override void OnHide()
    {
        if (TempCampManage.Inst.GameState == ProcessStateAug.Run)
            TempCampManage.Inst.SuspendedEnd();
        base.OnHide();
    }

    private void PostPayGiftBag(string _name, string _payLoad)
    {
        // The lambda is a callback, so the point report is sent only when PostActivityPayRecharge
        // invokes it.
        DateHandle.Inst.PostActivityPayRecharge(_name, _payLoad, () =>
        {

            // Both lists hold six entries in matching order and are passed with pointID to
            // BuryThePoint.
            List<int> _point1 = new List<int>() { 33, 34, 35, 36, 37, 38 };
            List<int> _point2 = new List<int>() { 934, 938, 940, 942, 944, 946 };
            SDKManager.inst.BuryThePoint(pointID, _point1, _point2);
        });
    }
}
