/*
 * Runs the screen for the temporary camp mode. It shows one of three roots (Main, Game, End) at a
 * time through ChangeState, wires every button once in OnLoad, and refreshes labels, bars and red
 * dots from singletons such as TempCampProp, TempCampSlotMachine and TempcampShop. While attached
 * it listens to four global notifications, whose numeric type or state codes pick which refresh
 * runs. OnFixedUpdate follows TempCampManage.GameState: it ticks the prepare countdown, redraws
 * skill bars during a run, or counts down the automatic restart after a round. A round starts in
 * StartGame, is settled in SettleAccount, and goes back to Main through TogglePrepare plus
 * ChangeState(State.Main).
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// Every refresh method dereferences cached transforms and texts that only OnLoad assigns, so
/// OnLoad has to run before any OnShow or notification handler.
/// </summary>
public class UITempCampMain : UIBase
{

    public override UILayer Layer
    {
        get { return UILayer.Normal; }
    }

    /// <summary>
    /// Each value matches one root child of the panel, and ChangeState activates only the matching
    /// root and deactivates the other two.
    /// </summary>
    private enum State
    {
        Main, Game, End,
    }

    #region 2term
    /// <summary>
    /// Roots of the three screens; exactly one of them is active after each ChangeState call.
    /// </summary>
    private Transform MainTran;
    private Transform GameTran;
    private Transform EndTran;
    /// <summary>
    /// Tooltip for the coin counter, shown while the counter is held down and hidden again on
    /// release.
    /// </summary>
    private GameObject PropDetails;

    #region Head
    /// <summary>
    /// Head counters: coinTxt shows TempCampSlotMachine.Core, machineTxt the SlotMachine coin count
    /// and eventTxt the activity Money in shortened big-number form.
    /// </summary>
    private MultiText coinTxt;
    private MultiText machineTxt;
    private MultiText eventTxt;
    private MultiText levelTxt;

    /// <summary>
    /// Per-minute output of the current level, taken from TempCampProp.tempOut.Output, doubled for
    /// VIP and suffixed with "/m".
    /// </summary>
    private MultiText profitPerMinTxt;

    #region Machine
    private Transform Machine;
    /// <summary>
    /// Draw button label in the form count/need, where need is 5 in single mode and 15 in x3 mode.
    /// </summary>
    private MultiText machineMoneyT;
    /// <summary>
    /// Light animator on the slot machine, driven by the "enter", "play" and "idle" triggers.
    /// </summary>
    private Animator machineLight;
    #endregion

    /// <summary>
    /// Shows PlayerProp.Coin and is refreshed whenever Refresh_UIMain2Event arrives.
    /// </summary>
    private MultiText diamondT;

    #region Pig
    /// <summary>
    /// Golden pig panel: hidden at load and opened by either goldenPigBtn.
    /// </summary>
    private Transform Pig;
    private Button pigGet;
    #endregion

    #endregion

    #endregion


    #region Main

    #region Top

    /// <summary>
    /// Red dot on the shop button, mirroring TempcampShop.IsTips.
    /// </summary>
    public GameObject shopRedObj;

    /// <summary>
    /// Holds a placeholder text until the stage passes 2, after which it shows myRankMessage.rank.
    /// </summary>
    public MultiText rankTxt;

    #endregion

    #endregion

    #region Game

    /// <summary>
    /// Remaining round time, rewritten on every GameUpdate.
    /// </summary>
    private MultiText endCountdownText;
    private Button doubleBtn;
    /// <summary>
    /// Speed button sprites: double2 while MapData.TempCampTwoSp is 2, double1 for any other value.
    /// </summary>
    private Sprite double1;
    private Sprite double2;
    /// <summary>
    /// Flashed for one second to show how much energy a skill still lacks, filled as the needed
    /// amount divided by 100.
    /// </summary>
    private Slider skillEnergyNeed;
    /// <summary>
    /// Energy bar filled with SkillEnergy multiplied by TempCampSkillManager.progressBar.
    /// </summary>
    private Slider skillEnergyImage;
    private MultiText skillEnergyText;
    /// <summary>
    /// Popup for skill name and description, toggled by TempcampEvent type 5.
    /// </summary>
    GameObject SkillDescriptionObj;
    private MultiText SkillDescriptionName;
    private MultiText SkillDescriptionText;

    #endregion
 
    #region End

    private Button gameBtn;
    private Transform LoseTran;
    /// <summary>
    /// Victory screen; its two number texts show per-minute output for the previous and the new
    /// level row.
    /// </summary>
    private Transform VictoryTran;
    private Transform Victory_Earnings;
    private MultiText oldNumberText;
    private MultiText newNumberText;
    private Image Victory_Rewardbg;
    private Image Victory_RewardIcon;

    #endregion

    /// <summary>
    /// Guide mask under the Game bottom bar: hidden at load, then shown, reordered or hidden by
    /// TempcampEvent type 9.
    /// </summary>
    private Transform guidemask;
    /// <summary>
    /// Remaining activity time, shown only in the Prepare state and rewritten at most every 0.5
    /// seconds.
    /// </summary>
    private MultiText tempcamptimer;

    /// <summary>
    /// Runs once. It finds every child by path, caches what later refreshes need and attaches all
    /// click listeners, so a renamed child in the prefab fails here with a null reference. It
    /// finishes by showing Main, loading static labels, restoring the stored x3 choice, and hiding
    /// test-only controls unless GameProp.IsTest is set.
    /// </summary>
    protected override void OnLoad()
    {
        base.OnLoad();

        #region 2term
        // Hands the in-game blood bar transform to UIProp before anything else is looked up.
        UIProp.Inst.SetBloodTranTempCamp(transform.Find("Game/bloodTran"));

        #region Main
        MainTran = transform.Find("Main");
        // Exit asks for confirmation first; TempCampManage.Exit runs only from the confirm
        // callback of the dialog.
        MainTran.Find("Top/exitBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);

            UIManager.Show<UITIPS>(new UITIPSMessage(UIMainProp.Inst.GetLanguage(404), UIMainProp.Inst.GetLanguage(6474), () =>
            {
                TempCampManage.Inst.Exit();
            }, null, false, SoundEffect.ButtonClick));
            SDKManager.inst.BuryThePoint(1061);
        });
        // Opens the rank panel only when IsCantShowRank returns false, that is, once the stage is
        // above 2; otherwise the player sees a hint text.
        MainTran.Find("Top/currentMilestone").GetComponent<Button>().onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);

            if(!IsCantShowRank(true))
                UIManager.Show<UITempCampRank>("rank");
        });
        // This entry to the rank panel has no stage check, unlike the milestone button above.
        MainTran.Find("Top/schedule/back").GetComponent<Button>().onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);

            UIManager.Show<UITempCampRank>();
        });

        MainTran.Find("Top/machineBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            UIManager.Show<UITempCampSlotMachinePro>();
            SDKManager.inst.BuryThePoint(1045);
        });

        tempcamptimer = MainTran.Find("Top/schedule/timer/timer").GetComponent<MultiText>();

        MainTran.Find("Top/SettingBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);

            UIManager.Show<UISetting>();
        });

        // Ignored while both isUpdate and isGuide are false; either flag being true lets the round
        // start.
        MainTran.Find("Botton/startBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            DebugGame.Log("check guide startBtn " + (!GameProp.Inst.isUpdate).ToString() + " : " + (!GameProp.Inst.isGuide).ToString());
            if (!GameProp.Inst.isUpdate && !GameProp.Inst.isGuide) return;

            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            StartGame();
        });
        MainTran.Find("Botton/skillBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);

            UIManager.Show<UITempCampScience>();
        });
        MainTran.Find("Botton/taskBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);

            UIManager.Show<UITempCampTask>();
        });
        MainTran.Find("Botton/shopBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);

            UIManager.Show<UITempCampShop>();
            SDKManager.inst.BuryThePoint(932);
        });

        // Cached so RefreshShopRedTips can toggle it without another Find.
        shopRedObj = MainTran.Find("Botton/shopBtn/red").gameObject;

        MainTran.Find("Botton/cardBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);

            UIManager.Show<UITempCampCard>();
        });
        MainTran.Find("Head/VIPBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);

            UIManager.Show<UITempCampVipBuy>();
        });

        // These GetComponent calls take a path from the panel root, which is why the paths start
        // with "Main/".
        levelTxt = this.GetComponent<MultiText>("Main/Botton/startBtn/lvT");
        coinTxt = this.GetComponent<MultiText>("Main/Head/coin/MultiText");
        PropDetails = MainTran.Find("Top/PropDetails").gameObject;
        // Uses the same name and description text ids that SetIconDescribe_Machine uses for type
        // 0.
        PropDetails.transform.Find("name").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(8030,"","", false, true); ;
        PropDetails.transform.Find("DetailsText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(8278, "", "", false, true);
        // The first action shows PropDetails and the second hides it, so the tooltip stays visible
        // only while the coin counter is held.
        MainTran.Find("Head/coin").gameObject.AddComponent<ButtonDUCheck>().SetDUAction(() =>
        {
            PropDetails.SetActive(true);
        }, () =>
        {
            PropDetails.SetActive(false);
        }, true);
        machineTxt = this.GetComponent<MultiText>("Main/Head/machine/MultiText");
        eventTxt = this.GetComponent<MultiText>("Main/Head/event/moneyText");

        profitPerMinTxt = this.GetComponent<MultiText>("Main/Head/event/ProfitPerMinText");

        diamondT = this.GetComponent<MultiText>("Main/Head/DiamondBag/value");
        // The guide mask sits under the Game root, but it is hidden here so it never appears at
        // the start of the first round.
        guidemask = transform.Find("Game/Botton/mask");
        guidemask.gameObject.SetActive(false);
        this.GetComponent<Button>("Main/Head/DiamondBag/addBtn").onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);

            UIManager.Show<UITempCampShop>("shop");
        });

        #region Top

        // Starts with a fixed language text; RefreshRankText and the rank request in OnShow
        // replace it with a number once the stage is above 2.
        rankTxt = MainTran.Find("Top/currentMilestone/MultiText").GetComponent<MultiText>();
        rankTxt.text = UIMainProp.Inst.GetLanguage(6501);

        #endregion

        #region Machine
        Machine = MainTran.Find("Machine");
        // The singleton needs the SlotMachine component before PrizeDraw or ControlSlotMachine can
        // be called.
        TempCampSlotMachine.Inst.SetSlotMachine(Machine.Find("show/plane").GetComponent<SlotMachine>());

        Machine.Find("PrizeDrawBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            // Same cost rule as RefreshMachine: a draw needs 5 slot machine coins, or 15 in x3
            // mode; with fewer coins the click does nothing.
            if (TempCampSlotMachine.Inst.SlotMachine < 5 * (isX3 ? 3 : 1)) return;

            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);

            // Switches to the spinning look first; the PrizeDraw callback switches back once the
            // result is known.
            ControlMachineExtract(true, false);
            // The callback lambda captures this local, and PrizeDraw fills it through out, so the
            // callback sees whatever value the local holds when it runs.
            var isMax = true;
            // PrizeDraw draws 3 times in x3 mode and once otherwise; its return value fills
            // testText, while the callback receives an award type and a display string for
            // showItem/1.
            Machine.Find("testText").GetComponent<MultiText>().text = TempCampSlotMachine.Inst.PrizeDraw(isX3 ? 3 : 1, (_type, _str) =>
            {
                Machine.Find("showItem/1").GetComponent<Image>().sprite = TempCampSlotMachine.Inst.GetIcon((TempCampSlotMachine.awardTypeEnum)_type);
                Machine.Find("showItem/1/MultiText").GetComponent<MultiText>().text = _str;

                ControlMachineExtract(false, isMax);
            }, true, out isMax);

            // Refreshes the pig bars after every draw.
            RefreshPig();
            // The reporting id depends on whether the draw ran in x3 mode or single mode.
            SDKManager.inst.BuryThePoint(isX3 ? 1043 : 1042);
        });
        Machine.Find("showItem/2").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6507);
        machineLight = Machine.Find("Ueslotlight_caideng/CD_CONT").GetComponent<Animator>();

        // Flips the mode, then ControlX3 stores it and redraws both mode tabs together with the
        // coin need.
        Machine.Find("XBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            isX3 = !isX3;
            ControlX3();
        });

        Machine.Find("exitBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);

            ControlMachine(false);
        });

        Machine.Find("testBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);

            // Test-only button, hidden at the end of OnLoad unless IsTest is set.
            TempCampSlotMachine.Inst.ControlSlotMachine(9999, true, true, true);
        });
        Machine.Find("taskBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            UIManager.Show<UITempCampTask>();
        });
        Machine.Find("testBtn1").GetComponent<Button>().onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);

            TempCampSlotMachine.Inst.click = 0;
            TempCampSlotMachine.Inst.TestClick();
        });
        machineMoneyT = Machine.Find("PrizeDrawBtn/MultiText").GetComponent<MultiText>();
        Machine.Find("hint1").GetComponent<Button>().onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);

            UIManager.Show<UITempCampTip1>();
        });
        Machine.Find("hint2").GetComponent<Button>().onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);

            UIManager.Show<UITempCampSlotMachinePro>("Machine");
        });

        TempCampSlotMachine.Inst.AddEffectList(Machine.Find("Ueslotlight_caideng").gameObject);

        var awardTran = Machine.Find("showAward");
        // Indices 0 to 4 are also the type codes passed to SetIconDescribe_Machine; a missing
        // child is skipped.
        for (var i = 0; i <= 4; i++)
        {
            var tran = awardTran.Find(i.ToString());
            if (tran != null)
                SetIconDescribe_Machine(tran, i);
        }

        #endregion

        #region Pig
        Pig = MainTran.Find("Pig");
        // The pig panel starts closed; ControlPigTab opens it and creates the spine object.
        Pig.gameObject.SetActive(false);
        pigGet = Pig.Find("getBtn").GetComponent<Button>();
        pigGet.onClick.AddListener(() =>
        {
            SDKManager.inst.BuryThePoint(950);

            // Buys only when the pig is full; otherwise a hint appears with {0} replaced by
            // GetPigNum.
            if (TempcampShop.Inst.IsPigMax())
            {
                SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);

                TempcampShop.Inst.GetPigBuy();
            }
            else
            {
                UIMainProp.Inst.ShowHintText(UIMainProp.Inst.GetLanguage(6511).Replace("{0}", TempcampShop.Inst.GetPigNum().ToString()));
            }
        });
        Pig.Find("back").GetComponent<Button>().onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);

            ControlPigTab(false);
        });
        // Both golden pig buttons open the same panel and refresh its bars straight away.
        MainTran.Find("Top/goldenPigBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);

            ControlPigTab(true);
            RefreshPig();
            SDKManager.inst.BuryThePoint(949);
        });

        MainTran.Find("Machine/goldenPigBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);

            ControlPigTab(true);
            RefreshPig();
        });
        #endregion

        #endregion

        #region Game
        GameTran = transform.Find("Game");
        endCountdownText = GameTran.Find("Top/Timer/GameTimeText").GetComponent<MultiText>();
        // Timer caption text, set once at load.
        GameTran.Find("Top/Timer/back/MultiText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(6460, "", "", false, true);
        GameTran.Find("Botton/winBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);

            TempCampManage.Inst.SettleAccount(true);
        });
        GameTran.Find("Botton/Skills/skillBtn1/Name").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6461);
        GameTran.Find("Botton/Skills/skillBtn2/Name").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6462);
        GameTran.Find("Botton/Skills/skillBtn3/Name").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6463);
        GameTran.Find("Botton/Skills/skillBtn4/Name").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6464);
        // Each skill button gets a drag component carrying its 1-based index and is then
        // registered with TempCampSkillManager in the same order, 1 to 4.
        GameTran.Find("Botton/Skills/skillBtn1").gameObject.AddComponent<UIImageClickDrag_TempCamp>().OnBorn(1);
        GameTran.Find("Botton/Skills/skillBtn2").gameObject.AddComponent<UIImageClickDrag_TempCamp>().OnBorn(2);
        GameTran.Find("Botton/Skills/skillBtn3").gameObject.AddComponent<UIImageClickDrag_TempCamp>().OnBorn(3);
        GameTran.Find("Botton/Skills/skillBtn4").gameObject.AddComponent<UIImageClickDrag_TempCamp>().OnBorn(4);
        TempCampSkillManager.Inst.AddUIImageClickDrag_TempCamps(GameTran.Find("Botton/Skills/skillBtn1").gameObject.GetComponent<UIImageClickDrag_TempCamp>());
        TempCampSkillManager.Inst.AddUIImageClickDrag_TempCamps(GameTran.Find("Botton/Skills/skillBtn2").gameObject.GetComponent<UIImageClickDrag_TempCamp>());
        TempCampSkillManager.Inst.AddUIImageClickDrag_TempCamps(GameTran.Find("Botton/Skills/skillBtn3").gameObject.GetComponent<UIImageClickDrag_TempCamp>());
        TempCampSkillManager.Inst.AddUIImageClickDrag_TempCamps(GameTran.Find("Botton/Skills/skillBtn4").gameObject.GetComponent<UIImageClickDrag_TempCamp>());
        // Skill 4 also has a plain click: when IsISActivate reports it ready, SKillFour runs;
        // otherwise the need bar flashes for 1 second, for example currentNeedNum 40 gives a value
        // of 0.4.
        GameTran.Find("Botton/Skills/skillBtn4").GetComponent<Button>().onClick.AddListener(() =>
        {
            float currentNeedNum = 0;
            if (TempCampSkillManager.Inst.IsISActivate(4, out currentNeedNum))
            {
                TempCampSkillManager.Inst.SKillFour();
            }
            else
            {
                skillEnergyNeed.gameObject.SetActive(true);
                skillEnergyNeed.value = currentNeedNum / 100;
                DoTweenManager.Inst.DelayFunction(1, () =>
                {
                    skillEnergyNeed.gameObject.SetActive(false);
                });
            }

        });

        // The same component goes on the skill background, on each skill button in the loop below,
        // on the description popup and on both hint objects.
        GameTran.Find("Botton/SkillBg").gameObject.AddComponent<UIImageGetInOut_TempCamp>();

        #region Top
        GameTran.Find("Top/ExitBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            Click_ExitBtn();
        });
        #endregion
        #region Botton
        // Builds skillImages in button order, so skillImages[i] belongs to skillBtn(i+1): slot 0
        // is the cooldown Overlay and slot 1 the Insufficient cover. The cost label comes from
        // TempcampCommandPointReader.Lookup(i).Expend.
        for (int i = 1; i <= 4; i++)
        {
            UnityEngine.UI.Image[] imageTmp = new Image[2];
            GameTran.Find("Botton/Skills/skillBtn" + i + "").gameObject.AddComponent<UIImageGetInOut_TempCamp>();
            imageTmp[0] = GameTran.Find("Botton/Skills/skillBtn" + i + "/Overlay").GetComponent<Image>();
            imageTmp[1] = GameTran.Find("Botton/Skills/skillBtn" + i + "/Insufficient").GetComponent<Image>();
            skillImages.Add(imageTmp);
            var tempcamptime = TempcampCommandPointReader.Lookup(i);
            GameTran.Find("Botton/Skills/skillBtn" + i + "/back/MultiText").GetComponent<MultiText>().text = tempcamptime.Expend.ToString();
        }


        doubleBtn = GameTran.Find("Botton/doubleBtn").GetComponent<Button>();
        doubleBtn.onClick.AddListener(() =>
        {
            DoubleBtnClick();
        });
        // Both speed sprites are loaded once here; RefreshDoubleBtn only swaps between them.
        double1 = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_uicheckpoint, "btn_level_double_01");
        double2 = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_uicheckpoint, "btn_level_double_02");

        SkillDescriptionObj = GameTran.Find("Botton/SkillDescription").gameObject;
        SkillDescriptionObj.AddComponent<UIImageGetInOut_TempCamp>();
        SkillDescriptionName = GameTran.Find("Botton/SkillDescription/Name").GetComponent<MultiText>();
        SkillDescriptionText = GameTran.Find("Botton/SkillDescription/Description").GetComponent<MultiText>();

        skillEnergyNeed = GameTran.Find("Botton/SkillEnergyNeed").GetComponent<Slider>();
        skillEnergyImage = GameTran.Find("Botton/SkillEnergy").GetComponent<Slider>();
        skillEnergyText = GameTran.Find("Botton/Energy/MultiText").GetComponent<MultiText>();

        // The need bar starts hidden and appears only during its one-second flashes.
        skillEnergyNeed.gameObject.SetActive(false);

        // Hint object shown with the skill description; ISDisplaySkillDescription leaves it hidden
        // for skill 4.
        GameTran.Find("Botton/UIImageGetInOut_TempCamp").gameObject.AddComponent<UIImageGetInOut_TempCamp>();
        GameTran.Find("Botton/UIImageGetInOut_TempCamp/MultiText").gameObject.GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(6484, "", "", false, true);
        GameTran.Find("Botton/UIImageGetInOut_TempCamp1").gameObject.AddComponent<UIImageGetInOut_TempCamp>();


        #endregion

        #endregion

        #region End
        EndTran = transform.Find("End");
        gameBtn = EndTran.Find("gameBtn").GetComponent<Button>();

        gameBtn.onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);

        });

        LoseTran = EndTran.Find("Lose");
        // Tapping the lose screen returns to Main at once; SettleAccount also schedules the same
        // return after a delay.
        LoseTran.Find("EndMian/bg").GetComponent<Button>().onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);

            TempCampManage.Inst.TogglePrepare();
            ChangeState(State.Main);
        });
        LoseTran.Find("EndMian/describe").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(6475, "", "", false, true);

        VictoryTran = EndTran.Find("Victory");
        Victory_Earnings = VictoryTran.Find("VictoryMain/main/earnings");
        VictoryTran.Find("VictoryMain/title/titleText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(6473, "", "", false, true);
        oldNumberText = Victory_Earnings.Find("oldNumber").GetComponent<MultiText>();
        newNumberText = Victory_Earnings.Find("newNumber").GetComponent<MultiText>();
        Victory_Rewardbg = VictoryTran.Find("VictoryMain/main/RewardBG/Reward0/Reward").GetComponent<Image>();
        Victory_RewardIcon = VictoryTran.Find("VictoryMain/main/RewardBG/Reward0/Reward/icon").GetComponent<Image>();
        // The victory screen returns to Main only by this tap or by the auto restart in
        // OnFixedUpdate.
        VictoryTran.Find("VictoryMain/bg").GetComponent<Button>().onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);

            TempCampManage.Inst.TogglePrepare();
            ChangeState(State.Main);

        });

        autoTxt = VictoryTran.Find("VictoryMain/auto/MultiText").GetComponent<MultiText>();
        // Toggles the stored auto flag: 1 becomes 0 and any other value becomes 1. The countdown
        // restarts from 0 and the three-state icon is redrawn.
        VictoryTran.Find("VictoryMain/bg/back").GetComponent<Button>().onClick.AddListener(() =>
        {
            TempcampMap data = TempCampProp.Inst.MapData;
            // While MapData.isGuide is set and the level is at most unlockAutoLv (10), the auto
            // toggle is locked.
            if (data.isGuide && data.level <= unlockAutoLv) return;

            var autoState = ReadWrite.Inst.IsTempcampAuto.Read();
            ReadWrite.Inst.IsTempcampAuto.Write(autoState == 1 ? 0 : 1);
            ChangeAutoTime(0);
            ChangeVictoryAutoState();
            // The reporting id is chosen from the value just written.
            SDKManager.inst.BuryThePoint(ReadWrite.Inst.IsTempcampAuto.Read() == 0 ? 1228 : 1229);
        });


        #endregion

        #region Ran
        MainTran.Find("Top/RandomEventBag/back").GetComponent<Button>().onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);

            Click_Randomevent();
        });
        // The random event bag stays hidden until RefreshTempcampResEvent state 10 opens it.
        MainTran.Find("Top/RandomEventBag").gameObject.SetActive(false);
        #endregion

        #region Statistic
        // Must run before the end of OnLoad hides statistictab, because Load_Statistic is what
        // assigns that field.
        Load_Statistic();
        #endregion

        // Only Main is visible after load; Game and End are deactivated here.
        ChangeState(State.Main);

        LoadText();
        // true makes ControlX3 read the stored mode instead of writing the default false over it.
        ControlX3(true);

        this.GetComponent<Button>("Main/Top/jumpLv/jumpBtn").onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);

            // Test-only level jump; int.Parse accepts only an integer typed into the input field.
            TempCampProp.Inst.SetLevel(int.Parse(this.GetComponent<Text>("Main/Top/jumpLv/InputField/Text").text));
        });
        this.GetComponent<Button>("Main/Top/jumpLv/moneyBtn").onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);

            TempCampProp.Inst.ControlMoney("100000000000000000000000000000000");
        });
        this.GetComponent<Button>("Main/Top/jumpLv/clearBtn").onClick.AddListener(() =>
        {
            SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);

            // Test-only reset: writes the string "null" to TempcampDate and quits the application.
            ReadWrite.Inst.TempcampDate.Write("null");
            Application.Quit();
        });

        // Test-only controls are visible only when GameProp.IsTest is set.
        MainTran.Find("Top/jumpLv").gameObject.SetActive(GameProp.Inst.IsTest);
        GameTran.Find("Botton/winBtn").gameObject.SetActive(GameProp.Inst.IsTest);

        #endregion
        // The statistics tab starts hidden here.
        statistictab.gameObject.SetActive(false);

        Machine.Find("testBtn").gameObject.SetActive(GameProp.Inst.IsTest);
        Machine.Find("testBtn1").gameObject.SetActive(GameProp.Inst.IsTest);
    }
    /// <summary>
    /// Static labels are set once at load. The pig texts use config.pigNum[0] and pigNum[1] for the
    /// {0} and {1} placeholders.
    /// </summary>
    private void LoadText()
    {
        MainTran.Find("Top/machineBtn/MultiText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6404);
        MainTran.Find("Top/exitBtn/MultiText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(4906);
        MainTran.Find("Botton/startBtn/tilteT").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6406);
        MainTran.Find("Botton/cardBtn/tilteT").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(3);
        MainTran.Find("Botton/shopBtn/tilteT").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(4);
        MainTran.Find("Botton/skillBtn/tilteT").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6486);
        MainTran.Find("Botton/taskBtn/tilteT").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(762);

        Machine.Find("taskBtn/tilteT").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(762);
        Machine.Find("stakeBtn/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6478);
        Machine.Find("showAward/MultiText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6491);
        Machine.Find("hint1/MultiText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6490);

        Pig.transform.Find("back1/MultiText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6494);
        Pig.transform.Find("icon/MultiText").GetComponent<MultiText>().text = TempCampProp.Inst.config.pigNum[1].ToString();
        Pig.transform.Find("MultiText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6495).Replace("{0}", TempCampProp.Inst.config.pigNum[0].ToString()).Replace("{1}", TempCampProp.Inst.config.pigNum[1].ToString());
        Pig.transform.Find("back/TitleShow").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(10003);
        // Shows the store price for commodity 39 when it is a non-blank string and falls back to a
        // fixed label otherwise.
        if (TempcampShop.Inst.GetCommodityPrices(39) != null && !string.IsNullOrWhiteSpace(TempcampShop.Inst.GetCommodityPrices(39))) {
            Pig.transform.Find("getBtn/text").GetComponent<MultiText>().text = TempcampShop.Inst.GetCommodityPrices(39);
        } else {
            Pig.transform.Find("getBtn/text").GetComponent<MultiText>().text = "$7.99";
        }
    }
    /// <summary>
    /// Runs on every show: it redraws all counters, closes the slot machine view, shows the VIP add
    /// icon only for non-VIP players, and requests the rank list when the stage is above 2 and no
    /// rank is stored yet.
    /// </summary>
    protected override void OnShow(object[] paramObjects)
    {
        base.OnShow(paramObjects);

        RefreshAll();
        RefreshDiamond();
        RefreshShopRedTips();
        ControlMachine(false);

        MainTran.Find("Head/VIPBtn/addImg").gameObject.SetActive(!TempcampShop.Inst.IsVIP);
        // A rank of 0 is treated as not fetched yet; the request callback writes the returned rank
        // into rankTxt.
        if (TempCampProp.Inst.GetStageWithLevel() > 2 && TempCampProp.Inst.myRankMessage.rank == 0)
        {
            DateHandle.Inst.PostActivityRankingList(TempCampProp.Inst.ActivityId, () =>
            {
                rankTxt.text = TempCampProp.Inst.myRankMessage.rank.ToString();
            }, true);
        }
    }

    /// <summary>
    /// The four handlers attached here are detached in OnHide, so the panel receives notifications
    /// only while attached.
    /// </summary>
    protected override void OnAttach(object[] paramObjects)
    {
        base.OnAttach(paramObjects);
        GlobalNotifier.Attach(EventProp.Refresh_UIMain2Event.Name, OnPropChangeDiamond);
        GlobalNotifier.Attach(EventProp.RefreshTempcampResEvent.Name, OnPropChange);
        GlobalNotifier.Attach(EventProp.TempcampEvent.Name, TempcampEvent);
        GlobalNotifier.Attach(EventProp.RefreshTempcampScienceEvent.Name, OnPropChangeScience);
    }

    /// <summary>
    /// Detaches before base.OnHide so that no handler runs on a hidden panel.
    /// </summary>
    protected override void OnHide()
    {
        GlobalNotifier.Detach(EventProp.Refresh_UIMain2Event.Name, OnPropChangeDiamond);
        GlobalNotifier.Detach(EventProp.RefreshTempcampResEvent.Name, OnPropChange);
        GlobalNotifier.Detach(EventProp.TempcampEvent.Name, TempcampEvent);
        GlobalNotifier.Detach(EventProp.RefreshTempcampScienceEvent.Name, OnPropChangeScience);
        base.OnHide();
    }

    /// <summary>
    /// Expects a TempcampEvent payload, since the as cast is used without a null check. The numeric
    /// evt.type chooses the reaction, and types without a case do nothing.
    /// </summary>
    private void TempcampEvent(NotifyEvent obj)
    {
        var evt = obj as EventProp.TempcampEvent;
        switch (evt.type)
        {
            case 1:
                // Type 1 settles the round. On a win, when timeline 32 has not been checked yet,
                // TempCampManage is also told the guide win may run.
                SettleAccount(evt.state);
                if (!GuideProp.Inst.Check_Timeline(32) && evt.state)
                {
                    TempCampManage.Inst.SetCouldGuideWin();
                }
                break;
            // Type 2 flashes the need bar from paras[0] as a number string; for example "40" gives
            // a value of 0.4 for 1 second.
            case 2:
                skillEnergyNeed.gameObject.SetActive(true);
                skillEnergyNeed.value = float.Parse(evt.paras[0]) / 100;
                DoTweenManager.Inst.DelayFunction(1, () =>
                {
                    skillEnergyNeed.gameObject.SetActive(false);
                });
                break;
            case 3:
                RefreshPig();
                break;
            // Type 4 refreshes everything that depends on IsVIP: the skill 4 lock, the speed
            // button, the VIP add icon and the per-minute output.
            case 4:
                RefreshSkill4State();
                RefreshDoubleBtnState();
                MainTran.Find("Head/VIPBtn/addImg").gameObject.SetActive(!TempcampShop.Inst.IsVIP);
                RefreshLevel();
                break;
            case 5:
                ISDisplaySkillDescription(evt.state, evt.skillId);
                break;
            case 6:
                ControlMachine(evt.state);
                break;
            case 7:
                TempCampManage.Inst.TogglePrepare();
                ChangeState(State.Main);
                break;
            case 8:
                RefreshShopRedTips();
                break;
            // Type 9 advances guide steps chosen by paras[0]. The first shows skill 4 unlocked,
            // opens GuideTab and moves the mask to the first sibling position, the second moves it
            // to sibling index 5, and the third hides it.
            case 9:
                if (evt.paras[0] == "3501")
                {
                    DebugGame.Log("check guide TempcampEvent 9 " + evt.paras[0]);
                    GameTran.Find("Botton/Skills/skillBtn4/Overlay").gameObject.SetActive(true);
                    GameTran.Find("Botton/Skills/skillBtn4/Insufficient").gameObject.SetActive(true);
                    GameTran.Find("Botton/Skills/skillBtn4/back").gameObject.SetActive(true);
                    GameTran.Find("Botton/Skills/skillBtn4/Lock").gameObject.SetActive(false);
                    transform.Find("GuideTab").gameObject.SetActive(true);
                    guidemask.gameObject.SetActive(true);
                    guidemask.SetAsFirstSibling();
                }
                else if (evt.paras[0] == "3502")
                {
                    guidemask.gameObject.SetActive(true);
                    guidemask.SetSiblingIndex(5);
                }
                else if (evt.paras[0] == "3503")
                {
                    guidemask.gameObject.SetActive(false);
                }
                break;
            case 10:
                // Type 10 hides both the Main top and bottom bars only when paras[0] is exactly
                // "false"; any other string shows them.
                MainTran.Find("Botton").gameObject.SetActive(evt.paras[0] != "false");
                MainTran.Find("Top").gameObject.SetActive(evt.paras[0] != "false");
                break;
            case 11:
                // Type 11: when paras[1] is "true", the Uemonthget effect appears on the one skill
                // button mapped from paras[0], and unknown ids change nothing. Any other paras[1]
                // hides the effect on all four buttons.
                bool state = evt.paras[1] == "true";
                if (state)
                {
                    switch (evt.paras[0])
                    {
                        case "3503":
                            GameTran.Find("Botton/Skills/skillBtn3/Uemonthget").gameObject.SetActive(state);
                            break;
                        case "3505":
                            GameTran.Find("Botton/Skills/skillBtn2/Uemonthget").gameObject.SetActive(state);
                            break;
                        case "3506":
                            GameTran.Find("Botton/Skills/skillBtn1/Uemonthget").gameObject.SetActive(state);
                            break;
                        case "3507":
                            GameTran.Find("Botton/Skills/skillBtn4/Uemonthget").gameObject.SetActive(state);
                            break;
                    }
                }
                else
                {
                    GameTran.Find("Botton/Skills/skillBtn1/Uemonthget").gameObject.SetActive(state);
                    GameTran.Find("Botton/Skills/skillBtn2/Uemonthget").gameObject.SetActive(state);
                    GameTran.Find("Botton/Skills/skillBtn3/Uemonthget").gameObject.SetActive(state);
                    GameTran.Find("Botton/Skills/skillBtn4/Uemonthget").gameObject.SetActive(state);
                }
                break;
        }

    }

    /// <summary>
    /// Every reset of the auto restart countdown goes through this setter.
    /// </summary>
    private void ChangeAutoTime(float _t)
    {
        autoTime = _t;
    }
    /// <summary>
    /// Each tick depends on the manager state: Prepare updates the activity timer, Run redraws the
    /// game bar, and End counts down the automatic restart.
    /// </summary>
    protected override void OnFixedUpdate()
    {
        switch (TempCampManage.Inst.GameState)
        {
            case ProcessStateAug.Prepare:
                // Throttles the timer text to one update per 0.5 seconds. Mathf.Abs means a
                // negative remaining time is shown as a positive duration.
                tempcamptimer_fixed += Time.deltaTime;
                if (tempcamptimer_fixed >= 0.5f)
                {
                    tempcamptimer.text = PublicFunction.GetTimeStr(Mathf.Abs((float)TempCampProp.Inst.GetRemainTime()), " ");
                    tempcamptimer_fixed = 0;
                }
                break;
            case ProcessStateAug.Run:
                GameUpdate();
                break;
            case ProcessStateAug.End:
                var data = TempCampProp.Inst.MapData;
                // The countdown runs only when both stored flags read 0; SettleAccount writes 0 to
                // IsTempcampSuccess after a win and 1 after a loss.
                if (ReadWrite.Inst.IsTempcampSuccess.Read() == 0 && ReadWrite.Inst.IsTempcampAuto.Read() == 0)
                {
                    if (!data.isGuide || data.level > unlockAutoLv)
                    {
                        // Example: with autoTime at 2.3 the label shows (int)(5.8 - 2.3) = 3 s,
                        // and once autoTime passes 5.8, StartGame runs without the camera change.
                        var destAutoTime = 5.8f;
                        autoTxt.text = UIMainProp.Inst.GetLanguage(6515) + "(" + ((int)(destAutoTime - autoTime)).ToString() + "s)";
                        ChangeAutoTime(autoTime + Time.deltaTime);
                        if (autoTime > destAutoTime)
                        {
                            StartGame(false);
                        }
                    }
                }
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// The order matters: the skill 4 lock is set and the Game root is shown before EnterGame gets
    /// the bottom bar, statistics rows are built from the battle lists, and one GameUpdate runs so
    /// the bars are correct before the first fixed tick.
    /// </summary>
    private void StartGame(bool _isChangeCamera = true)
    {
        RefreshSkill4State();
        ChangeState(State.Game);

        GameStartDoubleBtn();
        TempCampManage.Inst.EnterGame(GameTran.Find("Botton").gameObject, _isChangeCamera);
        Start_Statistic();

        GameTran.Find("Top/Money/value").GetComponent<MultiText>().text = PublicFunction.GetBigDateBrief(TempCampProp.Inst.Money, ",", false, 6);
        // The in-game exit button is hidden only on level 1 while the guide flag is set.
        GameTran.Find("Top/ExitBtn").gameObject.SetActive(TempCampProp.Inst.Level != 1 || !GameProp.Inst.isGuide);
        GameUpdate();
        TempCampAIManager.Inst.ChangeTowerOnBattle(true);

        // Both lists hold 36 entries and are paired by position; they are passed to BuryThePoint
        // together with the current level.
        var airlockMethodIds = new List<int>() {1, 2, 3, 4, 5, 6, 9, 12, 15, 18, 21, 24, 29, 34
            , 39, 44, 49, 54, 59, 64 ,69 ,74 ,79 ,84 ,89 ,94 ,99 ,104 ,109 ,114 ,120 ,126 ,132
            ,138 ,144 ,149};
        var airlockSlgIds = new List<int>() {966, 968, 970, 972, 974, 976, 978, 980, 982, 984, 986, 988, 990
            , 992, 994, 996, 998, 1000, 1002, 1004, 1006, 1008, 1010, 1012, 1014, 1016, 1018, 1020, 1022, 1024, 1026
            , 1028, 1030, 1032, 1034, 1036};

        SDKManager.inst.BuryThePoint(TempCampProp.Inst.Level, airlockMethodIds, airlockSlgIds, false);
    }

    /// <summary>
    /// Activates exactly one of the three roots. Subpanels such as Victory and Lose keep their own
    /// active state.
    /// </summary>
    private void ChangeState(State _state)
    {
        MainTran.gameObject.SetActive(_state == State.Main);
        GameTran.gameObject.SetActive(_state == State.Game);
        EndTran.gameObject.SetActive(_state == State.End);
    }
    private void OnPropChangeDiamond(NotifyEvent notifyEvent)
    {
        RefreshDiamond();
    }
    /// <summary>
    /// Public so other code can redraw the diamond count without sending an event.
    /// </summary>
    public void RefreshDiamond()
    {
        diamondT.text = PlayerProp.Inst.Coin.ToString();
    }

    /// <summary>
    /// Handles RefreshTempcampResEvent: the numeric state picks one refresh, states without a case
    /// do nothing, and a payload of another type is ignored.
    /// </summary>
    private void OnPropChange(NotifyEvent notifyEvent)
    {
        var evt = notifyEvent as EventProp.RefreshTempcampResEvent;
        if (evt != null)
        {
            switch (evt.state)
            {
                case 0:
                    RefreshAll();
                    break;
                case 1:
                    RefreshTaskRed();
                    break;
                case 2:
                    RefreshMachine();
                    break;
                case 3:
                    RefreshMoney();
                    break;
                case 4:
                    RefreshMileSton();
                    break;
                case 5:
                    RefreshCore();
                    break;
                case 7:
                    RefreshTest();
                    break;
                case 10:
                    ControlRandomTab(true);
                    break;
                case 11:
                    ControlRandomTab(false);
                    break;
                case 12:
                    ControlMachine(true);
                    break;
                case 13:
                    RefreshLevel();
                    break;
                case 14:
                    ControlMachine(false);
                    break;
                case 15:
                    RefreshRankText();
                    break;
            }
        }
    }
    private void OnPropChangeScience(NotifyEvent notifyEvent)
    {
        RefreshSkillRed();
    }
    /// <summary>
    /// Full redraw used by OnShow and by state 0.
    /// </summary>
    private void RefreshAll()
    {
        RefreshCore();
        RefreshMachine();
        RefreshLevel();
        RefreshMoney();
        RefreshPig();
        RefreshAchieventValue();
        RefreshTaskRed();
        RefreshRankText();
        RefreshMileSton();
        RefreshSkillRed();
    }
    private void RefreshCore()
    {
        coinTxt.text = TempCampSlotMachine.Inst.Core.ToString();
    }
    /// <summary>
    /// The same shortened money string goes into both the Main head and the in-game top bar.
    /// </summary>
    private void RefreshMoney()
    {
        var money = PublicFunction.GetBigDateBrief(TempCampProp.Inst.Money, ",", false, 6);
        eventTxt.text = GameTran.Find("Top/Money/value").GetComponent<MultiText>().text = money;
    }
    /// <summary>
    /// Draws the milestone bar from TempCampSlotMachine.MilestoneMoney. Progress is measured inside
    /// the current segment: with Needs 100, 300, 600 and money 250, the bar shows 150/200 and 0.75
    /// × 464 = 348 wide. The segment math relies on the keys coming in ascending Need order.
    /// </summary>
    private void RefreshMileSton()
    {
        List<int> list = TempcampSlotMachineProReader.GetAllKey();
        int milestoneMoney = TempCampSlotMachine.Inst.MilestoneMoney;

        int temp = 0;
        bool isShow = false;

        bool isExtract = false;
        int temp1 = 0;

        //红点
        for (int i = 0; i < list.Count; i++)
        {
            // On the first milestone not yet reached, or on the last one, the bar is drawn once
            // and isShow stops further drawing.
            int index = list[i];
            var config = TempcampSlotMachineProReader.Lookup(index);

            if (!isShow)
            {
                if (milestoneMoney < config.Need || i == list.Count - 1)
                {
                    var tran = Machine.Find("schedule");

                    var amount = milestoneMoney - temp;
                    var need = config.Need - temp;
                    // Past the last milestone, the amount is counted from the last Need instead;
                    // the "max" branch after the loop then overrides the bar anyway.
                    if (i == list.Count - 1 && milestoneMoney >= config.Need)
                    {
                        amount = milestoneMoney - config.Need;
                    }
                    // The ratio is capped at 1, so the bar never grows past its 464-unit width.
                    tran.Find("amount/show").GetComponent<RectTransform>().sizeDelta = new Vector2(Math.Min(amount * 1f / need, 1) * 464, 0);
                    tran.Find("txt2").GetComponent<MultiText>().text = amount.ToString() + "/" + need.ToString();
                    // AwardType 1 maps to slotMachine, 2 to core and 4 to money; any other value
                    // keeps the sciencePoint icon.
                    TempCampSlotMachine.awardTypeEnum icontype = TempCampSlotMachine.awardTypeEnum.sciencePoint;
                    var _type = config.AwardType;
                    switch (_type)
                    {
                        case 1:
                            icontype = TempCampSlotMachine.awardTypeEnum.slotMachine;
                            break;
                        case 2:
                            icontype = TempCampSlotMachine.awardTypeEnum.core;
                            break;
                        case 4:
                            icontype = TempCampSlotMachine.awardTypeEnum.money;
                            break;
                    }
                    tran.Find("Icon").GetComponent<Image>().sprite = TempCampSlotMachine.Inst.GetIcon(icontype);
                    // Shows the award range as AwardNum~AwardNumMax, with "min" added for money
                    // awards.
                    tran.Find("Icon/txt1").GetComponent<MultiText>().text = config.AwardNum.ToString() + '~' + config.AwardNumMax + (icontype == TempCampSlotMachine.awardTypeEnum.money ? "min" : "");
                    isShow = true;
                }
                temp = config.Need;
            }

            //领取红点
            if (!isExtract && milestoneMoney >= config.Need)
            {
                // The claim dot lights when any reached milestone is missing from the list of
                // claimed milestones.
                if (!TempCampSlotMachine.Inst.IsHaveMilesList(index))
                {
                    isExtract = true;
                }
            }

            if (i == list.Count - 1)
            {
                // temp1 ends up holding the Need of the last milestone, which the full-bar check
                // below uses.
                temp1 = config.Need;
            }
        }

        // Once the last Need is reached, the bar is drawn full and the text reads "max".
        if (milestoneMoney >= temp1)
        {
            Machine.Find("schedule/amount/show").GetComponent<RectTransform>().sizeDelta = new Vector2(464, 0);
            Machine.Find("schedule/txt2").GetComponent<MultiText>().text = "max";
        }

        Machine.Find("hint2/Image").gameObject.SetActive(isExtract);
        MainTran.Find("Top/machineBtn/red").gameObject.SetActive(isExtract);
    }
    /// <summary>
    /// Shows the coin count against the cost of the current mode and disables the draw button below
    /// that cost; for example 7 coins in x3 mode give "7/15" and a disabled button.
    /// </summary>
    private void RefreshMachine()
    {
        machineTxt.text = TempCampSlotMachine.Inst.SlotMachine.ToString();
        var content = TempCampSlotMachine.Inst.SlotMachine;
        var need = isX3 ? 15 : 5;
        machineMoneyT.text = content.ToString() + "/" + need.ToString();

        Machine.Find("PrizeDrawBtn").GetComponent<Button>().enabled = content < need ? false : true;
    }
    /// <summary>
    /// The per-minute output is doubled for VIP. isRefreshRank is raised on each call, and the
    /// start button disappears once Level exceeds the number of output rows.
    /// </summary>
    private void RefreshLevel()
    {
        levelTxt.text = UIMainProp.Inst.GetLanguage(6405).Replace("{0}", TempCampProp.Inst.Level.ToString());
        RefreshAchieventValue();

        TempCampProp.Inst.isRefreshRank = true;

        var str = TempCampProp.Inst.tempOut.Output;
        if (TempcampShop.Inst.IsVIP)
        {
            str = LargeNumberCalculator.BigDatenumMulitfy(str, 2);
        }
        profitPerMinTxt.text = PublicFunction.GetBigDateBrief(str, ",", false, 6) + "/m";


        MainTran.Find("Botton/startBtn").gameObject.SetActive(TempCampProp.Inst.Level <= TempcampOutputReader.dataCount);
    }
    /// <summary>
    /// Below stage 3 the rank text is left unchanged.
    /// </summary>
    public void RefreshRankText()
    {
        if (TempCampProp.Inst.GetStageWithLevel() > 2)
        {
            rankTxt.text = TempCampProp.Inst.myRankMessage.rank.ToString();
        }
    }

    /// <summary>
    /// 刷新技能中红点显示状态
    /// </summary>
    public void RefreshSkillRed()
    {
        // The red dot simply mirrors TempCampScienceProp.isRed.
        this.transform.Find("Main/Botton/skillBtn/red").gameObject.SetActive(TempCampScienceProp.Inst.isRed);
    }

    /// <summary>
    /// GetPigAmount is read as a fill ratio capped at 1: the panel bar is 650 wide and both button
    /// bars 144 wide. For example, 0.5 gives widths of 325 and 72. Below 1 the buy button keeps its
    /// close cover on.
    /// </summary>
    private void RefreshPig()
    {
        var amount = TempcampShop.Inst.GetPigAmount();

        Pig.Find("amount/value").GetComponent<RectTransform>().sizeDelta = new Vector2(Math.Min(amount, 1) * 650, 0);
        var tran1 = MainTran.Find("Top/goldenPigBtn/amount/show").GetComponent<RectTransform>();
        var tran2 = MainTran.Find("Machine/goldenPigBtn/amount/show").GetComponent<RectTransform>();

        var text = TempcampShop.Inst.GetPigAmountStr();
        Pig.Find("amount/value").gameObject.SetActive(amount > 0);
        Pig.Find("amount/text").GetComponent<Text>().text = text;
        MainTran.Find("Top/goldenPigBtn/MultiText").GetComponent<Text>().text = MainTran.Find("Machine/goldenPigBtn/MultiText").GetComponent<Text>().text = text;

        var size = new Vector2(Math.Min(amount, 1) * 144, 0);
        tran2.sizeDelta = size;
        tran1.sizeDelta = size;

        ControlPigBtnMax(Machine.Find("goldenPigBtn"));
        ControlPigBtnMax(MainTran.Find("Top/goldenPigBtn"));

        pigGet.transform.Find("close").gameObject.SetActive(amount < 1);
    }
    /// <summary>
    /// 控制金猪按钮的满级状态
    /// </summary>
    /// <param name="_tran"></param>
    private void ControlPigBtnMax(Transform _tran)
    {
        // A full pig swaps the static icon for the spine animation on whichever button transform
        // is passed in.
        var isMax = TempcampShop.Inst.IsPigMax();
        _tran.Find("icon").gameObject.SetActive(!isMax);
        _tran.Find("spinePigMax").gameObject.SetActive(isMax);
    }
    /// <summary>
    /// Draws progress toward the next achievement stage, counted from the current stage's
    /// rewardLimit. For example, limits 10 and 30 with LevelPass 16 give "6/20" and a width of 0.3
    /// × 375 = 112.5. nextAchi is null past the last stage.
    /// </summary>
    private void RefreshAchieventValue()
    {
        var stage = TempCampProp.Inst.GetStageWithLevel();
        var currentAchi = TempCampAchievementReader.Lookup(stage);
        var nextAchi = stage + 1 > TempCampAchievementReader.dataCount ? null : TempCampAchievementReader.Lookup(stage + 1);

        var str1 = stage.ToString() + "/" + TempCampAchievementReader.dataCount.ToString();

        MainTran.Find("Top/schedule/txt1").GetComponent<MultiText>().text = str1;

        if (nextAchi != null)
        {
            // Before the first achievement stage there is no current row, so progress is counted
            // from 0.
            if (currentAchi == null)
            {
                MainTran.Find("Top/schedule/GameObject/txt2").GetComponent<MultiText>().text = TempCampProp.Inst.LevelPass.ToString() + "/" + nextAchi.rewardLimit.ToString();
                var amount = (TempCampProp.Inst.LevelPass - 0.0f) / (nextAchi.rewardLimit - 0.0f);
                // Zero progress is turned into -1, so the clamped width becomes -375 instead of 0.
                if (amount == 0)
                    amount = -1;
                MainTran.Find("Top/schedule/background/amount/show").GetComponent<RectTransform>().sizeDelta = new Vector2(Math.Clamp(amount, -1, 1) * 375, 0);
            }
            else
            {
                MainTran.Find("Top/schedule/GameObject/txt2").GetComponent<MultiText>().text = (TempCampProp.Inst.LevelPass - currentAchi.rewardLimit).ToString() + "/" + (nextAchi.rewardLimit - currentAchi.rewardLimit).ToString();
                var amount = (float)(TempCampProp.Inst.LevelPass - currentAchi.rewardLimit) / (float)(nextAchi.rewardLimit - currentAchi.rewardLimit);
                if (amount == 0)
                    amount = -1;
                MainTran.Find("Top/schedule/background/amount/show").GetComponent<RectTransform>().sizeDelta = new Vector2(Math.Clamp(amount, -1, 1) * 375, 0);
            }

            // The frame sprite suffix is 7 for rarity 4 and rarity + 2 otherwise; rarity 1, for
            // example, loads "bg_common_frame_03".
            MainTran.Find("Top/schedule/background/Image (1)").GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_raritybg, "bg_common_frame_0" + (nextAchi.rarity == 4 ? 7 : (nextAchi.rarity + 2)));
            MainTran.Find("Top/schedule/background/Image (1)/Image").GetComponent<Image>().sprite = UIProp.Inst.GetSprites(SpritesType.TempPropObjIcon, nextAchi.icon);

            DebugGame.Log("check tc _nextachi " + nextAchi.icon.ToString());
            MainTran.Find("Top/schedule/background/Image (1)").gameObject.SetActive(true);
            MainTran.Find("Top/schedule/background/Image (1)/Image").gameObject.SetActive(true);
        }
        else
        {
            // After the last stage the text shows "max", the bar is drawn full and the reward
            // icons are hidden.
            MainTran.Find("Top/schedule/GameObject/txt2").GetComponent<MultiText>().text = "max";
            MainTran.Find("Top/schedule/background/amount/show").GetComponent<RectTransform>().sizeDelta = new Vector2(375, 0);
            MainTran.Find("Top/schedule/background/Image (1)").gameObject.SetActive(false);
            MainTran.Find("Top/schedule/background/Image (1)/Image").gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Shows the task count on both task buttons and fills the quick-claim popup with the first
    /// task for which BigDateCompare(current, max) returns true.
    /// </summary>
    private void RefreshTaskRed()
    {
        var btnTran = MainTran.Find("Botton/taskBtn/red");
        var btnTran1 = Machine.Find("taskBtn/red");
        var popupTran = Machine.Find("taskBtn/GetMask");

        var isShow = TempCampTaskProp.Inst.redNum > 0;
        btnTran.gameObject.SetActive(isShow);
        btnTran1.gameObject.SetActive(isShow);
        popupTran.gameObject.SetActive(isShow);

        if (isShow)
        {
            btnTran1.Find("MultiText").GetComponent<Text>().text = btnTran.Find("MultiText").GetComponent<Text>().text = TempCampTaskProp.Inst.redNum.ToString();
            foreach (var item in TempCampTaskProp.Inst.CurrentTaskDic)
            {
                var task = item.Value;
                if (LargeNumberCalculator.BigDateCompare(task.current, task.max))
                {
                    // The id is copied into a loop-local variable so the click lambda claims this
                    // task and not a later one.
                    int _taskId = item.Key;
                    var btn = popupTran.Find("Get").GetComponent<Button>();
                    // Listeners are cleared first so that repeated refreshes do not stack several
                    // claim handlers on the same button.
                    btn.onClick.RemoveAllListeners();
                    btn.onClick.AddListener(() =>
                    {
                        TempCampTaskProp.Inst.TaskComplete(_taskId);
                        SoundManager.Inst.PlayButton(SoundEffect.GetReward);
                    });
                    popupTran.Find("Get/background/Text").GetComponent<MultiText>().text = TempCampTaskProp.Inst.GetText(task);
                    break;
                }
            }
        }
    }
    private void ControlRandomTab(bool _isOpen)
    {
        transform.Find("Main/Top/RandomEventBag").gameObject.SetActive(_isOpen);
    }
    /// <summary>
    /// Opening the slot machine hides touchDay (left alone during the guide) and switches the
    /// music. Closing it may start guide 33 once: only when that timeline is unchecked, the guide
    /// flag is off and science points exist.
    /// </summary>
    public void ControlMachine(bool _isOpen)
    {
        var touchDay = TempCampManage.Inst.touchDay;
        if (touchDay != null && !GameProp.Inst.isGuide)
            touchDay.gameObject.SetActive(!_isOpen);
        Machine.gameObject.SetActive(_isOpen);
        var openState = _isOpen ? SoundEffect.TCSlotMachineBgm : SoundEffect.TempCampGameBgm;
        SoundManager.Inst.SwithBgm(openState);
        if (!_isOpen)
        {
            if (!GuideProp.Inst.Check_Timeline(33) && !GameProp.Inst.isGuide && TempCampScienceProp.Inst.IsThereSciencePoint())
            {
                GuideManager.Inst.EnterGuideOnce(33);
            }
        }
        else
        {
            // Opening resets the result slot to its placeholder and plays the "enter" light
            // animation.
            ControlMachineShowItem(true);
            machineLight.SetTrigger("enter");
        }
    }

    /// <summary>
    /// 控制老虎机是否开始抽奖了(回弹)
    /// </summary>
    /// <param name="_isEnter"></param>
    /// <param name="_isMax"></param>
    private void ControlMachineExtract(bool _isEnter, bool _isMax)
    {
        // Entering shows the placeholder and the spinning light. Leaving shows the result, with
        // the "idle" trigger when isMax is set and "enter" otherwise.
        ControlMachineShowItem(_isEnter);

        Machine.Find("Ueslotlight_light").gameObject.SetActive(_isEnter);
        var target = _isEnter ? "play" : (_isMax ? "idle" : "enter");
        machineLight.SetTrigger(target);
    }
    /// <summary>
    /// 控制老虎机展示物品的显示状态
    /// </summary>
    private void ControlMachineShowItem(bool _isEnter)
    {
        // showItem/2 is the placeholder text and showItem/1 the last result; exactly one of them
        // is visible at a time.
        Machine.Find("showItem/2").gameObject.SetActive(_isEnter);
        Machine.Find("showItem/1").gameObject.SetActive(!_isEnter);
    }

    /// <summary>
    /// 控制金猪罐面板的显示
    /// </summary>
    /// <param name="_isOpen"></param>
    public void ControlPigTab(bool _isOpen)
    {
        // Every opening creates a new spinePig object under back1. Closing destroys the child
        // found at back1/spinePig if there is one; Unity applies Destroy at the end of the frame.
        Pig.gameObject.SetActive(_isOpen);

        if (_isOpen)
        {
            var spineTran = GameProp.Inst.ABCreatObj("spinePig", ABProjectEnum.resource_prefab_other).transform;
            spineTran.SetParent(Pig.Find("back1"));
            spineTran.localScale = Vector3.one;
            spineTran.localPosition = Vector3.zero;
        }
        else
        {

            var spineTran = Pig.Find("back1/spinePig");
            if (spineTran != null)
                Destroy(spineTran.gameObject);
        }
    }
    /// <summary>
    /// true means triple draws costing 15 coins; it is stored as 1 or 0 in IsTempcampX3.
    /// </summary>
    bool isX3;

    /// <summary>
    /// With _isStart the stored mode is read, otherwise the current mode is written. Afterwards the
    /// selected tab's image is shown and its two text colours are swapped with the other tab's, and
    /// the coin need is redrawn.
    /// </summary>
    private void ControlX3(bool _isStart = false)
    {
        if (_isStart)
        {
            isX3 = ReadWrite.Inst.IsTempcampX3.Read() == 1 ? true : false;
        }
        else
        {
            ReadWrite.Inst.IsTempcampX3.Write(isX3 ? 1 : 0);
        }

        var enableColor = "563636";
        var disableColor = "DDDADA";
        Machine.Find("XBtn/X1").GetComponent<Image>().enabled = !isX3;
        UIProp.Inst.ChangeTextColor(Machine.Find("XBtn/X1/Text").GetComponent<MultiText>(), isX3 ? disableColor : enableColor, isX3 ? enableColor : disableColor);
        Machine.Find("XBtn/X3").GetComponent<Image>().enabled = isX3;
        UIProp.Inst.ChangeTextColor(Machine.Find("XBtn/X3/Text").GetComponent<MultiText>(), isX3 ? enableColor : disableColor, isX3 ? disableColor : enableColor);
        RefreshMachine();
    }

    /// <summary>
    /// Writes a debug summary of science points, core, money, milestone money and slot coins into
    /// awardTxt; it runs only for RefreshTempcampResEvent state 7.
    /// </summary>
    public void RefreshTest()
    {
        string str = "";
        foreach (var item in TempCampScienceProp.Inst.SciencePoint)
        {
            str += "," + item;
        }
        Machine.Find("awardTxt").GetComponent<MultiText>().text = "重建核心:" + TempCampSlotMachine.Inst.Core +
            "\n科技点:" + str +
            "\n活动币:" + PublicFunction.GetBigDateBrief(TempCampProp.Inst.Money, ",", false, 6) +
            "\n老虎机里程碑:" + TempCampSlotMachine.Inst.MilestoneMoney +
            "\n老虎机币:" + TempCampSlotMachine.Inst.SlotMachine;
    }
    private void RefreshShopRedTips()
    {
        // Mirrors TempcampShop.IsTips.
        shopRedObj.SetActive(TempcampShop.Inst.IsTips);
    }

    /// <summary>
    /// Level limit for the auto restart: during the guide, levels up to 10 keep it locked, and
    /// level 11 triggers the forced auto step once.
    /// </summary>
    private readonly float unlockAutoLv = 10;//解锁自动进门的关卡
    /// <summary>
    /// Per-instance flag so the forced auto guide in ChangeVictoryAutoState runs at most once while
    /// this panel exists.
    /// </summary>
    bool isGuide = true;
    /// <summary>
    /// 刷新翻倍按钮显示状态
    /// </summary>
    public void RefreshDoubleBtnState()
    {
        // The speed button is visible for VIP players or from level 5 on.
        doubleBtn.gameObject.SetActive(TempcampShop.Inst.IsVIP || TempCampProp.Inst.Level >= 5);
    }
    public void DoubleBtnClick()
    {
        SDKManager.inst.BuryThePoint(1062);

        // A non-VIP click opens the VIP purchase panel instead of changing speed.
        if (!TempcampShop.Inst.IsVIP)
        {
            UIManager.Show<UITempCampVipBuy>("Double");
        }
        else
        {
            // Switches between speeds 1 and 2 based on the current Time.timeScale. The sprite,
            // however, is then read from MapData.TempCampTwoSp.
            if (Time.timeScale == 2.0f)
            {
                TempCampManage.Inst.ChangeTimeScale(1);
            }
            else
            {
                TempCampManage.Inst.ChangeTimeScale(2);
            }
            RefreshDoubleBtn();
        }
    }
    private void RefreshDoubleBtn()
    {
        // Any TempCampTwoSp other than 2 shows the normal-speed sprite.
        doubleBtn.GetComponent<Image>().sprite = TempCampProp.Inst.MapData.TempCampTwoSp == 2 ? double2 : double1;
    }

    /// <summary>
    /// 进门后设置TempCampTwoSp数值，以及计算图片的显示
    /// </summary>
    private void GameStartDoubleBtn()
    {
        // A stored speed other than 1 or 2, such as 0 in fresh map data, is reset to 1 and saved
        // before it is applied.
        if (TempCampProp.Inst.MapData.TempCampTwoSp != 1 && TempCampProp.Inst.MapData.TempCampTwoSp != 2)
        {
            TempCampProp.Inst.MapData.TempCampTwoSp = 1;
            TempCampProp.Inst.WriteMapDataJson();
        }
        TempCampManage.Inst.ChangeTimeScale(TempCampProp.Inst.MapData.TempCampTwoSp);
        RefreshDoubleBtn();
        RefreshDoubleBtnState();
    }

    /// <summary>
    /// One pair per skill button in the order 1 to 4: [0] is the cooldown overlay and [1] the
    /// insufficient cover.
    /// </summary>
    List<Image[]> skillImages = new List<Image[]>();
    private void GameUpdate()
    {
        // Runs every fixed tick during a run and once from StartGame.
        endCountdownText.text = PublicFunction.GetTimeMinutes(TempCampManage.Inst.GameEndTime);

        for (int i = 0; i < skillImages.Count; i++)
        {
            var skillInfo = TempCampSkillManager.Inst.GetTCPSkillInfo(i + 1);
            // The overlay shows the remaining cooldown, for example countdownSchedule 0.25 leaves
            // a fill of 0.75.
            skillImages[i][0].fillAmount = 1 - skillInfo.countdownSchedule;
            bool isCostLack = TempCampSkillManager.Inst.SkillEnergy < skillInfo.TcpData.Expend;
            // During the guide each cover is hidden only while the timeline time is inside that
            // skill's 0.3-second window, for example skill 3 between 5.4 and 5.7 seconds. Outside
            // the guide the cover follows the energy cost.
            if (GameProp.Inst.isGuide)
            {
                bool isLack = true;
                switch (i)
                {
                    case 0:
                        isLack = TimelineManager.Inst.MDirector.time < 20.6f || TimelineManager.Inst.MDirector.time > 20.9f;
                        break;
                    case 1:
                        isLack = TimelineManager.Inst.MDirector.time < 15.6f || TimelineManager.Inst.MDirector.time > 15.9f;
                        break;
                    case 2:
                        isLack = TimelineManager.Inst.MDirector.time < 5.4f || TimelineManager.Inst.MDirector.time > 5.7f;
                        break;
                    case 3:
                        isLack = TimelineManager.Inst.MDirector.time < 30.6f || TimelineManager.Inst.MDirector.time > 30.9f;
                        break;
                    default:
                        break;
                }
                skillImages[i][1].gameObject.SetActive(isLack);
            }
            else
            {
                skillImages[i][1].gameObject.SetActive(isCostLack);
            }

            // The cost label turns red whenever energy is below Expend, including during the
            // guide.
            GameTran.Find("Botton/Skills/skillBtn" + (i + 1) + "/back/MultiText").GetComponent<MultiText>().color = isCostLack ? Color.red : Color.white;
        }

        // The energy bar fill and the number text are both taken from SkillEnergy.
        skillEnergyImage.value = TempCampSkillManager.Inst.SkillEnergy * TempCampSkillManager.Inst.progressBar;
        skillEnergyText.text = TempCampSkillManager.Inst.SkillEnergy.ToString();
    }
    /// <summary>
    /// 刷新第四个技能的解锁状态
    /// </summary>
    private void RefreshSkill4State()
    {
        // Skill 4 looks unlocked for VIP players and during the guide; otherwise only its Lock
        // overlay shows.
        var isVip = TempcampShop.Inst.IsVIP;
        GameTran.Find("Botton/Skills/skillBtn4/Overlay").gameObject.SetActive(isVip || GameProp.Inst.isGuide);
        GameTran.Find("Botton/Skills/skillBtn4/Insufficient").gameObject.SetActive(isVip || GameProp.Inst.isGuide);
        GameTran.Find("Botton/Skills/skillBtn4/back").gameObject.SetActive(isVip || GameProp.Inst.isGuide);
        GameTran.Find("Botton/Skills/skillBtn4/Lock").gameObject.SetActive(!isVip && !GameProp.Inst.isGuide);
    }
    private void ISDisplaySkillDescription(bool isDisplay, int skillId = 0)
    {
        // A skillId of 0 keeps the previous name and description and only toggles visibility.
        if (skillId > 0)
        {
            var str = TempCampSkillManager.Inst.GetSkillDescription(skillId);
            SkillDescriptionName.text = str[0];
            SkillDescriptionText.text = str[1];
        }
        SkillDescriptionObj.SetActive(isDisplay);
        // The extra hint appears only while the popup is displayed and the skill is not 4; & on
        // bools gives the same result as && here.
        GameTran.Find("Botton/UIImageGetInOut_TempCamp").gameObject.SetActive(skillId != 4 & isDisplay);
    }

    private void Click_Randomevent()
    {
        // The event manager is notified before the random event panel opens.
        TempCampRandomEventManager.Inst.Notify_Click();
        UIManager.Show<UIRandomEvent>();
    }
    private void Click_ExitBtn()
    {
        // The exit is ignored unless GameProp.isUpdate is set.
        if (!GameProp.Inst.isUpdate)
        {
            return;
        }

        // Confirm ends the pause and settles the round as a loss; cancel only ends the pause.
        UITIPSMessage uim = new UITIPSMessage("", UIMainProp.Inst.GetLanguage(6465), () =>
        {
            TempCampManage.Inst.SuspendedEnd();
            TempCampManage.Inst.SettleAccount(false);
        }, () =>
        {
            TempCampManage.Inst.SuspendedEnd();
        }, false, SoundEffect.ButtonClick);
        UIManager.Show<UITIPS>(uim);
        // The game is paused after the dialog is requested, and both dialog callbacks undo that
        // pause.
        TempCampManage.Inst.SuspendedStart();
    }

    /// <summary>
    /// 结算胜利与否
    /// </summary>
    /// <param name="_isWin"></param>
    private void SettleAccount(bool _isWin)
    {
        // Both result panels are hidden first so only the one for this outcome shows.
        VictoryTran.gameObject.SetActive(false);
        LoseTran.gameObject.SetActive(false);
        if (_isWin)
        {
            // On a win, the old output comes from row Level - 1 and the new one from row Level,
            // capped at the row count. For example, Level 8 reads rows 7 and 8. VIP doubles both.
            var tempcampOut = TempcampOutputReader.Lookup(TempCampProp.Inst.Level - 1);
            var tempcampOut1 = TempcampOutputReader.Lookup(Mathf.Min(TempcampOutputReader.dataCount, TempCampProp.Inst.Level));
            var str = tempcampOut.Output;
            var str1 = tempcampOut1.Output;
            if (TempcampShop.Inst.IsVIP)
            {
                str = LargeNumberCalculator.BigDatenumMulitfy(str, 2);
                str1 = LargeNumberCalculator.BigDatenumMulitfy(str1, 2);
            }
            oldNumberText.text = PublicFunction.GetBigDateBrief(str, ",", false, 6) + "/m";
            newNumberText.text = PublicFunction.GetBigDateBrief(str1, ",", false, 6) + "/m";

            VictoryTran.gameObject.SetActive(true);
            ChangeVictoryAutoState();
        }
        else
        {
            LoseTran.gameObject.SetActive(true);
            // On a loss the panel returns to Main after a delay of 1 with no tap needed; the lose
            // screen tap does the same sooner.
            SeqCallback seq = new SeqCallback();
            seq.GetSeq(1, () =>
            {
                TempCampManage.Inst.TogglePrepare();
                ChangeState(State.Main);
            });
        }
        // End is shown after the delayed return is scheduled, so the lose screen stays visible
        // until that callback runs.
        ChangeState(State.End);
        // Speed is reset to 1 whatever the speed button had set.
        Time.timeScale = 1;

        Exit_Game_Statistic();
        // Stores 0 for a win and 1 for a loss; OnFixedUpdate starts the auto countdown only after
        // a stored 0.
        ReadWrite.Inst.IsTempcampSuccess.Write(_isWin ? 0 : 1);
        ChangeAutoTime(0);
    }

    /// <summary>
    /// 更改自动进入活动 按钮， 结算时候使用
    /// </summary>
    private void ChangeVictoryAutoState()
    {
        // State 1 is the locked look (guide active and level at most 10); otherwise 3 is shown for
        // a stored auto flag of 0 and 2 for any other value.
        TempcampMap data = TempCampProp.Inst.MapData;
        var _state = data.isGuide && data.level <= unlockAutoLv ? 1 : (ReadWrite.Inst.IsTempcampAuto.Read() == 0 ? 3 : 2);

        // At guide level exactly 11, the first call stores 1, shows state 2, enters guide 40 and
        // clears isGuide so this runs only once.
        if (data.isGuide && data.level == (unlockAutoLv + 1) && isGuide)
        {
            ReadWrite.Inst.IsTempcampAuto.Write(1);
            ChangeVictoryAutoState(2);
            GuideManager.Inst.EnterGuideOnce(40);
            isGuide = false;
            DebugGame.LogError("活动：开启自动的强制引导,使其变为开启");
            return;
        }
        ChangeVictoryAutoState(_state);
    }
    private void ChangeVictoryAutoState(int _state)
    {
        // Shows exactly one of the three children named 1, 2 and 3. The locked state uses a
        // different label id, and the countdown restarts from 0.
        var tran = VictoryTran.Find("VictoryMain/auto/Button");
        tran.Find("1").gameObject.SetActive(_state == 1);
        tran.Find("2").gameObject.SetActive(_state == 2);
        tran.Find("3").gameObject.SetActive(_state == 3);
        autoTxt.text = UIMainProp.Inst.GetLanguage(_state == 1 ? 6516 : 6515);
        ChangeAutoTime(0);
    }

    /// <summary>
    /// 判断是否没达到进入排行榜关卡，并提示
    /// </summary>
    /// <param name="_isRank"></param>
    /// <returns></returns>
    private bool IsCantShowRank(bool _isRank)
    {
        // Only rank requests are checked: below stage 3 a hint is shown and true is returned so
        // the caller skips opening the panel.
        if (_isRank && TempCampProp.Inst.GetStageWithLevel() <= 2)
        {
            UIMainProp.Inst.ShowHintText(UIMainProp.Inst.GetLanguage(6498));
            return true;
        }
        return false;
    }

    /// <summary>
    /// Seconds counted in the End state toward the 5.8-second auto restart; reset at settlement and
    /// on each auto state change.
    /// </summary>
    private float autoTime;
    private MultiText autoTxt;
    /// <summary>
    /// Time collected since the last Prepare timer text update, reset to 0 whenever the text is
    /// rewritten.
    /// </summary>
    private float tempcamptimer_fixed;


    #region Statistic
    #region 面板变量
    private Button statistictab_switchbtn;
    private Transform statistictab;
    private Button statisticTab_dpsBtn;
    private Button statisticTab_tBtn;
    private Transform statisticTab_content_dps;
    private Transform statisticTab_content_t;
    #endregion
    private float Update_Game_Statistic_timer = 0;
    private Transform Statistic_main_content;

    private void Update_Game_Statistic()
    {
        Update_Game_Statistic_timer += Time.deltaTime;
        if (Update_Game_Statistic_timer >= 1)
        {
            Update_Game_Statistic_timer = 0;

            if (statistictab.Find("Scroll View_dps").gameObject.activeSelf)
            {
                List<float> list = new List<float>();
                for (int i = 0; i < statisticTab_content_dps.childCount; i++)
                {
                    string[] strs = statisticTab_content_dps.GetChild(i).name.Split(',');
                    StatisticType type = StatisticType.CardDamage;
                    switch (strs[0])
                    {
                        case "hero":
                            type = StatisticType.CardDamage;
                            break;
                        case "tower":
                            type = StatisticType.TowerDamage;
                            break;
                        case "Mines":
                            type = StatisticType.MineDamage;
                            break;
                    }
                    float val = StatisticManager.Inst.GetData_Percent(type, int.Parse(strs[1]));
                    statisticTab_content_dps.GetChild(i).Find("Slider").GetComponent<Slider>().value = val;
                    var number = StatisticManager.Inst.GetData(type, int.Parse(strs[1]));
                    statisticTab_content_dps.GetChild(i).Find("value").GetComponent<MultiText>().text = number.ToString("f0");

                    list.Add(val);
                }
                list.Sort((x, y) => x.CompareTo(y));
                for (int i = list.Count - 1; i >= 0; i--)
                {
                    for (int j = 0; j < statisticTab_content_dps.childCount; j++)
                    {
                        if (list[i] != 0 && statisticTab_content_dps.GetChild(j).Find("Slider").GetComponent<Slider>().value == list[i])
                        {
                            statisticTab_content_dps.GetChild(j).SetSiblingIndex(list.Count - 1 - i);
                            break;
                        }
                    }
                }
            }
            if (statistictab.Find("Scroll View_t").gameObject.activeSelf)
            {
                List<float> list = new List<float>();
                for (int i = 0; i < statisticTab_content_t.childCount; i++)
                {
                    string[] strs = statisticTab_content_t.GetChild(i).name.Split(',');
                    var val = StatisticManager.Inst.GetData_Percent(strs[0] == "hero" ? StatisticType.CardDefence : StatisticType.TowerDamage, int.Parse(strs[1]));
                    statisticTab_content_t.GetChild(i).Find("Slider").GetComponent<Slider>().value = val;
                    var number = StatisticManager.Inst.GetData(strs[0] == "hero" ? StatisticType.CardDefence : StatisticType.TowerDamage, int.Parse(strs[1]));
                    statisticTab_content_t.GetChild(i).Find("value").GetComponent<MultiText>().text = number.ToString("f0");
                    list.Add(val);
                }
                list.Sort((x, y) => x.CompareTo(y));
                for (int i = list.Count - 1; i >= 0; i--)
                {
                    for (int j = 0; j < statisticTab_content_t.childCount; j++)
                    {
                        if (statisticTab_content_t.GetChild(j).Find("Slider").GetComponent<Slider>().value != 0 && statisticTab_content_t.GetChild(j).Find("Slider").GetComponent<Slider>().value == list[i])
                        {
                            statisticTab_content_t.GetChild(j).SetSiblingIndex(list.Count - 1 - i);
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Clears the per-round statistics: all rows in both lists are destroyed, the dps view is
    /// selected again, the tab is moved back to its collapsed position, and StatisticManager data
    /// is cleared. Start_Statistic rebuilds the rows for the next round.
    /// </summary>
    private void Exit_Game_Statistic()
    {
        statistictab.Find("Scroll View_t").gameObject.SetActive(false);
        for (int i = statisticTab_content_dps.childCount - 1; i >= 0; i--)
        {
            Destroy(statisticTab_content_dps.GetChild(i).gameObject);
        }
        statistictab.Find("Scroll View_dps").gameObject.SetActive(true);
        for (int i = statisticTab_content_t.childCount - 1; i >= 0; i--)
        {
            Destroy(statisticTab_content_t.GetChild(i).gameObject);
        }


        statistictab.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 460);
        statistictab.Find("switchbtn/Image").GetComponent<RectTransform>().eulerAngles = new Vector3(0, 0, -180);
        statisticTab_dpsBtn.transform.Find("selected").gameObject.SetActive(true);
        statisticTab_tBtn.transform.Find("selected").gameObject.SetActive(false);

        StatisticManager.Inst.ClearData();
    }

    private void Load_Statistic()
    {
        #region 面板加载
        // Caches the tab, its switch buttons and both row containers, and loads the button labels.
        statistictab = transform.Find("Game/StatisticTab");

        statistictab_switchbtn = statistictab.Find("switchbtn").GetComponent<Button>();

        statisticTab_dpsBtn = statistictab.Find("dpsBtn").GetComponent<Button>();
        statisticTab_dpsBtn.transform.Find("text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(3925);
        statisticTab_dpsBtn.transform.Find("selected/text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(3925);

        statisticTab_tBtn = statistictab.Find("tBtn").GetComponent<Button>();
        statisticTab_tBtn.transform.Find("text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(3926);
        statisticTab_tBtn.transform.Find("selected/text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(3926);

        statisticTab_content_dps = statistictab.Find("Scroll View_dps/Viewport/Content");
        statisticTab_content_t = statistictab.Find("Scroll View_t/Viewport/Content");
        #endregion

        #region 按钮事件绑定
        //绑定 开关 面板 从属按钮
        statistictab.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 463);
        // The switch button clears the tab's red dot and leaves the open or close motion to
        // DoTweenManager.
        statistictab_switchbtn.onClick.AddListener(() =>
        {
            statistictab.Find("red").gameObject.SetActive(false);
            DoTweenManager.Inst.UITween_StatisticTab(statistictab.GetComponent<RectTransform>(), false);
        });


        //绑定 按钮切换 第一个 按钮
        statisticTab_dpsBtn.onClick.AddListener(() =>
        {
            statistictab.Find("Scroll View_dps").gameObject.SetActive(true);
            statistictab.Find("Scroll View_t").gameObject.SetActive(false);
            statisticTab_dpsBtn.transform.Find("selected").gameObject.SetActive(true);
            statisticTab_tBtn.transform.Find("selected").gameObject.SetActive(false);

            Update_Game_Statistic_timer = 1;
        });

        //绑定 按钮切换 第二个 按钮
        statisticTab_tBtn.onClick.AddListener(() =>
        {
            statistictab.Find("Scroll View_dps").gameObject.SetActive(false);
            statistictab.Find("Scroll View_t").gameObject.SetActive(true);
            statisticTab_dpsBtn.transform.Find("selected").gameObject.SetActive(false);
            statisticTab_tBtn.transform.Find("selected").gameObject.SetActive(true);

            Update_Game_Statistic_timer = 1;
        });

        // The dps view starts selected and the second list starts hidden.
        statistictab.Find("Scroll View_t").gameObject.SetActive(false);
        statisticTab_dpsBtn.transform.Find("selected").gameObject.SetActive(true);
        statisticTab_tBtn.transform.Find("selected").gameObject.SetActive(false);
        #endregion
    }

    /// <summary>
    /// Builds one dps row per battle hero and a second row in the other list for melee heroes, with
    /// a different fill sprite. One dps row is also added for each unlocked facility except PosID
    /// 1. Row names take the form "kind,id", where id is the hero ID or the PosID, and statistics
    /// lookups parse that name.
    /// </summary>
    private void Start_Statistic()
    {
        var herobattles = TempCampAIManager.Inst.CardHeroList;
        for (int i = 0; i < herobattles.Count; i++)
        {
            AICardHero_TempCamp herobattle = herobattles[i];
            var ob = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_ui_parts_level, "statisticObj", true);
            ob.transform.Find("icon").GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_card_head, herobattle.ID.ToString());
            ob.transform.Find("frame").GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_raritybg, "bg_common_frame_0" + (herobattle.Rarity + 2).ToString());
            ob.transform.SetParent(statisticTab_content_dps, false);
            ob.name = "hero," + herobattle.ID;
            ob.SetActive(true);


            if (herobattle.IsMelee)
            {
                var ob2 = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_ui_parts_level, "statisticObj", true);
                ob2.transform.Find("icon").GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_card_head, herobattle.ID.ToString());
                ob2.transform.Find("frame").GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_raritybg, "bg_common_frame_0" + (herobattle.Rarity + 2).ToString());
                ob2.transform.Find("Slider/Fill Area/Fill").GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_uicheckpoint, "item_level_tj-tao_03");
                ob2.transform.SetParent(statisticTab_content_t, false);
                ob2.name = "hero," + herobattle.ID;
                ob2.SetActive(true);
            }
        }
        var battles = TempCampAIManager.Inst.AIInstrument_Tempcamp_Attrs;
        for (int j = 0; j < battles.Count; j++)
        {
            if (battles[j].IsUnlock && battles[j].PosID != 1)
            {
                var ob = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_ui_parts_level, "statisticObj", true);
                var turretTable = battles[j].PosID;
                DebugGame.Log("check _turretTable " + turretTable.ToString());
                var _scd = TempcampFacilityReader.Lookup(battles[j].ID);
                // The facility icon id is Resources2 from the facility config, parsed as an
                // integer.
                ob.transform.Find("icon").GetComponent<Image>().sprite = UIProp.Inst.GetSprites(SpritesType.ContentIcon_unlock, int.Parse(_scd.Resources2));
                ob.transform.SetParent(statisticTab_content_dps, false);
                ob.name = "tower," + turretTable;
                ob.transform.Find("icon/pos").gameObject.SetActive(true);
                ob.transform.Find("icon/pos").GetComponent<MultiText>().text = turretTable + "";
                ob.SetActive(true);
            }

        }
    }

    private void ShowRefresh_Statistic()
    {
        List<float> list = new List<float>();
        for (int i = 0; i < Statistic_main_content.childCount; i++)
        {
            var child = Statistic_main_content.GetChild(i);
            string[] strs = child.name.Split(',');
            var pos = int.Parse(strs[1]);
            switch (strs[0])
            {
                case "hero":
                    var val1 = StatisticManager.Inst.GetData_Percent_Max(StatisticType.CardDamage, pos);
                    var val2 = StatisticManager.Inst.GetData_Percent_Max(StatisticType.CardDefence, pos);
                    child.Find("Slider1").GetComponent<Slider>().value = val1;
                    child.Find("Slider2").GetComponent<Slider>().value = val2;
                    child.Find("value1").GetComponent<MultiText>().text = PublicFunction.Float2Percent(val1, 100);
                    child.Find("value2").GetComponent<MultiText>().text = PublicFunction.Float2Percent(val2, 100);
                    list.Add(val1);
                    break;
                case "tower":
                    var val3 = StatisticManager.Inst.GetData_Percent_Max(StatisticType.TowerDamage, pos);
                    var val4 = 0f;
                    DebugGame.Log("check sta " + val3.ToString() + " : " + val4.ToString());
                    child.Find("Slider1").GetComponent<Slider>().value = val3;
                    child.Find("Slider2").GetComponent<Slider>().value = 0;
                    child.Find("value1").GetComponent<MultiText>().text = PublicFunction.Float2Percent(val3, 100);
                    child.Find("value2").GetComponent<MultiText>().text = PublicFunction.Float2Percent(val4, 100);
                    list.Add(val3);
                    break;
                case "Mines":
                    var val5 = StatisticManager.Inst.GetData_Percent_Max(StatisticType.MineDamage, pos);
                    var val6 = 0f;
                    child.Find("Slider1").GetComponent<Slider>().value = val5;
                    child.Find("Slider2").GetComponent<Slider>().value = val6;
                    child.Find("value1").GetComponent<MultiText>().text = PublicFunction.Float2Percent(val5, 100);
                    child.Find("value2").GetComponent<MultiText>().text = PublicFunction.Float2Percent(val6, 100);
                    break;
                case "roadblock":
                    var val7 = 0f;
                    var val8 = StatisticManager.Inst.GetData_Percent_Max(StatisticType.RoadDefence, pos);
                    child.Find("Slider1").GetComponent<Slider>().value = val7;
                    child.Find("Slider2").GetComponent<Slider>().value = val8;
                    child.Find("value1").GetComponent<MultiText>().text = PublicFunction.Float2Percent(val7, 100);
                    child.Find("value2").GetComponent<MultiText>().text = PublicFunction.Float2Percent(val8, 100);
                    break;
            }

        }

        list.Sort((x, y) => x.CompareTo(y));
        for (int i = list.Count - 1; i >= 0; i--)
        {
            for (int j = 0; j < Statistic_main_content.childCount; j++)
            {
                if (list[i] != 0 && Statistic_main_content.GetChild(j).Find("Slider1").GetComponent<Slider>().value == list[i])
                {
                    Statistic_main_content.GetChild(j).SetSiblingIndex(list.Count - 1 - i);
                    break;
                }
            }
        }
    }
    #endregion


    private void SetIconDescribe(Transform _tran, int type)
    {
        int nameid = 0;
        int describeid = 0;
        switch (type)
        {
            case 1: //科技点
                nameid = 8034;
                describeid = 8282;
                break;
            case 2: //全自动化
                nameid = 8012;
                describeid = 8262;
                break;
            case 3://挂机无上限
                nameid = 8032;
                describeid = 8280;
                break;
            case 4://密室
                nameid = 8037;
                describeid = 8285;
                break;
            case 5://据点扩充
                nameid = 8035;
                describeid = 8286;
                break;
            case 6://核心恢复
                nameid = 8040;
                describeid = 8288;
                break;
            case 7://小队技能
                nameid = 8039;
                describeid = 8284;
                break;
            case 8://沙盘
                nameid = 8035;
                describeid = 8284;
                break;
            case 9://精神冲击
                nameid = 8039;
                describeid = 8287;
                break;
        }
        _tran.gameObject.AddComponent<ButtonDUCheck>().SetDUAction(() =>
        {
            OpenIconDescribe(nameid, describeid, _tran.position + new Vector3(0, 0.5f, 0));
        }, () =>
        {
            CloseIconDescribe();
        }, false);
    }
    /// <summary>
    /// Maps type codes 0 to 4 to name and description text ids; any other type leaves both at 0.
    /// Pressing raises the details popup 0.55 world units above the icon, and releasing closes it.
    /// </summary>
    private void SetIconDescribe_Machine(Transform _tran, int type)
    {
        int nameid = 0;
        int describeid = 0;
        switch (type)
        {
            case 0: //老虎机币
                nameid = 8030;
                describeid = 8278;
                break;
            case 1: //历程碑奖励
                nameid = 8045;
                describeid = 8293;
                break;
            case 2: //重建核心
                nameid = 8046;
                describeid = 8294;
                break;
            case 3://活动币
                nameid = 8047;
                describeid = 8296;
                break;
            case 4: //老虎机池
                nameid = 8031;
                describeid = 8279;
                break;
        }
        _tran.gameObject.AddComponent<ButtonDUCheck>().SetDUAction(() =>
        {
            OpenIconDescribe(nameid, describeid, _tran.position + new Vector3(0, 0.55f, 0));
        }, () =>
        {
            CloseIconDescribe();
        }, false);
    }
    private void OpenIconDescribe(int _nameId, int _detailsId, Vector3 _vector)
    {
        // The details popup is driven only through this global event; the same event with false
        // closes it.
        GlobalNotifier.Notify(EventProp.PropDetailsEvent.Name, new EventProp.PropDetailsEvent(_nameId, _detailsId, _vector));
    }
    private void CloseIconDescribe()
    {
        GlobalNotifier.Notify(EventProp.PropDetailsEvent.Name, new EventProp.PropDetailsEvent(false));
    }
}
