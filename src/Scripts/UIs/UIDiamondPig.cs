/*
 * Drives the diamond pig screen. On load it looks up its child widgets once. On show it spawns the
 * pig animation, fills the progress bar, counters, buy button and price from DiamondPigProp, and
 * sends tracking data. While open it redraws when it receives UIDiamondPigEvent with state 0, and
 * it updates the countdown every fixed step. Hiding removes the animation, unsubscribes and
 * reverses the main UI changes made on show.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIDiamondPig : UIBase
{

    Transform spinePigDPrent;
    Scrollbar scrollbar;
    GameObject handleObj;
    MultiText Scheduletext;
    MultiText NumberText;
    Button getBtn;
    MultiText getBtnText;
    MultiText time;
    public override UILayer Layer => UILayer.Back;

    /// <summary>
    /// Every child is found by its hierarchy path, so a renamed or moved prefab child makes Find
    /// return null and the chained GetComponent call throw.
    /// </summary>
    protected override void OnLoad()
    {
        base.OnLoad();
        transform.Find("back").GetComponent<Button>().onClick.AddListener(() =>
        {
            UIManager.Hide<UIDiamondPig>();
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
        });
        transform.Find("back/TitleShow").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(10003);
        spinePigDPrent = transform.Find("bg/Image");
        transform.Find("bg/Title").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(13800);
        scrollbar = transform.Find("scrollbar").GetComponent<Scrollbar>();
        handleObj = scrollbar.transform.Find("Sliding Area/Handle").gameObject;
        Scheduletext = transform.Find("Scheduletext").GetComponent<MultiText>();
        NumberText = transform.Find("icon/MultiText").GetComponent<MultiText>();
        getBtn = transform.Find("getBtn").GetComponent<Button>();
        getBtn.onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            // The buy action is handed to DiamondPigProp; whether the button can be pressed is
            // decided in RefreshDisplayData.
            DiamondPigProp.Inst.SuperPigBuyClick();
        });
        getBtnText = getBtn.transform.Find("text").GetComponent<MultiText>();

        time = transform.Find("TimebgImage/Time").GetComponent<MultiText>();
        // This sets the raw, unformatted string; RefreshDisplayData later replaces it with the
        // formatted version.
        transform.Find("MultiText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(13801);
    }

    protected override void OnAttach(object[] paramObjects)
    {
        base.OnAttach(paramObjects);
        GlobalNotifier.Attach(EventProp.UIDiamondPigEvent.Name, OnPropChange);
    }

    protected override void OnShow(object[] paramObjects)
    {
        // This is paired with the notification in OnHide, which sends the same event with true
        // instead of false.
        GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event(UI_TYPE.Effect, false));
        UIMainProp.Inst.OnClickButton(true);
        base.OnShow(paramObjects);
        ControlPigTab(true);
        RefreshDisplayData();
        DiamondPigProp.Inst.isHint = false;
        // State 0 is the value OnPropChange treats as a refresh request, so any listener redraws
        // after the hint flag is cleared.
        GlobalNotifier.Notify(EventProp.UIDiamondPigEvent.Name, new EventProp.UIDiamondPigEvent(0));
        #region 打点
        // The two lists hold fourteen entries each and are passed together with the current shop
        // id.
        List<int> triggerData = new List<int>()
        {
            46,
            47,
            48,
            49,
            50,
            51,
            52,
            53,
            54,
            55,
            56,
            57,
            58,
            59,
        };
        List<int> buyData = new List<int>()
        {
            1300,
            1301,
            1302,
            1303,
            1304,
            1305,
            1306,
            1307,
            1308,
            1309,
            1310,
            1311,
            1312,
            1313,
        };

        SDKManager.inst.BuryThePoint(DiamondPigProp.Inst.CurrentShopID, triggerData, buyData);

        #endregion
    }
    protected override void OnFixedUpdate()
    {
        base.OnFixedUpdate();
        // Runs on every fixed step, so the countdown text follows the remaining time.
        RefreshTime();
    }
    protected override void OnHide()
    {
        base.OnHide();
        ControlPigTab(false);
        // Unsubscribing here stops event-driven redraws while the screen is hidden.
        GlobalNotifier.Detach(EventProp.UIDiamondPigEvent.Name, OnPropChange);
        UIMainProp.Inst.OnClickButton(false);
        GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event(UI_TYPE.Effect, true));
    }
    void OnPropChange(NotifyEvent obj)
    {
        // Events of other types cast to null and are ignored, as are states other than 0.
        EventProp.UIDiamondPigEvent e = obj as EventProp.UIDiamondPigEvent;
        if (e != null)
        {
            if (e.state == 0)
            {
                RefreshDisplayData();
            }
        }
    }

    /// <summary>
    /// 控制钻石猪Tab的播放与销毁
    /// </summary>
    public void ControlPigTab(bool _isOpen)
    {
        // Opening creates a new instance on every call; closing removes only the child named
        // spinePigD.
        if (_isOpen)
        {
            GameObject obj = GameProp.Inst.ABCreatObj("spinePigD", ABProjectEnum.resource_prefab_other);
            obj.transform.SetParent(spinePigDPrent);
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = Vector3.zero;
        }
        else
        {
            Transform tsf = spinePigDPrent.transform.Find("spinePigD");
            // If no child with that name exists, nothing is destroyed.
            if (tsf != null)
                GameObject.Destroy(tsf.gameObject);
        }
    }
    #region 刷新 相关显示数据

    void RefreshDisplayData()
    {
        // At zero progress the bar keeps its previous size but its handle is hidden.
        if (DiamondPigProp.Inst.CurrentSchedule > 0)
            scrollbar.size = DiamondPigProp.Inst.Schedule;
        handleObj.gameObject.SetActive(DiamondPigProp.Inst.CurrentSchedule > 0);
        // The target count is parsed and reprinted, so an AwardNum of "0500" with 120 diamonds
        // shows 120/500; a non-numeric AwardNum throws here.
        Scheduletext.text = DiamondPigProp.Inst.CurrentDiamond.ToString() + "/" + (int.Parse(DiamondPigProp.Inst.CurrentShopCoordination.AwardNum)).ToString();
        NumberText.text = DiamondPigProp.Inst.CurrentShopCoordination.AwardNum;
        getBtn.interactable = DiamondPigProp.Inst.IsCanBuy;
        getBtn.transform.Find("close").gameObject.SetActive(!DiamondPigProp.Inst.IsCanBuy);
        getBtnText.text = ShopManager.Inst.GetShopPrice(DiamondPigProp.Inst.CurrentShopID);
        // The timer panel appears only while time remains and the pig can be bought.
        time.transform.parent.gameObject.SetActive(DiamondPigProp.Inst.RemainTime > 0 && DiamondPigProp.Inst.IsCanBuy);
        transform.Find("MultiText").GetComponent<MultiText>().text = string.Format(UIMainProp.Inst.GetLanguageStr(13801), DiamondPigProp.Inst.ScheduleMax, DiamondPigProp.Inst.CurrentShopCoordination.AwardNum);


    }

    /// <summary>
    /// 刷新倒计时
    /// </summary>
    void RefreshTime()
    {
        // Once the remaining time is zero or less, the label keeps the last text written to it.
        if (DiamondPigProp.Inst.RemainTime > 0)
        {
            time.text = DiamondPigProp.Inst.GetCountDown();
        }
    }

    #endregion
}
