/*
 * A debug and test panel on the network UI layer whose buttons grant cards, chips, props, money
 * and heroes, show colony and resource figures, and control pause, time scale, logging, sound,
 * camera move distance and a full data wipe. OnLoad calls LoadCard and then wires the rest, so
 * every listener is attached once when the panel loads, never in OnShow. The only state kept here
 * is the toggle flags isPause, isShow and isDebug and the input field references. Several handlers
 * write Time.timeScale, so whichever runs last decides game speed.
 */
using CS;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class UITest : UIBase
{
    /// <summary>
    /// Input references cached by LoadCard so the click lambdas read the current text at click
    /// time.
    /// </summary>
    InputField InputField_CardID;
    InputField InputField_CardNumber;
    InputField InputField_ChipID;
    InputField InputField_ChipNumber;
    public override UILayer Layer => UILayer.Net;
    /// <summary>
    /// Toggle flags for the pause and attribute buttons; both start false, so the first click
    /// pauses or shows.
    /// </summary>
    bool isPause;
    bool isShow;
    #region 卡牌
    /// <summary>
    /// Despite the name, this wires the card, chip, data wipe, close, open, pause and attribute
    /// buttons.
    /// </summary>
    private void LoadCard()
    {
        InputField_CardID = transform.Find("allBg/CardTestBg/InputField_CardID").GetComponent<InputField>();
        InputField_CardNumber = transform.Find("allBg/CardTestBg/InputField_CardNumber").GetComponent<InputField>();
        transform.Find("allBg/CardTestBg/Button").GetComponent<Button>().onClick.AddListener(() =>
        {
            // int.Parse throws on empty or non-numeric text, so both fields must hold whole
            // numbers before clicking.
            CardManage.Inst.GetHeroInSerive(int.Parse(InputField_CardID.text), int.Parse(InputField_CardNumber.text), -1);
        });
        #endregion
        #region 芯片
        //芯片功能
        InputField_ChipID = transform.Find("allBg/ChipTestBg/InputField_ChipID").GetComponent<InputField>();
        InputField_ChipNumber = transform.Find("allBg/ChipTestBg/InputField_ChipNumber").GetComponent<InputField>();
        transform.Find("allBg/ChipTestBg/Button").GetComponent<Button>().onClick.AddListener(() =>
        {
            // A null result means no chip with this id is owned yet, which picks the total below.
            ChipProp.ChipObject result = ChipProp.Inst.GetChipObjWithId(int.Parse(InputField_ChipID.text));
            TChipData obj = new TChipData();
            obj.id = int.Parse(InputField_ChipID.text);
            // Total is the owned count plus the entered amount; for example owning 3 and entering
            // 2 gives totalNum 5 and currentNum 2, and with none owned it is just 2.
            obj.totalNum = result == null ? int.Parse(InputField_ChipNumber.text) : result.Num + int.Parse(InputField_ChipNumber.text);
            obj.currentNum = int.Parse(InputField_ChipNumber.text);
            // Reuses the normal chip reward callback with a one item list, so the grant flows
            // through the usual chip handling.
            ChipProp.Inst.Callback_ObtainChip(new List<TChipData>() { obj }, 0, 0);
        });
        #endregion

        transform.Find("allBg/clearBtu").GetComponent<Button>().onClick.AddListener(() =>
        {
            // Data is cleared and the app quits only inside the callback, after the cancellation
            // call completes.
            DateHandle.Inst.GetUserCancellation(() =>
            {
                ReadWrite.Inst.ClearAll();
                Application.Quit();
            });

        });
        //关闭
        transform.Find("allBg/closeBtu").GetComponent<Button>().onClick.AddListener(() =>
        {
            // Close undoes the open button's state, returns to the home UI, refreshes the main UI
            // and restores normal speed.
            UIMainProp.Inst.OnClickButton(false);

            transform.Find("allBg").gameObject.SetActive(false);
            UIManager.Home();
            GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event(4, 2));
            // Resets speed to 1 even if the pause button had set it to 0.
            Time.timeScale = 1;
        });

        // Opening the panel refills the account and stats text each time, so the figures are
        // current on every open.
        transform.Find("testBtu").GetComponent<Button>().onClick.AddListener(() =>
        {
            UIMainProp.Inst.OnClickButton(true);
            GetComponent<Text>("allBg/accountText").text = "账号:" + DateHandle.Inst.dataAccount;
            transform.Find("allBg").gameObject.SetActive(true);

            DebugGame.LogError("check"+ transform.Find("allBg/warehouse").GetComponent<MultiText>());
            // Rooms 4 and 5 are cast with as and null-conditional access, so a missing or non
            // QuestTeamRoom adds empty text instead of throwing.
            transform.Find("allBg/warehouse").GetComponent<MultiText>().text = "仓库转化效率获取有点麻烦，等后续吧："
            + (MapManagerProp.Inst.GetRoom(4) as QuestTeamRoom)?.ResourcesOnce + "/" + (MapManagerProp.Inst.GetRoom(5) as QuestTeamRoom)?.ResourcesOnce;
            transform.Find("allBg/explore").GetComponent<MultiText>().text = "探索队一次获得资源："
            + (MapManagerProp.Inst.GetRoom(4) as QuestTeamRoom)?.ResourcesOnce + "/" + (MapManagerProp.Inst.GetRoom(5) as QuestTeamRoom)?.ResourcesOnce;
           
            transform.Find("allBg/exploreResources").GetComponent<MultiText>().text = "现存探索临时资源：" + MapManagerProp.Inst.GetMapProcessedResources();
            transform.Find("allBg/campInfo").GetComponent<Text>().text = "清洁度" + MapManagerProp.Inst.GetHealth()
                + "\n心情" + AIManager.Inst.Mood
                + "\n健康" + AIManager.Inst.Fitness
                + "\n饱食度" + AIManager.Inst.Fitness;
           
        });

        transform.Find("pauseBtu").GetComponent<Button>().onClick.AddListener(() =>
        {
            // Each click flips the flag, swaps the label and sets speed to 0 or 1 to match.
            isPause = !isPause;
            transform.Find("pauseBtu/Text").GetComponent<Text>().text = isPause ? "运行" : "暂停";
            Time.timeScale = isPause ? 0 : 1;
        });

        transform.Find("showBtu").GetComponent<Button>().onClick.AddListener(() =>
        {
            isShow = !isShow;
            transform.Find("showBtu/Text").GetComponent<Text>().text = isShow ? "关闭属性" : "显示属性";
            UIEffectManager.Inst.ShowAtt(isShow);
        });
    }
    /// <summary>
    /// Starts true, so the first click of the debug button turns logging off in MainProp.
    /// </summary>
    private bool isDebug = true;
    protected override void OnLoad()
    {
        LoadCard();
        transform.Find("allBg/debugBtu").GetComponent<Button>().onClick.AddListener(() =>
        {
            isDebug = !isDebug;
            MainProp.Inst.IS_DEBUG = isDebug;
            transform.Find("allBg/debugBtu/Text").GetComponent<Text>().text = isDebug ? "关闭打印" : "开启打印";
        });


        transform.Find("allBg/adBtu").GetComponent<Button>().onClick.AddListener(() =>
        {
          SDKManager.inst.ShowVideoAD(delegate { Debug.Log("播放成功"); });
        });


        transform.Find("allBg/moneyBtu").GetComponent<Button>().onClick.AddListener(() =>
        {
            // One click adds a fixed ten million resources through the map manager.
            MapManagerProp.Inst.ControlMapResources(10000000, true, true);
        });
        transform.Find("allBg/propBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            string result = transform.Find("allBg/propBtn/InputField").GetComponent<InputField>().text;
            string result2 = transform.Find("allBg/propBtn/InputField (1)").GetComponent<InputField>().text;
            // Either field empty logs an error and stops before any parsing.
            if (result == "" || result2 == "")
            {
                DebugGame.LogError("输入错误参数");
                return;
            }

            // The first field is a comma list of prop ids and the second one value shared by all;
            // "3,20,7" with "5" adds (3,5) and (7,5) because 20 is outside 1 to 15.
            string[] num = result.Split(',');
            int id2 = int.Parse(result2);
            List<Props_Prop> propList = new List<Props_Prop>();
            for (int i=0;i< num.Length;i++)
            {
                int id = int.Parse(num[i]);
                if (id >= 1 && id <= 15)
                {
                    propList.Add(new Props_Prop(id, id2));
                }
            }
            FunctionalPropManager.Inst.Add_Props(propList);
        });
        transform.Find("allBg/unlockHeroBtu").GetComponent<Button>().onClick.AddListener(() =>
        {
            // The loop is inclusive of dataCount, so card ids are taken as running from 1 to
            // dataCount, and each gets 5.
            for (int id = 1; id <= TCardReader.dataCount; id++)
            { 
                CardManage.Inst.GetHeroInSerive(id, 5, -1);
            }
        });


        // Hidden after wiring; Transform.Find still reaches inactive children, so later lookups
        // under allBg keep working.
        transform.Find("allBg").gameObject.SetActive(false);

        transform.Find("allBg/statisticBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            UIManager.Show<UIStatistic>();
        });

        transform.Find("allBg/manNumBtu").GetComponent<Button>().onClick.AddListener(() =>
        {
            string numstr = "";
            // Collects worker counts for job types 1 to 8 into one space separated line.
            for (int i = 1; i <= 8; i++)
            {
                numstr += "  " + AIManager.Inst.GetWorkHumanNumber(i);
            }
            DebugGame.Log("总人数  " + AIManager.Inst.HumanNum + "\n白班人数：" + MapManagerProp.Inst.GetDayDormitoryRoom().PeopleNumber + "  夜班人数：" + MapManagerProp.Inst.GetNightDormitoryRoom().PeopleNumber+"\n各职业人数 "+numstr);
        });
        transform.Find("allBg/waterNumBtu").GetComponent<Button>().onClick.AddListener(() =>
        {
            string result = "";
            result += "获得总水量" + MapManagerProp.Inst.WaterMax() + "   当前水量" + MapManagerProp.Inst.GetWater();
            DebugGame.Log("总水量  " + MapManagerProp.Inst.GetRemainingWater() + result);
        });
        transform.Find("allBg/elecNumBtu").GetComponent<Button>().onClick.AddListener(() =>
        {
            string result = "";
            result += "获得总电量" + MapManagerProp.Inst.ElectrictyMax() + "   当前电量" + MapManagerProp.Inst.GetElectricty();
            DebugGame.Log("总电量  " + MapManagerProp.Inst.GetRemainingElectricty() + result);
        });

        transform.Find("allBg/SoundEffect").GetComponent<Button>().onClick.AddListener(() =>
        {
            SoundManager.Inst.IsSoundEffectClick();
        });


        transform.Find("allBg/Music").GetComponent<Button>().onClick.AddListener(() =>
        {
            SoundManager.Inst.IsMusicClick();
        });
        InputField _move = transform.Find("allBg/moveBtn/InputField").GetComponent<InputField>();
        // Runs on every edit, so float.Parse sees partial text such as an empty field as the user
        // types.
        _move.onValueChanged.AddListener((_t) =>
        {
            DebugGame.Log(_move.text);
            CameraManager.Inst.ChangeMoveDis(float.Parse(_move.text));
        });
        // The time scale slider is optional and wired only when present; its value goes straight
        // to Time.timeScale.
        if (transform.Find("allBg/timescale") != null)
            transform.Find("allBg/timescale").GetComponent<Slider>().onValueChanged.AddListener(ChangeTime);
    }


    protected override void OnShow(params object[] paramObjects)
    {
        base.OnShow(paramObjects);
    }


    private void ChangeTime(float _t)
    {
        Time.timeScale = _t;
    }

}
