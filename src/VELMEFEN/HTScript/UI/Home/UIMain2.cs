/*
 * Drives the main screen's top bar (currency, diamonds, zombie-wave badge) and its five-slot
 * bottom navigation bar, plus a guide-task helper panel inside the bottom bar. OnLoad caches every
 * transform and wires button clicks once, OnShow subscribes to four GlobalNotifier events and
 * OnHide unsubscribes the same delegates, and OnFixedUpdate polls the level unlock timer and the
 * guide timer every fixed step. Most outside changes arrive through Refresh_UIMain2Event, whose
 * numeric state chooses one refresh in OnPropChange. The bottom slots use one index scheme
 * throughout: 0 shop, 1 card, 2 home, 3 camp, 4 level, held in currentInterfaceIndex.
 */
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

public class UIMain2 : UIBase
{

    public override UILayer Layer { get { return UILayer.Message; } }

    /// <summary>
    /// Anchor transforms for the five bottom slots, indexed like currentInterfaceIndex; the
    /// selection highlight is reparented onto one of them on each switch.
    /// </summary>
    private Transform[] selectedGrids = new Transform[5];

    private Transform topTab;
    private Transform moneyTran;
    private MultiText gameCurrency;
    private Transform diamondBagTran;
    private MultiText diamond;
    private Transform CadaverTide;
    private Transform bottomTab;

    private Transform selected;
    private Transform selectButton;
    private Transform ShopBtn;
    private Transform CardBtn;
    private Transform HomeBtn;
    private Transform CampBtn;
    private Transform LevelBtn;

    GameObject levelPrepare;
    /// <summary>
    /// Starts at 2 (home), so a switch request for index 2 before any other switch returns early in
    /// SetButtonSwitch and changes nothing.
    /// </summary>
    private int currentInterfaceIndex = 2;
    /// <summary>
    /// Remembers whether the camp red dot is on, so Click_CampBtn can open UICamp with argument 1
    /// while it is set.
    /// </summary>
    private bool IsRed;


    

    /// <summary>
    /// Looks up children by fixed hierarchy paths, so renaming or moving any of these objects in
    /// the prefab makes Find return null and the following GetComponent call throw.
    /// </summary>
    protected override void OnLoad()
    {


        //顶部
        topTab = transform.Find("Main/Top");
        bottomTab = transform.Find("Main/Bottom");
        moneyTran = transform.Find("Main/Top/Money");
        gameCurrency = transform.Find("Main/Top/Money/Text").GetComponent<MultiText>();
        diamondBagTran = transform.Find("Main/Top/DiamondBag");
        diamond = transform.Find("Main/Top/DiamondBag/value").GetComponent<MultiText>();
        transform.Find("Main/Top/DiamondBag/addBtn").GetComponent<Button>().onClick.AddListener(Click_AddBtn);


        CadaverTide = topTab.Find("CadaverTide");
        // The zombie-wave badge reuses the home click handler.
        CadaverTide.GetComponent<Button>().onClick.AddListener(Click_HomeBtn);


        //底部
        selected = bottomTab.Find("bg/selected");
        // Slot anchors are children named "0" to "4", matching the index scheme used by
        // GetIndexButton.
        for (int i = 0; i < 5; i++)
        {
            selectedGrids[i] = bottomTab.Find("selectedCoordinate/" + i);
        }

        selectButton = bottomTab.Find("selectButton");

        //商店按钮
        ShopProp.Inst.UIMain2ShopTran = ShopBtn = selectButton.Find("ShopBtn");
        ShopBtn.GetComponent<Button>().onClick.AddListener(() => { Click_ShopBtn(); });
        // Each button carries two labels, one shown when it is selected and one otherwise, and
        // both get the same localized text.
        ShopBtn.Find("activate").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(4);
        ShopBtn.Find("unactivated").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(4);
        //卡牌按钮
        CardBtn = selectButton.Find("CardBtn");
        CardBtn.GetComponent<Button>().onClick.AddListener(Click_CardBtn);
        CardBtn.Find("activate").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(3);
        CardBtn.Find("unactivated").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(3);
        //房间按钮
        HomeBtn = selectButton.Find("HomeBtn");
        HomeBtn.GetComponent<Button>().onClick.AddListener(Click_HomeBtn);
        HomeBtn.Find("activate").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(1);
        HomeBtn.Find("unactivated").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(1);
        //工坊按钮
        CampBtn = selectButton.Find("CampBtn");
        CampBtn.GetComponent<Button>().onClick.AddListener(Click_CampBtn);
        CampBtn.Find("activate").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(5);
        CampBtn.Find("unactivated").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(5);
        //关卡按钮
        LevelBtn = selectButton.Find("LevelBtn");
        LevelBtn.GetComponent<Button>().onClick.AddListener(Click_LevelBtn);
        LevelBtn.Find("activate").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(2);
        LevelBtn.Find("unactivated").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(2);

        // The lock timer starts hidden; state 16 of Refresh_UIMain2Event turns it on later.
        levelPrepare = selectButton.Find("LevelBtn/lock/timer").gameObject;
        levelPrepare.SetActive(false);

        // Guide panel objects must be cached here, before OnShow and OnFixedUpdate use them.
        Loas_Assistant();
    }

    protected override void OnShow(params object[] paramObjects)
    {
        // Each Attach here has a matching Detach in OnHide with the same method group, so the
        // handler is not called while the screen is hidden.
        GlobalNotifier.Attach(EventProp.Refresh_UIMain2Event.Name, OnPropChange);
        GlobalNotifier.Attach(EventProp.ZombiesProbabilityEvent.Name, RefreshCadaverTide);
        GlobalNotifier.Attach(EventProp.RefreshResEvent.Name, OnPropChange2);
        GlobalNotifier.Attach(EventProp.UILevelEvent.Name, Notify_Refresh);

        // Lock overlays and red dots are recomputed on each show, since unlock flags may have
        // changed while the screen was hidden.
        Refresh_CardUnlockState();
        Refresh_ShopUnlockState();
        Refresh_CampUnlockState();
        Refresh_LevelUnlockState();

        Refresh_GuideTask(false);
        Refresh_ShopRed();
        Refresh_CardRed();
        Refresh_LevelRed();

        if (!GameProp.Inst.IsGuideTemp)
        {
            TaskProp.Inst.Check_GuidePoint();
        }
    }

    protected override void OnHide()
    {
        GlobalNotifier.Detach(EventProp.Refresh_UIMain2Event.Name, OnPropChange);
        GlobalNotifier.Detach(EventProp.ZombiesProbabilityEvent.Name, RefreshCadaverTide);
        GlobalNotifier.Detach(EventProp.RefreshResEvent.Name, OnPropChange2);
        GlobalNotifier.Detach(EventProp.UILevelEvent.Name, Notify_Refresh);

        if (!GameProp.Inst.IsGuideTemp)
        {
            TaskProp.Inst.Check_GuidePoint();
        }
    }

    /// <summary>
    /// Both updates run every fixed step; each returns early or skips its work when the object it
    /// drives is inactive.
    /// </summary>
    protected override void OnFixedUpdate()
    {
        UPdate_UnlockLevel();
        Update_assistantTimer();
    }


    /// <summary>
    ///切换功能 
    /// </summary> 
    private void SetButtonSwitch(int _index)
    {

        // Repeated requests for the slot already selected are ignored, which also skips the
        // camera, sound and highlight work below.
        if (currentInterfaceIndex == _index)
        {
            return;
        }

        currentInterfaceIndex = _index;
        // The game camera is enabled only for the home slot (index 2).
        CameraManager.Inst.ControlGameCamera(currentInterfaceIndex == 2);
        float time = 0.2f;
        // SetParent keeps the world position by default, so the highlight first stays where it was
        // and then tweens its local position to zero, sliding onto the new anchor in 0.2 seconds.
        selected.SetParent(selectedGrids[_index]);
        selected.DOLocalMove(Vector3.zero, time);

        // Every child of selectButton is reset to its unselected label first, then only the chosen
        // button is switched back on below.
        foreach (Transform each in selectButton)
        {
            each.Find("activate").gameObject.SetActive(false);
            each.Find("unactivated").gameObject.SetActive(true);
        }

        Transform currentButotn = GetIndexButton(_index);
        currentButotn.Find("activate").gameObject.SetActive(true);
        currentButotn.Find("unactivated").gameObject.SetActive(false);

        SoundManager.Inst.SetUiMainState(currentInterfaceIndex == 2);
        // The badge depends on currentInterfaceIndex, so it is re-evaluated after each switch.
        RefreshCadaverTide(null);
        // The guide helper is visible only on the home slot.
        assistant.SetActive(currentInterfaceIndex == 2);
        DebugGame.Log("check ttt !!!" + _index);
    }

    private void RefreshCadaverTide(NotifyEvent notifyEvent)
    {
        // Visible only when the zombie wave is open, the home slot is not selected, and the hour
        // is 21 or later or earlier than 6; for example H=23 shows it, while H=6 or H=20 hides it.
        CadaverTide.gameObject.SetActive(AIManager.Inst.IsOpenZWave && currentInterfaceIndex != 2 && (TimeManager.Inst.H >= 21 || TimeManager.Inst.H < 6));
    }

    /// <summary>
    /// 显示金钱信息
    /// </summary>
    private void ActivateMoneyDiamond()
    {
        moneyTran.gameObject.SetActive(true);
        diamondBagTran.gameObject.SetActive(true);
        Refresh_Money();
        Refresh_Diamond();
    }

    /// <summary>
    /// 关闭金钱信息
    /// </summary>
    private void HideMoneyDiamond()
    {
        moneyTran.gameObject.SetActive(false);
        diamondBagTran.gameObject.SetActive(false);
    }

    /// <summary>
    /// Maps a slot index to its button; any index outside 0 to 4 falls back to HomeBtn.
    /// </summary>
    private Transform GetIndexButton(int _index)
    {
        Transform tran = HomeBtn;

        switch (_index)
        {
            case 0:
                tran = ShopBtn;
                break;
            case 1:
                tran = CardBtn;
                break;
            case 2:
                tran = HomeBtn;
                break;
            case 3:
                tran = CampBtn;
                break;
            case 4:
                tran = LevelBtn;
                break;
        }

        return tran;
    }

    /// <summary>
    /// 提示显示
    /// </summary>
    /// <param name="notifyEvent"></param>
    private void OnPropChange(NotifyEvent notifyEvent)
    {
        EventProp.Refresh_UIMain2Event notifyProp = notifyEvent as EventProp.Refresh_UIMain2Event;

        if (notifyProp != null)
        {
            switch (notifyProp.state)
            {
                case 0:
                    Refresh_Money();
                    break;
                case 1:
                    Refresh_Diamond();
                    break;
                case 3:
                    // State 3 shows or hides the bottom bar; unlock overlays are refreshed only
                    // when it is shown.
                    Refresh_BottomSwitch(notifyProp.boolValue);
                    if (notifyProp.boolValue)
                    {
                        Refresh_CardUnlockState();
                        Refresh_ShopUnlockState();
                        Refresh_CampUnlockState();
                        Refresh_LevelUnlockState();
                    }
                    break;
                case 4:
                    
                    // State 4 selects the slot given by notifyProp.index without opening any
                    // panel.
                    SetButtonSwitch(notifyProp.index);
                    break;
                case 5:
                    Refresh_CardUnlockState();
                    Refresh_ShopUnlockState();
                    Refresh_CampUnlockState();
                    Refresh_LevelUnlockState();
                    break;
                case 6:
                    UIManager.Home();
                    break;
                case 7:
                    Refresh_Red();
                    break;
                
                case 8:
                    SetButtonSwitch(2);
                    break;
                case 9:
                    ActivateMoneyDiamond();
                    break;
                case 10:
                case 11:
                    break;
                case 12:
                    Click_ShopBtn();
                    break;
                case 13:
                    HideMoneyDiamond();
                    break;
                case 14:
                    Refresh_GuideTask();
                    break;
                case 15:
                    // State 15 shows or hides the guide timer; once shown, Update_assistantTimer
                    // counts it down each fixed step.
                    assistanTimer.SetActive(notifyProp.boolValue);
                    break;
                case 16:
                    levelPrepare.gameObject.SetActive(true);
                    break;
                case 17:
                    // State 17 rebinds the second guide task row so a click moves the camera as
                    // for task 1001; RemoveAllListeners first keeps repeated events from stacking
                    // handlers.
                    Component component = assistantTask.transform.Find("task" + 2).GetComponent<Button>();
                    component.GetComponent<Button>().onClick.RemoveAllListeners();
                    component.GetComponent<Button>().onClick.AddListener(() => Guide_Move(1001));
                    break;
                case 18:
                    break;
                case 19:
                    assistanTimer.SetActive(false);
                    break;
                case 20:
                    // The flag is inverted here, so boolValue true removes the mask and shows the
                    // currency again.
                    Refresh_BottomMaskSwitch(!notifyProp.boolValue);
                    break;
                case 21:
                    Refresh_ShopRed(notifyProp.boolValue);
                    break;
                case 22:
                    Refresh_CardRed();
                    break;

            }
        }
    }

    /// <summary>
    /// Handles only states 101 and 102 of RefreshResEvent, hiding or showing this whole screen
    /// object.
    /// </summary>
    private void OnPropChange2(NotifyEvent notifyEvent)
    {
        EventProp.RefreshResEvent notifyProp2 = notifyEvent as EventProp.RefreshResEvent;

        if (notifyProp2 != null)
        {
            switch (notifyProp2.state)
            {
                case 101:
                    DebugGame.Log("初始引导关闭");
                    transform.gameObject.SetActive(false);
                    break;
                case 102:
                    DebugGame.Log("初始引导开启");
                    transform.gameObject.SetActive(true);
                    break;
            }
        }
    }

    /// <summary>
    /// 更新金钱信息
    /// </summary>
    public void Refresh_Money()
    {
        // The map resource value is turned into a string and formatted by GetBigDateBrief before
        // display.
        gameCurrency.text = PublicFunction.GetBigDateBrief(MapManagerProp.Inst.GetMapResources().ToString(), ",", false, 6);//筹码

    }
    /// <summary>
    /// 更新钻石信息
    /// </summary>
    public void Refresh_Diamond()
    {
        diamond.text = PublicFunction.GetBigDateBrief(MapManagerProp.Inst.GetMapMoney().ToString(), ",", false, 6);//钻石
    }

    /// <summary>
    /// 显示或关闭顶部菜单
    /// </summary>
    /// <param name="_value"></param>
    public void Refresh_TopSwitch(bool _value)
    {
        topTab.gameObject.SetActive(_value);
    }

    /// <summary>
    /// 刷新卡牌解锁状态
    /// </summary>
    public void Refresh_CardUnlockState()
    {
        bool state = UIProp.Inst.IsUnlockCard;

        CardBtn.Find("lock").gameObject.SetActive(!state);
        CardBtn.Find("icon").GetComponent<Image>().material = state ? null : GameProp.Inst.ABGetMaterial(ABProjectEnum.resource_prefab_ui, "putNormal 1");
    }

    /// <summary>
    /// 刷新商店解锁状态
    /// </summary>
    public void Refresh_ShopUnlockState()
    {
        bool state = UIProp.Inst.IsUnlockShop;

        ShopBtn.Find("lock").gameObject.SetActive(!state);
        ShopBtn.Find("icon").GetComponent<Image>().material = state ? null : GameProp.Inst.ABGetMaterial(ABProjectEnum.resource_prefab_ui, "putNormal 1");
    }

    /// <summary>
    /// 刷新工坊解锁状态
    /// </summary>
    public void Refresh_CampUnlockState()
    {
        bool state = UIProp.Inst.IsUnlockCamp;

        CampBtn.Find("lock").gameObject.SetActive(!state);
        CampBtn.Find("icon").GetComponent<Image>().material = state ? null : GameProp.Inst.ABGetMaterial(ABProjectEnum.resource_prefab_ui, "putNormal 1");
    }

    /// <summary>
    /// 刷新关卡解锁状态
    /// </summary>
    public void Refresh_LevelUnlockState()
    {
        bool state = UIProp.Inst.IsUnlockCheckpoint ;

        LevelBtn.Find("lock").gameObject.SetActive(!state);
        LevelBtn.Find("icon").GetComponent<Image>().material = state ? null : GameProp.Inst.ABGetMaterial(ABProjectEnum.resource_prefab_ui, "putNormal 1");
    }

    /// <summary>
    /// 显示或关闭底部菜单
    /// </summary>
    /// <param name="_value"></param>
    public void Refresh_BottomSwitch(bool _value)
    {
        bottomTab.gameObject.SetActive(_value);

        if (_value)
        {
            HideMoneyDiamond();
        }
    }

    /// <summary>
    /// While the mask is on, blocksRaycasts is false, so no control in the bottom bar receives
    /// clicks; the currency group is hidden while masked and shown and refreshed when unmasked.
    /// </summary>
    public void Refresh_BottomMaskSwitch(bool _value)
    {
        bottomTab.Find("mask").gameObject.SetActive(_value);
        bottomTab.GetComponent<CanvasGroup>().blocksRaycasts = !_value;
        
        if (_value)
        {
            HideMoneyDiamond();
        }
        else
        {
            ActivateMoneyDiamond();
        }
    }

    /// <summary>
    /// Only the camp button's red dot is affected; _isOpen is both shown and stored in IsRed for
    /// Click_CampBtn.
    /// </summary>
    public void Refresh_Red(int _index = 3, bool _isOpen = true)
    {
        CampBtn.Find("red").gameObject.SetActive(_isOpen);
        IsRed = _isOpen;
    }

    /// <summary>
    /// By default the dot shows when any of the three shop tip flags is set and the shop is
    /// unlocked; passing true forces it off.
    /// </summary>
    public void Refresh_ShopRed(bool isShowShop = false)
    {
        if (isShowShop == false)
        {
            ShopBtn.Find("red").gameObject.SetActive((ShopProp.Inst.IsTips || ShopProp.Inst.IsTipsTwo || ShopProp.Inst.getDAdTipe) && UIProp.Inst.IsUnlockShop);
        }
        else
        {
            ShopBtn.Find("red").gameObject.SetActive(false);
        }

    }

    public void Refresh_CardRed()
    {
        CardBtn.Find("red").gameObject.SetActive(CardManage.Inst.IsNewCard);
    }

    /// <summary>
    /// Needs both the tip flag and checkpoint level 9 or higher; at level 8 the dot stays hidden
    /// even with tips pending.
    /// </summary>
    public void Refresh_LevelRed()
    {
        LevelBtn.Find("red").gameObject.SetActive(InstancePortProp.Inst.isTips && CheckpointProp.Inst.Level >= 9);
    }

    /// <summary>
    /// 点击事件
    /// </summary>

    private void Click_AddBtn()
    {
        // The add button on the diamond bag opens the shop with argument 1 instead of the default
        // 0.
        Click_ShopBtn(1);
    }

    /// <summary>
    /// A locked shop shows a hint message and returns before any panel or slot change.
    /// </summary>
    private void Click_ShopBtn(int index = 0)
    {
        if (!UIProp.Inst.IsUnlockShop)
        {
            GlobalNotifier.Notify(EventProp.HintMessageEvent.Name, new EventProp.HintMessageEvent(1, PublicFunction.ReplaceSwap(UIMainProp.Inst.GetLanguage(10009))));
            return;

        }
        UIManager.Home();
        UIManager.Show<UIShop>(index);
        // The slot is switched after the panel is shown, which also moves the highlight and turns
        // the game camera off.
        SetButtonSwitch(0);

        SDKManager.inst.BuryThePoint(87);
    }

    private void Click_CardBtn()
    {
        // Clicking while UICard is already reported open does nothing, which also skips the
        // analytics call.
        if (UIManager.GetTranOpen<UICard>()) return;
        DebugGame.Log("check uimain2  Click_CardBtn" + (!UIProp.Inst.IsUnlockCard));
        if (!UIProp.Inst.IsUnlockCard)
        {
            GlobalNotifier.Notify(EventProp.HintMessageEvent.Name, new EventProp.HintMessageEvent(1, PublicFunction.ReplaceSwap(UIMainProp.Inst.GetLanguage(10009))));
            return;
        }
        UIManager.Home();
        UIManager.Show<UICard>();
        SetButtonSwitch(1);

        SDKManager.inst.BuryThePoint(88);
    }

    /// <summary>
    /// Does not call SetButtonSwitch; the slot highlight is left as it was by this handler.
    /// </summary>
    private void Click_HomeBtn()
    {
        
        UIManager.Home();
        SDKManager.inst.BuryThePoint(89);
        ShopManager.Inst.OpenPopUpUI();
    }

    private void Click_CampBtn()
    {
        if (UIManager.GetTranOpen<UICamp>()) return;
        // Unlike the shop, card and level buttons, a locked camp returns without a hint message.
        if (!UIProp.Inst.IsUnlockCamp) return;
        UIManager.Home();
        // A pending camp red dot opens UICamp with argument 1, and the dot is cleared after the
        // switch below.
        if (IsRed)
        {
            UIManager.Show<UICamp>(1);
        }
        else
            UIManager.Show<UICamp>();
        SetButtonSwitch(3);
        Refresh_Red(3, false);
        SDKManager.inst.BuryThePoint(90);
    }

    private void Click_LevelBtn()
    {
        if (UIManager.GetTranOpen<UILevel>()) return;
        if (!UIProp.Inst.IsUnlockCheckpoint)
        {
            GlobalNotifier.Notify(EventProp.HintMessageEvent.Name, new EventProp.HintMessageEvent(1, PublicFunction.ReplaceSwap(UIMainProp.Inst.GetLanguage(10008))));
            return;
        }
        UIManager.Home();
        UIManager.Show<UILevel>();
        SetButtonSwitch(4);

        SDKManager.inst.BuryThePoint(91);
    }

    /// <summary>
    /// Runs every fixed step but only while the level lock overlay is visible.
    /// </summary>
    private void UPdate_UnlockLevel()
    {
        if (!LevelBtn.Find("lock").gameObject.activeSelf)
        {
            return;
        }
        // Hours 0 to 15 map to 8+H and hours 16 to 23 to H-16, divided by 20; for example H=10
        // gives 0.9, H=16 gives 0 and H=15 gives 1.15, which shows icon2 and the second label.
        float amount = (TimeManager.Inst.H < 16 ? 8 + TimeManager.Inst.H : TimeManager.Inst.H -16)/20f;//获取当前进度
        LevelBtn.Find("lock/timer/icon").GetComponent<Image>().fillAmount = amount;
        LevelBtn.Find("lock/timer/icon2").gameObject.SetActive(amount>=1);
        LevelBtn.Find("lock/timer/text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(3919);
        if (amount >= 1)
            LevelBtn.Find("lock/timer/text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(3920);
    }
    #region 引导任务

    //引导助手
    GameObject assistant;
    GameObject assistanTimer;
    MultiText assistantText;
    Image assistantValue;
    GameObject assistantTask;
    MultiText assistantText1;
    MultiText assistantText2;
    Button assistantBtn;

    /// <summary>
    /// Completion flags for guide tasks 1000 to 1006, indexed by task id minus 1000.
    /// </summary>
    bool[] assistantState = new bool[7];

    /// <summary>
    /// Read from TaskProp on each access, so the timer follows TaskProp's current state rather than
    /// a cached copy.
    /// </summary>
    int assistantTimerState { get => TaskProp.Inst.GuideTask_TimerState;}

    private void Loas_Assistant()
    {

        assistant = transform.Find("Main/Bottom/GuideBag").gameObject;
        assistanTimer = transform.Find("Main/Bottom/GuideBag/GuideTimer").gameObject;
        assistantText = transform.Find("Main/Bottom/GuideBag/GuideTimer/text").GetComponent<MultiText>();
        assistantValue = transform.Find("Main/Bottom/GuideBag/GuideTimer/value").GetComponent<Image>();
        assistanTimer.gameObject.SetActive(false);
        assistantTask = transform.Find("Main/Bottom/GuideBag/GuideTask").gameObject;
        assistantText1 = transform.Find("Main/Bottom/GuideBag/GuideTask/task1/text").GetComponent<MultiText>();
        assistantText2 = transform.Find("Main/Bottom/GuideBag/GuideTask/task2/text").GetComponent<MultiText>();
        assistantBtn = transform.Find("Main/Bottom/GuideBag/GuideTask/claimBtn").GetComponent<Button>();
        transform.Find("Main/Bottom/GuideBag/GuideTask/claimBtn/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(560);
        // The task panel starts hidden and its claim button starts non-interactable.
        assistantTask.gameObject.SetActive(false);
        assistantBtn.interactable = false;
    }

    /// <summary>
    /// Builds the claim label with a progress count: state 1 counts flags 0 and 1 out of 2, state 3
    /// counts flags 3 to 6 out of 4; with flags 3 and 5 set, state 3 gives " 2/4" after the label.
    /// Other states return an empty string.
    /// </summary>
    private string Check_FinishGuideTask_State(int _state)
    {

        string str = "";
        switch (_state)
        {
            case 1:
                int num = 0;
                if (assistantState[0])
                    num++;
                if (assistantState[1])
                    num++;

                str = UIMainProp.Inst.GetLanguage(560) + " " + num.ToString() + "/2";
                break;
            case 2:
                str = UIMainProp.Inst.GetLanguage(560) + " " + "0/1";
                break;
            case 3:
                int num2 = 0;
                if (assistantState[3])
                    num2++;
                if (assistantState[4])
                    num2++;
                if (assistantState[5])
                    num2++;
                if (assistantState[6])
                    num2++;
                str = UIMainProp.Inst.GetLanguage(560) + " " + num2.ToString() + "/4";
                break;

        }
        return str;
    }

    public void Refresh_GuideTask(bool _isShow = false)
    {
    }

    /// <summary>
    /// Hides each row named "task" plus the id; ids without a matching row are skipped because of
    /// the null check.
    /// </summary>
    private void Refresh_SingleGuideTask(List<int> _list)
    {
        foreach(int each in _list)
        {
            Transform taskTran = assistantTask.transform.Find("task" + each);
            if(taskTran != null)
                taskTran.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Fills one task row: text from the task table, click bound to Guide_Move(_id) after clearing
    /// old listeners so refreshes do not stack handlers, and a progress count.
    /// </summary>
    private void Refresh_SingleGuideTask(int _id,TaskProp.TaskDate _taskdata, int _index)
    {
        DebugGame.Log("check guidetask Refresh_SingleGuideTask " + _id + " : " + _taskdata.max + " : " + _taskdata.current);

        
        Transform taskTran = assistantTask.transform.Find("task" + _index);
        Task task = TaskReader.Lookup(_id);
        taskTran.Find("text").GetComponent<MultiText>().text = TaskProp.Inst.GetText(task);
        taskTran.GetComponent<Button>().onClick.RemoveAllListeners();
        taskTran.GetComponent<Button>().onClick.AddListener(() => Guide_Move(_id));

        if (_taskdata == null)
        {
            taskTran.Find("num").GetComponent<Text>().text = "1/1";
        }
        else
        {
            bool _state = _taskdata.current >= _taskdata.max;

            // Progress is capped at max and colored white when done and yellow otherwise; for
            // example current 5 with max 3 gives "3/3" in white, and current 1 with max 3 gives
            // "1/3" in yellow.
            taskTran.Find("num").GetComponent<Text>().text = PublicFunction.PaintText(Mathf.Min(_taskdata.max, _taskdata.current).ToString(), _state ? QuickColor.White : QuickColor.Yellow) + "/" + _taskdata.max;
            assistantState[_id - 1000] = _state;

            // A finished task other than 1002 returns before the row is activated, so it keeps
            // whatever visibility it had.
            if (_state && _id != 1002)
            {
                Refresh_GuideTask(false);
                return;
                
            }

        }
        // Task 1002 always shows a fixed text with "0/1" and its flag is reset to false, whatever
        // the task data said.
        if (_id == 1002)
        {
            taskTran.Find("text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(10018);
            taskTran.Find("num").GetComponent<Text>().text = "0/1";
            assistantState[_id - 1000] = false;
        }
        taskTran.gameObject.SetActive(true);
    }

    private void Guide_Move(int _id)
    {
        switch (_id)
        {
            case 1001:
                DebugGame.Log("check guide Guide_Move " + (MapManagerProp.Inst.GetRoom(2) as TowerRoom)?.GuidePoint);
                // The room-2 tower takes priority; room 3 is tried only when room 2 is not a
                // TowerRoom or has no GuidePoint, and nothing moves if neither has one.
                if ((MapManagerProp.Inst.GetRoom(2) is TowerRoom && (MapManagerProp.Inst.GetRoom(2) as TowerRoom).GuidePoint != null))
                {
                    CameraManager.Inst.CameraMove(MapManager.Inst.other.Find("towerpoint/towerPoint2").position, 0f);
                }
                else if (MapManagerProp.Inst.GetRoom(3) is TowerRoom && (MapManagerProp.Inst.GetRoom(3) as TowerRoom).GuidePoint != null)
                {
                    CameraManager.Inst.CameraMove(MapManager.Inst.other.Find("towerpoint/towerPoint3").position, 0f);
                }
                    break;
            case 10012:
                CameraManager.Inst.CameraMove(MapManager.Inst.other.Find("towerpoint/towerPoint3").position, 0f);
                break;
            
            // Tasks 1000 and 1002 move the camera to room 1; tasks 1003 to 1006 hand off to
            // TaskProp.JumpUI, and any other id does nothing.
            case 1000:
            case 1002:
                CameraManager.Inst.CameraMoveRoom(1, 0f);
                break;
            case 1003:
            case 1004:
            case 1005:
            case 1006:
                TaskProp.Inst.JumpUI(_id);
                break;

        }
    }

    /// <summary>
    /// Recomputes the countdown text and fill bar every fixed step while the timer is active, and
    /// hides both timer and task panel once the remaining time reaches zero.
    /// </summary>
    private void Update_assistantTimer()
    {
        if (assistanTimer.activeSelf)
        {
            float shijian = 0;
            float LOADING = 0;
            switch (assistantTimerState)
            {
                case 1:
                    shijian = 632;
                    LOADING = 5;
                    break;
                case 2:
                    // State 2's target depends on the current game time: past 360 it is 30*30+2 =
                    // 902, otherwise 6*30+2 = 182.
                    shijian = (TimeManager.Inst.GameTime > 360? 30 : 6) * 30 + 2;
                    LOADING = 9f;
                    break;
                case 3:
                    shijian = 362;
                    LOADING = 6f;
                    break;
                default:
                    shijian = 0;
                    LOADING = 0;
                    break;
            }
            

            // Shown time is twice the game-time gap; in state 3 at GameTime 332 the gap is 30, so
            // time is 60 and the fill is 30/30/6, about 0.17.
            float time = (shijian - TimeManager.Inst.GameTime) * 2;
            assistantText.text = PublicFunction.GetTimeMinutes(time);
            assistantValue.fillAmount = (shijian - TimeManager.Inst.GameTime)/30  / LOADING;
            if (time <= 0)
            {
                assistanTimer.SetActive(false);
                assistantTask.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Checks the two task groups in order and claims at most one per call: flags 0 and 1 with task
    /// 1000 or 1001 still current, or flags 3 to 6 with any of tasks 1003 to 1006 current.
    /// </summary>
    private void Callback_GuideTask_Finish()
    {


        if (assistantState[0] && assistantState[1] && (TaskProp.Inst.CurrentTaskDic.ContainsKey(1000) || TaskProp.Inst.CurrentTaskDic.ContainsKey(1001)))
        {
            // Tasks are completed, the tween played and the panel hidden only in the callback,
            // once the reward request has finished.
            DateHandle.Inst.PostGetCodeReward("7FFUXQQ", () => {
                TaskProp.Inst.TaskComplete(1000);
                TaskProp.Inst.TaskComplete(1001);
                DoTweenManager.Inst.UITween_Ueattifly(1, 20, 0, 0);
                assistantTask.gameObject.SetActive(false);
            });

            DebugGame.Log("check uimain2 guidetask1 finished ");
            return;
        }
        if (assistantState[3] && assistantState[4] && assistantState[5] && assistantState[6] && (TaskProp.Inst.CurrentTaskDic.ContainsKey(1003) || TaskProp.Inst.CurrentTaskDic.ContainsKey(1004) || TaskProp.Inst.CurrentTaskDic.ContainsKey(1005) || TaskProp.Inst.CurrentTaskDic.ContainsKey(1006)))
        {
            DateHandle.Inst.PostGetCodeReward("5JFHDOV", () => {
                TaskProp.Inst.TaskComplete(1003);
                TaskProp.Inst.TaskComplete(1004);
                TaskProp.Inst.TaskComplete(1005);
                TaskProp.Inst.TaskComplete(1006);
                DoTweenManager.Inst.UITween_Ueattifly(1, 20, 0, 0);
                assistantTask.gameObject.SetActive(false);
            });
            DebugGame.Log("check uimain2 guidetask2 finished ");
            return;
        }
        
    }

    /// <summary>
    /// Only state 1 of UILevelEvent is handled, and it recomputes the level red dot.
    /// </summary>
    private void Notify_Refresh(NotifyEvent notifyEvent)
    {
        EventProp.UILevelEvent notify = notifyEvent as EventProp.UILevelEvent;
        if (notify != null)
        {
            switch (notify.state)
            {
                case 1:
                    Refresh_LevelRed();
                    break;
            }
        }
    }


    #endregion
}
