/*
 * The main heads-up panel. OnLoad finds the child transforms by path, caches them in fields, wires
 * buttons and paired open/close callbacks, and loads highlight sprites. While the panel is shown,
 * OnFixedUpdate polls the managers every tick to redraw door HP, the clock, queued messages, boss
 * bars, the idle task hint, the temporary-camp countdown and gift timers. OnAttach subscribes to
 * GlobalNotifier events, and OnHide detaches exactly the same handlers and resets the popovers.
 * Most one-off refreshes arrive as integer state codes dispatched by OnPropChange and
 * OnPropChange2. The money-growth panel and PropBag are swapped against each other, and the
 * construction widget is moved while that panel is open and returned to its saved position
 * afterwards.
 */
#region System
using System;
using System.Collections.Generic;
#endregion

#region UnityEngine
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
#endregion

using DG.Tweening;
using Spine.Unity;

public class UIMain : UIBase
{
    #region 更新时间
    /// <summary>
    /// Seconds without input after which Update_CheckTouch turns on taskEffect. Chapters 1 and 3
    /// force this threshold to be exceeded on every check.
    /// </summary>
    [System.NonSerialized]
    public float maxTimeOffset = 3f;
    /// <summary>
    /// Time.time of the last input, or of the last forced reset. Start_CheckTouch and every
    /// early-return branch of Update_CheckTouch overwrite it, so idle time is only counted while
    /// the base UI is the only one open.
    /// </summary>
    [System.NonSerialized]
    public float lasterTime;
    /// <summary>
    /// Time.time sampled on each Update_CheckTouch pass that reaches the idle comparison.
    /// </summary>
    [System.NonSerialized]
    public float nowTime;
    /// <summary>
    /// Absolute gap between nowTime and lasterTime. It is overwritten with maxTimeOffset + 1 when
    /// the chapter rules force the hint on.
    /// </summary>
    [System.NonSerialized]
    float offsetTime;
    #endregion

    #region 工具栏
    Transform moneyBag;
    MultiText moneyText;
    MultiText profitPerMinText;

    Transform TimeBag;
    MultiText time;
    GameObject nightImage;
    GameObject dayImage;

    Transform ZombieBag;
    Image ZombieAlarmImage;
    GameObject ZombieTextObj;
    Text ZombieText;
    GameObject ZombieImage;

    Transform CampBag;
    MultiText campText;
    Scrollbar campScrollbar;
    MultiText CampPeopleText;
    MultiText diamondText;

    Transform message;
    Transform TextBag;
    /// <summary>
    /// Pool of message slots taken from the children of TextBag in sibling order. A queued message
    /// is shown in the first slot whose GameObject is inactive.
    /// </summary>
    List<Transform> messageItems = new List<Transform>();
    /// <summary>
    /// FIFO queue of non-sticky messages. DisplaysMessage removes at most one entry per tick, and
    /// only when a free slot exists.
    /// </summary>
    List<EventProp.UIMainNewMessageEvent> messageStrList = new List<EventProp.UIMainNewMessageEvent>();

    /// <summary>
    /// Running counter stamped onto each incoming open message by AddNewMessage. It increases by
    /// one per message and is never reset here.
    /// </summary>
    int messageID;

    Transform messageStick;
    Transform messageStickItem;
    Image messageStickItem_Icon;
    MultiText messageStickItem_Text;
    /// <summary>
    /// FIFO queue of sticky messages. They wait until messageStickItem is inactive before the next
    /// one is shown.
    /// </summary>
    List<EventProp.UIMainNewMessageEvent> messageStickStrList = new List<EventProp.UIMainNewMessageEvent>();
    /// <summary>
    /// messageID of the sticky message currently shown. A close event carrying this ID force-closes
    /// the sticky item; close events with any other ID are ignored.
    /// </summary>
    int messageStickID;

    Transform mergePropT;
    Transform costPropT;
    Button TaskTab;

    /// <summary>
    /// Schedules the delayed hide of the Ueprogress effect 3.5 seconds after a construction-amount
    /// change.
    /// </summary>
    SeqCallback _seq = new SeqCallback();
    #endregion

    #region Boos警报
    /// <summary>
    /// Places this panel on the back UI layer.
    /// </summary>
    public override UILayer Layer
    {
        get
        {
            return UILayer.Back;
        }
    }
    /// <summary>
    /// TimeManager.TimeTime captured when the boss warning is shown. OnFixedUpdate hides the
    /// warning once 5 or more of those time units have passed.
    /// </summary>
    float BoosWarningStartTime;
    Transform BoosWarning;

    Transform boosBag;
    Image boosIcon;
    MultiText boosName;
    Image boosHp;

    Transform boosBagTwo;
    Image boosIconTwo;
    MultiText boosNameTwo;
    Image boosHpTwo;
    #endregion

    #region 基地建筑信息/道具
    Transform bagUp;
    Transform bagUp1;

    Transform moneyGrowth;
    /// <summary>
    /// Texts found under bg/iocn_0 to bg/iocn_3. Only entries 0 and 1 are written in this class, by
    /// OpenMoneyGrowth and UpdateMoneyGrowth.
    /// </summary>
    MultiText[] moneyGMultiTexts = new MultiText[4];

    /// <summary>
    /// World position of the construction widget captured once in OnLoad. Event 22 moves the widget
    /// onto ZombieBag, and the panel click, event 23, OnShow and OnHide move it back here.
    /// </summary>
    Vector3 constructionInitPosition;

    Image moneyGrowth_e1_gdOne;
    Image moneyGrowth_e1_gdTwo;
    Image moneyGrowth_e1_valueBg;
    MultiText moneyGrowth_e1_value;
    Image moneyGrowth_e1_maxBg;
    MultiText moneyGrowth_e1_max;

    Image moneyGrowth_e2_gdOne;
    Image moneyGrowth_e2_gdTwo;
    Image moneyGrowth_e2_valueBg;
    MultiText moneyGrowth_e2_value;
    GameObject moneyGrowth_e2_vLockObj;
    Image moneyGrowth_e2_maxBg;
    MultiText moneyGrowth_e2_max;
    GameObject moneyGrowth_e2_mLockObj;

    Image moneyGrowth_w_gdOne;
    Image moneyGrowth_w_valueBg;
    MultiText moneyGrowth_w_value;
    Image moneyGrowth_w_maxBg;
    MultiText moneyGrowth_w_max;

    /// <summary>
    /// Background and connector sprites used to mark the limiting stage of the money-growth chain:
    /// red marks the limiting stage, blue the others, and gray the locked second explore room.
    /// </summary>
    private Sprite blue1;
    private Sprite blue2;
    private Sprite red1;
    private Sprite red2;
    private Sprite gray;
    private Sprite gdRed;
    private Sprite gdGray;
    private Sprite gdBlue;

    Transform PropBag;
    Transform morale;
    Transform healthy;
    Transform prop1;
    Transform prop2;
    Transform Bottom;

    /// <summary>
    /// Detail strings shown by OpenPropBag. Slot 0 is morale, 1 is health, 2 and 3 are the two
    /// functional props, and 4 is the camp-people label set in OnLoad.
    /// </summary>
    private string[] propDetailsstrs = new string[5];
    Transform PropDetails;
    MultiText DetailsText;

    Transform construction;
    Transform constructionDetails;
    GameObject taskEffect;

    Button DiamondPigBtn;
    Button GrowthBtn;
    Button FirstRewardBtn;
    Button taskBtn;
    Button taskDailyBtn;
    Button sevenDayBtn;
    Button DailyButton;

    Button monthCardButton;
    GameObject monthCardRardObj;

    #endregion

    #region  人数面板
    Transform peopleDetails;
    #endregion



    /// <summary>
    /// Runs the one-time setup. Each region first looks up transforms by hard-coded hierarchy
    /// paths, then attaches behaviour. A renamed or moved child makes Find return null and the
    /// following call throws, so paths here must match the prefab. Load_RandomEvent must run before
    /// the first OnShow, because OnShow uses top_popup_techBag.
    /// </summary>
    protected override void OnLoad()
    {
        #region 钞票

        {
            #region 获取
            moneyBag = transform.Find("Main/Top/moneyBag");
            moneyText = moneyBag.Find("moneyText").GetComponent<MultiText>();
            profitPerMinText = moneyBag.Find("ProfitPerMinText").GetComponent<MultiText>();
            #endregion

            #region 逻辑

            {
                // Initial profit-per-hour text: the number is formatted through GetBigDateBrief
                // and followed by "/" and the localized hour word. RefreshProfit later rewrites
                // the same text with a plain "/H" suffix.
                profitPerMinText.text =
                    PublicFunction.GetBigDateBrief(
                        MapManagerProp.Inst.GetProfitPerHour().ToString(),
                        ",",
                        false,
                        6) +
                     "/" + UIMainProp.Inst.GetLanguage(QuickLanguage.hour);
            }

            // Adds a ButtonDUCheck with a paired open and close callback. The first opens the
            // money-growth panel, which also hides PropBag. The second hides the panel and brings
            // PropBag back, but does not restore the construction position.
            moneyBag.gameObject.AddComponent<ButtonDUCheck>().SetDUAction(() =>
            {
                OpenMoneyGrowth();
            },
                                    () =>
                                    {
                                        moneyGrowth.gameObject.SetActive(false);
                                        PropBag.gameObject.SetActive(true);
                                    }, true);
            #endregion
        }
        #endregion

        #region 营地/人数

        {
            #region 获取
            CampPeopleText = transform.Find("Main/Top/CampPeopleBag/CampPeopleText").GetComponent<MultiText>();
            #endregion

            #region 逻辑
            {
                // Shows current human count over total dormitory capacity. RefreshPeople writes
                // the same format later.
                CampPeopleText.text = AIManager.Inst.HumanNum + "/" + AIManager.Inst.Get_AllDormitory();
            }

            {
                // The people counter uses the same paired-callback pattern: the first callback
                // fills and opens peopleDetails, and the second hides it.
                transform.Find("Main/Top/CampPeopleBag").gameObject.AddComponent<ButtonDUCheck>().SetDUAction(() =>
                {
                    OpenPeopleDetials();
                },
                                        () =>
                                        {
                                            ExitPeopleDetials();
                                        }, true);
            }

            propDetailsstrs[4] = "营地人数";
            #endregion
        }
        #endregion

        #region 人数明细
        {
            #region 获取
            peopleDetails = transform.Find("Main/peopleDetails");
            #endregion

            #region 逻辑
            // Starts hidden so the details only appear through the paired callback.
            peopleDetails.gameObject.SetActive(false);
            #endregion
        }
        #endregion

        #region 钻石
        {
            #region 获取
            diamondText = transform.Find("Main/Top/DiamondBag/value").GetComponent<MultiText>();
            #endregion

            #region 逻辑
            // The diamond, electricity, water, setting, merge, cost and Make buttons all route
            // through UIPanelShowFuction with a string key. The key text must match a case there
            // exactly, or the click does nothing.
            transform.Find("Main/Top/DiamondBag/addBtn").GetComponent<Button>().onClick.AddListener(() =>
            {
                UIPanelShowFuction("DiamondAdd");
            });
            #endregion
        }
        #endregion

        #region 电
        {
            #region 获取
            // Takes the Text component living on the same GameObject as the MultiText, so the
            // value can be written directly.
            var electrictyText = transform.Find("Main/Top/ElectrictyBag/value").GetComponent<MultiText>().GetComponent<Text>();
            #endregion

            #region 逻辑
            // Initial text is remaining over maximum, rounded to whole numbers by "f0".
            // RefreshWater_Power later rewrites this label with the remaining amount only.
            electrictyText.text = MapManagerProp.Inst.GetRemainingElectricty().ToString("f0") + "/" + MapManagerProp.Inst.ElectrictyMax().ToString("f0");
            transform.Find("Main/Top/ElectrictyBag/addBtn").GetComponent<Button>().onClick.AddListener(() =>
            {
                UIPanelShowFuction("ElectrictyAdd");
            });
            #endregion
        }
        #endregion

        #region 水
        {
            #region 获取
            var waterText = transform.Find("Main/Top/waterBag/value").GetComponent<MultiText>().GetComponent<Text>();
            #endregion

            #region 逻辑
            waterText.text = MapManagerProp.Inst.GetRemainingWater().ToString("f0") + "/" + MapManagerProp.Inst.WaterMax().ToString("f0");
            transform.Find("Main/Top/waterBag/addBtn").GetComponent<Button>().onClick.AddListener(() =>
            {
                UIPanelShowFuction("waterAdd");
            });
            #endregion
        }
        #endregion

        #region 恶性  更改
        #region 丧尸潮汐
        {
            #region 获取
            ZombieBag = transform.Find("Main/Top/ZombieBag");
            ZombieAlarmImage = ZombieBag.Find("AlarmImage").GetComponent<Image>();
            ZombieTextObj = ZombieBag.Find("Probability").gameObject;
            ZombieText = ZombieBag.Find("Probability/Text").GetComponent<Text>();
            ZombieImage = ZombieBag.Find("Coming").gameObject;
            #endregion

            #region 逻辑

            #endregion
        }
        #endregion

        #region 丧尸潮波时间
        #endregion

        #region 丧尸潮波数
        #endregion

        #region 营地血量
        {
            #region 获取
            CampBag = transform.Find("Main/Top/CampBag");
            campText = CampBag.Find("Text").GetComponent<MultiText>();
            campScrollbar = CampBag.Find("Scrollbar").GetComponent<Scrollbar>();
            #endregion

            #region 逻辑

            #endregion
        }
        #endregion

        #region 营地人数
        #endregion

        #region 邮件
        #endregion

        #region 通告
        #endregion

        #region 设置
        {
            #region 获取
            #endregion

            #region 逻辑
            transform.Find("Main/Top/SettingBtn").GetComponent<Button>().onClick.AddListener(() =>
            {
                UIPanelShowFuction("SettingBtn");
            });
            #endregion
        }

        #endregion

        #region 时间
        {
            #region 获取
            TimeBag = transform.Find("Main/Top/TimeBag");
            time = TimeBag.Find("time").GetComponent<MultiText>();
            nightImage = TimeBag.Find("nightImage").gameObject;
            dayImage = TimeBag.Find("dayImage").gameObject;
            #endregion

            #region 逻辑
            #endregion
        }
        #endregion

        #endregion

        #region 消息
        {
            #region 获取
            message = transform.Find("Main/Top/message");

            {
                messageStick = transform.Find("Main/Top/messageStick");
                messageStickItem = messageStick.Find("messageStickItem");
                // Ensures a MessageItemScript exists, because DisplaysMessage and AddNewMessage
                // call GetComponent<MessageItemScript>() on this item without a null check.
                if (!messageStickItem.GetComponent<MessageItemScript>())
                {
                    messageStickItem.gameObject.AddComponent<MessageItemScript>();
                }
                messageStickItem_Icon = messageStickItem.Find("Bg/Image/Icon").GetComponent<Image>();
                messageStickItem_Text = messageStickItem.Find("Bg/Image/Text").GetComponent<MultiText>();
            }

            TextBag = message.Find("TextBag");
            // Clears the pool before rebuilding it, so a repeated OnLoad does not add the same
            // children twice.
            messageItems.Clear();
            {


                // Iterating a Transform enumerates its direct children in sibling order. That
                // order is the order GetMessageItem searches for a free slot.
                foreach (Transform messageItem in TextBag)
                {
                    messageItems.Add(messageItem);
                    if (!messageItem.GetComponent<MessageItemScript>())
                    {
                        messageItem.gameObject.AddComponent<MessageItemScript>();
                    }
                }
            }
            #endregion

            #region 逻辑
            #endregion
        }
        #endregion

        #region Boos警报
        {
            #region 获取
            // The two boss bars are found here but stay in their prefab state until OpenBoosInfo
            // activates them.
            BoosWarning = transform.Find("Main/BoosWarning");

            boosBag = transform.Find("Main/Top/boosBag");

            boosIcon = boosBag.Find("icon").GetComponent<Image>();
            boosName = boosBag.Find("name").GetComponent<MultiText>();
            boosHp = boosBag.Find("hpMax/hp").GetComponent<Image>();

            boosBagTwo = transform.Find("Main/Top/boosBagTwo");
            boosIconTwo = boosBagTwo.Find("icon").GetComponent<Image>();
            boosNameTwo = boosBagTwo.Find("name").GetComponent<MultiText>();
            boosHpTwo = boosBagTwo.Find("hpMax/hp").GetComponent<Image>();
            #endregion

            #region 逻辑
            #endregion
        }
        #endregion

        #region 提示
        {
            #region 获取
            #region 功能性道具
            mergePropT = transform.Find("Main/Bottom/fuctionalpropBag/mergeBtn");
            transform.Find("Main/Bottom/fuctionalpropBag/mergeBtn").GetComponent<Button>().onClick.AddListener(() =>
            {
                UIPanelShowFuction("FunctionalPropmerge");
            });
            transform.Find("Main/Bottom/fuctionalpropBag/costBtn").GetComponent<Button>().onClick.AddListener(() =>
            {
                UIPanelShowFuction("FunctionalPropcost");
            });
            costPropT = transform.Find("Main/Bottom/fuctionalpropBag/costBtn");
            #endregion
            #endregion

            #region 逻辑
            #endregion
        }
        #endregion

        #region 日常任务
        {
            #region 获取
            #region 首冲礼包
            // Uses a path-taking GetComponent overload. The button starts hidden, with its red dot
            // off, until events 43 and 44 refresh it from FirstRewardProp.
            FirstRewardBtn = this.GetComponent<Button>("Main/Top/bagUp/FirstRewardBtn");
            FirstRewardBtn.onClick.AddListener(() =>
            {
                UIManager.Show<UIFirstReward>();
                SDKManager.inst.BuryThePoint(1231);
            });
            FirstRewardBtn.gameObject.SetActive(false);
            FirstRewardBtn.transform.Find("red").gameObject.SetActive(false);
            #endregion

            #region 钻石猪
            // The listener is on the inner button, while RefreshDiamondPigBtn toggles its parent
            // object to show or hide the whole entry.
            DiamondPigBtn = transform.Find("Main/Top/bagUp/DiamondPigBtn/DiamondPigBtn").GetComponent<Button>();
            DiamondPigBtn.onClick.AddListener(() =>
            {
                UIManager.Show<UIDiamondPig>();
                SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            });
            #endregion

            #region 成长基金
            GrowthBtn = transform.Find("Main/Bottom/bagDown/GrowthBtn").GetComponent<Button>();
            GrowthBtn.onClick.AddListener(() =>
            {
                UIManager.Show<UIGrowthFund>();
                SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
            });
            #endregion

            #region 月卡
            monthCardButton = transform.Find("Main/Bottom/bagDown/MonthCard").GetComponent<Button>();
            monthCardButton.onClick.AddListener(() =>
            {
                SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
                UIManager.Show<UIMonthCard>();
                SDKManager.inst.BuryThePoint(150);
            });
            // Red dot toggled by RefreshMonthCardRard from MonthCardManager.Inst.IsTips.
            monthCardRardObj = transform.Find("Main/Bottom/bagDown/MonthCard/red").gameObject;
            #endregion


            #region 按钮
            Bottom = transform.Find("Main/Bottom");
            #endregion
            #endregion

            #region 逻辑
            #region 置灰方法
            // Passes the bloodTran child to UIProp.Inst.Start.
            UIProp.Inst.Start(transform.Find("bloodTran"));
            #endregion
            transform.Find("Main/Bottom/Knapsack").GetComponent<Button>().onClick.AddListener(() =>
            {
                UIManager.Show<UIbackpack>();
            });
            transform.Find("Main/Bottom/Make").GetComponent<Button>().onClick.AddListener(() =>
            {
                UIPanelShowFuction("Make");
            });
            #endregion
        }
        #endregion

        #region 金钱增长
        {
            #region 获取
            moneyGrowth = transform.Find("Main/moneyGrowth");
            // Hidden at load. OpenMoneyGrowth(false) shows it and hides PropBag.
            moneyGrowth.gameObject.SetActive(false);
            #endregion

            #region 逻辑
            // Clicking anywhere on the panel closes it, restores PropBag, and returns the
            // construction widget to the saved position, undoing event 22.
            moneyGrowth.GetComponent<Button>().onClick.AddListener(() =>
            {
                moneyGrowth.gameObject.SetActive(false);
                PropBag.gameObject.SetActive(true);

                construction.position = constructionInitPosition;
            });

            // Fills moneyGMultiTexts[0..3] from children named iocn_0 through iocn_3.
            for (int i = 0; i < 4; i++)
                moneyGMultiTexts[i] = moneyGrowth.Find("bg/iocn_" + i + "/numberText").GetComponent<MultiText>();
            #endregion

            #region 升级
            // Each stage of the growth chain has a value background, a max background and
            // connector images. They are cached here so OpenMoneyGrowth can recolour them without
            // further lookups. The label texts come from fixed language IDs.
            moneyGrowth_e1_gdOne = moneyGrowth.Find("bg2/e1_gdOne").GetComponent<Image>();
            moneyGrowth.Find("bg2/e1_gdOne/MultiText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(35);
            moneyGrowth_e1_gdTwo = moneyGrowth.Find("bg2/e1_gdTwo").GetComponent<Image>();
            moneyGrowth_e1_valueBg = moneyGrowth.Find("bg2/e1_value").GetComponent<Image>();
            moneyGrowth_e1_value = moneyGrowth.Find("bg2/e1_value/value").GetComponent<MultiText>();
            moneyGrowth_e1_maxBg = moneyGrowth.Find("bg2/e1_max").GetComponent<Image>();
            moneyGrowth_e1_max = moneyGrowth.Find("bg2/e1_max/value").GetComponent<MultiText>();

            moneyGrowth_e2_gdOne = moneyGrowth.Find("bg2/e2_gdOne").GetComponent<Image>();
            moneyGrowth.Find("bg2/e2_gdOne/MultiText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(34);
            moneyGrowth_e2_gdTwo = moneyGrowth.Find("bg2/e2_gdTwo").GetComponent<Image>();
            moneyGrowth_e2_valueBg = moneyGrowth.Find("bg2/e2_value").GetComponent<Image>();
            moneyGrowth_e2_value = moneyGrowth.Find("bg2/e2_value/value").GetComponent<MultiText>();
            moneyGrowth_e2_vLockObj = moneyGrowth.Find("bg2/e2_value/lock").gameObject;
            moneyGrowth_e2_maxBg = moneyGrowth.Find("bg2/e2_max").GetComponent<Image>();
            moneyGrowth_e2_max = moneyGrowth.Find("bg2/e2_max/value").GetComponent<MultiText>();
            moneyGrowth_e2_mLockObj = moneyGrowth.Find("bg2/e2_max/lock").gameObject;

            moneyGrowth_w_gdOne = moneyGrowth.Find("bg2/w_gd").GetComponent<Image>();
            moneyGrowth.Find("bg2/w_gd/MultiText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(13);
            moneyGrowth_w_valueBg = moneyGrowth.Find("bg2/w_value").GetComponent<Image>();
            moneyGrowth_w_value = moneyGrowth.Find("bg2/w_value/value").GetComponent<MultiText>();
            moneyGrowth_w_maxBg = moneyGrowth.Find("bg2/w_max").GetComponent<Image>();
            moneyGrowth_w_max = moneyGrowth.Find("bg2/w_max/value").GetComponent<MultiText>();
            #endregion
        }
        #endregion

        // All eight highlight sprites are loaded once from the uimain bundle. OpenMoneyGrowth only
        // swaps references to them.
        blue1 = GameProp.Inst.ABGetSprite(
            ABProjectEnum.resource_ui_uimain,
            "bg_main_dt_blue01");
        blue2 = GameProp.Inst.ABGetSprite(
            ABProjectEnum.resource_ui_uimain,
            "bg_main_dt_blue02");
        red1 = GameProp.Inst.ABGetSprite(
            ABProjectEnum.resource_ui_uimain,
            "bg_main_dt_red01");
        red2 = GameProp.Inst.ABGetSprite(
            ABProjectEnum.resource_ui_uimain,
            "bg_main_dt_red02");
        gray = GameProp.Inst.ABGetSprite(
            ABProjectEnum.resource_ui_uimain,
            "bg_main_dt_gray");
        gdRed = GameProp.Inst.ABGetSprite(
            ABProjectEnum.resource_ui_uimain,
            "bg_main_gd_red");
        gdBlue = GameProp.Inst.ABGetSprite(
            ABProjectEnum.resource_ui_uimain,
            "bg_main_gd_blue");
        gdGray = GameProp.Inst.ABGetSprite(
            ABProjectEnum.resource_ui_uimain,
            "bg_main_gd_gray");

        #region 道具
        {
            #region 获取
            PropBag = transform.Find("Main/Top/PropBag");
            // PropBag is forced visible at load. Only the money-growth panel hides it.
            PropBag.gameObject.SetActive(true);
            morale = PropBag.Find("morale");
            healthy = PropBag.Find("healthy");
            prop1 = PropBag.Find("prop1");
            prop2 = PropBag.Find("prop2");

            // Each of the four status icons gets paired callbacks. Opening shows propDetailsstrs
            // at the given index (0 morale, 1 health, 2 and 3 props) and closing hides
            // PropDetails.
            morale.gameObject.AddComponent<ButtonDUCheck>().SetDUAction(() =>
            {
                OpenPropBag(0);
            },
                                                                        () =>
                                                                        {
                                                                            ExitPropBag();
                                                                        }, true);
            healthy.gameObject.AddComponent<ButtonDUCheck>().SetDUAction(() =>
            {
                OpenPropBag(1);
            },
                                        () =>
                                        {
                                            ExitPropBag();
                                        }, true);
            prop1.gameObject.AddComponent<ButtonDUCheck>().SetDUAction(() =>
            {
                OpenPropBag(2);

            },
                                        () =>
                                        {
                                            ExitPropBag();
                                        }, true);
            prop2.gameObject.AddComponent<ButtonDUCheck>().SetDUAction(() =>
            {
                OpenPropBag(3);

            },
                                        () =>
                                        {
                                            ExitPropBag();
                                        }, true);
            #endregion
        }
        #endregion
        #region 工程
        construction = transform.Find("Main/Top/construction");
        // Hands the Ueprogress effect object to ProsperityProp.Inst.Ueprogress.
        ProsperityProp.Inst.Ueprogress = construction.Find("Ueprogress").gameObject;

        // Captured before any handler can move the widget. Every restore of construction.position
        // depends on this value.
        constructionInitPosition = construction.position;
        construction.Find("txt1").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(10025);

        constructionDetails = transform.Find("Main/Top/constructionDetails");
        // Shows constructionDetails with the first callback and hides it with the second.
        construction.gameObject.AddComponent<ButtonDUCheck>().SetDUAction(() =>
        {
            constructionDetails.gameObject.SetActive(true);
        },
                                                                          () =>
                                                                          {
                                                                              constructionDetails.gameObject.SetActive(false);
                                                                          }, true);
        #endregion
        #region Details
        PropDetails = transform.Find("Main/PropDetails");
        DetailsText = PropDetails.Find("DetailsText").GetComponent<MultiText>();
        #endregion
        #region 随机事件
        // Builds the three popup entries and hides them. top_popup_techBag is used by OnShow and
        // OnPropChange2, so this must run during load.
        Load_RandomEvent();
        #endregion
        #region 七日活动
        sevenDayBtn = this.GetComponent<Button>("Main/Bottom/bagDown/SevenDayBtn");
        sevenDayBtn.onClick.AddListener(() =>
        {
            UIManager.Show<UIActivitySevenDay>();
            SDKManager.inst.BuryThePoint(148);
        });
        // Hidden until a RefreshSevenDayTask event decides from ActivitySevenDayProp whether the
        // activity is still running.
        sevenDayBtn.gameObject.SetActive(false);
        #endregion

        taskBtn = this.GetComponent<Button>("Main/Bottom/TaskParent/Task");
        taskDailyBtn = this.GetComponent<Button>("Main/Bottom/DailyAndWeekTask/Task");
        #region 任务系统
        taskBtn.onClick.AddListener(() =>
        {
            UIManager.Show<UITask>();
            SDKManager.inst.BuryThePoint(146);
        });
        taskDailyBtn.onClick.AddListener(() =>
        {
            UIManager.Show<UITaskDaily>();
            SDKManager.inst.BuryThePoint(1160);
        });
        #endregion

        // TaskTab's GameObject name is compared against task keys in OnPropChangeTask to decide
        // whether its progress text should be updated in place.
        TaskTab = this.GetComponent<Button>("Main/Bottom/TaskParent/GetMask/Get");
        #region 基地


        {
            taskEffect = transform.Find("Main/Bottom/TaskParent/effect").gameObject;
            // The task hint effect starts off. Update_CheckTouch turns it on after idle time.
            taskEffect.SetActive(false);
        }

        #endregion

        #region 文档系统
        DailyButton = this.GetComponent<Button>("Main/Bottom/DailyButton");

        DailyButton.onClick.AddListener(() =>
        {
            UIManager.Show<UIDailyPaper>();
            SDKManager.inst.BuryThePoint(152);
        });
        #endregion
        #region 情报系统
        // Called directly with null because the handler ignores its event argument and only reads
        // AIManager.
        UpdateZombiesIntensity(null);
        #endregion
        #region 变色龙
        // Hands the "Chameleon" image to UIProp.Inst.ChameleonSet.
        UIProp.Inst.ChameleonSet(this.GetComponent<Image>("Chameleon"));
        #endregion
        #region 临时基地
        // Shows or hides the temporary-camp button, binds its click and writes the initial timer
        // text.
        Load_TempCamp();
        #endregion
        #region 礼包栏位控制

        Load_Giftbag();
        #endregion

        #region 活动栏控制
        Load_SnakeGift();//贪婪之蛇
        #endregion


        // Passes the money-growth panel transform to UIMainProp.Inst.GetmoneyGrowth.
        UIMainProp.Inst.GetmoneyGrowth(moneyGrowth);
    }

    /// <summary>
    ///刷新金钱UI 
    /// </summary>
    public void Refresh_Money()
    {
        // Writes the map resource total, formatted by GetBigDateBrief with a comma separator, into
        // the money label. OnPropChange2 state 0 and RefreshWater_Power call it.
        moneyText.text =
            PublicFunction.GetBigDateBrief(
                MapManagerProp.Inst.GetMapResources().ToString(),
                ",",
                false,
                6);
    }

    /// <summary>
    ///刷新钻石UI 
    /// </summary>
    public void Refresh_Diamond()
    {
        // Same formatting as Refresh_Money, applied to the map money value for the diamond label.
        // Called from OnPropChange2 state 1 and RefreshWater_Power.
        diamondText.text =
            PublicFunction.GetBigDateBrief(
                MapManagerProp.Inst.GetMapMoney().ToString(),
                ",",
                false,
                6);
    }

    /// <summary>
    /// Per-tick polling while the panel is active. Each step reads manager state directly instead
    /// of waiting for an event, so these displays follow the game even when no notification is
    /// sent.
    /// </summary>
    protected override void OnFixedUpdate()
    {
        #region 血量
        RefreshDoor();
        #endregion

        #region 时间
        RefreshTime();
        #endregion

        #region 消息
        DisplaysMessage();
        #endregion

        #region Boos提示
        UpdateBoosInfo();
        // Hides the boss warning 5 time units after OnPropChange2 state 11 showed it. If the
        // warning is already hidden, nothing happens.
        if (BoosWarning.gameObject.activeSelf && TimeManager.TimeTime - BoosWarningStartTime >= 5)
        {
            BoosWarning.gameObject.SetActive(false);
        }
        #endregion

        #region 随机事件
        Update_RandomEvent();
        #endregion

        #region 点击检测
        Update_CheckTouch();
        #endregion

        #region 刷新时间
        RefauseTimeMessage();
        #endregion

        #region 临时基地
        Update_TempCamp();
        #endregion

        #region 礼包
        UPdate_SankeTimer();

        Update_NewPlayerGift();
        #endregion

        UpdateSpinePigDMaxState();
    }

    /// <summary>
    /// Opens the hire panel.
    /// </summary>
    void Open2Camp()
    {
        UIManager.Show<UIHire>();
    }

    //点击详细按钮
    void UIPanelShowFuction(string _btn)
    {
        // Maps a string key to a panel. Keys with no case, and the HomeBtn and CardBtn cases, do
        // nothing. TaskBtn and LevelBtn only show a hint text.
        switch (_btn)
        {
            case "HomeBtn":
                break;
            case "TimeBtn":
                UIManager.Show<UITimeAxis>();

                break;
            case "CampBtn":
                UIManager.Show<UICamp>();

                break;
            case "ProfitBtn":
                UIManager.Show<UIProfit>();

                break;
            case "TaskBtn":
                UIMainProp.Inst.ShowHintText("*****");
                break; ;
            case "CardBtn":
                break;
            case "LevelBtn":
                UIMainProp.Inst.ShowHintText("*****");
                break;
            case "TempTech":

                // When the science feature is locked, the click starts guide 12 through
                // GuideManager instead of opening UITechnology.
                if (UIProp.Inst.IsUnlockScience)
                {
                    UIManager.Show<UITechnology>();
                }
                else
                {
                    DebugGame.LogError("跳转引导  科技馆引导");
                    GuideManager.Inst.EnterGuideOnce(12);
                }
                break;
            case "TempAirBox":
                UIManager.Show<UIAirdrop>();
                break;
            case "DiamondAdd":
                // With the shop locked, sends a hint message built from language 10009 and leaves
                // the switch before UIShop is shown. Otherwise the shop opens with argument 1.
                if (!UIProp.Inst.IsUnlockShop)
                {
                    GlobalNotifier.Notify(
                        EventProp.HintMessageEvent.Name,
                        new EventProp.HintMessageEvent(1,
                                                       PublicFunction.ReplaceSwap(
                                                           UIMainProp.Inst.GetLanguage(10009))));
                    break;
                }
                UIManager.Show<UIShop>(1);
                break;
            case "ElectrictyAdd":
                // Opens the room panel with 44 for electricity; the water case passes 45.
                UIManager.Show<UIRoom>(44);
                break;
            case "waterAdd":
                UIManager.Show<UIRoom>(45);
                break;
            case "FunctionalPropmerge":
                // The same functional-prop panel opens in merge or cost mode depending on the
                // string argument.
                UIManager.Show<UIFunctionalprop>("merge");

                break;
            case "FunctionalPropcost":
                UIManager.Show<UIFunctionalprop>("cost");

                break;
            case "Make":
                UIManager.Show<UIMake>();

                break;
            case "SettingBtn":
                UIManager.Show<UISetting>();

                break;
        }
    }

    /// <summary>
    /// Runs each time the panel is shown. It re-reads people, profit, water and power, props,
    /// morale, health, task hints and gift buttons, resets the idle timer, makes Bottom visible
    /// again, and puts the construction widget back to its saved position.
    /// </summary>
    protected override void OnShow(params object[] paramObjects)
    {
        DebugGame.Log("RefreshUImain");
        GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event(4, 2));
        RefreshPeople();
        RefreshProfit();
        RefreshWater_Power();
        RefreshOnShow_FunctionalProp();
        RefreshMorale();
        RefreshHealthy();

        RefreshDisplayTask(true);
        RefreshDailyTaskHint();
        top_popup_techBag.SetActive(ScienceManage.Inst.ISFullNotice());
        // The employ popup is opened only when refugees are waiting and the human count is still
        // below dormitory capacity. Otherwise the same call hides it.
        bool t = AIManager.Inst.RefugeesCount > 0 && AIManager.Inst.HumanNum < AIManager.Inst.Get_AllDormitory();
        Notify_RandomEvent("a", t);

        // Resets lasterTime so idle time is measured from the moment of showing.
        Start_CheckTouch();

        EfreshMonthCardButton();

        RefreshMonthCardRard();

        #region 临时基地
        Refresh_TempCamp();
        #endregion

        RefreshDailyBtn();
        // Bottom can be hidden by OnPropChange2 state 3, so showing the panel always brings it
        // back.
        if (!Bottom.gameObject.activeSelf)
        {
            Bottom.gameObject.SetActive(true);
        }
        construction.position = constructionInitPosition;
        RefreshDiamondPigBtn(null);
        RefreshGrowthBtn();
    }

    /// <summary>
    /// Shows or hides the parent container of the daily/weekly task button from
    /// UIProp.Inst.IsUnlockDailyAndWeekTask.
    /// </summary>
    private void RefreshDailyBtn()
    {
        DebugGame.Log("UIProp.Inst.IsUnlockDailyAndWeekTask" + UIProp.Inst.IsUnlockDailyAndWeekTask);
        DebugGame.Log("TaskProp.Inst.CurrentChapter" + TaskProp.Inst.CurrentChapter);
        DebugGame.Log("每日按钮有问题" + UIProp.Inst.IsUnlockDailyAndWeekTask);
        taskDailyBtn.transform.parent.gameObject.SetActive(UIProp.Inst.IsUnlockDailyAndWeekTask);
    }

    /// <summary>
    /// Subscriptions paired one-for-one with the detaches in OnHide. A handler added here without a
    /// matching Detach would keep being called after the panel is hidden.
    /// </summary>
    protected override void OnAttach(params object[] paramObjects)
    {
        GlobalNotifier.Attach(EventProp.RefreshResEvent.Name, OnPropChange);
        GlobalNotifier.Attach(EventProp.ZombiesProbabilityEvent.Name, UpdateZombiesIntensity);
        GlobalNotifier.Attach(EventProp.UIMainNewMessageEvent.Name, AddNewMessage);
        GlobalNotifier.Attach(EventProp.UIMainFunctionalProp.Name, RefreshFunctionalProp);
        GlobalNotifier.Attach(EventProp.ZombiesAppearEvent.Name, OpenBoosInfo);
        GlobalNotifier.Attach(EventProp.Refresh_UIMain2Event.Name, OnPropChange2);
        GlobalNotifier.Attach(EventProp.UITaskUpdate.Name, OnPropChangeTask);
        GlobalNotifier.Attach(EventProp.RefreshSevenDayTask.Name, OnPropChangeSevenDay);
        GlobalNotifier.Attach(EventProp.ProsperityEvent.Name, OnPropChangeProsperity);
        // 钻石猪
        GlobalNotifier.Attach(EventProp.UIDiamondPigEvent.Name, RefreshDiamondPigBtn);
    }

    /// <summary>
    /// Detaches the handlers added in OnAttach, then closes the money-growth panel and the boss
    /// warning, restores PropBag, and returns the construction widget, so the next show starts from
    /// the default layout.
    /// </summary>
    protected override void OnHide()
    {
        GlobalNotifier.Detach(EventProp.RefreshResEvent.Name, OnPropChange);
        GlobalNotifier.Detach(EventProp.ZombiesProbabilityEvent.Name, UpdateZombiesIntensity);
        GlobalNotifier.Detach(EventProp.UIMainNewMessageEvent.Name, AddNewMessage);
        GlobalNotifier.Detach(EventProp.UIMainFunctionalProp.Name, RefreshFunctionalProp);
        GlobalNotifier.Detach(EventProp.ZombiesAppearEvent.Name, OpenBoosInfo);
        GlobalNotifier.Detach(EventProp.Refresh_UIMain2Event.Name, OnPropChange2);
        GlobalNotifier.Detach(EventProp.UITaskUpdate.Name, OnPropChangeTask);
        GlobalNotifier.Detach(EventProp.RefreshSevenDayTask.Name, OnPropChangeSevenDay);
        GlobalNotifier.Detach(EventProp.ProsperityEvent.Name, OnPropChangeProsperity);
        GlobalNotifier.Detach(EventProp.UIDiamondPigEvent.Name, RefreshDiamondPigBtn);

        moneyGrowth.gameObject.SetActive(false);
        PropBag.gameObject.SetActive(true);

        BoosWarning.gameObject.SetActive(false);

        construction.position = constructionInitPosition;
    }

    /// <summary>
    /// Dispatches RefreshResEvent by its integer state. Non-RefreshResEvent arguments are ignored
    /// by the null check. Each state triggers at most one refresh family, and unknown states fall
    /// to default and do nothing.
    /// </summary>
    private void OnPropChange(NotifyEvent notifyEvent)
    {
        EventProp.RefreshResEvent refreshResEvent = notifyEvent as EventProp.RefreshResEvent;

        if (refreshResEvent != null)
        {
            switch (refreshResEvent.state)
            {
                case 0:
                    RefreshWater_Power();
                    break;
                case 1:
                    break;
                // States 45, 46, 47, 6, 7 and 8 share one break and do nothing here. So do states
                // 18, 19, 28 and 1.
                case 45:
                // 科技等级
                case 46:
                // 科技点
                case 47:
                case 6:
                //金钱控制UI
                case 7:
                //钻石控制UI
                case 8:
                    //捡到汽油
                    break;
                case 18:
                    //撞击
                    break;
                case 19:
                    //充值大礼
                    break;
                case 28:
                    //替代可以升级
                    break;
                case 2:
                    RefreshPeople();
                    break;
                case 3:
                    RefreshProfit();
                    break;

                case 4:
                    RefreshMorale();
                    break;
                case 5:
                    RefreshHealthy();
                    break;
                case 9:
                    RefreshTaskHint();
                    break;
                case 10:
                    // States 10–15 open and close the popup entries in pairs: 10/11 the
                    // random-event bag, 12/13 the employ bag, 14/15 the tech bag.
                    Notify_RandomEvent("r");
                    break;
                case 11:
                    Notify_RandomEvent("r", false);
                    break;
                case 12:
                    Notify_RandomEvent("a");
                    break;
                case 13:
                    Notify_RandomEvent("a", false);
                    break;



                case 14:
                    Notify_RandomEvent("t");
                    break;
                case 15:
                    Notify_RandomEvent("t", false);
                    break;
                case 16:
                    Notify_PopupSwitch(true);
                    break;
                case 17:
                    Notify_PopupSwitch(false);
                    break;
                case 20:
                    transform.Find("Main/Top/SettingBtn").gameObject.SetActive(true);
                    break;
                case 21:
                    transform.Find("Main/Top/SettingBtn").gameObject.SetActive(false);
                    break;
                // Shows the money-growth panel and parks the construction widget on ZombieBag's
                // position. State 23, clicking the panel, OnShow or OnHide put it back.
                case 22:
                    OpenMoneyGrowth();
                    construction.position = ZombieBag.position;
                    break;
                case 23:
                    moneyGrowth.gameObject.SetActive(false);
                    PropBag.gameObject.SetActive(true);
                    construction.position = constructionInitPosition;
                    break;
                case 24:
                    DoTweenManager.Inst.UITween_TaskShow(transform.Find("Main/Bottom/TaskParent").GetComponent<RectTransform>());
                    break;
                // Rewrites the growth figures and chain colours while the panel's visibility is
                // left unchanged, because isUpdate is true.
                case 25:
                    UpdateMoneyGrowth();
                    OpenMoneyGrowth(true);
                    break;
                case 26:
                    RefreshDailyButton();
                    break;
                case 27:
                    //月卡页面刷新
                    EfreshMonthCardButton();
                    break;
                case 29:
                    DailyButton.transform.Find("red").gameObject.SetActive(DailyPaperManager.Inst.NewDaily);
                    break;
                case 30:
                    //月卡提示
                    RefreshMonthCardRard();
                    break;
                // Highlights one growth element. The first parameter is cast to int. An empty
                // parameter array leaves the current highlight unchanged.
                case 31:
                    //钱 选择
                    //钱 组合
                    if (refreshResEvent.paras.Length == 0)
                        break;

                    Refresh_MoneyGrowth_Shine((int)refreshResEvent.paras[0]);
                    break;
                case 32:
                    //临时基地 红点
                    transform.Find("Main/Top/TimeCamp/bag/icon").gameObject.SetActive(true);
                    break;
                case 33:
                    RefreshDailyTaskHint();
                    break;
                // Recounts the daily red-dot total. The first loop leaves dailyRedIsShow true only
                // when every activity-milestone key is already in the completed list; it stops at
                // the first unclaimed key. When all are claimed, the count is zero. With an empty
                // milestone dictionary the loop does not run, and the previous dailyRedIsShow
                // value decides.
                case 34:
                    //刷新每日任务红点
                    {
                        if (1 == 1)
                        {
                            var _taskDic = TaskDailyProp.Inst.CurrentDailyTaskDic;
                            var _taskdailyactDic = TaskDailyProp.Inst.DailyTaskActivityDic;
                            int num = 0;

                            foreach (var item in _taskdailyactDic)
                            {
                                if (!TaskDailyProp.Inst.completedDailyActivityTaskList.Contains(item.Key))
                                {
                                    TaskDailyProp.Inst.dailyRedIsShow = false;
                                    break;
                                }
                                else
                                {
                                    TaskDailyProp.Inst.dailyRedIsShow = true;
                                }
                            }
                            // The count is finished tasks not yet claimed, plus reached activity
                            // milestones not yet claimed. A milestone key passes when
                            // dailyActivityValue / 10 / 2 − 1 ≥ key − 1. For a value of 45 the
                            // left side is 1 in integer or 1.25 in float arithmetic, so keys 1 and
                            // 2 pass and key 3 does not.
                            if (!TaskDailyProp.Inst.dailyRedIsShow)
                            {
                                foreach (var item in _taskDic)
                                {
                                    if (item.Value.ProcessValue >= item.Value.TotalValue)
                                    {
                                        if (!TaskDailyProp.Inst.completedDailyTaskList.Contains(item.Key))
                                        {
                                            num += 1;
                                        }
                                    }
                                }
                                DebugGame.Log("刷新任务红点_taskDic" + num);
                                foreach (var item in _taskdailyactDic)
                                {
                                    if (TaskDailyProp.Inst.dailyActivityValue / 10 / 2 - 1 >= item.Key - 1)
                                    {
                                        if (!TaskDailyProp.Inst.completedDailyActivityTaskList.Contains(item.Key))
                                        {
                                            num += 1;
                                        }
                                    }
                                }
                                TaskDailyProp.Inst.redDailyNum = num;
                                DebugGame.Log("_taskdailyactDic" + num);
                            }
                            else
                            {
                                TaskDailyProp.Inst.redDailyNum = 0;
                            }

                        }
                    }
                    break;
                // Same counting as state 34 for weekly tasks. Week milestone keys are compared
                // with an offset of 6 instead of 1, so a weekActivityValue of 60 gives 2 on the
                // left and passes keys up to 8.
                case 35:
                    //刷新每周任务红点
                    {
                        var _taskDic = TaskDailyProp.Inst.CurrentWeekTaskDic;
                        var _taskWeekActDic = TaskDailyProp.Inst.WeekTaskActivityDic;
                        int num = 0;

                        foreach (var item in _taskWeekActDic)
                        {
                            if (!TaskDailyProp.Inst.completedWeekActivityTaskList.Contains(item.Key))
                            {
                                TaskDailyProp.Inst.weekRedIsShow = false;
                                break;
                            }
                            else
                            {
                                TaskDailyProp.Inst.weekRedIsShow = true;
                            }
                        }
                        if (!TaskDailyProp.Inst.weekRedIsShow)
                        {
                            foreach (var item in _taskDic)
                            {
                                if (item.Value.ProcessValue >= item.Value.TotalValue)
                                {
                                    if (!TaskDailyProp.Inst.completedWeekTaskList.Contains(item.Key))
                                    {
                                        num += 1;
                                    }
                                }
                            }
                            DebugGame.Log("_taskDic1" + num);
                            foreach (var item in _taskWeekActDic)
                            {
                                if (TaskDailyProp.Inst.weekActivityValue / 10 / 2 - 1 >= item.Key - 6)
                                {
                                    if (!TaskDailyProp.Inst.completedWeekActivityTaskList.Contains(item.Key))
                                    {
                                        num += 1;
                                    }
                                }
                            }
                            TaskDailyProp.Inst.redWeekNum = num;
                            DebugGame.Log("_taskWeekActDic" + num);
                        }
                        else
                        {
                            TaskDailyProp.Inst.redWeekNum = 0;
                        }
                        // A non-zero weekly count sets UIShowPriority to true; a zero count sets
                        // it to false.
                        if (TaskDailyProp.Inst.redWeekNum != 0)
                        {
                            TaskDailyProp.Inst.UIShowPriority = true;
                        }
                        else
                        {
                            TaskDailyProp.Inst.UIShowPriority = false;
                        }

                    }
                    break;
                // States 36–39 slide buttons in with DoTweenManager tweens. The callbacks passed
                // in (ShowDailyOrWeekBtn, ShowDailyBtn, ProsperityProp.Inst.RefreshUnlockData) are
                // handed to UITween_Show along with the target.
                case 36:
                    // 左边按钮
                    DoTweenManager.Inst.UITween_Show(transform.Find("Main/Bottom/DailyBtn").GetComponent<RectTransform>(), 2, null, ShowDailyOrWeekBtn); ;
                    break;
                case 37:
                    // 右边按钮
                    DoTweenManager.Inst.UITween_Show(
                        transform.Find("Main/Bottom/DailytitleBtn").GetComponent<RectTransform>(),
                        3,
                        null,
                        ProsperityProp.Inst.RefreshUnlockData,
                        false,
                        ShowDailyBtn);
                    break;
                case 38:
                    // 左边按钮-任务
                    DoTweenManager.Inst.UITween_Show(transform.Find("Main/Bottom/LevelBtn").GetComponent<RectTransform>(), 1, null, ProsperityProp.Inst.RefreshUnlockData); ;
                    break;
                case 39:
                    // 右边按钮--空投箱
                    CameraManager.Inst.touch.ChangeMovePosition(new Vector3(0, 0, 82.5f));
                    CameraManager.Inst.touch.ChangeMovePosition(40);//调整视角
                    DoTweenManager.Inst.UITween_Show(transform.Find("Main/Bottom/airdrop").GetComponent<RectTransform>(), 4, null, ProsperityProp.Inst.RefreshUnlockData, true);
                    break;
                case 40:
                    //礼包控制
                    //贪婪之蛇
                    Refresh_SnakeOpen();

                    break;
                case 41:
                    Refresh_SnakeRed();
                    break;
                case 42:
                    Refresh_NewPlayerGift();
                    break;
                case 43:
                    //首冲礼包红点
                    RefreshFirstRewardGiftHint();
                    break;
                case 44:
                    //首冲礼包按钮
                    RefreshFirstRewardBtn();
                    break;
                case 48:
                    //成长基金
                    RefreshGrowthBtn();
                    break;


                // States 49–55 each animate a gift entry. The first RectTransform comes from
                // bagUp1 or bagDown1, and the third argument is the matching entry in bagUp or
                // bagDown. State 55 pairs the bagUp1 pig with the bagUp snake entry.
                case 49:
                    //礼物栏 刷新 貪婪之蛇
                    DoTweenManager.Inst.UITween_Show(transform.Find("Main/Top/bagUp1/snake").GetComponent<RectTransform>(), 6, transform.Find("Main/Top/bagUp/snake").GetComponent<RectTransform>());
                    break;
                case 50:
                    //礼物栏 刷新 新手专享
                    DoTweenManager.Inst.UITween_Show(transform.Find("Main/Top/bagUp1/newplayer").GetComponent<RectTransform>(), 7, transform.Find("Main/Top/bagUp/newplayer").GetComponent<RectTransform>());
                    break;
                case 51:
                    //礼物栏 刷新 月卡
                    DoTweenManager.Inst.UITween_Show(transform.Find("Main/Bottom/bagDown1/MonthCard").GetComponent<RectTransform>(), 8, transform.Find("Main/Bottom/bagDown/MonthCard").GetComponent<RectTransform>());
                    break;
                case 52:
                    //礼物栏 刷新 成长基金
                    DoTweenManager.Inst.UITween_Show(transform.Find("Main/Bottom/bagDown1/GrowthBtn").GetComponent<RectTransform>(), 9, transform.Find("Main/Bottom/bagDown/GrowthBtn").GetComponent<RectTransform>());
                    break;
                case 53:
                    //礼物栏首冲礼包
                    DoTweenManager.Inst.UITween_Show(transform.Find("Main/Top/bagUp1/FirstRewardBtn").GetComponent<RectTransform>(), 5, transform.Find("Main/Top/bagUp/FirstRewardBtn").GetComponent<RectTransform>());
                    break;
                case 54:
                    //礼物栏 钻石猪
                    DoTweenManager.Inst.UITween_Show(transform.Find("Main/Top/bagUp1/DiamondPigBtn").GetComponent<RectTransform>(), 10, transform.Find("Main/Top/bagUp/DiamondPigBtn").GetComponent<RectTransform>());
                    break;
                case 55:
                    //礼物栏 钻石猪
                    DoTweenManager.Inst.UITween_Show(transform.Find("Main/Top/bagUp1/DiamondPigBtn").GetComponent<RectTransform>(), 11, transform.Find("Main/Top/bagUp/snake").GetComponent<RectTransform>());
                    break;
                // Deactivating the panel's own GameObject stops OnFixedUpdate polling until state
                // 102 reactivates it.
                case 101:
                    DebugGame.Log("初始引导关闭");
                    transform.gameObject.SetActive(false);
                    break;
                case 102:
                    DebugGame.Log("初始引导开启");
                    transform.gameObject.SetActive(true);
                    break;
                default:
                    break;
            }


        }
    }
    /// <summary>
    /// Walks bagUp's children by index and activates the child with the same index under bagUp1 for
    /// every active one. Inactive children are skipped, so nothing under bagUp1 is deactivated
    /// here. bagUp1 needs at least as many children as bagUp.
    /// </summary>
    private void RefreshBagUpBtnState()
    {
        int bagUpCount = transform.Find("Main/Top/bagUp").childCount;
        for (int i = 0; i < bagUpCount; i++)
        {
            if (transform.Find("Main/Top/bagUp").GetChild(i).gameObject.activeSelf)
            {
                transform.Find("Main/Top/bagUp1").GetChild(i).gameObject.SetActive(transform.Find("Main/Top/bagUp").GetChild(i).gameObject.activeSelf);
            }
        }
    }
    /// <summary>
    /// rewardState 1 hides the first-purchase button; every other state shows it.
    /// </summary>
    private void RefreshFirstRewardBtn()
    {
        DebugGame.Log("刷新首冲礼包按钮" + FirstRewardProp.Inst.rewardState);
        if (FirstRewardProp.Inst.rewardState == 1)
        {
            FirstRewardBtn.gameObject.SetActive(false);
        }
        else
        {
            FirstRewardBtn.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// The red dot shows only for rewardState 2.
    /// </summary>
    private void RefreshFirstRewardGiftHint()
    {
        DebugGame.Log("刷新首冲礼包红点" + FirstRewardProp.Inst.rewardState);
        if (FirstRewardProp.Inst.rewardState == 2)
        {
            FirstRewardBtn.transform.Find("red").gameObject.SetActive(true);
        }
        else
        {
            FirstRewardBtn.transform.Find("red").gameObject.SetActive(false);
        }
    }
    void ShowDailyOrWeekBtn()
    {
        transform.Find("Main/Bottom/DailyAndWeekTask").GetComponent<RectTransform>().gameObject.SetActive(true);
    }

    void ShowDailyBtn()
    {
        transform.Find("Main/Bottom/DailyButton").GetComponent<RectTransform>().gameObject.SetActive(true);
    }

    /// <summary>
    /// The daily-paper button and the Bottom "bg" object follow ProsperityProp.Inst.IsDaily
    /// together.
    /// </summary>
    void RefreshDailyButton()
    {
        DailyButton.gameObject.SetActive(ProsperityProp.Inst.IsDaily);
        transform.Find("Main/Bottom/bg").gameObject.SetActive(ProsperityProp.Inst.IsDaily);
    }

    /// <summary>
    /// The month-card button appears only when the checkpoint level is above 1 and IS_PAY is set.
    /// Showing it also calls ShopManager.Inst.EnterUnlockUI(3).
    /// </summary>
    void EfreshMonthCardButton()
    {
        bool isMon = CheckpointProp.Inst.GetLevel > 1 && MainProp.Inst.IS_PAY;
        monthCardButton.gameObject.SetActive(isMon);
        if (isMon)
        {
            ShopManager.Inst.EnterUnlockUI(3);
        }
    }

    void RefreshMonthCardRard()
    {
        monthCardRardObj.gameObject.SetActive(MonthCardManager.Inst.IsTips);
    }

    /// <summary>
    /// isRed is raised when either daily or weekly count is positive, but it is never lowered here.
    /// Within the isRed branch the dot follows the summed count instead, and the count text under
    /// it is hidden.
    /// </summary>
    void RefreshDailyTaskHint()
    {
        DebugGame.Log("刷新任务红点" + TaskDailyProp.Inst.isRed);
        if (TaskDailyProp.Inst.redDailyNum > 0 || TaskDailyProp.Inst.redWeekNum > 0)
        {
            TaskDailyProp.Inst.isRed = true;
        }
        taskDailyBtn.transform.Find("red").gameObject.SetActive(TaskDailyProp.Inst.isRed);
        if (TaskDailyProp.Inst.isRed)
        {
            if (TaskDailyProp.Inst.redDailyNum + TaskDailyProp.Inst.redWeekNum == 0)
            {
                taskDailyBtn.transform.Find("red").gameObject.SetActive(false);
            }
            else
            {
                taskDailyBtn.transform.Find("red").gameObject.SetActive(true);
            }
            taskDailyBtn.transform.Find("red/MultiText").GetComponent<MultiText>().gameObject.SetActive(false);

        }


    }

    /// <summary>
    /// When TaskProp reports red, the badge shows how many current tasks have current ≥ max. For
    /// example, three tasks at 5/5, 2/4 and 7/6 give 2.
    /// </summary>
    void RefreshTaskHint()
    {
        DebugGame.Log("刷新任务红点" + TaskProp.Inst.isRed);
        taskBtn.transform.Find("red").gameObject.SetActive(TaskProp.Inst.isRed);
        if (TaskProp.Inst.isRed)
        {
            var taskDic = TaskProp.Inst.CurrentTaskDic;
            int num = 0;
            foreach (KeyValuePair<int, TaskProp.TaskDate> item in taskDic)
            {
                if (item.Value.current >= item.Value.max)
                {
                    num += 1;
                }

            }
            taskBtn.transform.Find("red/MultiText").GetComponent<MultiText>().text = num.ToString();
        }
    }
    /// <summary>
    /// State 0 re-evaluates the task area. State 2 uses eventProp.other as a position in the key
    /// order of CurrentTaskDic, so it must be less than the dictionary's count.
    /// </summary>
    void OnPropChangeTask(NotifyEvent notifyEvent)
    {
        EventProp.UITaskUpdate eventProp = notifyEvent as EventProp.UITaskUpdate;
        DebugGame.LogError("任务显示刷新");
        switch (eventProp.state)
        {
            case 0:
                RefreshDisplayTask();
                break;
            case 2:
                DebugGame.LogError("当前任务数量刷新" + eventProp.other);
                var taskDic = TaskProp.Inst.CurrentTaskDic;
                List<int> ids = new List<int>(taskDic.Keys);
                int key1 = ids[eventProp.other];
                TaskProp.TaskDate _task = taskDic[key1];
                bool chk = _task.current >= _task.max;
                // If TaskTab represents that task, the amount text shows min(current, max) painted
                // in the fail colour over max. For example, current 7 and max 5 shows 5/5. If
                // TaskTab is another task, the area is refreshed only when this task has just
                // finished.
                if (TaskTab.name == key1.ToString())
                {
                    TaskTab.transform.Find("background/amountText").GetComponent<Text>().text =
                       PublicFunction.PaintText(Mathf.Min(_task.max, _task.current).ToString(), QuickColor.Red_Fail)
                       + "/" + _task.max;
                }
                else
                {
                    if (chk)
                    {
                        RefreshDisplayTask();
                    }

                }
                break;
        }
    }

    /// <summary>
    /// 刷新任务数据
    /// </summary>
    public void RefreshDisplayTask(bool _isShow=false)
    {
        // The task area is hidden in chapter 0. With _isShow set, the task hint and both
        // ChangeRed(0) and ChangeRed(1) also run.
        transform.Find("Main/Bottom/TaskParent").gameObject.SetActive(TaskProp.Inst.CurrentChapter != 0);
        if (_isShow)
        {
            RefreshTaskHint();
            TaskDailyProp.Inst.ChangeRed(0);
            TaskDailyProp.Inst.ChangeRed(1);
        }
    }
    /// <summary>
    /// Closes only the money-growth panel; PropBag and the construction position are left as they
    /// are.
    /// </summary>
    public void HideMoneyGrowth()
    {
        moneyGrowth.gameObject.SetActive(false);
    }
    /// <summary>
    /// 新增七日活动任务数据刷新
    /// </summary>
    /// <param name="notifyEvent"></param>
    void OnPropChangeSevenDay(NotifyEvent notifyEvent)
    {
        // GetState 2 hides the seven-day button and its dot. Any other state shows the button,
        // with the dot following isRed after DebugRed runs.
        if (notifyEvent is EventProp.RefreshSevenDayTask)
        {
            var _b = ActivitySevenDayProp.Inst.GetState == 2;
            sevenDayBtn.gameObject.SetActive(!_b);
            ActivitySevenDayProp.Inst.DebugRed();
            sevenDayBtn.transform.Find("red").gameObject.SetActive(!_b && ActivitySevenDayProp.Inst.isRed);
        }

    }

    void OnPropChangeProsperity(NotifyEvent notifyEvent)
    {
        EventProp.ProsperityEvent _event = notifyEvent as EventProp.ProsperityEvent;
        if (_event != null)
        {
            switch (_event.state)
            {
                // State 0 writes the new level, plays the next-level effect under
                // constructionDetails, and re-applies the daily button visibility.
                case 0:
                    construction.Find("Image/lvTxt").GetComponent<MultiText>().text = ProsperityProp.Inst.Level.ToString();
                    ProsperityProp.Inst.ShowEffectNext(constructionDetails.Find("effect"));
                    RefreshDailyButton();
                    break;
                case 1:
                    // State 1 updates the amount text. Unless this is the initial fill, Ueprogress
                    // is turned off and on to restart it, and _seq hides it again after 3.5
                    // seconds.
                    construction.Find("amountTxt").GetComponent<MultiText>().text = ProsperityProp.Inst.ConstructionStr;
                    if (_event.isInit)
                        break;
                    construction.Find("Ueprogress").gameObject.SetActive(false);
                    construction.Find("Ueprogress").gameObject.SetActive(true);
                    _seq.GetSeq(3.5f, () =>
                    {
                        construction.Find("Ueprogress").gameObject.SetActive(false);
                    });
                    break;
                case 2:
                    DebugGame.Log("check tc Load_TempCamp " + TempCampProp.Inst.IsTempCampStart + " : " + !TempCampProp.Inst.IsTempCampEnd + " : " + ProsperityProp.Inst.Level);
                    Refresh_TempCamp();
                    break;
            }

        }
    }

    /// <summary>
    /// Resets the idle reference time, so the hint effect needs a full maxTimeOffset without input
    /// before it appears.
    /// </summary>
    void Start_CheckTouch()
    {
        lasterTime = Time.time;
    }

    /// <summary>
    /// Decides when the task hint effect appears. Chapter 6 and above skip everything, leaving the
    /// effect as it is. Chapter 2 with exactly one task, or any other panel open, keeps the effect
    /// off and the idle timer reset. Otherwise any input resets the timer, and a gap above
    /// maxTimeOffset turns the effect on.
    /// </summary>
    void Update_CheckTouch()
    {
        if (TaskProp.Inst.CurrentChapter >= 6)
        {
            return;
        }
        if (TaskProp.Inst.CurrentChapter == 2 && TaskProp.Inst.CurrentTaskDic.Count == 1)
        {
            lasterTime = Time.time;
            taskEffect.SetActive(false);
            return;
        }

        if (!UIManager.Judge_IsOnlyBaseUI())
        {
            lasterTime = Time.time;
            taskEffect.SetActive(false);
            return;
        }

        nowTime = Time.time;
        if (UnityEngine.Input.anyKey)
        {
            lasterTime = nowTime;
        }
        offsetTime = Mathf.Abs(nowTime - lasterTime);
        // isT is true when input happened within the last 0.5 seconds. It is used below so that
        // such a click does not dismiss the effect.
        bool isT = offsetTime <= 0.5f;
        // Chapter 2 with timeline 9 checked, and chapters 1 and 3, push offsetTime past the
        // threshold, so the effect is shown on every pass regardless of input.
        if (TaskProp.Inst.CurrentChapter == 2 && GuideProp.Inst.Check_Timeline(9))
        {
            offsetTime = maxTimeOffset + 1;
        }
        else if (TaskProp.Inst.CurrentChapter == 1 ||
                TaskProp.Inst.CurrentChapter == 3)
        {
            offsetTime = maxTimeOffset + 1;
        }

        // Example with maxTimeOffset 3: last input at 10.0 and now at 13.5 gives 3.5 > 3, so the
        // effect turns on.
        if (offsetTime > maxTimeOffset)
        {
            Callback_CheckTouch();
        }

        // A click hides the effect, except in the forced chapter cases above or when the last
        // input was within 0.5 seconds.
        if (taskEffect.activeSelf && PublicFunction.CheckClick())
        {
            if (TaskProp.Inst.CurrentChapter == 2 && GuideProp.Inst.Check_Timeline(9))
            {
                return;
            }
            if (TaskProp.Inst.CurrentChapter == 1)
            {
                return;
            }
            if (isT)
            {
                return;
            }
            taskEffect.SetActive(false);
        }
    }

    /// <summary>
    /// Turns the hint effect on if it is off.
    /// </summary>
    public void Callback_CheckTouch()
    {
        if (!taskEffect.activeSelf)
            taskEffect.SetActive(true);
    }

    /// <summary>
    /// Dispatches Refresh_UIMain2Event by state. Unknown states do nothing.
    /// </summary>
    void OnPropChange2(NotifyEvent notifyEvent)
    {
        EventProp.Refresh_UIMain2Event eventProp = notifyEvent as EventProp.Refresh_UIMain2Event;
        if (eventProp != null)
        {
            switch (eventProp.state)
            {
                case 0:
                    Refresh_Money();
                    break;
                case 1:
                    Refresh_Diamond();
                    break;
                case 2:
                    break;
                case 3:
                    // State 3 shows or hides the top gift bar and Bottom together from boolValue.
                    // The temporary-camp button is included only when the feature is open, so it
                    // is never shown before it unlocks.
                    if (IsTempCampOpen)
                        transform.Find("Main/Top/TimeCamp").gameObject.SetActive(eventProp.boolValue);

                    transform.Find("Main/Top/bagUp").gameObject.SetActive(eventProp.boolValue);
                    Bottom.gameObject.SetActive(eventProp.boolValue);
                    break;
                case 10:
                    top_popup_techBag.SetActive(ScienceManage.Inst.ISFullNotice());
                    break;
                case 11:
                    // State 11 starts the boss warning timer checked in OnFixedUpdate. It also
                    // switches the zombie widget between the "coming" image and the probability
                    // text depending on whether a wave is open.
                    BoosWarningStartTime = TimeManager.TimeTime;
                    BoosWarning.gameObject.SetActive(true);
                    ZombieImage.SetActive(AIManager.Inst.IsOpenZWave);
                    ZombieTextObj.SetActive(!AIManager.Inst.IsOpenZWave);
                    break;
                default:
                    break;
            }


        }
    }

    /// <summary>
    /// Rewrites water and electricity with the remaining amount only, rounded to a whole number,
    /// then refreshes money and diamonds.
    /// </summary>
    public void RefreshWater_Power()
    {
        transform.Find("Main/Top/waterBag/value").GetComponent<Text>().GetComponent<Text>().text = MapManagerProp.Inst.GetRemainingWater().ToString("0");
        transform.Find("Main/Top/ElectrictyBag/value").GetComponent<Text>().GetComponent<Text>().text = MapManagerProp.Inst.GetRemainingElectricty().ToString("0");
        Refresh_Money();
        Refresh_Diamond();
    }

    /// <summary>
    /// Shows door and barricade HP and sets the scrollbar size to their ratio. A zero maximum
    /// returns early to avoid dividing by zero. Example: 300 of 600 gives size 0.5.
    /// </summary>
    void RefreshDoor()
    {
        int CampHpValue = MapManagerProp.Inst.GetDoorAndBarricadesHp();
        int CampHpValueMax = MapManagerProp.Inst.GetDoorAndBarricadesHpMax();
        if (CampHpValueMax == 0)
        {
            return;
        }
        campText.text = CampHpValue + "/" + CampHpValueMax;
        campScrollbar.size = (float)CampHpValue / (float)CampHpValueMax;
    }

    /// <summary>
    /// Rewrites human count over dormitory capacity and pushes the meal count of the first dining
    /// room to UIEffectManager. This expects at least one dining room to exist.
    /// </summary>
    public void RefreshPeople()
    {
        DebugGame.LogError("刷新人数" + AIManager.Inst.HumanNum);
        CampPeopleText.text = AIManager.Inst.HumanNum + "/" + AIManager.Inst.Get_AllDormitory();
        UIEffectManager.Inst.SetMeal(((DiningRoom)MapManagerProp.Inst.GetRooms(MapFacilityEnum.dining)[0]).MealNums);
    }
    /// <summary>
    /// Same number as the OnLoad profit text, but the suffix is a plain "/H".
    /// </summary>
    private void RefreshProfit()
    {
        profitPerMinText.text =
            PublicFunction.GetBigDateBrief(
                MapManagerProp.Inst.GetProfitPerHour().ToString(),
                ",",
                false,
                6) +
            "/H";

    }

    /// <summary>
    /// MilRat is MoralTower minus 1. A value of 1.15 gives 0.15, which shows the up arrow, colour 0
    /// and language 4911 with the painted percentage. A value of 1.0 hides the icon, and values
    /// below 1 show the down arrow with colour 3 and language 4912.
    /// </summary>
    void RefreshMorale()
    {
        float MilRat = BattleProp.Inst.MoralTower - 1f;
        DebugGame.Log("check uimain morale" + MilRat);
        morale.gameObject.SetActive(MilRat != 0);

        bool chk = MilRat > 0;
        morale.Find("up").gameObject.SetActive(MilRat > 0 && MilRat != 0);
        morale.Find("down").gameObject.SetActive(MilRat < 0 && MilRat != 0);

        QuickColor _page = (QuickColor)(morale.Find("up").gameObject.activeSelf ? 0 : 3);
        string _value = PublicFunction.PaintText(PublicFunction.Float2Percent((float)Math.Abs(MilRat), 100), _page);
        propDetailsstrs[0] = string.Format(UIMainProp.Inst.GetLanguage(chk ? 4911 : 4912), _value);

    }
    /// <summary>
    /// Counts humans whose Fitness is strictly between 0 and 200, writes the count into the icon
    /// and the language-4913 detail string, and hides the icon when the count is zero.
    /// </summary>
    void RefreshHealthy()
    {

        var hs = AIManager.Inst.GetAllHuman;
        int count = 0;
        string names = "";
        for (int i = 0; i < hs.Count; i++)
        {
            if (hs[i].Fitness < 200 && hs[i].Fitness > 0)
            {
                count += 1;
                names += hs[i].Tran.name + "/";
            }
        }

        propDetailsstrs[1] = PublicFunction.ReplaceSwap(string.Format(UIMainProp.Inst.GetLanguage(4913), count.ToString()));

        healthy.Find("numberText").GetComponent<MultiText>().text = count.ToString();

        healthy.gameObject.SetActive(count > 0);
    }
    /// <summary>
    /// The first prop slot shows only when a merge prop exists and its remaining time is positive.
    /// The second slot shows whenever a take prop exists. Each visible slot loads its icon by prop
    /// data ID and fills its detail string.
    /// </summary>
    private void RefreshOnShow_FunctionalProp()
    {
        FunctionalPropObj _prop = FunctionalPropManager.Inst.GetMerge();
        int c1;
        float _time = FunctionalPropManager.Inst.Get_MergeRestTime(out c1);
        if (_prop == null || _time <= 0)
        {
            prop1.gameObject.SetActive(false);
        }
        else
        {
            prop1.gameObject.SetActive(true);
            prop1.Find("icon").GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_functionalprop, _prop.propdataId + "");
            propDetailsstrs[2] = "道具一:" + _prop.propdataId;
        }

        FunctionalPropObj _prop1 = FunctionalPropManager.Inst.GetTake();
        int t1;
        FunctionalPropManager.Inst.Get_TakeRestTime(out t1);
        if (_prop1 == null)
        {
            prop2.gameObject.SetActive(false);
        }
        else
        {
            prop2.gameObject.SetActive(true);
            prop2.Find("icon").GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_functionalprop, _prop1.propdataId + "");
            propDetailsstrs[3] = "道具二:" + _prop1.propdataId;

        }
    }

    /// <summary>
    /// State 0 targets the first prop slot and state 1 the second. The icon and detail text are set
    /// even when Open is false and the slot is being hidden.
    /// </summary>
    void RefreshFunctionalProp(NotifyEvent notifyEvent)
    {
        EventProp.UIMainFunctionalProp eventProp = notifyEvent as EventProp.UIMainFunctionalProp;

        if (eventProp != null)
        {
            switch (eventProp.State)
            {
                case 0:
                    prop1.Find("icon").GetComponent<Image>().sprite =
                         GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_functionalprop, eventProp.PropId + "");
                    prop1.gameObject.SetActive(eventProp.Open);
                    propDetailsstrs[2] = "道具一:" + eventProp.PropId;
                    break;
                case 1:
                    prop2.Find("icon").GetComponent<Image>().sprite =
                        GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_functionalprop, eventProp.PropId + "");
                    prop2.gameObject.SetActive(eventProp.Open);
                    propDetailsstrs[3] = "道具二:" + eventProp.PropId;
                    break;
            }
        }
    }

    /// <summary>
    /// Daytime is hour 6 up to but not including 18; other hours show the night image. The clock
    /// label shows the part of GameTimeStrTwo before the first underscore.
    /// </summary>
    void RefreshTime()
    {
        string _time = TimeManager.Inst.GameTimeStrTwo;
        bool _day = (TimeManager.Inst.H >= 6 && TimeManager.Inst.H < 18);
        nightImage.gameObject.SetActive(!_day);
        dayImage.gameObject.SetActive(_day);
        time.text = _time.Split('_')[0];

        // While the cost button's timer is visible, it shows the remaining take time and count
        // every tick. When the time reaches zero, timer, icon and count are hidden, so this block
        // stops running until something reactivates the timer.
        if (costPropT.Find("time").gameObject.activeSelf)
        {
            int _max = 0;
            float _ttime = FunctionalPropManager.Inst.Get_TakeRestTime(out _max);
            costPropT.Find("time").GetComponent<Text>().text = PublicFunction.GetTime(_ttime);
            costPropT.Find("num").GetComponent<MultiText>().text = _max.ToString();
            if (_ttime <= 0)
            {
                costPropT.Find("time").gameObject.SetActive(false);
                costPropT.Find("icon").gameObject.SetActive(false);
                costPropT.Find("num").gameObject.SetActive(false);
            }
        }
    }




    /// <summary>
    /// Converts ZWaveProbability to a truncated percentage. For example, 0.55 becomes 55, which
    /// selects sprite 04. Below 40 keeps sprite 03, and 70 or more selects sprite 02. At hour 20
    /// the image/text visibility is left unchanged and only the number and sprite update.
    /// </summary>
    private void UpdateZombiesIntensity(NotifyEvent notifyEvent)
    {
        int AISct = (int)(AIManager.Inst.ZWaveProbability * 100);
        ZombieText.text = AISct.ToString();
        if (TimeManager.Inst.H != 20)
        {
            ZombieImage.SetActive(AIManager.Inst.IsOpenZWave);
            ZombieTextObj.SetActive(!AIManager.Inst.IsOpenZWave);
        }
        string _sp = "btn_main_corpsetide_03";
        if (AISct >= 0 && AISct < 40)
        {
            _sp = "btn_main_corpsetide_03";
        }
        else if (AISct >= 40 && AISct < 70)
        {
            _sp = "btn_main_corpsetide_04";
        }
        else if (AISct >= 70)
        {
            _sp = "btn_main_corpsetide_02";
        }
        ZombieAlarmImage.sprite = GameProp.Inst.ABGetSprite(
            ABProjectEnum.resource_ui_uimain,
            _sp);
    }

    #region 七日活动相关
    /// <summary>
    /// Next TimeManager.TimeTime at which the seven-day check runs. This limits the check to once
    /// every 3 time units.
    /// </summary>
    float _time2;
    /// <summary>
    /// 持续刷新七日活动数据
    /// </summary>
    void RefauseTimeMessage()
    {
        // When due, hides the seven-day button if the activity has ended, and refreshes its dot
        // when GetDownTimeMainRefuse returns true.
        if (TimeManager.TimeTime > _time2)
        {
            _time2 = TimeManager.TimeTime + 3;
            if (sevenDayBtn.gameObject.activeSelf)
            {
                if (ActivitySevenDayProp.Inst.GetIsEnd())
                {
                    sevenDayBtn.gameObject.SetActive(false);
                }
                if (ActivitySevenDayProp.Inst.GetDownTimeMainRefuse())
                {
                    sevenDayBtn.transform.Find("red").gameObject.SetActive(ActivitySevenDayProp.Inst.isRed);
                }
            }
        }
    }
    #endregion

    #region 消息处理
    /// <summary>
    /// Events with openDrawingGuide stop the sticky item. Open events get the next messageID and
    /// join the sticky or normal queue. Close events force-close the sticky item only when their ID
    /// matches the one currently displayed.
    /// </summary>
    void AddNewMessage(NotifyEvent notifyEvent)
    {
        EventProp.UIMainNewMessageEvent eventProp = notifyEvent as EventProp.UIMainNewMessageEvent;
        if (eventProp != null)
        {
            if (!eventProp.openDrawingGuide)
            {
                if (eventProp.openState)
                {
                    eventProp.messageID = messageID++;
                    if (eventProp.stick)
                    {
                        messageStickStrList.Add(eventProp);
                    }
                    else
                    {
                        messageStrList.Add(eventProp);
                    }
                }
                else
                {
                    if (eventProp.messageID == messageStickID)
                    {
                        messageStickItem.GetComponent<MessageItemScript>().ForcedShutdown();
                    }
                }
            }
            else
            {
                messageStickItem.GetComponent<MessageItemScript>().Stop();
            }
        }
    }
    /// <summary>
    /// Shows at most one normal and one sticky message per tick. Normal messages need a free pooled
    /// slot. Sticky messages wait for the single sticky item to become inactive, so later ones stay
    /// queued in order.
    /// </summary>
    void DisplaysMessage()
    {

        Transform messageItem = GetMessageItem();
        if (messageStrList.Count > 0 && messageItem != null)
        {
            messageItem.Find("Image/Text").GetComponent<MultiText>().text = messageStrList[0].messageStr; ;
            messageItem.Find("Image/icon").GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_attributeicon, messageStrList[0].iconId + "");
            messageItem.GetComponent<MessageItemScript>().OpenMessageItem(messageStrList[0].continuousTime);
            messageStrList.RemoveAt(0);
        }
        if (messageStickStrList.Count > 0 && !messageStickItem.gameObject.activeSelf)
        {
            messageStickItem_Text.text = messageStickStrList[0].messageStr;
            messageStickItem_Icon.sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_zombie, messageStickStrList[0].iconId + "");
            messageStickItem.GetComponent<MessageItemScript>().OpenMessageItem(messageStickStrList[0].continuousTime);
            Button bg = messageStickItem.Find("Bg").GetComponent<Button>();
            // Removes the previous message's listener so that one click opens only the current
            // message's guide.
            bg.onClick.RemoveAllListeners();

            // iconId must parse as an integer or int.Parse throws. ID and messageID are copied to
            // locals so the listener keeps them after the entry is removed from the queue.
            var id = int.Parse(messageStickStrList[0].iconId);
            int _messageID = messageStickStrList[0].messageID;
            bg.onClick.AddListener(() =>
            {
                DebugGame.Log("打开对应图鉴");
                UIManager.Show<UIMainDrawingGuide>(id, _messageID);
            });
            messageStickID = messageStickStrList[0].messageID;
            messageStickStrList.RemoveAt(0);

        }
    }

    /// <summary>
    /// Returns the first inactive pooled slot, or null when all are busy, in which case the normal
    /// queue waits.
    /// </summary>
    Transform GetMessageItem()
    {
        foreach (Transform item in messageItems)
        {
            if (!item.gameObject.activeSelf)
            {
                return item;
            }
        }
        return null;
    }
    #endregion

    #region Boos提示
    /// <summary>
    /// Shows the first boss bar with the icon and localized name looked up from the boss ID. When a
    /// second boss exists, its bar is shown as well.
    /// </summary>
    void OpenBoosInfo(NotifyEvent notifyEvent)
    {
        #region
        boosBag.gameObject.SetActive(true);
        AIZombies boos = AIManager.Inst.Boos;
        TZombieman zombieman = TZombiemanReader.Lookup(boos.ID);
        boosIcon.sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_zombie, boos.ID + "");
        boosName.text = UIMainProp.Inst.GetLanguage(zombieman.Name);
        if (AIManager.Inst.BoosTwo != null)
        {
            boosBagTwo.gameObject.SetActive(true);
            boosIconTwo.sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_zombie, boos.ID + "");
            boosNameTwo.text = boosName.text;
        }
        #endregion
    }
    //刷新当前怪物信息
    void UpdateBoosInfo()
    {
        if (!boosBag.gameObject.activeSelf)
        {
            return;
        }
        if (AIManager.Inst.BoosTwo != null)
        {
            float _boosTextHp2 = AIManager.Inst.BoosTwo.Hp / AIManager.Inst.BoosTwo.HPMax;
            boosHpTwo.fillAmount = _boosTextHp2;
        }
        if (AIManager.Inst.Boos != null && AIManager.Inst.Boos.Hp > 0)
        {
            float _boosTextHp1 = AIManager.Inst.Boos.Hp / AIManager.Inst.Boos.HPMax;
            boosHp.fillAmount = _boosTextHp1;
        }
        else
        {
            if (AIManager.Inst.BoosTwo != null)
            {
                if (AIManager.Inst.BoosTwo.Hp <= 0)
                {
                    boosBag.gameObject.SetActive(false);
                    boosBagTwo.gameObject.SetActive(false);
                }
            }
            else
            {
                boosBag.gameObject.SetActive(false);
            }
        }

    }
    #endregion

    #region 月收入面板相关
    #region 面板
    /// <summary>
    ///刷新金钱增长/工程量信息 
    /// </summary>
    void OpenMoneyGrowth(bool isUpdate = false)
    {
        #region 生产
        float wasteland = Mathf.Min(MapManagerProp.Inst.ResTeamMax / 24, MapManagerProp.Inst.ResMultiplier1 / 24);
        float warehouse = Mathf.Min(MapManagerProp.Inst.WarehouseUpper / 24, MapManagerProp.Inst.ResConvertedAll / 24);

        // The wasteland and warehouse figures are each the smaller of their two inputs. The larger
        // of the two is painted with colour 5 and the other with colour 3.
        bool isW = wasteland > warehouse;

        moneyGMultiTexts[0].text = UIMainProp.Inst.GetLanguage(10012) + PublicFunction.PaintText(((int)wasteland).ToString(), (QuickColor)(isW ? 5 : 3)) + "/h";
        moneyGMultiTexts[1].text = UIMainProp.Inst.GetLanguage(10013) + PublicFunction.PaintText(((int)warehouse).ToString(), (QuickColor)(!isW ? 5 : 3)) + "/h";
        #endregion

        #region 建筑升级
        QuestTeamRoom explore1 = MapManagerProp.Inst.GetRoom(4) as QuestTeamRoom;
        QuestTeamRoom explore2 = MapManagerProp.Inst.GetRoom(5) as QuestTeamRoom;
        int type = 1;
        float valueUpperGrowth = explore1.ResourcesMax / 24 + (explore2 != null ? explore2.ResourcesMax / 24 : 0);
        float realGrowth = explore1.ResourcesOnce1 / 24 + (explore2 != null ? explore2.ResourcesOnce1 / 24 : 0);
        float wUpper = MapManagerProp.Inst.WarehouseUpper / 24;
        float warehouseGrowth = MapManagerProp.Inst.ResConvertedAll / 24;


        if (realGrowth < valueUpperGrowth)
        {
            type = 2;
            valueUpperGrowth = realGrowth;
        }
        if (wUpper < valueUpperGrowth)
        {
            type = 3;
            valueUpperGrowth = wUpper;
        }
        if (warehouseGrowth < valueUpperGrowth)
        {
            type = 4;
            valueUpperGrowth = warehouseGrowth;
        }

        DebugGame.Log("check uimain OpenMoneyGrowth " + type);

        // For types 1 and 2, the first explore room alone decides: real below max gives 2,
        // otherwise 1. This expects room 4 to be a QuestTeamRoom, because explore1 is dereferenced
        // without a check.
        switch (type)
        {
            case 1:
            case 2:
                type = explore1.ResourcesOnce1 / 24 < explore1.ResourcesMax / 24 ? 2 : 1;
                break;
        }
        DebugGame.Log("check uimain OpenMoneyGrowth " + type);

        moneyGrowth_e1_max.text = string.Format(GetStrColor(type == 1), ((int)explore1.ResourcesMax / 24).ToString() + "/H");
        moneyGrowth_e1_maxBg.sprite = type == 1 ? red1 : blue1;
        moneyGrowth_e1_gdTwo.sprite = type == 1 ? gdRed : gdBlue;
        moneyGrowth_e1_gdTwo.transform.Find("UE_Econarrow").gameObject.SetActive(type == 1);
        moneyGrowth_e1_gdTwo.transform.Find("UE_Econarrow1").gameObject.SetActive(type != 1);

        moneyGrowth_e1_value.text = string.Format(GetStrColor(type == 2), ((int)explore1.ResourcesOnce1 / 24).ToString() + "/H");
        moneyGrowth_e1_valueBg.sprite = type == 2 ? red1 : blue1;
        moneyGrowth_e1_gdOne.sprite = type == 2 ? gdRed : gdBlue;
        moneyGrowth_e1_gdOne.transform.Find("UE_Econarrow").gameObject.SetActive(type == 2);
        moneyGrowth_e1_gdOne.transform.Find("UE_Econarrow1").gameObject.SetActive(type != 2);


        // With no second explore room, its row is blanked, grayed, locked, and its arrows and
        // icons are hidden.
        if (explore2 == null)
        {
            //未解锁探索2的话
            moneyGrowth_e2_max.text = "";
            moneyGrowth_e2_value.text = "";
            moneyGrowth_e2_valueBg.sprite = moneyGrowth_e2_maxBg.sprite = gray;
            moneyGrowth_e2_gdOne.sprite = moneyGrowth_e2_gdTwo.sprite = gdGray;

            moneyGrowth_e2_vLockObj.SetActive(true);
            moneyGrowth_e2_mLockObj.SetActive(true);

            moneyGrowth_e2_valueBg.transform.Find("icon").gameObject.SetActive(false);
            moneyGrowth_e2_maxBg.transform.Find("icon").gameObject.SetActive(false);

            moneyGrowth_e2_gdOne.transform.Find("UE_Econarrow").gameObject.SetActive(false);
            moneyGrowth_e2_gdOne.transform.Find("UE_Econarrow1").gameObject.SetActive(false);
            moneyGrowth_e2_gdTwo.transform.Find("UE_Econarrow").gameObject.SetActive(false);
            moneyGrowth_e2_gdTwo.transform.Find("UE_Econarrow1").gameObject.SetActive(false);

            moneyGrowth_e2_gdTwo.enabled = true;
            moneyGrowth_e2_gdOne.enabled = true;
        }
        else
        {
            // The second room repeats the type 1/2 choice from its own values. Types 3 and 4 pass
            // through unchanged, so neither of its boxes turns red.
            int type2 = type;
            switch (type2)
            {
                case 1:
                case 2:
                    type2 = explore2.ResourcesOnce1 / 24 < explore2.ResourcesMax / 24 ? 2 : 1;
                    break;
            }
            DebugGame.Log("check uimain OpenMoneyGrowth " + type2);

            moneyGrowth_e2_max.text = string.Format(GetStrColor(type2 == 1), ((int)explore2.ResourcesMax / 24).ToString() + "/H");
            moneyGrowth_e2_value.text = string.Format(GetStrColor(type2 == 2), ((int)explore2.ResourcesOnce1 / 24).ToString() + "/H");
            moneyGrowth_e2_valueBg.sprite = type2 == 2 ? red1 : blue1;
            moneyGrowth_e2_maxBg.sprite = type2 == 1 ? red1 : blue1;
            moneyGrowth_e2_gdTwo.sprite = type2 == 1 ? gdRed : gdBlue;
            moneyGrowth_e2_gdOne.sprite = type2 == 2 ? gdRed : gdBlue;


            moneyGrowth_e2_vLockObj.SetActive(false);
            moneyGrowth_e2_mLockObj.SetActive(false);
            moneyGrowth_e2_valueBg.transform.Find("icon").gameObject.SetActive(true);
            moneyGrowth_e2_maxBg.transform.Find("icon").gameObject.SetActive(true);

            moneyGrowth_e2_gdOne.transform.Find("UE_Econarrow").gameObject.SetActive(type2 == 2);
            moneyGrowth_e2_gdOne.transform.Find("UE_Econarrow1").gameObject.SetActive(type2 != 2);
            moneyGrowth_e2_gdTwo.transform.Find("UE_Econarrow").gameObject.SetActive(type2 == 1);
            moneyGrowth_e2_gdTwo.transform.Find("UE_Econarrow1").gameObject.SetActive(type2 != 1);
            moneyGrowth_e2_gdTwo.enabled = false;
            moneyGrowth_e2_gdOne.enabled = false;

        }

        var w = MapManagerProp.Inst.GetWarehouseRoom();
        // The warehouse upper box turns red for type 3 and the converted box for type 4.
        moneyGrowth_w_maxBg.sprite = type == 3 ? red2 : blue2;
        moneyGrowth_w_max.text = string.Format(GetStrColor(type == 3), ((int)MapManagerProp.Inst.WarehouseUpper / 24).ToString() + "/H");

        moneyGrowth_w_gdOne.sprite = type == 3 ? gdRed : gdBlue;
        moneyGrowth_w_gdOne.transform.Find("UE_Econarrow").gameObject.SetActive(type == 3);
        moneyGrowth_w_gdOne.transform.Find("UE_Econarrow1").gameObject.SetActive(type != 3);
        moneyGrowth_w_valueBg.sprite = type == 4 ? red2 : blue2;
        moneyGrowth_w_value.text = string.Format(GetStrColor(type == 4), ((int)MapManagerProp.Inst.ResConvertedAll / 24).ToString() + "/H");
        #endregion


        // With isUpdate false, the panel is shown and PropBag hidden. With isUpdate true, only the
        // figures and colours change.
        if (!isUpdate)
        {
            moneyGrowth.gameObject.SetActive(true);
            PropBag.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 月收入>月产量-> 月收入数字红色，否则深灰色 
    /// </summary>
    /// <param name="_red"></param>
    /// <returns></returns>
    string GetStrColor(bool _red)
    {
        if (!_red)
        {
            return "<color=#2F2F2F>{0}</color>";
        }
        else
        {
            return "<color=#C22D2D>{0}</color>";
        }
    }
    #endregion
    #region 持续改变
    /// <summary>
    /// 持续刷新月产量
    /// </summary>
    void UpdateMoneyGrowth()
    {
        float wasteland = Mathf.Min(MapManagerProp.Inst.ResTeamMax / 24, MapManagerProp.Inst.ResMultiplier1 / 24);
        float warehouse = Mathf.Min(MapManagerProp.Inst.WarehouseUpper / 24, MapManagerProp.Inst.ResConvertedAll / 24);

        bool isW = wasteland > warehouse;

        moneyGMultiTexts[0].text = UIMainProp.Inst.GetLanguage(10012) + PublicFunction.PaintText(wasteland.ToString("f2"), (QuickColor)(isW ? 5 : 3)) + "/h";
        moneyGMultiTexts[1].text = UIMainProp.Inst.GetLanguage(10013) + PublicFunction.PaintText(warehouse.ToString("f2"), (QuickColor)(!isW ? 5 : 3)) + "/h";
    }
    #endregion
    #region 面板增长高亮
    Image curSelectedMoneyGrowth;
    Material shineMaterial;
    /// <summary>
    /// 显示激素高亮
    /// </summary>
    /// <param name="_index"></param>
    void Refresh_MoneyGrowth_Shine(int _index)
    {
        if (curSelectedMoneyGrowth != null)
            curSelectedMoneyGrowth.material = null;

        if (shineMaterial == null)
        {
            shineMaterial = GameProp.Inst.ABGetMaterial(ABProjectEnum.resource_other_shader, "UIShan");
            moneyGrowth_e1_valueBg.GetComponent<Image>().material = null;
        }

        curSelectedMoneyGrowth = null;
        switch (_index)
        {
            case 1:
                curSelectedMoneyGrowth = moneyGrowth_e1_valueBg.transform.GetComponent<Image>();
                break;
            case 2:
                curSelectedMoneyGrowth = moneyGrowth_e1_maxBg.transform.GetComponent<Image>();
                break;
            case 3:
                curSelectedMoneyGrowth = moneyGrowth_e2_valueBg.transform.GetComponent<Image>();
                break;
            case 4:
                curSelectedMoneyGrowth = moneyGrowth_e2_maxBg.transform.GetComponent<Image>();
                break;
            case 5:
                curSelectedMoneyGrowth = moneyGrowth_w_maxBg.transform.GetComponent<Image>();
                break;
            case 6:
                curSelectedMoneyGrowth = moneyGrowth_w_valueBg.transform.GetComponent<Image>();
                break;
        }
        if (curSelectedMoneyGrowth == null)
        {
            return;
        }
        curSelectedMoneyGrowth.material = shineMaterial;
    }
    #endregion
    #endregion



    #region 随机事件
    GameObject toptop_popup_randomBag;
    MultiText top_randomTimerText;

    GameObject top_popup_techBag;
    GameObject top_popup_employBag;
    /// <summary>
    /// Caches the three popup entries. Each entry's cont/01 button calls BuryThePoint and then
    /// opens its target. All three start hidden.
    /// </summary>
    void Load_RandomEvent()
    {
        toptop_popup_randomBag = transform.Find("Main/Top/PopupBag/RandomEventBag").gameObject;
        top_popup_techBag = transform.Find("Main/Top/PopupBag/TechBag").gameObject;
        top_popup_employBag = transform.Find("Main/Top/PopupBag/EmployBag").gameObject;
        toptop_popup_randomBag.transform.Find("cont/01").GetComponent<Button>().onClick.AddListener(() =>
        {
            SDKManager.inst.BuryThePoint(83); Click_RandomEvent();
        });
        top_popup_techBag.transform.Find("cont/01").GetComponent<Button>().onClick.AddListener(() =>
        {
            SDKManager.inst.BuryThePoint(82); JumpGetScience();
        });
        top_popup_employBag.transform.Find("cont/01").GetComponent<Button>().onClick.AddListener(() =>
        {
            SDKManager.inst.BuryThePoint(81);
            // Returns home before opening the employ panel with one refugee from AIManager.
            UIManager.Home(); UIManager.Show<UIEmploy>(AIManager.Inst.Get_OneAIRefugees());
        });

        toptop_popup_randomBag.gameObject.SetActive(false);
        top_popup_techBag.gameObject.SetActive(false);
        top_popup_employBag.gameObject.SetActive(false);
    }
    void Update_RandomEvent()
    {

    }
    /// <summary>
    /// "r" and any unknown key select the random-event popup; "a" selects employ and "t" selects
    /// tech. Closing only hides the entry. Opening shows it and, for non-"r" keys, moves it to
    /// sibling index 1.
    /// </summary>
    void Notify_RandomEvent(string _type,bool _isOpen=true)
    {
        GameObject go = null;
        switch (_type)
        {
            case "r":
            default:
                go = toptop_popup_randomBag.gameObject;
                break;
            case "a":
                go = top_popup_employBag.gameObject;
                break;
            case "t":
                go = top_popup_techBag.gameObject;
                break;
        }
        if (!_isOpen)
        {
            go.SetActive(false);
            return;
            
        }
        go.SetActive(true);
        if(_type!="r")
        {
            go.transform.SetSiblingIndex(1);
        }
    }

    /// <summary>
    /// Shows or hides the whole popup container holding all three entries.
    /// </summary>
    void Notify_PopupSwitch(bool _isOpen)
    {
        transform.Find("Main/Top/PopupBag").gameObject.SetActive(_isOpen);
    }

    /// <summary>
    /// Notifies RandomEventManager of the click before opening the random-event panel.
    /// </summary>
    void Click_RandomEvent()
    {
        RandomEventManager.Inst.Notify_Click();
        UIManager.Show<UIRandomEvent>();
    }

    /// <summary>
    /// Picks a destination in priority order: the technology panel page 1 when points are maxed or
    /// an unlock condition is met, then a camera move to room 39 when gene debris is maxed, then
    /// technology page 3. If none apply, nothing happens.
    /// </summary>
    public void JumpGetScience()
    {
        if(ScienceManage.Inst.ISScienceTechnologyPointMax|| ScienceManage.Inst.ISUnlockCondition)
        {
            UIManager.Home();
            UIManager.Show<UITechnology>(1);
            return;
        }
        if(ScienceManage.Inst.ISGeneDebrisMax)
        {
            CameraManager.Inst.CameraMoveRoom(39, 0);
            return;
        }
        if (ScienceManage.Inst.ISUnlockST)
        {
            UIManager.Home();
            UIManager.Show<UITechnology>(3);
            return;
        }
    }
    #endregion
    #region 人数明细面板
    /// <summary>
    /// 打开面板
    /// </summary>
    void OpenPeopleDetials()
    {
        peopleDetails.Find("title/Nightnum/value").GetComponent<MultiText>().text = MapManagerProp.Inst.GetNightDormitoryRoom().PeopleNumber + "/" + MapManagerProp.Inst.GetNightDormitoryRoom().MaxPeopleNumber;
        peopleDetails.Find("title/Daynum/value").GetComponent<MultiText>().text = MapManagerProp.Inst.GetDayDormitoryRoom().PeopleNumber + "/" + MapManagerProp.Inst.GetDayDormitoryRoom().MaxPeopleNumber;
        peopleDetails.gameObject.SetActive(true);
    }
    void ExitPeopleDetials()
    {
        peopleDetails.gameObject.SetActive(false);
    }
    #endregion
    #region 随机奖励触发时间间隔
    /// <summary>
    /// 开启详细面板
    /// </summary>
    /// <param name="type">0.士气组成</param>
    void OpenPropBag(int type)
    {
        string str = propDetailsstrs[type];
        DetailsText.text = str;
        PropDetails.gameObject.SetActive(true);
    }
    void ExitPropBag()
    {
        PropDetails.gameObject.SetActive(false);
    }

    #endregion

    #region 临时基地
    GameObject newplayergift_redtip;
    GameObject newplayergiftBtn;
    /// <summary>
    /// When the temporary-camp package must be downloaded, the tag is changed and a tips dialog is
    /// shown with entry as its callback. Otherwise entry proceeds immediately.
    /// </summary>
    void Click_EnterTempCamp()
    {
        SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
        if (SubcontractDownProp.Inst.IsNeedDown(SubcontractDownProp.TagEnum.tempcamp))
        {
            SubcontractDownProp.Inst.ChangeDownTag(SubcontractDownProp.TagEnum.tempcamp);
            SubcontractDownProp.Inst.OpenTips(() =>
            {
                Click_EnterTempCampCall();
            });
            UIManager.Show<UITIPS>(new UITIPSMessage(SoundEffect.ButtonClick, SoundEffect.ButtonClick));
            return;
        }
        Click_EnterTempCampCall();
    }

    /// <summary>
    /// During an active camp whose guide timeline 31 is not yet recorded, and outside the global
    /// guide: camp levels above 1 mark timelines 31 and 34 as done and hide the red dot. Level 1
    /// tries to start guide 31; if it starts, the button is disabled and the panel is not opened.
    /// </summary>
    void Click_EnterTempCampCall()
    {
        bool _next = true;

        if (!GuideProp.Inst.Check_Timeline(31) &&
            !GameProp.Inst.isGuide && 
            TempCampProp.Inst.IsTempCampStart && 
            !TempCampProp.Inst.IsTempCampEnd)
        {
            DebugGame.Log("check guide Level " + TempCampProp.Inst.Level);
            if (TempCampProp.Inst.Level > 1)
            {
                GuideProp.Inst.Add_Timeline_OnOver(31);
                GuideProp.Inst.Add_Timeline_OnOver(34);
                transform.Find("Main/Top/TimeCamp/red").gameObject.SetActive(false);

                DateHandle.Inst.PostUserKeepAlive(false);
            }
            else
            {
                if (GuideManager.Inst.EnterGuideOnce(31)) //引导关闭时直接进入
                {
                    _next = false;
                    this.GetComponent<Button>("Main/Top/TimeCamp").interactable = false;
                }
            }
        }

        // Sends point 919 before the camp starts or 920 while it runs, then opens the
        // temporary-camp panel.
        if (_next)
        {
            if (!TempCampProp.Inst.IsTempCampStart)
            {
                SDKManager.inst.BuryThePoint(919);
            }
            else if (!TempCampProp.Inst.IsTempCampEnd)
            {
                SDKManager.inst.BuryThePoint(920);
            }
            UIManager.Show<UITempCamp>();
        }
    }


    MultiText Tempcamp_timer;
    /// <summary>
    /// Accumulates seconds so the ended-camp exit check in Update_TempCamp runs every 0.5 seconds.
    /// </summary>
    float timer_TempCampEnd_Exit = 0;
    /// <summary>
    /// Cleared once TempCampEnd_Exit has been triggered, which stops the periodic exit check.
    /// </summary>
    bool isnext = true;
    void Load_TempCamp()
    {
        Button btn = this.GetComponent<Button>("Main/Top/TimeCamp");
        Refresh_TempCamp();
        btn.onClick.AddListener(() =>
        {
            Click_EnterTempCamp();
        });

        Tempcamp_timer = btn.transform.Find("bag/text").GetComponent<MultiText>();
        // Seconds from the camp start stamp to now. While the camp runs, the timer shows its
        // absolute value. Before start, or after it ended and was claimed, the timer shows
        // language 6403.
        double stampOff = (PublicFunction.StampToDateTime(TimeManager.Inst.GetTimeStamp()) -
            PublicFunction.StampToDateTime(TempCampProp.Inst.Temp_startTime_stamp)).TotalSeconds;

        DebugGame.Log("check tc " + !TempCampProp.Inst.IsTempCampStart + " :  " + (TempCampProp.Inst.IsTempCampStart && TempCampProp.Inst.IsTempCampEnd && TempCampProp.Inst.IsTecmpCampClaimEnd));
        DebugGame.Log("check tc " + TempCampProp.Inst.IsTempCampEnd + " :  " + TempCampProp.Inst.HasClaimed);
        if (TempCampProp.Inst.IsTempCampStart && !TempCampProp.Inst.IsTempCampEnd)
        {
            Tempcamp_timer.GetComponent<MultiText>().text = PublicFunction.GetTimeStr(Mathf.Abs((float)stampOff), "");
            btn.transform.Find("bag/icon").gameObject.SetActive(TempCampProp.Inst.IsTempCampStart);
        }
        else if (!TempCampProp.Inst.IsTempCampStart || (TempCampProp.Inst.IsTempCampStart && TempCampProp.Inst.IsTempCampEnd && TempCampProp.Inst.HasClaimed))
        {
            Tempcamp_timer.GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(6403);
            btn.transform.Find("bag/icon").gameObject.SetActive(false);
        }



    }

    /// <summary>
    /// Skips everything while the camp button is hidden. While the camp runs, the timer counts down
    /// to the end stamp. Once now reaches it, the state changes and, if only the base UI is open
    /// and nothing was claimed, the exit runs once.
    /// </summary>
    void Update_TempCamp()
    {
        if (!transform.Find("Main/Top/TimeCamp").gameObject.activeSelf)
        {
            return;
        }
        if (!TempCampProp.Inst.IsTempCampEnd && TempCampProp.Inst.IsTempCampStart)
        {
            // The start-stamp branch of the conditional is never taken here, because this block
            // runs only while IsTempCampStart is true. Example: the end is 1000 seconds away, so
            // stampOff is −1000 and the timer shows 1000 seconds.
            double stampOff = (PublicFunction.StampToDateTime(TimeManager.Inst.GetTimeStamp()) -
                (TempCampProp.Inst.IsTempCampStart ?
                PublicFunction.StampToDateTime(TempCampProp.Inst.Temp_endTime_stamp) :
                PublicFunction.StampToDateTime(TempCampProp.Inst.Temp_startTime_stamp))).TotalSeconds;
            Tempcamp_timer.text = PublicFunction.GetTimeStr_NoSecond(Mathf.Abs((float)stampOff), "");

            if (TempCampProp.Inst.IsTempCampStart && stampOff >= 0)
            {
                TempCampProp.Inst.ChangeTempCampState();
                transform.Find("Main/Top/TimeCamp/bag/icon").gameObject.SetActive(false);
                Tempcamp_timer.text = UIMainProp.Inst.GetLanguage(6403);

                if (UIManager.Judge_IsOnlyBaseUI() && !TempCampProp.Inst.HasClaimed)
                {
                    TempCampManage.Inst.TempCampEnd_Exit(true);

                    isnext = false;
                }
            }

        }
        else if (transform.Find("Main/Top/TimeCamp/bag/icon").gameObject.activeSelf)
        {
            Tempcamp_timer.text = UIMainProp.Inst.GetLanguage(6403);
            transform.Find("Main/Top/TimeCamp/bag/icon").gameObject.SetActive(false);
            if (UIManager.Judge_IsOnlyBaseUI())
            {
                TempCampManage.Inst.TempCampEnd_Exit(true);
            }
        }
        else if (isnext)
        {
            timer_TempCampEnd_Exit += Time.deltaTime;
            if (timer_TempCampEnd_Exit >= 0.5f)
            {
                if (!TempCampProp.Inst.HasClaimed)
                {
                    if (UIManager.Judge_IsOnlyBaseUI())
                    {
                        TempCampManage.Inst.TempCampEnd_Exit(true);

                        isnext = false;
                    }

                }
                else
                {
                    TempCampProp.Inst.GetRemainTime();
                }

                timer_TempCampEnd_Exit = 0;
            }


        }
    }

    /// <summary>
    /// The camp feature needs prosperity level 5 or more and the card unlock.
    /// </summary>
    bool IsTempCampOpen
    {
        get
        {
            return ProsperityProp.Inst.Level >= 5 && UIProp.Inst.IsUnlockCard;
        }
    }
    /// <summary>
    /// Shows the camp button from IsTempCampOpen. The red dot shows for a running camp whose
    /// timeline 31 is not yet recorded.
    /// </summary>
    void Refresh_TempCamp()
    {
        Button btn = this.GetComponent<Button>("Main/Top/TimeCamp");
        btn.gameObject.SetActive(IsTempCampOpen);
        DebugGame.Log("check tc Refresh_TempCamp " + TempCampProp.Inst.IsTempCampStart);
        btn.transform.Find("red").gameObject.SetActive(!GuideProp.Inst.Check_Timeline(31) && TempCampProp.Inst.IsTempCampStart && !TempCampProp.Inst.IsTempCampEnd);
    }

    #region 礼包栏位相关

    /// <summary>
    /// 新手礼包绑定
    /// </summary>
    void Load_Giftbag()
    {
        transform.Find("Main/Top/bagUp/newplayer").GetComponent<Button>().onClick.AddListener(() =>
        {
            Click_NewPlayerGift();
        });
        newplayergiftBtn = transform.Find("Main/Top/bagUp/newplayer").gameObject;
        newplayergift_redtip = transform.Find("Main/Top/bagUp/newplayer/red").gameObject;
    }
    void Click_NewPlayerGift()
    {
        newplayergift_redtip.gameObject.SetActive(false);
        UIManager.Show<UINewPlayerGift>();
    }
    /// <summary>
    /// Shows the button unless the offer is closed, and turns the red dot on unconditionally.
    /// </summary>
    void Refresh_NewPlayerGift()
    {
        newplayergiftBtn.gameObject.SetActive(!ShopProp.Inst.IsNewPlayerClose);
        newplayergift_redtip.gameObject.SetActive(true);
    }
    void Refresh_NewPlayerGift_Red()
    {
        newplayergift_redtip.gameObject.SetActive(!ShopProp.Inst.IsNewPlayerClose);
    }
    /// <summary>
    /// While the offer is open, it asks ShopProp for the remaining time every tick. Once closed,
    /// the still-visible button and dot are hidden and VanishTrigger runs; since the button is then
    /// inactive, this happens once.
    /// </summary>
    void Update_NewPlayerGift()
    {
        if (!ShopProp.Inst.IsNewPlayerClose)
        {
            ShopProp.Inst.Get_NewPlayerRemaintime();
        }
        else
        {
            if (newplayergiftBtn.activeSelf)
            {
                newplayergiftBtn.gameObject.SetActive(false); newplayergift_redtip.gameObject.SetActive(false);
                //判定新手礼包的逻辑
                ShopManager.Inst.VanishTrigger(2, ShopProp.Inst.newplayer_id);
            }

        }
    }

    #endregion

    #endregion

    #region 重剑无锋

    GameObject snake_redtip;
    GameObject snakeBtn;
    MultiText snake_timer;

    /// <summary>
    /// Binds the snake gift button. Clicking opens its panel and re-evaluates the dot. The dot
    /// starts on, and the button is hidden at load if the offer is closed.
    /// </summary>
    void Load_SnakeGift()
    {
        snakeBtn = transform.Find("Main/Top/bagUp/snake").gameObject;
        snake_redtip = transform.Find("Main/Top/bagUp/snake/red").gameObject;
        snakeBtn.GetComponent<Button>().onClick.AddListener(() =>
        {
            DebugGame.Log("check snake!!!");
            UIManager.Show<UISnakeGift>();
            Refresh_SnakeRed();
        });

        snake_timer = transform.Find("Main/Top/bagUp/snake/timer/MultiText").GetComponent<MultiText>();
        snake_redtip.gameObject.SetActive(true);
        if (ShopProp.Inst.IsSnakeClosed)
        {
            snakeBtn.gameObject.SetActive(false);
        }

    }


    /// <summary>
    /// While the offer is open, shows the absolute remaining time without seconds every tick.
    /// </summary>
    void UPdate_SankeTimer()
    {
        if (!ShopProp.Inst.IsSnakeClosed)
        {
            snake_timer.text = PublicFunction.GetTimeStr_NoSecond(Math.Abs(ShopProp.Inst.GetSnakeRemainTime()), "");
        }
    }

    void Refresh_SnakeOpen()
    {
        ShopProp.Inst.GetSnakeRemainTime();
        DebugGame.Log("check snake Refresh_SnakeOpen " + ProsperityProp.Inst.Level + " : " + TaskProp.Inst.CurrentChapter + " : " + CheckpointProp.Inst.Level);
        // The button is visible when the offer is open and at least one holds: prosperity level
        // 6+, chapter above 8, or checkpoint level 15+. A visible button also calls
        // EnterUnlockUI(1).
        snakeBtn.gameObject.SetActive(!ShopProp.Inst.IsSnakeClosed && (ProsperityProp.Inst.Level >= 6 || TaskProp.Inst.CurrentChapter > 8 || CheckpointProp.Inst.Level >= 15));
        if (snakeBtn.activeSelf)
        {
            ShopManager.Inst.EnterUnlockUI(1);
        }
        Refresh_SnakeRed();
    }

    void Refresh_SnakeRed()
    {
        DebugGame.Log("check snake Refresh_SnakeRed " + ShopProp.Inst.ShopSnake.Price + " : " + ShopProp.Inst.ShopSnake.ID);
        // The dot shows only when the price text is exactly "0", SnakeProgress is not 24, and the
        // button is visible.
        snake_redtip.gameObject.SetActive(ShopProp.Inst.ShopSnake.Price == "0" && ShopProp.Inst.SnakeProgress != 24 && snakeBtn.activeSelf);
    }

    #endregion

    #region 钻石猪
    /// <summary>
    /// Shows the pig entry when revealed and writes current over award diamonds. A schedule of 1 or
    /// more swaps the icon for the spine animation and restarts "pigmax" if a track is playing. The
    /// fill bar follows the schedule, and the red dot is cleared.
    /// </summary>
    public void RefreshDiamondPigBtn(NotifyEvent notifyEvent)
    {
        DiamondPigBtn.transform.parent.gameObject.SetActive(DiamondPigProp.Inst.IsReveal);
        if (DiamondPigProp.Inst.IsReveal)
        {
            DiamondPigBtn.transform.Find("MultiText").GetComponent<MultiText>().text = DiamondPigProp.Inst.CurrentDiamond + "/" + int.Parse(DiamondPigProp.Inst.CurrentShopCoordination.AwardNum);
            DiamondPigBtn.transform.Find("spinePigDMax").gameObject.SetActive(DiamondPigProp.Inst.Schedule >= 1);
            DiamondPigBtn.transform.Find("icon").gameObject.SetActive(DiamondPigProp.Inst.Schedule < 1);
            skeletonAnimation = DiamondPigBtn.transform.Find("spinePigDMax/New SkeletonGraphic").GetComponent<SkeletonGraphic>();

            if (skeletonAnimation != null)
            {
                if (skeletonAnimation.AnimationState.GetCurrent(0) != null)
                {
                    skeletonAnimation.AnimationState.SetAnimation(0, "pigmax", false);
                }

            }
            pDMtime = TimeManager.TimeTime;
            DiamondPigBtn.transform.Find("amount/show").GetComponent<Image>().fillAmount = DiamondPigProp.Inst.Schedule;
            DiamondPigBtn.transform.Find("red").gameObject.SetActive(false);
        }
    }

    float pDMtime;

    /// <summary>
    /// Interval in TimeManager.TimeTime units after which UpdateSpinePigDMaxState restarts the
    /// "pigmax" animation.
    /// </summary>
    float playTime = 3.133f;

    /// <summary>
    /// Assigned in RefreshDiamondPigBtn. UpdateSpinePigDMaxState uses it without a null check, so
    /// the pig must have been refreshed while revealed and full before that path runs.
    /// </summary>
    SkeletonGraphic skeletonAnimation;

    /// <summary>
    /// Replays "pigmax" once per playTime while the pig is revealed and full. If no animation is
    /// current on track 0, nothing is started and the wait begins again.
    /// </summary>
    public void UpdateSpinePigDMaxState()
    {
        if (!DiamondPigProp.Inst.IsReveal || DiamondPigProp.Inst.Schedule < 1) return;
        if (TimeManager.TimeTime - pDMtime >= playTime)
        {
            pDMtime = TimeManager.TimeTime;
            if (skeletonAnimation.AnimationState.GetCurrent(0) != null)
            {
                skeletonAnimation.AnimationState.SetAnimation(0, "pigmax", false);
            }

        }
    }
    #endregion

    #region 成长基金相关
    /// <summary>
    /// Shows the growth-fund button when ShopManager reports list 40 unlocked; its red dot follows
    /// GrowthFundProp.Inst.IsTips.
    /// </summary>
    public void RefreshGrowthBtn()
    {
        GrowthBtn.gameObject.SetActive(ShopManager.Inst.IsUnlockList(40));
        GrowthBtn.transform.Find("red").gameObject.SetActive(GrowthFundProp.Inst.IsTips);
    }
    #endregion
}
