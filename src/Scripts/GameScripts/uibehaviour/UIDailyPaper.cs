/*
 * Shows a two-tab panel: a daily paper page filled from DailyPaperManager's list of strings, and a
 * log page with three collapsible sections for today, yesterday and the day before, built from the
 * manager's three LogData objects. OnLoad caches child transforms and wires buttons, and OnShow
 * rebuilds both pages and opens the log tab. OnAttach and OnHide add and remove the two
 * GlobalNotifier handlers, which rebuild the pages or append single entries while the panel is up.
 * Each log entry is a prefab instance put at the top of its section. Random-event entries can be
 * clicked to hide the panel and mark the matching AIHuman with a floating marker that opens
 * UIDailyRandomEvent.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIDailyPaper : UIBase
{
    public override UILayer Layer => UILayer.Message;

    private Transform Main;
    private Transform DailyPaperTran;
    private Transform DailyPaperMainContent;
    private Transform DailyPaperTitle_Today;
    private Transform LogTran;
    private Transform LogContent;
    private Transform LogMain_Today;
    private Transform LogMain_TodayTitle;
    private Transform LogMain_TodayContent;
    private Transform LogMain_Yesterday;
    private Transform LogMain_YesterdayTitle;
    private Transform LogMain_YesterdayContent;
    private Transform LogMain_TDBYesterday;
    private Transform LogMain_TDBYesterdayTitle;
    private Transform LogMain_TDBYesterdayContent;

    private GameObject OrdinaryInFoItem;
    private GameObject RandomEventItem;

    private Button DailyPaperButton;
    private Button LogButton;

    private Dictionary<string, Transform> RandomEventDic = new Dictionary<string, Transform>();
    protected override void OnLoad()
    {
        base.OnLoad();
        // Hiding through UIManager leads to OnHide, which detaches the notifier handlers.
        transform.Find("back").GetComponent<Button>().onClick.AddListener(delegate
        {
            UIManager.Hide<UIDailyPaper>();
        });

        Main = transform.Find("Main");
        DailyPaperTran = Main.Find("DailyPaper");
        // All lookups use fixed child paths; if a child is missing, Find returns null and the
        // chained GetComponent call throws.
        DailyPaperMainContent = DailyPaperTran.Find("Main/Scroll View/Viewport/Content");
        DailyPaperTitle_Today = DailyPaperTran.Find("Main/Today");
        DailyPaperTitle_Today.Find("MultiText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(8908);

        LogTran = Main.Find("Log");
        LogContent = LogTran.Find("Main/Scroll View/Viewport/Content");
        LogMain_Today = LogContent.Find("Today");
        LogMain_TodayTitle = LogMain_Today.Find("Title");
        LogMain_TodayTitle.Find("MultiText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(8902);
        LogMain_TodayContent = LogMain_Today.Find("Content");
        // Each title button toggles only its own section; the delegate reads the fields at click
        // time, after they have been assigned here.
        LogMain_TodayTitle.GetComponent<Button>().onClick.AddListener(delegate
        {
            ExpansionLogIofo(LogMain_TodayTitle, LogMain_TodayContent);
        });

        LogMain_Yesterday = LogContent.Find("Yesterday");
        LogMain_YesterdayTitle = LogMain_Yesterday.Find("Title");
        LogMain_YesterdayTitle.Find("MultiText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(8903);
        LogMain_YesterdayContent = LogMain_Yesterday.Find("Content");
        LogMain_YesterdayTitle.GetComponent<Button>().onClick.AddListener(delegate
        {
            ExpansionLogIofo(LogMain_YesterdayTitle, LogMain_YesterdayContent);
        });

        LogMain_TDBYesterday = LogContent.Find("TDBYesterday");
        LogMain_TDBYesterdayTitle = LogMain_TDBYesterday.Find("Title");
        LogMain_TDBYesterdayTitle.Find("MultiText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(8904);
        LogMain_TDBYesterdayContent = LogMain_TDBYesterday.Find("Content");
        LogMain_TDBYesterdayTitle.GetComponent<Button>().onClick.AddListener(delegate
        {
            ExpansionLogIofo(LogMain_TDBYesterdayTitle, LogMain_TDBYesterdayContent);
        });

        DailyPaperButton = Main.Find("DailyPaperButton").GetComponent<Button>();
        // Open and Exit get the same label because only one of the two is visible at a time,
        // depending on which tab is active.
        DailyPaperButton.transform.Find("Exit/MultiText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(8906);
        DailyPaperButton.transform.Find("Open/MultiText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(8906);
        DailyPaperButton.onClick.AddListener(OpenDaily);
        LogButton = Main.Find("LogButton").GetComponent<Button>();
        LogButton.transform.Find("Exit/MultiText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(8905);
        LogButton.transform.Find("Open/MultiText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(8905);
        LogButton.onClick.AddListener(OpenLog);
    }
    protected override void OnShow(object[] paramObjects)
    {
        // Paired with OnClickButton(false) in OnHide.
        UIMainProp.Inst.OnClickButton(true);
        base.OnShow(paramObjects);
        RandomEventDic.Clear();
        StartDailyPaperInfo();
        StartLogInfo();

        // The log tab is always the first one shown, whichever tab was selected when the panel was
        // last hidden.
        OpenLog();

        // Setting y to 0 puts the rebuilt log list back at its top position instead of where the
        // previous scroll left it.
        Vector3 pos = LogContent.GetComponent<RectTransform>().localPosition;
        LogContent.GetComponent<RectTransform>().localPosition = new Vector3(pos.x, 0, pos.z);

        // The red dot follows NewDaily, which OpenDaily clears.
        DailyPaperButton.transform.Find("red").gameObject.SetActive(DailyPaperManager.Inst.NewDaily);
    }
    protected override void OnAttach(object[] paramObjects)
    {
        base.OnAttach(paramObjects);

        // These handlers live only between OnAttach and OnHide, so a hidden panel does not rebuild
        // its content; OnHide must detach the same delegates.
        GlobalNotifier.Attach(EventProp.NewLogItem.Name, NewLogItems);
        
        GlobalNotifier.Attach(EventProp.RefreshDailyPaperDay.Name, RefreshDailyPaperInfo);
    }
    protected override void OnFixedUpdate()
    {
        
        base.OnFixedUpdate();
    }
    protected override void OnHide()
    {
        

        GlobalNotifier.Detach(EventProp.NewLogItem.Name, NewLogItems);
        GlobalNotifier.Detach(EventProp.RefreshDailyPaperDay.Name, RefreshDailyPaperInfo);
        UIMainProp.Inst.OnClickButton(false);
        base.OnHide();
    }

    /// <summary>
    /// Rebuilds both pages after a day change but leaves the current tab as it is.
    /// </summary>
    private void RefreshDailyPaperInfo(NotifyEvent obj)
    {
        StartDailyPaperInfo();
        StartLogInfo();
    }

    private void OpenDaily()
    {
        // The flag is cleared only on the first open after new daily data arrives, and a
        // RefreshResEvent is broadcast after the change.
        if (DailyPaperManager.Inst.NewDaily)
        {
            DailyPaperManager.Inst.NewDaily = false;

            GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(29));
            DailyPaperButton.transform.Find("red").gameObject.SetActive(DailyPaperManager.Inst.NewDaily);
        }

        Main.Find("Bg/TitleText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(8907);

        // The visible Open child marks the active tab and Exit marks the other one; OpenLog sets
        // the same objects with the roles swapped.
        DailyPaperButton.transform.Find("Open").gameObject.SetActive(true);
        DailyPaperButton.transform.Find("Exit").gameObject.SetActive(false);
        DailyPaperTran.gameObject.SetActive(true);
        LogButton.transform.Find("Open").gameObject.SetActive(false);
        LogButton.transform.Find("Exit").gameObject.SetActive(true);
        LogTran.gameObject.SetActive(false);

        SDKManager.inst.BuryThePoint(761);
    }


    #region ½­±¨
    private void StartDailyPaperInfo()
    {
        SetDailyPaperItemInfo(DailyPaperMainContent, DailyPaperTitle_Today, DailyPaperManager.Inst.DailyDatas);
    }


    /// <summary>
    /// Writes entry i into the child named "Text" + (i+1); for example, three strings fill Text1,
    /// Text2 and Text3. With a null or empty list, both the content and its title are hidden.
    /// </summary>
    private void SetDailyPaperItemInfo(Transform dpItem, Transform title, List<string> _datas)
    {
        if (_datas != null && _datas.Count > 0)
        {
            dpItem.gameObject.SetActive(true);
            title.gameObject.SetActive(true);
            // Every TextN up to the list length must exist under dpItem. Text children past the
            // list length are not touched and keep what they showed before.
            for (int i = 0; i < _datas.Count; i++)
            {
                dpItem.Find("Text" + (i + 1).ToString()).GetComponent<MultiText>().text = _datas[i];
            }
        }
        else
        {
            dpItem.gameObject.SetActive(false);
            title.gameObject.SetActive(false);
        }
    }
    #endregion

    #region ÈÕÖ¾
    private void OpenLog()
    {
        Main.Find("Bg/TitleText").GetComponent<MultiText>().text = UIMainProp.Inst.GetLanguageStr(8901);

        DailyPaperButton.transform.Find("Open").gameObject.SetActive(false);
        DailyPaperButton.transform.Find("Exit").gameObject.SetActive(true);
        DailyPaperTran.gameObject.SetActive(false);
        LogButton.transform.Find("Open").gameObject.SetActive(true);
        LogButton.transform.Find("Exit").gameObject.SetActive(false);
        LogTran.gameObject.SetActive(true);
    }

    //ÈÕÖ¾
    private void StartLogInfo()
    {
        SetLogInfo(LogMain_TodayContent, LogMain_Today, DailyPaperManager.Inst.TLogData);
        SetLogInfo(LogMain_YesterdayContent, LogMain_Yesterday, DailyPaperManager.Inst.TDLogData);
        SetLogInfo(LogMain_TDBYesterdayContent, LogMain_TDBYesterday, DailyPaperManager.Inst.TDDYLogData);
    }

    /// <summary>
    /// Clears the section and rebuilds it, and hides the whole day section when it has no entries.
    /// Destroy takes effect at the end of the frame, so the backward loop over childCount sees a
    /// stable count.
    /// </summary>
    private void SetLogInfo(Transform content, Transform itemTran, LogData logData)
    {
        for (int i = content.childCount - 1; i >= 0; i--)
        {
            Destroy(content.GetChild(i).gameObject);
        }

        if (logData != null && logData.logItemDatas != null && logData.logItemDatas.Count > 0)
        {
            // Each entry is inserted as first sibling, so display order is reversed: entries [a,
            // b, c] appear as c, b, a, with the newest on top.
            for (int i = 0; i < logData.logItemDatas.Count; i++)
            {
                LogItemData data = logData.logItemDatas[i];
                GenerateLogMessage(data, content);
            }
            itemTran.gameObject.SetActive(true);
        }
        else
        {
            itemTran.gameObject.SetActive(false);
        }
    }

    private void NewLogItems(NotifyEvent obj)
    {
        // 0 ¹Ø±Õ³¤¸æÊ±£¬Í¨¸æÉ¾³ýÄÚÈÝ£¬ÖØÐÂ¼ÓÔØ
        // Ä¬ÈÏ1 ÏÔÊ¾ÈÕÖ¾ÄÚÈÝ
        EventProp.NewLogItem nE = obj as EventProp.NewLogItem;
        // Type 0 rebuilds both pages; type 1 adds nE.data to today's section. Any other value does
        // nothing.
        switch (nE.type)
        {
            case 0:
                StartDailyPaperInfo();
                StartLogInfo();
                break;
            case 1:
                // Only the section is activated, not its Content, so a collapsed today section
                // stays collapsed after the entry is added.
                if (!LogMain_Today.gameObject.activeSelf)
                {
                    LogMain_Today.gameObject.SetActive(true);
                }
                GenerateLogMessage(nE.data, LogMain_TodayContent);
                break;
        }
    }

    private void GenerateLogMessage(LogItemData data, Transform content)
    {
        string str_prefab = data.isRandomEventItem == true ? "RandomEventItem" : "OrdinaryInFoItem";
        GameObject go = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_ui_part, str_prefab, true);
        go.transform.SetParent(content);
        // SetParent keeps world transforms by default, which can change localScale under a scaled
        // canvas, so the scale is reset to one.
        go.transform.localScale = Vector3.one;
        SetLogItemInfo(go.transform, data);

        go.transform.SetAsFirstSibling();

        // content.parent is the day section (for example LogMain_Today), so this shows a section
        // that was hidden for having no entries once its first entry arrives.
        if (!content.parent.gameObject.activeSelf)
        {
            content.parent.gameObject.SetActive(true);
        }
    }

    private void SetLogItemInfo(Transform item, LogItemData data)
    {
        if (item != null && data != null)
        {
            // The description is filled lazily; the field is read right after this call, so the
            // manager call is relied on to set it.
            if (string.IsNullOrEmpty(data.description))
            {
                DailyPaperManager.Inst.GetLogItemDescription(data);
            }
            item.Find("description").GetComponent<MultiText>().text = data.description;

            if (data.isRandomEventItem)
            {
                // Completed events stay listed but cannot be clicked and show no jump or prompt
                // markers.
                item.GetComponent<Button>().interactable = !data.isComplete;
                item.Find("description/jump").gameObject.SetActive(!data.isComplete);
                item.Find("description/prompt").gameObject.SetActive(!data.isComplete);
                // Clearing first makes sure one click calls one handler, even if this instance
                // already had a listener.
                item.GetComponent<Button>().onClick.RemoveAllListeners();
                item.GetComponent<Button>().onClick.AddListener(delegate { LogRandomEventClick(data); });
                DailyPaperManager.Inst.GetLogRandomEventKey(data);
            }
        }
    }

    private void LogRandomEventClick(LogItemData _data)
    {
        // The first human whose NameID matches the entry is used; ai stays null if none matches.
        List<AIHuman> human = AIManager.Inst.GetAllHuman;
        AIHuman ai = null;
        for (int i = 0; i < human.Count; i++)
        {
            if(human[i].NameID == _data.nameId)
            {
                ai = human[i];
                break;
            }
        }

        if (ai != null && !ai.IsExit)
        {
            // A human with ID 1 who is working cannot be sent to. A tip is shown and the daily
            // paper stays open.
            if (ai.ID == 1 && ai.State == EmployeeActivityEnum.Work)
            {
                UITIPSMessage uIConfirm = new UITIPSMessage(UIMainProp.Inst.GetLanguage(404), UIMainProp.Inst.GetLanguage(10022), null, null, true, SoundEffect.ButtonClick, SoundEffect.ButtonClick);
                UIManager.Show<UITIPS>(uIConfirm);
                return;
            }

            // The panel is hidden before the marker is set up, so the marker is seen over the
            // scene.
            UIManager.Hide<UIDailyPaper>();

            Transform fly = UIProp.Inst.GetVertex(30, ai.Tran, 3);
            Debug.Log(ai.ID.ToString());

            fly.Find("GameObject/Image").GetComponent<Button>().onClick.RemoveAllListeners();
            // Clicking the marker ends following and opens the event panel with both the log entry
            // and the human it belongs to.
            fly.Find("GameObject/Image").GetComponent<Button>().onClick.AddListener(delegate
            {
                SoundManager.Inst.PlayButton(SoundEffect.ButtonClick);
                
                AIManager.Inst.StopFollowTarget();
                UIManager.Show<UIDailyRandomEvent>(_data, ai);
            });
            fly.Find("Bg/Name").GetComponent<MultiText>().text = ai.Name;
            DailyPaperRandomEvent data = DailyPaperRandomEventReader.Lookup(_data.eventID);
            fly.Find("Bg/Icon").GetComponent<Image>().sprite = DailyPaperManager.Inst.GetSprite_AttrIconWithType(data.Type);

            MultiText value = fly.Find("Bg/Number").GetComponent<MultiText>();
            string str = "";
            // Shows the stat picked by the event type as a truncated tenth. For example, Mood 857
            // gives 85.7, which is cast to 85 and shown as "85%". Types other than 1–4 leave the
            // text empty.
            switch (data.Type)
            {
                case 1:
                    str = ((int)(ai.Mood * 0.1f)).ToString() + "%";
                    break;
                case 2:
                    str = ((int)(ai.FeedDegree * 0.1f)).ToString() + "%";
                    break;
                case 3:
                    str = ((int)(ai.Health * 0.1f)).ToString() + "%";
                    break;
                case 4:
                    str = ((int)(ai.Fitness * 0.1f)).ToString() + "%";
                    break;
            }
            value.text = str;

            // Registers the human and the marker with AIManager; the marker's click handler calls
            // StopFollowTarget to end it.
            AIManager.Inst.SetTargetAI(ai, fly.gameObject);
        }
        else
        {
            UITIPSMessage uIConfirm = new UITIPSMessage(UIMainProp.Inst.GetLanguage(404), UIMainProp.Inst.GetLanguage(10023), null, null, true, SoundEffect.ButtonClick, SoundEffect.ButtonClick);
            UIManager.Show<UITIPS>(uIConfirm);
        }
    }
    #endregion

    /// <summary>
    /// Uses UpImage's current state as the switch. If it is active, it is hidden, DownImage is
    /// shown and the content collapses; the next click reverses all three.
    /// </summary>
    public void ExpansionLogIofo(Transform title, Transform content)
    {
        Component up = title.Find("MultiText/UpImage");
        Transform down = title.Find("MultiText/DownImage");

        bool active = up.gameObject.activeSelf;
        up.gameObject.SetActive(!active);
        down.gameObject.SetActive(active);
        content.gameObject.SetActive(!active);
    }
}
