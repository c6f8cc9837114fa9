/*
 * Keeps the state of one tower-defence level in a shared singleton. This covers the level number
 * (saved through ReadWrite and copied into the map data), the level's table row and active
 * features, the gold economy, deployment caps per creation type, turret slot occupancy, played
 * cards, automatic turret upgrades, the zombie queue with its threat score, and the clearance
 * rewards. InitData has to run first: it loads the row and features and builds the zombie, card,
 * tower and roadblock lists. ResetNumberBattle then sizes the caps from those list counts. Every
 * gold change raises a money event, and added gold can trigger an automatic upgrade. A cleared
 * level either goes to DateHandle or advances the level, saves it and broadcasts game over.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System;
using System.Linq;

/// <summary>
/// 关卡数据类
/// </summary>
public class CheckpointProp
{
    /// <summary>
    /// One shared instance taken from Singleton&lt;CheckpointProp&gt;, so every caller reads and
    /// changes the same level state.
    /// </summary>
    public static readonly CheckpointProp Inst = Singleton<CheckpointProp>.Inst;

    /// <summary>
    /// 枚举 净化战场特性类型
    /// </summary>
    public enum FeaturesType
    {
        /// <summary>
        /// 防御塔攻击范围增加 N<配置文件>%
        /// </summary>
        turrentRangeAdd = 1,
        /// <summary>
        /// 防御塔攻击增加 N<配置文件>%
        /// </summary>
        turrnetAtkAdd = 2,
        /// <summary>
        /// 防御塔攻速增加 N<配置文件>%
        /// </summary>
        turrentAtkSpdAdd = 3,
        /// <summary>
        /// 基础防御塔攻击范围增加 N<配置文件>%
        /// </summary>
        turrentBasicRangeAdd = 4,
        /// <summary>
        /// 复仇之火攻击范围增加 N<配置文件>%
        /// </summary>
        turrentMolotovAtkAdd = 5,
        /// <summary>
        /// 雪球攻击范围增加 N<配置文件>%
        /// </summary>
        turrentSnowballsRangeAdd = 6,
        /// <summary>
        /// 自动炮塔攻速增加 N<配置文件>%
        /// </summary>
        turrentAutoAtkSpdAdd = 7,
        /// <summary>
        /// 卡牌技能冷却减少 N<配置文件>%
        /// </summary>
        cardCDReduced = 8,
        /// <summary>
        /// 卡牌治疗增加 N<配置文件>%
        /// </summary>
        cardHealAdd = 9,
        /// <summary>
        /// 卡牌攻击增加 N<配置文件>%
        /// </summary>
        cardAtkAdd = 10,
        /// <summary>
        /// 僵尸移动减少 N<配置文件>%
        /// </summary>
        zombieMoveReduce = 11,
        /// <summary>
        /// 僵尸移动增加 N<配置文件>%
        /// </summary>
        zombieMoveAdd = 12,
        /// <summary>
        /// 僵尸攻击增加 N<配置文件>%
        /// </summary>
        zombieAtkAdd = 13,
        /// <summary>
        /// 僵尸生命总量增加 N<配置文件>%
        /// </summary>
        zombieHpAdd = 14,
        /// <summary>
        /// 激活后，每场战斗可复活一点数的僵尸复活
        /// </summary>
        zombieRevive = 15,
        /// <summary>
        /// 防御塔攻击范围减少 N<配置文件>%
        /// </summary>
        turrentRangeReduce = 16,
        /// <summary>
        /// 防御塔攻速减少 N<配置文件>%
        /// </summary>
        turrentAtkSpdReduce = 17,
        /// <summary>
        /// 卡牌技能冷却增加 N<配置文件>%
        /// </summary>
        cardCDAdd = 18,
        /// <summary>
        /// 所有僵尸增加高等级星徽生命量（第二层）
        /// </summary>
        zombieAlmaHpAdd = 19,
        /// <summary>
        ///  所有僵尸增加一般星徽生命量(第三层）
        /// </summary>
        zombieCommonHpAdd = 20,
    }

    /// <summary>
    /// 关卡当前属性
    /// </summary>
    int level = 1;
    /// <summary>
    /// Reads the saved checkpoint ID only while the field still holds its initial 1. After SetLevel
    /// or InitData stores another value, the cached field is returned without touching storage. If
    /// the saved value is itself 1, storage is read on every access.
    /// </summary>
    public int Level 
    {
        get 
        {
            if (level == 1) 
            {
                level = ReadWrite.Inst.CheckpointID.Read();
            }
            return level;
        }
    }

    //获取关卡ID直接获取
    public int GetLevel
    {
        // Always reads the saved value and never the cached field, so it reflects the last
        // SetLevel write.
        get
        {
            return ReadWrite.Inst.CheckpointID.Read();
        }
    }

    /// <summary>
    /// 设置关卡等级
    /// </summary>
    public void SetLevel(int _level)
    {
        // Updates the field, the save slot and the map attribute together, then reports _level - 1
        // to both task checks. For example, SetLevel(5) passes 4.
        level = _level;

        ReadWrite.Inst.CheckpointID.Write(_level);

        // The map attribute must be set before WriteMapDateJson so that the written JSON carries
        // the new level.
        MapManagerProp.Inst.GetAttribute().checkpointID = _level;
        MapManagerProp.Inst.WriteMapDateJson();
        //任务系统 领地关卡数量  通知领地关卡添加  -1任务id用于判断是否拾取
        TaskProp.Inst.TaskJudgment(TaskProp.TaskType.type5, _level - 1);

        ActivitySevenDayProp.Inst.TaskJudgment(ActivitySevenDayProp.TaskType.type13, _level - 1);

    }

    /// <summary>
    /// 关卡静态数据表 获取
    /// </summary>
    Checkpoint checkpoint;
    public Checkpoint Checkpoint
    {
        get 
        {
            // Loads the row for the current field value on first access only. A later SetLevel
            // does not refresh it; only InitData reassigns the cached row.
            if (checkpoint == null) checkpoint = CheckpointReader.Lookup(level);
            return checkpoint;
        }
    }

    /// <summary>
    /// Filled by InitData from the comma-separated Property column of the level row, and cleared on
    /// each InitData.
    /// </summary>
    List<FeaturesType> checkpointFeatures = new List<FeaturesType>();
    public float GetFeaturesNum(FeaturesType _t)
    {
        // Returns the configured Effect only when the feature is active for this level. Otherwise
        // it returns 0, so an inactive feature adds nothing to a caller's calculation.
        if (checkpointFeatures.Contains(_t)) return CheckpointFeaturesReader.Lookup((int)_t).Effect;
        return 0;
    }

    /// <summary>
    /// 判断战斗目标 <配置表>
    /// false 消灭敌人胜利
    /// true 时间获胜
    /// </summary>
    public bool CheckpointTarget 
    {
        get 
        {
            // A Target column value of 1 selects the time win. Any other value means the enemies
            // must be wiped out.
            return this.Checkpoint.Target == 1;
        }
    }

    /// <summary>
    /// 倒计时时间
    /// </summary>
    public float CountdownTime
    {
        get 
        {
            // Remaining seconds equal TargetNum minus the elapsed state time. For example, 120
            // minus 45 gives 75, and the value goes negative once the time is exceeded. It reads
            // the cached checkpoint field directly, so the row must already have been loaded by
            // InitData or the Checkpoint property.
            return checkpoint.TargetNum - CheckpointManager.Inst.StateDurationTime;
        }
    }

    /// <summary>
    /// 关卡僵尸目标数量
    /// </summary>
    int zombiesTargetNumber;
    /// <summary>
    /// 目标僵尸数量
    /// </summary>
    public int ZombiesTargetNumber { get { return zombiesTargetNumber; } }

    public bool Hasguide_39;
    public int failNum;

    /// <summary>
    /// 判断是否是夜晚颜色变换关卡
    /// </summary>
    public bool IsNightColor { get { return Level == 2; } }

    /// <summary>
    /// 数据初始化
    /// </summary>
    public void InitData(int _Level)
    {
        // The combat-effectiveness tables are built once per session; later InitData calls skip
        // them.
        InitCombateffectivenessData();

        // The level and its row are set before the list builders because
        // UpdateCheckpointZombiesList reads both.
        level = _Level;
        checkpoint = CheckpointReader.Lookup(level);

        //技能属性
        checkpointFeatures.Clear();
        {
            // For example, "1,5,0" activates turrentRangeAdd and turrentMolotovAtkAdd. Empty
            // entries and "0" are skipped, and a non-numeric entry makes int.Parse throw.
            string[] features = checkpoint.Property.Split(',');
            for (int i = 0; i < features.Length; i++)
            {
                if (!string.IsNullOrEmpty(features[i]) && features[i] != "0")
                {
                    checkpointFeatures.Add((FeaturesType)int.Parse(features[i]));
                }
            }
        }
        
        //僵尸队列
        UpdateCheckpointZombiesList();

        //卡牌列表
        CheckPointCardListInit();

        //防御塔列表
        CheckPointAITowerListInit();

        //路障列表
        CheckPointAIRoadbackListInit();

        // Must come after the card, tower and roadblock lists are rebuilt, because the caps are
        // taken from their counts.
        ResetNumberBattle();
        
        //AI开始
        CheckpointAIManager.Inst.Start();
        
        //货币
        goldCoins = 30;
        // Each gold tick adds 3 plus the science bonus. With a bonus of 1,
        // EverySecondsGrowthGoldCoins adds 4 per call on top of the starting 30.
        secondsGrowthGoldCoins = 3  + ScienceManage.Inst.GetScienceAttributeNum(ScienceHallEffectEnum.LevelCurrencyGrowth);

        //初始数据
        zombiesTargetNumber = checkpointZombiesList.Count;
        
    }

    /// <summary>
    /// 获取当前总货币
    /// </summary>
    float goldCoins;
    public float GoldCoins { get { return goldCoins; }}

    /// <summary>
    /// 获取每秒增长金币
    /// </summary>
    float secondsGrowthGoldCoins;
    public float SecondsGrowthGoldCoins { get { return secondsGrowthGoldCoins; } }

    /// <summary>
    /// 增加货币
    /// </summary>
    /// <param name="_number"></param>
    public void ADDGoldCoins(float _number)
    {
        // Gold has no upper bound and no sign check. The money event fires first, and then, in
        // automatic combat, one upgrade attempt follows that may spend the new gold at once.
        goldCoins += _number;

        GlobalNotifier.Notify(EventProp.CheckpoinMoneyEvent.Name, new EventProp.CheckpoinMoneyEvent());
        //自动升级炮台
        if (automaticCombatState) AutomaticUpdatesTower();
    }

    /// <summary>
    /// 每秒
    /// </summary>
    public void EverySecondsGrowthGoldCoins()
    {
        // Adds one growth step per call; how often it is called is up to the caller.
        ADDGoldCoins(secondsGrowthGoldCoins);
    }

    /// <summary>
    /// 击杀僵尸
    /// </summary>
    public void ZombieDie()
    {
        // Decrements with no floor, so more deaths than queued zombies drive the count below zero.
        zombiesTargetNumber--;

        GlobalNotifier.Notify(EventProp.CheckpoinTargetEvent.Name, new EventProp.CheckpoinTargetEvent());
    }

    /// <summary>
    /// One clearance reward entry. Type picks how ID and Number are read: 1 is gold, 2 is diamonds,
    /// 3 is card fragments and 4 is coupons.
    /// </summary>
    public class LevelRewards
    {
        public int Type;
        public int ID;
        public float Number;

        /// <summary>
        /// 关卡通关(领地)奖励
        /// </summary>
        /// <param name="type"></param>
        /// <param name="reward"></param>
        public LevelRewards(int type, string reward)
        {
            Type = type;
            // Case 1 is empty and falls through to case 2, so gold and diamonds both read a single
            // number. Type 3 expects "id,count", so "12,5" gives ID 12 and Number 5. Any other
            // type leaves ID and Number at 0, and bad number text makes the parse throw.
            switch (Type)
            {
                case 1:
                //副本金币
                case 2:
                    //金钻
                    ID = 0;
                    Number = float.Parse(reward);
                    break;
                case 3:
                    //卡牌碎片
                    string[] param = reward.Split(',');
                    ID = int.Parse(param[0]);
                    Number = float.Parse(param[1]);
                    break;
                case 4:
                    //抽奖券
                    ID = 0;
                    Number = float.Parse(reward);
                    break;
            }
        }

        /// <summary>
        /// Used when the reward values come from server data instead of table text.
        /// </summary>
        public LevelRewards(int type, int iD, float number)
        {
            Type = type;
            ID = iD;
            Number = number;
        }
    }

    /// <summary>
    /// Rebuilt on every CustomsClearanceReward call; it is not cached between calls.
    /// </summary>
    LevelRewards[] curLevelRewards;

    public LevelRewards GetCurLevelReward(int _index)
    {
        // Rebuilds the rewards from the saved level rather than the field. Only index 0 or 1
        // exists.
        CustomsClearanceReward(GetLevel);
        return curLevelRewards[_index];
    }

    /// <summary>
    /// 通关奖励表
    /// </summary>
    public void CustomsClearanceReward(int _level)
    {
        // There are always exactly two entries, built from the Award1 and Award2 columns of that
        // level's row.
        curLevelRewards = new LevelRewards[2];
        Checkpoint checkpoint = CheckpointReader.Lookup(_level);
        curLevelRewards[0] = new LevelRewards(checkpoint.AwardType1, checkpoint.Award1);
        curLevelRewards[1] = new LevelRewards(checkpoint.AwardType2, checkpoint.Award2);
        DebugGame.Log("check uilevel reward " + _level + " : " + checkpoint.AwardType1 + " : " + checkpoint.Award1);
        DebugGame.Log("check uilevel reward " + _level + " : " + checkpoint.AwardType2 + " : " + checkpoint.Award2);
    }

    /// <summary>
    /// 获取通关解锁建筑
    /// </summary>
    /// <returns></returns>
    public List<Room> GetCustomsClearanceUnlockRooms()
    {
        List<Room> rooms = new List<Room>();
        // Scans Room ids 1 through dataCount and skips missing rows. It keeps rooms whose
        // UnlockPre equals level - 1, which after CheckpointCustomsClearance has advanced the
        // field is the level just cleared.
        for (int i = 1; i <= RoomReader.dataCount; i++)
        {
            Room room = RoomReader.Lookup(i);
            if (room == null) continue;
            if (room.UnlockPre == level - 1) rooms.Add(room);
        }

        return rooms;
    }
    public TRoomcontent GetCustomsClearanceUnlockRoomcontents(out Checkpoint checkpoint)
    {
        // Uses the previous level's row, which is always returned through the out parameter. The
        // facility content comes back only when UnlockFacilityID is positive; otherwise the result
        // is null.
        checkpoint = CheckpointReader.Lookup(level - 1);
        
        if (checkpoint.UnlockFacilityID > 0)
        {
            return TRoomcontentReader.Lookup(checkpoint.UnlockFacilityID);
        }

        return null;
    }

    /// <summary>
    /// 通关奖励表
    /// </summary>
    public LevelRewards[] CustomsClearanceReward()
    {
        // Uses the cached level field, unlike GetCurLevelReward.
        CustomsClearanceReward(level);
        return curLevelRewards;
    }

    /// <summary>
    /// 通关结算
    /// </summary>
    public void CustomsClearanceSettlement()
    {
        // If any reward has Type above 1 and a positive Number, the clearance is handed to
        // DateHandle and this method returns at once. Otherwise the Numbers are truncated and
        // summed as gold for the local path. For example, (1,"50") and (1,"20") give gold 70,
        // while (1,"50") and (2,"10") go to DateHandle.
        LevelRewards[] rewards = CustomsClearanceReward();
        int gold = 0;
        for (int i = 0; i < rewards.Length; i++)
        {
            LevelRewards reward = rewards[i];
            if (reward.Type > 1 && reward.Number > 0)
            {
                DateHandle.Inst.CheckpointCustomsClearance(level);
                return;
            }
            gold += (int)reward.Number;
        }
        CS.CheckpointCustomsClearanceData data = new CS.CheckpointCustomsClearanceData();
        data.gold = gold;
        CheckpointCustomsClearance(data);


    }

    /// <summary>
    /// 关卡通关
    /// </summary>
    public void CheckpointCustomsClearance(CS.CheckpointCustomsClearanceData data)
    {
        // The switch below tests the level before the increment, so the unlock notices 1 and 4
        // follow the clearing of levels 3 and 5.
        DebugGame.Log("关卡解锁通知" + level);
        //打开第一个开放的防御塔时需要有解锁提示，时间是声助升到1级的时候。消息文本框有字段：从主界面，按几下攻城掠地按钮后开放的第一个防御塔名字（解锁后按钮会可以进入获得该防御塔界面 的名字，对这个名字字段做自动替换。
        switch (level)
        {
            case 3:
                UIProp.Inst.UnlockNotice(1);
                break;
            case 5:
                UIProp.Inst.UnlockNotice(4);
                break;
        }

        // From here on, level holds the next level, and the shop checks receive that new value.
        level = level + 1;
        SetLevel(level);

        ShopProp.Inst.LevelGitBagUnlock();

        //商城解锁
        ShopManager.Inst.UnlockTrigger(3, level);

        ///////////取出服务器奖励数据 目前关卡 金币 钻石 抽奖券 卡牌
        LevelRewards[] rewardstemp = new LevelRewards[2];
        // Slots fill in the order gold, diamond, coupon, card, with each present reward taking the
        // next index. Unused slots stay null in the event payload.
        int saveIndex_ = 0;
        if (data.gold > 0)
        {
            rewardstemp[saveIndex_] = new LevelRewards(1, 0, (float)data.gold);
            MapManagerProp.Inst.ControlMapResources((float)data.gold, true);
            saveIndex_++;
        }
        if (data.awardDiamond > 0)
        {
            rewardstemp[saveIndex_] = new LevelRewards(2, 0, (float)data.awardDiamond);
            MapManagerProp.Inst.ControlMapMoney((float)(PlayerProp.Inst.Coin = data.remainDiamond));
            saveIndex_++;
        }
        if (data.awardCoupon > 0)
        {
            rewardstemp[saveIndex_] = new LevelRewards(4, 0, (float)data.awardCoupon);
            MapManagerProp.Inst.ControlMapAwardCoupon(PlayerProp.Inst.Coupon = data.remainCoupon);
            saveIndex_++;
        }
        // A card counts only when it is present and has a non-zero id. It is wrapped in a
        // one-element array for CardManage, and currentNum becomes the displayed amount.
        if (data.tcard != null && data.tcard.id != 0)
        {
            CS.TCardExtractCallbackDataTcardList[] tcard = new CS.TCardExtractCallbackDataTcardList[1];
            tcard[0] = data.tcard;
            CardManage.Inst.ObtainCardDataDealWith(tcard, false);
            rewardstemp[saveIndex_] = new LevelRewards(3, data.tcard.id, (float)data.tcard.currentNum);
            saveIndex_++;
        }
        // The game-over event carries 1 as its first argument together with the reward slots built
        // above.
        GlobalNotifier.Notify(EventProp.CheckpoinGameOverEvent.Name, new EventProp.CheckpoinGameOverEvent(1, rewardstemp));
    }


    /// <summary>
    /// 重置战斗 数据
    /// </summary>
    public void ResetNumberBattle()
    {
        // Clears every cap, empties the turret slot map and re-adds all three types with fresh
        // empty ID lists, so every deployed ID is forgotten. Towers and cards are capped by the
        // level's TurretNum and CardNum. Roadblocks are allowed as many as the list holds, and
        // clearing first keeps Dictionary.Add from meeting an existing key.
        ClearNumberBattle();

        //重置炮塔站位占用情况
        turretPlaceTakeUp.Clear();

        //防御塔数量上限
        numberBattlesList.Add(CheckpointManager.CreatType.turret, GetNewNumberBattle(AITowerList.Count, Checkpoint.TurretNum, new List<int>()));
        //出战卡牌数量上限
        numberBattlesList.Add(CheckpointManager.CreatType.hero, GetNewNumberBattle(CheckPointCardList.Count, Checkpoint.CardNum, new List<int>()));
        //路障数量给无限
        numberBattlesList.Add(CheckpointManager.CreatType.roadblock, GetNewNumberBattle(AIRoadbackList.Count, AIRoadbackList.Count, new List<int>()));
    }

    /// <summary>
    /// 清空战斗数据
    /// </summary>
    public void ClearNumberBattle()
    {
        // Also called at the start of ResetNumberBattle so that the re-adds there cannot collide.
        numberBattlesList.Clear();
    }


    /// <summary>
    /// 初始战斗数据
    /// </summary>
    struct  NumberBattle
    {
        /// <summary>
        /// 本关卡总数
        /// </summary>
        public int maxNum;
        /// <summary>
        /// 允许上阵数量
        /// </summary>
        public int allowsNum;
        /// <summary>
        /// 已上阵ID
        /// </summary>
        public List<int> battleIDs;
    }

    /// <summary>
    /// 获取初始战斗数据
    /// </summary>
    /// <param name="_m"></param>
    /// <param name="_a"></param>
    /// <param name="_battle"></param>
    /// <returns></returns>
    NumberBattle GetNewNumberBattle(int _m, int _a, List<int> _battle)
    {
        // The ID list is stored by reference, so the list passed in becomes the live deployment
        // list for that type.
        NumberBattle newData = new NumberBattle()
        {
            maxNum = _m,
            allowsNum = _a,
            battleIDs = _battle,
        };

        return newData;
    }

    /// <summary>
    /// 获取战斗数据ID
    /// </summary>
    /// <param name="_type"></param>
    /// <returns></returns>
    public List<int> NumberBattleIDs(CheckpointManager.CreatType _type)
    {
        // Returns the live list, so changes to it count toward the caps. It throws
        // KeyNotFoundException until ResetNumberBattle has run.
        return numberBattlesList[_type].battleIDs;
    }

    /// <summary>
    /// 判断战斗数据是否达到上线
    /// </summary>
    /// <param name="_type"></param>
    /// <returns></returns>
    public bool IsNumberBattleMax(CheckpointManager.CreatType _type)
    {
        NumberBattle battle = numberBattlesList[_type];
        // The type is full once the deployed count reaches the smaller of maxNum and allowsNum.
        // For example, with 4 owned, 3 allowed and 3 deployed, it returns true.
        return Mathf.Min(battle.maxNum, battle.allowsNum) <= battle.battleIDs.Count;
    }

    /// <summary>
    /// 获取战斗数据上线
    /// </summary>
    /// <param name="_type"></param>
    /// <returns></returns>
    public int NumberBattleMax(CheckpointManager.CreatType _type)
    {
        // Returns only maxNum, ignoring allowsNum; NumberBattleMaxAllowsCanGet returns the same
        // value.
        return numberBattlesList[_type].maxNum;
    }

    /// <summary>
    /// 获取允许上阵上线 (技能提升等情况)
    /// </summary>
    /// <param name="_type"></param>
    /// <returns></returns>
    public int NumberBattleMaxAllows(CheckpointManager.CreatType _type)
    {
        NumberBattle battle =  numberBattlesList[_type];
        // The effective cap is the smaller of the owned total and the level allowance. With 2
        // owned and 3 allowed, it is 2.
        return Mathf.Min(battle.maxNum, battle.allowsNum);
    }

    /// <summary>
    /// 获取本关卡最多上阵
    /// </summary>
    /// <param name="_type"></param>
    /// <returns></returns>
    public int NumberBattleMaxAllowsCanGet(CheckpointManager.CreatType _type)
    {
        return numberBattlesList[_type].maxNum;
    }

    /// <summary>
    /// 获取战斗数字
    /// </summary>
    /// <param name="_type"></param>
    /// <returns></returns>
    public string NumberBattleString(CheckpointManager.CreatType _type)
    {
        NumberBattle battle = numberBattlesList[_type];

        //上阵数量的颜色控制
        string color = battle.battleIDs.Count == battle.allowsNum ? "76E35D" : "F5625A";
        // Produces Unity rich text such as "2/3". One color is used when the deployed count equals
        // allowsNum and the other otherwise, and the test is against allowsNum rather than the
        // smaller cap.
        return "<color=#"+color+">" + battle.battleIDs.Count + "/" + battle.allowsNum + "</color>";
    }

    /// <summary>
    /// 获取上阵数量   (路障最大数量特殊 需要把该派遣细分)
    /// </summary>
    /// <param name="_type"></param>
    /// <returns></returns>
    public int NumberBattleInt(CheckpointManager.CreatType _type)
    {
        // Counts deployed IDs of the type, not the allowance.
        return numberBattlesList[_type].battleIDs.Count;
    }

    /// <summary>
    /// 战斗数量控制
    /// </summary>
    Dictionary<CheckpointManager.CreatType, NumberBattle> numberBattlesList = new Dictionary<CheckpointManager.CreatType, NumberBattle>();

    /// <summary>
    /// 炮台站位已占有标记
    /// </summary>
    public Dictionary<string, AITower_Checkpoint> TurretPlaceTakeUp { get { return turretPlaceTakeUp; } }
    /// <summary>
    /// Keyed by the slot base name; the value is the tower occupying that slot.
    /// </summary>
    Dictionary<string, AITower_Checkpoint> turretPlaceTakeUp = new Dictionary<string, AITower_Checkpoint>();
    public void NumberBattleControl(CheckpointManager.CreatType _type, int _currentID, bool _isAdd)
    {
        // NumberBattle is a struct, so this is a copy, but its battleIDs list is shared, so Add
        // and Remove change the stored entry directly. Add accepts duplicates, and removing an
        // absent ID changes nothing.
        NumberBattle data = numberBattlesList[_type];

        if (_isAdd)
        {
            data.battleIDs.Add(_currentID);
        }
        else
        {
            data.battleIDs.Remove(_currentID);
        }

        // Writes back an equal struct around the same list. The two notifications that follow
        // refresh both right-side UI parts.
        numberBattlesList[_type] = GetNewNumberBattle(data.maxNum, data.allowsNum, data.battleIDs);

        //刷新关卡右侧防御塔排序数据
        GlobalNotifier.Notify(EventProp.UICheckPointEvent.Name, new EventProp.UICheckPointEvent(CheckpointUI.UIType.rightCheckpointInfoPart));

        //刷新右侧列表warn
        GlobalNotifier.Notify(EventProp.UICheckPointEvent.Name, new EventProp.UICheckPointEvent(CheckpointUI.UIType.rightListPart));
    }

    /// <summary>
    /// 炮塔站位占用控制
    /// </summary>
    /// <param name="_baseName"></param>
    /// <param name="_ai"></param>
    /// <param name="_isAdd"></param>
    public void TurretPlaceTakeUpControl(string _baseName, AITower_Checkpoint _ai, bool _isAdd)
    {
        // Placing onto an occupied slot calls Exit on the old tower and drops its InitialID from
        // the turret deployment before storing the new one. A slot that holds null is simply
        // overwritten. Removing a slot does not touch the deployment IDs, and removing an absent
        // key does nothing.
        if (_isAdd)
        {
            if (turretPlaceTakeUp.ContainsKey(_baseName))
            {
                if (turretPlaceTakeUp[_baseName] != null)
                {
                    //清除敌人所在炮塔位置
                    turretPlaceTakeUp[_baseName].Exit();

                    //移除该防御塔ID 并不需要增加 刷新即可
                    NumberBattleControl(CheckpointManager.CreatType.turret, turretPlaceTakeUp[_baseName].InitialID, false);
                }

                turretPlaceTakeUp[_baseName] = _ai;
            }
            else
            {
                turretPlaceTakeUp.Add(_baseName, _ai);
            }
        }
        else
        {
            if (turretPlaceTakeUp.ContainsKey(_baseName))
            {
                turretPlaceTakeUp.Remove(_baseName);
            }
        }
    }

    /// <summary>
    /// 获取战斗数据ID
    /// </summary>
    /// <param name="_type"></param>
    /// <returns></returns>
    public int NumberBattleGetMin(CheckpointManager.CreatType _type)
    {
        // Returns the lowest index from 0 to maxNum - 1 not yet deployed. For example, maxNum 4
        // with IDs {0,1,3} gives 2. When every index is used it returns maxNum - 1, which is -1
        // when maxNum is 0.
        NumberBattle battle = numberBattlesList[_type];
        for (int i = 0; i < battle.maxNum; i++)
        {
            if (!battle.battleIDs.Contains(i))
            {
                return i;
            }
        }

        return battle.maxNum - 1;
    }

    /// <summary>
    /// 是否已经没有空余可放置下阵的格子
    /// </summary>
    /// <param name="_type"></param>
    /// <returns></returns>
    public bool IsPlaceMax(out CheckpointManager.CreatType _type)
    {
        // Checks hero, then turret, then roadblock, and the out value names the first type that
        // still has room. It returns true only when all three are full, and then the out value is
        // left as hero.
        _type = CheckpointManager.CreatType.hero;
        if (!IsNumberBattleMax(CheckpointManager.CreatType.hero))
        {
            _type = CheckpointManager.CreatType.hero;
            return false;
        }
        else if (!IsNumberBattleMax(CheckpointManager.CreatType.turret))
        {
            _type = CheckpointManager.CreatType.turret;
            return false;
        }
        else if (!IsNumberBattleMax(CheckpointManager.CreatType.roadblock))
        {
            _type = CheckpointManager.CreatType.roadblock;
            return false;
        }

        return true;
    }

    /// <summary>
    /// 战斗时间系数
    /// </summary>
    float timeScale = 1;
    public float TimeScale { get { return timeScale; } }

    /// <summary>
    /// 调整战斗速率
    /// </summary>
    /// <param name="_ratio"></param>
    public void ChangeTimeScale(float _ratio)
    {
        // Time.timeScale is always set, including 0 to pause. The stored speed and the touch
        // factor change only for non-zero values, which avoids dividing by zero and keeps the last
        // real speed. For example, 2 gives changeSpd 0.5.
        Time.timeScale = _ratio;

        if (_ratio != 0)
        {
            timeScale = _ratio;
            CheckpointManager.Inst.touch.changeSpd = 1 / _ratio;
        }
    }

    /// <summary>
    /// 挂起战斗
    /// </summary>
    public bool suspended = false;

    /// <summary>
    /// 挂起战斗 开启
    /// </summary>
    public void SuspendedStart()
    {
        // Sets the flag before calling StopAI so the AI receives the paused state. Level 2 sends
        // one extra analytics point.
        suspended = true;

        //AI暂停
        CheckpointAIManager.Inst.StopAI(suspended);

        SDKManager.inst.BuryThePoint(903);
        if(GetLevel == 2)
        {
            SDKManager.inst.BuryThePoint(907);
        }
        SoundManager.Inst.UpdateLevelSoundState(false);
    }

    /// <summary>
    /// 挂起战斗 关闭
    /// </summary>
    public void SuspendedEnd()
    {
        suspended = false;

        //AI暂停
        CheckpointAIManager.Inst.StopAI(suspended);

        // Restores Time.timeScale to the last non-zero speed saved by ChangeTimeScale, which
        // undoes a pause made with 0.
        ChangeTimeScale(TimeScale);
        DebugGame.Log("check SuspendedEnd timescale " + TimeScale);

        if (GetLevel == 2)
        {
            SDKManager.inst.BuryThePoint(910);
        }
        SoundManager.Inst.UpdateLevelSoundState(false);
    }

    /// <summary>
    /// 自动战斗
    /// </summary>
    bool automaticCombatState = false;
    public bool AutomaticCombatState { get { return automaticCombatState; } }
    public void SetAutomaticCombatState(bool _state)
    {
        automaticCombatState = _state;
        // Saved as 1 for on and 0 for off.
        int atoc = automaticCombatState == true ? 1 : 0;
        ReadWrite.Inst.CheckpointAutoAtk.Write(atoc);
    }

    /// <summary>
    /// 出战卡牌技能
    /// </summary>
    Dictionary<int, AICardHero_Checkpoint> playCards = new Dictionary<int, AICardHero_Checkpoint>();
    public Dictionary<int, AICardHero_Checkpoint> PlayCards { get { return playCards; } }
    public void InitPlayCards(List<AICardHero_Checkpoint> _aiCards)
    {
        // Rebuilt from the given list each time; when card IDs repeat, the first card is kept.
        playCards.Clear();
        DebugGame.Log("check InitPlayCards " + _aiCards + ":" + playCards);
        foreach (var card in _aiCards)
        {
            if (!playCards.ContainsKey(card.ID))
            {
                playCards.Add(card.ID, card);
            }
        }
    }

    /// <summary>
    /// 获取技能配表
    /// </summary>
    /// <param name="_id"></param>
    /// <returns></returns>
    public TCardSkill GetSkillInfo(int _id)
    {
        TCardSkill t = null;
        // Returns null when the card ID is not among the played cards.
        if (playCards.ContainsKey(_id))
        {
            t = playCards[_id].ActiveSkill.Table;
        }

        return t;
    }

    /// <summary>
    /// 获取技能剩余冷却时间
    /// </summary>
    /// <param name="_id"></param>
    /// <returns></returns>
    public float GetCardSkillsRemainingCD(int _id)
    {
        // Returns -1 as the answer for a card that is absent or dead, otherwise the remaining
        // cooldown; GetCardSkillsCD follows the same rule.
        float t = -1;
        if (playCards.ContainsKey(_id) && playCards[_id].ISDie == false)
        {
            t = playCards[_id].GetActiveSkillRemainingCD();
        }

        return t;
    }

    /// <summary>
    /// 获取技能冷却时间
    /// </summary>
    /// <param name="_id"></param>
    /// <returns></returns>
    public float GetCardSkillsCD(int _id)
    {
        float t = -1;
        if (playCards.ContainsKey(_id) && playCards[_id].ISDie == false)
        {
            t = playCards[_id].GetActiveSkillCD();
        }

        return t;
    }

    /// <summary>
    /// 自动升级的防御塔
    /// </summary>
    AITower_Checkpoint automaticUpdatesTower;
    /// <summary>
    /// 获取当前最适合升级防御塔
    /// </summary>
    private void GetAutomaticUpdatesTower()
    {
        // Starts from the current candidate, which persists between calls, and walks the tower
        // list. A tower with a lower priority-attribute level replaces the candidate. On an equal
        // level, it replaces the candidate if its priority attribute is lower, or else if its
        // MapCoordinates[2] is lower, or else if it shares MapCoordinates[0] with a higher
        // MapCoordinates[1]. An empty list leaves the candidate unchanged.
        List<AITower_Checkpoint> aiTowers = CheckpointAIManager.Inst.TowerList;
        for (int i = 0; i < aiTowers.Count; i++)
        {
            //初始设定
            if (automaticUpdatesTower == null) 
            {
                automaticUpdatesTower = aiTowers[i];
                continue;
            }
            //比较级数 ：从左到右
            else if (automaticUpdatesTower.PriorityUpgradeAttributeLevel() > aiTowers[i].PriorityUpgradeAttributeLevel())
            {
                automaticUpdatesTower = aiTowers[i];
                continue;
            }
            else if (automaticUpdatesTower.PriorityUpgradeAttributeLevel() == aiTowers[i].PriorityUpgradeAttributeLevel())
            {
                //比较优先级
                if (automaticUpdatesTower.PriorityUpgradeAttribute() > aiTowers[i].PriorityUpgradeAttribute())
                {
                    automaticUpdatesTower = aiTowers[i];
                    continue;
                }
                //比较Y
                else if (automaticUpdatesTower.MapCoordinates[2] > aiTowers[i].MapCoordinates[2])
                {
                    automaticUpdatesTower = aiTowers[i];
                    continue;
                }
                //比较Y
                else if (automaticUpdatesTower.MapCoordinates[2] > aiTowers[i].MapCoordinates[2] && automaticUpdatesTower.MapCoordinates[0] < aiTowers[i].MapCoordinates[0])
                {
                    automaticUpdatesTower = aiTowers[i];
                    continue;
                }
                else if (automaticUpdatesTower.MapCoordinates[0] == aiTowers[i].MapCoordinates[0] && automaticUpdatesTower.MapCoordinates[1] < aiTowers[i].MapCoordinates[1])
                {
                    automaticUpdatesTower = aiTowers[i];
                    continue;
                }

                continue;
            }
        }
    }

    /// <summary>
    /// 自动升级炮台
    /// </summary>
    private void AutomaticUpdatesTower()
    {
        // Picks a candidate only when none is held and spends only when gold covers the cost of
        // its priority attribute. For example, with 50 gold and a cost of 40, 10 is left.
        // CostMoney does not call ADDGoldCoins, so no upgrade loop starts. After each upgrade the
        // candidate is cleared and rescanned.
        if (automaticUpdatesTower == null)
            GetAutomaticUpdatesTower();

        if (automaticUpdatesTower == null)
            return;

        int state = automaticUpdatesTower.PriorityUpgradeAttribute();
        //升级消耗
        float num = automaticUpdatesTower.GetCost(state);
        if (goldCoins >= num)
        {
            Inst.CostMoney(num, true);

            //提升状态
            automaticUpdatesTower?.Upgrade_Level(state);

            automaticUpdatesTower = null;
            GetAutomaticUpdatesTower();
        }
    }

    /// <summary>
    /// 循环升级防御塔
    /// </summary>
    public void CycleUpgradeTower()
    {
        // Upgrades in a loop while gold covers the current candidate's next cost and that
        // candidate's priority level is below 3. Each pass performs one upgrade and then reads the
        // cost again for whichever tower is now selected.
        if (automaticCombatState)
        {
            GetAutomaticUpdatesTower();

            if (automaticUpdatesTower == null)
                return;

            int state = automaticUpdatesTower.PriorityUpgradeAttribute();
            //升级消耗
            float num = automaticUpdatesTower.GetCost(state);
            while (goldCoins >= num && automaticUpdatesTower.PriorityUpgradeAttributeLevel() < 3)
            {
                AutomaticUpdatesTower();

                state = automaticUpdatesTower.PriorityUpgradeAttribute();
                //升级消耗
                num = automaticUpdatesTower.GetCost(state);
            }
        }
    }

    /// <summary>
    /// 关卡僵尸数列List
    /// </summary>
    List<CheckpointZombieman> checkpointZombiesList = new List<CheckpointZombieman>();
    public List<CheckpointZombieman> CheckpointZombiesList { get { return checkpointZombiesList; } }
    /// <summary>
    /// 与关卡数据相对应的僵尸List
    /// </summary>
    public void UpdateCheckpointZombiesList()
    {
        // Scans row ids StartID to EndID inclusive. It keeps zombies whose Level equals the
        // current level, skips missing rows and lower levels, and stops at the first higher level.
        // With no loaded row the list stays empty, and the threat value keeps its old number.
        checkpointZombiesList.Clear();
        if (checkpoint == null) return;

        for (int i = checkpoint.StartID; i <= checkpoint.EndID; i++)
        {
            CheckpointZombieman zombieman = CheckpointZombiemanReader.Lookup(i);
            if (zombieman != null && zombieman.Level == level)
            {
                checkpointZombiesList.Add(zombieman);
            }
            //当最后一个僵尸不匹配当前等级时跳出
            else if (zombieman != null && zombieman.Level > level)
            {
                break;
            }
        }
        InitZombiesFightingNumber();
    }

    /// <summary>
    /// 关卡僵尸战斗力计算
    /// </summary>
    int zombiesFightingNumber;
    /// <summary>
    /// 僵尸战斗力
    /// </summary>
    public int ZombiesFightingNumber { get { return zombiesFightingNumber; } }
    /// <summary>
    /// 获取同区域内僵尸总战斗值
    /// </summary>
    void InitZombiesFightingNumber()
    {
        // The threat score is the largest sum of Combateffectiveness times Strength over a zombie
        // and those after it that spawn within 60 time units of it. Each term is truncated to int.
        // The inner loop stops after the first gap above 60, so only a contiguous run counts. For
        // example, times 0, 30 and 70 with values 10, 20 and 40 give windows of 30, 60 and 40, so
        // the score is 60.
        zombiesFightingNumber = 0;
        for (int i = 0; i < checkpointZombiesList.Count; i++)
        {
            float timeDifference = 0                                                               ;//时间戳差值
            int num = (int)(TZombiemanReader.Lookup(checkpointZombiesList[i].ZombiemanID).Combateffectiveness * checkpointZombiesList[i].Strength);
            for (int j = i + 1; j < checkpointZombiesList.Count && timeDifference < 60; j++)
            {
                //时间差值计算
                timeDifference = checkpointZombiesList[j].Time - checkpointZombiesList[i].Time;
                if (timeDifference <= 60)
                {
                    int zombieID = checkpointZombiesList[j].ZombiemanID;
                    num += (int)(TZombiemanReader.Lookup(zombieID).Combateffectiveness * checkpointZombiesList[j].Strength);
                }
            }
            zombiesFightingNumber = Mathf.Max(zombiesFightingNumber, num);
        }
    }

    /// <summary>
    /// 每帧执行
    /// </summary>
    public void OnUpate()
    {
    }

    /// <summary>
    /// 当前所拥有的卡牌数据
    /// </summary>
    List<HeroAttribute> checkPointCardList = new List<HeroAttribute>();
    public List<HeroAttribute> CheckPointCardList { get { return checkPointCardList; } }

    /// <summary>
    /// 获取战斗战力
    /// </summary>
    float battleFightingNumber;
    /// <summary>
    /// Recomputed on every read from the AI manager's current heroes and towers; the field only
    /// holds the last result.
    /// </summary>
    public float BattleFightingNumber
    {
        get
        {
            battleFightingNumber = 0;
            for (int i = 0; i < CheckpointAIManager.Inst.CardHeroList.Count; i++)
            {
                battleFightingNumber += CheckpointAIManager.Inst.CardHeroList[i].FightingNumber;
            }

            for (int i = 0; i < CheckpointAIManager.Inst.TowerList.Count; i++)
            {
                battleFightingNumber += CheckpointAIManager.Inst.TowerList[i].FightingNumber;
            }

            return battleFightingNumber;
        }
    }

    /// <summary>
    /// 战斗卡牌数据初始化
    /// </summary>
    private void CheckPointCardListInit()
    {
        // Copies into a new list, so the sort here and later SetCard additions never reorder
        // CardManage's own list.
        ClearCheckPointCard();

        checkPointCardList = new List<HeroAttribute>(CardManage.Inst.GetAttributeHeroPossessList());

        CardManage.Inst.AttributeHeroBubbleSortTwo(checkPointCardList);
    }

    public void SetCard(int _id, int _debris, int _level)
    {
        // Adds a card at the given level with order 1 and the remainder parsed from debris, then
        // re-sorts the list. ResetNumberBattle then runs, which clears every deployed ID and
        // turret slot and resizes the hero cap to the new card count.
        HeroAttribute data = new HeroAttribute(_id);
        data.level = _level;
        data.order = 1;
        data.remainder = CardManage.Inst.ParsingDebris(data, _debris);

        checkPointCardList.Add(data);

        CardManage.Inst.AttributeHeroBubbleSort(checkPointCardList);

        //刷新
        ResetNumberBattle();

        //刷新列表
        GlobalNotifier.Notify(EventProp.UICheckPointEvent.Name, new EventProp.UICheckPointEvent(CheckpointUI.UIType.rightCheckpointStatePart));
    }

    public HeroAttribute GetCardData(int _id)
    {
        // The argument is a position in the sorted list, not a card ID. IsContainsCard only checks
        // that position against the list count.
        return CheckPointCardList[_id];
    }

    /// <summary>
    /// 判断该列表是否存在该ID
    /// </summary>
    /// <param name="_id"></param>
    /// <returns></returns>
    public bool IsContainsCard(int _id)
    {
        return CheckPointCardList.Count > _id;
    }

    /// <summary>
    /// 清除
    /// </summary>
    public void ClearCheckPointCard()
    {
        checkPointCardList.Clear();
    }

    /// <summary>
    /// 防守塔 出战列表
    /// </summary>
    List<AITowerAttribute> aiTowerList = new List<AITowerAttribute>();
    public List<AITowerAttribute> AITowerList { get { return aiTowerList; } }

    // 以权重为标准先进行排序 然后再在当权重大的原料 且 等级高的先上阵

    /// <summary>
    ///排序初始化
    /// </summary>
    private void CheckPointAITowerListInit()
    {
        // Collects every tower from the tower rooms into attribute entries that carry the tower's
        // table ID, and then sorts them.
        ClearCheckPointAITower();

        List<AITower> aiTowers = new List<AITower>();
        //首先得到当前领地开放 正常工作的防御塔
        foreach (BaseRoom room in MapManagerProp.Inst.GetRooms(MapFacilityEnum.tower))
        {
            foreach (AITower aiTower in (room as TowerRoom).GetPeopleAITowersInRoom(true))
            {
                DebugGame.Log("check CheckPointAITowerListInit " + aiTower.Tran.name);
                aiTowers.Add(aiTower);

                AITowerAttribute data = new AITowerAttribute(aiTower);
                data.tableID = aiTower.ID;

                aiTowerList.Add(data);
            }
        }

        //然后将得到的防御塔按照属性 进行排序
        //冒泡排序
        for (int i = 0; i < aiTowerList.Count; i++)
        {
            // Bubble sort: the next tower moves ahead if its type weight is higher, or otherwise
            // if its Menulevel is higher. For example, two towers of equal weight at levels 2 and
            // 5 end with level 5 first.
            for (int j = 0; j < aiTowerList.Count - 1 - i; j++)
            {
                bool k = false;

                //防御塔本次比较数据
                AITowerAttribute thisTowerData = aiTowerList[j];
                TRoomcontent towerRoomData = TRoomcontentReader.Lookup(thisTowerData.tableID);

                //上一个防御塔比较数据
                AITowerAttribute nextTowerData = aiTowerList[j + 1];
                TRoomcontent nextTowerRoomData = TRoomcontentReader.Lookup(nextTowerData.tableID);


                //第一优先级  高权重优先 
                if (AITowerWeight(nextTowerRoomData.Unitdescript) > AITowerWeight(towerRoomData.Unitdescript))
                {
                    k = true;
                }
                //第二优先级 等级高优先
                //权重相同情况
                else if (nextTowerRoomData.Menulevel > towerRoomData.Menulevel)
                {
                    k = true;
                }

                //替换数据 
                if (k)
                {
                    aiTowerList[j] = nextTowerData;
                    aiTowerList[j + 1] = thisTowerData;
                    DebugGame.Log("交换" + aiTowerList[j].tableID + "  " + aiTowerList[j + 1].tableID);
                }
            }
        }

        DebugGame.Log("结束的长度" + aiTowerList.Count);
    }

    /// <summary>
    /// 获取防御塔权重数据
    /// </summary>
    /// <param name="_s"></param>
    /// <returns></returns>
    private float AITowerWeight(int _s)
    {
        // Weapon stations rank first, then Molotov, then snowball. The automatic turret and any
        // other type weigh 0.
        switch ((ContentType)_s)
        {
            case ContentType.WEAPONSTATION:
                return 1f;
            case ContentType.MOLOTOVCOCKTAIL:
                return 0.8f;
            case ContentType.SNOWBALL:
                return 0.4f;
            case ContentType.AUTOMATICTURRET:
                return 0;
            default:
                return 0;
        }
    }

    /// <summary>
    /// 获取防御塔属性数据
    /// </summary>
    /// <param name="_index"></param>
    /// <returns></returns>
    public AITowerAttribute GetAITowerData(int _index)
    {
        return AITowerList[_index];
    }

    public int GetAITowerIndex(int _facid)
    {
        // Linear search by facid that returns -1 when no tower matches.
        for(int i=0;i< aiTowerList.Count; i++)
        {
            if (aiTowerList[i].facid == _facid)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// 清除属性数据
    /// </summary>
    public void ClearCheckPointAITower()
    {
        aiTowerList.Clear();
    }

    /// <summary>
    /// 货币判断
    /// </summary>
    /// <param name="_num">消耗货币</param>
    /// <param name="_isCost">是否花费</param>
    /// <returns></returns>
    public bool CostMoney(float _num, bool _isCost = false)
    {
        // The affordability result is taken before any deduction. With _isCost true the amount is
        // subtracted even when the result is false: 10 gold against a cost of 15 returns false and
        // leaves -5. AutomaticUpdatesTower therefore checks gold first.
        bool jych = goldCoins >= _num;
        if (_isCost)
        {
            goldCoins -= _num;
            GlobalNotifier.Notify(EventProp.CheckpoinMoneyEvent.Name, new EventProp.CheckpoinMoneyEvent());
        }

        return jych;
    }

    List<AIRoadblockAttribute> aiRoadbackList = new List<AIRoadblockAttribute>();
    public List<AIRoadblockAttribute> AIRoadbackList { get { return aiRoadbackList; } }

    /// <summary>
    /// 路障属性数据初始化
    /// </summary>
    private void CheckPointAIRoadbackListInit()
    {
        ClearCheckPointAIRoadback();

        //拖拽玩法 一定有
        for (int i = 0; i < 2; i++)
        {
            // There are always two draggable roadblocks, plus one mine per ExplosiveMines level
            // and one speed bump per SpeedBumps level. Mines at level 2 and bumps at level 1 give
            // 5 entries, which also becomes the roadblock cap.
            aiRoadbackList.Add(GetNewAIRoadblockAttribute(AIRoadblockEnum.Draggable));
        }
        //地雷
        int mines = ScienceManage.Inst.GetScienceAttributeLv(ScienceHallEffectEnum.ExplosiveMines);
        for (int i = 0; i < mines; i++)
        {
            aiRoadbackList.Add(GetNewAIRoadblockAttribute(AIRoadblockEnum.Mines));
        }

        //减速带
        int upchucks = ScienceManage.Inst.GetScienceAttributeLv(ScienceHallEffectEnum.SpeedBumps);
        for (int i = 0; i < upchucks; i++)
        {
            aiRoadbackList.Add(GetNewAIRoadblockAttribute(AIRoadblockEnum.SpeedBumps));
        }
    }

    private AIRoadblockAttribute GetNewAIRoadblockAttribute(AIRoadblockEnum _enum)
    {
        // Only the type is set; every other field keeps its default.
        AIRoadblockAttribute data = new AIRoadblockAttribute()
        {
            type = _enum
        };

        return data;
    }

    /// <summary>
    /// 获取路障数据
    /// </summary>
    /// <param name="_id"></param>
    /// <returns></returns>
    public AIRoadblockAttribute GetAIRoadbackData(int _id)
    {
        return AIRoadbackList[_id];
    }

    /// <summary>
    /// 清楚战斗数据  
    /// 加载界面清楚
    /// </summary>
    public void ClearCheckPointAIRoadback()
    {
        aiRoadbackList.Clear();
    }

    //数据模块初始化

    /// <summary>
    /// 卡牌战力加成表 类型为点数data中的天赋类型
    /// 1-建筑
    /// 2-卡牌
    /// 3-芯片
    /// </summary>
    Dictionary<int, float> turretCombateffectivenessDic = new Dictionary<int, float>();
    Dictionary<int, float> heroCombateffectivenessDic = new Dictionary<int, float>();
    Dictionary<int, float> chipCombateffectivenessDic = new Dictionary<int, float>();

    /// <summary>
    /// 卡牌战力表初始化
    /// </summary>
    private void InitCombateffectivenessData()
    {
        // The guard tests only the turret table, so a data set without type 1 rows reloads on
        // every InitData.
        if (turretCombateffectivenessDic.Count > 0)//防止二次刷新
            return;
        for (int i = 1; i <= TCombateffectivenessReader.dataCount; i++)
        {
            TCombateffectiveness data = TCombateffectivenessReader.Lookup(i);
            // Rows of an unknown type fall back to the turret table. A repeated RealId within one
            // table makes Dictionary.Add throw.
            Dictionary<int, float> dic = turretCombateffectivenessDic;
            switch (data.Type)
            {
                case 1:
                    dic = turretCombateffectivenessDic;
                    break;
                case 2:
                    dic = heroCombateffectivenessDic;
                    break;
                case 3:
                    dic = chipCombateffectivenessDic;
                    break;
            }
            dic.Add(data.RealId, data.Combateffectiveness);
        }
    }

    /// <summary>
    /// 获取战力设定数值
    /// </summary>
    /// <param name="_type"></param>
    /// <param name="_Id"></param>
    /// <returns></returns>
    public float GetCombateffectivenessNumber(int _type, int _Id)
    {
        // An unknown _type reads the turret table, and an ID with no entry returns 1.
        Dictionary<int, float> dic = turretCombateffectivenessDic;
        switch (_type)
        {
            case 1:
                dic = turretCombateffectivenessDic;
                break;
            case 2:
                dic = heroCombateffectivenessDic;
                break;
            case 3:
                dic = chipCombateffectivenessDic;
                break;
        }
        if (!dic.ContainsKey(_Id))
            return 1;

        return dic[_Id];
    }

    /// <summary>
    /// 关卡退出
    /// </summary>
    public void Exit()
    {
    }
}
