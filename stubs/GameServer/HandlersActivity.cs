// Stand-in for the game's server: the activity module (the TempCamp event): its heartbeat with the event map,
// ranking among the event's other entrants, nickname, ad rewards, the end-of-event reward and the next period.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public class RivalState
    {
        public string Name;
        public int Level;
        public int Head;
    }

    public partial class StandInServer
    {
        /// <summary>The event's other entrants (the player ranks among them by event level).</summary>
        public List<RivalState> Rivals = new List<RivalState>
        {
            new RivalState { Name = "Ironclad", Level = 18, Head = 2 },
            new RivalState { Name = "NightOwl", Level = 12, Head = 5 },
            new RivalState { Name = "Scrapper", Level = 8, Head = 1 },
            new RivalState { Name = "Medic42", Level = 5, Head = 3 },
            new RivalState { Name = "Rookie", Level = 2, Head = 4 },
        };
        /// <summary>Event length and the pause before the next one (s); diamonds per event level at the end, by rank.</summary>
        public int ActivityLength = 7 * 24 * 3600, ActivityGap = 24 * 3600;
        public int ActivityDiamondPerLevel = 10, NicknamePrice = 20, ActivityAdCooling = 600;
        public int[] RankDiamond = { 300, 200, 100, 50, 20 };

        private void RegisterActivity()
        {
            On("activity/keep_alive", ActivityKeepAlive);
            On("activity/ranking_list", r =>
            {
                // the client reads data as a JSON text
                var data = new JObject
                {
                    ["rankInfo"] = new JObject { ["level"] = State.ActivityLevel, ["num"] = MyRank() },
                    ["rankList"] = new JArray(Ranking().Select(x => new JObject { ["level"] = x.Level, ["nikeName"] = x.Name, ["head"] = x.Head })),
                };
                return new JValue(data.ToString(Formatting.None));
            });
            On("activity/update_nickname", UpdateNickname);
            On("activity/activity_ad", ActivityAd);
            On("activity/activity_receive", ActivityReceive);
            On("activity/activity_info_next", r => { RollActivity(); return ActivityInfo(); });
        }

        private List<RivalState> Ranking()
        {
            var all = new List<RivalState>(Rivals) { new RivalState { Name = State.Nickname, Level = State.ActivityLevel, Head = 0 } };
            return all.OrderByDescending(x => x.Level).ThenBy(x => x.Name == State.Nickname ? 0 : 1).ToList();
        }

        private int MyRank()
        {
            return Ranking().FindIndex(x => x.Name == State.Nickname && x.Level == State.ActivityLevel) + 1;
        }

        private JObject ActivityInfo()
        {
            var s = State;
            long now = NowSec;
            return new JObject
            {
                ["activityId"] = s.ActivityId,
                ["activityEndTime"] = (int)s.ActivityEnd,
                ["activityStartTime"] = (int)s.ActivityStart,
                ["activityIdNext"] = s.ActivityId + 1,
                ["activityStartTimeNext"] = (int)(s.ActivityEnd + ActivityGap),
                ["activityEndTimeNext"] = (int)(s.ActivityEnd + ActivityGap + ActivityLength),
                ["mapData"] = s.ActivityMapData,
                ["num"] = MyRank(),
                ["nickname"] = s.Nickname,
                ["shopIds"] = new JArray(s.ActivityShopIds),
                ["upNickNameCount"] = s.UpNickNameCount,
                ["vipB"] = s.ActivityVip,
                ["adDtoRes"] = ActivityAdData("ad_0", false),
            };
        }

        private JObject ActivityAdData(string type, bool success)
        {
            var s = State;
            bool coin = type != "ad_0";
            return new JObject
            {
                ["count"] = s.ActivityAdCount,
                ["num"] = coin ? s.Diamond : Remain(s.ActivityAdEnd, NowSec),
                ["type"] = type,
                ["remainTime"] = Remain(s.ActivityAdEnd, NowSec),
                ["success"] = success,
            };
        }

        /// <summary>When the event (and its claim) is over, the next one starts with a fresh map.</summary>
        private void RollActivity()
        {
            var s = State;
            if (NowSec < s.ActivityEnd || !s.ActivityReceived.Contains(s.ActivityId))
                return;
            s.ActivityId++;
            s.ActivityStart = Math.Max(NowSec, s.ActivityEnd + ActivityGap);
            s.ActivityEnd = s.ActivityStart + ActivityLength;
            s.ActivityMapData = "";
            s.ActivityLevel = 1;
            s.ActivityVip = false;
            s.ActivityShopIds.Clear();
        }

        private object ActivityKeepAlive(JObject r)
        {
            var s = State;
            int id = Int(r, "activityId");
            if (id != 0 && id != s.ActivityId)
                throw new ServerRefusal(CodeRefused, "not the current event");
            string map = Str(r, "mapData");
            if (map != "")
            {
                s.ActivityMapData = map;
                try
                {
                    var level = JObject.Parse(map)["level"];
                    if (level != null)
                        s.ActivityLevel = Math.Max(1, (int)level);
                }
                catch (JsonException) { }
            }
            string point = Str(r, "pointData");
            if (point != "")
                s.PointData.Add(point);
            return Str(r, "levelB") == "1" ? MyRank() : 0;
        }

        private object UpdateNickname(JObject r)
        {
            var s = State;
            string name = Str(r, "nickName").Trim();
            if (name == "" || name.Length > 16)
                throw new ServerRefusal(CodeRefused, "bad nickname");
            if (Rivals.Any(x => x.Name == name))
                throw new ServerRefusal(CodeRefused, "nickname taken");
            // the count is of changes made: the first is free, later ones cost (UIHead, UITempCampRank: "FREE" at 0, else 20)
            if (s.UpNickNameCount > 0)
                Spend(NicknamePrice);
            s.UpNickNameCount++;
            s.Nickname = name;
            return new JObject { ["nickName"] = name, ["remainDiamond"] = s.Diamond, ["count"] = s.UpNickNameCount };
        }

        private object ActivityAd(JObject r)
        {
            var s = State;
            string type = Str(r, "type");
            if (type != "ad_0" && type != "ad_1" && type != "ad_2")
                throw new ServerRefusal(CodeRefused, "unknown ad " + type);
            if (type == "ad_0")
            {
                if (s.ActivityAdCount <= 0)
                    throw new ServerRefusal(CodeRefused, "no event ad left today");
                if (NowSec < s.ActivityAdEnd)
                    throw new ServerRefusal(CodeRefused, "event ad cooling down");
                s.ActivityAdCount--;
                s.ActivityAdEnd = NowSec + ActivityAdCooling;
            }
            return ActivityAdData(type, true);
        }

        private object ActivityReceive(JObject r)
        {
            var s = State;
            int id = Int(r, "activityId");
            if (id != s.ActivityId)
                throw new ServerRefusal(CodeRefused, "not the current event");
            if (NowSec < s.ActivityEnd)
                throw new ServerRefusal(CodeRefused, "event not over");
            if (s.ActivityReceived.Contains(id))
                throw new ServerRefusal(CodeRefused, "event reward taken");
            int rank = MyRank();
            int receive = s.ActivityLevel * ActivityDiamondPerLevel;
            int rankDiamond = rank >= 1 && rank <= RankDiamond.Length ? RankDiamond[rank - 1] : 0;
            s.Diamond += receive + rankDiamond;
            s.ActivityReceived.Add(id);
            RollActivity();
            return new JObject
            {
                ["activityId"] = id.ToString(),
                ["coupon"] = s.Coupon,
                ["diamond"] = s.Diamond,
                ["tcardList"] = new JArray(),
                ["tchipList"] = new JArray(),
                ["rankTCardList"] = new JArray(),
                ["rankDiamond"] = rankDiamond,
                ["infoDtoRes"] = ActivityInfo(),
                ["receiveCoupon"] = 0,
                ["receiveDiamond"] = receive,
            };
        }
    }
}
