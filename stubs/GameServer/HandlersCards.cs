// Stand-in for the game's server: hero cards (t_card list/extract/ad/exchange/up_level), chips and airdrop boxes
// (t_chip list/points/get_airdrop_box/unlock_airdrop_box/ad_diamond_reduce_cooling/open_box/extract/up_level/binding).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public partial class StandInServer
    {
        /// <summary>Draw weights by rarity (common, rare, epic).</summary>
        public int[] DrawWeights = { 75, 20, 5 };
        /// <summary>Draws after which the next draw is surely epic (the pity counter, extractNum).</summary>
        public int PityDraws = 30;
        /// <summary>Free ad draws a day and the cooldown between them (s).</summary>
        public int CardAdMax = 6;
        public int CardAdCooling = 300;
        /// <summary>Exchange points per spare copy by rarity, and the points one exchanged card costs.</summary>
        public int[] ExchangePoints = { 1, 3, 10 };
        public int ExchangeUp = 30;

        private void RegisterCards()
        {
            On("t_card/list", r => CardList());
            On("t_card/extract", CardExtract);
            On("t_card/ad", CardAd);
            On("t_card/exchange", CardExchange);
            On("t_card/up_level", CardUpLevel);
        }

        private void RegisterChips()
        {
            On("t_chip/list", r => ChipList());
            On("t_chip/points", r => new JArray(State.Boxes.Where(b => b.Status != 0).Select(b => BoxData(b))));
            On("t_chip/get_airdrop_box", GetAirdropBox);
            On("t_chip/unlock_airdrop_box", UnlockAirdropBox);
            On("t_chip/ad_diamond_reduce_cooling", ReduceBoxCooling);
            On("t_chip/open_box", OpenBox);
            On("t_chip/extract", ChipExtract);
            On("t_chip/up_level", ChipUpLevel);
            On("t_chip/binding", ChipBinding);
        }

        // ---------------- cards ----------------
        public CardState Card(int id)
        {
            var c = State.Cards.FirstOrDefault(x => x.Id == id);
            if (c == null && Tables.CardRarity.ContainsKey(id))
            {
                c = new CardState { Id = id };
                State.Cards.Add(c);
            }
            return c;
        }

        private JArray CardList()
        {
            return new JArray(State.Cards.OrderBy(c => c.Id).Select(c => new JObject { ["id"] = c.Id, ["order"] = c.Order, ["remainder"] = c.Remainder }));
        }

        private int CardRarity(int id)
        {
            int r;
            return Tables.CardRarity.TryGetValue(id, out r) ? r : 1;
        }

        /// <summary>One card drawn from the pool by the rarity weights (or surely epic when forced).</summary>
        private int DrawCard(bool epic)
        {
            int rarity = 3;
            if (!epic)
            {
                int roll = random.Next(DrawWeights.Sum());
                rarity = roll < DrawWeights[0] ? 1 : roll < DrawWeights[0] + DrawWeights[1] ? 2 : 3;
            }
            var pool = Tables.CardRarity.Where(kv => kv.Value == rarity).Select(kv => kv.Key).OrderBy(k => k).ToList();
            if (pool.Count == 0)
                pool = Tables.CardRarity.Keys.OrderBy(k => k).ToList();
            return Pick(pool);
        }

        /// <summary>Adds the drawn cards to the player's list; one answer row per card drawn, each with the card's totals after the draw.</summary>
        private JArray GrantCards(List<int> ids)
        {
            foreach (int id in ids)
                Card(id).Remainder++;
            return new JArray(ids.Select(id =>
            {
                var c = Card(id);
                return new JObject { ["id"] = id, ["order"] = c.Order, ["currentNum"] = ids.Count(x => x == id), ["totalNum"] = c.Remainder };
            }));
        }

        private List<int> Draws(int count)
        {
            var ids = new List<int>();
            for (int i = 0; i < count; i++)
            {
                State.ExtractNum++;
                bool forced = State.ExtractNum >= PityDraws;
                int id = DrawCard(forced);
                if (CardRarity(id) >= 3)
                    State.ExtractNum = 0;
                ids.Add(id);
            }
            return ids;
        }

        private object CardExtract(JObject r)
        {
            int shopId = Int(r, "shopId");
            int count = shopId == 3 ? 10 : shopId == 2 ? 1 : 0;
            if (count == 0)
                throw new ServerRefusal(CodeRefused, "unknown draw " + shopId);
            if (State.Coupon >= count)
                State.Coupon -= count;
            else
                Spend(Tables.Price(shopId, count == 1 ? 100 : 900));
            var cards = GrantCards(Draws(count));
            return new JObject { ["extractNum"] = State.ExtractNum, ["remainCoupon"] = State.Coupon, ["remainDiamond"] = State.Diamond, ["tcardList"] = cards };
        }

        private object CardAd(JObject r)
        {
            var s = State;
            long now = NowSec;
            if (s.CardAdWatched >= CardAdMax)
                throw new ServerRefusal(CodeRefused, "no free draw left today");
            if (now < s.CardAdCoolingEnd)
                throw new ServerRefusal(CodeRefused, "free draw cooling down");
            s.CardAdWatched++;
            s.CardAdCoolingEnd = now + CardAdCooling;
            var cards = GrantCards(Draws(1));
            foreach (JObject c in cards)
            {
                c["type"] = "tcard";
                c["typeId"] = c["id"].ToString();
            }
            return new JObject { ["remainDiamond"] = s.Diamond, ["remainNum"] = s.CardAdWatched, ["remainTime"] = Remain(s.CardAdCoolingEnd, now), ["tadList"] = cards };
        }

        private object CardExchange(JObject r)
        {
            var list = r["tcardList"] as JArray ?? new JArray();
            int points = State.CardExchangeNum;
            var spent = new List<CardState>();
            foreach (JToken t in list)
            {
                int id = (int?)t["tcardId"] ?? 0;
                int num = (int?)t["consumeNum"] ?? 0;
                var c = State.Cards.FirstOrDefault(x => x.Id == id);
                if (c == null || num <= 0 || c.Remainder < num)
                    throw new ServerRefusal(CodeNotEnough, "not enough copies of card " + id);
            }
            foreach (JToken t in list)
            {
                int id = (int)t["tcardId"];
                int num = (int)t["consumeNum"];
                var c = Card(id);
                c.Remainder -= num;
                points += num * ExchangePoints[Math.Min(2, Math.Max(0, CardRarity(id) - 1))];
                if (!spent.Contains(c)) spent.Add(c);
            }
            int gained = points / ExchangeUp;
            State.CardExchangeNum = points % ExchangeUp;
            var ids = new List<int>();
            for (int i = 0; i < gained; i++)
                ids.Add(DrawCard(random.Next(4) == 0));
            var got = GrantCards(ids);
            return new JObject
            {
                ["cardExchangeNum"] = State.CardExchangeNum,
                ["tcardExchanges"] = got,
                ["tcardRemains"] = new JArray(spent.Select(c => new JObject { ["id"] = c.Id, ["order"] = c.Order, ["remainder"] = c.Remainder })),
            };
        }

        private object CardUpLevel(JObject r)
        {
            int id = Int(r, "tcardId");
            var c = State.Cards.FirstOrDefault(x => x.Id == id);
            if (c == null)
                throw new ServerRefusal(CodeRefused, "no such card " + id);
            int before = c.Remainder;
            if (c.Order < 0)
            {
                // first copy unlocks the card
                if (c.Remainder < 1)
                    throw new ServerRefusal(CodeNotEnough, "card not owned");
                c.Remainder--;
                c.Order = 0;
            }
            else
            {
                int cost = Tables.CardUpCost(id, c.Order);
                if (cost <= 0)
                    throw new ServerRefusal(CodeRefused, "card at top rank");
                if (c.Remainder < cost)
                    throw new ServerRefusal(CodeNotEnough, "not enough copies");
                c.Remainder -= cost;
                c.Order++;
            }
            return new JObject { ["tcardId"] = id, ["order"] = c.Order, ["remainTotalNum"] = c.Remainder, ["beforeTotalNum"] = before };
        }

        // ---------------- chips ----------------
        public ChipState Chip(int id)
        {
            var c = State.Chips.FirstOrDefault(x => x.Id == id);
            if (c == null)
            {
                c = new ChipState { Id = id, Level = 1 };
                State.Chips.Add(c);
            }
            return c;
        }

        private static JObject ChipData(ChipState c, int gained = 0)
        {
            return new JObject { ["id"] = c.Id, ["currentNum"] = gained, ["totalNum"] = c.Num, ["upgrade"] = c.Level, ["towerRoomId"] = c.TowerRoomId, ["towerIndex"] = c.TowerIndex, ["tempcamptowerIndex"] = 0 };
        }

        private JArray ChipList()
        {
            return new JArray(State.Chips.OrderBy(c => c.Id).Select(c => ChipData(c)));
        }

        private JArray GrantChips(int count)
        {
            var got = new Dictionary<int, int>();
            var pool = Tables.ChipRarity.Keys.OrderBy(k => k).ToList();
            for (int i = 0; i < count; i++)
            {
                int roll = random.Next(DrawWeights.Sum());
                int rarity = roll < DrawWeights[0] ? 1 : roll < DrawWeights[0] + DrawWeights[1] ? 2 : 3;
                var sub = pool.Where(id => Tables.ChipRarity[id] == rarity).ToList();
                int id2 = Pick(sub.Count > 0 ? sub : pool);
                got[id2] = (got.ContainsKey(id2) ? got[id2] : 0) + 1;
            }
            foreach (var kv in got)
                Chip(kv.Key).Num += kv.Value;
            return new JArray(got.Keys.OrderBy(k => k).Select(id => ChipData(Chip(id), got[id])));
        }

        private AirdropBoxState Box(JObject r)
        {
            int point = Int(r, "point", -1);
            if (point < 0 || point >= State.Boxes.Length)
                throw new ServerRefusal(CodeRefused, "no such airdrop point " + point);
            var b = State.Boxes[point];
            if (b.Status == 1 && NowSec >= b.CoolingEnd)
                b.Status = 2;
            return b;
        }

        private JObject BoxData(AirdropBoxState b)
        {
            if (b.Status == 1 && NowSec >= b.CoolingEnd)
                b.Status = 2;
            return new JObject
            {
                ["boxType"] = b.BoxType,
                ["point"] = b.Point,
                ["type"] = b.BoxType,
                ["coolingTime"] = b.Status == 1 ? Remain(b.CoolingEnd, NowSec) : b.Status == 3 ? Tables.Box(b.BoxType)[0] : 0,
                ["status"] = b.Status,
                ["remainDiamond"] = State.Diamond,
            };
        }

        private object GetAirdropBox(JObject r)
        {
            var b = Box(r);
            if (b.Status != 0)
                throw new ServerRefusal(CodeRefused, "airdrop point taken");
            int type = Int(r, "boxType");
            if (!Tables.BoxTimeMoney.ContainsKey(type))
            {
                int roll = random.Next(100);
                var types = Tables.BoxTimeMoney.Keys.OrderBy(k => k).ToList();
                type = roll < 60 ? types[0] : roll < 90 ? types[Math.Min(1, types.Count - 1)] : types[types.Count - 1];
            }
            b.BoxType = type;
            b.Status = 3;
            return BoxData(b);
        }

        private object UnlockAirdropBox(JObject r)
        {
            var b = Box(r);
            if (b.Status != 3)
                throw new ServerRefusal(CodeRefused, "box not locked");
            if (State.Boxes.Any(x => x.Status == 1 && NowSec < x.CoolingEnd))
                throw new ServerRefusal(CodeRefused, "another box is unlocking");
            b.Status = 1;
            b.CoolingEnd = NowSec + Tables.Box(b.BoxType)[0];
            return BoxData(b);
        }

        private object ReduceBoxCooling(JObject r)
        {
            var b = Box(r);
            if (b.Status != 1)
                throw new ServerRefusal(CodeRefused, "box not unlocking");
            long now = NowSec;
            int rest = Remain(b.CoolingEnd, now);
            if (Int(r, "type") == 2)
            {
                // an ad takes off up to an hour
                if (rest > 3600)
                    throw new ServerRefusal(CodeRefused, "an ad speeds up one hour at most");
                b.CoolingEnd = now;
            }
            else
            {
                int[] tm = Tables.Box(b.BoxType);
                Spend((int)Math.Ceiling((double)rest / Math.Max(1, tm[0]) * tm[1]));
                b.CoolingEnd = now;
            }
            b.Status = 2;
            return BoxData(b);
        }

        private object OpenBox(JObject r)
        {
            var b = Box(r);
            if (b.Status != 2)
                throw new ServerRefusal(CodeRefused, "box not ready");
            int type = Math.Max(1, b.BoxType);
            int produce = 10 * type;
            State.Diamond += produce;
            var chips = GrantChips(type == 1 ? 2 : type == 2 ? 4 : 8);
            b.Status = 0;
            b.BoxType = 0;
            b.CoolingEnd = 0;
            return new JObject { ["remainDiamond"] = State.Diamond, ["produceDiamond"] = produce, ["tchipList"] = chips };
        }

        private object ChipExtract(JObject r)
        {
            int shopId = Int(r, "shopId");
            Spend(Tables.Price(shopId, 200));
            var chips = GrantChips(5);
            return new JObject { ["remainDiamond"] = State.Diamond, ["produceDiamond"] = 0, ["tchipList"] = chips };
        }

        private object ChipUpLevel(JObject r)
        {
            int id = Int(r, "tchipId");
            var c = State.Chips.FirstOrDefault(x => x.Id == id);
            if (c == null)
                throw new ServerRefusal(CodeRefused, "no such chip " + id);
            int rarity;
            if (!Tables.ChipRarity.TryGetValue(id, out rarity)) rarity = 1;
            int cost = Tables.ChipCost(c.Level, rarity);
            if (cost <= 0)
                throw new ServerRefusal(CodeRefused, "chip at top level");
            // the client's totalNum counts the chip in use: only the copies beyond it are spare (ChipProp.ChipObject.Num)
            if (c.Num - 1 < cost)
                throw new ServerRefusal(CodeNotEnough, "not enough chip copies");
            c.Num -= cost;
            c.Level++;
            return ChipData(c);
        }

        private object ChipBinding(JObject r)
        {
            int prev = Int(r, "prevTchipId", -1);
            int next = Int(r, "tchipId", -1);
            int room = Int(r, "towerRoomId", -1);
            int index = Int(r, "towerIndex");
            if (next > 0 && !State.Chips.Any(x => x.Id == next))
                throw new ServerRefusal(CodeRefused, "no such chip " + next);
            foreach (var c in State.Chips)
                if (c.Id == prev || (c.TowerRoomId == room && c.TowerIndex == index && room > 0))
                {
                    c.TowerRoomId = -1;
                    c.TowerIndex = 0;
                }
            if (next > 0)
            {
                var c = Chip(next);
                c.TowerRoomId = room;
                c.TowerIndex = index;
            }
            return new JObject { ["prevTchipId"] = prev, ["tchipId"] = next, ["towerRoomId"] = room, ["towerIndex"] = index };
        }
    }
}
