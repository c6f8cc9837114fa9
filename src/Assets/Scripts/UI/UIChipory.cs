/*
 * Runs the chip collection screen. It has a detail panel for the selected chip and a scrollable
 * grid of chip cells under main_bag. Each cell is named by its chip id and kept sorted by that id.
 * OnLoad wires the buttons, caches the widgets and builds one cell per chip in ChipProp. OnShow
 * selects the chip at index 0 and highlights the cell named "1". ChipChangeEvent refreshes or
 * creates a single cell, and a successful UIChiporyEvent refreshes both the panel and the cell of
 * curChipObjId. curChipObjId and curClickBoard are shared by the click handlers, the refresh
 * methods and OnHide.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIChipory : UIBase
{
    //Data
    private int curChipObjId;

    // Ui
    /*Chip*/
    private Image main_iconbg;
    private MultiText main_lv;
    private Image main_icon;
    private MultiText main_des;
    private MultiText main_name;
    private MultiText main_num;
    private GameObject main_up;
    private Button main_strengtenBtn;

    private MultiText main_capacity;

    private Transform main_bag;

    /// <summary>
    /// The "selected" child of the cell clicked last. A click hides it before pointing it at the
    /// new cell's highlight, and OnHide hides it too.
    /// </summary>
    private GameObject curClickBoard;

    public override UILayer Layer
    {
        get
        {
            return UILayer.Back;
        }
    }

    protected override void OnLoad()
    {
        transform.Find("Back").GetComponent<Button>().onClick.AddListener(() =>
        {
            UIManager.Hide<UIChipory>();
        });

        transform.Find("Title/returnBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            UIManager.Hide<UIChipory>();
        });

        transform.Find("Title/contentName").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(3000);
        transform.Find("Title/tipBtn").GetComponent<Button>().onClick.AddListener(() => {
            Click_tipBtn();
        });

        //main tab
        //main_left
        main_iconbg = transform.Find("MainTab/Main/curChip/iconbg").GetComponent<Image>();
        main_lv = transform.Find("MainTab/Main/curChip/iconbg/lv").GetComponent<MultiText>();
        main_icon = transform.Find("MainTab/Main/curChip/iconbg/icon").GetComponent<Image>();
        main_des = transform.Find("MainTab/Main/curChip/desBg/des").GetComponent<MultiText>();
        main_name = transform.Find("MainTab/Main/curChip/desBg/name").GetComponent<MultiText>();

        main_num = transform.Find("MainTab/Main/curChip/num/value").GetComponent<MultiText>();
        main_strengtenBtn = transform.Find("MainTab/Main/curChip/strengthenBtn").GetComponent<Button>();
        main_strengtenBtn.transform.Find("text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(211);
        main_strengtenBtn.onClick.AddListener(() =>
        {
            Click_StrengthBtn();
        });
        main_up = transform.Find("MainTab/Main/curChip/iconbg/up").gameObject;

        //main_right
        transform.Find("MainTab/Main/chipContent/title/title").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(3006);
        main_capacity = transform.Find("MainTab/Main/chipContent/title/num").GetComponent<MultiText>();
        main_bag = transform.Find("MainTab/Main/chipContent/Scroll View/Viewport/bag");

        // Runs last because Refresh_ChipObj parents the new cells under main_bag, which must
        // already be cached.
        Refresh_OnLoad();
    }

    protected override void OnShow(object[] paramObjects)
    {
        base.OnShow(paramObjects);
        //数据
        UIMainProp.Inst.OnClickButton(true);
        // The chip at index 0 becomes the default selection. With no chip, the id is -1 and
        // Refresh_CurChip falls into its empty state.
        var curChipObj = ChipProp.Inst.GetChipObjwithIndex(0);

        curChipObjId = curChipObj == null ? -1 : curChipObj.mChipdata.Id;
        Refresh_CurChip(curChipObj == null ? -1 : curChipObj.mChipdata.Id);
        // Finds the cell named "1", the one for chip id 1. If no such cell exists, nothing is
        // highlighted and curClickBoard stays as it was.
        if (main_bag.Find("1/selected") != null)
        {
            main_bag.Find("1/selected").gameObject.SetActive(true);
            curClickBoard = main_bag.Find("1/selected").gameObject;
        }

        // Reads as owned chips in green over TChipReader.dataCount, e.g. 5 owned of 20 gives
        // "5/20".
        main_capacity.text = PublicFunction.PaintText(ChipProp.Inst.ChipObjCount.ToString(), QuickColor.Green_Num)
            + "/" + TChipReader.dataCount.ToString();
        // Sends false on show; OnHide sends the same event with true.
        GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event(UIMainProp.ClickBtnType.Chip, false));
    }

    protected override void OnAttach(object[] paramObjects)
    {
        base.OnAttach(paramObjects);
        // ChipChangeEvent keeps single cells in sync, and UIChiporyEvent carries the result of a
        // strengthen request.
        GlobalNotifier.Attach(EventProp.ChipChangeEvent.Name, Refresh_ChipChange);
        GlobalNotifier.Attach(EventProp.UIChiporyEvent.Name, Refresh_Callback);
    }

    protected override void OnHide()
    {
        GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event(UIMainProp.ClickBtnType.Chip, true));
        base.OnHide();

        if (curClickBoard != null) { curClickBoard.gameObject.SetActive(false); }
        UIMainProp.Inst.OnClickButton(false);

        GlobalNotifier.Detach(EventProp.UIChiporyEvent.Name, Refresh_Callback);
    }

    private void Refresh_OnLoad()
    {
        // The order here doesn't matter: Refresh_ChipObj places each new cell by its id through
        // GetIndexInContent.
        for (int i = 0; i < ChipProp.Inst.ChipObjCount; i++)
        {
            Refresh_ChipObj(ChipProp.Inst.GetChipObjwithIndex(i).mChipdata.Id);
        }
    }

    private void Refresh_OnShow()
    {

    }

    /// <summary>
    /// Creates the cell for a chip the first time that id is seen. Each call then rewrites the
    /// level, the "Num/cost" text and the up arrow.
    /// </summary>
    private void Refresh_ChipObj(int _chipObjId)
    {
        Transform _chipT;
        var _chipObj = ChipProp.Inst.GetChipObjWithId(_chipObjId);

        if (_chipObj != null)
        {
            // The cell's name is the id as text, which GetIndexInContent later parses back with
            // int.Parse.
            _chipT = main_bag.Find(_chipObjId.ToString());
            if (_chipT == null)
            {

                GameObject _tempT = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_ui_parts_chipory, "chipObj");
                _tempT.name = _chipObjId.ToString();
                _tempT.transform.SetParent(main_bag, false);
                // The name is set before parenting, so the new cell is already parsed as its own
                // id and never counts as larger. Example: children "1","3" plus new "2" give index
                // 1.
                _tempT.transform.SetSiblingIndex(GetIndexInContent(_chipObjId));

                int _rarity = _chipObj.mChipdata.Rarity;
                // The sprite suffix is the rarity plus 2, e.g. rarity 1 picks
                // "bg_common_frame_03".
                _tempT.transform.GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_raritybg, "bg_common_frame_0" + (_rarity + 2).ToString());
                _tempT.transform.Find("lvbag").GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_raritybg, "bg_common_lvsubscript_0" + (_rarity + 2).ToString());
                // Icon sprites are indexed from 0 while chip ids start at 1, hence id - 1.
                _tempT.transform.Find("clickImg").GetComponent<Image>().sprite = UIProp.Inst.GetSprites(SpritesType.ChipIcon, _chipObjId - 1);
                _chipT = _tempT.transform;
            }

            // Upgradable when the owned count meets the cost, e.g. Num 10 with cost 8 shows the
            // arrow, and Num 7 does not.
            var _up = _chipObj.Num >= _chipObj.GetCulLvUpCost();
            _chipT.Find("lvbag/lv").GetComponent<MultiText>().text = _chipObj.lv.ToString();
            _chipT.Find("back/num").GetComponent<MultiText>().text = _chipObj.Num.ToString() + "/" + _chipObj.GetCulLvUpCost().ToString();
            _chipT.Find("up").gameObject.SetActive(_up);
            DebugGame.Log("check uichipory chip " + _chipObj.Num.ToString() + " : " + _chipObj.lv.ToString());


            // The closure captures this cell and this chip object. A click hides the old
            // highlight, shows this one, then fills the detail panel.
            _chipT.GetComponent<Button>().onClick.AddListener(() =>
            {
                if (curClickBoard != null) { curClickBoard.gameObject.SetActive(false); }
                curClickBoard = _chipT.Find("selected").gameObject;
                curClickBoard.gameObject.SetActive(true);
                Click_Chip(_chipObj);
            });

        }
        else
        {
            // An id that ChipProp doesn't know only logs an error; no cell is made.
            DebugGame.LogError("Error:" + _chipObjId.ToString());
        }
    }

    /// <summary>
    /// Returns the index of the first child whose numeric name is greater than _mId, else
    /// childCount, so the ids stay ascending. Every child name must parse as an int, or int.Parse
    /// throws.
    /// </summary>
    public int GetIndexInContent(int _mId)
    {
        for (int i = 0; i < main_bag.childCount; i++)
        {
            int n = int.Parse(main_bag.GetChild(i).name);
            if (_mId < n)
            {
                return i;
            }
        }
        return main_bag.childCount;
    }

    /// <summary>
    /// Fills the detail panel for one chip id. A null lookup (for example id -1) shows the empty
    /// state.
    /// </summary>
    private void Refresh_CurChip(int _id)
    {


        var _chipObj = ChipProp.Inst.GetChipObject(_id);
        if (_chipObj != null)
        {
            // The same Num >= cost rule drives the arrow, the colour of the count and whether the
            // strengthen button can be pressed.
            var _up = _chipObj.Num >= _chipObj.GetCulLvUpCost();
            main_iconbg.sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_raritybg, "bg_common_frame_0" + (_chipObj.mChipdata.Rarity + 2).ToString());
            main_lv.text = "Lv." + _chipObj.lv.ToString();
            main_icon.enabled = true;
            main_icon.sprite = UIProp.Inst.GetSprites(SpritesType.ChipIcon, _id - 1);
            main_des.text = _chipObj.GetAllSkillIntro();
            main_name.text = UIMainProp.Inst.GetLanguageStr(_chipObj.mChipdata.NameId);
            // The owned count is green when the chip can be upgraded and red otherwise; the cost
            // stays uncoloured.
            main_num.text = PublicFunction.PaintText(_chipObj.Num.ToString(), _up ? QuickColor.Green_Num : QuickColor.Red) + "/"
                + _chipObj.GetCulLvUpCost().ToString();
            main_up.SetActive(_up);
            main_strengtenBtn.interactable = _up;
        }
        else
        {
            // The empty state uses the frame of rarity 1, level 0, no icon and "-/-", with the
            // button disabled.
            main_iconbg.sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_raritybg, "bg_common_frame_03");
            main_lv.text = "Lv." + 0.ToString();
            main_icon.enabled = false;
            main_des.text = "";
            main_name.text = "";
            main_num.text = "-/-";
            main_up.SetActive(false);
            main_strengtenBtn.interactable = false;
        }
    }

    private void Refresh_ChipChange(NotifyEvent notifyEvent)
    {
        // A null event or chipId -1 is ignored.
        var _e = notifyEvent as EventProp.ChipChangeEvent;
        if (_e != null && _e.chipId != -1)
        {
            Refresh_ChipObj(_e.chipId);
        }
    }

    private void Refresh_Callback(NotifyEvent notifyEvent)
    {
        EventProp.UIChiporyEvent _event = notifyEvent as EventProp.UIChiporyEvent;
        // Only succeeded results refresh anything. An upgrade changes the level, the count and the
        // cost, so the panel and the cell are both redrawn.
        if (_event != null && _event.state == (int)EventProp.Event_Result.Succeed)
        {
            Refresh_CurChip(curChipObjId);
            Refresh_ChipObj(curChipObjId);
        }
    }

    private void Click_StrengthBtn()
    {
        // Sends the upgrade for curChipObjId with ChipProp.Inst.UpgradeChip as the callback. The
        // UI itself is redrawn later, when UIChiporyEvent arrives.
        DateHandle.Inst.PostTChipUpgrade(curChipObjId, ChipProp.Inst.UpgradeChip);
    }

    private void Click_Chip(ChipProp.ChipObject _chipObjData)
    {
        // Storing the id lets the strengthen button and Refresh_Callback act on the chip clicked
        // last.
        curChipObjId = _chipObjData.mChipdata.Id;
        DebugGame.Log("check chipory " + curChipObjId.ToString());
        Refresh_CurChip(curChipObjId);
    }

    private void Click_tipBtn()
    {
    }
}
