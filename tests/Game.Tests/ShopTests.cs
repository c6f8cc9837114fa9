using System.Linq;
using GameServer;
using Xunit;

namespace Game.Tests
{
    /// <summary>Jobs 10 and 11: the shop (chests, gold for diamonds, draws, real-money packs) and the month card.</summary>
    public class ShopTests
    {
        const string DiamondAdd = "click UIRoot/Back/UIMain/Main/Top/DiamondBag/addBtn";
        const string Content = "UIRoot/Back/UIShop/MainTab/Scroll View/Viewport/Content";
        const string MonthCard = "UIRoot/Back/UIMonthCard/MainTab/MonthCardOne";

        /// <summary>A player past level 5, where the shop opens (UIProp.IsUnlockShop).</summary>
        static GameRun ShopPlayer(int diamonds = 500, int coupons = 2)
        {
            var run = new GameRun();
            run.Server.State.CheckpointId = 10;
            run.Server.State.Diamond = diamonds;
            run.Server.State.Coupon = coupons;
            return run;
        }

        [Fact]
        public void TheFreeChestIsTakenAndShownAsPurchased()
        {
            using (var run = ShopPlayer())
            {
                string tree = run.Play("tick 10", DiamondAdd, "tick 2", "click " + Content + "/chestBag/chestObj0/back", "tick 5",
                    "tree " + Content + "/chestBag/chestObj0", "quit");
                ShopSlotState slot = run.Server.State.ShopSlots[0];
                Assert.Equal(1, slot.Status);
                Assert.Equal(500, run.Server.State.Diamond);
                Assert.Equal(slot.Num, run.Server.State.Cards.First(c => c.Id == slot.GoodsId).Remainder);
                Assert.Contains("Purchased", tree);
                Assert.Contains("back [button disabled]", tree);
            }
        }

        [Fact]
        public void AChestCostingMoreDiamondsThanHeldIsRefused()
        {
            using (var run = ShopPlayer(diamonds: 100))
            {
                string tree = run.Play("tick 10", DiamondAdd, "tick 2", "click " + Content + "/chestBag/chestObj1/back", "tick 5",
                    "tree " + Content + "/chestBag/chestObj1", "tree UIRoot/Back/UIMain/Main/Top/DiamondBag", "quit");
                Assert.True(run.Server.State.ShopSlots[1].Price > 100);
                Assert.Contains("shop/get_item", run.Server.Requests);
                Assert.Equal(0, run.Server.State.ShopSlots[1].Status);
                Assert.Equal(100, run.Server.State.Diamond);
                Assert.DoesNotContain("Purchased", tree);
                Assert.Matches("value \"100\"", tree);
            }
        }

        [Fact]
        public void GoldFromTheTimeMachineIsPaidInDiamonds()
        {
            using (var run = ShopPlayer())
            {
                string tree = run.Play("tick 10", DiamondAdd, "tick 2", "click " + Content + "/moneyBag/main/moneyObj0/back", "tick 2",
                    "click UIRoot/Message/UITIPS/BG/ConFirmButton", "tick 5", "tree UIRoot/Back/UIMain/Main/Top/DiamondBag", "quit");
                Assert.Equal(1, run.Server.State.TimeMachineBuys);
                Assert.Equal(500 - run.Server.TimeMachinePrice["tm1"], run.Server.State.Diamond);
                Assert.Matches("value \"" + run.Server.State.Diamond + "\"", tree);
            }
        }

        [Fact]
        public void SpendingDiamondsBeyondTheBalanceIsRefusedBeforeAsking()
        {
            // PlayerProp.IsExpendCoin: 10 diamonds do not buy the 30-diamond gold pack; no question, no call
            using (var run = ShopPlayer(diamonds: 10))
            {
                string tree = run.Play("tick 10", DiamondAdd, "tick 2", "click " + Content + "/moneyBag/main/moneyObj0/back", "tick 5",
                    "tree UIRoot/Message", "quit");
                Assert.DoesNotContain("UITIPS", tree);
                Assert.DoesNotContain("shop/time_machine", run.Server.Requests);
                Assert.Equal(10, run.Server.State.Diamond);
                Assert.Equal(0, run.Server.State.TimeMachineBuys);
            }
        }

        [Fact]
        public void ADrawNeedsACouponOrTheDiamonds()
        {
            // PlayerProp.IsExpendCoupon / IsExpendCoin: no coupon and too few diamonds leave only the inert button
            using (var run = ShopPlayer(diamonds: 10, coupons: 0))
            {
                string output = run.Play("tick 10", DiamondAdd, "tick 2", "tree " + Content + "/giftBag/bag/giftObjOne/back/OnceLuckyDraw",
                    "click " + Content + "/giftBag/bag/giftObjOne/back/OnceLuckyDraw/Button", "tick 5", "quit");
                Assert.Contains("inactive: " + Content + "/giftBag/bag/giftObjOne/back/OnceLuckyDraw/Button", output);
                Assert.Contains("ButtonOne", output);
                Assert.DoesNotContain("t_card/extract", run.Server.Requests);
                Assert.Equal(10, run.Server.State.Diamond);
                Assert.Equal(0, run.Server.State.Coupon);
            }
        }

        [Fact]
        public void ARealMoneyDiamondPackIsRefusedAndNothingIsCredited()
        {
            using (var run = ShopPlayer())
            {
                string tree = run.Play("tick 10", DiamondAdd, "tick 2", "click " + Content + "/otherBag/main/bag/otherObj1/back", "tick 10",
                    "tree UIRoot/Back/UIMain/Main/Top/DiamondBag", "tree UIRoot/Net", "quit");
                OrderState order = Assert.Single(run.Server.State.Orders);
                Assert.Equal(6, order.ShopId);
                Assert.False(order.Paid);
                Assert.DoesNotContain("pay/recharge", run.Server.Requests);
                Assert.Equal(500, run.Server.State.Diamond);
                Assert.Matches("value \"500\"", tree);
                Assert.DoesNotContain("UINet", tree);
            }
        }

        [Fact]
        public void AMonthCardHolderTakesTheDailyDiamondsOnce()
        {
            using (var run = ShopPlayer())
            {
                run.Server.State.MonthCards.Add(new MonthCardState { ShopId = 11, RemainDay = 20 });
                string tree = run.Play("tick 10", "click UIRoot/Back/UIMain/Main/Bottom/bagDown/MonthCard", "tick 2",
                    "click " + MonthCard + "/DailyRewardBg/BG/GetButton", "tick 5", "click " + MonthCard + "/DailyRewardBg/BG/GetButton", "tick 5",
                    "tree " + MonthCard + "/DailyRewardBg", "tree UIRoot/Back/UIMain/Main/Top/DiamondBag", "quit");
                Assert.Equal(1, run.Server.Requests.Count(r => r == "pay/get_monthlyCardReward"));
                Assert.True(run.Server.State.MonthCards[0].RewardTaken);
                Assert.Equal(500 + run.Server.MonthCardDaily[11], run.Server.State.Diamond);
                Assert.Contains("GetButton [button disabled]", tree);
                Assert.Matches("value \"" + run.Server.State.Diamond + "\"", tree);
            }
        }

        [Fact]
        public void BuyingAMonthCardIsRefusedAndNoCardIsGiven()
        {
            using (var run = ShopPlayer())
            {
                string tree = run.Play("tick 10", "click UIRoot/Back/UIMain/Main/Bottom/bagDown/MonthCard", "tick 2",
                    "click " + MonthCard + "/BuyButton", "tick 10", "tree " + MonthCard, "quit");
                Assert.Equal(11, Assert.Single(run.Server.State.Orders).ShopId);
                Assert.DoesNotContain("pay/pay_monthlyCard", run.Server.Requests);
                Assert.Empty(run.Server.State.MonthCards);
                Assert.Equal(500, run.Server.State.Diamond);
                Assert.Contains("Unactivated", tree);
                Assert.Contains("GetButton [button disabled]", tree);
            }
        }
    }
}
