/*
 * Bookkeeping for an instance battle: a five-slot lineup of card ids (slot 0 is the controlled
 * card), lists of live card, zombie and packet AIs, and a tower dictionary. Start rebuilds card
 * AIs from the saved lineup. EnterBattle resets counters and moves cards to battle. Update spawns
 * scheduled zombies by elapsed time, ticks every AI and checks for a win. Exit recycles every AI
 * but keeps cardSlots. AIs report back through ChangeMainAIHero, ZombiesDie, RemoveAICard and the
 * collision methods. isSettle keeps SettleAccount to one call until EnterBattle or Start resets
 * it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 实例场(副本) AI 管理：布阵卡牌、主角控制与跟随、僵尸波次生成与死亡统计、资源箱、掉落、炮塔建造升级、复活、战斗进入与结算
/// </summary>
public class InstancePortAIManager
{
    public static readonly InstancePortAIManager Inst = Singleton<InstancePortAIManager>.Inst;

    /// <summary>
    /// 布阵位数量 (0号位为主角)
    /// </summary>
    public const int CardSlotNum = 5;

    //游戏中人物/僵尸所在的层 (与 AICheck_InstancePort / AITower_InstancePort 判断的层号一致)
    private const int LayerHuman = 8;
    private const int LayerZombie = 10;

    #region 场景节点

    private Transform aiMangagerTran { get { return InstancePortManager.Inst.aiMangagerTran; } }

    /// <summary>
    /// 卡牌父节点
    /// </summary>
    private Transform aiCardTransform
    {
        get
        {
            Transform ai = aiMangagerTran;
            if (ai == null)
            {
                return null;
            }
            // Creates CardsParent under the AI root the first time it is needed. Returns null when
            // the root is missing, and cards parented to null end up at the scene root.
            Transform cards = ai.Find("CardsParent");
            if (cards == null)
            {
                cards = new GameObject("CardsParent").transform;
                cards.SetParent(ai, false);
            }
            return cards;
        }
    }

    /// <summary>
    /// 僵尸/资源箱/掉落物父节点
    /// </summary>
    private Transform aiZomTransform { get { return InstancePortManager.Inst.ZombiesParent; } }

    /// <summary>
    /// 战斗场景中卡牌出生点 (子节点序号 = 布阵位)
    /// </summary>
    public Transform aiCardBornTran
    {
        get
        {
            Transform main = InstancePortManager.Inst.mainTran;
            if (main == null)
            {
                return null;
            }
            // Null when mainTran or the path is missing; callers check for this before using its
            // children.
            return main.Find("Map/body/cardBorn");
        }
    }

    #endregion

    #region 状态

    /// <summary>
    /// 主角卡牌 (摇杆控制, 相机跟随)
    /// </summary>
    public AICardHero_InstancePort playerCard;

    /// <summary>
    /// 摇杆松开, 队伍停下 (停下时才攻击/交钱建塔)
    /// </summary>
    public bool isPullUp = true;

    /// <summary>
    /// 布阵界面当前选中的位置, 对应卡牌面向镜头
    /// </summary>
    public int lookID;

    private ProcessStateAug state { get { return InstancePortManager.Inst.GameState; } }

    private float gameTime { get { return InstancePortManager.Inst.InstancePortTime; } }

    private bool suspended { get { return InstancePortProp.Inst.suspended; } }

    #endregion

    //布阵位上的卡牌ID, -1为空
    private int[] cardSlots = new int[] { -1, -1, -1, -1, -1 };

    //场上的卡牌AI
    private List<AICardHero_InstancePort> cardHeroList = new List<AICardHero_InstancePort>();

    //场上的僵尸AI
    private List<AIZombies_InstancePort> zombiesList = new List<AIZombies_InstancePort>();
    //召唤与分裂产生的额外僵尸, 不计入波次总数
    private HashSet<AIZombies_InstancePort> extraZombies = new HashSet<AIZombies_InstancePort>();
    /// <summary>
    /// Index of the next entry in zombiesGeneratedList to spawn; every entry before it has already
    /// been spawned.
    /// </summary>
    private int zombiesGenerateIndex;
    /// <summary>
    /// Same as the index above, for the boss list.
    /// </summary>
    private int bossGenerateIndex;
    /// <summary>
    /// Never reset in this class, so zombie names stay unique for the whole session; the collision
    /// records are keyed by those names.
    /// </summary>
    private int zombieSerial;

    /// <summary>
    /// Set in EnterBattle from both wave lists; summoned and split zombies are not counted.
    /// </summary>
    private int curZombiesCount;
    /// <summary>
    /// Counts only wave zombies that die while the state is Run.
    /// </summary>
    private int curZombiesDiedNum;

    //资源箱
    private List<AIZombiesPacket> packetList = new List<AIZombiesPacket>();

    //炮塔
    private Dictionary<AIInstrument_InstancePort_Attr, AITower_InstancePort> allAIInstrumentDic = new Dictionary<AIInstrument_InstancePort_Attr, AITower_InstancePort>();

    //卡牌碰到的僵尸 卡牌ID -> 僵尸名字
    private Dictionary<int, List<string>> cardColDic = new Dictionary<int, List<string>>();

    //复活
    private bool isRevived;
    /// <summary>
    /// -1 means no invincibility; any other value is the gameTime at which it ends.
    /// </summary>
    private float reviveEndTime = -1f;
    /// <summary>
    /// Updated on every card death, even outside Run; Revive uses it as the spawn spot.
    /// </summary>
    private Vector3 lastDiePos;
    /// <summary>
    /// Set just before SettleAccount is called, so a second win or loss check cannot settle again.
    /// </summary>
    private bool isSettle;

    #region 对外数值

    /// <summary>
    /// 本场波次僵尸总数
    /// </summary>
    public int CurZombiesCount { get { return curZombiesCount; } }

    /// <summary>
    /// 本场已击杀的波次僵尸数
    /// </summary>
    public int CurZombiesDiedNum { get { return curZombiesDiedNum; } }

    /// <summary>
    /// 上阵卡牌数量
    /// </summary>
    public int CardEnterNum
    {
        get
        {
            int num = 0;
            for (int i = 0; i < cardSlots.Length; i++)
            {
                // Ids above zero count as placed; -1 and 0 both count as empty, matching
                // ISPositionCard.
                if (cardSlots[i] > 0)
                {
                    num++;
                }
            }
            return num;
        }
    }

    /// <summary>
    /// 主位有卡才能开始
    /// </summary>
    public bool IsCanGame { get { return ISPositionCard(0); } }

    /// <summary>
    /// 复活后的无敌时间内
    /// </summary>
    public bool IsReviveState { get { return reviveEndTime >= 0f && gameTime < reviveEndTime; } }

    /// <summary>
    /// 卡牌移动速度系数：暂停时为0, 队伍碰到僵尸时受阻减速
    /// </summary>
    public float CardSpeedFx
    {
        get
        {
            if (suspended)
            {
                return 0f;
            }
            // Any card touching at least one zombie slows the whole team. For example, a config
            // value of 0.5 halves speed, while 0 or below falls back to 1 (no slowdown).
            foreach (var item in cardColDic.Values)
            {
                if (item.Count > 0)
                {
                    float sp = GameProp.Inst.MyGameConfig.Instanceport_cardColSp;
                    return sp > 0f ? sp : 1f;
                }
            }
            return 1f;
        }
    }

    /// <summary>
    /// 掉落物对象池
    /// </summary>
    public ObjectPoolTemp Instanceport_droppool { get { return ObjectPoolTemp.GetInstance(); } }

    #endregion

    #region 生命周期

    /// <summary>
    /// 场景节点就绪后：按已保存的布阵生成卡牌
    /// </summary>
    public void Start()
    {
        // Resets control, revive and settle state but not the wave counters, which EnterBattle
        // resets.
        playerCard = null;
        isPullUp = true;
        isRevived = false;
        reviveEndTime = -1f;
        isSettle = false;
        cardColDic.Clear();
        EnsureCardBornPoints();

        for (int i = 0; i < cardSlots.Length; i++)
        {
            int cardId = cardSlots[i];
            if (cardId <= 0)
            {
                continue;
            }
            // A slot whose card has no attributes is emptied.
            if (CardManage.Inst.GetHeroAttribute(cardId) == null)
            {
                cardSlots[i] = -1;
                continue;
            }
            // Cards that already have an AI are skipped, so a repeated Start does not duplicate
            // them.
            if (GetCard(cardId) == null)
            {
                CreatCard(cardId, i, Vector3.zero);
            }
        }
        // Makes the slot-0 card the player; with slot 0 empty, playerCard stays null.
        ResetPlayerCard();

        //刷新布阵界面
        GlobalNotifier.Notify(EventProp.UIInstancePortMainEvent.Name, new EventProp.UIInstancePortMainEvent(10));
    }

    /// <summary>
    /// 进入战斗：卡牌移到战斗出生点, 开始计时生成僵尸
    /// </summary>
    public void EnterBattle()
    {
        zombiesGenerateIndex = 0;
        bossGenerateIndex = 0;
        curZombiesDiedNum = 0;
        // For example, 20 normal entries and 2 boss entries give 22.
        curZombiesCount = InstancePortProp.Inst.zombiesGeneratedList.Count + InstancePortProp.Inst.bossZombeesGeneratedList.Count;
        isRevived = false;
        reviveEndTime = -1f;
        isSettle = false;
        isPullUp = true;
        cardColDic.Clear();
        EnsureCardBornPoints();

        playerCard = null;
        // Each card's startID is refreshed from its slot. Any card whose InitDataPre returns true
        // becomes playerCard; because the loop runs backwards, the one at the lowest list index is
        // kept.
        for (int i = cardHeroList.Count - 1; i >= 0; i--)
        {
            AICardHero_InstancePort card = cardHeroList[i];
            int slot = GetCardSlot(card.ID);
            if (slot >= 0)
            {
                card.startID = slot;
            }
            if (card.InitDataPre())
            {
                playerCard = card;
            }
            if (aiCardBornTran != null)
            {
                // Battle placement runs only when the battle spawn root exists.
                card.InitDataOther();
            }
            card.ChangeState(EmployeeActivityEnum.Atk);
        }
        if (playerCard == null)
        {
            // If no card claimed the player role, the living card with the lowest startID is
            // promoted.
            PromotePlayer();
        }
    }

    public void Update()
    {
        // While suspended nothing advances: no spawning, no AI updates, no win check.
        if (suspended)
        {
            return;
        }

        if (state == ProcessStateAug.Run)
        {
            ZombiesGenerated();
        }

        // The loop runs backwards with a bounds check because an AI's Update can shrink the list.
        // Several removals in one step can leave i past the end, and the check skips those
        // indexes.
        for (int i = cardHeroList.Count - 1; i >= 0; i--)
        {
            if (i < cardHeroList.Count)
            {
                cardHeroList[i].Update();
            }
        }
        for (int i = zombiesList.Count - 1; i >= 0; i--)
        {
            if (i < zombiesList.Count)
            {
                zombiesList[i].Update();
            }
        }
        for (int i = packetList.Count - 1; i >= 0; i--)
        {
            if (i < packetList.Count)
            {
                packetList[i].Update();
            }
        }
        // Loops over a copy so a tower's update may change the dictionary. Only unlocked towers
        // above level 0 are ticked.
        foreach (var item in new List<KeyValuePair<AIInstrument_InstancePort_Attr, AITower_InstancePort>>(allAIInstrumentDic))
        {
            if (item.Key.IsUnlock && item.Key.MenuLevel > 0)
            {
                item.Value.Update();
            }
        }

        // Checked every frame as well as on each zombie death. For example, a battle with empty
        // wave lists ends on its first running frame.
        JudgmentClearance();
    }

    /// <summary>
    /// 暂停/继续
    /// </summary>
    public void StopAI(bool _isPasue)
    {
        for (int i = cardHeroList.Count - 1; i >= 0; i--)
        {
            cardHeroList[i].AnimPasue(_isPasue);
        }
        for (int i = zombiesList.Count - 1; i >= 0; i--)
        {
            zombiesList[i].AnimPasue(_isPasue);
        }
        for (int i = packetList.Count - 1; i >= 0; i--)
        {
            packetList[i].AnimPasue(_isPasue);
        }
        foreach (var item in allAIInstrumentDic)
        {
            // Only towers above level 0 are paused; unlike Update, this does not also require
            // IsUnlock.
            if (item.Key.MenuLevel > 0)
            {
                item.Value.AnimPasue(_isPasue);
            }
        }
    }

    /// <summary>
    /// 退出/重试：回收场上全部AI (布阵保留)
    /// </summary>
    public void Exit()
    {
        // Each Exit can remove its AI from the list, hence the backwards loop with a bounds check.
        // The lists are cleared afterwards anyway.
        for (int i = cardHeroList.Count - 1; i >= 0; i--)
        {
            if (i < cardHeroList.Count)
            {
                cardHeroList[i].Exit();
            }
        }
        for (int i = zombiesList.Count - 1; i >= 0; i--)
        {
            if (i < zombiesList.Count)
            {
                zombiesList[i].Exit();
            }
        }
        for (int i = packetList.Count - 1; i >= 0; i--)
        {
            if (i < packetList.Count)
            {
                packetList[i].Exit();
            }
        }
        // The dictionary is enumerated directly, so a tower Exit that changed allAIInstrumentDic
        // would throw InvalidOperationException.
        foreach (var item in allAIInstrumentDic)
        {
            item.Value.Exit();
        }

        cardHeroList.Clear();
        zombiesList.Clear();
        extraZombies.Clear();
        packetList.Clear();
        allAIInstrumentDic.Clear();
        cardColDic.Clear();

        playerCard = null;
        isPullUp = true;
        reviveEndTime = -1f;
        isRevived = false;
        zombiesGenerateIndex = 0;
        bossGenerateIndex = 0;

        // Zombie models come from ObjectPoolCheckpoint in GetAIZombie; that pool is emptied here.
        ObjectPoolCheckpoint.GetInstance().RemoveAll();
    }

    #endregion

    #region 布阵

    /// <summary>
    /// 位置上的卡牌ID, 没有为 -1
    /// </summary>
    public int GetActiveCardId(int _index)
    {
        // Out-of-range indexes read as empty (-1).
        if (_index < 0 || _index >= cardSlots.Length)
        {
            return -1;
        }
        return cardSlots[_index];
    }

    /// <summary>
    /// 位置上是否布置了卡牌
    /// </summary>
    public bool ISPositionCard(int _index)
    {
        return GetActiveCardId(_index) > 0;
    }

    /// <summary>
    /// 场上的卡牌 (未上阵/已阵亡为null)
    /// </summary>
    public AICardHero_InstancePort GetCard(int _cardId)
    {
        for (int i = 0; i < cardHeroList.Count; i++)
        {
            if (cardHeroList[i].ID == _cardId)
            {
                return cardHeroList[i];
            }
        }
        return null;
    }

    private int GetCardSlot(int _cardId)
    {
        for (int i = 0; i < cardSlots.Length; i++)
        {
            if (cardSlots[i] == _cardId)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// 布阵：卡牌放到位置上 (位置原有卡牌下阵, 已在别处的卡牌换过来)
    /// </summary>
    public void CardActive(int _cardid, int _index)
    {
        if (_index < 0 || _index >= cardSlots.Length || _cardid <= 0)
        {
            return;
        }
        if (CardManage.Inst.GetHeroAttribute(_cardid) == null)
        {
            return;
        }
        // -1 when the card is not in any slot.
        int oldIndex = GetCardSlot(_cardid);
        if (oldIndex == _index)
        {
            return;
        }
        // The card's old slot is cleared first (its AI exits), then any occupant of the target
        // slot; the card then gets a fresh AI. For example, moving card 7 from slot 2 to slot 0
        // that holds card 3 empties slot 2, takes card 3 off, and puts 7 in slot 0.
        if (oldIndex >= 0)
        {
            CardDownarray(oldIndex);
        }
        if (ISPositionCard(_index))
        {
            CardDownarray(_index);
        }

        cardSlots[_index] = _cardid;
        CreatCard(_cardid, _index, Vector3.zero);
        // Slot 0 may have changed, so the player role is recomputed.
        ResetPlayerCard();
    }

    /// <summary>
    /// 下阵
    /// </summary>
    public void CardDownarray(int _index)
    {
        if (!ISPositionCard(_index))
        {
            return;
        }
        int cardId = cardSlots[_index];
        cardSlots[_index] = -1;
        // With no AI, for example a card that has already died, only the slot is cleared.
        AICardHero_InstancePort card = GetCard(cardId);
        if (card != null)
        {
            card.Exit();
        }
        ResetPlayerCard();
    }

    /// <summary>
    /// 一键布阵：按强弱排序上阵, 最强为主角
    /// </summary>
    public bool PrepareAuto()
    {
        // The sort works on a copy, so the list held by CardManage keeps its order.
        List<HeroAttribute> cardlist = new List<HeroAttribute>(CardManage.Inst.GetAttributeHeroPossessList());
        if (cardlist.Count == 0)
        {
            return false;
        }
        CardManage.Inst.AttributeHeroBubbleSortTC(cardlist);

        // For example, 3 owned cards fill slots 0 to 2 and leave 3 and 4 empty, while 8 owned
        // cards fill all five slots with the top five.
        int num = Mathf.Min(cardlist.Count, cardSlots.Length);
        bool isSame = true;
        for (int i = 0; i < cardSlots.Length; i++)
        {
            int want = i < num ? cardlist[i].ID : -1;
            if (cardSlots[i] != want)
            {
                isSame = false;
            }
        }
        if (isSame)
        {
            // When the lineup already matches, no card AI is rebuilt.
            return true;
        }

        for (int i = 0; i < cardSlots.Length; i++)
        {
            CardDownarray(i);
        }
        for (int i = 0; i < num; i++)
        {
            CardActive(cardlist[i].ID, i);
        }
        return true;
    }

    /// <summary>
    /// 选中位置的卡牌面向镜头
    /// </summary>
    public void ChangeLookAI(int _index)
    {
        lookID = _index;
        // lookID is always stored, but cards turn only during Prepare while LittleMainPre exists.
        if (state != ProcessStateAug.Prepare || GameObject.Find("LittleMainPre") == null)
        {
            return;
        }
        for (int i = 0; i < cardHeroList.Count; i++)
        {
            cardHeroList[i].ChangeLook();
        }
    }

    /// <summary>
    /// 创建卡牌AI
    /// </summary>
    /// <param name="_startVe">非零时在此处出生(复活), 否则在布阵点出生</param>
    private AICardHero_InstancePort CreatCard(int _cardId, int _index, Vector3 _startVe)
    {
        HeroAttribute attribute = CardManage.Inst.GetHeroAttribute(_cardId);
        if (attribute == null)
        {
            return null;
        }
        // The prefab name is cardHero plus the id, for example cardHero12.
        GameObject obj = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_human_card, "cardHero" + _cardId, true);
        obj.layer = LayerHuman;
        obj.transform.SetParent(aiCardTransform);
        obj.transform.rotation = Quaternion.Euler(new Vector3(0, 180, 0));

        AICardHero_InstancePort card = new AICardHero_InstancePort();
        card.Born(obj.transform, _cardId);
        card.Upgrade(attribute);
        cardHeroList.Add(card);

        // Vector3.zero means use the spawn point; any other position is treated as a revive
        // position (see Revive).
        if (_startVe != Vector3.zero)
        {
            card.InitData(_index, false, _startVe);
        }
        else if (GameObject.Find("LittleMainPre") != null)
        {
            card.InitData(_index, true, Vector3.zero);
        }
        else
        {
            //没有布阵场景时直接站到战斗出生点
            card.InitData(_index, false, Vector3.zero);
            EnsureCardBornPoints();
            // Battle placement runs only when the spawn root has a child for this slot.
            if (aiCardBornTran != null && aiCardBornTran.childCount > _index)
            {
                card.InitDataOther();
            }
        }
        return card;
    }

    /// <summary>
    /// 出生点不足时补齐 (每个布阵位一个)
    /// </summary>
    private void EnsureCardBornPoints()
    {
        Transform born = aiCardBornTran;
        if (born == null)
        {
            return;
        }
        // Adds empty children named by index at the root's origin. For example, with 2 children it
        // adds "2", "3" and "4"; existing children are left unchanged.
        for (int i = born.childCount; i < CardSlotNum; i++)
        {
            Transform point = new GameObject(i.ToString()).transform;
            point.SetParent(born, false);
            point.localPosition = Vector3.zero;
        }
    }

    /// <summary>
    /// 按布阵位重设主角 (0号位)
    /// </summary>
    private void ResetPlayerCard()
    {
        playerCard = null;
        for (int i = 0; i < cardHeroList.Count; i++)
        {
            AICardHero_InstancePort card = cardHeroList[i];
            // A card whose id is in cardSlots gets that slot back as startID, which can take the
            // role away from a promoted card. Cards not in any slot keep their startID.
            int slot = GetCardSlot(card.ID);
            if (slot >= 0)
            {
                card.startID = slot;
            }
            card.isPlayer = card.startID == 0;
            if (card.isPlayer)
            {
                playerCard = card;
            }
        }
    }

    /// <summary>
    /// 主角阵亡后由位置最靠前的存活卡牌接替
    /// </summary>
    private bool PromotePlayer()
    {
        AICardHero_InstancePort next = null;
        for (int i = 0; i < cardHeroList.Count; i++)
        {
            AICardHero_InstancePort card = cardHeroList[i];
            // Dead cards (Hp 0 or below) and cards without a model are skipped.
            if (card.Hp <= 0f || card.Tran == null)
            {
                continue;
            }
            // The lowest startID wins. For example, living cards at startIDs 3 and 1 give the card
            // at 1.
            if (next == null || card.startID < next.startID)
            {
                next = card;
            }
        }
        playerCard = next;
        if (next == null)
        {
            return false;
        }
        next.startID = 0;
        next.isPlayer = true;
        // The new player keeps moving if the joystick is still held (isPullUp false).
        next.ControlAgentMove(!isPullUp);
        return true;
    }

    /// <summary>
    /// 移除卡牌 (卡牌自身 Exit 时调用)
    /// </summary>
    public void RemoveAICard(AICardHero_InstancePort _card)
    {
        cardHeroList.Remove(_card);
        // Only clears the reference; promotion happens in ChangeMainAIHero or PromotePlayer.
        if (playerCard == _card)
        {
            playerCard = null;
        }
    }

    /// <summary>
    /// 卡牌阵亡：主角阵亡换主角; 全部阵亡则询问复活 (只一次), 否则失败
    /// </summary>
    public void ChangeMainAIHero(int _id, bool _isPlayer, Vector3 _pos)
    {
        // Recorded before the state check, so a later revive uses the latest death spot.
        lastDiePos = _pos;
        if (state != ProcessStateAug.Run)
        {
            return;
        }
        // A non-player death matters only when no player remains.
        if (!_isPlayer && playerCard != null)
        {
            return;
        }
        // While any living card remains, it takes over and the battle goes on.
        if (PromotePlayer())
        {
            return;
        }

        //全军覆没
        InstancePortManager.Inst.IsTouchMove(false);
        isPullUp = true;
        // The first wipe raises UI event 4, which offers a revive. After a revive, the next wipe
        // settles the battle as a loss, once.
        if (!isRevived)
        {
            GlobalNotifier.Notify(EventProp.UIInstancePortMainEvent.Name, new EventProp.UIInstancePortMainEvent(4));
        }
        else if (!isSettle)
        {
            isSettle = true;
            InstancePortManager.Inst.SettleAccount(false);
        }
    }

    /// <summary>
    /// 复活：全部上阵卡牌在最后阵亡处满血复活, 一段时间无敌
    /// </summary>
    public void Revive()
    {
        isRevived = true;
        isPullUp = true;
        // For example, gameTime 40 and a revive time of 5 make IsReviveState true until 45.
        reviveEndTime = gameTime + GameProp.Inst.MyGameConfig.Instanceport_reviveTime;

        Vector3 pos = lastDiePos;
        // Zero is CreatCard's signal for the spawn point, so a death exactly at the origin is
        // moved to (0.001, 0.001, 0.001) to keep the revive there.
        if (pos == Vector3.zero)
        {
            pos = Vector3.one * 0.001f;
        }
        for (int i = 0; i < cardSlots.Length; i++)
        {
            int cardId = cardSlots[i];
            // Only slotted cards without a live AI are recreated; cards that still have an AI are
            // left as they are.
            if (cardId <= 0 || GetCard(cardId) != null)
            {
                continue;
            }
            AICardHero_InstancePort card = CreatCard(cardId, i, pos);
            if (card != null)
            {
                card.ChangeState(EmployeeActivityEnum.Atk);
            }
        }
        ResetPlayerCard();
        if (playerCard == null)
        {
            PromotePlayer();
        }
    }

    #endregion

    #region 主角控制

    /// <summary>
    /// 摇杆按下/松开：队伍移动或停下
    /// </summary>
    public void ControlAgentMove(bool _isMove)
    {
        // isPullUp mirrors the joystick; ControlRole ignores input while it is true.
        isPullUp = !_isMove;
        for (int i = cardHeroList.Count - 1; i >= 0; i--)
        {
            cardHeroList[i].ControlAgentMove(_isMove);
        }
    }

    /// <summary>
    /// 摇杆偏移控制主角移动
    /// </summary>
    public void ControlRole(Vector3 _distanceVe)
    {
        if (isPullUp || suspended || playerCard == null || playerCard.Tran == null)
        {
            return;
        }
        playerCard.ControlAgentMoveUpdate(_distanceVe);
    }

    /// <summary>
    /// 主角移动时通知其他卡牌跟随
    /// </summary>
    public void BeNoticeFollow(Vector3 _pos)
    {
        for (int i = cardHeroList.Count - 1; i >= 0; i--)
        {
            AICardHero_InstancePort card = cardHeroList[i];
            // Skips playerCard and any card flagged isPlayer.
            if (card != playerCard && !card.isPlayer && card.Tran != null)
            {
                card.BeNoticeFollow(_pos);
            }
        }
    }

    #endregion

    #region 卡牌碰撞

    /// <summary>
    /// 卡牌碰到僵尸
    /// </summary>
    public void EnterAICardCol(Transform _col, int _cardID)
    {
        string name = GetZombieColName(_col);
        if (name == null)
        {
            return;
        }
        List<string> names;
        // One list of zombie names per card, created on first contact; duplicates are ignored.
        if (!cardColDic.TryGetValue(_cardID, out names))
        {
            names = new List<string>();
            cardColDic.Add(_cardID, names);
        }
        if (!names.Contains(name))
        {
            names.Add(name);
        }
    }

    /// <summary>
    /// 卡牌离开僵尸
    /// </summary>
    public void ExitAICardCol(Transform _col, int _cardID)
    {
        string name = GetZombieColName(_col);
        List<string> names;
        // Leaving an unknown or dead zombie, or a card with no record, changes nothing.
        if (name == null || !cardColDic.TryGetValue(_cardID, out names))
        {
            return;
        }
        names.Remove(name);
    }

    /// <summary>
    /// 卡牌离场, 清除其碰撞记录
    /// </summary>
    public void RemoveCardCol(int _cardID)
    {
        cardColDic.Remove(_cardID);
    }

    /// <summary>
    /// 僵尸死亡, 从所有卡牌的碰撞记录里清除
    /// </summary>
    public void RemoveZombieCol(string _name)
    {
        // A dead zombie's name is removed from every card's list, which can lift the slowdown in
        // CardSpeedFx.
        foreach (var item in cardColDic.Values)
        {
            item.Remove(_name);
        }
    }

    private string GetZombieColName(Transform _col)
    {
        if (_col == null)
        {
            return null;
        }
        ColTools colTools = _col.GetComponent<ColTools>();
        if (colTools == null)
        {
            return null;
        }
        // Anything whose ColTools.ai is not a living AIZombies_InstancePort with a model gives
        // null and is ignored.
        AIZombies_InstancePort zombie = colTools.ai as AIZombies_InstancePort;
        if (zombie == null || zombie.Tran == null || zombie.Hp <= 0f)
        {
            return null;
        }
        // This is the unique name assigned in GetAIZombie.
        return zombie.names.name;
    }

    #endregion

    #region 僵尸

    private void ZombiesGenerated()
    {
        // Elapsed time since the state began. For example, at time 12 every due entry up to Time
        // 12 spawns in this frame, so one long frame can spawn several. The loop stops at the
        // first entry not yet due, so the lists must be sorted by Time.
        float time = gameTime - InstancePortManager.Inst.StateTime;
        List<ZombiesGeneratedInstance> list = InstancePortProp.Inst.zombiesGeneratedList;
        while (zombiesGenerateIndex < list.Count && time >= list[zombiesGenerateIndex].Time)
        {
            CreatAIZombie(list[zombiesGenerateIndex]);
            zombiesGenerateIndex++;
        }
        List<ZombiesGeneratedInstance> bossList = InstancePortProp.Inst.bossZombeesGeneratedList;
        while (bossGenerateIndex < bossList.Count && time >= bossList[bossGenerateIndex].Time)
        {
            CreatAIZombie(bossList[bossGenerateIndex]);
            bossGenerateIndex++;
        }
    }

    /// <summary>
    /// 按波次数据在出生点生成僵尸
    /// </summary>
    private AIZombies_InstancePort CreatAIZombie(ZombiesGeneratedInstance _data)
    {
        List<Transform> points = InstancePortManager.Inst.ZombieSpawnPoint;
        Transform born = null;
        if (points.Count > 0)
        {
            // For example, SpawningPosition 7 with 3 points uses index 2. With no points, the
            // zombie spawns near the origin.
            born = points[Mathf.Clamp(_data.SpawningPosition, 0, points.Count - 1)];
        }
        Vector3 pos = Vector3.zero;
        Quaternion rotation = Quaternion.identity;
        if (born != null)
        {
            pos = born.position;
            rotation = born.rotation;
        }
        // Random offset of up to 1 unit on X and Z.
        pos += new Vector3(Random.Range(-1f, 1f), 0, Random.Range(-1f, 1f));

        AIZombies_InstancePort ai = GetAIZombie(pos, rotation, _data, null);
        ai.StartBorn();
        if (ai.Type > 0)
        {
            AIManager.Inst.IsZombieFirstAppear(_data.ID);
        }
        return ai;
    }

    /// <summary>
    /// 召唤产生的僵尸 (模型已生成)
    /// </summary>
    public AIZombies_InstancePort CreatAIZombie(int _state, int _id, Vector3 _pos, ZombiesGeneratedInstance _zombieData, GameObject _obj = null)
    {
        // Writes the id into the data object the caller passed in.
        _zombieData.ID = _id;
        AIZombies_InstancePort ai = GetAIZombie(_pos, Quaternion.identity, _zombieData, _obj, _state);
        // Extra zombies do not raise curZombiesDiedNum when they die, but they still stop a win,
        // because JudgmentClearance needs an empty zombiesList.
        extraZombies.Add(ai);
        return ai;
    }

    /// <summary>
    /// 分裂出的僵尸
    /// </summary>
    public AIZombies_InstancePort CreatAIZombieFission(int _id, Transform _other, ZombiesGeneratedInstance _zombieData)
    {
        Vector3 pos = _other.position + Vector3.left * 0.3f;
        // Falls back to the parent's own position when 0.3 units to the left is outside the
        // region.
        if (!AIManager.Inst.IsWithinRegion(pos))
        {
            pos = _other.position;
        }
        AIZombies_InstancePort ai = GetAIZombie(pos, _other.rotation, _zombieData, null);
        extraZombies.Add(ai);
        return ai;
    }

    private AIZombies_InstancePort GetAIZombie(Vector3 _pos, Quaternion _rotation, ZombiesGeneratedInstance _zombieData, GameObject _obj, int _bornAt = 0)
    {
        int id = _zombieData.ID;
        if (_obj == null)
        {
            // Pool key is zombie plus AIManager's GetZombieID for the id.
            _obj = ObjectPoolCheckpoint.GetInstance().ABGetObj(ABProjectEnum.resource_prefab_zombie, "zombie" + AIManager.Inst.GetZombieID(id));
        }
        _obj.layer = LayerZombie;
        _obj.transform.SetParent(aiZomTransform);
        _obj.transform.position = _pos;
        _obj.transform.rotation = _rotation;

        AIZombies_InstancePort ai = new AIZombies_InstancePort();
        TZombieman table = TZombiemanReader.Lookup(id);
        // int.Parse throws if SkillID is not a number. Skill 11 gets a summon point, reused from
        // the model or taken from ObjectPool.
        if (table != null && int.Parse(table.SkillID) == 11)
        {
            //蚁后召唤点
            Transform summonPoint = _obj.transform.Find("summonPoint");
            if (summonPoint == null)
            {
                summonPoint = ObjectPool.GetInstance().ABGetObj(ABProjectEnum.resource_prefab_zombie, "summonPoint").transform;
                summonPoint.name = "summonPoint";
            }
            ai.summonPoint = summonPoint;
            ai.summonPoint.SetParent(_obj.transform);
            ai.summonPoint.localPosition = Vector3.zero;
            // Euler(1, 1, 1) degrees, not the identity rotation.
            ai.summonPoint.rotation = Quaternion.Euler(Vector3.one);
            ai.bornAt = _bornAt;
        }
        ai.InitData(_zombieData);
        ai.Born(_obj.transform, id);
        // For example, id 5 as the ninth zombie of the session gives 丧尸ID_5_8.
        ai.names.name = "丧尸ID_" + id + "_" + zombieSerial++;
        zombiesList.Add(ai);
        // A zombie created while paused starts paused.
        if (suspended)
        {
            ai.AnimPasue(true);
        }
        return ai;
    }

    /// <summary>
    /// 僵尸离场 (死亡回收)
    /// </summary>
    public void ZombiesDie(AIZombies_InstancePort _ai)
    {
        // A false return means this zombie was already handled, which prevents double counting.
        if (!zombiesList.Remove(_ai))
        {
            return;
        }
        if (_ai.Tran != null)
        {
            RemoveZombieCol(_ai.names.name);
        }
        // Extra zombies leave the set without being counted; wave zombies are counted only during
        // Run.
        if (!extraZombies.Remove(_ai) && state == ProcessStateAug.Run)
        {
            curZombiesDiedNum++;
        }
        // Immediate win check, in addition to the one in Update.
        JudgmentClearance();
    }

    /// <summary>
    /// 所有波次生成完毕且场上没有僵尸：胜利
    /// </summary>
    private void JudgmentClearance()
    {
        if (isSettle || state != ProcessStateAug.Run || suspended)
        {
            return;
        }
        // A win needs both spawn indexes at the end of their lists and no zombie left, summoned
        // ones included.
        if (zombiesGenerateIndex >= InstancePortProp.Inst.zombiesGeneratedList.Count
            && bossGenerateIndex >= InstancePortProp.Inst.bossZombeesGeneratedList.Count
            && zombiesList.Count == 0)
        {
            isSettle = true;
            InstancePortManager.Inst.SettleAccount(true);
        }
    }

    #endregion

    #region 资源箱与掉落

    /// <summary>
    /// 在资源点生成资源箱
    /// </summary>
    public AIZombiesPacket CreatAIZombiesPacket(Vector3 _pos)
    {
        GameObject obj = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_instanceport, "AIZombiesPacket", true);
        obj.name = "AIZombiesPacket";
        obj.layer = LayerZombie;
        obj.transform.SetParent(aiZomTransform);
        obj.transform.position = _pos;

        AIZombiesPacket packet = new AIZombiesPacket();
        // Born with ZombieMan3 cast to int as its id.
        packet.Born(obj.transform, (int)Zombieman.ZombieMan3);
        packetList.Add(packet);
        return packet;
    }

    public void RemoveAIZombiesPacket(AIZombiesPacket _packet)
    {
        packetList.Remove(_packet);
    }

    /// <summary>
    /// 掉落代币：分成几份抛洒在 _localPos 周围, 主角碰到后飞向主角并入账
    /// </summary>
    public void Create_Instanceport_aidrop(float _value, Vector3 _localPos)
    {
        if (_value <= 0f)
        {
            return;
        }
        // For example, 23 makes ceil(2.3) = 3 pieces of about 7.67, 4 makes 1 piece, and 100 is
        // capped at 5 pieces of 20. The pieces always add up to _value.
        int num = Mathf.Clamp(Mathf.CeilToInt(_value / 10f), 1, 5);
        float each = _value / num;
        for (int i = 0; i < num; i++)
        {
            GameObject drop = Instanceport_droppool.ABGetObj(ABProjectEnum.resource_prefab_instanceport, "Instanceport_aidrop");
            drop.transform.SetParent(aiZomTransform, false);
            drop.transform.localPosition = _localPos;

            // A SphereCollider is added only when there is no collider at all; every collider is
            // then made a trigger.
            if (drop.GetComponent<SphereCollider>() == null && drop.GetComponent<Collider>() == null)
            {
                drop.AddComponent<SphereCollider>();
            }
            foreach (Collider col in drop.GetComponents<Collider>())
            {
                col.isTrigger = true;
            }

            AICheck_InstancePort check = drop.GetComponent<AICheck_InstancePort>();
            if (check == null)
            {
                check = drop.AddComponent<AICheck_InstancePort>();
            }
            check.Born(3, each);

            // Spreads the pieces evenly round a circle with up to 0.5 rad of jitter. For example,
            // 4 pieces start near 0, π/2, π and 3π/2.
            float angle = Mathf.PI * 2f * i / num + Random.Range(0f, 0.5f);
            DoTweenManager.Inst.Instanceport_droptween(drop.transform, _localPos, Random.Range(0.8f, 1.6f), angle);
        }
    }

    #endregion

    #region 炮塔

    /// <summary>
    /// 在炮塔位生成炮塔 (0级为待建造, 交钱后建成)
    /// </summary>
    /// <param name="_posid">炮塔位 (从1开始)</param>
    /// <param name="_level">初始等级</param>
    /// <param name="_type">"1"机枪 "2"燃烧瓶 "3"雪球</param>
    public void CreatAIInstrument(int _posid, int _level, string _type, bool _isUnlock)
    {
        ContentType contentType = InstancePortProp.Inst.GetContentType(_type);
        InstancePortTower data = InstancePortProp.Inst.GetFacTable(contentType, _level);
        // Missing table data logs an error and creates no tower.
        if (data == null)
        {
            DebugGame.LogError("实例场炮塔数据为空 " + _posid + " : " + _type + " : " + _level);
            return;
        }

        AIInstrument_InstancePort_Attr attr = new AIInstrument_InstancePort_Attr();
        attr.Born(_posid, data.Id, _level, contentType, _isUnlock);

        //炮塔位：范围碰撞体 -> body -> 模型
        Transform posTran = GetTowerPosTran(_posid);
        // An existing capsule trigger on the position is reused.
        CapsuleCollider rangeCol = posTran.GetComponent<CapsuleCollider>();
        if (rangeCol == null)
        {
            rangeCol = posTran.gameObject.AddComponent<CapsuleCollider>();
        }
        rangeCol.isTrigger = true;
        Transform model = CreatAIInstrumentBody(posTran, data, _level);

        //交钱建造/升级的检测区
        GameObject checkObj = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_instanceport, "Instanceport_aicheck", true);
        checkObj.transform.SetParent(posTran, false);
        checkObj.transform.localPosition = Vector3.zero;
        if (checkObj.GetComponent<SphereCollider>() == null && checkObj.GetComponent<Collider>() == null)
        {
            checkObj.AddComponent<SphereCollider>();
        }
        foreach (Collider col in checkObj.GetComponents<Collider>())
        {
            col.isTrigger = true;
        }
        AICheck_InstancePort check = checkObj.GetComponent<AICheck_InstancePort>();
        if (check == null)
        {
            check = checkObj.AddComponent<AICheck_InstancePort>();
        }

        //攻击范围显示
        GameObject rangeObj = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_instanceport, "Instanceport_airange", true);
        rangeObj.transform.SetParent(posTran, false);
        rangeObj.transform.localPosition = Vector3.zero;
        // The range display is hidden at level 0.
        rangeObj.SetActive(_level > 0);

        AITower_InstancePort tower = new AITower_InstancePort(attr);
        tower.InstancePortBorn(attr, model, data.Id, check, rangeObj.transform);
        allAIInstrumentDic.Add(attr, tower);
    }

    /// <summary>
    /// 炮塔交满钱：升一级, 换模型
    /// </summary>
    public void UpAIInstrument(AIInstrument_InstancePort_Attr _attr)
    {
        AITower_InstancePort tower;
        if (_attr == null || !allAIInstrumentDic.TryGetValue(_attr, out tower))
        {
            return;
        }
        // For example, level 2 goes to 3, unless 3 exceeds MaxLv or the type's configured maximum.
        int level = _attr.MenuLevel + 1;
        if (level > _attr.MaxLv || level > InstancePortProp.Inst.GetInstrumentMax(_attr.ContentType))
        {
            DebugGame.Log("设施已达到最大等级");
            return;
        }
        InstancePortTower data = InstancePortProp.Inst.GetFacTable(_attr.ContentType, level);
        if (data == null)
        {
            return;
        }
        // The model is replaced first, then the attr and the tower take the new table id.
        Transform model = CreatAIInstrumentBody(GetTowerPosTran(_attr.PosID), data, level);
        _attr.Upgrade(data.Id);
        tower.UpgradeTempCamp(model, data.Id);
    }

    private Transform GetTowerPosTran(int _posid)
    {
        Transform towerRoot = InstancePortManager.Inst.body_tower;
        // A missing position node is created under body_tower; with no body_tower it ends up at
        // the scene root.
        Transform posTran = towerRoot != null ? towerRoot.Find(_posid.ToString()) : null;
        if (posTran == null)
        {
            posTran = new GameObject(_posid.ToString()).transform;
            posTran.SetParent(towerRoot, false);
        }
        return posTran;
    }

    /// <summary>
    /// 生成炮塔模型 (替换旧模型), 0级不显示
    /// </summary>
    private Transform CreatAIInstrumentBody(Transform _posTran, InstancePortTower _data, int _level)
    {
        Transform body = _posTran.Find("body");
        if (body == null)
        {
            body = new GameObject("body").transform;
            body.SetParent(_posTran, false);
        }
        // Old models under body are cleared first, so one model remains.
        GameProp.Inst.ClearTranChild(body);

        GameObject mode = GameProp.Inst.ABCreatObj(ABProjectEnum.resource_prefab_instrument, _data.Resources1, true);
        mode.transform.SetParent(body, false);
        mode.transform.localPosition = Vector3.zero;
        mode.transform.localRotation = Quaternion.identity;
        mode.SetActive(_level > 0);
        return mode.transform;
    }

    #endregion
}
