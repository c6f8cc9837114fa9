/*
 * Offline-earnings window on the loading layer: it shows how long the player was away, the hour
 * cap and the offline money, then collects it at 1.0x or, after a rewarded video, at 1.2x. Both
 * paths go through GetEarnProfits, which grants the reward and hides the window. OnHide plays the
 * reward sound, releases the main button state and writes the map data JSON, which OnShow also
 * writes.
 */
using UnityEngine.UI;

public class UITempCampWelcome : UIBase
{
    public override UILayer Layer { get { return UILayer.Loading; } }

    protected override void OnLoad()
    {
        GetComponent<Button>("MainTab/profitRecord/profitBag/doubleBtn").onClick.AddListener(() =>
        {
            // The 1.2 multiplier is applied only inside the video callback.
            SDKManager.inst.ShowVideoAD(() =>
            {
                //额度增加20%
                GetEarnProfits(1.2f);
            });
        });
        GetComponent<Button>("MainTab/profitRecord/profitBag/getBtu").onClick.AddListener(() =>
        {
            //额度不变
            GetEarnProfits(1.0f);
        });
        
        //多语言
        transform.Find("MainTab/profitRecord/title").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(3302);
        this.GetComponent<Text>("MainTab/profitRecord/profitBag/text2").text = UIMainProp.Inst.GetLanguage(3301);
        transform.Find("MainTab/profitRecord/profitBag/getBtu/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(4002);
        transform.Find("MainTab/profitRecord/profitBag/doubleBtn/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(3304);
    }
    protected override void OnShow(params object[] paramObjects)
    {
        ShowMoney();
        UIMainProp.Inst.OnClickButton(true);

        TempCampProp.Inst.WriteMapDataJson();
    }

    private void ShowMoney()
    {
        //离线时间
        if (TempCampProp.Inst.OffineSecs >= 604800)
        {
            this.GetComponent<Text>("MainTab/profitRecord/profitBag/Text").text = UIMainProp.Inst.GetLanguage(3305);
        }
        else
        {
            this.GetComponent<Text>("MainTab/profitRecord/profitBag/Text").text = UIMainProp.Inst.GetLanguage(3300) + PublicFunction.GetOffLineTime(TempCampProp.Inst.OffineSecs);
        }
        //离线奖励封顶时间
        this.GetComponent<Text>("MainTab/profitRecord/profitBag/text3").text = string.Format(UIMainProp.Inst.GetLanguage(3303), TempCampProp.Inst.MaxH);
        //离线奖励
        this.GetComponent<Text>("MainTab/profitRecord/profitBag/resources/valueBag/value").text = "+" + PublicFunction.GetBigDateBrief(LargeNumberCalculator.BigDatenumMulitfy(TempcampShop.Inst.IsVIP ? "2" : "1", TempCampProp.Inst.OffMoney, 3), ",", false, 6);
    }

    protected override void OnHide()
    {
        DebugGame.Log("获得奖励音效");
        SoundManager.Inst.playNGClip(SoundEffect.GetReward, false);
        base.OnHide();

        UIMainProp.Inst.OnClickButton(false);

        TempCampProp.Inst.WriteMapDataJson();
    }

    public void GetEarnProfits(float _multiple)
    {
        // The reward is granted before Hide, so OnHide's sound and JSON write follow the grant.
        TempCampProp.Inst.GetOffAward(_multiple);
        UIManager.Hide<UITempCampWelcome>();
    }

    protected override void OnFixedUpdate()
    {
    }
}
