/*
 * Drives a three-tab technology screen: tab 1 shows science technology points and their output,
 * tab 2 shows gene debris, and tab 3 runs timed upgrades in two slots. The int interfaceIndex
 * picks which per-tab dictionaries and panels are in use. OnLoad resolves child objects by path
 * and wires their buttons; OnShow opens a tab and attaches three GlobalNotifier handlers that
 * OnHide detaches. On first visit a tab builds its TechObjItem and TechPreItem entries from
 * ScienceManage data, and later visits refresh them; either way the first entry in prerequisite
 * order is then selected so the detail panel shows it. Event handlers and the fixed update repaint
 * levels, currency counts, detail panels and slot countdowns as ScienceManage reports changes.
 */
using System;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class UITechnology : UIBase
{
    private Transform mainTab;
    
    // 科技点信息
    private GameObject         Title;
    /// <summary>
    /// Two currency icons share one number label: the plain icon is shown on tab 1 and the G icon
    /// on tab 2, and OpenSCIENCE/OpenVIRUS swap them.
    /// </summary>
    private GameObject         ScienceTechnology_Icon;
    private GameObject         ScienceTechnology_IconG;
    private MultiText          ScienceTechnology_Number;
    /// <summary>
    /// Popup shown only while one of the two currency icons is held down; its text comes from
    /// OpenDescription.
    /// </summary>
    private GameObject         ScienceTechnology_description;
    private MultiText          ScienceTechnology_descriptionText;

    
    private MultiText            outPutTimeName;
    private MultiText            outPutTime;
    private MultiText            geneDebrisoutPut;
    
    private Button title_tipBtn;
    
    // 主体区域
    private Transform        SCIENCE_Main;
    /// <summary>
    /// Shows unclaimed points against their cap as "current/max", filled by UpdateOutputValueValue.
    /// </summary>
    private MultiText        outputValue_Value;
    private Button           outputValue_upBtn;
    private Button           claimBtn;

    /// <summary>
    /// Each techBagN is the scrollable item list for tab N; its Content child is the parent for the
    /// TechPreItem group rows built in Load_SingleTechBag.
    /// </summary>
    private Transform techBag1;
    private Transform techBag1Content;
    private Transform techBag2; 
    private Transform techBag2Content; 
    /// <summary>
    /// Single detail panel shared by tabs 1 and 2; Refresh_SingleMainTech fills it for the selected
    /// item.
    /// </summary>
    private Transform BgItemOne;
    private Image     BgItemOne_icon;
    private MultiText BgItemOne_name;
    private MultiText BgItemOne_lv;
    private MultiText BgItemOne_des;
    private Button    BgItemOne_upgradeBtn;
    private MultiText BgItemOne_upgradeBtn_value;

    private Transform techBag3;
    private Transform techBag3Content;
    /// <summary>
    /// Detail area for tab 3, with two slots: Twoitem1 is fed from UnlockSTId(0) and Twoitem2 from
    /// UnlockSTId(1).
    /// </summary>
    private Transform BgItemTwo;
    private Transform Twoitem1;
    private Image     Twoitem1_icon;
    private MultiText Twoitem1_name;
    private MultiText Twoitem1_lv;
    private MultiText Twoitem1_des;
    private Button    TwoItem1_upgradeBtn;
    private MultiText TwoItem1_upgradeBtn_Time;
    private MultiText TwoItem1_upgradeBtn_value;

    /// <summary>
    /// Shown in place of the upgrade button while slot one's timed upgrade is still running;
    /// Update_UpCountdown rewrites its Time label.
    /// </summary>
    private Transform TwoItem1_UPGRADINGBtn;
    private MultiText TwoItem1_UPGRADINGBtn_text;
    private MultiText TwoItem1_UPGRADINGBtn_Time;

    private Transform Twoitem2;
    private Image     Twoitem2_icon;
    /// <summary>
    /// Slot two has three looks: locked (this icon plus the unlock button), filled (Twoitem2_One
    /// and upgrade or upgrading button), and unlocked but empty (everything hidden).
    /// </summary>
    private Transform Twoitem2_lock;
    private GameObject Twoitem2_One;
    private MultiText Twoitem2_lockText;
    private MultiText Twoitem2_name;
    private MultiText Twoitem2_lv;
    private MultiText Twoitem2_des;
    private Button    TwoItem2_upgradeBtn;
    private MultiText TwoItem2_upgradeBtn_Time;
    private MultiText TwoItem2_upgradeBtn_value;

    private Transform TwoItem2_UPGRADINGBtn;
    private MultiText TwoItem2_UPGRADINGBtn_text;
    private MultiText TwoItem2_UPGRADINGBtn_Time;

    private Button    TwoItem2_UNLOCKBtn;
    private MultiText TwoItem2_UNLOCKBtn_text;
    private MultiText TwoItem2_UNLOCKBtn_value;

    /// <summary>
    /// Each tab has its own total-level label pair, and UpdateTotalLvText writes only the pair for
    /// the current tab.
    /// </summary>
    private MultiText totalDescribeOneText;
    private MultiText totalLvOneText;
    private MultiText totalDescribeTwoText;
    private MultiText totalLvTwoText;
    private MultiText totalDescribeThreeText;
    private MultiText totalLvThreeText;

    // BOTTOM MENU
    private Transform tech1;
    private Transform tech2;
    /// <summary>
    /// Each locked tab button sits beside its open twin; the Refresh...UnlockState methods keep
    /// exactly one of the two visible.
    /// </summary>
    private Transform tech2Lock;
    private Transform tech3;    
    private Transform tech3Lock;
    private Button backBtn;
    
    // BUY:
    private Transform buySTOutput;
    private MultiText buySTOutput_Title;
    private Transform buySTOutput_Capacity;
    private Transform buySTOutput_Output;
    private Button buySTOutput_CancelBut;
    private Button buySTOutput_ConFirmBut;
    private MultiText buySTOutput_PriceNumber;

    /// <summary>
    /// Items of tabs 1, 2 and 3, keyed by ScienceHall ID; an empty dictionary tells OpenTech that
    /// the tab has not been built yet.
    /// </summary>
    private Dictionary<int, TechObjItem> techItemDicOne   = new Dictionary<int, TechObjItem>();
    private Dictionary<int, TechObjItem> techItemDicTwo   = new Dictionary<int, TechObjItem>();
    private Dictionary<int, TechObjItem> techItemDicThree = new Dictionary<int, TechObjItem>();

    /// <summary>
    /// Group rows of each tab, keyed by the group key from GetScienceTypePre; Refresh_SingleTechBag
    /// refreshes the row whose key equals the tab's current type level.
    /// </summary>
    private Dictionary<int, TechPreItem> techPreItemDicOne   = new Dictionary<int, TechPreItem>();
    private Dictionary<int, TechPreItem> techPreItemDicTwo   = new Dictionary<int, TechPreItem>();
    private Dictionary<int, TechPreItem> techPreItemDicThree = new Dictionary<int, TechPreItem>();

    /// <summary>
    /// Current tab, 1 to 3; it picks the dictionaries, the bag content and the panels for most
    /// methods below.
    /// </summary>
    private int interfaceIndex;
    /// <summary>
    /// ID of the item last shown in a detail panel, reused when events ask for that panel to be
    /// repainted.
    /// </summary>
    private int sTechnologyId;
    public override UILayer Layer => UILayer.Back;

    /// <summary>
    /// Maps a tab number to its item dictionary; any value other than 2 or 3 falls back to the tab
    /// 1 dictionary, so an interfaceIndex of 0 reads tab 1 data.
    /// </summary>
    private Dictionary<int, TechObjItem> GetTechItemDic(int _type)
    {
        Dictionary<int, TechObjItem> techObjItems = techItemDicOne;
        switch (_type)
        {
            case 1:
                techObjItems = techItemDicOne;
                break;
            case 2:
                techObjItems = techItemDicTwo;
                break;
            case 3:
                techObjItems = techItemDicThree;
                break;
            default:
                break;
        }
        return techObjItems;
    }
    
    /// <summary>
    /// Same mapping as GetTechItemDic for the group-row dictionaries, with the same fallback to tab
    /// 1.
    /// </summary>
    private Dictionary<int, TechPreItem> GetTechPreItemDic(int _type)
    {
        Dictionary<int, TechPreItem> techObjItems = techPreItemDicOne;
        switch (_type)
        {
            case 1:
                techObjItems = techPreItemDicOne;
                break;
            case 2:
                techObjItems = techPreItemDicTwo;
                break;
            case 3:
                techObjItems = techPreItemDicThree;
                break;
            default:
                break;
        }
        return techObjItems;
    }
    
    /// <summary>
    /// Runs once per load: it looks up every widget by hierarchy path, sets fixed localized labels
    /// and attaches click handlers. A renamed child in the prefab makes Find return null, and the
    /// chained GetComponent call then fails.
    /// </summary>
    protected override void OnLoad()
    {
        mainTab = transform.Find("MainTab");
        
        Title = mainTab.Find("Title").gameObject;
        ScienceTechnology_Icon = mainTab.Find("Title/ScienceTechnology/icon").gameObject;
        
        // The first action passed to SetDUAction fills and shows the description popup and the
        // second hides it, so the text stays up only while the icon is held.
        ButtonDUCheck iconbuttonDucheck = ScienceTechnology_Icon.AddComponent<ButtonDUCheck>();
        iconbuttonDucheck.SetDUAction(() => { OpenDescription(0); }, () => { ScienceTechnology_description.gameObject.SetActive(false); }, false);

        ScienceTechnology_IconG = mainTab.Find("Title/ScienceTechnology/iconG").gameObject;
        
        ButtonDUCheck iconGbuttonDucheck = ScienceTechnology_IconG.AddComponent<ButtonDUCheck>();
        iconGbuttonDucheck.SetDUAction(() => { OpenDescription(1); }, () => { ScienceTechnology_description.gameObject.SetActive(false); }, false);

        ScienceTechnology_Number = mainTab.Find("Title/ScienceTechnology/number").GetComponent<MultiText>();
        ScienceTechnology_description = mainTab.Find("Title/ScienceTechnology/description").gameObject;
        ScienceTechnology_descriptionText = mainTab.Find("Title/ScienceTechnology/description/text").GetComponent<MultiText>();

        outPutTimeName = mainTab.Find("Title/outPutTimeName").GetComponent<MultiText>();
        outPutTimeName.text = UIMainProp.Inst.GetLanguage(556);
        outPutTime = mainTab.Find("Title/outPutTime").GetComponent<MultiText>();
        geneDebrisoutPut = mainTab.Find("Title/geneDebrisoutPut").GetComponent<MultiText>();
        geneDebrisoutPut.text = UIMainProp.Inst.GetLanguage(700);

        title_tipBtn = transform.Find("MainTab/Title/tipBtn").GetComponent<Button>();

        SCIENCE_Main      = mainTab.Find("Main");
        outputValue_Value = SCIENCE_Main.Find("outputValue/value").GetComponent<MultiText>();
        outputValue_upBtn = SCIENCE_Main.Find("outputValue/upBtn").GetComponent<Button>();
        outputValue_upBtn.onClick.AddListener(Click_UpBtn);
        claimBtn = SCIENCE_Main.Find("claimBtn").GetComponent<Button>();
        claimBtn.transform.Find("MultiText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(560);
        // Sends the claim request and repaints the current tab's items right away from whatever
        // ScienceManage holds at that moment.
        claimBtn.onClick.AddListener(() =>
        {
            ScienceManage.Inst.ReceiveScienceTechnologyPointRequest();
            Refresh_SingleTechBag();
        });
        
        techBag1 = mainTab.Find("TechContent/Bags/techBag1");
        techBag1Content = techBag1.Find("bag/Viewport/Content");
        techBag2 = mainTab.Find("TechContent/Bags/techBag2");
        techBag2Content = techBag2.Find("bag/Viewport/Content");
        techBag3 = mainTab.Find("TechContent/Bags/techBag3");
        techBag3Content = techBag3.Find("bag/Viewport/Content");

        BgItemOne         = mainTab.Find("Main_Detail/BgItemOne");
        BgItemOne_icon    = BgItemOne.Find("Bg/iconBG/icon").GetComponent<Image>();
        BgItemOne_name    = BgItemOne.Find("attrBag/name").GetComponent<MultiText>();
        BgItemOne_lv      = BgItemOne.Find("attrBag/lv").GetComponent<MultiText>();
        BgItemOne_des     = BgItemOne.Find("attrBag/des").GetComponent<MultiText>();
        BgItemOne_upgradeBtn = BgItemOne.Find("upgradeBtn").GetComponent<Button>();
        BgItemOne.Find("upgradeBtn/text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(250);

        BgItemOne_upgradeBtn_value = BgItemOne.Find("upgradeBtn/cost/value").GetComponent<MultiText>();

        BgItemTwo = mainTab.Find("Main_Detail/BgItemTwo");

        Twoitem1           = BgItemTwo.Find("item1");
        Twoitem1_icon      = Twoitem1.Find("iconBG/icon").GetComponent<Image>();
        Twoitem1_name      = Twoitem1.Find("attrBag/name").GetComponent<MultiText>();
        Twoitem1_lv        = Twoitem1.Find("attrBag/lv").GetComponent<MultiText>();
        Twoitem1_des       = Twoitem1.Find("attrBag/des").GetComponent<MultiText>();
        TwoItem1_upgradeBtn        = Twoitem1.Find("upgradeBtn").GetComponent<Button>();
        TwoItem1_upgradeBtn_Time = Twoitem1.Find("upgradeBtn/Time").GetComponent<MultiText>();
        TwoItem1_upgradeBtn_value  = Twoitem1.Find("upgradeBtn/text").GetComponent<MultiText>();
        TwoItem1_upgradeBtn_value.text = UIMainProp.Inst.GetLanguage(250);
        
        TwoItem1_UPGRADINGBtn = Twoitem1.Find("UPGRADINGBtn");
        TwoItem1_UPGRADINGBtn_text = Twoitem1.Find("UPGRADINGBtn/text").GetComponent<MultiText>();
        TwoItem1_UPGRADINGBtn_text.text = UIMainProp.Inst.GetLanguage(702);
        TwoItem1_UPGRADINGBtn_Time = Twoitem1.Find("UPGRADINGBtn/Time").GetComponent<MultiText>();

        Twoitem2           = BgItemTwo.Find("item2");
        // Slot two is shown only when MainProp.Inst.IS_PAY is set; otherwise it stays hidden
        // whatever UpdateTechBagThreeTwoitemTwo later sets on its children.
        Twoitem2.gameObject.SetActive(MainProp.Inst.IS_PAY);
        Twoitem2_One           = Twoitem2.Find("attrBag/One").gameObject;
        Twoitem2_lockText  = Twoitem2.Find("attrBag/lockText").GetComponent<MultiText>();
        Twoitem2_lockText.text = UIMainProp.Inst.GetLanguage(704);
        Twoitem2_icon      = Twoitem2.Find("iconBG/icon").GetComponent<Image>();
        Twoitem2_lock      = Twoitem2.Find("iconBG/lock");
        Twoitem2_name      = Twoitem2.Find("attrBag/One/name").GetComponent<MultiText>();
        Twoitem2_lv        = Twoitem2.Find("attrBag/One/lv").GetComponent<MultiText>();
        Twoitem2_des       = Twoitem2.Find("attrBag/One/des").GetComponent<MultiText>();
        TwoItem2_upgradeBtn        = Twoitem2.Find("upgradeBtn").GetComponent<Button>();
        TwoItem2_upgradeBtn_Time = Twoitem2.Find("upgradeBtn/Time").GetComponent<MultiText>();
        TwoItem2_upgradeBtn_value  = Twoitem2.Find("upgradeBtn/text").GetComponent<MultiText>();
        TwoItem2_upgradeBtn_value.text = UIMainProp.Inst.GetLanguage(250);

        TwoItem2_UPGRADINGBtn = Twoitem2.Find("UPGRADINGBtn");
        TwoItem2_UPGRADINGBtn_text = Twoitem2.Find("UPGRADINGBtn/text").GetComponent<MultiText>();
        TwoItem2_UPGRADINGBtn_text.text = UIMainProp.Inst.GetLanguage(702);
        TwoItem2_UPGRADINGBtn_Time = Twoitem2.Find("UPGRADINGBtn/Time").GetComponent<MultiText>();

        TwoItem2_UNLOCKBtn = Twoitem2.Find("UNLOCKBtn").GetComponent<Button>();
        // Closes this screen first and then, when IS_PAY is set, opens the month card screen;
        // without IS_PAY the click only closes the screen.
        TwoItem2_UNLOCKBtn.onClick.AddListener(() =>
        {
            UIManager.Hide<UITechnology>();
            if (MainProp.Inst.IS_PAY)
            {
                UIManager.Show<UIMonthCard>();
            }
        });
        TwoItem2_UNLOCKBtn_text = Twoitem2.Find("UNLOCKBtn/text").GetComponent<MultiText>();
        TwoItem2_UNLOCKBtn_text.text = UIMainProp.Inst.GetLanguage(10035);
        TwoItem2_UNLOCKBtn_value = Twoitem2.Find("UNLOCKBtn/cost/value").GetComponent<MultiText>();

        totalDescribeOneText = techBag1Content.Find("totalLv/totalLvInfo/describe").GetComponent<MultiText>();
        totalLvOneText = techBag1Content.Find("totalLv/totalLvInfo/Lv").GetComponent<MultiText>();
        totalDescribeTwoText = techBag2Content.Find("totalLv/totalLvInfo/describe").GetComponent<MultiText>();
        totalLvTwoText = techBag2Content.Find("totalLv/totalLvInfo/Lv").GetComponent<MultiText>();
        totalDescribeThreeText = techBag3Content.Find("totalLv/totalLvInfo/describe").GetComponent<MultiText>();
        totalLvThreeText = techBag3Content.Find("totalLv/totalLvInfo/Lv").GetComponent<MultiText>();

        // Each tab button holds two name labels with the same text; SetButtonState shows NameOne
        // when the tab is active and NameTwo when it is not.
        tech1 = mainTab.Find("Btns/tech1");
        tech1.GetComponent<Button>().onClick.AddListener(() => { OpenTech(1); });
        tech1.Find("NameOne").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(551);
        tech1.Find("NameTwo").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(551);
        tech2 = mainTab.Find("Btns/tech2");
        tech2.GetComponent<Button>().onClick.AddListener(() => { OpenTech(2); }); 
        tech2.Find("NameOne").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(552);
        tech2.Find("NameTwo").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(552);
        tech2Lock = mainTab.Find("Btns/tech2Lock");
        tech2Lock.GetComponent<Button>().onClick.AddListener(()=>
        {
            ShowSTTwoUnlock();
        });
        tech2Lock.Find("NameTwo").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(552);
        tech3 = mainTab.Find("Btns/tech3");
        tech3.GetComponent<Button>().onClick.AddListener(() => { OpenTech(3); });
        tech3.Find("NameOne").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(553);
        tech3.Find("NameTwo").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(553);
        
        tech3Lock = mainTab.Find("Btns/tech3Lock");
        tech3Lock.GetComponent<Button>().onClick.AddListener(()=>
        {
            ShowSTThreeUnlock();
        });
        tech3Lock.Find("NameTwo").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(553);

        backBtn = mainTab.Find("Btns/backBtn").GetComponent<Button>();
        // The back button goes through OnHide, so the notifier handlers are detached before
        // UIManager hides the screen.
        backBtn.onClick.AddListener(OnHide);

        // BUY:
        buySTOutput = transform.Find("BuySTOutput");

        buySTOutput_Title = buySTOutput.Find("BG/Title").GetComponent<MultiText>();
        buySTOutput_Title.text = UIMainProp.Inst.GetLanguageStr(404);
        buySTOutput_Capacity = buySTOutput.Find("BG/main/bg/Capacity");
        buySTOutput_Output        = buySTOutput.Find("BG/main/bg/Output");


        buySTOutput_CancelBut = buySTOutput.Find("BG/CancelButton").GetComponent<Button>();
        buySTOutput_CancelBut.transform.Find("Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(407);
        buySTOutput_CancelBut.onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            buySTOutput.gameObject.SetActive(false);
        });
        buySTOutput_ConFirmBut = buySTOutput.Find("BG/ConFirmButton").GetComponent<Button>();
        buySTOutput_ConFirmBut.transform.Find("Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(250);
        // Confirming asks ScienceManage to raise the tab 1 output level and closes the popup; the
        // values are repainted later when the UITechnology event with typeID 1 reaches
        // MessageProcessing.
        buySTOutput_ConFirmBut.onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            ScienceManage.Inst.ScienceTechnologyTypeOneUp();
            buySTOutput.gameObject.SetActive(false);
        });
        buySTOutput_PriceNumber = buySTOutput.Find("BG/price/priceNumber").GetComponent<MultiText>();
        
    }

    /// <summary>
    /// The first parameter, if given, must print as an integer tab number; 0 and a missing
    /// parameter both open tab 1. For example Show with "3" opens tab 3, and with 0 opens tab 1.
    /// </summary>
    protected override void OnShow(params object[] paramObjects)
    {
        SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
        // Offline output is applied before OpenTech so that the first repaint already includes it.
        ScienceManage.Inst.OffLineOutput();
        UIMainProp.Inst.OnClickButton(true);
        
        int index = 1;
        if (paramObjects!=null && paramObjects.Length > 0)
        {
            index = int.Parse(paramObjects[0].ToString());
        }
        if (index == 0)
        {
            index = 1;
        }
        OpenTech(index);
        GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event(TopBarType.SCIENCE_TOP_BAR,false));
        GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event(UIMainOrder.FREE_TO));
        // These three Attach calls are paired with the Detach calls in OnHide; showing the screen
        // again without hiding it in between would attach the same handlers a second time.
        GlobalNotifier.Attach(EventProp.UIScienceUpEvent.Name, UpdateNotification);
        GlobalNotifier.Attach(EventProp.UIScienceAndGeneDebrisEvent.Name, UpdateScienceAndGeneDebris);
        GlobalNotifier.Attach(EventProp.UITechnologyEvent.Name, MessageProcessing);
        RefreshSTTwoUnlockState();
        RefreshSTThreeUnlockState();
        Callback_UpBtn();
    }
    
    /// <summary>
    /// Handles UITechnology events: typeID 1 repaints the output block and the up button, typeID 2
    /// adds a click handler to the tab 2 lock button, and typeID 3 shows the guide parts of that
    /// button when scienceId is non-zero and hides them when it is 0.
    /// </summary>
    private void MessageProcessing(NotifyEvent obj)
    {
        EventProp.UITechnologyEvent specObj = obj as EventProp.UITechnologyEvent;
        if (specObj != null)
        {
            switch (specObj.typeID)
            {
                case 1:
                    Callback_UpBtn();
                    break;
                case 2:
                    tech2Lock.GetComponent<Button>().onClick.AddListener(() =>
                    {
                        ShowSTTwoUnlock();
                    });
                    break;
                case 3:
                    Refresh_Guide(specObj.scienceId == 0 ? false : true);
                    break;
            }
        }
    }
    
    protected override void OnHide()
    {
        UIMainProp.Inst.OnClickButton(false);
        GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name,
            new EventProp.Refresh_UIMain2Event(TopBarType.SCIENCE_TOP_BAR, true));
        GlobalNotifier.Detach(EventProp.UIScienceUpEvent.Name, UpdateNotification);
        GlobalNotifier.Detach(EventProp.UIScienceAndGeneDebrisEvent.Name, UpdateScienceAndGeneDebris);
        GlobalNotifier.Detach(EventProp.UITechnologyEvent.Name, MessageProcessing);
        UIManager.Hide<UITechnology>();
    }
    /// <summary>
    /// Each fixed tick updates the two slot countdowns and calls Update on every item of the
    /// current tab only; items of hidden tabs are not updated.
    /// </summary>
    protected override void OnFixedUpdate()
    {
        Update_UpCountdown();
        Update_ScienceTechPointOutputCountdown();
        Dictionary<int, TechObjItem> item = GetTechItemDic(interfaceIndex);
        foreach (TechObjItem _techObjItem in item.Values)
        {
            _techObjItem.Update();
        }
    }

    //科技界面
    private void OpenTech(int _index)
    {
        interfaceIndex = _index;
        if (GetTechItemDic(interfaceIndex).Count == 0)
        {
            Load_SingleTechBag();
        }
        else
        {
            Refresh_SingleTechBag();
        }

        // Sorting here matches the order Load_SingleTechBag uses, so the item selected by default
        // is the one with the lowest prerequisite, and the lowest ID among ties.
        ScienceHall[] sciences = SciencesReorder(ScienceManage.Inst.GetScienceType(interfaceIndex));
        switch (_index)
        {
            // Within each case the panels are hidden before the new one is shown, because
            // OpenSCIENCE and OpenVIRUS both toggle Title and BgItemOne; in the reverse order, tab
            // 2 would end with those shared objects hidden.
            case 1:
                OpenVIRUS(false);
                OpenGENE(false);
                OpenSCIENCE(true);
                TechObjItemClick(sciences[0].ID);
                break;
            case 2:
                OpenGENE(false);
                OpenSCIENCE(false);
                OpenVIRUS(true);
                TechObjItemClick(sciences[0].ID);
                break;
            case 3:
                OpenSCIENCE(false);
                OpenVIRUS(false);
                OpenGENE(true);
                // Tab 3 uses the three-slot click path, which places the item into a free slot
                // instead of filling BgItemOne.
                TechObjItemThreeClick(sciences[0].ID);
                break;
        }
        for (int i = 1; i <= 3; i++)
        {
            switch (i)
            {
                case 1:
                    SetButtonState(tech1, (i == _index));
                    break;
                case 2:
                    SetButtonState(tech2, (i == _index));
                    break;
                case 3:
                    SetButtonState(tech3, (i == _index));
                    break;
            }
        }
        UpdateTotalLvText();
        // The Uescience2 effect objects of all three tabs are hidden, so an effect started by
        // PlayerUescience does not stay visible after a tab switch.
        OffUescience(techItemDicOne);
        OffUescience(techItemDicTwo);
        OffUescience(techItemDicThree);
    }

    /// <summary>
    /// Writes "Lv " plus the type level of the current tab into that tab's own labels; for example
    /// level 7 on tab 2 gives "Lv 7" in totalLvTwoText.
    /// </summary>
    private void UpdateTotalLvText()
    {
        switch (interfaceIndex)
        {
            case 1:
                totalDescribeOneText.text = UIMainProp.Inst.GetLanguage(555);
                totalLvOneText.text = "Lv " + ScienceManage.Inst.GetScienceTypeLevel(interfaceIndex);
                break;
            case 2:
                totalDescribeTwoText.text = UIMainProp.Inst.GetLanguage(555);
                totalLvTwoText.text = "Lv " + ScienceManage.Inst.GetScienceTypeLevel(interfaceIndex);
                break;
            case 3:
                totalDescribeThreeText.text = UIMainProp.Inst.GetLanguage(555);
                totalLvThreeText.text = "Lv " + ScienceManage.Inst.GetScienceTypeLevel(interfaceIndex);
                break;
        }
    }
    private void OffUescience(Dictionary<int, TechObjItem> dic)
    {
        foreach (TechObjItem _Item in dic.Values)
        {
            _Item.Uescience2.gameObject.SetActive(false);
        }
    }

    //更新监听的函数
    private void UpdateScienceAndGeneDebris(NotifyEvent _event)
    {
        EventProp.UIScienceAndGeneDebrisEvent specObj = _event as EventProp.UIScienceAndGeneDebrisEvent;
        
        switch (specObj.typeID)
        {
            case 1:
                if (interfaceIndex == 1)
                {
                    UpdateOutputValueValue();
                }

                break;
            case 2:
                if (interfaceIndex == 2)
                {
                    UpdateGeneDebris();
                    // Repaints the detail panel because a change in currency can change whether
                    // the upgrade button is enabled; sTechnologyId must be a key in the current
                    // tab's dictionary.
                    Refresh_SingleMainTech(sTechnologyId);
                }
                break;
            case 3:
                if (interfaceIndex == 1)
                {
                    UpdateScienceTechnologyPoint();
                    Refresh_SingleMainTech(sTechnologyId);
                }
                break;
            case 4:
                RefreshSTTwoUnlockState();
                OpenTech(2);
                break;
        }
    }

    /// <summary>
    /// Shows or hides the tab 1 parts; when opening, it shows the plain point icon on both the
    /// header and the upgrade cost and fills the point count and output values.
    /// </summary>
    private void OpenSCIENCE(bool _open)
    {
        Title.SetActive(_open);
        SCIENCE_Main.gameObject.SetActive(_open);
        outPutTimeName.gameObject.SetActive(_open);
        outPutTime.gameObject.SetActive(_open);

        techBag1.gameObject.SetActive(_open);
        BgItemOne.gameObject.SetActive(_open);
        if (_open)
        {
            ScienceTechnology_Icon.SetActive(true);
            ScienceTechnology_IconG.SetActive(false);
            
            BgItemOne.Find("upgradeBtn/cost/icon").gameObject.SetActive(true);
            BgItemOne.Find("upgradeBtn/cost/iconG").gameObject.SetActive(false);
            
            UpdateScienceTechnologyPoint();
            UpdateOutputValueValue();
        }
    }
    
    /// <summary>
    /// Index 0 belongs to the point icon and 1 to the G icon; each picks two language entries,
    /// joined by a line break.
    /// </summary>
    private void OpenDescription(int index)
    {
        ScienceTechnology_description.gameObject.SetActive(true);
        int tips1 = index == 0 ? 8027 : 8028;
        int tips2 = index == 0 ? 8283 : 8284;
        ScienceTechnology_descriptionText.text = UIMainProp.Inst.GetLanguage(tips1) + "\n" + UIMainProp.Inst.GetLanguage(tips2);
    }

    private void UpdateScienceTechnologyPoint()
    {
        ScienceTechnology_Number.text = ScienceManage.Inst.ScienceTechnologyPoint.ToString();
    }

    /// <summary>
    /// The claim button is enabled when at least one point is waiting, and its red marker appears
    /// once the waiting points reach the cap; for example 50/50 shows the marker, 49/50 does not,
    /// and 0/50 also disables the button.
    /// </summary>
    private void UpdateOutputValueValue()
    {
        outputValue_Value.text = ScienceManage.Inst.NotReceiveScienceTechnologyPoint + "/" + ScienceManage.Inst.NotReceiveScienceTechnologyPointMax;
        outPutTime.text        = ScienceManage.Inst.ScienceTechnologyOutput.ToString();
        claimBtn.interactable  = ScienceManage.Inst.NotReceiveScienceTechnologyPoint > 0;
        claimBtn.transform.Find("red").gameObject.SetActive(
            ScienceManage.Inst.NotReceiveScienceTechnologyPoint >= ScienceManage.Inst.NotReceiveScienceTechnologyPointMax);
    }

    /// <summary>
    /// Tab 2 counterpart of OpenSCIENCE: it shows the G icon on the header and the cost, and puts
    /// the gene debris count in the shared number label.
    /// </summary>
    private void OpenVIRUS(bool _open)
    {
        Title.SetActive(_open);
        geneDebrisoutPut.gameObject.SetActive(_open);

        techBag2.gameObject.SetActive(_open);
        BgItemOne.gameObject.SetActive(_open);
        if (_open)
        {
            ScienceTechnology_Icon.SetActive(false);
            ScienceTechnology_IconG.SetActive(true);
            BgItemOne.Find("upgradeBtn/cost/icon").gameObject.SetActive(false);
            BgItemOne.Find("upgradeBtn/cost/iconG").gameObject.SetActive(true);
            UpdateGeneDebris();
        }
    }

    private void UpdateGeneDebris()
    {
        ScienceTechnology_Number.text = ScienceManage.Inst.GeneDebris.ToString();
    }

    /// <summary>
    /// Opening tab 3 repaints both slots from the IDs and start times that ScienceManage holds for
    /// slots 0 and 1, so a running timer is shown as upgrading.
    /// </summary>
    private void OpenGENE(bool _open)
    {
        techBag3.gameObject.SetActive(_open);
        BgItemTwo.gameObject.SetActive(_open);

        if (_open)
        {
            UpdateTechBagThreeTwoitemOne((int)ScienceManage.Inst.UnlockSTId(0),ScienceManage.Inst.UnlockSTIdTime(0));
            UpdateTechBagThreeTwoitemTwo((int)ScienceManage.Inst.UnlockSTId(1),ScienceManage.Inst.UnlockSTIdTime(1));
        }
    }

    /// <summary>
    /// Raises the active tab button to y = 40 with full colour; others sit at y = 30 and are tinted
    /// grey with 149/255 (about 0.58) on each colour channel.
    /// </summary>
    private void SetButtonState(Transform _buttonTran, bool _state)
    {
        _buttonTran.localPosition = _state ? new Vector3(_buttonTran.localPosition.x,40,_buttonTran.localPosition.z) : new Vector3(_buttonTran.localPosition.x,30,_buttonTran.localPosition.z);
        _buttonTran.GetComponent<Image>().color = _state ? new Color(1, 1, 1, 1) : new Color(149f / 255f, 149f / 255f, 149f / 255f, 1);
        _buttonTran.Find("NameOne").gameObject.SetActive(_state);
        _buttonTran.Find("NameTwo").gameObject.SetActive(!_state);
    }

    private void Click_TechBag(int _index = 1)
    {
        
    }


    //加载某个层级的科技块
    private void Load_SingleTechBag()
    {
        Dictionary<int, TechObjItem>      itemDic    = GetTechItemDic(interfaceIndex);
        // The groups are passed through the dictionary overload of SciencesReorder, so the new
        // dictionary is filled lowest group key first.
        Dictionary<int, List<ScienceHall>> scienceDic = SciencesReorder(ScienceManage.Inst.GetScienceTypePre(interfaceIndex));
        Transform techBagContent = techBag1Content;
        switch (interfaceIndex)
        {
            case 1:
                techBagContent = techBag1Content;
                break;
            case 2:
                techBagContent = techBag2Content;
                break;
            case 3:
                techBagContent = techBag3Content;
                break;
        }

        Dictionary<int, TechPreItem> preItemDic = GetTechPreItemDic(interfaceIndex);
        // index counts only groups that produced a row, so a skipped group with no enabled entries
        // does not leave a gap; each item keeps its row's ordinal.
        int                          index      = 0;
        foreach (KeyValuePair<int, List<ScienceHall>> pair in scienceDic)
        {
            int enableNumb = 0;
            for (int i = 0; i < pair.Value.Count; i++)
            {
                if (pair.Value[i].Enable != 0)
                {
                    enableNumb++;
                }
            }

            if (enableNumb > 0)
            {
                GameObject preItemGO = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_ui_part, "techPreItem");
                // A new row is created and refreshed even when its key is already in preItemDic,
                // but only the first row per key is stored for later refreshes.
                TechPreItem _preItem = new TechPreItem(pair.Key,techBagContent,preItemGO.transform);
                if (!preItemDic.ContainsKey(pair.Key))
                {
                    preItemDic.Add(pair.Key, _preItem);
                }
                _preItem.RefreshInfo(ScienceManage.Inst.GetScienceTypeLevel(interfaceIndex));
                for (int i = 0; i < pair.Value.Count; i++)
                {
                    ScienceHall _mHall = pair.Value[i];
                    if (_mHall.Enable != 0)
                    {
                        GameObject techObjGO = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_ui_part, "techObj");
                        // Tabs 1 and 2 route item clicks to the detail panel; tab 3 routes them to
                        // slot placement. The hall captured by each handler is that loop's own
                        // local.
                        if (_mHall != null&& interfaceIndex!=3)
                        {
                            techObjGO.GetComponent<Button>().onClick.AddListener(() =>
                            {
                                TechObjItemClick(_mHall.ID);
                            });
                        }
                        else if (_mHall != null && interfaceIndex == 3)
                        {
                            techObjGO.GetComponent<Button>().onClick.AddListener(() =>
                            {
                                TechObjItemThreeClick(_mHall.ID);
                            });
                        }
                        TechObjItem _techItem = new TechObjItem();
                        _techItem.tran   = techObjGO.transform;
                        _techItem.icon   = techObjGO.transform.Find("item/icon").GetComponent<Image>();
                        _techItem.lvBg   = techObjGO.transform.Find("item/lvBg").gameObject;
                        _techItem.lv     = techObjGO.transform.Find("item/lvBg/lv").GetComponent<MultiText>();
                        _techItem.name   = techObjGO.transform.Find("item/name").GetComponent<MultiText>();
                        _techItem.lockobj    = techObjGO.transform.Find("item/lock").gameObject;
                        _techItem.selected     = techObjGO.transform.Find("item/selected").gameObject;
                        _techItem.Uescience2 = techObjGO.transform.Find("item/Uescience2").gameObject;
                        _techItem.upObj   = techObjGO.transform.Find("item/up").gameObject;
                        _techItem.tran.SetParent(_preItem.content);
                        _techItem.tran.localScale = Vector3.one;
                        _techItem.index           = index;
                        // Start runs before SetTechObjItem fills the item's info and texts.
                        _techItem.Start();
                        SetTechObjItem(_techItem, _mHall);
                        if (itemDic != null && _mHall != null && _techItem != null)
                        {
                            if (!itemDic.ContainsKey(_mHall.ID))
                            {
                                itemDic.Add(_mHall.ID, _techItem);
                            }
                        }
                    }
                }
                // Each call clears the selection, so after the loop the first entry of the last
                // built group is selected, until OpenTech selects the sorted first item. If that
                // entry is disabled, it has no item and nothing stays selected.
                TechObjItemClick(pair.Value[0].ID);
                index++;
            }
        }
    }

    //刷新某个层级的科技块
    private void Refresh_SingleTechBag()
    {
        Dictionary<int, TechObjItem>     itemDic = GetTechItemDic(interfaceIndex);
        Dictionary<int, TechPreItem> preItemDic = GetTechPreItemDic(interfaceIndex);
        foreach (KeyValuePair<int,TechPreItem> _pair in preItemDic)
        {
            if (_pair.Key == ScienceManage.Inst.GetScienceTypeLevel(interfaceIndex))
            {
                _pair.Value.RefreshInfo(ScienceManage.Inst.GetScienceTypeLevel(interfaceIndex));
            }
        }
        ScienceHall[] sciences = SciencesReorder(ScienceManage.Inst.GetScienceType(interfaceIndex));
        for (int i = 0; i < sciences.Length; i++)
        {
            if (itemDic.ContainsKey(sciences[i].ID))
            {
                TechObjItem techObjItem = itemDic[sciences[i].ID];
                ScienceHall scienceHall = sciences[i];
                SetTechObjItem(techObjItem, scienceHall);
            }
        }
    }

    /// <summary>
    /// Fills one list item from a ScienceHall. The icon sprite index is ID - 1, so ID 1 uses the
    /// first TechIcon sprite. The item counts as unlocked when Pre is at most its type's level; for
    /// example Pre 3 at level 5 shows the level badge, and Pre 6 at level 5 shows the lock.
    /// </summary>
    private void SetTechObjItem(TechObjItem _techItem, ScienceHall _scienceHall)
    {
        _techItem.icon.sprite = UIProp.Inst.GetSprites(SpritesType.TechIcon, _scienceHall.ID - 1);
        GameProp.Inst.ABGetSprite(ABProjectEnum.TechIcon,_scienceHall.ID.ToString());
        _techItem.info = _scienceHall;
        _techItem.tran.name = _scienceHall.ID.ToString();
        if (_scienceHall == null)
        {
            _techItem.tran.Find("time").gameObject.SetActive(false);
            return;
        }
        _techItem.tran.Find("item").gameObject.SetActive(true);
        bool lockstate =
            _scienceHall.Pre <= ScienceManage.Inst.GetScienceTypeLevel(_scienceHall.TypeID);
        _techItem.name.text = UIMainProp.Inst.GetLanguage(_scienceHall.Name);
        if (lockstate)
        {
            _techItem.lv.text =
                ScienceManage.Inst.GetScienceAttributeLv((ScienceHallEffectEnum)_scienceHall.ID).ToString();
        }

        _techItem.lockobj.SetActive(!lockstate);
        _techItem.lvBg.gameObject.SetActive(lockstate);
        _techItem.RefreshUpState();
    }

    /// <summary>
    /// Clears every selection marker in the current tab and, when the ID is built there, marks that
    /// item, records it as sTechnologyId and shows it in BgItemOne. An unknown ID leaves nothing
    /// selected and the panel unchanged.
    /// </summary>
    private void TechObjItemClick(int _id)
    {
        Dictionary<int, TechObjItem> itemDic = GetTechItemDic(interfaceIndex);
        foreach (KeyValuePair<int, TechObjItem> pair in itemDic)
        {
            pair.Value.selected.SetActive(false);
        }
        DebugGame.LogError("interfaceIndex"+interfaceIndex+"_id"+_id);
        if (itemDic.ContainsKey(_id))
        {
            itemDic[_id]?.selected.SetActive(true);
            sTechnologyId = _id;
            Refresh_SingleMainTech(_id);
        }
    }

    /// <summary>
    /// Tab 3 click: after clearing the markers it indexes the dictionary directly, so _id must
    /// already be a built tab 3 item; then it tries to place the item into a free slot.
    /// </summary>
    private void TechObjItemThreeClick(int _id)
    {
        DebugGame.Log("_id_"+_id);
        Dictionary<int, TechObjItem> itemDic = GetTechItemDic(interfaceIndex);
        foreach (KeyValuePair<int, TechObjItem> pair in itemDic)
        {
            pair.Value.selected.SetActive(false);
        }

        itemDic[_id]?.selected.SetActive(true);
        Refresh_TechBagThreeInfo(_id);
    }

    private void SetBgItemOneInfo()
    {
        
    }

    /// <summary>
    /// Returns a sorted copy of the list (bubble sort), ascending by Pre with ties broken by
    /// ascending ID. For example (ID 5, Pre 2), (ID 3, Pre 2), (ID 7, Pre 1) becomes 7, 3, 5. An
    /// empty list gives an empty array.
    /// </summary>
    private ScienceHall[] SciencesReorder(List<ScienceHall> scienceHalls)
    {
        ScienceHall[] sciences = scienceHalls.ToArray();
        for (int i = 0; i < sciences.Length - 1; i++)
        {
            for (int j = 0; j < sciences.Length - 1 - i; j++)
            {
                if (sciences[j].Pre > sciences[j + 1].Pre)
                {
                    ScienceHall tempScienceHall = sciences[j];
                    sciences[j]     = sciences[j + 1];
                    sciences[j + 1] = tempScienceHall;
                }
                else if (sciences[j].Pre == sciences[j + 1].Pre)
                {
                    if (sciences[j].ID > sciences[j + 1].ID)
                    {
                        ScienceHall tempScienceHall = sciences[j];
                        sciences[j]     = sciences[j + 1];
                        sciences[j + 1] = tempScienceHall;
                    }
                }
            }
        }
        return sciences;
    }
    /// <summary>
    /// Copies the groups into a new dictionary in ascending key order by picking, on each pass, the
    /// smallest key not yet copied. For keys {5, 1, 3} the passes add 1, then 3, then 5, with n
    /// passes over n keys.
    /// </summary>
    private Dictionary<int, List<ScienceHall>> SciencesReorder(Dictionary<int, List<ScienceHall>> pairs)
    {
        Dictionary<int, List<ScienceHall>> scienceDic   = new Dictionary<int, List<ScienceHall>>();
        for (int i = 0; i < pairs.Count; ++i)
        {
            int maxKey = Int32.MaxValue;
            
            foreach (KeyValuePair<int, List<ScienceHall>> pair in pairs)
            {
                if (pair.Key < maxKey && !scienceDic.ContainsKey(pair.Key))
                {
                    maxKey = pair.Key;
                }
            }

            if (pairs.ContainsKey(maxKey))
            {
                scienceDic.Add(maxKey, pairs[maxKey]);
            }
        }
        return scienceDic;
    }

    /// <summary>
    /// Fills BgItemOne for an ID in the current tab's dictionary; the indexer requires the ID to be
    /// present. It shows name, icon, level, description, upgrade cost and either the upgrade button
    /// or the unlock requirement.
    /// </summary>
    private void Refresh_SingleMainTech(int _id)
    {
        Dictionary<int, TechObjItem> itemDic = GetTechItemDic(interfaceIndex);
        TechObjItem                  item    = itemDic[_id];
        if (item != null)
        {
            bool lockstate = item.info.Pre <= ScienceManage.Inst.GetScienceTypeLevel(item.info.TypeID);
            BgItemOne_icon.sprite = item.icon.sprite;
            BgItemOne_name.text   = item.name.text;
            // The level line is blank while locked or at level 0; otherwise it reads, for example,
            // "Lv 4". lv.text must hold an integer for int.Parse.
            BgItemOne_lv.text     = lockstate && int.Parse(item.lv.text) > 0 ? "Lv "+ item.lv.text : "";
            SetTechnologyDes(BgItemOne_des, (ScienceHallEffectEnum)_id, item);
            // Old listeners are removed before the upgrade button is set up again, so repeated
            // refreshes leave at most one upgrade handler on it.
            BgItemOne_upgradeBtn.onClick.RemoveAllListeners();
            bool _maxLv = ScienceManage.Inst.GetScienceAttributeLv((ScienceHallEffectEnum)_id) >= item.info.MaxLv;
            // The button is enabled only below MaxLv and when ScienceLvUpExpend returns true for
            // this ID; in that case the cost and label are drawn in brown, and otherwise in
            // White_Two on a disabled button.
            if (!_maxLv && ScienceManage.Inst.ScienceLvUpExpend((ScienceHallEffectEnum)_id))
            {
                BgItemOne_upgradeBtn.interactable = true;
                BgItemOne_upgradeBtn.onClick.AddListener(() =>
                {
                    SoundManager.Inst.PlayButton(SoundEffect.CardUpButton);
                    ScienceManage.Inst.ScienceLvUp((ScienceHallEffectEnum)_id);
                });
                BgItemOne_upgradeBtn_value.text = PublicFunction.PaintText(ScienceManage.Inst.ScienceUpgradeCost((ScienceHallEffectEnum)_id).ToString(), QuickColor.Brown);
                BgItemOne.Find("upgradeBtn/text").GetComponent<MultiText>().text = PublicFunction.PaintText(UIMainProp.Inst.GetLanguage(250), QuickColor.Brown);
            }
            else
            {
                BgItemOne_upgradeBtn.interactable = false;
                BgItemOne_upgradeBtn_value.text =
                    ScienceManage.Inst.ScienceUpgradeCost((ScienceHallEffectEnum)_id).ToString();
                BgItemOne_upgradeBtn_value.text = PublicFunction.PaintText(ScienceManage.Inst.ScienceUpgradeCost((ScienceHallEffectEnum)_id).ToString(), QuickColor.White_Two);
                BgItemOne.Find("upgradeBtn/text").GetComponent<MultiText>().text = PublicFunction.PaintText(UIMainProp.Inst.GetLanguage(250), QuickColor.White_Two);
            }
            // At max level the cost and label are swapped for maxText.
            BgItemOne.Find("upgradeBtn/cost").gameObject.SetActive(!_maxLv);
            BgItemOne.Find("upgradeBtn/text").gameObject.SetActive(!_maxLv);
            BgItemOne.Find("upgradeBtn/maxText").gameObject.SetActive(_maxLv);
            // For a locked item the requirement reads current level in red over the needed Pre,
            // for example "2/5" when the type is at level 2 and Pre is 5.
            if (BgItemOne.Find("unlock/unlockText"))
            {
                BgItemOne.Find("unlock/unlockText").GetComponent<MultiText>().text =
                    "<color=#fe6969>" + ScienceManage.Inst.GetScienceTypeLevel(item.info.TypeID) + "</color>" + "/" + item.info.Pre;
            }
            BgItemOne.Find("unlock").gameObject.SetActive(!lockstate);
            BgItemOne_upgradeBtn.gameObject.SetActive(lockstate);
        }
    }


    /// <summary>
    /// Runs after an upgrade succeeds: it repaints the total level, the upgraded item and the
    /// current tab, then the currency of that upgrade's tab. For tab 3 it also repaints both slots
    /// and runs slot placement for sTechnologyId again.
    /// </summary>
    private void UpdateNotification(NotifyEvent _event)
    {
        EventProp.UIScienceUpEvent sci = _event as EventProp.UIScienceUpEvent;
        UpdateTotalLvText();
        // This uses the event's own type and ID, so an upgrade reported for another tab still
        // updates that tab's item text and effect.
        Refresh_SingleBagTech(sci.scienceId, sci.typeID);
        Refresh_SingleTechBag();
        switch (sci.typeID)
        {
            case 1:
                UpdateScienceTechnologyPoint();
                break;
            case 2:
                UpdateGeneDebris();
                break;
            case 3:
                if (interfaceIndex == 3)
                {
                    OpenGENE(true);
                    TechObjItemThreeClick(sTechnologyId);
                }
                break;
        }
    }

    /// <summary>
    /// Writes the new level into the item of the given tab and plays its effect. If the ID is the
    /// selected one, BgItemOne is repainted through the current tab's dictionary.
    /// </summary>
    private void Refresh_SingleBagTech(int _id, int _curTechType)
    {
        Dictionary<int, TechObjItem> itemDic = GetTechItemDic(_curTechType);
        if (itemDic.ContainsKey(_id))
        {
            TechObjItem item = itemDic[_id];
            item.lv.text = ScienceManage.Inst.GetScienceAttributeLv((ScienceHallEffectEnum)_id).ToString();
            item.PlayerUescience();
        }
        if (_id == sTechnologyId)
        {
            Refresh_SingleMainTech(sTechnologyId);
        }
    }

    /// <summary>
    /// Puts the clicked tab 3 item into the first empty slot; an ID that UnlockSTId reports as zero
    /// or less counts as empty. If the item already occupies a slot, or neither slot is empty,
    /// nothing is redrawn. For example slot 0 = 12, slot 1 = 0, clicking 15 fills slot 1.
    /// sTechnologyId is updated in every case.
    /// </summary>
    private void Refresh_TechBagThreeInfo(int _id)
    {
        sTechnologyId = _id;
        int index = -1;
        for (int i = 0; i < 2; i++)
        {
            if ((int)ScienceManage.Inst.UnlockSTId(i) == _id)
            {
                return;
            }
            else if((int)ScienceManage.Inst.UnlockSTId(i) <= 0 && index == -1)
            {
                index = i;
            }
        }
        if (index == -1)
        {
            return;
        }
        switch (index)
        {
            case 0:
                UpdateTechBagThreeTwoitemOne(_id);
                break;
            case 1:
                UpdateTechBagThreeTwoitemTwo(_id);
                break;
        }
    }

    /// <summary>
    /// Repaints slot one. An empty _timestr means no timer, and the slot shows the upgrade button.
    /// Otherwise the remaining time is the duration that ScienceUpgradeCost returns for the slot's
    /// ID minus the seconds since the stored start time; for example 600 - 250 = 350 shows the
    /// upgrading state, and 0 or below shows the upgrade button again.
    /// </summary>
    private void UpdateTechBagThreeTwoitemOne(int _id, string _timestr = "")
    {
        float _timer = 0;
        if (_timestr != "")
        {
            float timesc  = ScienceManage.Inst.ScienceUpgradeCost(ScienceManage.Inst.UnlockSTId(0)); //倒计时时间
            DateTime dt   = DateTime.Now;
            dt            = dt.ToLocalTime();
            _timer        = timesc - (float)PublicFunction.CompareTimeWithSecond(dt.ToString("yyyy-MM-dd HH:mm:ss"),
                                ScienceManage.Inst.UnlockSTIdTime(0));
        }
        Dictionary<int, TechObjItem> itemDic = GetTechItemDic(3);
        TechObjItem item = itemDic.ContainsKey(_id) ? itemDic[_id] : null;

        if (_timer <= 0 || _timestr == "")
        {
            TwoItem1_UPGRADINGBtn.gameObject.SetActive(false);
            TwoItem1_upgradeBtn.gameObject.SetActive(true);

            if (item != null)
            {
                bool lockstate = item.info.Pre <= ScienceManage.Inst.GetScienceTypeLevel(item.info.TypeID);
                Twoitem1_icon.sprite = item.icon.sprite;
                Twoitem1_name.text   = item.name.text;
                Twoitem1_lv.text     = lockstate && int.Parse(item.lv.text)>0 ? "Lv " + item.lv.text : "";
                SetTechnologyDes(Twoitem1_des, (ScienceHallEffectEnum)_id, item);
                bool _maxLv = ScienceManage.Inst.GetScienceAttributeLv((ScienceHallEffectEnum)_id) >= item.info.MaxLv;

                if (!_maxLv)
                {
                    TwoItem1_upgradeBtn.onClick.RemoveAllListeners();
                    TwoItem1_upgradeBtn.onClick.AddListener(() =>
                    {
                        SoundManager.Inst.PlayButton(SoundEffect.CardUpButton);
                        // The second argument 0 ties the request to slot one.
                        ScienceManage.Inst.OpenScienceLvUpRequest((ScienceHallEffectEnum)_id, 0);
                    });
                }

                TwoItem1_upgradeBtn.interactable = !_maxLv;
                TwoItem1_upgradeBtn_value.gameObject.SetActive(!_maxLv);
                TwoItem1_upgradeBtn_Time.gameObject.SetActive(!_maxLv);
                TwoItem1_upgradeBtn.transform.Find("maxText").gameObject.SetActive(_maxLv);
                // The upgrade time label shows the full duration that ScienceUpgradeCost returns
                // for this ID, formatted by GetTime.
                TwoItem1_upgradeBtn_Time.text = PublicFunction.GetTime(ScienceManage.Inst.ScienceUpgradeCost((ScienceHallEffectEnum)_id));
                if (Twoitem1.Find("unlock/unlockText"))
                {
                    Twoitem1.Find("unlock/unlockText").GetComponent<MultiText>().text =
                        "<color=#fe6969>" + ScienceManage.Inst.GetScienceTypeLevel(item.info.TypeID) + "</color>" + "/" + item.info.Pre;
                }
                Twoitem1.Find("unlock").gameObject.SetActive(!lockstate);
                TwoItem1_upgradeBtn.gameObject.SetActive(lockstate);
            }
        }
        else
        {
            TwoItem1_UPGRADINGBtn.gameObject.SetActive(true);
            TwoItem1_upgradeBtn.gameObject.SetActive(false);
            if (item != null)
            {
                Twoitem1_icon.sprite = item.icon.sprite;
                Twoitem1_name.text   = item.name.text;
                // While upgrading, the level is shown whenever it is above 0, without the lock
                // check used in the other branch.
                Twoitem1_lv.text     = int.Parse(item.lv.text)>0 ? "Lv " + item.lv.text : "";
                SetTechnologyDes(Twoitem1_des, (ScienceHallEffectEnum)_id, item);
                // Clearing listeners here keeps an upgrade in progress from being requested again.
                TwoItem1_upgradeBtn.onClick.RemoveAllListeners();
            }
        }
        
    }
    /// <summary>
    /// Uses the table's base Attribute at level 0 and the current value from ScienceManage
    /// otherwise. Values of 1 or more print as plain numbers; smaller ones go through
    /// Float2PercenThree with factor 100. The value fills {0} of the item's language template in
    /// green, and the next-level value fills {1}.
    /// </summary>
    private void SetTechnologyDes(MultiText _multiText, ScienceHallEffectEnum _id, TechObjItem _item)
    {
        float attribute;
        if (ScienceManage.Inst.GetScienceAttributeLv(_id) == 0)
        {
            attribute = ScienceHallReader.Lookup((int)_id).Attribute;
        }
        else
        {
            attribute = ScienceManage.Inst.GetScienceAttributeNum(_id);
        }
        string des = attribute >= 1 ? attribute.ToString() : PublicFunction.Float2PercenThree(attribute, 100);
        _multiText.text = string.Format(UIMainProp.Inst.GetLanguage(_item.info.Introduce),
            "<color=#32ff75>" + des + "</color>" , ScienceManage.Inst.NextLevelScienceTechnologyAttribute(_id));
    }

    /// <summary>
    /// Repaints slot two in one of three states: locked (STThreeUnlockState false) shows the lock
    /// and unlock button, unlocked with _id above 0 works like slot one with its own start time,
    /// and unlocked with no ID hides all of it.
    /// </summary>
    private void UpdateTechBagThreeTwoitemTwo(int _id, string _timeStr = "")
    {
        if (!ScienceManage.Inst.STThreeUnlockState)
        {
            Twoitem2_icon.gameObject.SetActive(false);
            Twoitem2_lock.gameObject.SetActive(true);
            Twoitem2_One.SetActive(false);
            Twoitem2_lockText.gameObject.SetActive(true);
            TwoItem2_upgradeBtn.gameObject.SetActive(false);
            TwoItem2_UPGRADINGBtn.gameObject.SetActive(false);
            TwoItem2_UNLOCKBtn.gameObject.SetActive(true);
        }
        else
        {
            if (_id > 0)
            {
                Twoitem2_icon.gameObject.SetActive(true);
                Twoitem2_lock.gameObject.SetActive(false);
                Twoitem2_One.SetActive(true);
                Twoitem2_lockText.gameObject.SetActive(false);
                TwoItem2_UNLOCKBtn.gameObject.SetActive(false);
                float _timer = 0;
                if (_timeStr != "")
                {
                    float timesc  = ScienceManage.Inst.ScienceUpgradeCost(ScienceManage.Inst.UnlockSTId(1)); //倒计时时间
                    DateTime dt   = DateTime.Now;
                    dt            = dt.ToLocalTime();
                    _timer        = timesc - (float)PublicFunction.CompareTimeWithSecond(dt.ToString("yyyy-MM-dd HH:mm:ss"),
                                        ScienceManage.Inst.UnlockSTIdTime(1));
                }
                Dictionary<int, TechObjItem> itemDic = GetTechItemDic(3);
                TechObjItem item = itemDic.ContainsKey(_id) ? itemDic[_id] : null;
                if (_timer <= 0 || _timeStr == "")
                {
                    TwoItem2_UPGRADINGBtn.gameObject.SetActive(false);
                    TwoItem2_upgradeBtn.gameObject.SetActive(true);
                    if (item != null)
                    {
                        bool lockstate = item.info.Pre <= ScienceManage.Inst.GetScienceTypeLevel(item.info.TypeID);
                        Twoitem2_icon.sprite = item.icon.sprite;
                        Twoitem2_name.text   = item.name.text;
                        Twoitem2_lv.text     = lockstate && int.Parse(item.lv.text)>0 ? "Lv " + item.lv.text : "";
                        SetTechnologyDes(Twoitem2_des, (ScienceHallEffectEnum)_id, item);
                        bool _maxLv = ScienceManage.Inst.GetScienceAttributeLv((ScienceHallEffectEnum)_id) >= item.info.MaxLv;
                        if (!_maxLv)
                        {
                            TwoItem2_upgradeBtn.onClick.RemoveAllListeners();
                            TwoItem2_upgradeBtn.onClick.AddListener(() =>
                            {
                                SoundManager.Inst.PlayButton(SoundEffect.CardUpButton);
                                // The second argument 1 ties the request to slot two.
                                ScienceManage.Inst.OpenScienceLvUpRequest((ScienceHallEffectEnum)_id, 1);
                            });
                        }
                        TwoItem2_upgradeBtn.interactable = !_maxLv;
                        TwoItem2_upgradeBtn_value.gameObject.SetActive(!_maxLv);
                        TwoItem2_upgradeBtn_Time.gameObject.SetActive(!_maxLv);
                        TwoItem2_upgradeBtn.transform.Find("maxText").gameObject.SetActive(_maxLv);
                        TwoItem2_upgradeBtn_Time.text = PublicFunction.GetTime(ScienceManage.Inst.ScienceUpgradeCost((ScienceHallEffectEnum)_id));
                        if (Twoitem2.Find("unlock/unlockText"))
                        {
                            Twoitem2.Find("unlock/unlockText").GetComponent<MultiText>().text =
                                "<color=#fe6969>" + ScienceManage.Inst.GetScienceTypeLevel(item.info.TypeID) + "</color>" + "/" + item.info.Pre;
                        }
                        Twoitem2.Find("unlock").gameObject.SetActive(!lockstate);
                        TwoItem2_upgradeBtn.gameObject.SetActive(lockstate);
                    }
                }else
                {
                    TwoItem2_UPGRADINGBtn.gameObject.SetActive(true);
                    TwoItem2_upgradeBtn.gameObject.SetActive(false);
                    if (item != null)
                    {
                        Twoitem2_icon.sprite = item.icon.sprite;
                        Twoitem2_name.text   = item.name.text;
                        Twoitem2_lv.text     = int.Parse(item.lv.text)>0 ? "Lv " + item.lv.text : "";
                        SetTechnologyDes(Twoitem2_des, (ScienceHallEffectEnum)_id, item);
                        TwoItem2_upgradeBtn.onClick.RemoveAllListeners();
                        // While slot two is upgrading, its idle time label is blanked; the
                        // countdown appears on TwoItem2_UPGRADINGBtn_Time instead.
                        TwoItem2_upgradeBtn_Time.text = "";
                    }
                }
            }
            else
            {
                Twoitem2_icon.gameObject.SetActive(false);
                Twoitem2_lock.gameObject.SetActive(false);
                TwoItem2_upgradeBtn.gameObject.SetActive(false);
                Twoitem2_One.SetActive(false);
                Twoitem2_lockText.gameObject.SetActive(false);
                TwoItem2_UNLOCKBtn.gameObject.SetActive(false);
                TwoItem2_UPGRADINGBtn.gameObject.SetActive(false);
            }
        }
        
    }

    /// <summary>
    /// For each slot that has an ID and is showing its upgrading button, it recomputes the
    /// remaining time as the duration minus the seconds since that slot's start time, once per
    /// fixed tick. The current time goes to CompareTimeWithSecond as a "yyyy-MM-dd HH:mm:ss"
    /// string.
    /// </summary>
    private void Update_UpCountdown()
    {
        if ((int)ScienceManage.Inst.UnlockSTId(0) > 0&& TwoItem1_UPGRADINGBtn.gameObject.activeSelf)
        {
            float timesc = ScienceManage.Inst.ScienceUpgradeCost(ScienceManage.Inst.UnlockSTId(0));//倒计时时间
            DateTime dt = DateTime.Now;
            dt = dt.ToLocalTime();
            float _timer = timesc - (float)PublicFunction.CompareTimeWithSecond(dt.ToString("yyyy-MM-dd HH:mm:ss"), ScienceManage.Inst.UnlockSTIdTime(0));
            TwoItem1_UPGRADINGBtn_Time.text = PublicFunction.GetTime(_timer);
        }

        if ((int)ScienceManage.Inst.UnlockSTId(1) > 0&& TwoItem2_UPGRADINGBtn.gameObject.activeSelf)
        {
            float timesc = ScienceManage.Inst.ScienceUpgradeCost(ScienceManage.Inst.UnlockSTId(1));//倒计时时间
            DateTime dt = DateTime.Now;
            dt = dt.ToLocalTime();
            float _timer = timesc - (float)PublicFunction.CompareTimeWithSecond(dt.ToString("yyyy-MM-dd HH:mm:ss"), ScienceManage.Inst.UnlockSTIdTime(1));
            TwoItem2_UPGRADINGBtn_Time.text = PublicFunction.GetTime(_timer);
        }
    }

    private void Update_ScienceTechPointOutputCountdown()
    {
    }

    private void Click_UpgradeTech()
    {
    }

    private void Click_UpBtn()
    {
        ShowBuySTOutput();
    }

    /// <summary>
    /// Fills the popup from the current ScienceHallOther row and the row for level + 1: capacity
    /// (Max) and output now and after the upgrade, with the current row's Expend as the price. It
    /// has no check that the next-level row exists.
    /// </summary>
    private void ShowBuySTOutput()
    {
        ScienceHallOther curGetScienceTechnologyPoint = ScienceManage.Inst.GetScienceTechnologyPoint;
        ScienceHallOther upLevelGetScienceTechnologyPoint =
            ScienceHallOtherReader.Lookup(ScienceManage.Inst.ScienceTechnologyPointLevel + 1);
        buySTOutput_Capacity.Find("lvNow").GetComponent<MultiText>().text = curGetScienceTechnologyPoint.Max.ToString();
        buySTOutput_Capacity.Find("lvUpgrade").GetComponent<MultiText>().text = upLevelGetScienceTechnologyPoint.Max.ToString();
       
        buySTOutput_Output.Find("lvNow").GetComponent<MultiText>().text = curGetScienceTechnologyPoint.Output.ToString();
        buySTOutput_Output.Find("lvUpgrade").GetComponent<MultiText>().text = upLevelGetScienceTechnologyPoint.Output.ToString();

        buySTOutput_PriceNumber.text = curGetScienceTechnologyPoint.Expend.ToString();
        
        buySTOutput.gameObject.SetActive(true);
    }

    /// <summary>
    /// Repaints the output block and disables the up button once ScienceTechPointMax reports true;
    /// this method never enables the button.
    /// </summary>
    private void Callback_UpBtn()
    {
        UpdateOutputValueValue();
        if (ScienceManage.Inst.ScienceTechPointMax)
        {
            outputValue_upBtn.interactable = false;
        }
    }
    
    /// <summary>
    /// While tab 2 is locked, the lock button shows gene debris over the unlock price, green when
    /// the price can be paid and red when not, with a red marker when it can be paid. For example
    /// 120/100 is green with the marker, and 80/100 is red.
    /// </summary>
    private void RefreshSTTwoUnlockState()
    {
        if (!ScienceManage.Inst.STTwoUnlockState)
        {
            int _StTwoUnlockPrice = GameProp.Inst.MyGameConfig.scienceTechnologyTwoUnlockPrice;
            bool _priceState = ScienceManage.Inst.GeneDebris >= _StTwoUnlockPrice;
            string _priceColor = _priceState ? "<color=#32ff75>" : "<color=#fe6969>";
            tech2Lock.Find("ScienceTechnology/number").GetComponent<MultiText>().text = _priceColor + ScienceManage.Inst.GeneDebris + "</color>/" + _StTwoUnlockPrice;
            tech2Lock.Find("redImage").gameObject.SetActive(_priceState);
            tech2Lock.GetComponent<Button>().interactable = true;
        }
        tech2.gameObject.SetActive(ScienceManage.Inst.STTwoUnlockState);
        tech2Lock.gameObject.SetActive(!ScienceManage.Inst.STTwoUnlockState);
    }
    private void ShowSTTwoUnlock()
    {
        ScienceManage.Inst.ShowSTTwoUnlock();
    }

    /// <summary>
    /// Tab 3 opens only when the checkpoint level is strictly above the configured level; with a
    /// configured 10, level 10 stays locked and level 11 opens it.
    /// </summary>
    private void RefreshSTThreeUnlockState()
    {
        bool _open = CheckpointProp.Inst.GetLevel > GameProp.Inst.MyGameConfig.scienceTechnologyThreeUnlockLevel;
        tech3.gameObject.SetActive(_open);
        tech3Lock.gameObject.SetActive(!_open);
    }

    /// <summary>
    /// Clicking the locked tab 3 button only shows a tip; language entry 708 is formatted with an
    /// empty string.
    /// </summary>
    private void ShowSTThreeUnlock()
    {
        string _title = UIMainProp.Inst.GetLanguage(404);
        string _tip   = string.Format(UIMainProp.Inst.GetLanguage(708), "");
        UITIPSMessage tIPSMessage = new UITIPSMessage(_title, _tip, null, null, true, SoundEffect.ButtonClick, SoundEffect.ButtonClick);
        UIManager.Show<UITIPS>(tIPSMessage);
    }

    /// <summary>
    /// Shows or hides the background, icon and number of the tab 2 lock button together.
    /// </summary>
    private void Refresh_Guide(bool _isopen)
    {
        tech2Lock.Find("ScienceTechnology/back").gameObject.SetActive(_isopen);
        tech2Lock.Find("ScienceTechnology/icon").gameObject.SetActive(_isopen);
        tech2Lock.Find("ScienceTechnology/number").gameObject.SetActive(_isopen);
    }
}
