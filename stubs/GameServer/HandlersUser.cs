// Stand-in for the game's server: the user module (login, info, keep_alive, system time, binding, cancellation),
// info/add_guide, and the user/info answer that hands the saved progress back to the client.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public partial class StandInServer
    {
        private PlayerState NewPlayer()
        {
            var s = new PlayerState();
            long now = NowSec;
            s.FirstTimeMs = NowMs;
            s.CreateTime = NowText();
            s.UpdateTime = s.CreateTime;
            s.MapTimeMs = s.FirstTimeMs;
            s.SignKey = "standin-sign-key";
            // the first card of the pool is the starting hero; every other card starts unowned
            foreach (int id in Tables.CardRarity.Keys.OrderBy(k => k))
                s.Cards.Add(new CardState { Id = id, Order = -1, Remainder = 0 });
            if (s.Cards.Count > 0)
                s.Cards[0].Order = 0;
            s.Chips.Add(new ChipState { Id = 1, Level = 1, Num = 0, TowerRoomId = -1 });
            for (int i = 0; i < s.Boxes.Length; i++)
                s.Boxes[i] = new AirdropBoxState { Point = i };
            s.ActivityStart = now - 3600;
            s.ActivityEnd = now + 7 * 24 * 3600;
            s.Nickname = "Survivor" + s.PlayerId;
            s.SnakeStartMs = s.FirstTimeMs;
            s.SnakeEnd = now + 3 * 24 * 3600;
            s.NewPlayerShopId = 61;
            s.NewPlayerMaxShopId = 62;
            s.NewPlayerEnd = 0;
            return s;
        }

        private void RegisterUser()
        {
            On("user/login", Login);
            On("user/info", r => { State.LoginCount++; return UserInfo(r, true); });
            On("user/exclude_keep_alive_info", r => UserInfo(r, false));
            On("user/keep_alive", KeepAlive);
            On("user/system_time", r => new { currentTime = (int)NowSec, todayRemainTime = TodayRemain, weekRemainTime = Remain(WeekEnd, NowSec) });
            On("user/account_banding", AccountBanding);
            On("user/cancellation", r => State.Cancelled ? 1 : 0);
            On("info/add_guide", r =>
            {
                string guide = Str(r, "guide");
                if (guide != "" && !State.Guides.Contains(guide))
                    State.Guides.Add(guide);
                return guide;
            });
        }

        private object Login(JObject r)
        {
            var s = State;
            string facility = Str(r, "facilityId");
            string facilityDel = Str(r, "facilityIdDel");
            string userId = Str(r, "userId");
            object otherDevice = null;
            if (s.AccountBanding && userId == s.Account && s.FacilityId != "" && facility != "" && facility != s.FacilityId && facilityDel == "")
                otherDevice = Summary(s.FacilityId); // the bound account's save lives on another device: let the player choose
            if (otherDevice == null || facilityDel != "")
                s.FacilityId = facility;
            s.Channel = Str(r, "channel");
            s.Version = Str(r, "version");
            s.Cancelled = false;
            tokenCounter++;
            s.Token = "st" + tokenCounter.ToString("D4") + random.Next(0x10000000, int.MaxValue).ToString("x8");
            s.TokenExpiration = NowSec + 7 * 24 * 3600;
            return new JObject
            {
                ["expiration"] = s.TokenExpiration.ToString(),
                ["tokenHead"] = s.TokenHead,
                ["token"] = s.Token,
                ["sign"] = s.SignKey,
                ["userInfo"] = otherDevice == null ? new JObject { ["facilityId"] = "" } : JObject.FromObject(otherDevice),
            };
        }

        /// <summary>The save summary the account choice screen shows.</summary>
        private object Summary(string facilityId)
        {
            var s = State;
            var camp = CampFigures(s);
            return new
            {
                campPeoNum = camp.people,
                checkpoint = s.CheckpointId.ToString(),
                diamond = s.Diamond.ToString(),
                facilityId = facilityId,
                increase = s.Increase,
                money = camp.coins,
            };
        }

        /// <summary>
        /// The uploaded camp's figures for the account choice: its people (the staff in its maps' aiJson, "kind,...;" an entry,
        /// kinds 0, 9 and 99 not staff) and its coins (attribute.resources); the gold last reported where no camp was uploaded.
        /// </summary>
        private static (string people, string coins) CampFigures(PlayerState s)
        {
            if (string.IsNullOrEmpty(s.MapData))
                return ("0", s.Gold);
            var maps = JObject.Parse(s.MapData)["map"];
            int people = maps.Sum(m => ((string)m["attribute"]?["aiJson"] ?? "").Split(';')
                .Count(ai => ai.Split(',')[0] is string kind && kind != "" && kind != "0" && kind != "9" && kind != "99"));
            return (people.ToString(), ((int)maps.Sum(m => (double?)m["attribute"]?["resources"] ?? 0)).ToString());
        }

        private object AccountBanding(JObject r)
        {
            var s = State;
            string userId = Str(r, "userId");
            if (userId != "")
                s.Account = userId;
            s.AccountBanding = true;
            // one player on this server: no other save bound to that account, so no choice to make
            var camp = CampFigures(s);
            return new { campPeoNum = camp.people, checkpoint = s.CheckpointId.ToString(), diamond = s.Diamond.ToString(), facilityId = "", increase = s.Increase, money = camp.coins };
        }

        private object KeepAlive(JObject r)
        {
            var s = State;
            s.KeepAliveCount++;
            string point = Str(r, "pointData");
            if (point != "")
                s.PointData.Add(point);
            if (Str(r, "flag") != "1")
                return s.KeepAliveCount;
            s.MapData = Keep(r, "mapDate", s.MapData);
            s.CardData = Keep(r, "cardData", s.CardData);
            s.ChipData = Keep(r, "chipDate", s.ChipData);
            s.ScienceData = Keep(r, "scienceDate", s.ScienceData);
            s.GuideData = Keep(r, "guideData", s.GuideData);
            s.Gold = Keep(r, "gold", s.Gold);
            s.CheckpointAuto = Keep(r, "checkpointAuto", s.CheckpointAuto);
            s.Increase = Keep(r, "increase", s.Increase);
            string low = Str(r, "lowData");
            if (low != "")
                s.LowData = low; // sent only when it changed
            int resin;
            if (int.TryParse(Str(r, "resinMark"), out resin))
                s.ResinMark = resin.ToString();
            int checkpoint;
            if (int.TryParse(Str(r, "checkpointId"), out checkpoint))
                s.CheckpointId = Math.Max(s.CheckpointId, checkpoint);
            s.MapTimeMs = NowMs;
            return s.KeepAliveCount;
        }

        private static string Keep(JObject r, string name, string old)
        {
            return r[name] == null || r[name].Type == JTokenType.Null ? old : Str(r, name);
        }

        /// <summary>user/info and user/exclude_keep_alive_info: everything the client reads at start and at day change.</summary>
        private JObject UserInfo(JObject r, bool login)
        {
            var s = State;
            long now = NowSec;
            bool sameDay = s.UpdateTime != "" && s.UpdateTime.Substring(0, 10) == NowText().Substring(0, 10) && s.LoginCount > 1;
            var info = new JObject
            {
                ["account"] = s.Account,
                ["accountBanding"] = s.AccountBanding,
                ["activityInfo"] = ActivityInfo(),
                ["ad"] = new JObject { ["remainNum"] = s.CardAdWatched, ["remainTime"] = Remain(s.CardAdCoolingEnd, now) },
                ["cardData"] = s.CardData,
                ["checkpointAuto"] = s.CheckpointAuto,
                ["checkpointId"] = s.CheckpointId,
                ["chipDate"] = s.ChipData,
                ["coupon"] = s.Coupon,
                ["createSevenDay"] = s.CreateSevenDay,
                ["createTime"] = s.CreateTime,
                ["currentDawnSevenDay"] = new DateTimeOffset(Clock().UtcDateTime.Date, TimeSpan.Zero).ToUnixTimeMilliseconds(),
                ["dailyExplorationRes"] = new JObject { ["deCount"] = s.DeCount, ["deId"] = s.DeId },
                ["diamond"] = s.Diamond,
                ["firstTime"] = NowMs,
                ["gold"] = s.Gold,
                ["guide"] = string.Join(",", s.Guides),
                ["guideData"] = s.GuideData,
                ["isDelete"] = s.Cancelled ? "1" : "0",
                ["lowData"] = s.LowData,
                ["mapData"] = s.MapData,
                ["mapTime"] = s.MapTimeMs,
                ["payAD"] = new JObject { ["diamond"] = s.Diamond, ["num"] = s.PayAdNum, ["remainTime"] = Remain(s.PayAdCoolingEnd, now) },
                ["payInfoRes"] = PayInfo(),
                ["playerId"] = s.PlayerId,
                ["resinMark"] = s.ResinMark,
                ["scardData"] = CardList(),
                ["cardExchangeNum"] = s.CardExchangeNum,
                ["schipData"] = ChipList(),
                ["snapShot"] = "",
                ["updateTime"] = s.UpdateTime,
                ["scienceDate"] = s.ScienceData,
                ["sevenDaysIds"] = new JArray(s.SevenDaysIds),
                ["scienceDtoRes"] = new JObject { ["level"] = s.ScienceLevel, ["unlockScienceSkillBar"] = s.UnlockScienceSkillBar },
                ["shopListDtoRes"] = ShopList(false),
                ["taskBuilderDto"] = new JObject { ["remainDiamond"] = s.Diamond, ["builderTasks"] = new JArray(s.BuildTasks.Select(BuildTaskStr)) },
                ["sysRes"] = new JObject
                {
                    ["currentTime"] = (int)now,
                    ["switchDayB"] = sameDay,
                    ["todayRemainTime"] = TodayRemain,
                    ["weekRemainTime"] = Remain(WeekEnd, now),
                    ["weekEndTimeStamp"] = WeekEnd,
                },
                ["extractNum"] = s.ExtractNum,
            };
            return info;
        }

        private JObject PayInfo()
        {
            var s = State;
            long now = NowSec;
            return new JObject
            {
                ["firstPay"] = s.FirstPay,
                ["levelSet"] = new JArray(s.LevelGiftsBought),
                ["payMonthlyCard"] = new JArray(s.MonthCards.Select(m => new JObject { ["remainDay"] = m.RemainDay, ["rewardB"] = m.RewardTaken, ["shopId"] = m.ShopId })),
                ["greedySnakeGift"] = new JObject { ["greedySnakeId"] = s.SnakeId, ["greedySnakeStartTime"] = s.SnakeStartMs, ["gsRemainTime"] = Remain(s.SnakeEnd, now) },
                ["newPlayerGift"] = NewPlayerGift(),
                ["growthFunds"] = new JObject { ["shopIds"] = new JArray(s.GrowthFundShopIds), ["receiveIds"] = new JArray(s.GrowthFundReceived), ["totalGFDiamond"] = s.TotalGFDiamond },
                ["supperPig"] = new JObject { ["remainTime"] = s.PigShopId == 0 ? -1 : Remain(s.PigEnd, now), ["shopId"] = s.PigShopId, ["spB"] = s.PigActive },
            };
        }

        private JObject NewPlayerGift()
        {
            var s = State;
            return new JObject { ["maxShopId"] = s.NewPlayerMaxShopId, ["remainTime"] = Remain(s.NewPlayerEnd, NowSec), ["shopId"] = s.NewPlayerEnd == 0 ? 0 : s.NewPlayerShopId };
        }
    }
}
