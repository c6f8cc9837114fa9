/*
 * Runs the dining room's meal cycle. Cooks hold work instruments and add meal values to mealList.
 * Queued employees are paired with a free delivery cook. Each takes one meal into mealListTemp,
 * which it leaves when that employee finishes eating at a seat. OnUpdate drives both sides every
 * frame, queue/get/eat first and stove work second. disMealNum counts meals handed out but not yet
 * picked up. The meal lists are also saved to and restored from a comma-separated string.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DiningRoom : BaseRoom
{
    #region 效果
    protected float foodHealth;//提供食物健康值
    protected float reduceProductionTime;//减少食品生产时间
    protected float mealTime;//用餐耗时
    /// <summary>
    /// Scales the configured pick-up time by the dining card effect, e.g. mealTime 4 with an effect
    /// of 0.25 gives 4 * 0.75 = 3 seconds.
    /// </summary>
    protected float MealTime
    {
        get
        {
            return mealTime * (1 - CardManage.Inst.GetMapEffect(CardMapEffectEnum.dining));
        }
    }
    protected override void OnGetEfficacy(Dictionary<int, float> _dic)
    {
        base.OnGetEfficacy(_dic);
        // Seat capacity is rebuilt from scratch: each seat instrument adds 8 places, so three seat
        // instruments give 24. If several food instruments exist, the last one in instrumentList
        // sets mealTime.
        maxEatDot = 0;
        foreach (AIInstrument item in instrumentList)
        {
            switch (item.Unitdescript)
            {
                case (int)CustomUnitdescriptEnum.食物:
                    mealTime = item.GetMyBufferValue((int)BufferEnum.用餐时间);
                    break;
                case (int)CustomUnitdescriptEnum.就坐:
                    maxEatDot += 8;
                    break;
                default:
                    break;
            }
        }
        foreach (KeyValuePair<int, float> item in _dic)
        {
            switch (item.Key)
            {
                case (int)BufferEnum.供餐时提供食物健康值:
                    // Both bonuses are summed into their existing values over the dictionary
                    // entries rather than assigned.
                    foodHealth += item.Value;
                    break;
                case (int)BufferEnum.减少食品生产时间:
                    reduceProductionTime += item.Value;
                    break;
                default:
                    break;
            }
        }
    }
    #endregion

    #region 餐数
    /// <summary>
    /// Each float is a meal's value. It comes from the stove's per-meal buffer and is later passed
    /// to FeedDegreeControl when the meal is eaten.
    /// </summary>
    private List<float> mealList = new List<float>();//已经制作的餐数
    private int disMealNum;//已分配给员工、尚未领走的餐数
    /// <summary>
    /// 从数据中转换初始餐数
    /// </summary>
    /// <param name="_num"></param>
    public void StartMeals(float _num)
    {
        // Seeds the list only when the saved attribute marks the start state; the
        // SetDateMeals(false) call follows the seeding.
        if (MapManagerProp.Inst.GetAttribute().mealsQueue == OtherStr.start.ToString())
        {
            DebugGame.LogError("初始转换11份餐");
            for (int i = 0; i < 11; i++)
            {
                mealList.Add(_num);
            }
            MapManagerProp.Inst.SetDateMeals(false);
        }
    }
    /// <summary>
    /// 目前餐数量
    /// </summary>
    public int MealNums
    {
        get
        {
            // Counts both ready meals and meals already promised to an employee on the way to pick
            // up, so capacity checks see the promised ones too.
            return mealList.Count + disMealNum;
        }
    }
    /// <summary>
    /// 重置餐数
    /// </summary>
    /// <param name="_isStart">是否清空全部</param>
    private void ResetMeals(bool _isStart)
    {
        // With false, meals taken but not eaten go back into mealList instead of being lost. With
        // true, both lists are emptied before a load.
        if (_isStart)
        {
            mealList.Clear();
            mealListTemp.Clear();
            return;
        }
        foreach (float item in mealListTemp)
        {
            mealList.Add(item);
        }
        mealListTemp.Clear();
    }
    /// <summary>
    /// 餐数转换为存档字符串
    /// </summary>
    /// <returns></returns>
    public string SetMealList()
    {
        // Also pushes the current count to the UI each time the save string is built.
        UIEffectManager.Inst.SetMeal(MealNums);
        string _str = "";
        foreach (float item in mealList)
        {
            // Every value is followed by a comma, so [5, 5] becomes "5,5,".
            _str = _str + item.ToString() + ",";
        }
        // Taken-but-uneaten meals are saved only while isLockEnter is set; otherwise they are left
        // out of the string.
        if (isLockEnter)
        {
            foreach (float item in mealListTemp)
            {
                _str = _str + item.ToString() + ",";
            }
        }
        return _str;
    }
    /// <summary>
    /// 从存档字符串读取餐数
    /// </summary>
    /// <param name="_str"></param>
    public void GetMealList(string _str)
    {
        // Only the part before the first '|' is parsed. disMealNum is not touched here.
        ResetMeals(true);
        DebugGame.Log($"餐 缓存{_str}");
        string[] _strs = _str.Split('|');
        if (_strs.Length != 0)
        {
            mealList = PublicFunction.SplitStringToFloat(_strs[0], ',');
        }
        UIEffectManager.Inst.SetMeal(MealNums);
        DebugGame.Log($"餐 数量{MealNums}");
    }
    #endregion

    protected override void OnUpdate()
    {
        base.OnUpdate();
        // Employees are processed before cooks within the same frame.
        UpdateAIHuman();//实时更新AI玩家动态
        UpdateAICook();//实时更新AI员工动态
    }
    #region 厨师队列与玩家行为
    /// <summary>
    /// Employees move one way through these three lists: queue, then get (walking to a delivery
    /// cook), then eat (seated).
    /// </summary>
    private List<AIHuman> aiQueueList = new List<AIHuman>();
    private List<AIHuman> aiGetList = new List<AIHuman>();
    private List<AIHuman> aiEatList = new List<AIHuman>();

    /// <summary>
    /// Maps a cook to the work instrument it occupies. An empty map means nobody is cooking and
    /// triggers ResetMeals in EnterCook.
    /// </summary>
    private Dictionary<AICook, AIInstrument> aiStoveDic = new Dictionary<AICook, AIInstrument>();//正在煮饭的ai和灶
    private List<AICook> aiSendCookList = new List<AICook>();//送饭的ai
    /// <summary>
    /// Seat numbers are 1-based; seat n belongs to table (n - 1) / 8.
    /// </summary>
    private List<int> eatDotList = new List<int>();
    private string LogEat()
    {
        return $"\n排队人数{aiQueueList.Count},领餐人数{aiGetList.Count},吃饭人数{aiEatList.Count},\n送饭厨师{aiSendCookList.Count}，餐数量{MealNums}";
    }
    #region 点餐阶段

    private byte maxEatDot = 8;//就坐位数
    /// <summary>
    /// 获取食物进队列
    /// </summary>
    /// <returns></returns>
    public override byte EnterQueue(AIHuman _ai)
    {
        aiQueueList.Add(_ai);
        _ai.CallTargetChange(CallState.queue, aiQueueList.Count - 1);
        // Returns the 1-based length after adding, while the employee is told its 0-based
        // position.
        return (byte)aiQueueList.Count;
    }
    private void UpdateAIHuman()
    {
        HumanQueue();
        HumanGet();
        HumanEat();
    }
    /// <summary>
    /// 员工队列
    /// </summary>
    private void HumanQueue()
    {
        if (aiQueueList.Count > 0)//现有排队数量
        {
            // With no delivery cook and no one cooking, nobody can be served; queued employees are
            // only dismissed in the listed hours, but the method returns either way.
            if (aiSendCookList.Count == 0 && aiStoveDic.Count == 0)//没有送饭厨师
            {
                int _h = TimeManager.Inst.H;
                // Covers hours 10 to 15 and 21 onward; at hour 18 the queue is kept waiting.
                if (_h >= 10 && (_h < 16 || _h > 20))
                {
                    DebugGame.LogPurple($"厨房找不到厨师，都遣散吧{aiGetList.Count}   {aiQueueList.Count}");
                    foreach (AIHuman item in aiQueueList)
                    {
                        item.MandatoryChanges();
                    }
                }
                return;
            }
            // Each delivery cook serves one employee at a time, so a new pick-up starts only while
            // a cook is free.
            if (aiGetList.Count < aiSendCookList.Count)//拿餐人数小于制作人数
            {
                AIHuman _human = aiQueueList[0];//排队人数中的第一个
                // Only one stale entry is dropped per frame, and the rest of the queue keeps its
                // old positions until a later hand-out renumbers it.
                if (_human.State != EmployeeActivityEnum.Eat)
                {
                    aiQueueList.Remove(_human);
                    return;
                }
                if (mealList.Count > 0)
                {
                    // A return of 0 means every delivery cook is protected, so the meal stays in
                    // mealList and the employee stays queued.
                    int _queue = GetSendCook();
                    if (_queue > 0)
                    {
                        float _mealType = mealList[0];
                        mealList.Remove(_mealType);
                        mealListTemp.Add(_mealType);
                        // The meal moves out of mealList but is counted in disMealNum until
                        // pick-up, keeping MealNums unchanged.
                        disMealNum++;
                        aiQueueList.Remove(_human);
                        aiGetList.Add(_human);
                        _human.SetProtect(true);//设置保护          
                        _human.CallTargetChange(CallState.get, _queue);//开始排队
                                                                       //告诉玩家这个情况，获取对应队列
                        _human.progressTime = 0;
                        // Closes the gap left by the front employee so each remaining one walks to
                        // its new index.
                        for (int i = 0; i < aiQueueList.Count; i++)
                        {
                            aiQueueList[i].CallTargetChange(CallState.queue, i);
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// 取餐员工
    /// </summary>
    private void HumanGet()
    {
        if (aiGetList.Count > 0)
        {
            // Iterates backwards because finished employees are removed from aiGetList inside the
            // loop.
            for (int i = aiGetList.Count - 1; i >= 0; i--)
            {
                AIHuman _human = aiGetList[i];//取餐中的员工
                // The employee's queueNum is the TargetFacID handed out by GetSendCook, which is
                // how the matching cook is found.
                AICook _cook = GetAICook(_human.queueNum);
                if (_human.IsWalkOut && _cook != null && _cook.IsWalkOut)
                {
                    _human.progressTime += Time.deltaTime;
                    // The timer advances only while both the employee and its cook have arrived.
                    float _allTime = MealTime;
                    if (_human.progressTime < _allTime)
                    {
                        _human.TimerUpdate(_human.progressTime / _allTime);
                    }
                    else
                    {
                        _cook.SetProtect(false);
                        _human.TimerOver();
                        
                        _human.ChangeStateSpeed(false);
                        _human.ChangeProps(PropsEnum.Bento, true, true);
                        _human.ChangeAnim(AnimType.holding);
                        _human.progressTime = 0;
                        if (disMealNum == 0)
                        {
                            DebugGame.LogGreen($"这里餐数有误!!!");
                        }
                        // The count is clamped at zero so a mismatch cannot drive MealNums below
                        // the real list size.
                        disMealNum=Mathf.Max(disMealNum - 1, 0);
                        MapManagerProp.Inst.SetDateMeals(true);
                        int _num = PublicFunction.GetRanNumNoList(maxEatDot, eatDotList);//确定坐哪个索引
                        for (int j = 0; j < instrumentList.Count; j++)
                        {
                            AIInstrument _item = instrumentList[j];
                            if (_item.Unitdescript == (int)CustomUnitdescriptEnum.就坐)//就坐对应的组件
                            {
                                // Picks the seat instrument for the chosen table, e.g. seat 11
                                // gives table (11 - 1) / 8 = 1, the instrument whose Roomenuid is
                                // one above the lowest seat id.
                                if ((_num - 1) / 8 == DisDiningTable(_item.Roomenuid))
                                {
                                    // If no instrument matches, progressTimeAll keeps whatever
                                    // value it already held.
                                    _human.progressTimeAll = _item.GetMyBufferValue((int)BufferEnum.用餐用时) * (1 - CardManage.Inst.GetMapEffect(CardMapEffectEnum.dining));
                                    break;
                                }
                            }
                        }

                        _human.CallTargetChange(CallState.getToUse, _num);//开始使用
                        aiGetList.Remove(_human);
                        aiEatList.Add(_human);
                    }
                }
            }
        }
    }
    /// <summary>
    /// 吃饭员工
    /// </summary>
    private void HumanEat()
    {
        if (aiEatList.Count > 0)
        {
            for (int i = aiEatList.Count - 1; i >= 0; i--)
            {
                AIHuman _human = aiEatList[i];//吃饭中的员工
                if (_human.IsWalkOut)
                {
                    _human.progressTime += Time.deltaTime;
                    // Eating time is per employee, set from the seat instrument at pick-up.
                    if (_human.progressTime >= _human.progressTimeAll)
                    {
                        _human.FitnessControl(foodHealth, true, true);//健康控制
                        float _mealType = 0;
                        // Meals are consumed in the order they were taken. If mealListTemp is
                        // empty the employee still gets health but _mealType stays 0 and feed
                        // degree is not changed.
                        if (mealListTemp.Count > 0)
                        {
                            _mealType = mealListTemp[0];
                            mealListTemp.Remove(_mealType);//吃掉饭
                            _human.FeedDegreeControl(_mealType, true, true);//饥饿控制
                            MapManagerProp.Inst.SetDateMeals(true);
                        }
                        _human.RecyleTempProgressBar(_human.FeedDegree * 0.001f, _mealType);
                        _human.RecycleInteractionObj();//回收组件交互
                        _human.CallTargetChange(CallState.useEnd, 0);
                        // Frees the seat number the employee was using.
                        eatDotList.Remove(_human.TargetFacID);//减少食堂上座率
                        aiEatList.Remove(_human);
                    }
                }
            }
        }
    }
    /// <summary>
    /// 退出就餐
    /// </summary>
    /// <param name="_ai"></param>
    public override void ExitQueue(AIHuman _ai)
    {
        // An employee can leave from any stage. Only a leaving pick-up employee releases its cook
        // and the promised count; its meal stays in mealListTemp.
        if (aiQueueList.Contains(_ai))
        {
            aiQueueList.Remove(_ai);
        }
        if (aiGetList.Contains(_ai))
        {
            AICook _cook = GetAICook(_ai.queueNum);
            if (_cook != null)
            {
                _cook.SetProtect(false);
            }
            disMealNum = Mathf.Max(disMealNum - 1, 0);
            aiGetList.Remove(_ai);
        }
        if (aiEatList.Contains(_ai))
        {
            aiEatList.Remove(_ai);
        }
    }
    /// <summary>
    /// 返回负责这个玩家的厨师
    /// </summary>
    /// <param name="_queueNum"></param>
    /// <returns></returns>
    private AICook GetAICook(int _queueNum)
    {
        foreach (AICook _cook in aiSendCookList)
        {
            if (_cook.TargetFacID == _queueNum)
            {
                return _cook;
            }
        }
        return null;
    }
    #endregion
    #region 厨师制作阶段
    /// <summary>
    /// 实时更新AI动态
    /// </summary>
    private void UpdateAICook()
    {
        CookQuene();
    }
    /// <summary>
    /// 厨师加入制作队列
    /// </summary>
    /// <param name="_ai"></param>
    /// <returns>厨师使用的编号</returns>
    public int EnterCook(AICook _ai)
    {
        // When no cook holds a stove, the previous batch has ended and uneaten taken meals are
        // returned to mealList.
        if (aiStoveDic.Count == 0)//所有人制作完毕，重置上一批次餐
        {
            ResetMeals(false);//重置
        }
        int _maxLv = 0;
        AIInstrument _item = null;
        foreach (AIInstrument item in instrumentList)
        {
            TRoomcontentTableItem _tdata = TRoomcontentReader.Lookup(item.ID);
            int _lv = _tdata.Menulevel;//厨师使用的是menu，菜单等级，与菜品组合有关
            // Chooses the idle work instrument with the highest menu level. Ties keep the first
            // found because the comparison is strict, and level 0 or below is never chosen.
            if (item.Unitdescript == (int)CustomUnitdescriptEnum.工作 && item.IsOn == false && _lv > _maxLv)//调用灶
            {
                _maxLv = _lv;
                _item = item;
            }
        }
        if (_item != null)
        {
            _item.WorkStart();
            aiStoveDic.Add(_ai, _item);
            // Production time shrinks by both bonuses, e.g. RunTime 10 with reduceProductionTime
            // 0.2 and card effect 0.1 gives 10 * 0.8 * 0.9 = 7.2.
            _item.RTime = _item.RunTime * (1 - reduceProductionTime) * (1 - CardManage.Inst.GetMapEffect(CardMapEffectEnum.dining));
            return _item.Roomenuid;
        }
        DailyPaperManager.Inst.ADDLogMessage( LogDataItemType.KitchenOutage);
        // Logs a kitchen outage and returns 0 when every work instrument is busy.
        return 0;
    }
    /// <summary>
    /// 主动绑定 灶和玩家
    /// </summary>
    /// <param name="_ai"></param>
    public void BindingFacilities(AICook _ai)
    {
        foreach (AIInstrument item in instrumentList)
        {
            // Reattaches a cook that already knows its instrument id. Dictionary.Add throws if the
            // cook is already a key, so it must not be bound twice.
            if (_ai.TargetFacID == item.Roomenuid)
            {
                AIInstrument _stove = item;
                _stove.WorkStart();
                aiStoveDic.Add(_ai, _stove);
                _stove.RTime = _stove.RunTime * (1 - reduceProductionTime) * (1 - CardManage.Inst.GetMapEffect(CardMapEffectEnum.dining));
            }
        }
    }
    /// <summary>
    /// 厨师退出制作队列
    /// </summary>
    /// <param name="_ai"></param>
    public void ExitCook(AICook _ai)
    {
        if (aiStoveDic.ContainsKey(_ai))
        {
            aiStoveDic[_ai].WorkEnd();
            aiStoveDic.Remove(_ai);
        }
    }
    private void CookQuene()
    {
        // Keys are copied first because entries are removed during the pass, which would break
        // enumeration of the dictionary itself.
        List<AICook> _removeList = new List<AICook>();
        foreach (AICook _ai in aiStoveDic.Keys)
        {
            _removeList.Add(_ai);
        }
        foreach (AICook _ai in _removeList)
        {
            AICook _stoveKey = _ai;
            if (_stoveKey == null)
            {
                aiStoveDic.Remove(_stoveKey);
                continue;
            }
            AIInstrument _stove = aiStoveDic[_ai];
            if (_stove == null)
            {
                aiStoveDic.Remove(_stoveKey);
                continue;
            }
            // A cook that has switched to another activity releases its stove.
            if (_stoveKey.State != EmployeeActivityEnum.Cook)
            {
                ExitCook(_stoveKey);
                continue;
            }
            if (_stoveKey.IsWalkOut && !_stoveKey.isLeisure)
            {
                // At capacity the stove stops and the cook is marked leisure, so it is skipped
                // until isLockEnter-style state is reset elsewhere by clearing isLeisure.
                if (IsMaxFood())
                {
                    EndCooking(_stove, _stoveKey);
                    _stoveKey.isLeisure = true;
                }
                else
                {
                    // PlayTime 0 marks the start of a cycle, so animation, protection and the
                    // looping sound start once per meal.
                    if (_stove.PlayTime == 0)
                    {
                        _stoveKey.ChangeAnim(AnimType.cooking_4);
                        _stoveKey.SetProtect(true);
                        SoundManager.Inst.PlayCycleAmbientSound(SoundType.AIInstrument.ToString() + _stove.Roomenuid.ToString(), SoundEffect.Cook, SoundSource.Null, _stoveKey.Tran.position, false);
                    }
                    // WorkUpdate returning false ends the cycle. EndCooking resets PlayTime so the
                    // next frame starts a new meal.
                    if (_stove.WorkUpdate())
                    {
                        _stoveKey.TimerUpdate(_stove.PlayTime / _stove.RTime);
                    }
                    else
                    {

                        EndCooking(_stove, _stoveKey);

                        // A finished meal is kept only while MealNums does not exceed employees
                        // minus dining workers; otherwise the cooking time yields nothing.
                        if (MealNums <= AIManager.Inst.HumanNum - AIManager.Inst.GetWorkHumanNumber(CustomerEnum.dining))//餐数不超过非厨师员工数
                        {
                            mealList.Add(_stove.GetMyBufferValue((int)BufferEnum.制作一份食物所需时间));
                            TaskProp.Inst.TaskJudgment(TaskProp.TaskType.type11, 1, 0, 0);
                            ActivitySevenDayProp.Inst.TaskJudgment(ActivitySevenDayProp.TaskType.type16, 1, 0, 0);
                            MapManagerProp.Inst.SetDateMeals(true);
                            UIEffectManager.Inst.CreatGetJump(2, _stove.Tran.position + Vector3.up * 3f, 1.ToString());
                        }
                    }
                }
            }
        }
        _removeList = null;
    }
    /// <summary>
    /// 中断
    /// 玩家取走或自己宕中
    /// </summary>
    /// <param name="_item"></param>
    /// <param name="_ai"></param>
    private void EndCooking(AIInstrument _item, AICook _ai)
    {
        _ai.TimerOver();
        _ai.SetProtect(false);
        // The sound key matches the one used when the loop started.
        _item.PlayTime = 0;
        DebugGame.Log($"厨师做饭时的循环音效结束{SoundType.AIInstrument.ToString() + _item.Roomenuid.ToString()}");
        SoundManager.Inst.PauseCycleAmbientSound(SoundType.AIInstrument.ToString() + _item.Roomenuid.ToString());
    }
    #endregion
    #region 食物配送
    private List<float> mealListTemp = new List<float>();//被取走的餐
    /// <summary>
    /// Controls whether taken-but-uneaten meals are written into the save string.
    /// </summary>
    private bool isLockEnter = true;//上一次经营模式
    /// <summary>
    /// 充当配送 进队
    /// </summary>
    /// <param name="_ai"></param>
    /// <returns></returns>
    public byte EnterDistribution(AICook _ai)
    {
        if (_ai.IsLock)
        {
            isLockEnter = true;
        }
        aiSendCookList.Add(_ai);
        // Returns the cook's 1-based position in the delivery list.
        return (byte)aiSendCookList.Count;
    }
    /// <summary>
    /// 充当配送 退出
    /// </summary>
    /// <param name="_ai"></param>
    public void ExitDistribution(AICook _ai)
    {
        aiSendCookList.Remove(_ai);
        // When a locked cook leaves, all ready meals are discarded.
        if (_ai.IsLock)
        {
            isLockEnter = false;
            mealList.Clear();
            MapManagerProp.Inst.SetDateMeals(false);
        }
    }

    public int GetSendCook()
    {
        // Protecting the cook here reserves it for one employee until HumanGet or ExitQueue
        // unprotects it.
        foreach (AICook _cook in aiSendCookList)
        {
            if (!_cook.IsProtect)
            {
                _cook.SetProtect(true);
                return _cook.TargetFacID;
            }
        }
        return 0;
    }
    #endregion
    #endregion
    private int MaxFood()
    {
        int[] _num = MapManagerProp.Inst.GetDormitoryNum();
        // Capacity is employees in the two dormitory counts minus dining workers, e.g. 6 + 4 - 2 =
        // 8 meals.
        int _allDormitory = _num[2] + _num[3];//在岗员工+在岗员工一级宿舍
        return _allDormitory - AIManager.Inst.GetWorkHumanNumber(CustomerEnum.dining);//减去厨师
    }
    /// <summary>
    /// 食物达到上限
    /// </summary>
    /// <returns></returns>
    public bool IsMaxFood()
    {
        return MealNums >= MaxFood();
    }

    /// <summary>
    /// 解决食堂队列问题
    /// </summary>
    private int firstID = -1;//第一张桌子id

    /// <summary>
    /// 食堂桌子距离
    /// </summary>
    /// <returns></returns>
    private int DisDiningTable(int _id)
    {
        // The lowest seat Roomenuid is found once on first use and kept afterwards.
        if (firstID == -1)
        {
            firstID = int.MaxValue;
            foreach (AIInstrument item in instrumentList)
            {
                if (item.Unitdescript == (int)CustomUnitdescriptEnum.就坐)
                {
                    firstID = Mathf.Min(item.Roomenuid, firstID);
                }

            }
        }
        return _id - firstID;
    }
    public override void CleanHumanList()
    {
        base.CleanHumanList();
        aiQueueList.Clear();
        disMealNum = 0;
        aiGetList.Clear();
        aiEatList.Clear();
        eatDotList.Clear();
        // Stoves are ended before the map is cleared so no instrument stays on. mealList and
        // mealListTemp are kept.
        foreach (KeyValuePair<AICook, AIInstrument> item in aiStoveDic)
        {
            item.Value.WorkEnd();
        }
        aiStoveDic.Clear();
        aiSendCookList.Clear();
    }

    public bool IsGuideRecruitment1()
    {
        int number = 0;
        foreach (AIInstrument item in instrumentList)
        {
            TRoomcontentTableItem _tdata = TRoomcontentReader.Lookup(item.ID);
            // True once at least two work instruments exist in the room.
            if (item.Unitdescript == (int)CustomUnitdescriptEnum.工作)
            {
                number++;
                if (number >= 2)
                {
                    return true;
                }
            }
        }
        return false;
    }
}
