/*
 * Shows one help panel picked by the first show parameter. A room id clones the hidden TipTab
 * template once per id, fills it with the room name, description and attribute rows, and caches it
 * in helpTDict. The strings "UIEmploy"/"UICard" pick the text tab, "UIProfit" picks the profit
 * tab, and any other string containing "UI" picks the camp tab, which is built once on first use.
 * Each path stores its panel in curTab, activates it and records the view through SetJson_Help.
 * OnHide deactivates curTab, detaches Notify and broadcasts UIHelpHideEvent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class UIHelp : UIBase
{
    #region 辅助
    /// <summary>
    /// Cache of cloned room tabs keyed by room id, so reopening help for the same room reuses the
    /// built tab instead of instantiating and filling it again.
    /// </summary>
    Dictionary<int,Transform> helpTDict;
    Transform TipBagT;
    MultiText tipTab_text1;
    MultiText tipTab_text2;
    MultiText tipTab_text3;
    Image tipTab_icon;
    /// <summary>
    /// Template for room tabs; it is deactivated in OnLoad, so clones made from it start inactive
    /// until Refresh_OnShow_Normal activates the chosen one.
    /// </summary>
    GameObject prefab_helpTab;
    GameObject prefab_attrItem;
    Transform TextTabT;
    MultiText textTab_text;
    GameObject ProfitTab;
    Transform uiemployTip;
    /// <summary>
    /// curTab is the panel last shown and the one OnHide deactivates; every Refresh path assigns it
    /// before activating. _roomId holds the id of the last room shown, or -1 after the camp path.
    /// </summary>
    Transform curTab;int _roomId;
    /// <summary>
    /// String form of the first show parameter, kept so OnHide can ask UIManager whether that
    /// opener is still open.
    /// </summary>
    string openui;
    /// <summary>
    /// Set by Notify from UIHelpEvent state 0.
    /// </summary>
    GameObject lastUITab;
    #endregion
    public override UILayer Layer
    {
        get
        {
            return UILayer.Back;
        }
    }
    /// <summary>
    /// Runs once: finds the fixed panels, hides the template and text tab, and wires their close
    /// buttons and the Back button to hide this window. The profit tab's texts are fixed, so they
    /// are filled here rather than on each show.
    /// </summary>
    protected override void OnLoad()
    {
        helpTDict = new Dictionary<int, Transform>();
        TipBagT = transform.Find("TipBag");
        prefab_helpTab = transform.Find("TipBag/TipTab").gameObject;
        prefab_attrItem = transform.Find("TipBag/TipTab/IconHelp/Viewport/Content/RoomContent").gameObject;
        prefab_helpTab.gameObject.SetActive(false);
        TextTabT = transform.Find("TipBag/TextTab");
        TextTabT.gameObject.SetActive(false);
        textTab_text = TextTabT.Find("Main/text1").GetComponent<MultiText>();
        TextTabT.Find("Title/exitBtn").GetComponent<Button>().onClick.AddListener(() => {
            UIManager.Hide<UIHelp>();
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
        });
        this.transform.Find("Back").GetComponent<Button>().onClick.AddListener(() => {
            UIManager.Hide<UIHelp>();
        });
        Load_ProfitTab();
    }

    /// <summary>
    /// Notify is attached here and detached in OnHide, so every attach must be paired with a hide.
    /// </summary>
    protected override void OnAttach(object[] paramObjects)
    {
        GlobalNotifier.Attach(EventProp.UIHelpEvent.Name, Notify);
    }

    protected override void OnFixedUpdate()
    {
    }

    /// <summary>
    /// Dispatch works on the parameter's ToString. Example: boxed int 101 gives "101", which has no
    /// "UI", so it is cast back to int and shows room 101. "UIProfit" shows the profit tab, and
    /// "UICamp" falls to the camp branch. A value whose text lacks "UI" must be a boxed int, or the
    /// cast throws.
    /// </summary>
    protected override void OnShow(object[] paramObjects)
    {
        SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
        if (paramObjects.Length > 0)
        {
            openui = paramObjects[0].ToString();
            if (!paramObjects[0].ToString().Contains("UI"))
            {
                _roomId = (int)paramObjects[0];
                Refresh_OnShow_Normal();
            }
            else
            {
                if (paramObjects[0].ToString() == "UIEmploy" || paramObjects[0].ToString() == "UICard") Refresh_OnShow_Text(paramObjects[0].ToString());
                else if (paramObjects[0].ToString() == "UIProfit") Refresh_ProfitTab();
                else { _roomId = -1; Refresh_OnShow_UICamp(); }
            }
        }
        // Called on every show, even with no parameters.
        UIMainProp.Inst.OnClickButton(true);
    }

    protected override void OnHide()
    {
        // Assumes some Refresh path has already set curTab.
        curTab.gameObject.SetActive(false);
        GlobalNotifier.Detach(EventProp.UIHelpEvent.Name, Notify);
        // Other listeners learn that help closed only after this window has unsubscribed itself.
        GlobalNotifier.Notify(EventProp.UIHelpHideEvent.Name, new EventProp.UIHelpHideEvent());
        DebugGame.Log("check uitween uihelp " + openui);
        // openui keeps the value from the last show that had parameters.
        if (UIManager.CheckOpen(openui))
        {
            UIMainProp.Inst.OnClickButton(true);
        }
    }

    #region 收益Tips
    /// <summary>
    /// Fills the profit tab's static title and texts by language id and leaves it hidden until
    /// Refresh_ProfitTab.
    /// </summary>
    void Load_ProfitTab()
    {
        ProfitTab = transform.Find("TipBag/ProfitTab").gameObject;
        ProfitTab.transform.Find("Title/roomName").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(8508);
        ProfitTab.transform.Find("Title/exitBtn").GetComponent<Button>().onClick.AddListener(() => {
            UIManager.Hide<UIHelp>();
        });
        ProfitTab.transform.Find("tab1/text1").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(8277);
        ProfitTab.transform.Find("tab1/text2").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(8278);
        ProfitTab.transform.Find("textbetween").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(8279); ;
        ProfitTab.transform.Find("tab2/text1").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(8280);
        ProfitTab.transform.Find("tab2/text2").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(8281);
        ProfitTab.transform.Find("tab3/text1").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(8282);
        ProfitTab.SetActive(false);
    }
    #endregion

    #region notify
    /// <summary>
    /// Only state 0 is handled; it stores the first payload item as a GameObject, or null if it is
    /// not one.
    /// </summary>
    private void Notify(NotifyEvent notifyEvent)
    {
        EventProp.UIHelpEvent _event = notifyEvent as EventProp.UIHelpEvent;
        if (_event != null)
        {
            switch (_event.state)
            {
                case 0:
                    {
                        lastUITab = _event.paras[0] as GameObject;
                    }
                    break;
                default:
                    break;
            }
        }
    }
    #endregion
    #region Refresh
    #region OnShow
    /// <summary>
    /// Looks up the room's help entry. If no tab is cached for this id, it clones the template and
    /// names it after the id. It then sets the title from the room's name id and the body from
    /// RoomDescId, builds the attribute rows and caches the tab.
    /// </summary>
    void Refresh_OnShow_Normal()
    {

        Help helpInfo = HelpReader.Lookup(_roomId);
        if (!helpTDict.ContainsKey(_roomId))
        {
            Transform _tran = GameObject.Instantiate(prefab_helpTab).transform;
            _tran.name = _roomId.ToString();
            _tran.SetParent(TipBagT, false);
            _tran.Find("Title/roomName").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(RoomReader.Lookup(_roomId).RoomName);
            _tran.Find("Title/exitBtn").GetComponent<Button>().onClick.AddListener(() =>
            {
                UIManager.Hide<UIHelp>();
            });
            _tran.Find("Main/text1").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(helpInfo.RoomDescId);
            //属性生成
            Transform trans_roomContent = _tran.Find("IconHelp/Viewport/Content/RoomContent/bag");
            MultiText _noTxt = _tran.Find("IconHelp/Viewport/Content/RoomContent/text2").GetComponent<MultiText>();
            _noTxt.text = UIMainProp.Inst.GetLanguage(QuickLanguage.temp); _noTxt.gameObject.SetActive(false);
            // Icon and description ids are comma lists paired by index, and the icon list sets the
            // count. Example: "3,7" with four row children shows rows 0 and 1 with description and
            // icon and hides rows 2 and 3. Each entry must parse as an int or int.Parse throws.
            string[] attrIconIdsArry = helpInfo.attrIconId.Split(',');
            string[] attrDescIdsArry = helpInfo.attrDescId.Split(',');
            int nLimitNum = attrIconIdsArry.Length;
            for (int i = 0; i < trans_roomContent.childCount; ++i)
            {
                if (i >= nLimitNum)
                {
                    trans_roomContent.GetChild(i).gameObject.SetActive(false);
                    continue;
                }
                trans_roomContent.GetChild(i).gameObject.SetActive(true);
                trans_roomContent.GetChild(i).GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(int.Parse(attrDescIdsArry[i]));
                // Parsing then reformatting turns an entry such as " 07" into the sprite name "7".
                trans_roomContent.GetChild(i).Find("icon").GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_attributeicon, int.Parse(attrIconIdsArry[i]).ToString());
            }

            curTab = _tran;
            helpTDict[_roomId] = _tran;
        }
        else curTab = helpTDict[_roomId];
        // Recorded on every show, cached or not.
        GameProp.Inst.SetJson_Help(HelpTypeEnum.openRooms, _roomId);
        curTab.gameObject.SetActive(true);
    }

    /// <summary>
    /// The null check on uiemployTip marks whether the camp tab is built. On first use it fills the
    /// tab from help entry 1000; later calls only record the view and show it.
    /// </summary>
    void Refresh_OnShow_UICamp()
    {
        if (uiemployTip == null)
        {
            Help helpInfo = HelpReader.Lookup(1000);
            uiemployTip = transform.Find("TipBag/UIEmployTip");
            uiemployTip.Find("Title/roomName").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(1);
            uiemployTip.Find("Title/exitBtn").GetComponent<Button>().onClick.AddListener(() =>
            {
                UIManager.Hide<UIHelp>();
            });
            uiemployTip.Find("Main/text1").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(1);
            //属性生成
            string[] attrIconIdsArry = helpInfo.attrIconId.Split(',');
            string[] attrDescIdsArry = helpInfo.attrDescId.Split(',');
            int nLimitNum = attrIconIdsArry.Length;
            Transform trans_roomContent = uiemployTip.Find("IconHelp/Viewport/Content/RoomContent/bag");
            MultiText _noTxt = uiemployTip.Find("IconHelp/Viewport/Content/RoomContent/text2").GetComponent<MultiText>();
            _noTxt.text = UIMainProp.Inst.GetLanguage(QuickLanguage.temp);
            Transform trans_roomContent2 = uiemployTip.Find("IconHelp/Viewport/Content/RoomContent2/bag");
            _noTxt = uiemployTip.Find("IconHelp/Viewport/Content/RoomContent2/text2").GetComponent<MultiText>();
            _noTxt.text = UIMainProp.Inst.GetLanguage(QuickLanguage.temp);
            // Rows are split across two containers of five. Example: seven entries fill children
            // 0–4 of the first bag, then entries 5 and 6 go to children 0 and 1 of the second bag
            // via i - 5.
            for (int i = 0; i < nLimitNum; i++)
            {
                Transform _t = i < 5 ? trans_roomContent : trans_roomContent2;
                int _i = i < 5 ? i : i - 5;
                if (i >= nLimitNum)
                {
                    _t.GetChild(i).gameObject.SetActive(false);
                    continue;
                }
                _t.GetChild(_i).Find("text3").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(int.Parse(attrDescIdsArry[i]));
                _t.GetChild(_i).Find("icon").GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_attributeicon, int.Parse(attrIconIdsArry[i]).ToString());
            }
        }
        // Recorded under the uicamp type with a fixed 0 id.
        GameProp.Inst.SetJson_Help(HelpTypeEnum.uicamp, 0);
        curTab = uiemployTip;
        curTab.gameObject.SetActive(true);
    }

    /// <summary>
    /// One shared text tab serves both names; only the title, the body and the recorded help type
    /// differ.
    /// </summary>
    void Refresh_OnShow_Text(string _name)
    {
        string _txt = "";
        switch (_name)
        {
            case "UIEmploy":
                TextTabT.Find("Title/roomName").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(2500);
                _txt = UIMainProp.Inst.GetLanguage(8374);
                GameProp.Inst.SetJson_Help(HelpTypeEnum.uiemploy, 0);
                break;
            case "UICard":
                TextTabT.Find("Title/roomName").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(4800);
                _txt = PublicFunction.ReplaceSwap(UIMainProp.Inst.GetLanguage(8375));
                GameProp.Inst.SetJson_Help(HelpTypeEnum.uicard, 0);
                break;
        }
        textTab_text.text = _txt;
        curTab = TextTabT;
        curTab.gameObject.SetActive(true);
    }

    /// <summary>
    /// The profit tab is already filled in Load_ProfitTab, so showing it needs only activation and
    /// recording.
    /// </summary>
    void Refresh_ProfitTab()
    {
        curTab = ProfitTab.transform;
        curTab.gameObject.SetActive(true);
        GameProp.Inst.SetJson_Help(HelpTypeEnum.profittab, 0);
    }
    #endregion
    #endregion
}
