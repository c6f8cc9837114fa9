/*
 * Shows the first-purchase reward panel, filling its labels from language IDs and its reward slots
 * from shop coordination entry 4. OnShow picks which one of the buy, claim or disabled button is
 * visible from FirstRewardProp's reward state. Closing, buying and claiming all hide the panel,
 * and OnHide releases the main UI click state and asks ShopManager for the first-pack popup.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIFirstReward : UIBase
{
    public override UILayer Layer => UILayer.Message;

    protected override void OnLoad()
    {
        GetComponent<MultiText>("CLAIM NOW").text = UIMainProp.Inst.GetLanguage(13751);
        GetComponent<MultiText>("First gift txt").text = UIMainProp.Inst.GetLanguage(13750);
        GetComponent<MultiText>("BuyBtn/buytxt").text = UIMainProp.Inst.GetLanguage(3206);
        // Tapping the background only closes the panel.
        GetComponent<UnityEngine.UI.Button>("bg").onClick.AddListener(()=> { UIManager.Hide<UIFirstReward>(); SoundManager.Inst.PlayButton(SoundEffect.ButtonClick); });
        GetComponent<UnityEngine.UI.Button>("BuyBtn").onClick.AddListener(()=> 
        {
            UIManager.Hide<UIFirstReward>();
            UIManager.Show<UIShop>();
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            // Buying closes this panel before opening the shop, then reports event point 1232
            // through the SDK.
            SDKManager.inst.BuryThePoint(1232);
        });
        GetComponent<UnityEngine.UI.Button>("getBtn").onClick.AddListener(() => { GetRward(); SoundManager.Inst.PlayButton(SoundEffect.ButtonClick); });
        // This button is only a shown state and is never clickable.
        GetComponent<UnityEngine.UI.Button>("rewardBtn").interactable = false;
        GetComponent<MultiText>("getBtn/buytxt").text = UIMainProp.Inst.GetLanguage(560);
        GetComponent<MultiText>("rewardBtn/buytxt").text = UIMainProp.Inst.GetLanguage(10041);


        // AwardNum is read as three ';'-separated fields: a label, an amount and a ','-separated
        // list whose first item names the head sprite.
        string[] shopcoordination = ShopCoordinationReader.Lookup(4).AwardNum.Split(";");
        string[] headIcon = shopcoordination[2].Split(",");
        GetComponent<MultiText>("icon/ShopRoot/2/MultiText").text = shopcoordination[0];
        // Amounts of 1000 or more are shortened with integer division, so 2500 shows as "2K".
        if(int.Parse(shopcoordination[1])>=1000)
        {
            int num = int.Parse(shopcoordination[1]) / 1000;
            GetComponent<MultiText>("icon/ShopRoot/3/MultiText").text = num.ToString() + "K";
        }
        else
        {
            GetComponent<MultiText>("icon/ShopRoot/3/MultiText").text = shopcoordination[1];
        }
        GetComponent<Image>("icon/ShopRoot/1/headside/HeadIamge").sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_card_head, headIcon[0]);
    }

    protected override void OnShow(params object[] paramObjects)
    {
        UIMainProp.Inst.OnClickButton(true);
        // State 0 shows buy, 1 shows the disabled button, 2 shows claim; any other value leaves
        // the buttons as they were.
        RefreshBtn(FirstRewardProp.Inst.rewardState);
    }

    private void RefreshBtn(int _ID)
    {
        if (_ID == 0)
        {//购买
            GetComponent<UnityEngine.UI.Button>("BuyBtn").gameObject.SetActive(true);
            GetComponent<UnityEngine.UI.Button>("getBtn").gameObject.SetActive(false);
            GetComponent<UnityEngine.UI.Button>("rewardBtn").gameObject.SetActive(false);
        }
        else if (_ID == 1)
        {//领取
            GetComponent<UnityEngine.UI.Button>("BuyBtn").gameObject.SetActive(false);
            GetComponent<UnityEngine.UI.Button>("getBtn").gameObject.SetActive(false);
            GetComponent<UnityEngine.UI.Button>("rewardBtn").gameObject.SetActive(true);
        }
        else if (_ID == 2)
        {//礼包
            GetComponent<UnityEngine.UI.Button>("BuyBtn").gameObject.SetActive(false);
            GetComponent<UnityEngine.UI.Button>("getBtn").gameObject.SetActive(true);
            GetComponent<UnityEngine.UI.Button>("rewardBtn").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// The panel is hidden before the award is granted, and event point 1233 is reported through
    /// the once-only SDK call.
    /// </summary>
    private void GetRward()
    {
        UIManager.Hide<UIFirstReward>();
        SDKManager.inst.BuryThePointOnce(1233);
        ShopManager.Inst.FirstBuyAward();
    }
    protected override void OnHide()
    {
        UIMainProp.Inst.OnClickButton(false);
        gameObject.SetActive(false);
        // Any hide path ends by asking ShopManager to open the first-pack popup.
        ShopManager.Inst.OpenPopUpUI(ShopManager.PackEnum.firstPack);
    }
}
