// Stand-in for the game's server: the one player's state that the server keeps in memory for the run
// (account, token, currencies, cards, chips, airdrop boxes, science, shop, orders, tasks, gifts, activity, saves).
// Plain public fields, so a test can read what the client's calls changed.
using System;
using System.Collections.Generic;

namespace GameServer
{
    /// <summary>A hero card the player holds (t_card list: id, order, remainder).</summary>
    public class CardState
    {
        public int Id;
        /// <summary>Order (rank): -1 = copies held but not yet unlocked, 0.. = unlocked ranks.</summary>
        public int Order = -1;
        /// <summary>Spare copies held (what the next rank-up spends).</summary>
        public int Remainder;
    }

    /// <summary>A chip the player holds (t_chip list).</summary>
    public class ChipState
    {
        public int Id;
        public int Level = 1;
        public int Num;
        public int TowerRoomId = -1;
        public int TowerIndex;
    }

    /// <summary>An airdrop box slot (t_chip points). Status: 0 empty, 1 counting down, 2 ready, 3 locked.</summary>
    public class AirdropBoxState
    {
        public int Point;
        public int BoxType;
        public int Status;
        /// <summary>Server time (s) when the countdown ends (Status 1).</summary>
        public long CoolingEnd;
    }

    /// <summary>An order handed out by pay/get_orderNum. Paid only when a payment is confirmed (never, in the stand-in).</summary>
    public class OrderState
    {
        public string OrderNum;
        public int ShopId;
        public string System;
        public long CreatedAt;
        public bool Paid;
    }

    /// <summary>One slot of the rotating shop (shop list: itemId, itemIndex, itemType, shopGoods, status).</summary>
    public class ShopSlotState
    {
        public int ItemId;
        public int ItemIndex;
        public int ItemType;
        /// <summary>"tcard" or "tchip".</summary>
        public string GoodsType;
        public int GoodsId;
        public int Num;
        public int Price;
        /// <summary>0 on sale, 1 bought.</summary>
        public int Status;
    }

    /// <summary>A build task (task/create_task_builder ...).</summary>
    public class BuildTaskState
    {
        public int BuildTargetId;
        public long BuildStartRealTime;
        public bool NeedPeople;
        public int Duration;
    }

    /// <summary>A month card bought (never, unpaid) or granted.</summary>
    public class MonthCardState
    {
        public int ShopId;
        public int RemainDay;
        public bool RewardTaken;
    }

    public class PlayerState
    {
        // ---- account ----
        public int PlayerId = 100001;
        public string UserId = "100001";
        /// <summary>Bound account (user/account_banding); empty while the player is a guest.</summary>
        public string Account = "";
        public bool AccountBanding;
        public string FacilityId = "";
        public string Channel = "";
        public string Version = "";
        public string Token = "";
        public string TokenHead = "Bearer";
        /// <summary>Token expiry, unix seconds (the client compares it with its own clock in seconds).</summary>
        public long TokenExpiration;
        /// <summary>The signing key handed to the client at login.</summary>
        public string SignKey = "";
        public int LoginCount;
        public bool Cancelled;
        public long FirstTimeMs;
        public string CreateTime = "";
        public string UpdateTime = "";
        /// <summary>The day (yyyy-MM-dd, UTC) of the last call: the day's counters restart on a new one.</summary>
        public string LastDay = "";

        // ---- currencies ----
        /// <summary>Diamonds (the client's PlayerProp.Coin).</summary>
        public int Diamond = 500;
        /// <summary>Draw coupons (the client's PlayerProp.Coupon).</summary>
        public int Coupon = 2;
        /// <summary>Map gold as the client last uploaded it (keep_alive / props).</summary>
        public string Gold = "0";

        // ---- progress saved by keep_alive and handed back in user/info ----
        public string MapData = "";
        public string CardData = "";
        public string ChipData = "";
        public string ScienceData = "";
        public string GuideData = "";
        public string LowData = "";
        public string CheckpointAuto = "";
        public int CheckpointId;
        public string ResinMark = "0";
        public string Increase = "0";
        public long MapTimeMs;
        public int KeepAliveCount;
        public List<string> PointData = new List<string>();
        /// <summary>Guide steps reported by info/add_guide.</summary>
        public List<string> Guides = new List<string>();

        // ---- cards ----
        public List<CardState> Cards = new List<CardState>();
        public int CardExchangeNum;
        /// <summary>Draws since the last rare card (the pity counter: extractNum).</summary>
        public int ExtractNum;
        /// <summary>Free (ad) draws taken today and the cooldown end (server seconds).</summary>
        public int CardAdWatched;
        public long CardAdCoolingEnd;

        // ---- chips and airdrops ----
        public List<ChipState> Chips = new List<ChipState>();
        public AirdropBoxState[] Boxes = new AirdropBoxState[3];

        // ---- science ----
        public int ScienceLevel = 1;
        public int UnlockScienceSkillBar;

        // ---- shop ----
        public List<ShopSlotState> ShopSlots = new List<ShopSlotState>();
        public int ShopRemainRefresh = 3;
        public long ShopRefreshCoolingEnd;
        public int PayAdNum;
        public long PayAdCoolingEnd;
        public int TimeMachineBuys;

        // ---- orders and gifts (real money: unpaid in the stand-in) ----
        public List<OrderState> Orders = new List<OrderState>();
        /// <summary>First purchase state, as the client reads firstPay (FirstRewardProp): 0 none, 2 paid and reward waiting, 1 reward taken.</summary>
        public int FirstPay;
        public List<int> LevelGiftsBought = new List<int>();
        public List<MonthCardState> MonthCards = new List<MonthCardState>();
        public List<int> GrowthFundShopIds = new List<int>();
        /// <summary>"gfId,receiveId" pairs taken.</summary>
        public List<string> GrowthFundReceived = new List<string>();
        public int TotalGFDiamond;
        public int PigShopId;
        public long PigEnd;
        public bool PigActive;
        public int SnakeId = 1;
        public long SnakeStartMs;
        public long SnakeEnd;
        public int SnakeProgress;
        public int NewPlayerShopId;
        public int NewPlayerMaxShopId;
        public long NewPlayerEnd;

        // ---- tasks ----
        public List<string> TaskChaptersClaimed = new List<string>();
        public List<string> DailyWeeklyClaimed = new List<string>();
        public long CreateSevenDay;
        public List<int> SevenDaysIds = new List<int>();
        public List<string> SevenDayClaimed = new List<string>();
        public List<int> ProsperityClaimed = new List<int>();
        public List<int> CheckpointsAwarded = new List<int>();
        public List<int> RandomEventsRewarded = new List<int>();
        public List<string> CouponCodesUsed = new List<string>();
        public List<BuildTaskState> BuildTasks = new List<BuildTaskState>();
        public int NpcEnlisted;
        public int ExplorationBuys;

        // ---- props (items) ----
        public Dictionary<int, int> Props = new Dictionary<int, int>();
        public List<int> PropsInEffect = new List<int>();

        // ---- activity (TempCamp) ----
        public int ActivityId = 1;
        public long ActivityStart;
        public long ActivityEnd;
        public string ActivityMapData = "";
        public int ActivityLevel = 1;
        public string Nickname = "";
        public int UpNickNameCount;
        public bool ActivityVip;
        public List<int> ActivityShopIds = new List<int>();
        public int ActivityAdCount = 3;
        public long ActivityAdEnd;
        public List<int> ActivityReceived = new List<int>();

        // ---- daily exploration (InstancePort) ----
        public int DeId;
        public int DeCount = 3;
        public int Revives;
    }
}
