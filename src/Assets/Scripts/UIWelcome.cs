/*
 * Welcome-back window on the Loading layer: fixed labels are set once in OnLoad, while each show
 * refreshes the offline duration, the cap hours and the income from OfflineDate.Inst, the income
 * cast to int so 123.9 shows as +123. Both buttons end in GetEarnProfits, the double button only
 * inside the video ad callback. Show and hide call OnClickButton with true and false as a pair.
 */
using UnityEngine.UI;

/// <summary>
/// 欢迎回来：离线一段时间回到游戏时展示离线时长与离线收益(OfflineDate)，领取(看广告多得20%)后关闭
/// </summary>
public class UIWelcome : UIBase
{
    public override UILayer Layer { get { return UILayer.Loading; } }

    protected override void OnLoad()
    {
        GetComponent<Button>("MainTab/profitRecord/profitBag/doubleBtn").onClick.AddListener(() =>
        {
            SDKManager.inst.ShowVideoAD(() =>
            {
                //额度增加20%
                GetEarnProfits(1.2f);
            });
        });
        GetComponent<Button>("MainTab/profitRecord/profitBag/getBtu").onClick.AddListener(() =>
        {
            GetEarnProfits(1.0f);
        });

        GetComponent<MultiText>("MainTab/profitRecord/title").text = UIMainProp.Inst.GetLanguage(3302);
        GetComponent<Text>("MainTab/profitRecord/profitBag/text2").text = UIMainProp.Inst.GetLanguage(3301);
        GetComponent<MultiText>("MainTab/profitRecord/profitBag/getBtu/Text").text = UIMainProp.Inst.GetLanguage(4002);
        GetComponent<MultiText>("MainTab/profitRecord/profitBag/doubleBtn/Text").text = UIMainProp.Inst.GetLanguage(3304);
    }

    protected override void OnShow(params object[] paramObjects)
    {
        UIMainProp.Inst.OnClickButton(true);
        //离线时间(超过7天只显示"很久")
        if (OfflineDate.Inst.OffineSecs >= 604800)
        {
            // Taken when OffineSecs is at least 604800 = 7 × 24 × 3600 seconds, so exactly seven
            // days already gets the fixed text.
            GetComponent<Text>("MainTab/profitRecord/profitBag/Text").text = UIMainProp.Inst.GetLanguage(3305);
        }
        else
        {
            GetComponent<Text>("MainTab/profitRecord/profitBag/Text").text = UIMainProp.Inst.GetLanguage(3300) + PublicFunction.GetOffLineTime(OfflineDate.Inst.OffineSecs);
        }
        //封顶时间
        GetComponent<Text>("MainTab/profitRecord/profitBag/text3").text = string.Format(UIMainProp.Inst.GetLanguage(3303), OfflineDate.MaxH);
        //离线收益
        GetComponent<Text>("MainTab/profitRecord/profitBag/resources/valueBag/value").text = "+" + ((int)OfflineDate.Inst.OffMoney);
    }

    protected override void OnHide()
    {
        UIMainProp.Inst.OnClickButton(false);
        SoundManager.Inst.playNGClip(SoundEffect.GetReward, false);
    }

    private void GetEarnProfits(float _multiple)
    {
        // Claims with 1.0 from the plain button or 1.2 after the ad, then hides at once; OnHide
        // then plays the reward sound.
        OfflineDate.Inst.GetOffAward(_multiple);
        UIManager.Hide<UIWelcome>();
    }
}
