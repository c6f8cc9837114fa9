/*
 * Keeps the player's card roster and turns server and save data into it. It also places cards in
 * rooms and office slots, ranks and sorts them, and computes their stats and combat power.
 * StartCreat must run first: it caches combat-power factors, builds heroDic from the enabled card
 * table and restores saved levels and room bindings into RoomCardDic. LoadCardInfo then spawns the
 * saved workers and fills the idle crowd. Server callbacks (GetDate, the Obtain*DealWith methods,
 * CardUpOrder, TCardConversion) overwrite order and remainder and then persist through
 * SetDateJson. heroDic maps card ids to their attributes, cardHeroDic maps them to their spawned
 * AI heroes, and the sort rules read combat power through heroDic.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using CS;
using UnityEngine.UI;
/// <summary>
/// A negative order means the card is not owned. Most owned checks test order &gt;= 0, and a first
/// acquisition is detected by order == -1.
/// </summary>
public class CardManage
{
    /// <summary>
    /// Shared instance, taken from the generic Singleton holder when the class is first used.
    /// </summary>
    public static readonly CardManage Inst = Singleton<CardManage>.Inst;
    /// <summary>
    /// Read through each time, so a replaced GameProp config is picked up without re-caching; only
    /// the combat-power factors are cached separately.
    /// </summary>
    private MyGameConfig config { get { return GameProp.Inst.MyGameConfig; } }
    /// <summary>
    /// Overwritten by GetDate and TCardConversion from server values; no method here changes it
    /// locally.
    /// </summary>
    private int cardExchangeNum;
    /// <summary> 后台抽卡消息时的对卡牌一些信息进行赋值  </summary>
    public int CardExchangeNum { get { return cardExchangeNum; } }
    /// <summary>
    /// Latched true by the first newly acquired card in any obtain handler and cleared only by
    /// IsNewCardState, so the main-UI refresh event fires once per latch.
    /// </summary>
    private bool isNewCard = false;
    public bool IsNewCard { get { return isNewCard; } }
    /// <summary>
    /// Never assigned here; skill icons are fetched on demand through UIProp in GetSkillIconSprite.
    /// </summary>
    private Sprite[] skillIconSprites;

    /// <summary>
    ///办公卡牌位置相关
    /// </summary>
    public List<int> leisureHeroList = new List<int>();/// 当前休闲的卡牌
    /// <summary>
    /// Eight office positions holding card ids; a value of 0 or below means the slot is free.
    /// </summary>
    public int[] officeCard = new int[8];/// 当前办公的卡牌Id槽
    /// <summary>
    /// Reverse index from card id to its slot in officeCard; GetOfficeIndex and
    /// PositionOfficeRemoval keep both structures in step.
    /// </summary>
    public Dictionary<int, int> cardOfficeIndexDic = new Dictionary<int, int>();
    /// <summary>
    /// Places the card in a random free office slot and returns that slot. A card that already has
    /// a slot first gives it up, so it may land in the same or a different slot. Example: slots
    /// {5,0,0,9,0,0,0,0} for new card 7 give candidates 1,2,4,5,6,7, and one is chosen at random.
    /// </summary>
    public int GetOfficeIndex(int _cardId)
    {
        if (cardOfficeIndexDic.ContainsKey(_cardId))
        {
            // Freeing the old slot before collecting candidates keeps a card from holding two
            // slots and lets it be drawn again.
            officeCard[cardOfficeIndexDic[_cardId]] = 0;
        }
        List<int> curList = new List<int>();
        for (int i = 0; i < officeCard.Length; i++)
        {
            if (officeCard[i] <= 0)
            {
                curList.Add(i);
            }
        }
        // If every slot is occupied, curList is empty and indexing it throws, so callers need at
        // least one free slot.
        int currcid = curList[UnityEngine.Random.Range(0, curList.Count)];
        officeCard[currcid] = _cardId;
        /// 但是响应的卡牌尚未拥有当前位置的话
        /// 需要向idic里添加
        if (!cardOfficeIndexDic.ContainsKey(_cardId))
        {
            // The dictionary entry is added or overwritten to match the slot just written into
            // officeCard.
            cardOfficeIndexDic.Add(_cardId, currcid);
        }
        else
        {
            cardOfficeIndexDic[_cardId] = currcid;
        }
        return currcid;
    }
    /// <summary>
    /// Clears the card's office slot and its reverse entry; a card with no slot is ignored.
    /// </summary>
    public void PositionOfficeRemoval(int _cardId)
    {
        int _delete = -1;
        if (!cardOfficeIndexDic.ContainsKey(_cardId))
        {
            return;
        }
        _delete = cardOfficeIndexDic[_cardId];
        cardOfficeIndexDic.Remove(_cardId);
        officeCard[_delete] = 0;
    }

    private void InitSkillIcon()
    {
    }

    /// <summary>
    /// Skill ids start at 1 while the sprite list is indexed from 0, hence the minus one.
    /// </summary>
    public Sprite GetSkillIconSprite(int _skillID)
    {
        // Skill 37 shows the same icon as skill 19.
        if (_skillID == 37)
            _skillID = 19;
        return UIProp.Inst.GetSprites(SpritesType.CardSkillIcon, _skillID - 1);
    }

    /// <summary>
    /// These five factors are copied from config by CardCombatPowerInit during StartCreat; before
    /// that they are 0 and any combat power computed would be 0.
    /// </summary>
    private float cardCloseMagnification;//近战倍率
    private float cardRemoteMagnification;//远程倍率
    private float cardRareInitaiativeSkill;//稀有主动技能系数m
    private float cardNormalInitaiativeSkill;//普通主动技能系数m
    private float cardPassivitySkill;//被动技能系数m

    /// <summary>
    /// Every known card keyed by its id, owned or not; ownership and progress live in each
    /// HeroAttribute's order, remainder and level.
    /// </summary>
    private Dictionary<int, HeroAttribute> heroDic = new Dictionary<int, HeroAttribute>();
    /// <summary>
    /// Spawned scene heroes keyed by card id. CreatHero fills it, ArrayWorkHeroEnd empties it, and
    /// IsThereHero reports whether it holds any entry.
    /// </summary>
    private Dictionary<int, AICardHero> cardHeroDic = new Dictionary<int, AICardHero>();

    public Dictionary<int, HeroAttribute> HeroDic { get { return heroDic; } }
    public int CardCount { get { return heroDic.Count; } }
    /// <summary>
    /// Builds a new list on each call, so sorting the result never disturbs heroDic.
    /// </summary>
    public List<int> CardHeroId { get { return new List<int>(heroDic.Keys); } }

    /// <summary>
    /// Active management-skill values keyed by effect; ControlMapEffect writes them and
    /// GetMapEffect returns 0 for absent keys.
    /// </summary>
    private Dictionary<CardMapEffectEnum, float> mapEffectDic = new Dictionary<CardMapEffectEnum, float>();

    /// <summary> 当前所有卡牌槽 </summary>
    private Dictionary<int, int[]> RoomCardDic = new Dictionary<int, int[]>();

    /// <summary>
    /// Initial load. The roster is rebuilt from the table before the save is applied, so saved
    /// entries only update cards that are already known or add ones missing from the table pass.
    /// </summary>
    public void StartCreat()
    {
        // Must come before any combat-power call, because the sort rules read the cached factors.
        CardCombatPowerInit();

        string curjson = ReadWrite.Inst.CardDate.Read(false);

        DebugGame.Log("卡牌：" + curjson);

        // Only cards with Enable == 1 are registered here, and GetDateJson may add further ids
        // that are present in the save.
        heroDic.Clear();
        List<int> allCardIds = TCardReader.GetAllKey();
        for (int i = 0; i < allCardIds.Count; i++)
        {
            if (TCardReader.Lookup(allCardIds[i]).Enable == 1)
            {
                heroDic.Add(allCardIds[i], new HeroAttribute(allCardIds[i]));
            }
        }

        // With no save, the freshly built defaults are written out at once so the next start finds
        // a record.
        if (string.IsNullOrEmpty(curjson))
        {
            SetDateJson();
        }
        else
        {
            GetDateJson(curjson);
        }

        InitSkillIcon();
    }

    /// <summary>
    /// Spawns a worker for every non-empty saved room slot, using the start-up placement path, and
    /// then tops up the idle crowd. Call it after StartCreat, which fills RoomCardDic.
    /// </summary>
    public void LoadCardInfo()
    {
        DebugGame.LogError("卡牌放置"+RoomCardDic.Count);
        foreach (var item in RoomCardDic)
        {
            foreach (var _card in item.Value)
            {
                if (_card != 0)
                {
                    DebugGame.Log("卡牌" + item.Key + " " + _card);
                    // Passing true makes CreatWorkHero call LateBornPos, so restored workers
                    // appear already in place in their rooms.
                    CreatWorkHero(true, item.Key, _card);
                }
            }
        }
        CreatLeisureHero();
    }

    /// <summary>
    /// Tops up the wandering idle heroes to a random target of 6 to 8. Candidates are owned cards
    /// with no work room that are not already idle. It is skipped during the guide.
    /// </summary>
    public void CreatLeisureHero()
    {
        if (GameProp.Inst.isGuide)
            return;
        List<int> heroIDsList = new List<int>();/// 出现过的卡牌，增加出现的概率
        foreach (var item in HeroDic.Values)
        {
            int _id = item.ID;
            // A workRoom of 0 or below counts as not working, and leisureHeroList prevents the
            // same card from being spawned twice as idle.
            if (item.order >= 0 && item.workRoom <= 0&&!leisureHeroList.Contains(_id))
            {
                heroIDsList.Add(_id);
            }
        }
        DebugGame.LogError("卡牌："+heroIDsList.Count);
        // Unity's integer Random.Range excludes its upper bound, so the target is 6, 7 or 8.
        int minLim = UnityEngine.Random.Range(6, 9); /// 6~8
        // Example: 3 idle heroes, a target of 7 and 10 candidates give min(10, 4) = 4 new ones. If
        // the idle count already exceeds the target, count is negative and the loop adds nothing.
        int count = Mathf.Min(heroIDsList.Count , minLim - leisureHeroList.Count);
        for (int i = 0; i < count; i++)
        {
            // The chosen id is removed so it cannot be drawn twice in one pass. Candidates are
            // owned, so CreatHero returns a hero here.
            int _id = heroIDsList[UnityEngine.Random.Range(0, heroIDsList.Count)];
            heroIDsList.Remove(_id);
            CreatHero(_id).ChangeCardBehavior(CardBehaviorEnum.standby, 0);
            leisureHeroList.Add(_id);
        }
    }

    public void Update()
    {
    }

    #region 存储数据（数据处理）
    /// <summary>
    /// Serialises every card as "id,level,order,remainder,workRoom,bindingPosition;" and writes the
    /// whole string to the card save. For example, card 12 at level 3, order 1, 5 fragments,
    /// working in room 7 slot 0 becomes "12,3,1,5,7,0;". The string is returned as well.
    /// </summary>
    private string SetDateJson()
    {
        string saveString = "";
        // heroDic is walked in its own enumeration order, so the order of records in the save is
        // not sorted.
        foreach (var _n in heroDic)
        {
            saveString += _n.Key.ToString() + ",";
            saveString += _n.Value.level.ToString() + ",";
            saveString += _n.Value.order.ToString() + ",";
            saveString += _n.Value.remainder.ToString() + ",";
            saveString += _n.Value.workRoom.ToString() + ",";
            saveString += _n.Value.bindingPosition.ToString() + ";";
        }
        ReadWrite.Inst.CardDate.Write(saveString);
        return saveString;
    }

    /// <summary>
    /// Reads the format SetDateJson writes but applies only the id, level, workRoom and
    /// bindingPosition fields. Order and remainder are left to the server data that GetDate
    /// applies.
    /// </summary>
    private void GetDateJson(string _json)
    {
        // The trailing ';' leaves an empty last piece, which the IsNullOrEmpty check skips.
        string[] strings = _json.Split(';');

        foreach (string _n in strings)
        {
            if (!string.IsNullOrEmpty(_n))
            {
                string[] _value = _n.Split(',');
                // Ids in the save that are not in the table are still registered, so later code
                // reaching them by heroDic lookup finds an entry.
                if (!heroDic.ContainsKey(int.Parse(_value[0])))
                {
                    HeroAttribute w = new HeroAttribute(int.Parse(_value[0]));
                    heroDic.Add(int.Parse(_value[0]), w);
                }
                HeroAttribute _temp = heroDic[int.Parse(_value[0])];
                _temp.level = int.Parse(_value[1]);
                _temp.workRoom = int.Parse(_value[4]);
                _temp.bindingPosition = int.Parse(_value[5]);

                // Only a positive room with slot 0 or 1 is restored into RoomCardDic. Other values
                // keep their workRoom field but get no slot. Example: "12,3,1,5,7,0" puts card 12
                // into RoomCardDic[7][0].
                if (_temp.workRoom > 0 && _temp.bindingPosition >= 0 && _temp.bindingPosition < 2)
                {
                    if (!RoomCardDic.ContainsKey(_temp.workRoom))
                        RoomCardDic.Add(_temp.workRoom, new int[2]{ 0,0});
                    RoomCardDic[_temp.workRoom][_temp.bindingPosition] = _temp.ID;
                }
            }
        }

    }

    #endregion

    /// <summary>
    /// Applies the server roster. Unknown ids are added only when the card table has an entry, and
    /// then order and remainder are overwritten for every listed card.
    /// </summary>
    public void GetDate(CS.TCardHero[] cardHeroes, int _cardExchangeNum)
    {
        cardExchangeNum = _cardExchangeNum;
        foreach (var _date in cardHeroes)
        {
            if (!heroDic.ContainsKey(_date.id))
            {
                HeroAttribute w = new HeroAttribute(_date.id);
                // Skipping here means a server id with no table row never enters heroDic, so the
                // two lines below only run for registered ids.
                if (TCardReader.Lookup(w.ID) == null)
                    continue;
                heroDic.Add(w.ID, w);
            }
            heroDic[_date.id].order = _date.order;
            heroDic[_date.id].remainder = _date.remainder;
        }
    } 
     

    /// <summary>
    /// 处理获得卡牌的信息
    /// </summary>
    public void ObtainCardDataDealWith(CS.TCardExtractCallbackDataTcardList[] data, bool isAd = false)
    {
        // Processes one draw or exchange result. Ids missing from heroDic are ignored. The first
        // entry per id updates the stored totals through GetHeroInSerive, every entry becomes a
        // display record and a reward record, and then the shop is notified and the card display
        // or the ad reward panel opens.
        List<ObtainCardData> obtainCardDatas = new List<ObtainCardData>();
        List<int> cardIds = new List<int>();
        List<PresentationRewards> presentationRewards = new List<PresentationRewards>();
        for (int i = 0; i < data.Length; i++)
        {

            if (heroDic.ContainsKey(data[i].id))
            {

                ObtainCardData Oc = new ObtainCardData();
                Oc.id = data[i].id;
                ///  判定是不是第一次获得，数量中-1、1、10,9
                Oc.ftftAcquire = !heroDic.ContainsKey(data[i].id) || heroDic[data[i].id].order == -1;
                // First acquisition is detected by the stored order still being -1. isNew is only
                // ever raised here, never cleared, so a card stays marked until IsNewCardStateTwo
                // resets every flag.
                if (!heroDic[data[i].id].isNew)
                {
                    heroDic[data[i].id].isNew = Oc.ftftAcquire;
                }
                // Only the first new card while the flag is down runs the rarity unlock and the
                // main-UI refresh. Later new cards in the same batch still count through NewCard.
                if (!isNewCard && Oc.ftftAcquire)
                {
                    isNewCard = true;
                    SetNewCard(Oc.id);
                    GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event(22));
                }
                /// 因为服务器存在bug所以处理
                if (!cardIds.Contains(data[i].id))
                {
                    // Duplicate ids in one result are applied once with the first entry's totalNum
                    // and order. Later entries with the same id still add a display and a reward
                    // record.
                    cardIds.Add(data[i].id);
                    GetHeroInSerive(data[i].id, data[i].totalNum, data[i].order);
                }
                Oc.id = data[i].id;
                // currentNum is kept per entry, so the display shows each draw separately even
                // when ids repeat.
                Oc.currentNum = data[i].currentNum;
                obtainCardDatas.Add(Oc);
                TCard _card = TCardReader.Lookup(data[i].id);
                // Reward type 5 with the card's rarity; the last two arguments are left at 0 here.
                PresentationRewards _PresentationRewards = new PresentationRewards(5, data[i].id, _card.Rarity, 0, 0);
                presentationRewards.Add(_PresentationRewards);
            }
        }
        // Must run after the loop, since it reads the ftftAcquire flags collected above.
        NewCard(obtainCardDatas);
        GlobalNotifier.Notify(EventProp.UIShopEvent.Name, new EventProp.UIShopEvent(1, obtainCardDatas)); //通知商城更新时间
        // Ad-sourced results skip the card display and use the reward panel instead, so only one
        // of the two panels opens.
        if (obtainCardDatas != null && obtainCardDatas.Count > 0 && !isAd)
        {
            UIManager.Show<UICardDisplay>(new object[] { obtainCardDatas });
        }
        if (isAd)
            UIManager.Show<UIPresentationRewards>(new UIPresentationRewardsMessage(presentationRewards), "airdrop");
    }
    /// <summary>
    /// Same bookkeeping as ObtainCardDataDealWith, but with no shop notification and no panel; the
    /// TCard lookup result is not used.
    /// </summary>
    public void ObtainCardDataDealWith_NoShow(CS.TCardExtractCallbackDataTcardList[] data, bool isAd = false)
    {
        List<ObtainCardData> obtainCardDatas = new List<ObtainCardData>();
        List<int> cardIds = new List<int>();
        for (int i = 0; i < data.Length; i++)
        {

            if (heroDic.ContainsKey(data[i].id))
            {

                ObtainCardData Oc = new ObtainCardData();
                Oc.id = data[i].id;
                ///  判定是不是第一次获得，数量中-1、1、10,9
                Oc.ftftAcquire = !heroDic.ContainsKey(data[i].id) || heroDic[data[i].id].order == -1;
                if (!heroDic[data[i].id].isNew)
                {
                    heroDic[data[i].id].isNew = Oc.ftftAcquire;
                }
                if (!isNewCard && Oc.ftftAcquire)
                {
                    isNewCard = true;
                    SetNewCard(Oc.id);
                    GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event(22));
                }
                /// 因为服务器存在bug所以处理
                if (!cardIds.Contains(data[i].id))
                {
                    cardIds.Add(data[i].id);
                    GetHeroInSerive(data[i].id, data[i].totalNum, data[i].order);
                }
                Oc.id = data[i].id;
                Oc.currentNum = data[i].currentNum;
                obtainCardDatas.Add(Oc);
                TCard _card = TCardReader.Lookup(data[i].id);
            }
        }
        // The new-card log still runs, so first acquisitions are recorded even without any UI.
        NewCard(obtainCardDatas);
    }
    /// <summary>
    /// Handles level-gift cards. Amounts are summed per id for the reward list, while the first
    /// record per id supplies the totals and the displayed count. The reward entries are prepended
    /// to the caller's list, which is then shown together with the card display.
    /// </summary>
    public void ObtainLevelGiftDealWith(CS.LevelGiftCard[] data,List<PresentationRewards> presentationRewards)
    {
        DebugGame.Log("进入对数据处理");
        // Example: entries (id 4, currentNum 2) and (id 4, currentNum 3) give cardDic[4] = 5 and
        // keep the first record in cardDataDic.
        Dictionary<int, int> cardDic = new Dictionary<int, int>();
        Dictionary<int, CS.LevelGiftCard> cardDataDic = new Dictionary<int, CS.LevelGiftCard>();
        List<ObtainCardData> obtainCardDatas = new List<ObtainCardData>();
        List<int> cardIds = new List<int>();
        for (int i = 0; i < data.Length; i++)
        {
            int id = data[i].id;
            int currnum = data[i].currentNum;
            // Summing here instead of overwriting is what gives a reward amount of 5 in that
            // example.
            if (cardDic.ContainsKey(id))
            {
                cardDic[id] += currnum;
            }
            else
            {
                cardDic.Add(id,currnum);
            }
            // Only the first record per id is kept, so its totalNum and order are what
            // GetHeroInSerive applies.
            if (!cardDataDic.ContainsKey(id))
            {
                cardDataDic.Add(id,data[i]);
            }
        }

        DebugGame.Log("cardDic"+cardDic.Count);
        DebugGame.Log("cardDataDic" + cardDataDic.Count);

        // Iterating the merged dictionary instead of the raw array means each id yields one
        // display record, unlike the draw handlers.
        foreach (var item in cardDic)
        {
            if (heroDic.ContainsKey(item.Key))
            {


                DebugGame.Log("item.Key" + item.Key);


                ObtainCardData Oc = new ObtainCardData();
                Oc.id = item.Key;
                ///  判定是不是第一次获得，数量中-1、1、10,9
                Oc.ftftAcquire = !heroDic.ContainsKey(item.Key) || heroDic[item.Key].order == -1;
                // Same rule as the draw handlers: order -1 marks a first acquisition, and isNew
                // only ever rises here.
                if (!heroDic[item.Key].isNew)
                {
                    heroDic[item.Key].isNew = Oc.ftftAcquire;
                }
                if (!isNewCard && Oc.ftftAcquire)
                {
                    isNewCard = true;
                    SetNewCard(Oc.id);
                    GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event(22));
                }
                /// 因为服务器存在bug所以处理
                if (!cardIds.Contains(item.Key))
                {
                    cardIds.Add(item.Key);
                    GetHeroInSerive(item.Key, cardDataDic[item.Key].totalNum, cardDataDic[item.Key].order);
                }
                Oc.id = item.Key;
                // This shows the first record's currentNum, 2 in the example above, and not the
                // summed 5.
                Oc.currentNum = cardDataDic[item.Key].currentNum;
                obtainCardDatas.Add(Oc);
            }
        }
        DebugGame.Log("obtainCardDatas" + obtainCardDatas.Count);

        NewCard(obtainCardDatas);

        // Reward entries are built for every gift id, including ids that are not in heroDic and so
        // got no display record.
        foreach (var item in cardDic)
        {
            // The summed amount goes in the last argument and rarity is left at 0, unlike the draw
            // handler, which passes the rarity.
            PresentationRewards _PresentationRewards = new PresentationRewards(5, item.Key, 0, 0, item.Value);
            // Inserting at index 0 puts the card rewards ahead of the caller's existing entries,
            // in the reverse of the dictionary's order.
            presentationRewards.Insert(0, _PresentationRewards);
        }

        // The panel only opens when at least one registered card was granted, so gifts made only
        // of unknown ids show nothing.
        if (obtainCardDatas != null && obtainCardDatas.Count > 0)
        {
            // 播放独立的展示
            DebugGame.Log("显示抽卡Panel");
            UIManager.Show<UICardDisplay>(new object[] { obtainCardDatas,presentationRewards });
        }
    }

    /// <summary>
    /// Clears the new-card latch and refreshes the main UI; it does nothing when the latch is
    /// already down.
    /// </summary>
    public void IsNewCardState()
    {
        if (isNewCard)
        {
            isNewCard = false;
            GlobalNotifier.Notify(EventProp.Refresh_UIMain2Event.Name, new EventProp.Refresh_UIMain2Event(22));
        }
    }

    /// <summary>
    /// Only rarity 3 triggers a shop unlock, through supply type 12 with an argument of 1. Other
    /// rarities do nothing here.
    /// </summary>
    private void SetNewCard(int _id)
    {
        TCard card = TCardReader.Lookup(_id);
        switch (card.Rarity)
        {
            case 3:
                ShopManager.Inst.UnlockTrigger(GeneralProp.SupplyType.type12, 1);//首次解锁朴朴城号头像框
                break;
        }
    }

    /// <summary>
    /// Clears the per-card isNew markers for the whole roster. The isNewCard latch is handled
    /// separately by IsNewCardState.
    /// </summary>
    public void IsNewCardStateTwo()
    {
        foreach (var item in heroDic.Values)
        {
            item.isNew = false;
        }
    }
    /// <summary>
    /// Writes one new-card log entry per distinct first-acquired id, even if the id appears several
    /// times in the list.
    /// </summary>
    private void NewCard(List<ObtainCardData> obtainCardDatas)
    {
        List<int> obInt = new List<int>();
        for (int i = 0; i < obtainCardDatas.Count; i++)
        {
            if (obtainCardDatas[i].ftftAcquire && !obInt.Contains(obtainCardDatas[i].id))
            {
                DailyPaperManager.Inst.ADDLogCardMessage(LogDataItemType.NewCard, obtainCardDatas[i].id);
                obInt.Add(obtainCardDatas[i].id);
            }
        }
    }
    #region 获得卡片数据属性
    /// <summary>
    /// Returns null for unknown ids. Callers such as GetHeroInSerive and CreatHero dereference the
    /// result, so they expect a registered id.
    /// </summary>
    public HeroAttribute GetHeroAttribute(int _id)
    {
        if (!heroDic.ContainsKey(_id))
        {
            return null;
        }
        return heroDic[_id];
    }
    /// <summary>
    /// With the flag set, it overwrites the stored card to level 1 and order 1, changing the live
    /// roster and not a copy. Without the flag it always returns null.
    /// </summary>
    public HeroAttribute GetHeroAttributeTest(int _id, bool _ceshi = false)
    {
        if (_ceshi && heroDic.ContainsKey(_id))
        {
            heroDic[_id].level = 1;
            heroDic[_id].order = 1;
            return heroDic[_id];
        }
        return null;
    }

    /// <summary>
    /// The argument is used directly as a heroDic key, and a missing key throws.
    /// </summary>
    public HeroAttribute GetHeroAttributeWithIndex(int _index)
    {
        return heroDic[_index];
    }
    #endregion

    #region 配置卡牌属性
    /// <summary>
    /// 根据星级返回拥有卡牌升级条件
    /// </summary>
    /// <returns></returns>
    public int[] GetCardUps(int _cardid)
    {
        // Returns the per-order fragment cost array for the card's rarity. Element i is the cost
        // to go from order i to i + 1, as IsCardUpOrder reads it, and the length is the number of
        // orders the card can gain.
        int[] curs;
        switch (TCardReader.Lookup(_cardid).Rarity)
        {
            case 1:
                curs = config.SCradUP;
                break;
            case 2:
                curs = config.SRCradUP;
                break;
            case 3:
                curs = config.SSRCradUP;
                break;
            // Rarities outside 1 to 3 fall back to the rarity-1 costs instead of failing.
            default:
                curs = config.SCradUP;
                break;
        }
        return curs;
    }

    /// <summary>
    /// Applies a server total for one card. It overwrites order and remainder, refreshes the idle
    /// crowd, saves, auto-unlocks a card that has just reached one fragment, and raises a
    /// card-change event. Ids outside 1 to TCardSkillReader.dataCount and negative counts are
    /// ignored.
    /// </summary>
    public void GetHeroInSerive(int _id, int _num, int order)
    {
        // The upper bound is the skill table's row count. An id inside that range that is not in
        // heroDic still reaches the dereference below and throws.
        if (_id <= 0 || _num < 0 || _id > TCardSkillReader.dataCount)
        {
            return;
        }

        HeroAttribute hero = GetHeroAttribute(_id);
        hero.order = order;
        hero.remainder = _num;

        // Running this before the unlock step means a still-unowned card is not yet a candidate.
        // The second call below is what lets a newly unlocked card join the idle crowd.
        CreatLeisureHero();

        SetDateJson();

        // Example: order -1 with 1 fragment becomes order 0 locally, and an order-up request is
        // posted with an empty callback. The save written above still holds -1 until the next
        // save.
        if (hero.order == -1 && _num >= 1)
        {
            hero.order = 0;
            // The empty callback means the reply is not handled here.
            DateHandle.Inst.PostTCardUpOrder(_id, () => { });
            CreatLeisureHero();
        }

        // Raised on every accepted call, not only on unlock.
        GlobalNotifier.Notify(EventProp.CardChangeEvent.Name, new EventProp.CardChangeEvent(_id));
    }

    /// <summary>
    /// Same update as GetHeroInSerive without the auto-unlock step and without the card-change
    /// event. TCardConversion uses it for the leftover cards.
    /// </summary>
    public void GetHeroInSeriveTwo(int _id, int _num, int order)
    {
        if (_id <= 0 || _num < 0 || _id > TCardSkillReader.dataCount)
        {
            return;
        }

        HeroAttribute hero = GetHeroAttribute(_id);
        hero.order = order;
        hero.remainder = _num;

        CreatLeisureHero();

        SetDateJson();
    }

    /// <summary>
    /// 是否数量足够升级
    /// </summary>
    /// <param name="_a">卡片属性</param>
    /// <param name="_num">剩余碎片</param>
    /// <returns></returns>
    public int ParsingDebris(HeroAttribute _a, int _num)
    {
        // Takes one fragment off first when the count is positive, then subtracts each completed
        // order's cost that still fits. Example: costs {10,20,30}, order 2 and _num 35 give 34,
        // then 24, then 4, so 4 is returned.
        int[] order = GetCardUps(_a.ID);
        if (_num > 0)
            _num--;
        // The order must not exceed the cost array length, or order[i] is read past its end. A
        // cost that no longer fits is skipped, not clamped.
        for (int i = 0; i < _a.order; i++)
        {
            if ((_num - order[i]) >= 0)
            {
                _num -= order[i];
            }
        }
        return _num;
    }

    /// <summary>
    /// 可以升级
    /// </summary>
    /// <param name="_cardId"></param>
    /// <returns></returns>
    public bool IsCardUpOrder(int _cardId)
    {
        // Requires a registered id, because IsNotMaxOrder and the checks below dereference the
        // attribute.
        HeroAttribute hero = GetHeroAttribute(_cardId);

        if (!IsNotMaxOrder(_cardId))
            return false;
        // True when another order exists, the card is owned and the fragments cover the next cost.
        // Example: costs {10,20,30}, order 1 and remainder 20 give true; remainder 19 gives false.
        return (GetCardUps(_cardId).Length > hero.order
          && hero.order >= 0 && !(hero.remainder < GetCardUps(_cardId)[hero.order]));
    }
    /// <summary>
    /// 不是最大的表
    /// </summary>
    /// <param name="_cardId"></param>
    /// <returns></returns>
    public bool IsNotMaxOrder(int _cardId)
    {
        // Returns false once order reaches the cost array length, which means no further orders
        // are possible.
        HeroAttribute hero = GetHeroAttribute(_cardId);
        TCard _card = TCardReader.Lookup(hero.ID);
        int[] order = GetCardUps(_cardId); ;
        if (hero.order >= order.Length)             /// 等阶大于最大等级
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Trusts the server's reply for remainder and order and pushes the new values into the spawned
    /// hero, if one exists. It then saves and asks the card UI to refresh with event type 1.
    /// </summary>
    public void CardUpOrder(TCardUpOrderData _upOrderData)
    {
        HeroAttribute hero = GetHeroAttribute(_upOrderData.tcardId);
        ///  恢复服务器数据
        hero.remainder = _upOrderData.remainTotalNum;
        hero.order = _upOrderData.order;

        // An unspawned card has no live hero to update; CreatHero applies the attributes when it
        // is spawned later.
        if (cardHeroDic.ContainsKey(_upOrderData.tcardId))
            cardHeroDic[_upOrderData.tcardId].Upgrade(hero);

        SetDateJson();

        GlobalNotifier.Notify(EventProp.UICardEvent.Name, new EventProp.UICardEvent(1, _upOrderData.tcardId));//通知卡牌界面刷新数据
    }

    /// <summary>
    /// The cost is looked up by the card's current level, so it is the price of leaving that level.
    /// </summary>
    public float UpLevelCost(int _level)
    {
        return TCardUPCostReader.Lookup(_level).Money;
    }

    /// <summary>
    /// Levels a card by one. The cost for the old level is charged before the increment, so
    /// changing the order of these lines would charge the next level's price.
    /// </summary>
    public void UpLevelEffect(int _id)
    {
        HeroAttribute hero = heroDic[_id];
        // The flag arguments are passed to ControlMapResources as they are; IsCardUpLevel is where
        // affordability is checked.
        MapManagerProp.Inst.ControlMapResources(UpLevelCost(hero.level), false, true);
        hero.level += 1;
        heroDic[_id] = hero;

        // Reuses or spawns the hero and calls Upgrade, so the live stats follow the new level.
        CreatHero(_id);

        // Task and seven-day task progress both receive the new level, so they must run after the
        // increment.
        TaskProp.Inst.TaskJudgment(TaskProp.TaskType.type9, hero.ID, hero.level, 0);
        ActivitySevenDayProp.Inst.TaskJudgment(ActivitySevenDayProp.TaskType.type8, hero.ID, hero.level, 0);

        SetDateJson();

        // Card 8 alone also reports an analytics point, with two fixed 14-entry lists passed as
        // they are.
        if (_id == 8)
        {
            List<int> id2 = new List<int>() { 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15 }; //各个功能房间
            List<int> gold = new List<int>() { 466, 467, 468, 469, 470, 471, 472, 473, 474, 475, 476, 477, 478, 479 };//黄金砖成本
            SDKManager.inst.BuryThePoint(hero.level, id2, gold, true);
        }
    }

    /// <summary>
    /// True when the card is below its rarity's level cap, the current level's cost is affordable
    /// and the card is owned. cradMax is indexed by rarity - 1, so rarity 1 reads element 0.
    /// </summary>
    public bool IsCardUpLevel(int _id)
    {
        HeroAttribute hero = heroDic[_id];
        TCard _card = TCardReader.Lookup(hero.ID);
        int maxLevel = config.cradMax[_card.Rarity - 1];/// 金砖上限

        float cost = UpLevelCost(hero.level);
        return hero.level < maxLevel && MapManagerProp.Inst.IsExpendResources(cost) && !(GetHeroAttribute(_id).order < 0);
    }
    #endregion
    /// <summary>
    /// True once any hero has been spawned and not yet dropped by ArrayWorkHeroEnd.
    /// </summary>
    public bool IsThereHero { get { return cardHeroDic.Count != 0; } }


    #region 办公室卡牌气泡

    /// <summary>
    /// Returns copies of the owned cards (order &gt;= 0, ID non-zero), so the bubble sorts below
    /// can reorder them without touching heroDic.
    /// </summary>
    public List<HeroAttribute> GetAttributeHeroPossessList()
    {
        List<HeroAttribute> curList = new List<HeroAttribute>();
        foreach (var item in HeroDic.Values)
        {
            if (item.ID != 0 && item.order >= 0)
            {
                curList.Add(CopyHeroAttribute(item));
            }
        }

        return curList;
    }

    /// <summary>
    /// 卡牌属性复制
    /// </summary>
    /// <param name="_h"></param>
    /// <returns></returns>
    private HeroAttribute CopyHeroAttribute(HeroAttribute _h)
    {
        // Only ID, level, order and remainder are copied; workRoom and bindingPosition keep
        // whatever the constructor sets.
        return new HeroAttribute(_h.ID) { level = _h.level, order = _h.order, remainder = _h.remainder };
    }

    /// <summary>
    /// In-place bubble sort that stops early after a pass with no swaps.
    /// </summary>
    public void AttributeHeroBubbleSort(List<HeroAttribute> _list)
    {
        HeroAttribute p = null;
        for (int i = 0; i < _list.Count; i++)
        {
            bool isPD = false;
            for (int j = 0; j < _list.Count - 1 - i; j++)
            {
                bool _switch = false;
                HeroAttribute hd = _list[j];
                HeroAttribute pd = _list[j + 1];
                // The else-if chain moves to the next test whenever the previous one fails, not
                // only on ties. A lower-rarity card with a higher order or level still swaps
                // ahead.
                if (TCardReader.Lookup(pd.ID).Rarity > TCardReader.Lookup(hd.ID).Rarity)   /// 星级
                {
                    _switch = true;
                }
                else if (pd.order > hd.order)   /// 重数
                {
                    _switch = true;
                }
                else if (pd.level > hd.level)       /// 等级
                {
                    _switch = true;
                }
                if (_switch)
                {
                    p = hd;
                    _list[j] = pd;
                    _list[j + 1] = p;
                    p = null;
                    if (!isPD)
                    {
                        isPD = true;
                    }
                }
            }
            // No swap in a full pass means the list is already in this rule's order.
            if (!isPD)
            {
                break;
            }
        }
    }

    /// <summary>
    /// Same bubble pass, using ReorderRulesTwo, which puts owned cards ahead and then ranks by
    /// combat power before rarity, order, level and ID.
    /// </summary>
    public void AttributeHeroBubbleSortTwo(List<HeroAttribute> _list)
    {
        HeroAttribute p = null;
        for (int i = 0; i < _list.Count; i++)
        {
            bool isPD = false;
            for (int j = 0; j < _list.Count - 1 - i; j++)
            {
                HeroAttribute hd = _list[j];
                HeroAttribute pd = _list[j + 1];
                if (ReorderRulesTwo(hd.ID, pd.ID))
                {
                    p = hd;
                    _list[j] = pd;
                    _list[j + 1] = p;
                    p = null;
                    if (!isPD)
                    {
                        isPD = true;
                    }
                }
            }
            if (!isPD)
            {
                break;
            }
        }
    }
    #endregion

    /// <summary>
    /// Fun == 1 marks melee; GetCardIndexs pairs it with room type 1, and combat power uses the
    /// close-range factor for it.
    /// </summary>
    public bool IsMelee(int _id)
    {
        return TCardReader.Lookup(_id).Fun == 1;
    }

    /// <summary>
    /// 外部调用生成卡牌 
    /// </summary>
    /// <param name="_id"></param>
    /// <returns></returns>
    public AICardHero CreatHero(int _id)
    {
        // Unowned cards never get a hero, so callers can receive null.
        AICardHero card = null;
        if (GetHeroAttribute(_id).order < 0)
            return card;
        // An existing hero is reused, so a card has at most one hero in cardHeroDic.
        if (cardHeroDic.ContainsKey(_id))
        {
            card = cardHeroDic[_id];
        }
        else
        {
            DebugGame.LogError("新建一个卡牌"+_id);
            card = AIManager.Inst.CreatAICardHero(_id);
            cardHeroDic.Add(_id, card);
        }
        // Runs on reuse as well, so every call also refreshes the hero's stats from the current
        // attribute.
        card.Upgrade(GetHeroAttribute(_id));
        return card;
    }

    /// <summary>
    /// Lookup only; unlike CreatHero it never spawns a hero.
    /// </summary>
    public AICardHero GetAICardHero(int _cardId)
    {
        AICardHero card = null;
        if (cardHeroDic.ContainsKey(_cardId))
        {
            card = cardHeroDic[_cardId];
        }
        return card;
    }
    
    /// <summary>
    /// 计算卡牌实际属性
    /// </summary>
    /// <param name="_heroAttribute"></param>
    /// <param name="_cardDate"></param>
    /// <param name="_hpMax"></param>
    /// <param name="_atk"></param>
    public void GetAICardHeroAttrValue(HeroAttribute _heroAttribute, TCard _cardDate
              , out float _hpMax, out float _atk)
    {
        // Level 1 and below use a factor of 1; higher levels read the upgrade table row for level
        // - 1. Example: HPBasic 100, order 2 and level 1 give 100 × 1 × 1.2 = 120.
        int nowLevel = _heroAttribute.level;        /// 卡牌等级
        int nowOrder = _heroAttribute.order;        /// 卡牌等级

        _hpMax = GetAttrValueMax(_cardDate.HPBasic, nowOrder
          , nowLevel <= 1 ? 1 : TCardUPReader.Lookup(nowLevel - 1).HP);
        _atk = GetAttrValueMax(_cardDate.AtkBasic, nowOrder
          , nowLevel <= 1 ? 1 : TCardUPReader.Lookup(nowLevel - 1).Atk);
    }

    public float GetAttrValueMax(float _basic, int _order, float _fx)
    {
        // Each order adds 10 percent on top of base × level factor; order 0 leaves it unchanged.
        return _basic * _fx * (1 + _order * .1f);
    }



    #region 卡牌经营技能相关
    /// <summary> 获取卡牌经营技能参数 </summary>
    public float GetMapEffect(CardMapEffectEnum _enum)
    {
        // Absent effects read as 0.
        if (mapEffectDic.ContainsKey(_enum))
        {
            return mapEffectDic[_enum];
        }
        return 0;
    }
    /// <summary>
    /// 控制卡牌经营技能参数
    /// </summary>
    /// <param name="_skillID">技能ID</param>
    /// <param name="_cardID">卡牌ID</param>
    /// <param name="_e">卡牌行为</param>
    public void ControlMapEffect(int _skillID, int _cardID, CardBehaviorEnum _e)
    {
        // Applies or removes a management skill according to the card's behaviour. The skill id is
        // cast directly to the effect enum, so their numbering must line up.
        bool isTrue = false;
        CardMapEffectEnum mapEffect = (CardMapEffectEnum)_skillID;
        switch (_e)
        {
            /// 排列 卡牌恢复正常
            case CardBehaviorEnum.array:
                // Returning to array removes the effect completely, even if another card supplied
                // the same skill id.
                isTrue = true;
                if (mapEffectDic.ContainsKey(mapEffect))
                {
                    mapEffectDic.Remove(mapEffect);
                }
                DebugGame.Log("卡牌经营技能移除" + (int)mapEffect );
                break;
            /// 工作 卡牌激活技能   *（卡牌重数加成）
            case CardBehaviorEnum.work:
                // Working sets the value instead of adding to it, so the last card to start work
                // with a given skill id decides its value.
                isTrue = true;
                TCardSkill cardSkill = TCardSkillReader.Lookup(_skillID);
                // Example: SkillNum 0.1, SkillAdd 0.02 and order 3 give 0.1 + 0.06 = 0.16.
                float _skillValue = cardSkill.SkillNum + cardSkill.SkillAdd * GetHeroAttribute(_cardID).order;
                if (mapEffectDic.ContainsKey(mapEffect))
                {
                    mapEffectDic[mapEffect] = _skillValue;
                }
                else
                {
                    mapEffectDic.Add(mapEffect, _skillValue);
                }
                DebugGame.Log("卡牌经营技能添加" + (int)mapEffect+"  "+ _skillValue);
                break;
        }
        // Any other behaviour leaves isTrue false, so no refresh events are sent.
        if (isTrue && (_e == CardBehaviorEnum.array || _e == CardBehaviorEnum.work))
        {
            // Quest and warehouse effects change the value without notifying anything. The listed
            // room effects refresh resource views 3 and 25 and room view 6.
            switch (mapEffect)
            {
                case CardMapEffectEnum.questTeam:
                    break;
                case CardMapEffectEnum.questTeamAdd:
                    break;
                case CardMapEffectEnum.warehouse:
                    break;
                case CardMapEffectEnum.warehouseAdd:
                    break;
                case CardMapEffectEnum.diningDecline:
                case CardMapEffectEnum.diningAdd:
                case CardMapEffectEnum.dining:
                case CardMapEffectEnum.guard:
                case CardMapEffectEnum.guardAdd:
                case CardMapEffectEnum.hospital:
                case CardMapEffectEnum.hospitalAdd:
                case CardMapEffectEnum.health:
                case CardMapEffectEnum.cleaning:
                case CardMapEffectEnum.cleaningDown:
                case CardMapEffectEnum.cleaningDecline:
                case CardMapEffectEnum.buidle:
                    GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(3));
                    GlobalNotifier.Notify(EventProp.RefreshResEvent.Name, new EventProp.RefreshResEvent(25));
                    GlobalNotifier.Notify(EventProp.UIRoomEvent.Name, new EventProp.UIRoomEvent(6));
                    break;
            }
        }
    }
    #endregion

    /// <summary>
    /// 是否可以切换卡牌
    /// </summary>
    public bool IsCanSwitchCard {
        get {
            // Switching is allowed from hour 6 up to, but not including, hour 20.
            return (TimeManager.Inst.H < 20 && TimeManager.Inst.H >= 06);
        }
    }

    #region 房间管理 
    /// <summary>
    /// Returns the slot (0 or 1) holding the card in a room, or -1. An id of 1037 is folded back to
    /// 37, matching the 1000 offset that CreatWorkHero adds to the dining room id.
    /// </summary>
    public int GetCardRoomSlotIndex(int _workRoom, int _cardId) {
        if (_workRoom == 1037)
            _workRoom = 37;
        if (RoomCardDic.ContainsKey(_workRoom)) {
            for (int i = 0; i < RoomCardDic[_workRoom].Length; i++) {
                if (RoomCardDic[_workRoom][i] == _cardId) {
                    return i;
                }
            }
        }
        return -1;
    }
    
    /// <summary>
    /// Always returns a two-element array. Rooms without an entry give {null, null}. An empty slot
    /// holds 0, which GetHeroAttribute turns into null unless a card 0 is registered.
    /// </summary>
    public HeroAttribute[] GetRoomCard(int _roomId)
    {
        HeroAttribute[] _card = new HeroAttribute[2] { null,null };
        if (RoomCardDic.ContainsKey(_roomId))
        {
            for (int i = 0; i < RoomCardDic[_roomId].Length; i++)
            {
                if (RoomCardDic[_roomId][i] != -1)
                {
                    _card[i] = GetHeroAttribute(RoomCardDic[_roomId][i]);
                }
                else
                {
                    _card[i] = null;
                }
            }
        }
        return _card;
    }

    /// <summary>
    /// False for rooms with no entry. The slot index must be 0 or 1, or the array read throws.
    /// </summary>
    public bool GetISRoomCard(int _roomId,int _slotIndex)
    {
        if (!RoomCardDic.ContainsKey(_roomId))
            return false;
        return RoomCardDic[_roomId][_slotIndex] != 0 ;
    }



    /// <summary>
    /// 更换卡牌
    /// </summary>
    /// <param name="_roomId"></param>
    /// <param name="_cardId"></param>
    /// <param name="type"></param>
    public void SwitchCard(int _roomId, int _cardId, bool type , int _slotIndex = 0 ) {
        // The room row is only looked up for positive ids. The occupied-slot branches read
        // curRoom.Type, so type == true expects a positive room id.
        Room curRoom = null;
        if (_roomId > 0)
        {
            curRoom = RoomReader.Lookup(_roomId);
        }
        // Room -1 clears the card's own current room at the given slot. That room must exist in
        // RoomCardDic, or the indexer throws.
        if (_roomId == -1)                  /// 卡牌取消休息
        {
            int oldRoomId = heroDic[_cardId].workRoom;
            RoomCardDic[oldRoomId][_slotIndex] = 0;
            heroDic[_cardId].UntyingRoom();
            ArrayWorkHero(_cardId);
        }
        else if (!type)                     /// 原房间出现的卡牌使用者 
        {
            // type == false removes the card from the slot of the named room and sends it to the
            // array behaviour, if the room is tracked.
            if (RoomCardDic.ContainsKey(_roomId))
            {
                RoomCardDic[_roomId][_slotIndex] = 0;
                heroDic[_cardId].UntyingRoom();
                ArrayWorkHero(_cardId);
            }
        }
        else if (RoomCardDic.ContainsKey(_roomId) && curRoom.Type == 1
            && RoomCardDic[_roomId][_slotIndex] != 0)                  /// 卡牌位置上有卡牌职员
        {
            // The displaced card only has workRoom set to -1; its binding position is not reset
            // through UntyingRoom.
            int oldHeroId = RoomCardDic[_roomId][_slotIndex];
            int newRoomId = heroDic[_cardId].workRoom;

            heroDic[oldHeroId].workRoom = -1;
            // The incoming card's earlier slot is emptied before rebinding, so it never occupies
            // two rooms.
            if (newRoomId != -1 && RoomCardDic.ContainsKey(newRoomId))
            {
                int oldHeroIndex = GetCardRoomSlotIndex(newRoomId, _cardId);
                RoomCardDic[newRoomId][oldHeroIndex] = 0;/// 将之前的房间 去掉 这个卡牌
            }
            heroDic[_cardId].BindingRoom(_roomId, _slotIndex);
            RoomCardDic[_roomId][_slotIndex] = _cardId;/// 新房间设置上这个卡牌
            // The new worker is spawned before the displaced one leaves, and the UI is then told
            // about the displaced id.
            CreatWorkHero(false, _roomId, _cardId);/// 新卡牌出现
            ArrayWorkHero(oldHeroId);/// 将之前的卡牌的职员让他不显示了

            /// 对之前的职员进行更新
            GlobalNotifier.Notify(EventProp.UIRoomEvent.Name, new EventProp.UIRoomEvent(1, oldHeroId.ToString()));
        }
        else if (curRoom.Type != 1 && RoomCardDic.ContainsKey(_roomId) 
            && RoomCardDic[_roomId][_slotIndex] != 0)/// 非卡牌位置上有卡牌职员
        {
            // Same steps as the branch above; this path handles non-type-1 rooms whose slot is
            // already occupied.
            int oldHeroId = RoomCardDic[_roomId][_slotIndex];
            int newRoomId = heroDic[_cardId].workRoom;

            heroDic[oldHeroId].workRoom = -1;
            if (newRoomId != -1 && RoomCardDic.ContainsKey(newRoomId))
            {
                int oldHeroIndex = GetCardRoomSlotIndex(newRoomId, _cardId);
                RoomCardDic[newRoomId][oldHeroIndex] = 0;/// 将之前的房间 去掉 这个卡牌
            }
            heroDic[_cardId].BindingRoom(_roomId, _slotIndex);
            RoomCardDic[_roomId][_slotIndex] = _cardId;/// 新房间设置上这个卡牌
            CreatWorkHero(false, _roomId, _cardId);/// 新卡牌出现
            ArrayWorkHero(oldHeroId);/// 将之前的卡牌的职员让他不显示了

            /// 对之前的职员进行更新
            GlobalNotifier.Notify(EventProp.UIRoomEvent.Name, new EventProp.UIRoomEvent(1, oldHeroId.ToString()));
        }
        else
        {
            // An empty or untracked slot goes here. A missing room gets a fresh {0,0} pair first.
            if (!RoomCardDic.ContainsKey(_roomId))
            {
                RoomCardDic.Add(_roomId, new int[2]{ 0,0});
            }
            // Reassigning a card to the slot it already holds returns early, so nothing is saved
            // or respawned.
            if (RoomCardDic[_roomId][_slotIndex] == _cardId)
                return;
            if (RoomCardDic[_roomId][_slotIndex] == 0 
                || RoomCardDic[_roomId][_slotIndex] != _cardId)
            {
                RoomCardDic[_roomId][_slotIndex] = _cardId;
            }
            // The card's previous slot, found by searching its old room, is cleared after the new
            // slot is written. A -1 search result is skipped.
            if (heroDic[_cardId].workRoom != -1 
                && RoomCardDic.ContainsKey(heroDic[_cardId].workRoom))
            {
                int _index = GetCardRoomSlotIndex(heroDic[_cardId].workRoom, _cardId);
                if(_index != -1)
                {
                    RoomCardDic[heroDic[_cardId].workRoom][_index] = 0;
                }
            }

            heroDic[_cardId].BindingRoom(_roomId , _slotIndex);
            CreatWorkHero(false, _roomId, _cardId);
        }
        // Every path except the early return persists the roster.
        UpdateCardRoomInfo();
    }

    /// <summary>
    /// Spawns or reuses the card's hero and sends it to work. Rooms 3 and below get the dining
    /// behaviour, others the exercise behaviour. The idle crowd is then topped up, since the card's
    /// workRoom has changed.
    /// </summary>
    private void CreatWorkHero(bool _isStart, int _roomID, int _id)
    {
        AICardHero curCard = CreatHero(_id);
        if (curCard == null)
        {
            return;
        }
        // The behaviour is chosen from the raw room id, before the dining room's id is offset
        // below.
        CardBehaviorEnum curCardBehavior = _roomID <= 3 ? CardBehaviorEnum.dining : CardBehaviorEnum.artForExercise;
        // The dining room's id gains 1000 before it reaches the hero; GetCardRoomSlotIndex
        // reverses that form for 1037.
        _roomID = _roomID == MapManagerProp.Inst.GetRoomID(MapFacilityEnum.dining) ? 1000 + _roomID : _roomID;
        // Only the start-up path places the hero at its work position immediately; a live switch
        // lets it move there.
        if (_isStart)
            curCard.LateBornPos(curCardBehavior, _roomID);
        curCard.ChangeCardBehavior(curCardBehavior, _roomID);
        CreatLeisureHero();
    }


    /// <summary>
    /// Unspawned cards are ignored; a spawned hero is sent to the array behaviour with room -1.
    /// </summary>
    private void ArrayWorkHero(int _cardID)
    {
        if (cardHeroDic.ContainsKey(_cardID))
        {
            cardHeroDic[_cardID].ChangeCardBehavior(CardBehaviorEnum.array, -1);
        }
    }
    /// <summary>
    /// Dropping the entry means the next CreatHero spawns a new hero for this card.
    /// </summary>
    public void ArrayWorkHeroEnd(int _cardID)
    {
        if (cardHeroDic.ContainsKey(_cardID))
        {
            cardHeroDic.Remove(_cardID);
        }
    }

    public void UpdateCardRoomInfo()
    {
        SetDateJson();
    }



    /// <summary>
    /// 获取房间可以获得的卡牌Index
    /// </summary>
    /// <param name="_roomId"></param>
    /// <returns></returns>
    public List<int> GetCardIndexs(int _roomId)    
    {
        // Lists owned cards eligible for a room. Room type 1 takes Fun 1 cards and type 2 takes
        // Fun 2 cards. Any other card qualifies when its third skill's TakeEffect list names the
        // room. The result is then sorted by UIRoomCardReorder.
        List<int> curList = new List<int>();
        foreach (var item in heroDic)
        {
            if (item.Value.order >= 0 )
            {
                TCard _card = TCardReader.Lookup(item.Value.ID);
                // GetRoom is looked up for each card, and a missing room throws here.
                if ((MapManagerProp.Inst.GetRoom(_roomId).Type == 1 && _card.Fun == 1) ||
                    (MapManagerProp.Inst.GetRoom(_roomId).Type == 2 && _card.Fun == 2))
                {
                    curList.Add(_card.ID);
                }
                else
                {
                    int skill = _card.Skill3;/// 技能
                    if (skill != 0)
                    {
                        // TakeEffect is a comma-separated list of room ids compared as strings.
                        // Example: "5,7" matches room 7 but not room 57.
                        string[] strs = TCardSkillReader.Lookup(skill).TakeEffect.Split(',');
                        foreach (var _str in strs)
                        {
                            if (_str == _roomId.ToString() && !curList.Contains(_card.ID))
                            {
                                curList.Add(_card.ID);
                            }
                        }
                    }
                }
            }
        }
        // Sorting happens last, so the ranking sees the full candidate list.
        curList = UIRoomCardReorder(curList, _roomId);
        return curList;
    }


    /// <summary>
    /// The unowned counterpart of GetCardIndexs, covering only skill-driven rooms. Type 1 and type
    /// 2 rooms always return an empty list.
    /// </summary>
    public List<int> GetCardIndexs_Null(int _roomId)    /// 暂时未拥有的卡牌列表
    {
        List<int> curList = new List<int>();
        if (MapManagerProp.Inst.GetRoom(_roomId).Type == 1 ||
            MapManagerProp.Inst.GetRoom(_roomId).Type == 2 )
        {
            return curList;
        }

        List<int> allTCardDic = TCardReader.GetAllKey();
        for (int i = 0; i < allTCardDic.Count; i++)
        {
            TCard _card = TCardReader.Lookup(allTCardDic[i]);
            if (_card.Enable != 0)
            {
                int skill = _card.Skill3;/// 技能
                if (skill != 0)
                {
                    string[] strs = TCardSkillReader.Lookup(skill).TakeEffect.Split(',');
                    foreach (var _str in strs)
                    {
                        if (_str == _roomId.ToString() && !curList.Contains(_card.ID)
                            && heroDic[_card.ID].order < 0)
                        {
                            // The ownership test indexes heroDic directly, so any enabled card
                            // whose skill names the room must be registered, or the lookup throws.
                            curList.Add(_card.ID);
                        }
                    }
                }
            }
        }
        curList = UIRoomCardReorder(curList, _roomId);
        return curList;
    }
    /// <summary> 获取办公室还未拥有的卡牌Id列表 </summary>
    /// <returns></returns>
    public List<int> GetNotOwnedCardIds()
    {
        // Collects every enabled card whose stored order is negative. heroDic is indexed directly,
        // so each enabled table id must be registered.
        List<int> tCardIds = new List<int>();
        List<int> allTCardIds = TCardReader.GetAllKey();
        for (int i = 0; i < allTCardIds.Count; i++)
        {
            int _cardId = allTCardIds[i];
            if (TCardReader.Lookup(_cardId).Enable != 0
                             && !tCardIds.Contains(_cardId)
                             && heroDic[_cardId].order < 0)
            {
                tCardIds.Add(_cardId);
            }
        }

        return tCardIds;
    }

    /// <summary>
    /// Sets star sprites from a tier total of max(order, 0) + 2 + rarity + _addOrder. Children
    /// below the remainder show tier a, the rest tier a - 1. A null card hides every star.
    /// </summary>
    public void RefreshStar(Transform stars, HeroAttribute _mCard , int _addOrder = 0 ) {
        if (_mCard != null)
        {
            TCard card = TCardReader.Lookup(_mCard.ID);
            int curover = _mCard.order <= 0 ? 0 : _mCard.order;
            int id = curover + (2 + card.Rarity) + _addOrder;
            // Example: rarity 3, order 2 gives 7, so b = 2 and a = 1. The first two stars use
            // sprite "1" and the others "0".
            int b = id % 5;
            int a = (int)Math.Floor(id / 5f);
            // Exact multiples of five count as five full stars of the lower tier. Example: 5 gives
            // b = 5 and a = 0, so the first five stars use sprite "0".
            if (b == 0 && id != 0) { b = 5; }
            if (b == 5 && a > 0) { a--; }
            for (int i = 0; i < stars.childCount; i++)
            {
                // Example: rarity 1, order 0 gives 3, so a = 0 and b = 3. Stars 0 to 2 get "0" and
                // any further star asks for "-1".
                int ind = (i < b) ? a : a - 1;
                // The sprite name is the tier number as text, loaded from the card-star asset
                // group.
                stars.GetChild(i).GetComponent<Image>().sprite = GameProp.Inst.ABGetSprite(ABProjectEnum.resource_ui_card_star, ind + "");
                stars.GetChild(i).gameObject.SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < stars.childCount; i++)
            {
                stars.GetChild(i).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Sorts a copy of the ids with a full bubble sort and no early exit. Rooms that are missing or
    /// not type 1 or 2 use RoomReorderRules; type 1 and 2 rooms use RoomReorderRulesTwo, which adds
    /// combat power.
    /// </summary>
    public List<int> UIRoomCardReorder( List<int> _cardindexs,int _room )  /// 重数 等级 ID 招募
    {
        Room room = RoomReader.Lookup(_room);
        bool isPassive;
        if (room == null)
            isPassive = true;
        else
            isPassive = (room.Type != 1 && room.Type != 2);
        // Working on a copy leaves the caller's list untouched.
        List<int> curList = new List<int>(_cardindexs);
        for (int i = 0; i < curList.Count - 1; i++)      //比较轮数
        {
            for (int j = 0; j < curList.Count - 1 - i; j++)  //每轮比较次数
            {
                bool _switch;
                if (isPassive)
                    _switch = RoomReorderRules(curList[j], curList[j + 1] , _room);
                else
                    _switch = RoomReorderRulesTwo(curList[j], curList[j + 1], _room);
                DebugGame.Log("check cardmanager _switch " + _switch);
                if (_switch)
                {
                    int p = curList[j];
                    curList[j] = curList[j + 1];          //前后两数交换l
                    curList[j + 1] = p;
                }
            }
        }
        string _index = "";
        foreach (var item in curList)
        {
            _index += item + ",";
        }
        // The comma-joined string above is built but not returned.
        return curList;
    }

    /// <summary>
    /// Returns true when the second card should move ahead of the first. A card working in this
    /// room moves forward. An idle card passes one working elsewhere. Two idle cards compare order,
    /// rarity and level, each higher first, and then the lower ID first.
    /// </summary>
    private bool RoomReorderRules(int _cardid1, int _cardid2,int _room)  /// 重数 等级 ID 招募
    {
        HeroAttribute hd = heroDic[_cardid1];  ///hd==黄牌      
        HeroAttribute pd = heroDic[_cardid2];  ///pd==紫牌   
        TCard hdc = TCardReader.Lookup(hd.ID);
        TCard pdc = TCardReader.Lookup(pd.ID);
        // Checked before the first card's own room, so when both work in this room they swap on
        // every comparison.
        if (_room == pd.workRoom)    /// 当前房间紫牌可以工作
        {
            return true;
        }
        if (_room == hd.workRoom)    /// 当前房间黄牌可以工作
        {
            return false;
        }
        // Pairs not covered, such as both working elsewhere or an idle first card against a second
        // working elsewhere, fall to the final false and stay as they are.
        if (hd.workRoom != -1 && hd.workRoom != _room && pd.workRoom == -1)        ///当前房间非黄牌工作 && 其他房间不有非该房间卡牌
        {
            return true;
        }
        // Idle means workRoom exactly -1; other non-positive values do not reach this ranking.
        if (hd.workRoom == -1 && pd.workRoom == -1)             /// 无人工作
        {
            if (pd.order > hd.order)   /// 重数
            {
                return true;
            }
            else if (pd.order == hd.order)                 /// 重数相同
            {
                if (pdc.Rarity > hdc.Rarity)              /// 星级
                {
                    return true;
                }
                else if (pdc.Rarity == hdc.Rarity)        /// 星级相同
                {
                    if (pd.level > hd.level)       /// 等级
                    {
                        return true;
                    }
                    else if (pd.level == hd.level)            /// 等级相同
                    {
                        if (pd.ID < hd.ID)              /// Id
                        {
                            return true;
                        }
                        return false;
                    }
                    return false;
                }
                return false;
            }
            return false;
        }
        return false;
    }
    /// <summary>
    /// Same placement rules as RoomReorderRules, but two idle cards are ranked by combat power
    /// first and then order, rarity, level and ID.
    /// </summary>
    public bool RoomReorderRulesTwo(int _cardid1, int _cardid2, int _room)  /// 重数 等级 ID 招募
    {
        HeroAttribute hd = heroDic[_cardid1];  ///hd==黄牌      
        HeroAttribute pd = heroDic[_cardid2];  ///pd==紫牌   
        TCard hdc = TCardReader.Lookup(hd.ID);
        TCard pdc = TCardReader.Lookup(pd.ID);
        if (_room == pd.workRoom)    /// 当前房间紫牌可以工作
        {
            return true;
        }
        if (_room == hd.workRoom)    /// 当前房间黄牌可以工作
        {
            return false;
        }
        if (hd.workRoom != -1 && hd.workRoom != _room && pd.workRoom == -1)        ///当前房间非黄牌工作 && 其他房间不有非该房间卡牌
        {
            return true;
        }

        if (hd.workRoom == -1 && pd.workRoom == -1)             /// 无人工作
        {
            // Two idle cards that are unowned both score 0 and fall through to the tie-breakers.
            float cpPower1 = GetCardCombatPower(_cardid1);
            float cpPower2 = GetCardCombatPower(_cardid2);

            if (cpPower2 > cpPower1)                      /// 战斗力
            {
                return true;
            }
            else if (cpPower2 == cpPower1)
            {
                if (pd.order > hd.order)   /// 重数
                {
                    return true;
                }
                else if (pd.order == hd.order)                 /// 重数相同
                {
                    if (pdc.Rarity > hdc.Rarity)              /// 星级
                    {
                        return true;
                    }
                    else if (pdc.Rarity == hdc.Rarity)        /// 星级相同
                    {
                        if (pd.level > hd.level)       /// 等级
                        {
                            return true;
                        }
                        else if (pd.level == hd.level)            /// 等级相同
                        {
                            if (pd.ID < hd.ID)              /// Id
                            {
                                return true;
                            }
                            return false;
                        }
                        return false;
                    }
                    return false;
                }
            }
            return false;
        }
        return false;
    }

    /// <summary>
    /// Full bubble sort of every registered card id using ReorderRules, which puts owned cards
    /// first.
    /// </summary>
    public List<int> UICardReorder()/// 重数 等级 ID 招募
    {
        List<int> heroList = new List<int>(CardHeroId);
        for (int i = 0; i < heroList.Count - 1; i++)      //比较轮数
        {
            for (int j = 0; j < heroList.Count - 1 - i; j++)  //每轮比较次数
            {
                if (ReorderRules(heroList[j], heroList[j + 1]))
                {
                    int p = heroList[j];
                    heroList[j] = heroList[j + 1];          //前后两数交换l
                    heroList[j + 1] = p;
                }
            }
        }
        return heroList;
    }

    public List<int> UICardReorderTwo()/// 重数 等级 ID 招募
    {
        List<int> heroList = new List<int>(CardHeroId);
        for (int i = 0; i < heroList.Count - 1; i++)      //比较轮数
        {
            for (int j = 0; j < heroList.Count - 1 - i; j++)  //每轮比较次数
            {
                if (ReorderRulesTwo(heroList[j], heroList[j + 1]))
                {
                    int p = heroList[j];
                    heroList[j] = heroList[j + 1];          //前后两数交换
                    heroList[j + 1] = p;
                }
            }
        }
        return heroList;
    }
    
    /// <summary>
    /// Returns true when the second card should come first. Owned beats unowned. Two owned cards
    /// compare rarity, order and level, each higher first, then lower ID. Two unowned cards compare
    /// by ascending ID only.
    /// </summary>
    private bool ReorderRules(int _cardid1, int _cardid2)  /// 重数 等级 ID 招募
    {
        HeroAttribute hd = heroDic[_cardid1];  ///hd==黄牌      
        HeroAttribute pd = heroDic[_cardid2];  ///pd==紫牌   
        TCard hdc = TCardReader.Lookup(hd.ID);
        TCard pdc = TCardReader.Lookup(pd.ID);
        // An owned first card against an unowned second falls through every branch to false, so it
        // keeps its place.
        if (pd.order >= 0 && hd.order < 0)   /// 重数小于0
        {
            return true;
        }
        else if (pd.order >= 0 && hd.order >= 0)   /// 重数大于0 && 重数小于0
        {
            if (pdc.Rarity > hdc.Rarity)              /// 星级
            {
                return true;
            }
            else if (pdc.Rarity == hdc.Rarity)        /// 星级相同
            {
                if (pd.order > hd.order)   /// 重数
                {
                    return true;
                }
                else if (pd.order == hd.order)                 /// 重数相同
                {
                    if (pd.level > hd.level)       /// 等级
                    {
                        return true;
                    }
                    else if (pd.level == hd.level)            /// 等级相同
                    {
                        if (pd.ID < hd.ID)              /// Id
                        {
                            return true;
                        }
                        return false;
                    }
                    return false;
                }
                return false;
            }
            return false;
        }
        else if (pd.order < 0 && hd.order < 0)   /// 重数小于0 && 重数小于0
        {
            if (pd.ID < hd.ID)              /// Id
            {
                return true;
            }
            return false;
        }
        return false;
    }

    /// <summary>
    /// Owned-first, then combat power, rarity, order, level and ascending ID. Unlike ReorderRules,
    /// two unowned cards (power 0) also go through the rarity and later checks.
    /// </summary>
    private bool ReorderRulesTwo(int _cardid1, int _cardid2)  /// 重数 等级 ID 招募
    {
        HeroAttribute hd = heroDic[_cardid1];  ///hd==黄牌      
        HeroAttribute pd = heroDic[_cardid2];  ///pd==紫牌   
        TCard hdc = TCardReader.Lookup(hd.ID);
        TCard pdc = TCardReader.Lookup(pd.ID);
        if (pd.order >= 0 && hd.order < 0)   /// 重数小于0
        {
            return true;
        }
        // Combat power reads the cached config factors, so StartCreat must have run before
        // sorting.
        float cpPower1 = GetCardCombatPower(_cardid1);
        float cpPower2 = GetCardCombatPower(_cardid2);

        if (cpPower2 > cpPower1)                      /// 战斗力
        {
            return true;
        }
        else if (cpPower2 == cpPower1)
        {
            if (pdc.Rarity > hdc.Rarity)              /// 星级
            {
                return true;
            }
            else if (pdc.Rarity == hdc.Rarity)        /// 星级相同
            {
                if (pd.order > hd.order)   /// 重数
                {
                    return true;
                }
                else if (pd.order == hd.order)                 /// 重数相同
                {
                    if (pd.level > hd.level)       /// 等级
                    {
                        return true;
                    }
                    else if (pd.level == hd.level)            /// 等级相同
                    {
                        if (pd.ID < hd.ID)              /// Id
                        {
                            return true;
                        }
                        return false;
                    }
                    return false;
                }
                return false;
            }
            return false;
        }
        return false;
    }
    #endregion

    #region 战斗力展示
    /// <summary>
    /// Copies the five multipliers from config once per StartCreat; later config changes need
    /// another call.
    /// </summary>
    private void CardCombatPowerInit( )
    {
        cardCloseMagnification = GameProp.Inst.MyGameConfig.CardCloseMagnification;
        cardRemoteMagnification = GameProp.Inst.MyGameConfig.CardRemoteMagnification;
        cardRareInitaiativeSkill = GameProp.Inst.MyGameConfig.CardRareInitaiativeSkill;
        cardNormalInitaiativeSkill = GameProp.Inst.MyGameConfig.CardNormalInitaiativeSkill;
        cardPassivitySkill = GameProp.Inst.MyGameConfig.CardPassivitySkill;
    }

    /// <summary>
    /// 战斗力计算公式
    /// </summary>
    /// <param name="cardId">卡牌id</param>
    /// <returns>战斗力</returns>
    public float GetCardCombatPower(int cardId)
    {
        // Unowned cards score 0.
        float cpPower = 0;
        HeroAttribute hero = heroDic[cardId];
        TCard card = TCardReader.Lookup(cardId);
        if (hero.order >= 0)
        {
            // Uses the same level and order scaling as GetAICardHeroAttrValue.
            float attr_HP = card.HPBasic * (hero.level <= 1 ? 1 : TCardUPReader.Lookup(hero.level - 1).HP) * (1 + hero.order * 0.1f);
            float attr_Atk = card.AtkBasic * (hero.level <= 1 ? 1 : TCardUPReader.Lookup(hero.level - 1).Atk) * (1 + hero.order * 0.1f);
            // Each skill factor is at least 1, so skills multiply power without shrinking it.
            float skillFactor1 = GetCardSkillCombatPower(card.Skill1, hero.order);
            float skillFactor2 = GetCardSkillCombatPower(card.Skill2, hero.order);
            float funFactor = card.Fun == 1 ? cardCloseMagnification : cardRemoteMagnification;
            // Example: HP 1000 and Atk 100 at level 1 and order 0 give (100 + 100) = 200. That is
            // then multiplied by both skill factors and the melee or ranged factor.
            cpPower = (attr_HP * 0.1f + attr_Atk) * skillFactor1 * skillFactor2 * funFactor;
        }
        return cpPower;
    }
    /// <summary>
    /// 技能战斗力计算
    /// </summary>
    /// <param name="skillId">加成技能id</param>
    /// <param name="order">重数</param>
    /// <returns></returns>
    private float GetCardSkillCombatPower(int skillId, int order)
    {
        // Returns 1 + factor × (order + 1). A skill id of 0 returns 1, and types other than 3 and
        // 4 use a factor of 0, so they also return 1.
        float cpPower = 1;
        if (skillId == 0) { return cpPower; }
        TCardSkill skill = TCardSkillReader.Lookup(skillId);
        float SkillFactor = 0;
        // Type 4 uses the passive factor. Type 3 uses the rare factor for skill rarity 3 and the
        // normal factor otherwise.
        if (skill.Type == 4)//被动
        {
            SkillFactor = cardPassivitySkill;
        }
        else if (skill.Type == 3)
        {
            if (skill.Rarity == 3)
            {
                SkillFactor = cardRareInitaiativeSkill;
            }
            else
            {
                SkillFactor = cardNormalInitaiativeSkill;
            }
        }
        // Example: factor 0.2 at order 2 gives 1 + 0.2 × 3 = 1.6.
        cpPower += SkillFactor * (order + 1);
        return cpPower;
    }
    #endregion


    /// <summary>
    /// 处理卡牌合成消息
    /// </summary>
    /// <param name="_cardConversion"></param>
    public void TCardConversion(TCardConversionData _cardConversion)
    {
        // The server's exchange count is stored before the obtained cards are shown.
        cardExchangeNum = _cardConversion.cardExchangeNum;
        // Exchanged cards go through the full draw path, including the card display.
        ObtainCardDataDealWith(_cardConversion.tcardExchanges);
        // Leftover totals are applied without the auto-unlock step or the change event, and then
        // one card-UI refresh with type 2 covers the whole conversion.
        for (int i = 0; i < _cardConversion.tcardRemains.Length; i++)
        {
            GetHeroInSeriveTwo(_cardConversion.tcardRemains[i].id, _cardConversion.tcardRemains[i].remainder, _cardConversion.tcardRemains[i].order);
        }
        GlobalNotifier.Notify(EventProp.UICardEvent.Name, new EventProp.UICardEvent(2));
    }
    
    /// <summary>
    /// 卡牌技能说明数值处理
    /// </summary>
    /// <param name="_skillID"></param>
    /// <returns></returns>
    public string CardSkillNumericalProcessing(int _skillID, float _number, float skillAdd)
    {
        // Formats a skill value for display. Skills 19, 28 and 33 are always shown as percentages.
        // Skills 31, 41 and 44 keep the raw number. Others become percentages when the number or
        // its per-order step is below 1.
        string number = _number.ToString();
        switch (_skillID)
        {
            case 19://主线关卡金币增加
            case 28:
            case 33:
                // A non-zero third decimal uses the three-place percent helper; otherwise whole
                // percent is used. Example: 0.25 gives 250 % 10 = 0, so "25%"; 0.125 gives 5, so
                // the helper is used.
                if ((int)(_number * 1000) % 10 > 0)
                {
                    number = PublicFunction.Float2PercenThree(_number, 100) + "%";
                }
                else
                {
                    number = ((int)(_number * 100)).ToString() + "%";
                }
                break;
            case 31:
                break;
            case 41://餐饮柜员
                break;
            case 44:
                break;
            default:
                // Example: a value of 3 with skillAdd 2 stays "3", while 0.5 becomes "50%".
                if (_number < 1 || skillAdd < 1)
                {
                    if ((int)(_number * 1000) % 10 > 0)
                    {
                        number = PublicFunction.Float2PercenThree(_number, 100) + "%";
                    }
                    else
                    {
                        number = ((int)(_number * 100)).ToString() + "%";
                    }
                }
                break;
        }
        return number;
    }

    private bool isRedHot;
    public bool IsRedHot;

    public void UpdateRedHotShow()
    {
    }
    /// <summary>
    /// 战斗力排序
    /// </summary>
    /// <returns></returns>
    public List<int> UICardReorderTC()
    {
        // Same full bubble sort as UICardReorder, ranked by ReorderRulesTC.
        List<int> heroList = new List<int>(CardHeroId);
        for (int i = 0; i < heroList.Count - 1; i++)      //比较轮数
        {
            for (int j = 0; j < heroList.Count - 1 - i; j++)  //每轮比较次数
            {
                if (ReorderRulesTC(heroList[j], heroList[j + 1]))
                {
                    int p = heroList[j];
                    heroList[j] = heroList[j + 1];          //前后两数交换
                    heroList[j + 1] = p;
                }
            }
        }
        return heroList;
    }
    /// <summary>
    /// 获取卡牌战斗力  天城
    /// </summary>
    /// <param name="cardId"></param>
    /// <returns></returns>
    public float GetCardCombatPowerTC(int cardId)
    {
        // Unowned cards score 0.
        float cpPower = 0;
        HeroAttribute hero = heroDic[cardId];
        TCard card = TCardReader.Lookup(cardId);
        if (hero.order >= 0)
        {
            // Attack scales base attack by order, multiplies by the tower-strength total and
            // divides by a configured attack reference, so it ignores card level.
            float attr_Atk = card.AtkBasic * (1 + hero.order * 0.1f) * TempCampAIManager.Inst.TotalTowerStrengthSpecial / TempCampProp.Inst.config.TCCardEiboldAtk;
            // HP is derived from the scaled attack using the card's base HP to attack ratio and a
            // configured multiplier.
            float attr_HP = attr_Atk * (card.HPBasic / card.AtkBasic) * TempCampProp.Inst.config.TCCardHPMagnification;
            float skillFactor1 = GetCardSkillCombatPower(card.Skill1, hero.order);
            float skillFactor2 = GetCardSkillCombatPower(card.Skill2, hero.order);
            float funFactor = card.Fun == 1 ? cardCloseMagnification : cardRemoteMagnification;
            // Uses the same combination and cached skill and range factors as GetCardCombatPower,
            // so CardCombatPowerInit must have run.
            cpPower = (attr_HP * 0.1f + attr_Atk) * skillFactor1 * skillFactor2 * funFactor;
        }
        return cpPower;
    }
    /// <summary>
    /// 天城卡牌 排序
    /// </summary>
    /// <param name="_cardid1"></param>
    /// <param name="_cardid2"></param>
    /// <returns></returns>
    private bool ReorderRulesTC(int _cardid1, int _cardid2)  /// 重数 等级 ID 招募
    {
        // Owned-first, then the tower-scaled combat power, rarity, order, level and ascending ID.
        HeroAttribute hd = heroDic[_cardid1];  ///hd==黄牌      
        HeroAttribute pd = heroDic[_cardid2];  ///pd==紫牌   
        TCard hdc = TCardReader.Lookup(hd.ID);
        TCard pdc = TCardReader.Lookup(pd.ID);
        if (pd.order >= 0 && hd.order < 0)   /// 重数小于0
        {
            return true;
        }
        // Both powers change with the current tower strength, so the ranking can differ between
        // calls.
        float cpPower1 = GetCardCombatPowerTC(_cardid1);
        float cpPower2 = GetCardCombatPowerTC(_cardid2);

        if (cpPower2 > cpPower1)                      /// 战斗力
        {
            return true;
        }
        else if (cpPower2 == cpPower1)
        {
            if (pdc.Rarity > hdc.Rarity)              /// 星级
            {
                return true;
            }
            else if (pdc.Rarity == hdc.Rarity)        /// 星级相同
            {
                if (pd.order > hd.order)   /// 重数
                {
                    return true;
                }
                else if (pd.order == hd.order)                 /// 重数相同
                {
                    if (pd.level > hd.level)       /// 等级
                    {
                        return true;
                    }
                    else if (pd.level == hd.level)            /// 等级相同
                    {
                        if (pd.ID < hd.ID)              /// Id
                        {
                            return true;
                        }
                        return false;
                    }
                    return false;
                }
                return false;
            }
            return false;
        }
        return false;
    }

    /// <summary>
    /// 天城卡牌 排序
    /// </summary>
    /// <param name="_cardid1"></param>
    /// <param name="_cardid2"></param>
    /// <returns></returns>
    public bool ReorderRulesTCTwo(int _cardid1, int _cardid2)  /// 重数 等级 ID 招募
    {
        // Owned-first, then rarity, order and ascending ID. Level is not compared in this rule.
        HeroAttribute hd = heroDic[_cardid1];  ///hd==黄牌      
        HeroAttribute pd = heroDic[_cardid2];  ///pd==紫牌   
        TCard hdc = TCardReader.Lookup(hd.ID);
        TCard pdc = TCardReader.Lookup(pd.ID);
        if (pd.order >= 0 && hd.order < 0)   /// 重数小于0
        {
            return true;
        }
        // An owned first card still yields to a higher-rarity unowned second card, because only
        // the reverse ownership case is checked above.
        if (pdc.Rarity > hdc.Rarity)              /// 星级
        {
            return true;
        }
        else if (pdc.Rarity == hdc.Rarity)        /// 星级相同
        {
            if (pd.order > hd.order)   /// 重数
            {
                return true;
            }
            else if (pd.order == hd.order)                 /// 重数相同
            {
                if (pd.ID < hd.ID)              /// Id
                {
                    return true;
                }
                return false;
            }
            return false;
        }
        return false;
    }

    /// <summary>
    /// In-place bubble sort with early exit, ranked by ReorderRulesTCTwo.
    /// </summary>
    public void AttributeHeroBubbleSortTC(List<HeroAttribute> _list)
    {
        HeroAttribute p = null;
        for (int i = 0; i < _list.Count; i++)
        {
            bool isPD = false;
            for (int j = 0; j < _list.Count - 1 - i; j++)
            {
                HeroAttribute hd = _list[j];
                HeroAttribute pd = _list[j + 1];
                if (ReorderRulesTCTwo(hd.ID, pd.ID))
                {
                    p = hd;
                    _list[j] = pd;
                    _list[j + 1] = p;
                    p = null;
                    if (!isPD)
                    {
                        isPD = true;
                    }
                }
            }
            if (!isPD)
            {
                break;
            }
        }
    }

    public void Exit()
    {
    }
}
