/*
 * Keeps the player's save data as typed values stored in the Anti-Cheat Toolkit's ObscuredPrefs.
 * Each value lives in a SingletonDate, which caches it in memory under a key taken from a DateKey
 * member name. Start runs first: it loads every value with Read(true), which also writes a default
 * for any key not yet stored, and fills in first-launch values. NetworkEfficacy then takes the
 * server's UserInfoData, adopts the server archive when the server has map data and the local copy
 * is empty, and hands the rest of the payload to the game's managers. Later code reads cached
 * values with Read() and changes them with Write, which updates storage and cache together.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;
using CodeStage.AntiCheat.Storage;
using CS;

/// <summary>
///
/// 读档存档
/// 
/// </summary>

public class ReadWrite
{
    /// <summary>
    /// Shared instance used by the rest of the game to reach the save values and helpers below.
    /// </summary>
    public static readonly ReadWrite Inst = Singleton<ReadWrite>.Inst;
    #region 存储
    /// <summary>
    /// Each private field wraps one stored value, and the public property beside it returns the
    /// wrapper, so callers use .Read() and .Write() on it rather than getting a raw value. The
    /// DateKey member's name is the storage key. Renaming an enum member, or giving two fields the
    /// same member, changes which saved entry a value reads.
    /// </summary>
    private SingletonDate<int> gameID = new SingletonDate<int>(DateKey.XXXXXXXO);
    public SingletonDate<int> GameID { set { gameID = value; } get { return gameID; } }
    private SingletonDate<int> diamond = new SingletonDate<int>(DateKey.XXXXXXXX);
    public SingletonDate<int> Diamond { set { diamond = value; } get { return diamond; } }
    private SingletonDate<string> gold = new SingletonDate<string>(DateKey.XXXXXXOX);
    public SingletonDate<string> Gold { set { gold = value; } get { return gold; } }
    private SingletonDate<string> mapDate = new SingletonDate<string>(DateKey.XXXXXXOO);
    public SingletonDate<string> MapDate { set { mapDate = value; } get { return mapDate; } }
    private SingletonDate<string> cardDate = new SingletonDate<string>(DateKey.XXXXXOOO);
    public SingletonDate<string> CardDate { set { cardDate = value; } get { return cardDate; } }
    private SingletonDate<string> scienceDate = new SingletonDate<string>(DateKey.XXXXXOOX);
    public SingletonDate<string> ScienceDate { set { scienceDate = value; } get { return scienceDate; } }
    private SingletonDate<string> firstTime = new SingletonDate<string>(DateKey.XXXXXOXX);
    public SingletonDate<string> FirstTime { set { firstTime = value; } get { return firstTime; } }
    private SingletonDate<string> mapTime = new SingletonDate<string>(DateKey.XXXXXOXO);
    public SingletonDate<string> MapTime { set { mapTime = value; } get { return mapTime; } }
    private SingletonDate<string> chipDate = new SingletonDate<string>(DateKey.XXXXOXXO);
    public SingletonDate<string> ChipDate { set { chipDate = value; } get { return chipDate; } }
    private SingletonDate<int> checkpointID = new SingletonDate<int>(DateKey.XXXXOXXX);
    public SingletonDate<int> CheckpointID { set { checkpointID = value; } get { return checkpointID; } }
    private SingletonDate<string> checkpointAuto = new SingletonDate<string>(DateKey.XXXXOXOX);
    public SingletonDate<string> CheckpointAuto { set { checkpointAuto = value; } get { return checkpointAuto; } }
    private SingletonDate<int> resinMark = new SingletonDate<int>(DateKey.XXXXOXOO);
    public SingletonDate<int> ResinMark { set { resinMark = value; } get { return resinMark; } }
    private SingletonDate<string> airdropdata = new SingletonDate<string>(DateKey.XXXXOOXO);
    public SingletonDate<string> AirDropData { set { airdropdata = value; } get { return airdropdata; } }
    private SingletonDate<string> authorization = new SingletonDate<string>(DateKey.XXXXOOXX);
    public SingletonDate<string> Authorization { set { authorization = value; } get { return authorization; } }
    private SingletonDate<string> expirationTime = new SingletonDate<string>(DateKey.XXXXOOOX);
    public SingletonDate<string> ExpirationTime { set { expirationTime = value; } get { return expirationTime; } }
    private SingletonDate<int> dayNum = new SingletonDate<int>(DateKey.XXXXOOOO);
    public SingletonDate<int> DayNum { set { dayNum = value; } get { return dayNum; } }
    private SingletonDate<string> sign = new SingletonDate<string>(DateKey.XXXOXXXO);
    public SingletonDate<string> Sign { set { sign = value; } get { return sign; } }
    private SingletonDate<string> functionalPropsData = new SingletonDate<string>(DateKey.XXXOXXXX);
    public SingletonDate<string> FunctionalPropsData { set { functionalPropsData = value; } get { return functionalPropsData; } }
    private SingletonDate<string> exploreData = new SingletonDate<string>(DateKey.XXXOXXOX);
    public SingletonDate<string> ExploreData { set { exploreData = value; } get { return exploreData; } }
    private SingletonDate<string> exploreDot = new SingletonDate<string>(DateKey.XXXOXXOO);
    public SingletonDate<string> ExploreDot { set { exploreDot = value; } get { return exploreDot; } }
    private SingletonDate<int> checkpoint2Sp = new SingletonDate<int>(DateKey.XXXOXOOO);
    public SingletonDate<int> Checkpoint2Sp { set { checkpoint2Sp = value; } get { return checkpoint2Sp; } }
    private SingletonDate<string> helpRecord = new SingletonDate<string>(DateKey.XXXOXOOX);
    public SingletonDate<string> HelpRecord { set { helpRecord = value; } get { return helpRecord; } }
    private SingletonDate<int> checkpointAutoAtk = new SingletonDate<int>(DateKey.XXXOXOXX);
    public SingletonDate<int> CheckpointAutoAtk { set { checkpointAutoAtk = value; } get { return checkpointAutoAtk; } }
    private SingletonDate<string> taskPopUp = new SingletonDate<string>(DateKey.XXXOXOXO);
    public SingletonDate<string> TaskPopUp { set { taskPopUp = value; } get { return taskPopUp; } }
    private SingletonDate<string> unlockContent = new SingletonDate<string>(DateKey.XXXOOXXO);
    public SingletonDate<string> UnlockContent { set { unlockContent = value; } get { return unlockContent; } }
    private SingletonDate<string> guideData = new SingletonDate<string>(DateKey.XXXOOXXX);
    public SingletonDate<string> GuideData { set { guideData = value; } get { return guideData; } }
    private SingletonDate<string> soundSetData = new SingletonDate<string>(DateKey.XXXOOXOX);
    public SingletonDate<string> SoundSetData { set { soundSetData = value; } get { return soundSetData; } }
    private SingletonDate<string> point = new SingletonDate<string>(DateKey.XXXOOXOO);
    public SingletonDate<string> Point { set { point = value; } get { return point; } }
    private SingletonDate<string> logData = new SingletonDate<string>(DateKey.XXXOOOXO);
    public SingletonDate<string> LogData { set { logData = value; } get { return logData; } }
    private SingletonDate<string> dailyData = new SingletonDate<string>(DateKey.XXXOOOXX);
    public SingletonDate<string> DailyData { set { dailyData = value; } get { return dailyData; } }
    private SingletonDate<string> userID = new SingletonDate<string>(DateKey.XXXOOOOX);
    public SingletonDate<string> UserID { set { userID = value; } get { return userID; } }
    private SingletonDate<int> hashired = new SingletonDate<int>(DateKey.XXXOOOOO);
    public SingletonDate<int> HasHired { set { hashired = value; } get { return hashired; } }
    private SingletonDate<string> guideZombiesGenerateData = new SingletonDate<string>(DateKey.XXOOXXXO);
    public SingletonDate<string> GuideZombiesGenerateData { set { guideZombiesGenerateData = value; } get { return guideZombiesGenerateData; } }
    private SingletonDate<string> pointOnce = new SingletonDate<string>(DateKey.XXOOXXXX);
    public SingletonDate<string> PointOnce { set { pointOnce = value; } get { return pointOnce; } }
    private SingletonDate<string> isBreak = new SingletonDate<string>(DateKey.XXOOXXOX);
    public SingletonDate<string> IsBreak { set { isBreak = value; } get { return isBreak; } }
    private SingletonDate<string> hasBuildOver = new SingletonDate<string>(DateKey.XXOOXOOO);
    public SingletonDate<string> HasBuildOver { set { hasBuildOver = value; } get { return hasBuildOver; } }
    private SingletonDate<int> monthCardOpeningRecord = new SingletonDate<int>(DateKey.XXOOXOXX);
    public SingletonDate<int> MonthCardOpeningRecord { set { monthCardOpeningRecord = value; } get { return monthCardOpeningRecord; } }
    private SingletonDate<int> monthCardTapRecord = new SingletonDate<int>(DateKey.XXOOXOOX);
    public SingletonDate<int> MonthCardTapRecord { set { monthCardTapRecord = value; } get { return monthCardTapRecord; } }
    private SingletonDate<string> shopClickDate = new SingletonDate<string>(DateKey.XXOOXOXO);
    public SingletonDate<string> ShopClickDate { get => shopClickDate; set => shopClickDate = value; }
    private SingletonDate<string> tempcampDate = new SingletonDate<string>(DateKey.XXOOOXXO);
    public SingletonDate<string> TempcampDate { get => tempcampDate; set => tempcampDate = value; }
    private SingletonDate<int> levelStatisticRed = new SingletonDate<int>(DateKey.XXOOOXXX);
    public SingletonDate<int> LevelStatisticRed { get => levelStatisticRed; set => levelStatisticRed = value; }
    private SingletonDate<int> isLevelGiftTipe = new SingletonDate<int>(DateKey.XXOOOXOX);
    public SingletonDate<int> IsLevelGiftTipe { get => isLevelGiftTipe; set => isLevelGiftTipe = value; }
    private SingletonDate<int> isTempcampX3 = new SingletonDate<int>(DateKey.XXOOOXOO);
    public SingletonDate<int> IsTempcampX3 { get => isTempcampX3; set => isTempcampX3 = value; }
    private SingletonDate<int> isTempcampAuto = new SingletonDate<int>(DateKey.XXOOOOXO);
    public SingletonDate<int> IsTempcampAuto { get => isTempcampAuto; set => isTempcampAuto = value; }
    private SingletonDate<int> isTempcampSuccess = new SingletonDate<int>(DateKey.XXOOOOXX);
    public SingletonDate<int> IsTempcampSuccess { get => isTempcampSuccess; set => isTempcampSuccess = value; }
    private SingletonDate<string> instncePortPos = new SingletonDate<string>(DateKey.XXOOOOOX);
    public SingletonDate<string> InstncePortPos { get => instncePortPos; set => instncePortPos = value; }
    private SingletonDate<int> isInstncePortAuto = new SingletonDate<int>(DateKey.XXOOOOOO);
    public SingletonDate<int> IsInstncePortAuto { get => isInstncePortAuto; set => isInstncePortAuto = value; }
    private SingletonDate<int> selectLevel = new SingletonDate<int>(DateKey.XOXXXXXO);
    public SingletonDate<int> SelectLevel { get => selectLevel; set => selectLevel = value; }
    private SingletonDate<string> entryTime = new SingletonDate<string>(DateKey.XOXXXXXX);
    public SingletonDate<string> EntryTime { get => entryTime; set => entryTime = value; }
    private SingletonDate<int> sysHead = new SingletonDate<int>(DateKey.XOXOOXOO);
    public SingletonDate<int> SysHead { get => sysHead; set => sysHead = value; }
    private SingletonDate<string> lowData = new SingletonDate<string>(DateKey.XOXXXXOX);
    public SingletonDate<string> LowData { get => lowData; set => lowData = value; }
    private SingletonDate<int> failDayNum = new SingletonDate<int>(DateKey.XOXXXXOO);
    public SingletonDate<int> FailDayNum { get => failDayNum; set => failDayNum = value; }
    #endregion
    /// <summary>
    /// Loads every value from storage into its cache. It must run before anything calls Read()
    /// without arguments, since until then the caches hold only the type default.
    /// </summary>
    public void Start()
    {
        Debug.Log("start read loacl data");

        //判断是否第一次进游戏
        GameProp.Inst.isFirstLogin = !ObscuredPrefs.HasKey(DateKey.XXXXXXXO.ToString());

        // The first-login check just above must come before this read. GameID uses the same key,
        // and Read(true) writes a default when the key is missing, after which HasKey would report
        // true and every launch would look like a returning player.
        GameID.Read(true);
        Diamond.Read(true);
        Gold.Read(true);

        MapDate.Read(true);
        CardDate.Read(true);
        ScienceDate.Read(true);
        DebugGame.LogError(MapDate.Read());

        FirstTime.Read(true);
        MapTime.Read(true);
        ChipDate.Read(true);

        CheckpointID.Read(true);

        // A value of 0 means either nothing was stored or 0 was saved. Both are lifted to 1, so
        // the checkpoint number starts at 1.
        if (CheckpointID.Read() == 0)
        {
            CheckpointID.Write(1);
        }

        CheckpointAuto.Read(true);
        ResinMark.Read(true);
        AirDropData.Read(true);
        Authorization.Read(true);
        ExpirationTime.Read(true);
        Sign.Read(true);
        DebugGame.LogError(FirstTime.Read());
        DayNum.Read(true);

        FunctionalPropsData.Read(true);

        ExploreData.Read(true);
        ExploreDot.Read(true);
        Checkpoint2Sp.Read(true);
        HelpRecord.Read(true);
        CheckpointAutoAtk.Read(true);
        TaskPopUp.Read(true);
        UnlockContent.Read(true);
        IsTempcampX3.Read(true);
        HasHired.Read(true);
        // GuideData.Read(true) finishes before GetGuideData is called, so the guide value stays
        // cached even if GetGuideData throws. The catch only logs, so the remaining values below
        // still load.
        try
        {
			GuideManager.Inst.GetGuideData(GuideData.Read(true));
		}
        catch
        {
			Debug.LogError("GuideManager.Inst.GetGuideData  Error!!!");
		}

		

		SoundSetData.Read(true);

        // FirstTime and MapTime were already read above, and since their keys were missing they
        // were saved as "". Here they are overwritten with real times. MapTime is stored as a
        // millisecond timestamp string, because NetworkEfficacy later parses it with long.Parse.
        if (GameProp.Inst.isFirstLogin)
        {
            FirstTime.Write(PublicFunction.GetTimeNow());
            MapTime.Write((PublicFunction.TimestampLongMs()).ToString());
        }
        LogData.Read(true);
        DailyData.Read(true);
        UserID.Read(true);
        GuideZombiesGenerateData.Read(true);
        IsBreak.Read(true);
        HasBuildOver.Read(true);
        MonthCardOpeningRecord.Read(true);
        MonthCardTapRecord.Read(true);
        ShopClickDate.Read(true);
        TempcampDate.Read(true);
        LevelStatisticRed.Read(true);
        IsLevelGiftTipe.Read(true);
        IsTempcampAuto.Read(true);
        IsTempcampSuccess.Read(true);
        InstncePortPos.Read(true);
        IsInstncePortAuto.Read(true);
        SelectLevel.Read(true);
        EntryTime.Read(true);
        SysHead.Read(true);
        LowData.Read(true);
        FailDayNum.Read(true);
    }
    /// <summary>
    /// Reconciles local save data with the server's UserInfoData and then starts the managers with
    /// server values. It relies on Start having filled the caches, because it compares against
    /// MapDate.Read() and MapTime.Read().
    /// </summary>
    public void NetworkEfficacy(UserInfoData _data)
    {
        DebugGame.LogError("本地数据"+ _data.mapData + "\n" + MapDate.Read());
        // Set only when the server archive is adopted below. It decides whether the offline-time
        // base comes from the server or from local storage.
        bool isNewArchive = false;
        // The server copy is taken only when the server has map data and the local map is empty.
        // When both sides hold map data, the local copy wins and none of these writes happen.
        if (!string.IsNullOrEmpty(_data.mapData) && string.IsNullOrEmpty(MapDate.Read()))
        {
            Debug.LogError("Warn:use sever date!!!");
            MapDate.Write(_data.mapData);
            ScienceDate.Write(_data.scienceDate);
            GameProp.Inst.isFirstLogin = false;
            isNewArchive = true;
            // resinMark arrives as a string. int.Parse throws if it is not a whole number, which
            // would stop the rest of this method.
            ResinMark.Write(int.Parse(_data.resinMark));
            CardDate.Write(_data.cardData);
            MapManagerProp.Inst.isCorrection = true;
            ChipDate.Write(_data.chipDate);
            GuideManager.Inst.GetGuideData(_data.guideData);
            GuideData.Write(_data.guideData);
        }
        // The server's lowData is used when isCorrection is set, as the adopt branch above does.
        // Otherwise the locally stored LowData is used. The server's current time is passed in
        // either case.
        MapManagerProp.Inst.SetLowData(MapManagerProp.Inst.isCorrection ? _data.lowData : LowData.Read(), _data.sysRes.currentTime);
        // These initializers run after the local map, science, card and chip values may have been
        // replaced by the server's, so they start from whichever archive was chosen.
        ShopManager.Inst.Awake();
        ScienceManage.Inst.STMuseumInit(_data.scienceDtoRes);
        ScienceManage.Inst.Start();
        CardManage.Inst.StartCreat();

        // Local progress is raised only when the server is further ahead, and the stored value is
        // the server id plus one. For example, with server checkpointId 5 and a local value of 3,
        // the stored value becomes 6. With server 2 and local 3, nothing is written.
        if (_data.checkpointId > CheckpointID.Read())
        {
            CheckpointID.Write(_data.checkpointId + 1);
        }
		// The offline-time base is the server mapTime for an adopted archive. Otherwise it is the
		// local MapTime string parsed as a long, which is set to a millisecond timestamp on first
		// login in Start.
		OfflineDate.Inst.Awake(isNewArchive ? _data.mapTime : long.Parse(MapTime.Read()));
        if (GameProp.Inst.isFirstLogin)
        {
            DebugGame.LogError("首次登录");
        }
        DebugGame.LogError(_data.updateTime + " 日期 ！" + _data.mapTime.ToString() + "  " + MapTime.Read());
        // Each remaining call passes one part of the server payload (ad counters, shop lists, gift
        // packs, build tasks, activities, funds) to the manager that owns it. The time values from
        // sysRes are passed along unchanged.
        ShopProp.Inst.StartShopADTime(_data.ad.remainNum, _data.ad.remainTime, _data.sysRes);
        ShopProp.Inst.Start();
        ShopProp.Inst.minimumGuaranteeNumber = _data.extractNum;
        ShopProp.Inst.SetDAdInfo(_data.payAD.num, _data.payAD.remainTime);
        DebugGame.Log("check chipdata : "+_data.chipDate);
        TempCampProp.Inst.TempCampInit(_data.activityInfo);

        CardManage.Inst.GetDate(_data.scardData,_data.cardExchangeNum);
        MonthCardManager.Inst.Start(_data.payInfoRes.payMonthlyCard,_data.sysRes);

        ChipProp.Inst.GetDateJson(_data.schipData);

        TimeManager.Inst.SetTodayRemainTime(_data.sysRes.todayRemainTime);
        TimeManager.Inst.SetWeekRemainTime(_data.sysRes.weekRemainTime);

        ShopProp.Inst.GetShopList(_data.shopListDtoRes);
        ShopProp.Inst.InitLevelGitBagData(_data.payInfoRes.levelSet);
        ShopProp.Inst.GetJson_Snake(_data.payInfoRes.greedySnakeGift);
        ShopProp.Inst.GetJson_NewPlayer(_data.payInfoRes.newPlayerGift);
        BuildManager.Inst.GetBuildData(_data.taskBuilderDto.builderTasks);
        TimeManager.Inst.SetDeviationStamp(_data.firstTime);

        ActivitySevenDayProp.Inst.Awake(_data.createSevenDay, _data.currentDawnSevenDay,_data.sevenDaysIds,true);

        TempcampShop.Inst.InitData(_data.activityInfo);

        InstancePortProp.Inst.InitData(_data.dailyExplorationRes);
        GrowthFundProp.Inst.Awake(_data.payInfoRes.growthFunds);
        DiamondPigProp.Inst.Start(_data.payInfoRes.supperPig);
    }
    
    /// <summary>
    /// Encodes a bool as 1 or 0 for storage in an int value.
    /// </summary>
    public int SetBool(bool _bool)
    {
        if (_bool) return 1;
        return 0;
    }

    /// <summary>
    /// Only exactly 1 decodes to true. Any other stored int, such as 0, 2 or -1, gives false.
    /// </summary>
    public bool GetBool(int _int)
    {
        if (_int == 1) return true;
        return false;
    }

    /// <summary>
    /// Joins the elements' string forms with the separator, adding the separator only once the
    /// result is non-empty. For example, [1, 2, 3] with "," gives "1,2,3", and an empty list gives
    /// "".
    /// </summary>
    public string PackagingTList<T>(List<T> _list, string _separator = ",")
    {
        string _str = "";
        for (int i = 0; i < _list.Count; i++)
        {
            if (_str != "") _str = _str + _separator + _list[i];
            else _str = _list[i] + "";
        }
        return _str;
    }

    /// <summary>
    /// 将字符串通过","解析出集合Int
    /// </summary>
    /// <param name="_str"></param>
    /// <param name="_separator"></param>
    public List<T> UnpackList<T>(string _str, char _separator = ',')
    {
        // Inverse of PackagingTList. For non-string T an empty input returns an empty list. For
        // string T, "" splits into one empty element, so the result is [""]. For example, "4,5"
        // with int gives [4, 5]. An element Convert.ChangeType cannot parse, such as "a" for int,
        // throws.
        List<T> _list = new List<T>();
        if (_str == "" && typeof(T) != typeof(string)) return _list;
        string[] str = _str.Split(_separator);
        for (int i = 0; i < str.Length; i++)
        {
            T m = (T)Convert.ChangeType(str[i], typeof(T));
            _list.Add(m);
        }

        return _list;
    }
    
    /// <summary>
    /// 清除所有本地信息
    /// </summary>
    public void ClearAll()
    {
        // Deletes every stored key in both stores. The cached values in the SingletonDate
        // instances are left as they are until the next Read(true) or Write.
        ObscuredPrefs.DeleteAll();
        PlayerPrefs.DeleteAll();
    }

    /// <summary>
    /// Zeroes the id, currency and map values in both storage and cache.
    /// </summary>
    public void Reset()
    {
        GameID.Write(0);
        Diamond.Write(0);
        Gold.Write("0");
        MapDate.Write("");
        FirstTime.Read(true);
    }

    /// <summary>
    /// Each member's name is the storage key string for one SingletonDate. Members here are matched
    /// by name, so their order does not affect stored data.
    /// </summary>
    public enum DateKey
    {
        XXXXXXXO, XXXXXXXX, XXXXXXOX, XXXXXXOO, XXXXXOOO, XXXXXOOX, XXXXXOXX, XXXXXOXO,
        XXXXOXXO, XXXXOXXX, XXXXOXOX, XXXXOXOO, XXXXOOXO, XXXXOOXX, XXXXOOOX, XXXXOOOO,
        XXXOXXXO, XXXOXXXX, XXXOXXOX, XXXOXXOO, XXXOXOOO, XXXOXOOX, XXXOXOXX, XXXOXOXO,
        XXXOOXXO, XXXOOXXX, XXXOOXOX, XXXOOXOO, XXXOOOXO, XXXOOOXX, XXXOOOOX, XXXOOOOO,
        XXOOXXXO, XXOOXXXX, XXOOXXOX, XXOOXOOO, XXOOXOOX, XXOOXOXX, XXOOXOXO, XXOOOXXO,
        XXOOOXXX, XXOOOXOX, XXOOOXOO, XXOOOOXO, XXOOOOXX, XXOOOOOX, XXOOOOOO, XOXXXXXO,
        XOXXXXXX, XOXOOXOO, XOXXXXOX, XOXXXXOO, XOXXXOOO, XOXXXOOX, XOXXXOXX, XOXXXOXO,
        XOXXOXXO, XOXXOXXX, XOXXOXOX, XOXXOXOO, XOXXOOXO, XOXXOOXX, XOXXOOOX, XOXXOOOO,
        XOXOXXXO, XOXOXXXX, XOXOXXOX, XOXOXXOO, XOXOXOOO,
    }
}

/// <summary>
/// 独立数据　在readwrite中使用
/// </summary>
/// <typeparam name="T"></typeparam>
public class SingletonDate<T>
{
    /// <summary>
    /// Storage key, fixed at construction from the DateKey member name.
    /// </summary>
    public string name;

    /// <summary>
    /// In-memory copy of the stored value. It is current only after Read(true) or Write has run,
    /// and before that it holds default(T).
    /// </summary>
    public T date;

    public SingletonDate(ReadWrite.DateKey _name)
    { 
        this.name = _name.ToString();
    }
    /// <param name="_isStart"></param>
    public T Read(bool _isStart = false)
    {
        if (!_isStart)
        {
            return this.date;
        }
        var bss = ObscuredPrefs.HasKey(name);
        switch (typeof(T).Name)
        {
            case "Int32":
                date = (T)Convert.ChangeType((bss ? ObscuredPrefs.GetInt(name) : 0), typeof(T));
                break;
            case "Single":
                date = (T)Convert.ChangeType((bss ? ObscuredPrefs.GetFloat(name) : 0), typeof(T));
                break;
            default:
                date = (T)Convert.ChangeType((bss ? ObscuredPrefs.GetString(name) : ""), typeof(T));
                break;
        }
        // Writing the default back is what makes HasKey true after the first load. Start depends
        // on this when it checks first login before this call.
        if (!bss)
        {
            Write(date);
        }
        return this.date;
    }

    /// <summary>
    /// Stores the value with the typed setter that matches T's name, falling back to a string for
    /// other types. It then updates the cache, so a following Read() without arguments returns the
    /// new value without reading storage.
    /// </summary>
    public void Write(T _t)
    {

        switch (typeof(T).Name)
        {
            case "Int32":
                ObscuredPrefs.SetInt(name, System.Convert.ToInt32(_t));
                break;
            case "Single":
                ObscuredPrefs.SetFloat(name, Convert.ToSingle(_t));
                break;
            default:
                ObscuredPrefs.SetString(name, Convert.ToString(_t));
                break;
        }
        ObscuredPrefs.HasKey(name);
        date = (T)Convert.ChangeType(_t, typeof(T));
    }
}
