/*
 * Builds and drives the level-select screen. OnLoad finds each panel under the root transform
 * once, wires the button listeners and fills the zombie atlas grid. OnShow rebuilds the level map
 * from a JSON layout chosen by the current level, then opens the panel the caller asked for.
 * Load_UILevelJson creates level buttons and road segments, and Refresh_levelRoad marks the
 * cleared, current and later stops. The atlas, zombie detail, level info and explore popups are
 * toggled with SetActive, and Switch_InstanceportEffect runs after most toggles so the guide
 * finger on the instance-port button shows only when no covering panel is open.
 */
using System.Collections.Generic;
using CS;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

//关卡主界面模块

public class UILevel : UIBase
{
    public override UILayer Layer { get { return UILayer.Back; } }

    #region 变量
    /// <summary>
    /// ShowState shows mainTab only for main and levelTab only for level, so the value other hides
    /// both tabs.
    /// </summary>
    enum State
    {
        main,
        level,
        other
    }

    Transform mainTab;
    Transform main_content;
    Transform levelTab;
    MultiText level_name;
    MultiText level_dialog;
    /// <summary>
    /// Parents whose children are destroyed and recreated on every show; road child i joins level
    /// child i to level child i + 1.
    /// </summary>
    Transform level_roadPointsT;
    Transform level_levelsT;
    GameObject level_CustomsClearance;
    InputField level_levelJump_test;
    /// <summary>
    /// Re-evaluated on every read, so a number typed into the test jump field changes the map
    /// layout, the info panel title and the level started by GoBtn. An empty field falls back to
    /// the saved level. int.Parse throws FormatException on text that is not an integer.
    /// </summary>
    int mLevel
    {
        get
        {
            if (level_levelJump_test.text != "")
                return int.Parse(level_levelJump_test.text);
            return CheckpointProp.Inst.GetLevel;
        }
    }
    /// <summary>
    /// Level info popup; Switch_InstanceportEffect reads its activeSelf, so it must be hidden
    /// before that call to let the guide finger return.
    /// </summary>
    Transform levelInfo_T;
    MultiText levelInfo_title;
    Image levelInfo_titleIcon;
    MultiText levelInfo_des1;
    MultiText levelInfo_des2;
    MultiText levelInfo_rewardTitle;
    MultiText levelInfo_reward1Value;
    MultiText levelInfo_reward2Value;
    MultiText levelInfo_reward3Value;
    Image levelInfo_reward3Icon;

    Transform zombieTab;
    Transform zombie_content;
    Transform zombieDetailTab;
    Transform zombieD_main;
    Transform zimbieD_main2;

    Button zombieD_rightbtn;
    Button zombieD_leftbtn;

    Transform exploreTab;
    Transform exploreTab_main;
    MultiText explore_title;
    Button explore_moppingBtn;
    Button explore_enterBtn;
    Transform exploreTab_ad;
    MultiText explore_ad_text;
    MultiText explore_ad_timer;
    Button explore_ad_adBtn;
    MultiText explore_ad_adBtnText;
    MultiText explore_restTime;
    Transform exploreTab_SP;
    MultiText exploreTab_SP_Describe;
    Transform exploreTab_SP_Content;
    Button exploreTab_SP_UpBtn;

    /// <summary>
    /// Zombie IDs that get no atlas cell and are stepped over by the left and right detail buttons.
    /// </summary>
    List<int> _wasteId = new List<int> { 4, 8, 9, 11, 12 };
    /// <summary>
    /// ID shown in the detail panel; Click_SingleZombie sets it and Click_SwitchZombie steps from
    /// it.
    /// </summary>
    int curZombieId;
    #endregion

    #region 生命周期

    /// <summary>
    /// Every lookup is by hierarchy path, so a renamed or moved child makes Find return null and
    /// the chained GetComponent call throw NullReferenceException during load.
    /// </summary>
    protected override void OnLoad()
    {

        mainTab = transform.Find("MainTab");
        main_content = mainTab.Find("main/Viewport/Content");
        #region 主城
        // Theme 0 opens the level map; theme 1 goes to the explore flow through Click_themeBtn.
        mainTab.Find("main/Viewport/Content/levelTheme (0)").GetComponent<Button>().onClick.AddListener(() => Click_themeBtn(0));
        mainTab.Find("main/Viewport/Content/levelTheme (0)/name").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(3401);
        mainTab.Find("main/Viewport/Content/levelTheme (0)/des").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(3450);

        mainTab.Find("main/Viewport/Content/levelTheme (1)").GetComponent<Button>().onClick.AddListener(() => Click_themeBtn(1));
        mainTab.Find("main/Viewport/Content/levelTheme (1)/name").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(3402);
        mainTab.Find("main/Viewport/Content/levelTheme (1)/des").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(3451);

        // Theme 2 only receives its label; no click listener is attached to it here.
        mainTab.Find("main/Viewport/Content/levelTheme (2)/name").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(3400);

        #endregion

        #region 关卡
        levelTab = transform.Find("LevelTab");

        level_name = levelTab.Find("dialog/name").GetComponent<MultiText>();
        level_dialog = levelTab.Find("dialog/dialog").GetComponent<MultiText>();

        level_roadPointsT = levelTab.Find("main/roadPoints");
        level_levelsT = levelTab.Find("main/levels");

        // Shown by Load_UILevelJson only when no layout file exists for the current level's group
        // of ten.
        level_CustomsClearance = levelTab.Find("CustomsClearance").gameObject;
        level_CustomsClearance.transform.Find("descriptionText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(10042);
        levelTab.Find("atlasBtn").GetComponent<Button>().onClick.AddListener(() => Click_atlasBtn(true));
        levelTab.Find("backBtn").GetComponent<Button>().onClick.AddListener(Click_backBtn);

        mainTab.gameObject.SetActive(true);
        levelTab.gameObject.SetActive(false);

        // The jump field and its button appear only when GameProp.Inst.IsTest is set; the button
        // opens the info panel for whatever mLevel then reads.
        level_levelJump_test = levelTab.Find("LevelJump").GetComponent<InputField>();
        level_levelJump_test.transform.Find("Button").GetComponent<Button>().onClick.AddListener(() => Click_LevelInfo());
        level_levelJump_test.gameObject.SetActive(GameProp.Inst.IsTest);
        levelInfo_T = levelTab.Find("LevelInfo");
        // The panel is deactivated inside the tween callback before Switch_InstanceportEffect
        // runs, because that method suppresses the finger while levelInfo_T is still active.
        levelInfo_T.Find("back").GetComponent<Button>().onClick.AddListener(() =>
        {
            DoTweenManager.Inst.UITween_flashout(levelInfo_T.GetComponent<RectTransform>(), () =>
            {
                levelInfo_T.gameObject.SetActive(false);
                Switch_InstanceportEffect(true);
            });
        });
        levelInfo_title = levelInfo_T.Find("title/name").GetComponent<MultiText>();
        levelInfo_des1 = levelInfo_T.Find("main/des1").GetComponent<MultiText>();
        levelInfo_des2 = levelInfo_T.Find("main/des2").GetComponent<MultiText>();
        levelInfo_rewardTitle = levelInfo_T.Find("main/reward/title").GetComponent<MultiText>();
        // Starts the checkpoint for mLevel, then hides the panel without restoring the guide
        // finger.
        levelInfo_T.Find("main/GoBtn").GetComponent<Button>().onClick.AddListener(() => { Click_EnterCheckpoint(mLevel); levelInfo_T.gameObject.SetActive(false); });
        levelInfo_T.Find("main/GoBtn/text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(3911);

        // Same subtree as levelInfo_T, addressed from levelTab; slots 2 and 3 are toggled through
        // their parent objects in Click_LevelInfo.
        levelInfo_reward1Value = levelTab.Find("LevelInfo/main/reward/rewards/1/value").GetComponent<MultiText>();
        levelInfo_reward2Value = levelTab.Find("LevelInfo/main/reward/rewards/2/value").GetComponent<MultiText>();
        levelInfo_reward3Value = levelTab.Find("LevelInfo/main/reward/rewards/3/value").GetComponent<MultiText>();
        levelInfo_reward3Icon = levelTab.Find("LevelInfo/main/reward/rewards/3/icon").GetComponent<Image>();
        levelInfo_T.gameObject.SetActive(false);
        #endregion

        #region 尸鬼图鉴
        zombieTab = transform.Find("ZombieTab");
        zombieTab.Find("title/back/title").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(5500);
        zombie_content = zombieTab.Find("Scroll View/Viewport/Content");
        zombieTab.Find("exitBtn").GetComponent<Button>().onClick.AddListener(
            () =>
            {
                DoTweenManager.Inst.UITween_flashout(zombieTab.GetComponent<RectTransform>(), () =>
                { zombieTab.gameObject.SetActive(false); Switch_InstanceportEffect(true); });
            });

        // Looks up every ID from 1 to dataCount inclusive, skipping _wasteId. The grid is built
        // only once, here, so discovery state is read at load and not on later shows.
        for (int i = 1; i <= TZombiemanReader.dataCount; ++i)
        {
            if (_wasteId.Contains(i))
                continue;
            GameObject obj = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_ui_part, "zombieObj");
            TZombieman zombieMan = TZombiemanReader.Lookup(i);
            obj.name = i.ToString();
            obj.transform.SetParent(zombie_content, false);

            int type = zombieMan.Type;
            // The cell background sprite is named by zombie type, for example type 2 gives
            // "btn_level_2".
            obj.transform.Find("bg").GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_uilevel, "btn_level_" + type);

            // Types below 1 skip the discovery check, so their question mark, icon, name and boss
            // children keep the prefab's defaults and the button keeps its default interactable
            // state.
            if (type >= 1)
            {
                bool isNotFound = AIManager.Inst.IsNotFoundZombie(i);
                obj.transform.Find("questionmark").gameObject.SetActive(isNotFound);
                obj.transform.Find("icon").gameObject.SetActive(!isNotFound);
                obj.transform.Find("name").gameObject.SetActive(!isNotFound);
                obj.GetComponent<Button>().interactable = !isNotFound;

                // 加入 boss标签
                obj.transform.Find("boss").gameObject.SetActive(!isNotFound && type == 2);
            }
            DebugGame.Log("check uilevel Zombies " + zombieMan.Icon + " : " + i.ToString());
            // Icon is stored as text and parsed to an int index into the Zombies sprite set.
            obj.transform.Find("icon").GetComponent<Image>().sprite = UIProp.Inst.GetSprites(SpritesType.Zombies, int.Parse(zombieMan.Icon));
            obj.transform.Find("name").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(zombieMan.Name);
            // zombieMan is declared inside the loop body, so each lambda captures its own record
            // and opens the matching ID.
            obj.GetComponent<Button>().onClick.AddListener(() => Click_SingleZombie(zombieMan.ID));
        }
        zombieTab.gameObject.SetActive(false);
        #endregion

        #region 尸鬼详情
        zombieDetailTab = transform.Find("ZombieDetailTab");
        // Closing the detail panel leaves the atlas open beneath it, so the finger is not restored
        // here.
        zombieDetailTab.Find("back").GetComponent<Button>().onClick.AddListener(
                () => DoTweenManager.Inst.UITween_flashout(zombieDetailTab.GetComponent<RectTransform>(), () => { zombieDetailTab.gameObject.SetActive(false); }));
        zombieDetailTab.Find("tip").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(10003);
        zombieD_rightbtn = zombieDetailTab.Find("rightBtn").GetComponent<Button>();
        zombieD_leftbtn = zombieDetailTab.Find("leftBtn").GetComponent<Button>();
        // Both buttons step through discovered IDs with wraparound; see Click_SwitchZombie.
        zombieD_leftbtn.onClick.AddListener(() => Click_SwitchZombie(false));
        zombieD_rightbtn.onClick.AddListener(() => Click_SwitchZombie(true));
        zombieDetailTab.gameObject.SetActive(false);
        #endregion

        #region 探索
        exploreTab = transform.Find("ExploreTab_Main");
        explore_title = exploreTab.transform.Find("Title").GetComponent<MultiText>();
        exploreTab.transform.Find("closeBtn").GetComponent<Button>().onClick.AddListener(() => { exploreTab.gameObject.SetActive(false); });
        exploreTab_main = exploreTab.Find("main");
        // The pass button opens the sweep preview, and the confirm button tries to enter
        // exploration.
        explore_moppingBtn = exploreTab_main.Find("PassButton").GetComponent<Button>();
        explore_moppingBtn.onClick.AddListener(() => Click_ExploreTabSP());
        explore_enterBtn = exploreTab_main.Find("ConFirmButton").GetComponent<Button>();
        explore_enterBtn.onClick.AddListener(Click_EnterExplore);
        explore_restTime = exploreTab_main.Find("exploreRestTime").GetComponent<MultiText>();
        explore_title.text = "Explore";
        exploreTab.gameObject.SetActive(false);

        exploreTab_ad = transform.Find("ExploreTab_Ad");
        exploreTab_ad.Find("tabBack/Title").GetComponent<MultiText>();
        exploreTab_ad.Find("AdBtn/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(406);
        explore_ad_adBtn = exploreTab_ad.Find("AdBtn").GetComponent<Button>();
        // The purchase call receives a callback that hides the ad panel and calls
        // Click_EnterExplore again, which re-checks the remaining tries before starting.
        explore_ad_adBtn.onClick.AddListener(() => { DateHandle.Inst.NumberExplorationPurchases(() => { exploreTab_ad.gameObject.SetActive(false); Click_EnterExplore(); }); });
        exploreTab_ad.Find("CancelBtn").GetComponent<Button>().onClick.AddListener(() => exploreTab_ad.gameObject.SetActive(false));
        exploreTab_ad.Find("back").GetComponent<Button>().onClick.AddListener(() => exploreTab_ad.gameObject.SetActive(false));
        exploreTab_ad.Find("CancelBtn/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(407);

        exploreTab_SP = transform.Find("ExploreTab_Sweeping");
        exploreTab_SP.Find("back").GetComponent<Button>().onClick.AddListener(() => exploreTab_SP.gameObject.SetActive(false));
        exploreTab_SP.Find("tabBack/Title").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(8508);
        exploreTab_SP_Describe = exploreTab_SP.Find("describe").GetComponent<MultiText>();
        exploreTab_SP.Find("reward/MultiText").GetComponent<MultiText>();
        exploreTab_SP_Content = exploreTab_SP.Find("reward/Scroll View/Viewport/Content");
        exploreTab_SP_UpBtn = exploreTab_SP.Find("UpBtn").GetComponent<Button>();
        // Sweeping first checks remaining tries through ClickMakeClearSweep.
        exploreTab_SP_UpBtn.onClick.AddListener(ClickMakeClearSweep);
        exploreTab_SP.Find("UpBtn/Text").GetComponent<MultiText>();
        exploreTab_SP.Find("UpBtn").GetComponent<Button>();
        exploreTab_SP.Find("CancelBtn").GetComponent<Button>().onClick.AddListener(() => exploreTab_SP.gameObject.SetActive(false));
        exploreTab_SP.Find("CancelBtn/Text").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(407);
        #endregion

        // The gate reads CheckpointProp.Inst.Level, not mLevel, so the test jump field does not
        // open this entry. When a sub-package download is needed, the download tag is switched and
        // OpenInstance is passed as the continuation to the tips prompt, which is followed by a
        // UITIPS window.
        transform.Find("LevelTab/instancePortBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            if (CheckpointProp.Inst.Level >= 9)
            {
                SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
                if (SubcontractDownProp.Inst.IsNeedDown(SubcontractDownProp.TagEnum.instanceport))
                {
                    SubcontractDownProp.Inst.ChangeDownTag(SubcontractDownProp.TagEnum.tempcamp);
                    SubcontractDownProp.Inst.OpenTips(() => { OpenInstance(); });
                    UIManager.Show<UITIPS>(new object[] { new UITIPSMessage(SoundEffect.ButtonClick, SoundEffect.ButtonClick) });
                }
                else
                {
                    OpenInstance();
                }
            }
            else
            {
                //副本入口暂未开放
                SDKManager.inst.BuryThePoint(1067);
                // Below the gate, a hint is built from language entry 10007 formatted with 8 and
                // posted as a HintMessageEvent instead of opening the instance screen.
                GlobalNotifier.Notify(EventProp.HintMessageEvent.Name, new EventProp.HintMessageEvent(1, PublicFunction.ReplaceSwap(string.Format(UIMainProp.Inst.GetLanguage(10007), 8))));
            }

        });
    }
    /// <summary>
    /// Opens the instance-port screen, records a tracking point and hides the guide finger behind
    /// it.
    /// </summary>
    private void OpenInstance()
    {
        UIManager.Show<UIInstancePort>();
        SDKManager.inst.BuryThePoint(1068);
        Switch_InstanceportEffect(false);
    }
    protected override void OnFixedUpdate()
    {
    }

    /// <summary>
    /// Subscribes Notify_Refresh to UILevelEvent; OnHide detaches the same handler.
    /// </summary>
    protected override void OnAttach(object[] paramObjects)
    {
        base.OnAttach(paramObjects);
        GlobalNotifier.Attach(EventProp.UILevelEvent.Name, Notify_Refresh);
    }
    /// <summary>
    /// Order matters: the screen first resets to the main tab and closes the atlas, then rebuilds
    /// the map, so CustomsClearance is already set when the Click_OpenLevelInfo case checks it.
    /// Click_themeBtn(0) near the end switches to the level tab in every case, whatever parameter
    /// was passed.
    /// </summary>
    protected override void OnShow(object[] paramObjects)
    {
        GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event(4, 4));
        UIMainProp.Inst.OnClickButton(true);
        ShowState(State.main);
        Click_atlasBtn(false);
        Load_UILevelJson();
        if (paramObjects.Length > 0 && paramObjects[0] != null)
        {
            // The first parameter is turned into text and parsed as an int, then compared with
            // UIMainProp.ButtonStateType values; values not listed are ignored.
            switch (int.Parse(paramObjects[0].ToString()))
            {
                case (int)UIMainProp.ButtonStateType.Click_OpenUILevel:
                    ShowState(State.level);
                    break;
                case (int)UIMainProp.ButtonStateType.Click_OpenLevelInfo:
                    ShowState(State.level);
                    // The info popup opens only when a layout for the current group was found,
                    // meaning the clearance panel is inactive.
                    if (!level_CustomsClearance.activeSelf)
                    {
                        Click_LevelInfo();
                    }
                    break;
            }
        }
        Click_themeBtn(0);
        // The red dot needs both isTips and IsCouldEnter; the close overlay shows whenever entry
        // is not allowed.
        var iscouldenter = InstancePortProp.Inst.IsCouldEnter;
        transform.Find("LevelTab/instancePortBtn/red").gameObject.SetActive(InstancePortProp.Inst.isTips & iscouldenter);
        transform.Find("LevelTab/instancePortBtn/close").gameObject.SetActive(!iscouldenter);
        Switch_InstanceportEffect(true);
    }

    /// <summary>
    /// Picks the layout for the current level's group of ten, rebuilds the buttons and roads from
    /// it and then lets Refresh_levelRoad mark progress. When the group's file is absent, it falls
    /// back to the highest lower index that exists and sets isBL, which shows the clearance panel.
    /// </summary>
    void Load_UILevelJson()
    {
        int jsonNum = 0;
        // Levels 1 to 10 map to file 0 and 11 to 20 to file 1; for example mLevel 23 gives
        // floor(22 / 10.0) = 2, so "uilevelJson2".
        jsonNum = (int)System.Math.Floor((mLevel - 1) / 10.0d);
        string jsonStr = "";
        bool isBL = false;

        if (!GameProp.Inst.IsABHaveText(ABProjectEnum.resource_json, "uilevelJson" + jsonNum))
        {
            isBL = true;
            // Walks down from jsonNum - 1 and stops at the first layout file that exists.
            for (int i = jsonNum - 1; i >= 0; --i)
            {
                if (GameProp.Inst.IsABHaveText(ABProjectEnum.resource_json, "uilevelJson" + i))
                {
                    jsonStr = GameProp.Inst.ABGetText(ABProjectEnum.resource_json, "uilevelJson" + i);
                    break;
                }
            }
        }
        else
        {
            jsonStr = GameProp.Inst.ABGetText(ABProjectEnum.resource_json, "uilevelJson" + jsonNum);
        }

        // JsonUtility fills Json_UILevel, whose LevelBtnPoss list holds the anchored position of
        // each level button.
        Json_UILevel uI_LevelJson = JsonUtility.FromJson<Json_UILevel>(jsonStr);

        // DestroyImmediate is used because the road loop below reads level_levelsT.childCount and
        // GetChild(i). With Destroy, the old children would remain until the end of the frame and
        // be counted alongside the new ones.
        for (int i = level_levelsT.childCount - 1; i >= 0; --i)
        {
            GameObject.DestroyImmediate(level_levelsT.GetChild(i).gameObject);
        }

        for (int i = level_roadPointsT.childCount - 1; i >= 0; --i)
        {
            GameObject.DestroyImmediate(level_roadPointsT.GetChild(i).gameObject);
        }
        for (int i = 0; i < uI_LevelJson.LevelBtnPoss.Count; ++i)
        {
            GameObject levelObj = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_ui_parts_level, "levelBtn");
            levelObj.name = i.ToString();
            levelObj.transform.SetParent(level_levelsT, false);
            // This interactable flag is overwritten by Refresh_levelRoad, which enables only the
            // current stop.
            levelObj.GetComponent<Button>().interactable = i == mLevel - 1;
            // Every button opens the info panel for mLevel, not for its own index.
            levelObj.GetComponent<Button>().onClick.AddListener(() => Click_LevelInfo());
            levelObj.GetComponent<RectTransform>().anchoredPosition = uI_LevelJson.LevelBtnPoss[i];
        }
        // n buttons give n - 1 road segments, each starting at button i and stretched to button i
        // + 1.
        for (int i = 0; i < level_levelsT.childCount - 1; ++i)
        {
            GameObject levelRoad = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_ui_parts_level, "roadPoints");
            levelRoad.name = i.ToString();
            levelRoad.transform.SetParent(level_roadPointsT, false);
            levelRoad.transform.position = level_levelsT.GetChild(i).position;
            var a = level_levelsT.GetChild(i).GetComponent<RectTransform>().anchoredPosition;
            var b = level_levelsT.GetChild(i + 1).GetComponent<RectTransform>().anchoredPosition;
            float distance = (a - b).magnitude;
            Vector3 direction = b - a;
            // Vector3.Angle is unsigned, from 0 to 180, and is measured against the road's right
            // axis before any rotation is set. The sign is flipped when the next stop is lower.
            // Example: a = (0,0), b = (100,100) gives length about 141.4 and 45°; b = (100,-100)
            // gives -45°.
            float angle = Vector3.Angle(levelRoad.transform.right, direction);

            if (b.y < a.y)
            {
                angle = -angle;
            }

            // Length follows the stop distance, and the thickness is fixed at 12.
            levelRoad.GetComponent<RectTransform>().sizeDelta = new Vector2(distance, 12);
            levelRoad.transform.rotation = Quaternion.Euler(new Vector3(0, 0, angle));

        }

        level_CustomsClearance.SetActive(isBL);

        Refresh_levelRoad(isBL);
    }
    /// <summary>计算矢量夹角</summary>
    /// <param name="v1">看向这个向量</param>
    /// <param name="v2">转向这个向量</param>
    /// <param name="n">分界面向量</param>
    /// <returns>有符号的夹角</returns>
    public static float AngleSigned(Vector3 v1, Vector3 v2, Vector3 n)
    {
        // Atan2 of the cross product's component along n over the dot product gives the angle from
        // v1 to v2 in -180..180. Example: v1 = right, v2 = up, n = forward gives Cross = (0,0,1),
        // Dot = 0, so atan2(1,0) = 90.
        return Mathf.Atan2(Vector3.Dot(n, Vector3.Cross(v1, v2)), Vector3.Dot(v1, v2)) * Mathf.Rad2Deg;
    }
    /// <summary>
    /// tips is the 1-based position of the current level inside its group of ten, and multiples of
    /// ten give 10. Example: mLevel 23 gives tips 3, so buttons 0 and 1 show the cleared icon,
    /// button 2 is current, and roads 0 and 1 are visible. On the fallback layout, tips is mLevel
    /// itself.
    /// </summary>
    void Refresh_levelRoad(bool _isBL)
    {
        DebugGame.Log("check mLevel" + mLevel);
        int tips = mLevel % 10;
        if (tips == 0) tips = 10;
        if (_isBL)
        {
            tips = mLevel;
        }

        for (int i = 0; i < level_levelsT.childCount; i++)
        {
            // The checkpoint ID for button i is mLevel - tips + 1 + i, so the current button (i =
            // tips - 1) reads mLevel. For mLevel 23, button 0 reads checkpoint 21.
            Checkpoint checkpoint = CheckpointReader.Lookup(mLevel + (i - tips) + 1);
            // The current button shows icon 2 for a normal checkpoint and icon 3 when ISBoos is 1.
            // Buttons after it show neither.
            level_levelsT.GetChild(i).Find("icons/2").gameObject.SetActive(i == tips - 1 && checkpoint.ISBoos == 0);
            level_levelsT.GetChild(i).Find("icons/1").gameObject.SetActive(i < tips - 1);
            level_levelsT.GetChild(i).Find("icons/3").gameObject.SetActive(i == tips - 1 && checkpoint.ISBoos == 1);

            level_levelsT.GetChild(i).Find("icons/Currentlevel").gameObject.SetActive(i == tips - 1);
            level_levelsT.GetChild(i).GetComponent<Button>().interactable = i == tips - 1;
        }

        for (int i = 0; i < level_roadPointsT.childCount; i++)
        {
            if (i < tips - 1)
                level_roadPointsT.GetChild(i).gameObject.SetActive(true);
            else
                level_roadPointsT.GetChild(i).gameObject.SetActive(false);
        }
        // Name and dialog keys advance by one per ten levels using integer division; mLevel 23
        // reads entries 3502 and 3602.
        level_name.text = UIMainProp.Inst.GetLanguage(3500 + mLevel / 10);
        level_dialog.text = PublicFunction.ReplaceSwap(UIMainProp.Inst.GetLanguage(3600 + mLevel / 10));
    }

    /// <summary>
    /// Starts the checkpoint, then clears the collected statistics.
    /// </summary>
    void Click_EnterCheckpoint(int _id)
    {
        DebugGame.Log("进入关卡" + _id);
        CheckpointManager.Inst.Start(_id);
        StatisticManager.Inst.ClearData();
    }

    /// <summary>
    /// Clearing the jump field makes the next mLevel read fall back to the saved level. The popups
    /// are hidden so the next show starts from a closed state.
    /// </summary>
    protected override void OnHide()
    {
        UIMainProp.Inst.OnClickButton(false);
        level_levelJump_test.text = "";
        exploreTab.gameObject.SetActive(false);
        levelInfo_T.gameObject.SetActive(false);
        zombieTab.gameObject.SetActive(false);
        zombieDetailTab.gameObject.SetActive(false);
        GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event(EventProp.Refresh_UIMain2Event.State.Close, true));
        GlobalNotifier.Detach(EventProp.UILevelEvent.Name, Notify_Refresh);
    }

    #endregion

    /// <summary>
    /// Theme 0 shows the level map and posts a Close event with false. Any other ID opens
    /// exploration only when the player owns a hero; otherwise a fixed hint string is shown.
    /// </summary>
    void Click_themeBtn(int _id)
    {
        DebugGame.Log(_id);
        if (_id == 0)
        {
            ShowState(State.level);
            GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event(EventProp.Refresh_UIMain2Event.State.Close, false));
        }
        else
        {
            if (CardManage.Inst.IsThereHero)
            {
                Click_OpenExploreTab();
            }
            else
            {
                UIMainProp.Inst.ShowHintText("*****");
            }
        }
    }

    /// <summary>
    /// _state 0 shows the main explore panel and recomputes its buttons. _state 2 shows the main
    /// panel with the ad overlay and leaves the button states as they were. Any other value shows
    /// only the panel root. Enter is allowed while LayerNumber is below ExploreReader.dataCount,
    /// and sweep only from layer 2 upward.
    /// </summary>
    public void Click_OpenExploreTab(int _state = 0)
    {
        exploreTab.Find("main/Image/MessageText").GetComponent<MultiText>().text = ExploreProp.Inst.LayerNumber + "_Explore Level";
        exploreTab_main.gameObject.SetActive(_state == 0 || _state == 2);
        exploreTab_ad.gameObject.SetActive(_state == 2);
        exploreTab.gameObject.SetActive(true);
        // The rest-time label always shows a denominator of 1, for example "RestTime:0/1".
        explore_restTime.text = "RestTime:" + ExploreProp.Inst.ExploreRestTime + "/1";
        if (_state == 0)
        {
            explore_enterBtn.interactable = ExploreProp.Inst.LayerNumber < ExploreReader.dataCount;
            explore_moppingBtn.interactable = ExploreProp.Inst.LayerNumber > 1;
        }
    }
    /// <summary>查看剩余次数是否充足并进入探索</summary>
    public void Click_EnterExplore()
    {
        // Check_RestTime has already opened the ad overlay when this returns.
        if (!Check_RestTime()) return;

        DebugGame.Log("进入探索界面");

        // With no owned attribute heroes, nothing starts and no message is shown.
        if (CardManage.Inst.GetAttributeHeroPossessList().Count > 0)
        {
            ExploreManager.Inst.Start();
        }
    }
    /// <summary>查看剩余次数是否充足</summary>
    private bool Check_RestTime()
    {
        // Besides answering, this opens the explore panel in state 2 (with the ad overlay) when no
        // tries remain.
        if (ExploreProp.Inst.ExploreRestTime < 1)
        {
            Click_OpenExploreTab(2);
            return false;
        }
        return true;
    }

    public void Click_QuickPass()
    {
        if (!Check_RestTime()) return;
        int _moneyDuration;
        // The quick-explore props come back with the money duration as an out value; both are
        // handed to Refresh_ExploreAward.
        List<Props_Prop> _props = FunctionalPropManager.Inst.Get_QuickExploreProps(out _moneyDuration);
        DebugGame.Log("check explore _props " + _props.Count);
        Refresh_ExploreAward(_props, _moneyDuration);
        // Reopens the explore panel in state 0 so its buttons reflect the new layer, then closes
        // the sweep preview.
        Click_OpenExploreTab();
        exploreTab_SP.gameObject.SetActive(false);
    }

    public void Click_ExploreTabSP()
    {
        // Children are removed in reverse so indexes stay valid. Destroy is deferred, but nothing
        // below reads childCount, so the new items can be added in the same frame.
        for (int i = exploreTab_SP_Content.childCount - 1; i >= 0; i--)
        {
            GameObject.Destroy(exploreTab_SP_Content.GetChild(i).gameObject);
        }

        int text = 8511;
        exploreTab_SP_Describe.text = UIMainProp.Inst.GetLanguage(text);
        List<PresentationRewards> list = FunctionalPropManager.Inst.GetListRewards();
        for (int i = 0; i < list.Count; i++)
        {
            PresentationRewards presentationRewards = list[i];
            GameObject gameObject = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_ui_part, "ExploreSweeping");
            string text2 = "";
            string p = "";
            ABProjectEnum aType = ABProjectEnum.resource_ui_attributeicon;
            // Types 1 and 2 use a rarity frame, "bg_common_frame_0" + (rarity + 2); rarity 1 gives
            // "bg_common_frame_03". Only type 2 also sets an icon, taken from the functional-prop
            // bundle by id. Types 3 and 4 use fixed attribute icons "10" and "24" with frames 03
            // and 04.
            switch (presentationRewards.type)
            {
                case 1:
                case 2:
                    text2 = "bg_common_frame_0" + (presentationRewards.rarity + 2).ToString();
                    if (presentationRewards.type == 2)
                    {
                        aType = ABProjectEnum.resource_ui_functionalprop;
                        p = presentationRewards.id + "";
                    }
                    break;
                case 3:
                    p = "10";
                    text2 = "bg_common_frame_03";
                    break;
                case 4:
                    p = "24";
                    text2 = "bg_common_frame_04";
                    break;
                default:
                    break;
            }

            // Type 1 leaves p empty, so the prefab's icon sprite is kept.
            if (p != "")
            {
                gameObject.transform.Find("icon").GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(aType, p);
            }
            gameObject.transform.Find("value").GetComponent<MultiText>().text = presentationRewards.numebr + "";
            gameObject.transform.Find("frame").GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_raritybg, text2);
            // SetParent without false keeps the world transform, so localScale is reset to one
            // afterwards to undo the parent's scale.
            gameObject.transform.SetParent(exploreTab_SP_Content);
            gameObject.transform.transform.localScale = Vector3.one;
        }
        exploreTab_SP.gameObject.SetActive(true);
    }

    /// <summary>
    /// With no tries left, the purchase flow runs and calls Click_QuickPass as its callback.
    /// Otherwise the sweep runs at once, and Click_QuickPass checks the remaining tries again.
    /// </summary>
    public void ClickMakeClearSweep()
    {
        if (ExploreProp.Inst.ExploreRestTime < 1)
        {
            DateHandle.Inst.NumberExplorationPurchases(Click_QuickPass);
            return;
        }
        Click_QuickPass();
    }

    /// <summary>刷新奖励视图</summary>
    private void Refresh_ExploreAward(List<Props_Prop> _props, int _moneyDuration)
    {
    }

    /// <summary> 领取奖励 </summary>
    private void Click_GetExploreAward()
    {
        // Closes the explore panel and posts an Open state to the main screen.
        exploreTab.gameObject.SetActive(false);
        GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event(EventProp.Refresh_UIMain2Event.State.Open));
    }

    /// <summary>
    /// 返回主界面
    /// </summary>
    void Click_backBtn()
    {
        // Returns to the theme list and posts a Close event with true, the same event OnHide
        // sends.
        ShowState(State.main);
        GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event(EventProp.Refresh_UIMain2Event.State.Close, true));
    }

    void ShowState(State _state)
    {
        mainTab.gameObject.SetActive(_state == State.main);
        levelTab.gameObject.SetActive(_state == State.level);
    }

    /// <summary>
    /// The flash tween runs even when closing, and OnShow calls this with false. The finger is
    /// switched opposite to the atlas, and Switch_InstanceportEffect also checks activeSelf after
    /// the SetActive call.
    /// </summary>
    void Click_atlasBtn(bool _isOpen)
    {
        DoTweenManager.Inst.UITween_flash(zombieTab.GetComponent<RectTransform>());
        zombieTab.gameObject.SetActive(_isOpen);
        Switch_InstanceportEffect(!_isOpen);
    }

    /// <summary>
    /// The title uses mLevel, but the feature text and rewards come from CheckpointProp.Inst's
    /// current checkpoint, so a jumped level shows the saved level's details. A feature ID of 0
    /// uses entry 3801 instead of a table lookup.
    /// </summary>
    void Click_LevelInfo()
    {
        levelInfo_title.text = UIMainProp.Inst.GetLanguage(3403) + " " + mLevel;

        levelInfo_des1.text = UIMainProp.Inst.GetLanguage(3700);
        int featruesId = int.Parse(CheckpointProp.Inst.Checkpoint.Property);
        levelInfo_des2.text = UIMainProp.Inst.GetLanguage(featruesId == 0 ? 3801 : CheckpointFeaturesReader.Lookup(featruesId).Describe);
        levelInfo_rewardTitle.text = UIMainProp.Inst.GetLanguage(751);
        CheckpointProp.LevelRewards goldInfo = CheckpointProp.Inst.GetCurLevelReward(0);
        CheckpointProp.LevelRewards extraInfo = CheckpointProp.Inst.GetCurLevelReward(1);
        // Gold is formatted with "f0", so no decimals are shown.
        levelInfo_reward1Value.text = goldInfo.Number.ToString("f0");
        levelInfo_reward2Value.text = extraInfo.Number.ToString();
        levelInfo_reward3Value.text = extraInfo.Number.ToString();
        // Slots 2 and 3 both get the extra amount as text, but at most one is visible: none when
        // the amount is 0 or less, slot 2 when the extra type is 2, otherwise slot 3.
        if (extraInfo.Number <= 0)
        {
            levelInfo_reward2Value.transform.parent.gameObject.SetActive(false);
            levelInfo_reward3Value.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            if (extraInfo.Type == 2)
            {
                levelInfo_reward2Value.transform.parent.gameObject.SetActive(true);
                levelInfo_reward3Value.transform.parent.gameObject.SetActive(false);
            }
            else
            {
                levelInfo_reward2Value.transform.parent.gameObject.SetActive(false);
                levelInfo_reward3Value.transform.parent.gameObject.SetActive(true);
            }
        }

        DoTweenManager.Inst.UITween_flash(levelInfo_T.GetComponent<RectTransform>());
        levelInfo_T.gameObject.SetActive(true);
        Switch_InstanceportEffect(false);
    }

    /// <summary>
    /// A Type 2 zombie uses the main2 layout and any other type uses main; _t is picked by
    /// appending "2" to the name. The three attributes are turned into 1 to 7 bar cells by
    /// GetCellNum, with HP as type 0, attack as type 1 and speed as type 2. Stepping between
    /// zombies passes _istween false so the panel does not replay its flash.
    /// </summary>
    void Click_SingleZombie(int _id, bool _istween = true)
    {
        curZombieId = _id;
        TZombieman tZombieman = TZombiemanReader.Lookup(_id);
        DebugGame.Log("check Click_SingleZombie " + _id + ":" + UIMainProp.Inst.GetLanguage(tZombieman.Name));
        bool _isBOSS = tZombieman.Type == 2;
        zombieDetailTab.Find("main").gameObject.SetActive(!_isBOSS);
        zombieDetailTab.Find("main2").gameObject.SetActive(_isBOSS);
        Transform _t = zombieDetailTab.Find("main" + (_isBOSS ? "2" : ""));
        _t.Find("paint").GetComponent<Image>().sprite = UIProp.Inst.GetSprites(SpritesType.Zombies, int.Parse(tZombieman.Icon));
        _t.Find("name").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(tZombieman.Name);
        _t.Find("attr/hp/name").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(5501);
        _t.Find("attr/vel/name").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(5502);
        _t.Find("attr/str/name").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(5503);
        Refresh_ZombieValue(_t.Find("attr/hp/value"), GetCellNum(0, tZombieman.HP));
        Refresh_ZombieValue(_t.Find("attr/vel/value"), GetCellNum(2, tZombieman.Speed));
        Refresh_ZombieValue(_t.Find("attr/str/value"), GetCellNum(1, tZombieman.Atk));
        _t.Find("attr/intro").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(5504);
        _t.Find("attr/des").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(int.Parse(tZombieman.Features));
        _t.Find("des").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguage(tZombieman.Introduce);

        if (_istween)
            DoTweenManager.Inst.UITween_flash(zombieDetailTab.GetComponent<RectTransform>());
        zombieDetailTab.gameObject.SetActive(true);
    }

    /// <summary>
    /// Steps one ID in the chosen direction, then keeps stepping past _wasteId entries and
    /// undiscovered zombies, wrapping from dataCount to 1 or from 0 to dataCount. The loop stops if
    /// it returns to the starting ID, so with one discovered zombie the view stays put. Example:
    /// from 3 going right, 4 is in _wasteId, so 5 is shown if it is discovered.
    /// </summary>
    void Click_SwitchZombie(bool _isRight)
    {
        int _trashID = curZombieId;
        if (_isRight)
        {
            ++curZombieId;
            while (_wasteId.Contains(curZombieId) || AIManager.Inst.IsNotFoundZombie_(curZombieId))
            {
                ++curZombieId;
                if (curZombieId > TZombiemanReader.dataCount)
                {
                    curZombieId = 1;
                }
                if (_trashID == curZombieId)
                    break;
            }
        }
        else
        {
            --curZombieId;
            while (_wasteId.Contains(curZombieId) || AIManager.Inst.IsNotFoundZombie_(curZombieId))
            {
                --curZombieId;
                if (curZombieId <= 0)
                {
                    curZombieId = TZombiemanReader.dataCount;
                }
                if (_trashID == curZombieId)
                    break;
            }
        }
        Click_SingleZombie(curZombieId, false);
    }

    /// <summary>
    /// Events of other types are ignored. Refresh reopens the explore panel in state 0 even if it
    /// was closed. Refresh2 sets the instance-port red dot from isTips alone, without the
    /// IsCouldEnter check OnShow applies.
    /// </summary>
    void Notify_Refresh(NotifyEvent notifyEvent)
    {
        var t = notifyEvent as EventProp.UILevelEvent;
        if (t != null)
            switch (t.state)
            {
                case EventProp.UILevelEvent.State.Refresh:
                    Click_OpenExploreTab();
                    break;
                case EventProp.UILevelEvent.State.Refresh2:
                    transform.Find("LevelTab/instancePortBtn/red").gameObject.SetActive(InstancePortProp.Inst.isTips);
                    break;
            }

    }

    #region 属性图计算
    // 数值的倍数值范围，以及单元格数量
    private int cell_min = 1;
    private int cell_max = 7;
    private float hp_min = 150f;
    private float hp_max = 7300f;
    private float str_min = 4f;
    private float str_max = 30f;
    private float vel_min = 0.4f;
    private float vel_max = 3.50f;
    /// <summary>
    /// Values are placed on a log2 scale between each attribute's min and max, clamped, then scaled
    /// to 1..7 and truncated. Example for HP: log2(150) ≈ 7.23 and log2(7300) ≈ 12.83; a value of
    /// 1046 has log2 ≈ 10.03, giving ratio 0.5 and Lerp 4, so 4 cells. Because of truncation, 7
    /// cells appear only at the max or above, and values at or below the min give 1.
    /// </summary>
    private int GetCellNum(int _type, float _value)
    {
        float min = 0, max = 0;
        switch (_type)
        {
            case 0:
                min = hp_min;
                max = hp_max;
                break;
            case 1:
                min = str_min;
                max = str_max;
                break;
            case 2:
                min = vel_min;
                max = vel_max;
                break;
        }
        float start = Mathf.Log(min, 2);
        float end = Mathf.Log(max, 2);
        var ratio = Mathf.Clamp((Mathf.Clamp(Mathf.Log(_value, 2), start, end) - start) / (end - start), 0, 1);
        return (int)Mathf.Lerp(cell_min, cell_max, ratio);
    }

    /// <summary>
    /// Enables the first _cellNum children and disables the rest; if there are fewer children than
    /// _cellNum, all are shown.
    /// </summary>
    void Refresh_ZombieValue(Transform _t, int _cellNum)
    {
        for (int i = 0; i < _t.childCount; i++)
        {
            _t.GetChild(i).gameObject.SetActive(i < _cellNum);
        }
    }
    #endregion

    /// <summary>
    /// 副本入口引导特效显示
    /// </summary>
    private void Switch_InstanceportEffect(bool _ischange)
    {
        // The finger needs no info panel and no atlas open, _ischange true, guide timeline 38 not
        // yet passed, and CheckpointProp.Inst.Level at least 9, the same gate the instance-port
        // button uses.
        var isneedobj = !levelInfo_T.gameObject.activeSelf && !zombieTab.gameObject.activeSelf;
        transform.Find("LevelTab/instancePortBtn/Uefinger").gameObject.SetActive(isneedobj & _ischange && !GuideProp.Inst.Check_Timeline(38) && CheckpointProp.Inst.Level >= 9);
        DebugGame.Log("check uilevel Switch_InstanceportEffect " + GuideProp.Inst.Check_Timeline(38));
    }
}
