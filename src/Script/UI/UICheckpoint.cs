/*
 * Runs a level screen in four visual states: preparation, where turrets, heroes and roadblocks are
 * chosen; the in-battle HUD, with money, timer, hero skill slots, speed and auto toggles, a pause
 * menu and live damage statistics; and the failure and victory panels. OnLoad caches every
 * transform and wires the buttons once. OnShow resets to preparation and rebuilds the three
 * placement lists. Global events subscribed in OnAttach drive most transitions: UICheckPointEvent
 * state codes and the game-over event. OnFixedUpdate polls hero health and cooldowns, the sticky
 * message queue and the countdown, and refreshes statistics once per second. Statistic rows are
 * named "kind,id" so later passes can parse them back into lookups.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;
public class UICheckpoint : UIBase {
    public override UILayer Layer { get { return UILayer.Back; } }
    /// <summary>
    /// Read on every access, never cached. The stored value becomes 1 after the first click on the
    /// statistics switch button, and from then on the tab's red dot stays hidden.
    /// </summary>
    private bool LevelStatisticRed { get { return ReadWrite.Inst.LevelStatisticRed.Read(false) == 1; } }
    private Transform Prepare;
    private ToggleGroupDIY prepare_btns;
    private Button turretBtn;
    private GameObject turretBtn_redspot;
    private Transform turret;
    private Button heroBtn;
    private GameObject heroBtn_redspot;
    private Transform hero;
    private Button roadblockBtn;
    private GameObject roadblockBtn_redspot;
    private Transform roadblock;
    private Button prepare_endBtn;
    private MultiText prepare_num;
    private MultiText prepare_levelno;
    private MultiText prepare_levelname;
    private MultiText prepare_combatpower_mine;
    private MultiText prepare_combatpower_enemy;
    /// <summary>
    /// The placement list currently shown in preparation. It holds the enum's default value until
    /// the first ChangeCreatTag, which compares against it and then overwrites it.
    /// Refresh_PeopleNum and the showNum button both read it.
    /// </summary>
    private CheckpointManager.CreatType curContentType;
    /// <summary>
    /// Paired sprites, where 1 is the idle look and 2 the active look. double is used by the
    /// double-speed button, refresh by the auto-battle button and speed by the quadruple-speed
    /// button.
    /// </summary>
    private Sprite double1;
    private Sprite double2;
    private Sprite refresh1;
    private Sprite refresh2;
    private Sprite speed1;
    private Sprite speed2;
    private Transform Game;
    private MultiText game_money;
    private MultiText game_levelTimer;
    private Button game_switchBtn;
    private Button game_autoBtn;
    private Button game_doubleBtn;
    private Button game_quadraBtn;
    private Transform game_PauseTab;
    private Transform game_heroContent;
    private Transform game_towerUpTab;
    private MultiText game_towerIndexText;
    private Button game_towerUpBtn1;
    private Button game_towerUpBtn2;
    private Transform PopupWindow;
    private MultiText ContentText;
    private Button ConfirmButton;
    private Button CancelButton;
    private Transform VipBuyTipsTran;
    private Transform End;
    private Transform Victory;
    private Transform unlockFacilities;
    private Transform unlockRooms;
    private Transform roomOne;
    private Button GetButtonOne;
    private Transform roomTwo;
    private Button GetButtonTwo;
    private Transform roomContent;
    private Button GetButtonContent;
    private Button BackBtnOne;
    private Button NextBtnOne;
    private Transform VictoryTwo;
    private Button BackBtnTwo;
    private Button NextBtnTwo;
    private GameObject HintObj;
    /// <summary>
    /// World position of the hint bubble captured at load; ShowHint snaps back to it before each
    /// fresh pop-up animation so repeated hints do not drift upward.
    /// </summary>
    private Vector3 hintObjVector;
    private MultiText HintText;
    private Transform messageStick;
    private Transform messageStickItem;
    private Image messageStickItem_Icon;
    private MultiText messageStickItem_Text;
    /// <summary>
    /// Message id shown in the sticky item right now. AddNewMessage compares incoming close events
    /// against it to force that item shut.
    /// </summary>
    private int messageStickID;
    private Transform designation;
    private Button statistictab_switchbtn;
    private Transform statistictab;
    private Button statisticTab_dpsBtn;
    private Button statisticTab_tBtn;
    private Transform statisticTab_content_dps;
    private Transform statisticTab_content_t;
    /// <summary>
    /// Tower whose upgrade panel is open. Its range display is switched off before another tower is
    /// selected and when the panel closes; OnHide resets it to null.
    /// </summary>
    AITower_Checkpoint game_curTowerAI;
    /// <summary>
    /// Maps each battle hero to its HUD slot. It stays null until the first Load_Game_Heros, and
    /// Update_Game_Heros returns early while it is null. Exit_Game_Heros clears it but keeps the
    /// instance.
    /// </summary>
    Dictionary<AICardHero_Checkpoint, Transform> Dict_Game_HeroObjs;
    /// <summary>
    /// -1 means no tower is selected; OnHide restores this value.
    /// </summary>
    int game_curTowerIndex = -1;
    /// <summary>
    /// Accumulates frame time for Update_Game_Statistic; the tab buttons set it to 1 so the very
    /// next tick refreshes the newly shown list instead of waiting up to a second.
    /// </summary>
    float Update_Game_Statistic_timer;
    Transform Statistic;
    Transform Statistic_main;
    GameObject Statistic_btn;
    Transform Statistic_main_content;
    /// <summary>
    /// Four reward slots per victory panel, filled from Reward0..Reward3; game-over rewards beyond
    /// the fourth are not shown.
    /// </summary>
    Transform[] rewardsOne = new Transform[4];
    Transform[] rewardsTwo = new Transform[4];
    /// <summary>
    /// FIFO queue of sticky messages; DisplaysMessage shows the head only when the item is idle,
    /// then removes it.
    /// </summary>
    List<EventProp.UIMainNewMessageEvent> messageStickStrList = new List<EventProp.UIMainNewMessageEvent>();
    /// <summary>
    /// Original position of the victory effect, so the statistics panel can push it far off screen
    /// and put it back.
    /// </summary>
    Vector3 winEffectstartPos;
    /// <summary>
    /// Pairs each hero slot in the HUD with the effect-bag child of the same index, built once in
    /// OnLoad; used to show or hide the glowing frame around a ready skill.
    /// </summary>
    Dictionary<Transform, Transform> otherLinkDic = new Dictionary<Transform, Transform>();
    /// <summary>
    /// Rewards of the last victory, kept so StartPlayVictoryDynamicEffect can reveal the matching
    /// slots after the panel is shown.
    /// </summary>
    CheckpointProp.LevelRewards[] _rewards;
    /// <summary>
    /// Runs once per load. Every Find uses a fixed hierarchy path, so renaming or moving a node in
    /// the prefab breaks the lookup here.
    /// </summary>
    protected override void OnLoad() {
        Prepare = transform.Find("MainTab/Prepare");
        prepare_endBtn = Prepare.Find("endBtn").GetComponent<Button>();
        // The start sound plays after StartGameClick, whether the game starts at once or the
        // confirmation popup opens.
        prepare_endBtn.onClick.AddListener(() => { StartGameClick();SoundManager.Inst.PlayButton(SoundEffect.LevelStartButton); });
        Prepare.Find("endBtn/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(3900);
        // Automatic placement fills the board through CheckpointManager and plays the placement
        // sound.
        Prepare.Find("autoBtn").GetComponent<Button>().onClick.AddListener(() => {
            CheckpointManager.Inst.PrepareAuto();
            SoundManager.Inst.PlayButton(SoundEffect.LevelSuccessfulPlacement);
            SDKManager.inst.BuryThePoint(835);
        });
        Prepare.Find("autoBtn/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(3901);
        // Custom toggle group that keeps exactly one of the three category tabs highlighted;
        // ChangeCreatTag drives it through ToggleOn.
        prepare_btns = Prepare.Find("btns").GetComponent<ToggleGroupDIY>();
        turret = Prepare.Find("content/turret");
        turretBtn = Prepare.Find("btns/turretBtn").GetComponent<Button>();
        // Each tab button only switches the visible list. ChangeCreatTag ignores clicks on the tab
        // that is already current.
        turretBtn.onClick.AddListener(() => { ChangeCreatTag(CheckpointManager.CreatType.turret); });
        Prepare.Find("btns/turretBtn/on/MultiText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(3903);
        Prepare.Find("btns/turretBtn/off/MultiText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(3903);
        turretBtn_redspot = Prepare.Find("btns/turretBtn/redspot").gameObject;
        hero = Prepare.Find("content/hero");
        heroBtn = Prepare.Find("btns/heroBtn").GetComponent<Button>();
        heroBtn.onClick.AddListener(() => { ChangeCreatTag(CheckpointManager.CreatType.hero); });
        Prepare.Find("btns/heroBtn/on/MultiText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(3902);
        Prepare.Find("btns/heroBtn/off/MultiText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(3902);
        heroBtn_redspot = Prepare.Find("btns/heroBtn/redspot").gameObject;
        roadblock = Prepare.Find("content/roadblock");
        roadblockBtn = Prepare.Find("btns/roadblockBtn").GetComponent<Button>();
        roadblockBtn.onClick.AddListener(() => { ChangeCreatTag(CheckpointManager.CreatType.roadblock); });
        Prepare.Find("btns/roadblockBtn/on/MultiText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(3904);
        Prepare.Find("btns/roadblockBtn/off/MultiText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(3904);
        roadblockBtn_redspot = Prepare.Find("btns/roadblockBtn/redspot").gameObject;
        // Clicking the counter hands the current list type to CheckpointManager.Reduction, so it
        // acts on whichever category is on screen.
        Prepare.Find("showNum").GetComponent<Button>().onClick.AddListener(() => { CheckpointManager.Inst.Reduction(curContentType); });
        prepare_num = Prepare.Find("showNum/value").GetComponent<MultiText>();
        prepare_levelno = Prepare.Find("title/levelNo").GetComponent<MultiText>();
        prepare_levelname = Prepare.Find("title/levelName").GetComponent<MultiText>();
        prepare_combatpower_mine = Prepare.Find("title/combatPower/mine").GetComponent<MultiText>();
        prepare_combatpower_enemy = Prepare.Find("title/combatPower/enemy").GetComponent<MultiText>();
        // Giving up in preparation uses the same exit path as abandoning mid-battle, with type,
        // room and index all zero.
        Prepare.Find("bottom/giveupBtn").GetComponent<Button>().onClick.AddListener(() => { Click_End_Eixt(0, 0, 0); });
        double1 = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_uicheckpoint, "btn_level_double_01");
        double2 = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_uicheckpoint, "btn_level_double_02");
        refresh1 = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_uicheckpoint, "btn_level_refresh_01");
        refresh2 = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_uicheckpoint, "btn_level_refresh_02");
        speed1 = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_uicheckpoint, "btn_level_speed_01");
        speed2 = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_uicheckpoint, "btn_level_speed_02");
        Game = transform.Find("MainTab/Game");
        messageStick = Game.Find("messageStick");
        messageStickItem = messageStick.Find("messageStickItem");
        // Adds MessageItemScript once if the prefab lacks it, because AddNewMessage and
        // DisplaysMessage fetch it with GetComponent without a null check.
        if (!messageStickItem.GetComponent<MessageItemScript>()) messageStickItem.gameObject.AddComponent<MessageItemScript>();
        messageStickItem_Icon = messageStickItem.Find("Bg/Image/Icon").GetComponent<Image>();
        messageStickItem_Text = messageStickItem.Find("Bg/Image/Text").GetComponent<MultiText>();
        game_money = Game.Find("Money/MoneyNumberText").GetComponent<MultiText>();
        game_levelTimer = Game.Find("LevelTimer/value").GetComponent<MultiText>();
        game_PauseTab = Game.Find("PauseTab");
        // Pausing suspends the level first and then shows the pause tab; the continue button
        // undoes both in the same order.
        Game.Find("pauseBtn").GetComponent<Button>().onClick.AddListener(() => { CheckpointProp.Inst.SuspendedStart(); game_PauseTab.gameObject.SetActive(true); });
        // Abandon leaves through Click_End_Eixt and reports an analytics point, plus an extra one
        // on level 2.
        game_PauseTab.Find("abandonBtn/btn").GetComponent<Button>().onClick.AddListener(() => { Click_End_Eixt(0, 0, 0); SDKManager.inst.BuryThePoint(904); if (CheckpointProp.Inst.GetLevel == 2) { SDKManager.inst.BuryThePoint(908); } });
        game_PauseTab.Find("abandonBtn/title/text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(3917);
        game_PauseTab.Find("retryBtn/btn").GetComponent<Button>().onClick.AddListener(() => { Click_Game_RetryBtn(); });
        game_PauseTab.Find("retryBtn/title/text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(3916);
        game_PauseTab.Find("continueBtn/btn").GetComponent<Button>().onClick.AddListener(() => { CheckpointProp.Inst.SuspendedEnd(); game_PauseTab.gameObject.SetActive(false); SDKManager.inst.BuryThePoint(906); });
        game_PauseTab.Find("continueBtn/title/text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(3918);
        game_PauseTab.Find("hintText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(3924);
        game_autoBtn = Game.Find("autoBtn").GetComponent<Button>();
        game_autoBtn.onClick.AddListener(() => { Click_Game_AutoBattleBtn(); });
        game_doubleBtn = Game.Find("doubleBtn").GetComponent<Button>();
        game_doubleBtn.onClick.AddListener(() => { Click_Game_DoubleSpdBtn(true); });
        game_quadraBtn = Game.Find("quadraBtn").GetComponent<Button>();
        game_quadraBtn.onClick.AddListener(() => {
            // Without the second month card, the quadruple button only opens the purchase tip.
            // VipBuyTipsTran is assigned further down in this method, which works because the
            // lambda runs only on a later click.
            if (!MonthCardManager.Inst.MonthCardTwo) {
                VipBuyTipsTran.gameObject.SetActive(true);
                return;
            }
            Click_Game_DoubleSpdBtn(false);
        });
        // The quadruple-speed button exists only when MainProp.Inst.IS_PAY is set.
        game_quadraBtn.gameObject.SetActive(MainProp.Inst.IS_PAY);
        game_heroContent = Game.Find("HeroBag/Scroll View/Viewport/Content");
        var _otherHbg = UIProp.Inst.linkEffect.Find("effectBag_checkPoint");
        // For each hero slot i, a head frame is created under effect-bag child i and the two are
        // paired in otherLinkDic. The effect bag must have at least as many children as the hero
        // content for GetChild(i) to succeed.
        for (int i = 0; i < game_heroContent.childCount; i++) {
            GameObject headFrame = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_ui_buffer, "headframe_new");
            headFrame.transform.SetParent(_otherHbg.GetChild(i));
            headFrame.name = "headframe";
            headFrame.transform.localScale = Vector3.one * 1.003f;
            headFrame.transform.localPosition = new Vector3(0, 20, 0);
            otherLinkDic.Add(game_heroContent.GetChild(i), _otherHbg.GetChild(i));
        }
        game_towerUpTab = Game.Find("TowerUpTab");
        game_towerIndexText = game_towerUpTab.Find("up/index").GetComponent<MultiText>();
        // The upgrade tab starts hidden and is opened only by event state 2.
        game_towerUpTab.gameObject.SetActive(false);
        PopupWindow = transform.Find("MainTab/PopupWindow");
        ContentText = PopupWindow.Find("Bg/ContentText").GetComponent<MultiText>();
        ConfirmButton = PopupWindow.Find("Bg/ConfirmButton").GetComponent<Button>();
        PopupWindow.Find("Bg/ConfirmButton/ConfirmText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(406);
        CancelButton = PopupWindow.Find("Bg/CancelButton").GetComponent<Button>();
        PopupWindow.Find("Bg/CancelButton/CancelText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(407);
        // The popup starts hidden; OpenPopupWindow attaches fresh listeners every time it opens.
        PopupWindow.gameObject.SetActive(false);
        VipBuyTipsTran = Game.Find("VipBuyTips");
        VipBuyTipsTran.GetComponent<Button>().onClick.AddListener(() => { VipBuyTipsTran.gameObject.SetActive(false); });
        VipBuyTipsTran.Find("bg/MultiText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(6018);
        VipBuyTipsTran.Find("bg/Button").GetComponent<Button>().onClick.AddListener(() => { VipBuyTipsTran.gameObject.SetActive(false); UIManager.Show<UIMonthCardGame>(); });
        VipBuyTipsTran.Find("bg/Button/MultiText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(3928);
        End = transform.Find("MainTab/End");
        End.Find("EndMian/title/titleText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(3914);
        End.Find("EndMian/describe").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(3915);
        // Both jump buttons leave the level through Click_End_Eixt with a destination type (1 or
        // 2) and room argument 2, plus an analytics point.
        End.Find("EndMian/jump/tower").GetComponent<Button>().onClick.AddListener(() =>
        {
            Click_End_Eixt(1, 2, 0);
            SDKManager.inst.BuryThePoint(482);
        });
        End.Find("EndMian/jump/tower/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(3911);
        End.Find("EndMian/jump/card").GetComponent<Button>().onClick.AddListener(() =>
        {
            Click_End_Eixt(2, 2, 0);
            SDKManager.inst.BuryThePoint(483);
        });
        End.Find("EndMian/jump/card/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(3911);
        // Tapping the failure panel background leaves with no destination.
        End.Find("EndMian/bg").GetComponent<Button>().onClick.AddListener(() =>
        {
            Click_End_Eixt(0, 0, 0);
        });
        End.Find("EndMian/describe").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(3915);
        End.Find("EndMian/prompt").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(10003);
        Victory = transform.Find("MainTab/Victory");
        Victory.Find("VictoryMain/title/titleText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(3910);
        Victory.Find("VictoryMain/main/Reward").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(3910);
        unlockFacilities = Victory.Find("VictoryMain/main/unlockFacilities");
        unlockRooms = unlockFacilities.Find("unlockRooms");
        roomOne = unlockRooms.Find("roomOne");
        GetButtonOne = roomOne.Find("GetButton").GetComponent<Button>();
        roomTwo = unlockRooms.Find("roomTwo");
        GetButtonTwo = roomTwo.Find("GetButton").GetComponent<Button>();
        roomContent = unlockRooms.Find("roomContent");
        GetButtonContent = roomContent.Find("GetButton").GetComponent<Button>();
        Victory.Find("VictoryMain/prompt").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(10003);
        // Reward slots are looked up by the suffix 0 to 3 and must exist in the prefab under
        // exactly these names.
        for (int i = 0; i < 4; i++) {
            rewardsOne[i] = Victory.Find("VictoryMain/main/RewardBG/Reward" + i);
        }
        BackBtnOne = Victory.Find("VictoryMain/bg").GetComponent<Button>();
        // Tapping the background of either victory panel leaves with no destination, the same as
        // giving up.
        BackBtnOne.onClick.AddListener(() => Click_End_Eixt(0, 0, 0));
        VictoryTwo = transform.Find("MainTab/VictoryTwo");
        for (int i = 0; i < 4; i++) {
            rewardsTwo[i] = VictoryTwo.Find("VictoryMain/main/RewardBG/Reward" + i);
        }
        VictoryTwo.Find("VictoryMain/title/titleText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(3910);
        VictoryTwo.Find("VictoryMain/prompt").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(10003);
        BackBtnTwo = VictoryTwo.Find("VictoryMain/bg").GetComponent<Button>();
        BackBtnTwo.onClick.AddListener(() => Click_End_Eixt(0, 0, 0));
        HintObj = transform.Find("MainTab/Hint").gameObject;
        // Captured before any animation so ShowHint always restarts from this point.
        hintObjVector = HintObj.transform.position;
        HintText = transform.Find("MainTab/Hint/text").GetComponent<MultiText>();
        // Registers the health-bar root with UIProp; the designation marker found under it is
        // passed to each placement manager in ShowCheckpointBtn.
        UIProp.Inst.SetBloodTranCheck(transform.Find("bloodTran"));
        designation = transform.Find("bloodTran/Other/designation");
        statistictab = transform.Find("MainTab/Game/StatisticTab");
        statistictab_switchbtn = statistictab.Find("switchbtn").GetComponent<Button>();
        statisticTab_dpsBtn = statistictab.Find("dpsBtn").GetComponent<Button>();
        statisticTab_dpsBtn.transform.Find("text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(3925);
        statisticTab_dpsBtn.transform.Find("selected/text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(3925);
        statisticTab_tBtn = statistictab.Find("tBtn").GetComponent<Button>();
        statisticTab_tBtn.transform.Find("text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(3926);
        statisticTab_tBtn.transform.Find("selected/text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(3926);
        statisticTab_content_dps = statistictab.Find("Scroll View_dps/Viewport/Content");
        statisticTab_content_t = statistictab.Find("Scroll View_t/Viewport/Content");
        // Initial placement of the statistics tab; the switch button animates it through
        // DoTweenManager, and Exit_Game_Statistic later resets it to y 460.
        statistictab.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 463);
        // The first click hides the red dot and stores 1, so LevelStatisticRed stays true from
        // then on.
        statistictab_switchbtn.onClick.AddListener(() => {
            if (!LevelStatisticRed) {
                statistictab.Find("red").gameObject.SetActive(false);
                ReadWrite.Inst.LevelStatisticRed.Write(1);
            }
            DoTweenManager.Inst.UITween_StatisticTab(statistictab.GetComponent<RectTransform>(), false);
            SDKManager.inst.BuryThePoint(852);
        });
        // The two tab buttons are mirror images: each shows its own scroll view and selected
        // marker, hides the other's, and forces an immediate refresh through the timer.
        statisticTab_dpsBtn.onClick.AddListener(() => {
            statistictab.Find("Scroll View_dps").gameObject.SetActive(true);
            statistictab.Find("Scroll View_t").gameObject.SetActive(false);
            statisticTab_dpsBtn.transform.Find("selected").gameObject.SetActive(true);
            statisticTab_tBtn.transform.Find("selected").gameObject.SetActive(false);
            Update_Game_Statistic_timer = 1f;
        });
        statisticTab_tBtn.onClick.AddListener(() => {
            statistictab.Find("Scroll View_dps").gameObject.SetActive(false);
            statistictab.Find("Scroll View_t").gameObject.SetActive(true);
            statisticTab_dpsBtn.transform.Find("selected").gameObject.SetActive(false);
            statisticTab_tBtn.transform.Find("selected").gameObject.SetActive(true);
            Update_Game_Statistic_timer = 1f;
        });
        // Default view is the damage list; the tank list is hidden until its tab is chosen.
        statistictab.Find("Scroll View_t").gameObject.SetActive(false);
        statistictab.Find("red").gameObject.SetActive(!LevelStatisticRed);
        statisticTab_dpsBtn.transform.Find("selected").gameObject.SetActive(true);
        statisticTab_tBtn.transform.Find("selected").gameObject.SetActive(false);
        // Load_Statistic must run before OnShow, which reads Statistic_btn.
        Load_Statistic();
        ScreenAdjust_OnLoad();
        // Stored after the effect bag exists so later moves of the effect can be undone exactly.
        winEffectstartPos = UIProp.Inst.linkEffect.Find("effectBag_win").position;
    }
    /// <summary>
    /// When offset_Height is positive, the preparation title and the level timer move down by that
    /// amount; for example, an offset of 40 moves a title at y 0 to y -40. Zero or negative offsets
    /// change nothing.
    /// </summary>
    protected override void ScreenAdjust_OnLoad() {
        if (GameProp.Inst.offset_Height > 0f) {
            transform.Find("MainTab/Prepare/title").GetComponent<RectTransform>().anchoredPosition -= new Vector2(0, GameProp.Inst.offset_Height);
            transform.Find("MainTab/Game/LevelTimer").GetComponent<RectTransform>().anchoredPosition -= new Vector2(0, GameProp.Inst.offset_Height);
        }
    }
    /// <summary>
    /// Runs on every display: resets to preparation, fills the title and combat power, rebuilds the
    /// lists and applies guide and level gating.
    /// </summary>
    protected override void OnShow(params object[] paramObjects) {
        base.OnShow(paramObjects);
        ChangeState(State.Prepare);
        // Both title fields show the level number; only the first adds the "Level " prefix.
        prepare_levelno.text = "Level " + CheckpointProp.Inst.GetLevel;
        prepare_levelname.text = CheckpointProp.Inst.GetLevel.ToString();
        prepare_combatpower_mine.text = ((int)CheckpointProp.Inst.BattleFightingNumber).ToString();
        prepare_combatpower_enemy.text = CheckpointProp.Inst.ZombiesFightingNumber.ToString();
        DebugGame.LogError("英雄数量：" + CardManage.Inst.CardCount + "  " + CheckpointProp.Inst.CheckPointCardList.Count);

        // All three lists must be built before ChangeCreatTag. It calls
        // TouchCreatManager_Checkpoint on the previous tab, and through Callback_PutSuccess it
        // reaches each row's UIImageClickDrag_Checkpoint, and ShowCheckpointBtn is what adds both
        // components.
        ShowCheckpointBtn(CheckpointManager.CreatType.turret);
        ShowCheckpointBtn(CheckpointManager.CreatType.hero);
        ShowCheckpointBtn(CheckpointManager.CreatType.roadblock);


        // isFirstTime forces the tab switch even when curContentType is already turret from an
        // earlier showing, so the toggle, click area and counters are always refreshed.
        ChangeCreatTag(CheckpointManager.CreatType.turret, true);
        Refresh_ButtnRedspot();
        Refresh_OnGuide();
        // 200/255 is about 0.78, a light gray tint that marks the speed and auto buttons as locked
        // below level 3.
        float grayNum = 200 / 255f;
        game_autoBtn.GetComponent<Image>().color = CheckpointProp.Inst.GetLevel < 3 ? new Color(grayNum, grayNum, grayNum, 1) : Color.white;
        game_doubleBtn.GetComponent<Image>().color = CheckpointProp.Inst.GetLevel < 3 ? new Color(grayNum, grayNum, grayNum, 1) : Color.white;
        game_quadraBtn.GetComponent<Image>().color = CheckpointProp.Inst.GetLevel < 3 ? new Color(grayNum, grayNum, grayNum, 1) : Color.white;
        // During the checkpoint guide, pausing and the bottom give-up bar are hidden so the player
        // cannot leave the scripted flow.
        bool isGuideShow = MainProp.Inst.IS_GUIDE && GuideManager.Inst.IsGuideCheckpoint();
        Game.Find("pauseBtn").gameObject.SetActive(!isGuideShow);
        Prepare.Find("bottom").gameObject.SetActive(!isGuideShow);
        UIProp.Inst.linkEffect.gameObject.SetActive(true);
        // The overview button is hidden until ChangeState enters End or Victory on a late enough
        // level.
        Statistic_btn.SetActive(false);
        // Restores the victory effect in case the statistics panel had moved it off screen last
        // time.
        UIProp.Inst.linkEffect.Find("effectBag_win").position = winEffectstartPos;
        // The live statistics tab is offered only from level 4 on.
        statistictab.gameObject.SetActive(CheckpointProp.Inst.GetLevel >= 4);
    }
    /// <summary>
    /// These four subscriptions are matched one for one by Detach calls in OnHide; adding a handler
    /// here without detaching it there would leave it firing after the panel closes.
    /// </summary>
    protected override void OnAttach(params object[] paramObjects) {
        base.OnAttach(paramObjects);
        GlobalNotifier.Attach(EventProp.UICheckPointEvent.Name, Refresh_Event);
        GlobalNotifier.Attach(EventProp.CheckpoinGameOverEvent.Name, CheckpointGameOver);
        GlobalNotifier.Attach(EventProp.CheckpoinTargetEvent.Name, UpdateMissionObjectives);
        GlobalNotifier.Attach(EventProp.UIMainNewMessageEvent.Name, AddNewMessage);
    }
    /// <summary>
    /// Runs at the fixed step. Inside FixedUpdate, Unity's Time.deltaTime returns the fixed delta,
    /// so the statistics timer still counts real seconds at that step.
    /// </summary>
    protected override void OnFixedUpdate() {
        base.OnFixedUpdate();
        Update_Game_Heros();
        DisplaysMessage();
        // In a countdown level the timer text is polled every step while running. Otherwise it
        // changes only when the target event arrives.
        if (CheckpointManager.Inst.GameState == ProcessState.Run && CheckpointProp.Inst.CheckpointTarget) {
            UpdateMissionObjectives(null);
        }
        Update_Game_Statistic();
    }
    /// <summary>
    /// Undoes per-battle UI: unsubscribes, closes pause and tower selection, hides guide fingers
    /// and link effects, and destroys statistic rows so the next level starts empty.
    /// </summary>
    protected override void OnHide() {
        base.OnHide();
        GlobalNotifier.Detach(EventProp.UICheckPointEvent.Name, Refresh_Event);
        GlobalNotifier.Detach(EventProp.CheckpoinGameOverEvent.Name, CheckpointGameOver);
        GlobalNotifier.Detach(EventProp.CheckpoinTargetEvent.Name, UpdateMissionObjectives);
        GlobalNotifier.Detach(EventProp.UIMainNewMessageEvent.Name, AddNewMessage);
        game_PauseTab.gameObject.SetActive(false);
        game_curTowerAI = null;
        game_curTowerIndex = -1;
        game_doubleBtn.transform.Find("Uefinger").gameObject.SetActive(false);
        game_autoBtn.transform.Find("Uefinger").gameObject.SetActive(false);
        UIProp.Inst.linkEffect.gameObject.SetActive(false);
        UIProp.Inst.linkEffect.Find("effectBag_win").GetChild(0).gameObject.SetActive(false);
        Exit_Game_Statistic();
    }
    #region PrepareManager
    /// <summary>
    /// IsPlaceMax reports through its out value a category that is not yet full. Starting then goes
    /// through a confirmation popup whose text names that category, except in the guide, which
    /// always starts at once.
    /// </summary>
    void StartGameClick() {
        CheckpointManager.CreatType outCreatType = CheckpointManager.CreatType.hero;
        if (CheckpointProp.Inst.IsPlaceMax(out outCreatType) || GameProp.Inst.isGuide) {
            StartGame();
        } else {
            OpenPopupWindow("", StartGame, () => { PlacedTip(); }, outCreatType, "", "");
        }
    }
    /// <summary>
    /// Restores the stored speed, with at least 1: a stored 0 gives 1 and a stored 4 gives 4. It
    /// also restores the stored auto state and updates both button sprites before switching the HUD
    /// and starting the level.
    /// </summary>
    void StartGame() {
        CheckpointProp.Inst.ChangeTimeScale(Mathf.Max(1, ReadWrite.Inst.Checkpoint2Sp.Read(false)));
        SetGameDoubleSpdBtnAccording();
        CheckpointProp.Inst.SetAutomaticCombatState(ReadWrite.Inst.CheckpointAutoAtk.Read(false) == 1);
        SetGameAutoBtnAccording();
        // The HUD state is applied before CheckpointManager.StartGame, so the dps view is active
        // when battle begins.
        ChangeState(State.Game);
        CheckpointManager.Inst.StartGame();
        // Fills the timer text once at start, since later updates come from events or from polling
        // in countdown levels.
        UpdateMissionObjectives(null);
        // Start time plus the road and mine counts go to StatisticManager; both counts are taken
        // from AIRoadbackList.Count.
        StatisticManager.Inst.AddData(StatisticType.LevelStartTime, TimeManager.Inst.GetTimeStamp());
        StatisticManager.Inst.AddData(StatisticType.RoadNum, CheckpointProp.Inst.AIRoadbackList.Count);
        StatisticManager.Inst.AddData(StatisticType.MineNum, CheckpointProp.Inst.AIRoadbackList.Count);
        DebugGame.Log("check statistic " + DateTime.Now.Ticks);
        // Daily task progress is reported twice for the same task type, with the last argument 0
        // and then 1.
        TaskDailyProp.Inst.TaskJudgment(TaskDailyProp.TaskDailyType.type3, 1, 0);
        TaskDailyProp.Inst.TaskJudgment(TaskDailyProp.TaskDailyType.type3, 1, 1);
    }
    void PlacedTip() {
    }
    /// <summary>
    /// Refreshes the money label, and when the upgrade tab is open re-checks which upgrade buttons
    /// the new balance allows.
    /// </summary>
    void UpdateGameMoney(NotifyEvent obj) {
        game_money.text = CheckpointProp.Inst.GoldCoins.ToString();
        if (game_towerUpTab.gameObject.activeSelf) {
            Update_TowerUpClick();
        }
    }
    /// <summary>
    /// A countdown level shows the remaining time. Otherwise it shows the remaining zombie target,
    /// clamped at zero, so -3 is shown as "0".
    /// </summary>
    void UpdateMissionObjectives(NotifyEvent obj) {
        if (CheckpointProp.Inst.CheckpointTarget) {
            game_levelTimer.text = PublicFunction.GetTime(CheckpointProp.Inst.CountdownTime);
        } else {
            game_levelTimer.text = Math.Max(CheckpointProp.Inst.ZombiesTargetNumber, 0).ToString();
        }
    }
    /// <summary>
    /// Builds or reuses the rows of one placement list. Each type gets one
    /// TouchCreatManager_Checkpoint, created on first use and registered with CheckpointManager.
    /// Dictionary.Add throws on a duplicate key, so the component check is what keeps registration
    /// to a single time.
    /// </summary>
    void ShowCheckpointBtn(CheckpointManager.CreatType _type) {
        int typeMaxNum = CheckpointProp.Inst.NumberBattleMax(_type);
        Transform nowT = null;
        // Default tag is "hero"; the switch swaps in the prefab name and container for the other
        // two types.
        string _unitTag = "hero";
        switch (_type) {
            case CheckpointManager.CreatType.turret:
                nowT = turret;
                _unitTag = "turret";
                break;
            case CheckpointManager.CreatType.hero:
                nowT = hero;
                break;
            case CheckpointManager.CreatType.roadblock:
                nowT = roadblock;
                _unitTag = "roadblock";
                break;
        }
        TouchCreatManager_Checkpoint TCManager = nowT.GetComponent<TouchCreatManager_Checkpoint>();
        if (TCManager == null) {
            TCManager = nowT.gameObject.AddComponent<TouchCreatManager_Checkpoint>();
            TCManager.ResetDate(_type, designation);
            CheckpointManager.Inst.touchCreatManagerDic.Add(_type, TCManager);
        }
        nowT.GetComponent<ScrollRect>().horizontal = true;
        // The content is taken as the first child of the first child; RefreshCreatType finds the
        // same node by the path "Viewport/Content", so the two must stay in step.
        Transform contentT = nowT.GetChild(0).GetChild(0);
        // All rows are hidden first so a smaller maximum than last time leaves the extra rows
        // inactive.
        foreach (Transform item in contentT) {
            item.gameObject.SetActive(false);
        }
        DebugGame.Log("check ShowCheckpointBtn " + _type + ":" + typeMaxNum);
        // Existing rows are reused before new ones are created. With 5 rows and a maximum of 7,
        // rows 0 to 4 are reactivated and two prefabs named "5" and "6" are added.
        for (int i = 0; i < typeMaxNum; i++) {
            // Copied per iteration so each drag component gets its own index.
            int _inde = i;
            Transform _t = null;
            if (i < contentT.childCount) {
                _t = contentT.GetChild(i);
                _t.gameObject.SetActive(true);
            } else {
                _t = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_ui_parts_level, _unitTag).transform;
                _t.gameObject.name = i.ToString();
                _t.SetParent(contentT, false);
            }
            // Clears any earlier highlight before the row's data is filled in; RefreshCreatType at
            // the end highlights the rows that are already placed.
            Refresh_UnitOnstate(_t, false);
            Refresh_SingleUnit(_type, _t, i);
            UIImageClickDrag_Checkpoint UICD = _t.GetComponent<UIImageClickDrag_Checkpoint>();
            if (UICD == null) {
                UICD = _t.gameObject.AddComponent<UIImageClickDrag_Checkpoint>();
            }
            UICD.OnBorn(_inde, TCManager);
        }
        RefreshCreatType(_type, nowT.transform);
    }
    /// <summary>
    /// Fills one row from the data at _index of its category: hero card data with its table row, a
    /// turret's table row, or a roadblock's attributes.
    /// </summary>
    void Refresh_SingleUnit(CheckpointManager.CreatType _type, Transform _t, int _index) {
        switch (_type) {
            case CheckpointManager.CreatType.hero:
                HeroAttribute _hero = CheckpointProp.Inst.GetCardData(_index);
                TCard _heroTable = TCardReader.Lookup(_hero.ID);
                _t.Find("icon").GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_card_small, "" + _hero.ID);
                _t.Find("icon/lv").GetComponent<MultiText>().text = "Lv." + _hero.level;
                _t.Find("icon/name").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(_heroTable.Name);
                // The skill badge appears only when the card's Skill1 is positive, and its sprite
                // is set only then.
                _t.Find("icon/skill").gameObject.SetActive(_heroTable.Skill1 > 0);
                if (_heroTable.Skill1 > 0)
                    _t.Find("icon/skill").GetComponent<Image>().sprite = CardManage.Inst.GetSkillIconSprite(_heroTable.Skill1);
                CardManage.Inst.RefreshStar(_t.Find("icon/stars"), _hero);
                break;
            case CheckpointManager.CreatType.turret:
                TRoomcontent _turretTable = TRoomcontentReader.Lookup(CheckpointProp.Inst.GetAITowerData(_index).tableID);
                // Resources2 is parsed as an integer sprite index, so a non-numeric table value
                // throws here.
                _t.Find("icon").GetComponent<Image>().sprite = UIProp.Inst.GetSprites(SpritesType.ContentLockIcon, int.Parse(_turretTable.Resources2));
                _t.Find("lv").GetComponent<MultiText>().text = "Lv." + _turretTable.Menulevel;
                _t.Find("name").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(_turretTable.UnitnameId) ?? "";
                break;
            case CheckpointManager.CreatType.roadblock:
                AIRoadblockAttribute _roadbackTable = CheckpointProp.Inst.GetAIRoadbackData(_index);
                // Roadblock rows always show "Lv.100". The name comes from the roadblock type:
                // Draggable and Mines have their own texts and every other type shares a third.
                _t.Find("lv").GetComponent<MultiText>().text = "Lv." + 100;
                _t.Find("name").GetComponent<MultiText>().text = (_roadbackTable.type == AIRoadblockEnum.Draggable ? UIMainProp.Inst.GetLanguage(579) : (_roadbackTable.type == AIRoadblockEnum.Mines ? UIMainProp.Inst.GetLanguage(3452) : UIMainProp.Inst.GetLanguage(577))) ?? "";
                break;
        }
    }
    /// <summary>
    /// Opens the upgrade panel for tower _id. The previous tower's range display is switched off
    /// first so only one range is drawn. The panel is placed over the tower's world position
    /// through UIProp.GetVertexPos.
    /// </summary>
    void Refresh_TowerUpPanel(int _id, Vector3 _pos) {
        if (game_curTowerAI != null) {
            game_curTowerAI.Refresh_Atrrange(false);
        }
        game_curTowerAI = CheckpointAIManager.Inst.Get_TowerWithId(_id);
        game_towerUpTab.gameObject.SetActive(true);
        // Multi-line text of tower id, attack, range, interval to two decimals, splash range and
        // slow effect, read from the tower's AI.
        game_towerIndexText.text = "炮塔Id " + _id + "\n攻击力 " + game_curTowerAI.Atk + "\n攻击范围 " + game_curTowerAI.AtkRange + "\n攻击间隔 " + game_curTowerAI.FinalAtkInterval.ToString("f2") + "\n溅射范围 " + game_curTowerAI.BoomRange_level_fx + "\n减速效果 " + game_curTowerAI.Snow_fx + "\n";
        game_towerUpTab.Find("up").GetComponent<RectTransform>().anchoredPosition = UIProp.Inst.GetVertexPos(_pos, 0);
        game_curTowerAI.Refresh_Atrrange(true);
    }
    /// <summary>
    /// Maps ids 1 to 5 to an attribute label plus a language text; any other id returns "Error".
    /// </summary>
    public string Get_TowerUpAttrName(int _id) {
        switch (_id) {
            case 1:
                return "攻击力" + UIMainProp.Inst.GetLanguage(QuickLanguage.temp);
            case 2:
                return "攻击速度" + UIMainProp.Inst.GetLanguage(QuickLanguage.temp);
            case 3:
                return "溅射范围" + UIMainProp.Inst.GetLanguage(QuickLanguage.temp);
            case 4:
                return "攻击范围" + UIMainProp.Inst.GetLanguage(QuickLanguage.temp);
            case 5:
                return "减速效果" + UIMainProp.Inst.GetLanguage(QuickLanguage.temp);
        }
        return "Error";
    }
    /// <summary>
    /// A cost of -1 disables that upgrade. Otherwise the button is enabled only when CostMoney,
    /// called with false, returns true for that cost.
    /// </summary>
    void Update_TowerUpClick() {
        game_towerUpBtn1.interactable = game_curTowerAI.Lv_levelUpCost1 != -1 && CheckpointProp.Inst.CostMoney(game_curTowerAI.Lv_levelUpCost1, false);
        game_towerUpBtn2.interactable = game_curTowerAI.Lv_levelUpCost2 != -1 && CheckpointProp.Inst.CostMoney(game_curTowerAI.Lv_levelUpCost2, false);
    }
    #endregion
    #region GameManager
    /// <summary>
    /// Called on event state 1. It binds each hero in PlayCards to HUD slot i, in the dictionary's
    /// enumeration order, and creates matching statistic rows. The hero content needs at least as
    /// many child slots as there are heroes.
    /// </summary>
    void Load_Game_Heros() {
        List<AICardHero_Checkpoint> cardHeros = new List<AICardHero_Checkpoint>(CheckpointProp.Inst.PlayCards.Values);
        Dict_Game_HeroObjs = new Dictionary<AICardHero_Checkpoint, Transform>();
        for (int i = 0; i < cardHeros.Count; i++) {
            AICardHero_Checkpoint _hero = cardHeros[i];
            GameObject _heroObj = game_heroContent.GetChild(i).gameObject;
            _heroObj.GetComponent<RectTransform>().localScale = Vector3.one;
            // Icon rotations are reset because slots are reused across battles and may keep a
            // rotation from an earlier animation.
            _heroObj.transform.Find("icon").GetComponent<RectTransform>().eulerAngles = Vector3.one;
            _heroObj.transform.Find("icon_jieneng").GetComponent<RectTransform>().eulerAngles = Vector3.one;
            // The slot is named after the hero ID; Play_ReleaseSkill_effect finds the slot again
            // by comparing this name.
            _heroObj.name = cardHeros[i].ID.ToString();
            // Frame sprite index is rarity plus 2, so rarity 1 loads "bg_common_frame_03".
            _heroObj.transform.Find("skillFrame").GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_cardbg, "bg_common_frame_0" + (cardHeros[i].Rarity + 2));
            _heroObj.transform.Find("icon").GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_card_smallicon, "" + cardHeros[i].ID);
            _heroObj.transform.Find("icon_jieneng").GetComponent<Image>().sprite = CardManage.Inst.GetSkillIconSprite(cardHeros[i].ActiveSkill.Id);
            // The skill button starts disabled; Update_Game_Heros enables it once the cooldown has
            // fully charged.
            _heroObj.transform.Find("icon").GetComponent<Button>().interactable = false;
            Button _clickbut = _heroObj.transform.Find("icon").GetComponent<Button>();
            // Listeners are removed before adding because the same slot objects are reused every
            // battle.
            _clickbut.onClick.RemoveAllListeners();

            _clickbut.onClick.AddListener(() => {
                DebugGame.Log("check guide " + CheckpointProp.Inst.Level);
                // On level 3, skill clicks are ignored until the guide window is open or timeline
                // 39 has been done.
                if (CheckpointProp.Inst.Level == 3 && !UIManager.GetTranOpen<UIGuide>() && !GuideProp.Inst.Check_Timeline(39)) {
                    DebugGame.LogError("check guide ReleaseSkill!!!!");
                    return;
                }
                // The icon is turned off only when ReleaseSkill reports success.
                if (_hero.ReleaseSkill()) {
                    Refresh_GameHeroIcon(_heroObj.transform, false);
                    DebugGame.Log("check 点击释放技能");
                }
            });
            _heroObj.transform.Find("hp/Fill").GetComponent<Image>().fillAmount = 1;
            _heroObj.transform.Find("sp/Fill").GetComponent<Image>().fillAmount = 0;
            _heroObj.transform.Find("headframe").gameObject.SetActive(false);
            GameObject _die = _heroObj.transform.Find("die").gameObject;
            _die.SetActive(false);
            Component _dieIconCom = _heroObj.transform.Find("die/dieBtn");
            _dieIconCom.GetComponent<Button>().onClick.RemoveAllListeners();
            // The revive button acts only once RestSchedule has reached zero, then hides the death
            // overlay.
            _dieIconCom.GetComponent<Button>().onClick.AddListener(() => {
                DebugGame.LogGreen(_hero.RestSchedule.ToString());
                if (_hero.RestSchedule <= 0f) {
                    _hero.Rest(false);
                    _die.SetActive(false);
                }
            });
            _heroObj.SetActive(true);
            Dict_Game_HeroObjs.Add(_hero, _heroObj.transform);
            // Every hero gets one row in the live damage list and one in the end-of-level
            // overview. Both are named "hero,ID" for later parsing in the statistics passes.
            GameObject _OtherStaObj = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_ui_parts_level, "statisticObj");
            GameObject _OtherStaObj2 = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_ui_parts_level, "statisticObj2");
            _OtherStaObj.transform.Find("icon").GetComponent<Image>().sprite = _OtherStaObj2.transform.Find("icon").GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_card_smallicon, "" + cardHeros[i].ID);
            _OtherStaObj.transform.Find("frame").GetComponent<Image>().sprite = _OtherStaObj2.transform.Find("frame").GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_cardbg, "bg_common_frame_0" + (cardHeros[i].Rarity + 2));
            _OtherStaObj.transform.SetParent(statisticTab_content_dps, false);
            _OtherStaObj2.transform.SetParent(Statistic_main_content, false);
            _OtherStaObj.name = _OtherStaObj2.name =
            "hero," + cardHeros[i].ID;
            _OtherStaObj2.transform.Find("name").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(_hero.CardTable.Name);
            _OtherStaObj.SetActive(true);
            // Melee heroes also get a row in the tank list, with a different fill sprite, under
            // the same "hero,ID" name.
            if (_hero.IsMelee) {
                GameObject _MeleeStaObj = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_ui_parts_level, "statisticObj");
                _MeleeStaObj.transform.Find("icon").GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_card_smallicon, "" + cardHeros[i].ID);
                _MeleeStaObj.transform.Find("frame").GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_cardbg, "bg_common_frame_0" + (cardHeros[i].Rarity + 2));
                _MeleeStaObj.transform.Find("Slider/Fill Area/Fill").GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_uicheckpoint, "item_level_tj-tao_03");
                _MeleeStaObj.transform.SetParent(statisticTab_content_t, false);
                _MeleeStaObj.name = "hero," + cardHeros[i].ID;
                _MeleeStaObj.SetActive(true);
            }
        }
        DebugGame.Log("check statistic " + CheckpointAIManager.Inst.TowerList.Count);
        // Each tower gets damage and overview rows named "tower,tableID". The label is "L" when
        // Facid is below 22 and "R" otherwise, followed by the map's tower index, so Facid 5 shows
        // "L" plus GetTowerIndex(5).
        for (int i = 0; i < CheckpointAIManager.Inst.TowerList.Count; i++) {
            GameObject _OtherStaObj = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_ui_parts_level, "statisticObj");
            GameObject _OtherStaObj2 = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_ui_parts_level, "statisticObj2");
            DebugGame.Log("check _turretTable " + CheckpointAIManager.Inst.TowerList[i].mAttr.tableID);
            TRoomcontent _turretTable = TRoomcontentReader.Lookup(CheckpointAIManager.Inst.TowerList[i].mAttr.tableID);
            _OtherStaObj.transform.Find("icon").GetComponent<Image>().sprite =
			_OtherStaObj2.transform.Find("icon").GetComponent<Image>().sprite = UIProp.Inst.GetSprites(SpritesType.ContentIcon_unlock, int.Parse(_turretTable.Resources2));
            _OtherStaObj.transform.SetParent(statisticTab_content_dps, false);
            _OtherStaObj2.transform.SetParent(Statistic_main_content, false);
            _OtherStaObj.name = _OtherStaObj2.name = "tower," + CheckpointAIManager.Inst.TowerList[i].mAttr.tableID;
            _OtherStaObj.transform.Find("icon/pos").gameObject.SetActive(true);
            _OtherStaObj.transform.Find("icon/pos").GetComponent<MultiText>().text =
            _OtherStaObj2.transform.Find("name").GetComponent<MultiText>().text = (_turretTable.Facid < 22 ? "L" : "R") + MapManagerProp.Inst.GetTowerIndex(_turretTable.Facid);
            _OtherStaObj.SetActive(true);
        }
    }
    /// <summary>
    /// Event state 12: finds the slot whose name matches the hero ID, plays its "ready" trigger and
    /// shows the jump effect, which a delayed call hides after 2 seconds.
    /// </summary>
    void Play_ReleaseSkill_effect(AICardHero _index) {
        for (int i = 0; i < game_heroContent.childCount; i++) {
            if (game_heroContent.GetChild(i).name == _index.ID.ToString()) {
                GameObject _heroObj = game_heroContent.GetChild(i).gameObject;
                _heroObj.GetComponent<Animator>().SetTrigger("ready");
                _heroObj.transform.Find("Uecardjump_start").gameObject.SetActive(true);
                DoTweenManager.Inst.DelayFunction(2f, () => { _heroObj.transform.Find("Uecardjump_start").gameObject.SetActive(false); });
            }
        }
    }
    /// <summary>
    /// Polled every fixed step. It sets the health fill from Hp/HPMax and the skill charge from the
    /// cooldown: remaining 3 of 12 gives 1 - 3/12 = 0.75.
    /// </summary>
    void Update_Game_Heros() {
        if (Dict_Game_HeroObjs == null)
            return;
        foreach (KeyValuePair<AICardHero_Checkpoint, Transform> item in Dict_Game_HeroObjs) {
            AICardHero_Checkpoint _hero = item.Key;
            Transform _heroObj = item.Value;
            float hp = _hero.Hp;
            float restMona = CheckpointProp.Inst.GetCardSkillsRemainingCD(_hero.CardID);
            float maxMona = CheckpointProp.Inst.GetCardSkillsCD(_hero.CardID);
            float nowMona = 1 - restMona / maxMona;
            _heroObj.Find("hp/Fill").GetComponent<Image>().fillAmount = hp / _hero.HPMax;
            // At exactly zero health the death overlay shows revive progress, and the head frame
            // and linked effect are hidden; the charge fill is updated only while alive.
            if (hp == 0) {
                Transform _die = _heroObj.transform.Find("die");
                if (!_die.gameObject.activeSelf) {
                    _die.gameObject.SetActive(true);
                }
                _heroObj.transform.Find("die/dieIcon").GetComponent<Image>().fillAmount = _hero.RestSchedule;
                _heroObj.transform.Find("die/Text").gameObject.SetActive(false);
                _heroObj.transform.Find("headframe").gameObject.SetActive(false);
                if (otherLinkDic[_heroObj.transform].gameObject.activeSelf) {
                    otherLinkDic[_heroObj.transform].gameObject.SetActive(false);
                }
            } else
                _heroObj.Find("sp/Fill").GetComponent<Image>().fillAmount = nowMona;
            // Turning the icon on happens once per charge, guarded by the button not yet being
            // interactable. While charging, below 1, the icon is turned off on every step. A dead
            // hero with full charge is left unchanged.
            if (nowMona >= 1f && !_heroObj.Find("icon").GetComponent<Button>().interactable && hp > 0) {
                Refresh_GameHeroIcon(_heroObj, true);
            } else if (nowMona < 1f) {
                Refresh_GameHeroIcon(_heroObj, false);
            }
        }
    }
    /// <summary>
    /// Strips icon listeners, hides hero slots and linked effects, and empties the dictionary so
    /// Update_Game_Heros loops over nothing. It then calls CheckpointManager.Exit(-1, 0, 0).
    /// </summary>
    void Exit_Game_Heros() {
        if (Dict_Game_HeroObjs != null) {
            foreach (KeyValuePair<AICardHero_Checkpoint, Transform> item in Dict_Game_HeroObjs) {
                item.Value.Find("icon").GetComponent<Button>().onClick.RemoveAllListeners();
                item.Value.gameObject.SetActive(false);
            }
            Dict_Game_HeroObjs.Clear();
        }
        foreach (var inde in otherLinkDic) {
            inde.Value.gameObject.SetActive(false);
        }
        CheckpointManager.Inst.Exit(-1, 0, 0);
    }
    /// <summary>
    /// Runs once per accumulated second and only for the visible list. Each row's "kind,id" name
    /// selects a statistic: in the damage list "hero" is card damage, "tower" tower damage and
    /// "Mines" mine damage.
    /// </summary>
    void Update_Game_Statistic() {
        Update_Game_Statistic_timer += Time.deltaTime;
        if (Update_Game_Statistic_timer >= 1f) {
            Update_Game_Statistic_timer = 0f;
            if (statistictab.Find("Scroll View_dps").gameObject.activeSelf) {
                List<float> _order = new List<float>();

                for (int i = 0; i < statisticTab_content_dps.childCount; i++) {
                    string[] _name = statisticTab_content_dps.GetChild(i).name.Split(',');
                    StatisticType _type = StatisticType.CardDamage;
                    switch (_name[0]) {
                        case "hero":
                            _type = StatisticType.CardDamage;
                            break;
                        case "tower":
                            _type = StatisticType.TowerDamage;
                            break;
                        case "Mines":
                            _type = StatisticType.MineDamage;
                            break;
                    }
                    float _percent = StatisticManager.Inst.GetData_Percent(_type, int.Parse(_name[1]));
                    // The slider shows the share and the value text shows the raw total with no
                    // decimals.
                    statisticTab_content_dps.GetChild(i).Find("Slider").GetComponent<Slider>().value = _percent;
                    float _num = StatisticManager.Inst.GetData(_type, int.Parse(_name[1]));
                    statisticTab_content_dps.GetChild(i).Find("value").GetComponent<MultiText>().text = _num.ToString("f0");
                    _order.Add(_percent);
                }
                // Rows are ranked by share, largest first. Shares 0.2, 0.5 and 0.3 sort to 0.2,
                // 0.3, 0.5; the 0.5 row moves to index 0, the 0.3 row to 1 and the 0.2 row to 2.
                // Zero shares are skipped, so those rows are not moved.
                _order.Sort((float x, float y) => { return x.CompareTo(y); });
                for (int i = _order.Count - 1; i >= 0; i--) {
                    for (int j = 0; j < statisticTab_content_dps.childCount; j++) {
                        if (_order[i] != 0 && statisticTab_content_dps.GetChild(j).Find("Slider").GetComponent<Slider>().value == _order[i]) {
                            statisticTab_content_dps.GetChild(j).SetSiblingIndex(_order.Count - 1 - i);
                            break;
                        }
                    }
                }
            }
            if (statistictab.Find("Scroll View_t").gameObject.activeSelf) {
                List<float> _order = new List<float>();
                for (int i = 0; i < statisticTab_content_t.childCount; i++) {
                    string[] _name = statisticTab_content_t.GetChild(i).name.Split(',');
                    // In the tank list "hero" maps to card defence and every other kind to road
                    // defence.
                    StatisticType _type = _name[0] == "hero" ? StatisticType.CardDefence : StatisticType.RoadDefence;
                    float _percent = StatisticManager.Inst.GetData_Percent(_type, int.Parse(_name[1]));
                    statisticTab_content_t.GetChild(i).Find("Slider").GetComponent<Slider>().value = _percent;
                    float _num = StatisticManager.Inst.GetData(_type, int.Parse(_name[1]));
                    statisticTab_content_t.GetChild(i).Find("value").GetComponent<MultiText>().text = _num.ToString("f0");
                    _order.Add(_percent);
                }
                _order.Sort((float x, float y) => { return x.CompareTo(y); });
                for (int i = _order.Count - 1; i >= 0; i--) {
                    for (int j = 0; j < statisticTab_content_t.childCount; j++) {
                        // Same ranking as the damage list, with rows at zero share skipped by
                        // checking the slider value.
                        if (statisticTab_content_t.GetChild(j).Find("Slider").GetComponent<Slider>().value != 0 && statisticTab_content_t.GetChild(j).Find("Slider").GetComponent<Slider>().value == _order[i]) {
                            statisticTab_content_t.GetChild(j).SetSiblingIndex(_order.Count - 1 - i);
                            break;
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Destroys all rows of both live lists and the overview, returns the tab to y 460 with its
    /// arrow flipped, reselects the damage tab and clears StatisticManager. Object.Destroy takes
    /// effect at the end of the frame, so the rows still count as children until then.
    /// </summary>
    void Exit_Game_Statistic() {
        statistictab.Find("Scroll View_t").gameObject.SetActive(false);
        for (int i = statisticTab_content_dps.childCount - 1; i >= 0; i--) {
            UnityEngine.Object.Destroy(statisticTab_content_dps.GetChild(i).gameObject);
        }
        statistictab.Find("Scroll View_dps").gameObject.SetActive(false);
        for (int i = statisticTab_content_t.childCount - 1; i >= 0; i--) {
            UnityEngine.Object.Destroy(statisticTab_content_t.GetChild(i).gameObject);
        }
        for (int i = Statistic_main_content.childCount - 1; i >= 0; i--) {
            UnityEngine.Object.Destroy(Statistic_main_content.GetChild(i).gameObject);
        }
        statistictab.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 460);
        statistictab.Find("switchbtn/Image").GetComponent<RectTransform>().eulerAngles = new Vector3(0, 0, -180);
        statisticTab_dpsBtn.transform.Find("selected").gameObject.SetActive(true);
        statisticTab_tBtn.transform.Find("selected").gameObject.SetActive(false);
        StatisticManager.Inst.ClearData();
    }
    /// <summary>
    /// Builds the end-of-level overview once. Opening it moves the victory effect 10000 units up,
    /// out of view, and the back button puts it at the saved position again.
    /// </summary>
    void Load_Statistic() {
        Statistic = transform.Find("MainTab/Statistic");
        Statistic_btn = Statistic.Find("statisticBtn").gameObject;
        Statistic_main = Statistic.Find("MainTab");
        Statistic_main.gameObject.SetActive(false);
        Statistic.Find("statisticBtn").GetComponent<Button>().onClick.AddListener(() => {
            Statistic_main.gameObject.SetActive(true);
            ShowRefresh_Statistic();
            SDKManager.inst.BuryThePoint(854);
            UIProp.Inst.linkEffect.Find("effectBag_win").position = winEffectstartPos + Vector3.up * 10000;
        });
        Statistic_main.Find("back").GetComponent<Button>().onClick.AddListener(() => {
            Statistic_main.gameObject.SetActive(false);
            UIProp.Inst.linkEffect.Find("effectBag_win").position = winEffectstartPos;
        });
        Statistic_main.Find("title").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(3927);
        Statistic_main.Find("subtitle/text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(3925);
        Statistic_main.Find("subtitle/text2").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(3926);
        Statistic_main.Find("text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(10003);
        Statistic_main_content = Statistic_main.Find("Scroll View/Viewport/Content");
    }
    /// <summary>
    /// Fills the overview rows: the first slider is the damage share and the second the defence
    /// share, both from GetData_Percent_Max and printed through Float2Percent with 100.
    /// </summary>
    void ShowRefresh_Statistic() {
        List<float> _order = new List<float>();
        for (int i = 0; i < Statistic_main_content.childCount; i++) {
            Transform _tran = Statistic_main_content.GetChild(i);
            string[] _name = _tran.name.Split(',');
            int _id = int.Parse(_name[1]);
            float num1; float num2;
            switch (_name[0]) {
                // Hero rows have both shares and are ranked by damage.
                case "hero":
                    num1 = StatisticManager.Inst.GetData_Percent_Max(StatisticType.CardDamage, _id);
                    num2 = StatisticManager.Inst.GetData_Percent_Max(StatisticType.CardDefence, _id);
                    _tran.Find("Slider1").GetComponent<Slider>().value = num1;
                    _tran.Find("Slider2").GetComponent<Slider>().value = num2;
                    _tran.Find("value1").GetComponent<MultiText>().text = PublicFunction.Float2Percent(num1, 100f);
                    _tran.Find("value2").GetComponent<MultiText>().text = PublicFunction.Float2Percent(num2, 100f);
                    _order.Add(num1);
                    break;
                // Tower rows have damage only; the second slider and text are forced to zero.
                case "tower":
                    num1 = StatisticManager.Inst.GetData_Percent_Max(StatisticType.TowerDamage, _id);
                    num2 = 0f;
                    DebugGame.Log("check sta " + num1 + " : " + num2);
                    _tran.Find("Slider1").GetComponent<Slider>().value = num1;
                    _tran.Find("Slider2").GetComponent<Slider>().value = 0;
                    _tran.Find("value1").GetComponent<MultiText>().text = PublicFunction.Float2Percent(num1, 100f);
                    _tran.Find("value2").GetComponent<MultiText>().text = PublicFunction.Float2Percent(num2, 100f);
                    _order.Add(num1);
                    break;
                // Mines and roadblock rows are filled but add nothing to _order, so only hero and
                // tower rows are ranked.
                case "Mines":
                    num1 = StatisticManager.Inst.GetData_Percent_Max(StatisticType.MineDamage, _id);
                    num2 = 0f;
                    _tran.Find("Slider1").GetComponent<Slider>().value = num1;
                    _tran.Find("Slider2").GetComponent<Slider>().value = num2;
                    _tran.Find("value1").GetComponent<MultiText>().text = PublicFunction.Float2Percent(num1, 100f);
                    _tran.Find("value2").GetComponent<MultiText>().text = PublicFunction.Float2Percent(num2, 100f);
                    break;
                case "roadblock":
                    num1 = 0f;
                    num2 = StatisticManager.Inst.GetData_Percent_Max(StatisticType.RoadDefence, _id);
                    _tran.Find("Slider1").GetComponent<Slider>().value = num1;
                    _tran.Find("Slider2").GetComponent<Slider>().value = num2;
                    _tran.Find("value1").GetComponent<MultiText>().text = PublicFunction.Float2Percent(num1, 100f);
                    _tran.Find("value2").GetComponent<MultiText>().text = PublicFunction.Float2Percent(num2, 100f);
                    break;
            }
        }
        // Ranking matches the live lists: descending by first slider, skipping zero shares.
        _order.Sort((float x, float y) => { return x.CompareTo(y); });
        for (int i = _order.Count - 1; i >= 0; i--) {
            for (int j = 0; j < Statistic_main_content.childCount; j++) {
                if (_order[i] != 0 && Statistic_main_content.GetChild(j).Find("Slider1").GetComponent<Slider>().value == _order[i]) {
                    Statistic_main_content.GetChild(j).SetSiblingIndex(_order.Count - 1 - i);
                    break;
                }
            }
        }
    }
    #endregion
    #region UICheckpoint
    /// <summary>
    /// Switches the preparation tab. A repeated click on the current tab does nothing unless
    /// isFirstTime forces it. Otherwise it moves the toggle, changes the board's click area,
    /// cancels any pending placement on the old tab, and shows only the new list.
    /// </summary>
    void ChangeCreatTag(CheckpointManager.CreatType _tag, bool isFirstTime = false) {
        if (curContentType == _tag && !isFirstTime) {
            return;
        }

        switch (_tag) {
            case CheckpointManager.CreatType.turret:
                prepare_btns.ToggleOn(turretBtn.transform);
                break;
            case CheckpointManager.CreatType.hero:
                prepare_btns.ToggleOn(heroBtn.transform);
                break;
            case CheckpointManager.CreatType.roadblock:
                prepare_btns.ToggleOn(roadblockBtn.transform);
                break;
        }
        CheckpointManager.Inst.ChangeClickArea(_tag);
        // The cancel goes to the tab being left, still held in curContentType, so a drag started
        // there cannot finish after the switch.
        switch (curContentType) {
            case CheckpointManager.CreatType.turret:
                turret.GetComponent<TouchCreatManager_Checkpoint>().CancleEvent(true);
                break;
            case CheckpointManager.CreatType.hero:
                hero.GetComponent<TouchCreatManager_Checkpoint>().CancleEvent(true);
                break;
            case CheckpointManager.CreatType.roadblock:
                roadblock.GetComponent<TouchCreatManager_Checkpoint>().CancleEvent(true);
                break;
        }
        turret.gameObject.SetActive(_tag == CheckpointManager.CreatType.turret);
        hero.gameObject.SetActive(_tag == CheckpointManager.CreatType.hero);
        roadblock.gameObject.SetActive(_tag == CheckpointManager.CreatType.roadblock);

        // Updated before Refresh_PeopleNum, which reads it to show the new tab's count.
        curContentType = _tag;
        Refresh_PeopleNum();
        Callback_PutSuccess(0);
    }
    enum State {
        Prepare, Game, End, Victory
    }
    /// <summary>
    /// Sets panel visibility for a state. The HUD stays visible under the failure panel. The
    /// victory panels are only hidden here, because CheckpointGameOver decides which one to show.
    /// </summary>
    void ChangeState(State _state) {
        Prepare.gameObject.SetActive(_state == State.Prepare);
        Game.gameObject.SetActive(_state == State.Game || _state == State.End);
        End.gameObject.SetActive(_state == State.End);
        if (_state != State.Victory) {
            Victory.gameObject.SetActive(false);
            VictoryTwo.gameObject.SetActive(false);
        }
        // The victory effect plays only in Victory and never on level 11.
        UIProp.Inst.linkEffect.Find("effectBag_win").GetChild(0).gameObject.SetActive(_state == State.Victory && CheckpointProp.Inst.Level != 11);
        if (_state == State.Victory) GameProp.Inst.Replay(UIProp.Inst.linkEffect.Find("effectBag_win"));
        // Entering End or Victory tears down the hero HUD and records the pass time; the overview
        // button appears only above level 4 and never on level 11.
        if (_state == State.End || _state == State.Victory) {
            if (CheckpointProp.Inst.GetLevel > 4 && CheckpointProp.Inst.GetLevel != 11) {
                Statistic_btn.SetActive(true);
            }
            Exit_Game_Heros();
            StatisticManager.Inst.AddData(StatisticType.LevelPassTime, TimeManager.Inst.GetTimeStamp());
        }
        // Entering battle shows the damage list, since Exit_Game_Statistic hides it.
        if(_state == State.Game)
		{
            statistictab.Find("Scroll View_dps").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Event state 10: hides every preparation child except the placement list.
    /// </summary>
    void HidePrepareInterface() {
        foreach (Transform item in Prepare) {
            if (item.name != "content") item.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Event state 11: shows the preparation children again. The auto button stays hidden below
    /// level 3, and the list stays in its current state up to level 3.
    /// </summary>
    void DisplayPrepareInterface() {
        DebugGame.Log("check uicheckpoint DisplayPrepareInterface " + CheckpointProp.Inst.Level);
        foreach (Transform item in Prepare) {
            if (item != null && item.gameObject != null) {
                if (CheckpointProp.Inst.Level < 3 && item.name == "autoBtn") continue;
                if (CheckpointProp.Inst.Level <= 3 && item.name == "content") continue;
                Debug.Log(item.name);
                item.gameObject.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Dispatches UICheckPointEvent by its state code. Events of other types are ignored.
    /// </summary>
    void Refresh_Event(NotifyEvent _event) {
        EventProp.UICheckPointEvent _uicheckpointEvent = _event as EventProp.UICheckPointEvent;
        if (_uicheckpointEvent != null)
        {
            switch (_uicheckpointEvent.state)
            {
                case 0:
                    // State 0 needs a parameter; an empty parameter array only logs an error.
                    if (_uicheckpointEvent.para.Length != 0)
                        Callback_PutSuccess((int)_uicheckpointEvent.para[0]);
                    else DebugGame.LogError("UICheckPointEvent 传入参数缺失");
                    break;
                case 1:
                    Load_Game_Heros();
                    break;
                case 2:
                    // Parameter 0 is parsed through ToString, so a boxed int or a numeric string
                    // both work. Parameter 1 must be a boxed Vector3.
                    Refresh_TowerUpPanel(int.Parse(_uicheckpointEvent.para[0].ToString()), (Vector3)_uicheckpointEvent.para[1]);
                    break;
                case 3:
                    // State 3 closes the upgrade panel and switches off the tower's range display,
                    // only if the panel is open.
                    if (game_towerUpTab.gameObject.activeSelf) {
                        game_towerUpTab.gameObject.SetActive(false);
                        if (game_curTowerAI != null) {
                            game_curTowerAI.Refresh_Atrrange(false);
                        }
                    }
                    break;
                case 4:
                    // The parameter is unboxed as int before the cast to the enum, so it must be a
                    // boxed int.
                    ChangeCreatTag(((CheckpointManager.CreatType)(int)_uicheckpointEvent.para[0]));
                    break;
                case 5:
                    Refresh_ButtnRedspot();
                    break;
                case 6:
                    Callback_PutSuccess(0);
                    break;
                case 7:
                    roadblockBtn.interactable = true;
                    break;
                case 8:
                    prepare_endBtn.gameObject.SetActive(true);
                    break;
                case 9:
                    ShowCheckpointBtn(CheckpointManager.CreatType.hero);
                    break;
                case 10:
                    HidePrepareInterface();
                    break;
                case 11:
                    DisplayPrepareInterface();
                    break;
                case 12:
                    Play_ReleaseSkill_effect((AICardHero)_uicheckpointEvent.para[0]);
                    break;
            }
        }
    }
    /// <summary>
    /// Refreshes after any placement change: the current counter, the row states of all three lists
    /// and the player's combat power.
    /// </summary>
    void Callback_PutSuccess(int _currentId) {
        Refresh_PeopleNum();
        RefreshCreatType(CheckpointManager.CreatType.turret, turret);
        RefreshCreatType(CheckpointManager.CreatType.hero, hero);
        RefreshCreatType(CheckpointManager.CreatType.roadblock, roadblock);
        prepare_combatpower_mine.text = ((int)CheckpointProp.Inst.BattleFightingNumber).ToString();
    }
    /// <summary>
    /// Rows whose index is in NumberBattleIDs are placed: they are highlighted and cannot be
    /// dragged. Other rows can be dragged only while the category is below its maximum. With ids
    /// [0,2] and room left, rows 0 and 2 are locked and 1 and 3 are free; at the maximum every row
    /// is locked.
    /// </summary>
    void RefreshCreatType(CheckpointManager.CreatType _type, Transform _curT) {
        Transform content = _curT.Find("Viewport/Content");
        List<int> commandTankIDList = CheckpointProp.Inst.NumberBattleIDs(_type);
        for (int i = content.childCount - 1; i >= 0; i--) {
            Transform _t = content.GetChild(i);
            if (_t != null) {
                bool isCurLook = commandTankIDList.Contains(i);
                _t.GetComponent<UIImageClickDrag_Checkpoint>().ControlSwitch((!CheckpointProp.Inst.IsNumberBattleMax(_type)) && !isCurLook);
                Refresh_UnitOnstate(_t, isCurLook);
            }
        }

    }
    void Refresh_PeopleNum() {
        prepare_num.text = CheckpointProp.Inst.NumberBattleString(curContentType);
    }
    /// <summary>
    /// A red dot marks each category that still has room; the roadblock dot never shows on level 1.
    /// </summary>
    void Refresh_ButtnRedspot() {
        turretBtn_redspot.SetActive(!CheckpointProp.Inst.IsNumberBattleMax(CheckpointManager.CreatType.turret));
        heroBtn_redspot.SetActive(!CheckpointProp.Inst.IsNumberBattleMax(CheckpointManager.CreatType.hero));
        roadblockBtn_redspot.SetActive(!CheckpointProp.Inst.IsNumberBattleMax(CheckpointManager.CreatType.roadblock) && CheckpointProp.Inst.Level != 1);
    }
    /// <summary>
    /// During guide timeline 13, auto and start are hidden and the hero and roadblock tabs are
    /// locked; any other case enables them. Afterwards the auto button is set again from level
    /// alone (above 2), which overrides the guide choice.
    /// </summary>
    void Refresh_OnGuide() {
        if (GameProp.Inst.isGuide) {
            if (GuideProp.Inst.CurTimeLineId == 13) {
                Prepare.Find("autoBtn").gameObject.SetActive(false);
                prepare_endBtn.gameObject.SetActive(false);
                roadblockBtn.interactable = false;
                heroBtn.interactable = false;
            } else {
                Prepare.Find("autoBtn").gameObject.SetActive(true);
                prepare_endBtn.gameObject.SetActive(true);
                roadblockBtn.interactable = true;
                heroBtn.interactable = true;
            }
        }
        else
		{
            Prepare.Find("autoBtn").gameObject.SetActive(true);
            prepare_endBtn.gameObject.SetActive(true);
            roadblockBtn.interactable = true;
            heroBtn.interactable = true;
        }
        Prepare.Find("autoBtn").gameObject.SetActive(CheckpointProp.Inst.GetLevel > 2);
        Prepare.Find("bottom/giveupBtn").gameObject.SetActive(CheckpointProp.Inst.GetLevel > 1);
        DebugGame.Log("check guide Refresh_OnGuide2 " + CheckpointProp.Inst.GetLevel + " : " + Prepare.Find("autoBtn").gameObject.activeSelf);
        // On level 6, guide fingers point at the double-speed and auto buttons unless that speed
        // or auto mode is already active.
        if (CheckpointProp.Inst.Level == 6) {
            if (CheckpointProp.Inst.TimeScale != 2) {
                game_doubleBtn.transform.Find("Uefinger").gameObject.SetActive(true);
            }
            if (!CheckpointProp.Inst.AutomaticCombatState) {
                game_autoBtn.transform.Find("Uefinger").gameObject.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Retry tears down AI, heroes and statistics, returns to preparation, restarts the same level
    /// and only then resumes time.
    /// </summary>
    void Click_Game_RetryBtn() {
        CheckpointAIManager.Inst.Exit();
        Exit_Game_Heros();
        Exit_Game_Statistic();
        ChangeState(State.Prepare);
        
        game_PauseTab.gameObject.SetActive(false);
        CheckpointManager.Inst.StartAllOverAgain(CheckpointProp.Inst.GetLevel);
        CheckpointProp.Inst.SuspendedEnd();
        SDKManager.inst.BuryThePoint(905);
        if (CheckpointProp.Inst.GetLevel == 2) {
            SDKManager.inst.BuryThePoint(909);
        }
    }
    /// <summary>
    /// Common exit path. It stops the AI, resumes time, tears down the hero HUD and hides the pause
    /// and failure panels before CheckpointManager.Exit receives the destination type, room and
    /// content index.
    /// </summary>
    void Click_End_Eixt(int _type = 0, int _roomId = 0, int index = 0) {

        CheckpointAIManager.Inst.Exit();
        CheckpointProp.Inst.SuspendedEnd();
        Exit_Game_Heros();
        game_PauseTab.gameObject.SetActive(false);
        End.gameObject.SetActive(false);
        CheckpointManager.Inst.Exit(_type, _roomId, index);
    }
    /// <summary>
    /// Level 3 enters guide 15 before restarting; the rest mirrors retry without the statistics
    /// reset.
    /// </summary>
    void Click_Victory_Next() {
        if (CheckpointProp.Inst.GetLevel == 3) {
            DebugGame.LogError("跳转引导  关卡引导");
            GuideManager.Inst.EnterGuideOnce(15);
        }
        CheckpointAIManager.Inst.Exit();
        Exit_Game_Heros();
        game_PauseTab.gameObject.SetActive(false);
        Victory.gameObject.SetActive(false);
        CheckpointManager.Inst.StartAllOverAgain(CheckpointProp.Inst.GetLevel);
    }
    /// <summary>
    /// Locked below level 6 with a hint. Pressing double at speed 2 returns to 1, and otherwise
    /// sets 2; quadruple works the same way with 4. For example, pressing double at 4 gives 2. The
    /// choice is stored so StartGame restores it next time.
    /// </summary>
    void Click_Game_DoubleSpdBtn(bool _isDouble) {
        if (CheckpointProp.Inst.GetLevel < 6) {
            ShowHint(UIMainProp.Inst.GetLanguage(3921));
            return;
        }
        int targetScale = 1;
        if (_isDouble) {
            if (CheckpointProp.Inst.TimeScale != 2) targetScale = 2;
        } else {
            if (CheckpointProp.Inst.TimeScale != 4) targetScale = 4;
        }
        CheckpointProp.Inst.ChangeTimeScale(targetScale);
        ReadWrite.Inst.Checkpoint2Sp.Write(targetScale);
        SetGameDoubleSpdBtnAccording();
        game_doubleBtn.transform.Find("Uefinger").gameObject.SetActive(false);
    }
    void SetGameDoubleSpdBtnAccording() {
        game_doubleBtn.GetComponent<Image>().sprite = CheckpointProp.Inst.TimeScale == 2 ? double2 : double1;
        game_quadraBtn.GetComponent<Image>().sprite = CheckpointProp.Inst.TimeScale == 4 ? speed2 : speed1;
    }

    /// <summary>
    /// Locked below level 6; otherwise flips the auto-combat state, updates the sprite and hides
    /// the guide finger.
    /// </summary>
    void Click_Game_AutoBattleBtn() {
        if (CheckpointProp.Inst.GetLevel < 6) {
            ShowHint(UIMainProp.Inst.GetLanguage(3923));
            return;
        }
        if (CheckpointProp.Inst.AutomaticCombatState) {
            CheckpointProp.Inst.SetAutomaticCombatState(false);
        } else {
            CheckpointProp.Inst.SetAutomaticCombatState(true);
        }
        SetGameAutoBtnAccording();
        game_autoBtn.transform.Find("Uefinger").gameObject.SetActive(false);
    }
    void SetGameAutoBtnAccording() {
        game_autoBtn.GetComponent<Image>().sprite = CheckpointProp.Inst.AutomaticCombatState ? refresh2 : refresh1;
    }

    /// <summary>
    /// Switches a hero slot's ready look: button, own head frame and the linked effect's head
    /// frame. Turning on also shows and replays the linked effect, and on level 3 opens guide 39
    /// once, remembered in Hasguide_39.
    /// </summary>
    void Refresh_GameHeroIcon(Transform _heroObj, bool _isOn) {
        _heroObj.Find("icon").GetComponent<Button>().interactable = _isOn;
        _heroObj.transform.Find("headframe").gameObject.SetActive(_isOn);
        otherLinkDic[_heroObj.transform].Find("headframe").gameObject.SetActive(_isOn);
        if (_isOn) {
            otherLinkDic[_heroObj.transform].gameObject.SetActive(true);
            GameProp.Inst.Replay(otherLinkDic[_heroObj.transform]);

            if (CheckpointProp.Inst.Level == 3 && !CheckpointProp.Inst.Hasguide_39 && !GuideProp.Inst.Check_Timeline(39)) {

                DebugGame.Log("check guide Enterguide");
                GuideManager.Inst.EnterGuideOnce(39);
                CheckpointProp.Inst.Hasguide_39 = true;
            }
        } else {
            // Turning off hides the linked effect after a 1-second delay, and only when it is
            // showing at that moment.
            if (otherLinkDic[_heroObj.transform].gameObject.activeSelf) {
                DoTweenManager.Inst.DelayFunction(1f, () => {
                    otherLinkDic[_heroObj.transform].gameObject.SetActive(false);
                });
            }
        }
    }

    /// <summary>
    /// Handles game over. Sound is reset and speed returns to 1 first. State 1 takes the victory
    /// path, 101 hides both victory panels, 102 shows the second one, and any other state counts as
    /// a failure.
    /// </summary>
    void CheckpointGameOver(NotifyEvent obj) {

        SoundManager.Inst.UpdateLevelSoundState(true);
        CheckpointProp.Inst.ChangeTimeScale(1);
        var _gameOverEvent = obj as EventProp.CheckpoinGameOverEvent;
        if (_gameOverEvent.state == 1) {
            List<Room> _rooms = CheckpointProp.Inst.GetCustomsClearanceUnlockRooms();
            Checkpoint _chk;
            TRoomcontent _roomContent = CheckpointProp.Inst.GetCustomsClearanceUnlockRoomcontents(out _chk);
            // The first victory panel is used when the level unlocks rooms or a room content;
            // otherwise the simpler second panel is used.
            if (_rooms.Count > 0 || _roomContent != null) {
                _rewards = _gameOverEvent.levelRewards;
                for (int i = 0; i < 4; i++) {
                    // Up to four rewards with a positive Number are shown. Their inner "Reward"
                    // child stays hidden until StartPlayVictoryDynamicEffect reveals it.
                    if (i < _rewards.Length && _rewards[i] != null && _rewards[i].Number > 0) {
                        rewardsOne[i].gameObject.SetActive(true);
                        rewardsOne[i].Find("Reward").gameObject.SetActive(false);
                        rewardsOne[i].Find("Reward/icon").GetComponent<Image>().sprite = GetRewardIcon(_rewards[i].Type, _rewards[i].ID);
                        rewardsOne[i].Find("Reward/RewardOneNumber").GetComponent<MultiText>().text = _rewards[i].Number.ToString();
                    } else {
                        rewardsOne[i].gameObject.SetActive(false);
                    }
                }
                if (_rooms.Count >= 1) {
                    roomOne.gameObject.SetActive(true);
                    GetButtonOne.onClick.RemoveAllListeners();
                    // Each unlocked room button exits with destination type 3 and that room's id;
                    // the room's buildable state is refreshed as it is listed.
                    GetButtonOne.onClick.AddListener(() => {
                        Click_End_Eixt(3, _rooms[0].RoomId);
                    });
                    roomOne.Find("name").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(_rooms[0].RoomName);
                    MapManagerProp.Inst.RefreshRoomBuildaleState(_rooms[0].RoomId, false);
                } else {
                    roomOne.gameObject.SetActive(false);
                }
                if (_rooms.Count >= 2) {
                    roomTwo.gameObject.SetActive(true);
                    GetButtonTwo.onClick.RemoveAllListeners();
                    GetButtonTwo.onClick.AddListener(() => {
                        Click_End_Eixt(3, _rooms[1].RoomId);
                    });
                    roomTwo.Find("name").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(_rooms[1].RoomName);
                    MapManagerProp.Inst.RefreshRoomBuildaleState(_rooms[1].RoomId, false);
                } else {
                    roomTwo.gameObject.SetActive(false);
                }

                if (_roomContent != null) {
                    roomContent.gameObject.SetActive(true);
                    GetButtonContent.onClick.RemoveAllListeners();

                    roomContent.Find("icon").GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_roomcontenticon, _roomContent.Resources2);


                    // Chooses the content slot to jump to. Slots whose CensorshipPre is nonzero
                    // and not below the current level are skipped. The first slot with no AI
                    // instrument is taken at once; otherwise the slot with the lowest Menulevel
                    // wins. With slot 0 at Menulevel 5 and slot 1 at Menulevel 3, both occupied,
                    // index is 1. It stays 0 when no slot qualifies.
                    int index = 0;

                    BaseRoom _room = MapManagerProp.Inst.GetRoom(_chk.UnlockFacilityRoomID);
                    int level = int.MaxValue;
                    for (int i = 0; i < _room.ContentNum; i++) {
                        TRoomcontent _con = TRoomcontentReader.Lookup(_room.GetCurrentContentID(i));
                        var canGo = true;
                        
                        if (_con.CensorshipPre != 0) {
                            canGo = _con.CensorshipPre < CheckpointProp.Inst.GetLevel;
                        }

                        if (canGo) {
                            if (_room.FindAIInstrumentIDForBite(i) == 0) {
                                index = i;
                                break;
                            }  else {
                                if (level > _con.Menulevel) {
                                    level = _con.Menulevel;
                                    index = i;
                                }
                            }

                        }
                    }

                    // The content button exits with destination type 1, the unlocking room and the
                    // chosen slot index.
                    GetButtonContent.onClick.AddListener(() => {
                        Click_End_Eixt(1, _chk.UnlockFacilityRoomID, index);
                    });
                    TRoomcontent _unlockRoomContent = TRoomcontentReader.Lookup(_chk.UnlockFacilityID);
                    if (_unlockRoomContent != null) {
                        roomContent.Find("name").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(_unlockRoomContent.UnitnameId);
                    }
                } else {
                    roomContent.gameObject.SetActive(false);
                }


                DebugGame.Log("check guide Level " + CheckpointProp.Inst.Level);
                // && binds tighter than ||, so the panel shows when the guide is closed, or when
                // the level is not 2, 4 or 11.
                if (!GameProp.Inst.IsGuideOpen || CheckpointProp.Inst.Level != 2 && CheckpointProp.Inst.Level != 4 && CheckpointProp.Inst.Level != 11) {
                    Victory.gameObject.SetActive(true);
                    UIProp.Inst.linkEffect.Find("effectBag_win").GetChild(0).GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 425);
                }
            } else {
                _rewards = _gameOverEvent.levelRewards;
                for (int i = 0; i < 4; i++) {
                    if (i < _rewards.Length && _rewards[i] != null && _rewards[i].Number > 0) {
                        rewardsTwo[i].gameObject.SetActive(true);
                        rewardsTwo[i].Find("Reward").gameObject.SetActive(false);
                        rewardsTwo[i].Find("Reward/icon").GetComponent<Image>().sprite = GetRewardIcon(_rewards[i].Type, _rewards[i].ID);
                        rewardsTwo[i].Find("Reward/RewardOneNumber").GetComponent<MultiText>().text = _rewards[i].Number.ToString();
                    } else {
                        rewardsTwo[i].gameObject.SetActive(false);
                    }
                }
                // The second panel is held back only on level 2 while the guide is open.
                if (!GameProp.Inst.IsGuideOpen || CheckpointProp.Inst.Level != 2)
                {
                    VictoryTwo.gameObject.SetActive(true);

                    UIProp.Inst.linkEffect.Find("effectBag_win").GetChild(0).GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 220);
                }
            }
            DebugGame.Log("通过关卡" + (CheckpointProp.Inst.Level - 1) + " : " + MapManagerProp.Inst.GetAttribute().hascomment);
            // Level - 1 is taken as the level just cleared, so this one-time point fires after
            // clearing level 1.
            if (CheckpointProp.Inst.Level - 1 == 1) {
                SDKManager.inst.BuryThePointOnce(13);
            }
            DoTweenManager.Inst.UITween_StatisticTab(statistictab.GetComponent<RectTransform>(), true);
            // ChangeState(Victory) runs after the panel choice, and StartPlayVictoryDynamicEffect
            // after that, because it picks its slots by which panel is active.
            ChangeState(State.Victory);
            // A win resets the failure streak used below.
            CheckpointProp.Inst.failNum = 0;
            StartPlayVictoryDynamicEffect();
            SoundManager.Inst.PlayLevelOnceSound(SoundEffect.LevelChallengeSuccess);
            // Reports the cleared level together with two fixed id lists to the analytics call.
            SDKManager.inst.BuryThePoint(CheckpointProp.Inst.Level - 1, new List<int> {
                11,
                12,
                13,
                14,
                16,
                17,
                18,
                19,
                21,
                22,
                23,
                24,
                26,
                27,
                28,
                29,
                31,
                32,
                33,
                34,
                36,
                37,
                38,
                39,
                41,
                42,
                43,
                44,
                46,
                47,
                48,
                49,
                51,
                52,
                53,
                54,
                56,
                57,
                58,
                59,
                61,
                62,
                63,
                64,
                66,
                67,
                68,
                69,
                71,
                72,
                73,
                74,
                76,
                77,
                78,
                79,
                81,
                82,
                83,
                84,
                86,
                87,
                88,
                89,
                91,
                92,
                93,
                94,
                96,
                97,
                98,
                99,
                101,
                102,
                103,
                104,
                106,
                107,
                108,
                109,
                111,
                112,
                113,
                114,
                116,
                117,
                118,
                119,
                121,
                122,
                123,
                124,
                126,
                127,
                128,
                129,
                131,
                132,
                133,
                134,
                136,
                137,
                138,
                139,
                141,
                142,
                143,
                144,
                146,
                147,
                148,
                149,
                151,
                152,
                153,
                154,
                156,
                157,
                158,
                159,
                161,
                162,
                163,
                164,
                166,
                167,
                168,
                169,
                171,
                172,
                173,
                174,
                176,
                177,
                178,
                179,
                181,
                182,
                183,
                184,
                186,
                187,
                188,
                189,
                191,
                192,
                193,
                194,
                196,
                197,
                198,
                199,
        }, new List<int> {
                    601,
                    602,
                    603,
                    604,
                    605,
                    606,
                    607,
                    608,
                    609,
                    610,
                    611,
                    612,
                    613,
                    614,
                    615,
                    616,
                    617,
                    618,
                    619,
                    620,
                    621,
                    622,
                    623,
                    624,
                    625,
                    626,
                    627,
                    628,
                    629,
                    630,
                    631,
                    632,
                    633,
                    634,
                    635,
                    636,
                    637,
                    638,
                    639,
                    640,
                    641,
                    642,
                    643,
                    644,
                    645,
                    646,
                    647,
                    648,
                    649,
                    650,
                    651,
                    652,
                    653,
                    654,
                    655,
                    656,
                    657,
                    658,
                    659,
                    660,
                    661,
                    662,
                    663,
                    664,
                    665,
                    666,
                    667,
                    668,
                    669,
                    670,
                    671,
                    672,
                    673,
                    674,
                    675,
                    676,
                    677,
                    678,
                    679,
                    680,
                    681,
                    682,
                    683,
                    684,
                    685,
                    686,
                    687,
                    688,
                    689,
                    690,
                    691,
                    692,
                    693,
                    694,
                    695,
                    696,
                    697,
                    698,
                    699,
                    700,
                    701,
                    702,
                    703,
                    704,
                    705,
                    706,
                    707,
                    708,
                    709,
                    710,
                    711,
                    712,
                    713,
                    714,
                    715,
                    716,
                    717,
                    718,
                    719,
                    720,
                    721,
                    722,
                    723,
                    724,
                    725,
                    726,
                    727,
                    728,
                    729,
                    730,
                    731,
                    732,
                    733,
                    734,
                    735,
                    736,
                    737,
                    738,
                    739,
                    740,
                    741,
                    742,
                    743,
                    744,
                    745,
                    746,
                    747,
                    748,
                    749,
                    750,
                    751,
                    752,
            });  
            DateHandle.Inst.KeepTimeCalculateRefresh();
        } else if (_gameOverEvent.state == 101) {
            Victory.gameObject.SetActive(false); VictoryTwo.gameObject.SetActive(false);
        } else if (_gameOverEvent.state == 102) {
            VictoryTwo.gameObject.SetActive(true); 
        } else {
            // A failure shows the failure panel over the HUD and extends the streak; from the
            // second straight failure on, the shop unlock trigger receives the current count.
            ChangeState(State.End);
            CheckpointProp.Inst.failNum += 1;
            
            if (CheckpointProp.Inst.failNum > 1)
            {
                ShopManager.Inst.UnlockTrigger(11, CheckpointProp.Inst.failNum);
            }
            SoundManager.Inst.PlayLevelOnceSound(SoundEffect.LevelChallengeFailure);
        }
    }
    /// <summary>
    /// Reveals the inner reward of each slot with a positive amount, on the first panel when it is
    /// active and otherwise on the second.
    /// </summary>
    void StartPlayVictoryDynamicEffect() {
        Transform[] _ts = Victory.gameObject.activeSelf ? rewardsOne : rewardsTwo;
        for (int i = 0; i < _rewards.Length; i++) {
            if (_rewards[i] != null && _rewards[i].Number > 0) {
                _ts[i].Find("Reward").gameObject.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Reward types 1 and 2 map to fixed attribute-icon names; types 3, 4 and any other leave the
    /// name empty and return null.
    /// </summary>
    public Sprite GetRewardIcon(int _type, int id = 0) {
        Sprite _sp = null;
        string _name = "";
        switch (_type) {
            case 1:
                _name = "10";
                break;
            case 2:
                _name = "24";
                break;
            case 3:
                break;
            case 4:
                break;
        }

        if (_name != "")
            _sp = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_attributeicon, _name);

        return _sp;
    }

    /// <summary>
    /// Upgrades the tower at game_curTowerIndex, then closes the panel and switches off its range
    /// display.
    /// </summary>
    void Click_TowerUp(int _is1) {
        CheckpointAIManager.Inst.UpgradeAITurret(game_curTowerIndex, _is1);
        game_towerUpTab.gameObject.SetActive(false);
        game_curTowerAI.Refresh_Atrrange(false);
    }
    /// <summary>
    /// The text is chosen by category. The caller's confirm or cancel action is added before
    /// ExitPopupWindow, so the action runs and then the popup closes and clears every listener,
    /// which keeps each opening from stacking handlers.
    /// </summary>
    void OpenPopupWindow(string _contentStr, UnityAction _confirm, UnityAction _cancel, CheckpointManager.CreatType _type, string _confirmStr = "", string _cancelStr = "") {
        switch (_type) {
            case CheckpointManager.CreatType.turret:
                ContentText.text = UIMainProp.Inst.GetLanguage(10019);
                break;
            case CheckpointManager.CreatType.hero:
                ContentText.text = UIMainProp.Inst.GetLanguage(10014);
                break;
            case CheckpointManager.CreatType.roadblock:
                ContentText.text = UIMainProp.Inst.GetLanguage(10015);
                break;
        }
        ConfirmButton.onClick.AddListener(_confirm);
        CancelButton.onClick.AddListener(_cancel);
        ConfirmButton.onClick.AddListener(ExitPopupWindow);
        CancelButton.onClick.AddListener(ExitPopupWindow);
        PopupWindow.gameObject.SetActive(true);
        
    }
    void ExitPopupWindow() {
        ConfirmButton.onClick.RemoveAllListeners();
        CancelButton.onClick.RemoveAllListeners();
        PopupWindow.gameObject.SetActive(false);
    }
    /// <summary>
    /// Shows the "chosed" marker when on, and sets every other Image to the "putNormal" material
    /// when on, or back to none when off. GetComponentsInChildren without arguments skips inactive
    /// objects, so their images keep their material.
    /// </summary>
    public void Refresh_UnitOnstate(Transform _tran, bool _isOn) {
        Transform chose = _tran.Find("chosed");
        if (chose != null) {
            chose.gameObject.SetActive(_isOn);
        }
        Image[] _imgs = _tran.GetComponentsInChildren<Image>();
        for (int i = 0; i < _imgs.Length; i++) {
            if (_imgs[i].transform.name != "chosed") {
                _imgs[i].material = _isOn ? GameProp.Inst.ABGetMaterial(ABProjectEnum.resource_prefab_ui, "putNormal") : null;
            }
        }
    }
    /// <summary>
    /// The running hint sequence, or null when no hint is showing.
    /// </summary>
    Sequence seq;
    /// <summary>
    /// A hint shown while another runs kills the old sequence without its callback and keeps the
    /// bubble where it is. Otherwise the bubble snaps to its rest position and rises 1 unit in 0.1
    /// s. Each call then hides it 2 seconds later, so two calls one second apart keep it up for 3
    /// seconds.
    /// </summary>
    void ShowHint(string str) {
        HintObj.SetActive(true);
        if (seq != null) {
            seq.Kill(false);
            seq = null;
        } else {
            HintObj.transform.position = hintObjVector;
            HintObj.transform.DOMove(HintObj.transform.position + new Vector3(0, 1, 0), 0.1f).SetEase(Ease.OutBack, 1.2f);
        }

        seq = DOTween.Sequence();
        HintText.text = str;
        seq.AppendInterval(2f);
        seq.AppendCallback(() => {
            HintObj.SetActive(false);
            seq = null;
        });
    }

    /// <summary>
    /// Sticky opening messages are queued; a closing message whose id matches the one on screen
    /// forces it shut; the drawing-guide flag stops the item whatever its other fields say.
    /// </summary>
    void AddNewMessage(NotifyEvent notifyEvent) {
        EventProp.UIMainNewMessageEvent newEvent = notifyEvent as EventProp.UIMainNewMessageEvent;
        if (newEvent != null) {
            if (!newEvent.openDrawingGuide) {
                if (newEvent.openState) {
                    if (newEvent.stick) {
                        messageStickStrList.Add(newEvent);
                    }
                } else {
                    if (newEvent.messageID == messageStickID) {
                        messageStickItem.GetComponent<MessageItemScript>().ForcedShutdown();
                    }
                }
            } else {
                messageStickItem.GetComponent<MessageItemScript>().Stop();
            }
        }
    }


    /// <summary>
    /// Shows one queued message at a time, only while the item is inactive. The item is opened for
    /// the message's duration, the background opens the drawing guide for its icon id and message
    /// id, and then the message leaves the queue.
    /// </summary>
    void DisplaysMessage() {
        if (messageStickStrList.Count > 0 && !messageStickItem.gameObject.activeSelf) {
            messageStickItem_Text.text = messageStickStrList[0].messageStr;
            messageStickItem_Icon.sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_zombie, messageStickStrList[0].iconId);
            messageStickItem.GetComponent<MessageItemScript>().OpenMessageItem(messageStickStrList[0].continuousTime);
            Button messageStickItem_Button_Bg = messageStickItem.Find("Bg").GetComponent<Button>();
            messageStickItem_Button_Bg.onClick.RemoveAllListeners();
            // iconId is parsed as an integer for the drawing guide, so a non-numeric id throws
            // before the message is dequeued.
            int idi = int.Parse(messageStickStrList[0].iconId);
            int messageID = messageStickStrList[0].messageID;
            messageStickItem_Button_Bg.onClick.AddListener(() => {
                DebugGame.Log("打开对应图鉴");
                UIManager.Show<UIMainDrawingGuide>(idi, messageID);
            });
            messageStickID = messageStickStrList[0].messageID;
            messageStickStrList.RemoveAt(0);
        }
    }
    #endregion
}
