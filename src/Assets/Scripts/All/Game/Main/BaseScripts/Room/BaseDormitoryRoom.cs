/*
 * Runs a dormitory room: people join a queue, are sent to free shower instruments, and on
 * finishing regain health, with a bonus if clean laundry is left. Every frame OnUpdate moves the
 * queue, advances showers, then runs washing machines. The counters peopleNumber, needWashNum and
 * needWashTempNum are shared by the shower and laundry paths and drive the basket visuals and UI
 * laundry display. needWashNum is saved and restored as a string through SetWashMac and
 * GetWashMac.
 */
using System.Collections.Generic;
using UnityEngine;

//基地宿舍
public class BaseDormitoryRoom : BaseRoom
{
    private List<AIHuman> aiQueueList = new List<AIHuman>();//人的排队列表
    /// <summary>
    /// Maps each person now showering to the instrument they hold, so the instrument can be
    /// released when they leave or finish.
    /// </summary>
    private Dictionary<AIHuman, AIInstrument> aiShowDic = new Dictionary<AIHuman, AIInstrument>();//正在淋浴的人
    protected bool isNight;//开始白天ai会自己活动,夜晚呆在宿舍不活动
    /// <summary>
    /// Lazily computed offset for Dislocation; -1 means it has not been computed yet.
    /// </summary>
    private int firstID = -1;
    protected float restoredHealth;//基础回复血量
    private int maxPeopleNumber;
    /// <summary>
    /// Count of dirty laundry waiting for or inside machines, clamped to 0..peopleNumber;
    /// LaundryNum is peopleNumber minus this.
    /// </summary>
    private int needWashNum;//需要洗的
    /// <summary>
    /// People currently showering, counted as dirty laundry in AllNeedWashNum but not yet sent to
    /// machines.
    /// </summary>
    private int needWashTempNum;//洗衣临时
    private float updateNeedWashT;
    private List<AIInstrument> washingMachine = new List<AIInstrument>();//洗衣机
    /// <summary>
    /// Takes the largest buffer 41 value among 1054 instruments as the per-shower bonus, only while
    /// no positive value is set yet.
    /// </summary>
    protected override void OnGetEfficacy(Dictionary<int, float> _dic)
    {
        base.OnGetEfficacy(_dic);
        //这个是设施描述读过来的  每秒回复
        if (restoredHealth <= 0)
        {
            foreach (var item in instrumentList)
            {
                if (item.Unitdescript == 1054)
                {
                    restoredHealth = Mathf.Max(restoredHealth, item.GetMyBufferValue(41));
                }
            }
        }
    }
    /// <summary>
    ///  加人
    /// </summary>
    public override void AddPeopleNumber()
    {
        DebugGame.LogYellow("人数增减异常");
    }
    public override void ReducePeopleNumber()
    {
        DebugGame.LogYellow("人数增减异常");
    }
    public int MaxPeopleNumber { get => maxPeopleNumber; }
    /// <summary>
    /// Adds to the cap rather than replacing it, so repeated calls stack.
    /// </summary>
    public void SetMaxPeopleNumber(int _maxNumber)
    {
        maxPeopleNumber += _maxNumber;
    }
    /// <summary>
    /// _number增加减少多少个
    /// </summary>
    public void ModifyPeopleNumber(int _number, string _other = "")
    {
        // The basket visuals and UI are refreshed right away because LaundryNum depends on
        // peopleNumber.
        peopleNumber += _number;
        ChangeLaundryBasket();
        UIEffectManager.Inst.SetLaundry(isNight, AllNeedWashNum, LaundryNum);
        DebugGame.LogError("人数增减" + _number + "   " + peopleNumber + "  " + isNight + "  " + _other);
    }
    /// <summary>
    /// 小于最大人数
    /// </summary>
    /// <returns></returns>
    public bool IsNotMaxNumberDormitory()
    {
        return PeopleNumber < maxPeopleNumber;
    }
    protected override void OnUpdate()
    {
        base.OnUpdate();
        UpdateAIHuman();
        WashUpdate();
    }
    /// <summary>
    /// 入列
    /// </summary>
    public override byte EnterQueue(AIHuman _ai)
    {
        aiQueueList.Add(_ai);
        // The person is told their queue position, which is the new list length.
        _ai.CallTargetChange(CallState.queue, aiQueueList.Count);//前面多少人排队
        return (byte)aiQueueList.Count;
    }
    private void UpdateAIHuman()
    {
        HumanQueue();            //从排队列表中分配一个人去设施
        HumanShower();            //洗澡脱衣完毕
    }
    /// <summary>
    /// Fills every free 1055 instrument from the head of the queue in one pass, stopping early once
    /// the queue is empty.
    /// </summary>
    private void HumanQueue()
    {
        foreach (var item in instrumentList)
        {
            if (aiQueueList.Count <= 0)
            {
                return;
            }
            //空闲且描述为淋浴间
            if (item.Unitdescript == 1055 && !item.IsOn)
            {
                AIHuman ai = aiQueueList[0];
                ExitQueue(ai);
                aiShowDic.Add(ai, item);
                // The person gets a 1-based slot number from Dislocation rather than the raw
                // instrument ID.
                ai.CallTargetChange(CallState.use, Dislocation(item.Roomenuid));//淋浴设施的方位
                item.WorkStart();
                ai.SetProtect(true);
                // Goes through the setter so the value is clamped and the basket and UI refresh.
                NeedWashTempNum = needWashTempNum + 1;
                // Remaining people are renumbered from 0 after the head leaves.
                for (int i = 0; i < aiQueueList.Count; i++)
                {
                    aiQueueList[i].CallTargetChange(CallState.queue, i);//更新排队前面人数
                }
            }
        }
    }
    public override void ExitQueue(AIHuman _ai)
    {
        aiQueueList.Remove(_ai);
    }
    public void ExitShower(AIHuman _ai)
    {
        if (aiShowDic.ContainsKey(_ai))
        {
            aiShowDic[_ai].WorkEnd();//休息
            aiShowDic.Remove(_ai);
            aiShowDic.Remove(_ai);
        }
    }
    private void HumanShower()
    {
        //keys从dic中遍历出来这样以后  修改dic里的东西  就不会报错了  dic是在变化的 不能遍历的时候改  所以需要一个tempList
        List<AIHuman> tempList = new List<AIHuman>();
        // Keys are copied first because finished showers are removed from the dictionary during
        // the second loop.
        foreach (AIHuman ai in aiShowDic.Keys)
        {
            tempList.Add(ai);
        }
        foreach (var ai in tempList)
        {
            if (ai == null)
            {
                aiShowDic.Remove(ai);
            }
            else
            {
                AIInstrument instrument = aiShowDic[ai];
                if (ai == null)
                {
                    ExitShower(ai);
                }
                else
                {
                    // Shower time only advances after the person has reached the instrument and it
                    // is running.
                    if (ai.IsWalkOut && instrument.IsOn)
                    {
                        // PlayTime 0 marks the first tick, so the progress bar is created once per
                        // shower.
                        if (instrument.PlayTime == 0)
                        {
                            ai.GetTempProgressBar(11, ai.Health * 0.001f, true);
                        }
                        // WorkUpdate returning false is treated as the shower finishing.
                        if (!instrument.WorkUpdate(true))            //洗澡
                        {
                            ai.CallTargetChange(CallState.useEnd, Dislocation(instrument.Roomenuid));//淋浴归还的方位
                            instrument.WorkEnd();
                            instrument.AddHumanAttribute(ai, 0);
                            ai.ChangeWashModel(false);

                            aiShowDic.Remove(ai);
                            float health = instrument.GetMyBufferValue(41);

                            // A clean set is used only if one is left: e.g. 5 people with
                            // needWashNum 2 leave 3 clean, so needWashNum becomes 3 and the bonus
                            // is added.
                            if (LaundryNum > 0)
                            {
                                ChangeWashNum(true);

                                health += restoredHealth;
                            }
                            ai.HealthControl(health, true, true);
                            ai.RecyleTempProgressBar(ai.Health * 0.001f, health, true, true);
                            // The person leaves the temporary dirty count once the shower ends.
                            NeedWashTempNum = needWashTempNum - 1;
                        }
                    }
                }
            }
        }
    }
    //部署
    private int Dislocation(int _id)
    {
        // firstID becomes the smallest 1055 Roomenuid minus one; with IDs 12, 13, 14 it is 11, so
        // ID 13 gives slot 2.
        if (firstID == -1)
        {
            firstID = int.MaxValue;
            foreach (var item in instrumentList)
            {
                if (item.Unitdescript == 1055)
                {
                    firstID = Mathf.Min(item.Roomenuid, firstID);
                }
            }
            firstID -= 1;
        }
        return _id - firstID;
    }
    //************洗衣手推车
    protected int NeedWashTempNum { set { needWashTempNum = Mathf.Clamp(value, 0, peopleNumber); UIEffectManager.Inst.SetLaundry(isNight, AllNeedWashNum, LaundryNum); ChangeLaundryBasket(); } }
    /// <summary>
    /// 总共需要洗衣机数量
    /// </summary>
    protected int AllNeedWashNum { get => needWashNum + needWashTempNum; }
    /// <summary>
    /// 清洗好的衣服
    /// </summary>
    protected int LaundryNum { get => peopleNumber - needWashNum; }

    /// <summary>
    /// Starts up to _num idle 1054 instruments as washing machines, each with a progress bar and a
    /// looping sound keyed by its Roomenuid.
    /// </summary>
    private void GetWashingMac(int _num = 1)
    {
        int nub = 0;
        foreach (var item in instrumentList)
        {
            if (item.Unitdescript == 1054 && !item.IsOn)
            {
                washingMachine.Add(item);
                item.ApplicationProgressBar(new Vector3(-0.53f, 0, 0.85f));
                item.WorkStart();
                // Type 7 picks sound source 9, any other type picks 10.
                SoundSource sound = (SoundSource)(Type == 7 ? 9 : 10);
                SoundManager.Inst.PlayCycleAmbientSound(SoundType.AIInstrument + item.Roomenuid.ToString(), SoundEffect.WashingMachine, sound);
                nub++;
                if (nub >= _num)
                {
                    return;
                }
            }
        }
    }
    public void ChangeWashNum(bool _isAdd)
    {
        needWashNum += _isAdd ? 1 : -1;
        // needWashNum stays within 0..peopleNumber so LaundryNum is never negative.
        needWashNum = Mathf.Clamp(needWashNum, 0, peopleNumber);
        MapManagerProp.Inst.SetDateWashMac();
    }
    private void ChangeLaundryBasket()
    {
        // Each call looks the room body up by ID and shows or hides the clean and dirty basket
        // parts.
        Transform body = MapManager.Inst.body.Find(ID.ToString());
        body.Find("xiyilan_2").gameObject.SetActive(true);
        body.Find("xiyilan_2/clean").gameObject.SetActive(LaundryNum > 0);
        body.Find("xiyilan_2/dirty").gameObject.SetActive(AllNeedWashNum > 0);
    }
    /// <summary>
    /// 洗衣机更新
    /// </summary>
    public void WashUpdate()
    {
        //反序 
        for (int i = washingMachine.Count - 1; i >= 0; i--)
        {
            // The loop runs backwards because finished machines are removed from washingMachine
            // inside it.
            AIInstrument instrument = washingMachine[i];
            // A finished machine returns one clean set, reports task progress, saves map data, and
            // frees the instrument and its sound.
            if (!instrument.WorkUpdate(true))
            {
                ChangeWashNum(false);
                TaskProp.Inst.TaskJudgment(TaskProp.TaskType.type10, 1, 0);
                ActivitySevenDayProp.Inst.TaskJudgment(ActivitySevenDayProp.TaskType.type15, 1, 0);
                MapManagerProp.Inst.WriteMapDateJson();

                instrument.WorkEnd();
                washingMachine.Remove(instrument);
                ChangeLaundryBasket();
                SoundManager.Inst.PauseCycleAmbientSound(SoundType.AIInstrument + instrument.Roomenuid.ToString());
                UIEffectManager.Inst.SetLaundry(isNight, AllNeedWashNum, LaundryNum);
                UIEffectManager.Inst.CreatGetJump(1, instrument.Tran.position + Vector3.up * 3, 1 + "");
            }
        }
        if (TimeManager.TimeTime - updateNeedWashT > 0.5f)
        {
            // Starts only enough new machines to bring the running count up to needWashNum.
            if (needWashNum > washingMachine.Count)
            {
                GetWashingMac(needWashNum - washingMachine.Count);
            }
        }
    }
    public string SetWashMac()
    {
        return needWashNum.ToString();
    }
    public void GetWashMac(string _str)
    {
        // int.Parse throws if the stored text is not a whole number.
        needWashNum = int.Parse(_str);
    }
    public override void CleanHumanList()
    {
        // Shower instruments still held are ended before the mapping is cleared, so none stay
        // marked as on.
        base.CleanHumanList();
        aiQueueList.Clear();
        foreach (var item in aiShowDic)
        {
            item.Value.WorkEnd();
        }
        aiShowDic.Clear();
    }

    public void RoomUnlock()
    {
        // The door objects show open or closed depending on whether the next room type is still
        // locked.
        bool ishave = MapManagerProp.Inst.IsTheTypeNotUnlock(tableDate.Type + 1);
        MapManager.Inst.other.Find(tableDate.Type + "/door1").gameObject.SetActive(ishave);
        MapManager.Inst.other.Find(tableDate.Type + "/door1_up").gameObject.SetActive(!ishave);
        MapManager.Inst.other.Find(tableDate.Type + "/door2").gameObject.SetActive(ishave);
        MapManager.Inst.other.Find(tableDate.Type + "/door2_up").gameObject.SetActive(!ishave);
    }
}
