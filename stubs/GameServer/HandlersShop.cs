// Stand-in for the game's server: the shop module (list/refresh_item/get_item/time_machine) and the pay module.
// Real-money purchases stay UNPAID: get_orderNum hands out an order number, and every call that would credit a
// purchase (recharge, month card, level gift, new-player gift, growth fund, diamond pig, snake gift, activity pack)
// is refused unless the order's payment is confirmed, which nothing in the stand-in does.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public partial class StandInServer
    {
        /// <summary>Diamond prices of the time machine's gold (tm1 = 1 h, tm2 = 4 h, tm3 = 10 h of income).</summary>
        public Dictionary<string, int> TimeMachinePrice = new Dictionary<string, int> { { "tm1", 30 }, { "tm2", 100 }, { "tm3", 220 } };
        /// <summary>Diamonds one ad pays (pay/ad; the shop labels its ad slot with BuyDiamondCount[0]), how many a day, and the cooldown (s).</summary>
        public int PayAdDiamond = 60, PayAdMax = 5, PayAdCooling = 600;
        /// <summary>Shop refreshes: free ones a day, the price of another, the automatic refresh period (s).</summary>
        public int ShopFreeRefresh = 3, ShopRefreshPrice = 50, ShopRefreshPeriod = 4 * 3600;
        /// <summary>Diamonds a month card pays each day, by shop id.</summary>
        public Dictionary<int, int> MonthCardDaily = new Dictionary<int, int> { { 11, 100 }, { 12, 300 } };
        /// <summary>Redeem codes (pay/exchange_coupon): code -> diamonds; each code once per player.</summary>
        public Dictionary<string, int> RedeemCodes = new Dictionary<string, int> { { "WELCOME", 100 } };

        private void RegisterShopAndPay()
        {
            On("shop/list", r => ShopList(false));
            On("shop/refresh_item", ShopRefresh);
            On("shop/get_item", ShopGetItem);
            On("shop/time_machine", TimeMachine);

            On("pay/get_orderNum", GetOrderNum);
            On("pay/recharge", r => { Paid(r); return State.Diamond; });
            On("pay/pay_monthlyCard", r => { Paid(r); return null; });
            On("pay/pay_levelGift", r => { Paid(r); return null; });
            On("pay/new_player_buy", r => { Paid(r); return null; });
            On("pay/activity_pay", r => { Paid(r); return null; });
            On("pay/unlock_growth_fund", r => { Paid(r); return null; });
            On("pay/super_pig_buy", r => { Paid(r); return null; });
            On("pay/greedy_snake_buy", r => { Paid(r); return null; });
            On("pay/first_reward", FirstReward);
            On("pay/get_monthlyCardReward", MonthCardReward);
            On("pay/new_player_activation", NewPlayerActivation);
            On("pay/ad", PayAd);
            On("pay/exchange_coupon", ExchangeCoupon);
            On("pay/growth_fund_reward", GrowthFundReward);
            On("pay/super_pig_activation", SuperPigActivation);
            On("pay/greedy_snake_receive", SnakeReceive);
        }

        // ---------------- shop ----------------
        private void NewShopSlots()
        {
            var s = State;
            s.ShopSlots.Clear();
            var cards = Tables.CardRarity.Keys.OrderBy(k => k).ToList();
            var chips = Tables.ChipRarity.Keys.OrderBy(k => k).ToList();
            // three slots, the first one free: the client's shop has chestObj0..2 and shows slot 0 as FREE (ShopChestItem.NotBuy)
            for (int i = 0; i < 3; i++)
            {
                bool card = i % 2 == 0;
                int id = card ? Pick(cards) : Pick(chips);
                int rarity = card ? Tables.CardRarity[id] : Tables.ChipRarity[id];
                int num = 1 + random.Next(3);
                s.ShopSlots.Add(new ShopSlotState
                {
                    ItemId = 100 + i,
                    ItemIndex = i + 1,
                    ItemType = card ? 1 : 2,
                    GoodsType = card ? "tcard" : "tchip",
                    GoodsId = id,
                    Num = num,
                    Price = i == 0 ? 0 : num * (card ? 40 : 20) * rarity,
                    Status = 0,
                });
            }
            s.ShopRefreshCoolingEnd = NowSec + ShopRefreshPeriod;
        }

        private JObject ShopList(bool withDiamond)
        {
            var s = State;
            if (s.ShopSlots.Count == 0 || NowSec >= s.ShopRefreshCoolingEnd)
                NewShopSlots();
            var o = new JObject
            {
                ["remainRefresh"] = s.ShopRemainRefresh,
                ["remainCooling"] = Remain(s.ShopRefreshCoolingEnd, NowSec),
                ["shopListDtos"] = new JArray(s.ShopSlots.Select(x => new JObject
                {
                    ["itemId"] = x.ItemId,
                    ["itemIndex"] = x.ItemIndex,
                    ["itemType"] = x.ItemType,
                    ["shopGoods"] = new JArray(new JObject { ["goodsId"] = x.GoodsId, ["goodsType"] = x.GoodsType, ["num"] = x.Num, ["price"] = x.Price }),
                    ["status"] = x.Status,
                })),
            };
            if (withDiamond)
                o["remainDiamond"] = s.Diamond;
            return o;
        }

        private object ShopRefresh(JObject r)
        {
            if (State.ShopRemainRefresh > 0)
                State.ShopRemainRefresh--;
            else
                Spend(ShopRefreshPrice);
            NewShopSlots();
            return ShopList(true);
        }

        private object ShopGetItem(JObject r)
        {
            int id = Int(r, "itemId");
            var slot = State.ShopSlots.FirstOrDefault(x => x.ItemIndex == id && x.Status == 0) ?? State.ShopSlots.FirstOrDefault(x => x.ItemId == id && x.Status == 0);
            if (slot == null)
                throw new ServerRefusal(CodeRefused, "item sold or unknown");
            Spend(slot.Price);
            slot.Status = 1;
            JObject got;
            if (slot.GoodsType == "tcard")
            {
                var c = Card(slot.GoodsId);
                c.Remainder += slot.Num;
                got = new JObject { ["id"] = c.Id, ["order"] = c.Order, ["currentNum"] = slot.Num, ["totalNum"] = c.Remainder };
            }
            else
            {
                var c = Chip(slot.GoodsId);
                c.Num += slot.Num;
                got = new JObject { ["id"] = c.Id, ["order"] = c.Level, ["currentNum"] = slot.Num, ["totalNum"] = c.Num };
            }
            got["type"] = slot.GoodsType;
            got["typeId"] = slot.GoodsId.ToString();
            return new JObject { ["itemId"] = slot.ItemId, ["itemIndex"] = slot.ItemIndex, ["remainDiamond"] = State.Diamond, ["ttds"] = new JArray(got) };
        }

        private object TimeMachine(JObject r)
        {
            string tm = Str(r, "tmType");
            int price;
            if (!TimeMachinePrice.TryGetValue(tm, out price))
                throw new ServerRefusal(CodeRefused, "unknown time machine " + tm);
            Spend(price);
            State.TimeMachineBuys++;
            return new JObject { ["remainDiamond"] = State.Diamond, ["tmType"] = tm };
        }

        // ---------------- real money (unpaid) ----------------
        private object GetOrderNum(JObject r)
        {
            int shopId = Int(r, "shopId");
            if (shopId <= 0)
                throw new ServerRefusal(CodeRefused, "unknown product");
            orderCounter++;
            var o = new OrderState
            {
                OrderNum = "SO" + Clock().UtcDateTime.ToString("yyyyMMddHHmmss") + orderCounter.ToString("D4"),
                ShopId = shopId,
                System = Str(r, "system"),
                CreatedAt = NowSec,
            };
            State.Orders.Add(o);
            return o.OrderNum;
        }

        /// <summary>A purchase is credited only for a known order whose payment the store confirmed.
        /// The stand-in has no store to confirm with, so every purchase answers "not paid" and nothing is credited.</summary>
        private void Paid(JObject r)
        {
            string num = Str(r, "orderNum");
            var o = State.Orders.FirstOrDefault(x => x.OrderNum == num);
            if (o == null)
                throw new ServerRefusal(CodeRefused, "unknown order " + num);
            throw new ServerRefusal(CodeNotEnough, "payment not confirmed for order " + num);
        }

        private object FirstReward(JObject r)
        {
            // the client's encoding (FirstRewardProp): 2 = bought, reward waiting; 1 = reward taken
            if (State.FirstPay != 2)
                throw new ServerRefusal(CodeRefused, "no first purchase to reward");
            State.FirstPay = 1;
            // the first pack's award (ShopCoordination row 4, as UIFirstReward shows it): 1 diamonds, 31 "cardId,count"
            var row = Tables.Row("ShopCoordination", 4);
            string[] types = (row != null ? row["awardtype"] : "1;9;31").Split(';');
            string[] nums = (row != null ? row["awardnum"] : "60;10000;25,1").Split(';');
            var cards = new List<int>();
            for (int i = 0; i < types.Length && i < nums.Length; i++)
            {
                if (types[i] == "1")
                    State.Diamond += int.Parse(nums[i]);
                else if (types[i] == "31")
                    cards.AddRange(Enumerable.Repeat(int.Parse(nums[i].Split(',')[0]), int.Parse(nums[i].Split(',')[1])));
            }
            return new JObject { ["diamond"] = State.Diamond, ["tcardList"] = GrantCards(cards) };
        }

        private object MonthCardReward(JObject r)
        {
            int shopId = Int(r, "shopId");
            var m = State.MonthCards.FirstOrDefault(x => x.ShopId == shopId && x.RemainDay > 0);
            if (m == null)
                throw new ServerRefusal(CodeRefused, "no month card " + shopId);
            if (m.RewardTaken)
                throw new ServerRefusal(CodeRefused, "month card reward taken today");
            m.RewardTaken = true;
            int d;
            State.Diamond += MonthCardDaily.TryGetValue(shopId, out d) ? d : 100;
            return new JObject { ["remainDiamond"] = State.Diamond, ["shopId"] = shopId };
        }

        private object NewPlayerActivation(JObject r)
        {
            var s = State;
            int shopId = Int(r, "shopId");
            if (s.NewPlayerShopId == -1)
                throw new ServerRefusal(CodeRefused, "new player gift over");
            if (shopId > 0)
                s.NewPlayerShopId = shopId;
            if (s.NewPlayerEnd == 0)
                s.NewPlayerEnd = NowSec + 72 * 3600;
            return NewPlayerGift();
        }

        private object PayAd(JObject r)
        {
            var s = State;
            long now = NowSec;
            if (s.PayAdNum >= PayAdMax)
                throw new ServerRefusal(CodeRefused, "no ad reward left today");
            if (now < s.PayAdCoolingEnd)
                throw new ServerRefusal(CodeRefused, "ad reward cooling down");
            s.PayAdNum++;
            s.PayAdCoolingEnd = now + PayAdCooling;
            s.Diamond += PayAdDiamond;
            return new JObject { ["diamond"] = s.Diamond, ["num"] = s.PayAdNum, ["remainTime"] = Remain(s.PayAdCoolingEnd, now) };
        }

        private object ExchangeCoupon(JObject r)
        {
            string code = Str(r, "couponCode").Trim();
            int diamonds;
            if (!RedeemCodes.TryGetValue(code, out diamonds))
                throw new ServerRefusal(CodeRefused, "unknown code");
            if (State.CouponCodesUsed.Contains(code))
                throw new ServerRefusal(CodeRefused, "code already used");
            State.CouponCodesUsed.Add(code);
            State.Diamond += diamonds;
            return State.Diamond;
        }

        private object GrowthFundReward(JObject r)
        {
            var s = State;
            int gfId = Int(r, "gfId");
            int receiveId = Int(r, "receiveId");
            if (gfId <= 0 || receiveId < 1 || receiveId > 3)
                throw new ServerRefusal(CodeRefused, "unknown growth fund reward");
            string key = gfId + "," + receiveId;
            if (s.GrowthFundReceived.Contains(key))
                throw new ServerRefusal(CodeRefused, "reward taken");
            // tier 1 is free; tiers 2 and 3 belong to a bought fund (never, unpaid)
            if (receiveId > 1 && s.GrowthFundShopIds.Count == 0)
                throw new ServerRefusal(CodeNotEnough, "growth fund not bought");
            var row = Tables.Row("GrowthFundItem", gfId);
            string[] type = { "FreeTypeOne", "FreeTypeTwo", "FreeTypeThree" };
            string[] num = { "FreeNumOne", "FreeNumTwo", "FreeNumThree" };
            int diamonds = row != null && ServerTables.Int(row, type[receiveId - 1]) == 1 ? ServerTables.Int(row, num[receiveId - 1]) : 0;
            s.Diamond += diamonds;
            s.TotalGFDiamond += diamonds;
            s.GrowthFundReceived.Add(key);
            return new JObject { ["diamond"] = s.Diamond, ["gfId"] = gfId, ["receiveId"] = receiveId, ["totalGFDiamond"] = s.TotalGFDiamond };
        }

        private object SuperPigActivation(JObject r)
        {
            var s = State;
            int shopId = Int(r, "shopId");
            if (shopId <= 0)
                throw new ServerRefusal(CodeRefused, "unknown pig");
            s.PigShopId = shopId;
            s.PigActive = true;
            s.PigEnd = NowSec + 24 * 3600;
            return new JObject { ["remainTime"] = Remain(s.PigEnd, NowSec), ["shopId"] = shopId };
        }

        private object SnakeReceive(JObject r)
        {
            var s = State;
            int gsId = Int(r, "gsId");
            if (NowSec >= s.SnakeEnd)
                throw new ServerRefusal(CodeRefused, "snake gift over");
            if (gsId != s.SnakeProgress + 1)
                throw new ServerRefusal(CodeRefused, "snake cell " + gsId + " is not the next one");
            var row = Tables.Row("ShopSnake", gsId);
            string price = row != null && row.ContainsKey("price") ? row["price"] : "0";
            if (price != "" && price != "0")
                throw new ServerRefusal(CodeNotEnough, "snake cell " + gsId + " must be bought");
            int amount = row != null ? ServerTables.Int(row, "AwardNum") : 10;
            string awardType = row != null && row.ContainsKey("awardtype") ? row["awardtype"] : "1";
            if (awardType == "2")
                s.Coupon += amount;
            else
                s.Diamond += amount;
            s.SnakeProgress = gsId;
            return new JObject { ["coupon"] = s.Coupon, ["diamond"] = s.Diamond, ["gsId"] = gsId, ["tcardList"] = new JArray(), ["tchipList"] = new JArray() };
        }
    }
}
