/*
 * Drives a GameRun against the in-test game server through scripted commands, then checks both
 * sides: the server's state (diamonds, coupons, orders, request names) and the UI tree the run
 * prints. ShopPlayer sets the server state before the first Play, and each test disposes the run
 * through using. Diamond-priced goods go through server calls such as shop/get_item and
 * shop/time_machine, which may still refuse. Real-money buys (packs, month card, fund, pig, gifts)
 * stop once the order is recorded: the tests expect the order, no pay/... request, and an
 * unchanged balance of 500. Some tests edit PlayerPrefs.json between two Play calls so the second
 * start loads a changed save.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using GameServer;
using Xunit;

namespace Game.Tests
{
    /// <summary>Jobs 10 and 11: the shop (chests, gold for diamonds, draws, real-money packs, gifts) and the month card;
    /// jobs 12, 13 and 22: the growth fund, the diamond pig and the first-purchase reward (offered by ShopManager's triggers).</summary>
    public class ShopTests
    {
        /// <summary>
        /// Clicking the diamond bag's add button is how these tests reach UIShop; every Content
        /// path below is clicked only after it.
        /// </summary>
        const string DiamondAdd = "click UIRoot/Back/UIMain/Main/Top/DiamondBag/addBtn";
        const string Content = "UIRoot/Back/UIShop/MainTab/Scroll View/Viewport/Content";
        const string MonthCard = "UIRoot/Back/UIMonthCard/MainTab/MonthCardOne";

        /// <summary>A player past level 5, where the shop opens (UIProp.IsUnlockShop).</summary>
        static GameRun ShopPlayer(int diamonds = 500, int coupons = 2)
        {
            // The run is built first and its server state is changed afterwards; this works only
            // because nothing is played until the test calls Play.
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
                // Slot 0 is the chest clicked above; status 1 is what the shop shows as Purchased.
                ShopSlotState slot = run.Server.State.ShopSlots[0];
                Assert.Equal(1, slot.Status);
                // The balance stays at the default 500 because this chest is free.
                Assert.Equal(500, run.Server.State.Diamond);
                // The credited goods must equal the slot's quantity; First throws if no card with
                // the slot's goods id was added, which also fails the test.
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
                // This guards the premise: the chest in slot 1 must really cost more than the 100
                // held, or the refusal below would prove nothing.
                Assert.True(run.Server.State.ShopSlots[1].Price > 100);
                // Unlike the gold pack in the next tests, this buy is sent to the server, and the
                // server is what refuses it.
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
                // The gold pack asks for confirmation in the UITIPS dialog; the diamonds are spent
                // only after its ConFirmButton is clicked.
                string tree = run.Play("tick 10", DiamondAdd, "tick 2", "click " + Content + "/moneyBag/main/moneyObj0/back", "tick 2",
                    "click UIRoot/Message/UITIPS/BG/ConFirmButton", "tick 5", "tree UIRoot/Back/UIMain/Main/Top/DiamondBag", "quit");
                Assert.Equal(1, run.Server.State.TimeMachineBuys);
                // The price comes from the server's own table, so the expected balance follows
                // whatever tm1 costs there.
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
                // The tree of UIRoot/Message is printed so the test can check that no confirmation
                // dialog opened.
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
                // The draw's subtree is printed before the click, so the output shows which
                // buttons the draw offers with no coupon and 10 diamonds.
                string output = run.Play("tick 10", DiamondAdd, "tick 2", "tree " + Content + "/giftBag/bag/giftObjOne/back/OnceLuckyDraw",
                    "click " + Content + "/giftBag/bag/giftObjOne/back/OnceLuckyDraw/Button", "tick 5", "quit");
                // The click on the inactive Button is reported in the output rather than
                // performed, so no extract request can follow.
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
                // Slots are addressed as otherObj plus an index: 1 and 5 are clicked below, which
                // are shop ids 6 and 10.
                string bag = Content + "/otherBag/main/bag/otherObj";
                // Logging is on only around the two clicks, so the purchase lines matched below
                // come from those clicks alone.
                string tree = run.Play("tick 10", DiamondAdd, "tick 2", "tree " + Content + "/otherBag", "log on", "click " + bag + "1/back", "tick 10",
                    "click " + bag + "5/back", "tick 10", "log off", "tree UIRoot/Back/UIMain/Main/Top/DiamondBag", "tree UIRoot/Net", "quit");
                // slot i (shop id i+5) shows the diamonds of the store's product gemN at its price (IAPManager.InitPrice); slot 0 is the ad's
                Assert.Matches("otherObj0\\s+back \\[button\\]\\s+main\\s+nameText \"" + run.Server.PayAdDiamond + "\"", tree);
                // Each entry is "diamonds price" for slots 1 to 5 in order; the loop splits on the
                // space to get both values.
                string[] packs = { "300 4.99", "600 9.99", "1200 19.99", "3000 49.99", "6000 99.99" };
                for (int i = 0; i < 5; i++)
                    Assert.Matches("otherObj" + (i + 1) + "\\s+back.*\\s+main\\s+Price\\s+Number \"" + packs[i].Split(' ')[1] + "\\$\"\\s+nameText \"" + packs[i].Split(' ')[0] + "\"", tree);
                // The logged purchase lines give the product number in click order: slot 1 logs
                // gem300 and slot 5 logs gem6000.
                Assert.Equal(new[] { "300", "6000" }, Regex.Matches(tree, "购买函数com.zombuilder.gem(\\d+)").Select(m => m.Groups[1].Value));
                Assert.Equal(new[] { 6, 10 }, run.Server.State.Orders.Select(o => o.ShopId));
                // Both orders exist but neither is paid, and no recharge request was made, so the
                // balance and its display stay at 500.
                Assert.DoesNotContain(run.Server.State.Orders, o => o.Paid);
                Assert.DoesNotContain("pay/recharge", run.Server.Requests);
                Assert.Equal(500, run.Server.State.Diamond);
                Assert.Matches("value \"500\"", tree);
                Assert.DoesNotContain("UINet", tree);
            }
        }

        [Fact]
        public void TheSnakeGiftsFirstStepIsFree()
        {
            using (var run = new GameRun())
            {
                const string Snake = "UIRoot/Back/UIMain/Main/Top/bagUp/snake";
                // This test uses a plain GameRun and not ShopPlayer, so its player has the default
                // checkpoint.
                string tree = run.Play("tick 10", "click " + Snake, "tick 2", "tree " + Snake, "quit");
                // ShopSnake 1 costs nothing, so the gift's button keeps its red tip (UIMain.Refresh_SnakeRed)
                Assert.Matches("snake \\[button\\]\\s+red", tree);
            }
        }

        [Fact]
        public void AMonthCardHolderTakesTheDailyDiamondsOnce()
        {
            using (var run = ShopPlayer())
            {
                // The holder has card 11 with 20 days left; the server's MonthCardDaily table
                // gives that card's daily diamonds.
                run.Server.State.MonthCards.Add(new MonthCardState { ShopId = 11, RemainDay = 20 });
                // GetButton is clicked twice; the second click must not reach the server, which is
                // why exactly one reward request is expected.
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
                // Assert.Single fails if the buy recorded no order or more than one; the single
                // order must be for shop id 11.
                Assert.Equal(11, Assert.Single(run.Server.State.Orders).ShopId);
                Assert.DoesNotContain("pay/pay_monthlyCard", run.Server.Requests);
                Assert.Empty(run.Server.State.MonthCards);
                Assert.Equal(500, run.Server.State.Diamond);
                Assert.Contains("Unactivated", tree);
                Assert.Contains("GetButton [button disabled]", tree);
            }
        }

        const string BagUp = "UIRoot/Back/UIMain/Main/Top/bagUp";
        /// <summary>
        /// The home button lives in UIMain2 under UIRoot/Message, not under UIMain.
        /// </summary>
        const string Home = "click UIRoot/Message/UIMain2/Main/Bottom/selectButton/HomeBtn";
        const string Fund = "UIRoot/Back/UIGrowthFund/MainTab/BagOne";
        const string FundItems = Fund + "/bag/Viewport/Content";

        [Fact]
        public void TheGrowthFundPaysItsFreeRewardAtTheProsperityLevel()
        {
            // past level 5 the fund is offered; item 1 asks prosperity 2 (a new camp has 4) and pays 100 diamonds free
            using (var run = ShopPlayer())
            {
                string tree = run.Play("tick 10", "click UIRoot/Back/UIMain/Main/Bottom/bagDown/GrowthBtn", "tick 2",
                    "click " + FundItems + "/Unlock/UnlockContent/1/rewards0", "tick 5", "tree " + FundItems + "/Unlock/UnlockContent/1",
                    "tree UIRoot/Back/UIGrowthFund/Title/DiamondBag", "quit");
                // Exactly one reward entry is recorded for the one free claim.
                Assert.Equal(new[] { "1,1" }, run.Server.State.GrowthFundReceived);
                // 600 is the default 500 plus the item's 100 free diamonds.
                Assert.Equal(600, run.Server.State.Diamond);
                Assert.Contains("ReceiveSuccessfully", tree);
                Assert.Matches("value \"600\"", tree);
            }
        }

        [Fact]
        public void AGrowthFundRewardNeedsItsLevelAndThePaidTiersNeedTheUnpaidFund()
        {
            using (var run = ShopPlayer())
            {
                // The order is: a still-locked item's reward, a paid-tier reward before the fund
                // is bought, the fund purchase, then the same paid-tier reward again.
                string tree = run.Play("tick 10", "click UIRoot/Back/UIMain/Main/Bottom/bagDown/GrowthBtn", "tick 2",
                    "click " + FundItems + "/LockContent/3/rewards0", "tick 3",
                    "click " + FundItems + "/Unlock/UnlockContent/1/rewards1", "tick 3",
                    "click " + Fund + "/Up/OneOrderButtonbg/OneOrderButton", "tick 10",
                    "click " + FundItems + "/Unlock/UnlockContent/1/rewards1", "tick 3",
                    "tree " + FundItems + "/Unlock/UnlockContent/1/rewards1", "quit");
                // item 3 asks prosperity 6; tier 2 needs the fund, whose purchase is refused
                Assert.DoesNotContain("pay/growth_fund_reward", run.Server.Requests);
                // The fund purchase records order 40 but is never unlocked, so the retried tier-2
                // claim stays locked.
                Assert.Equal(40, Assert.Single(run.Server.State.Orders).ShopId);
                Assert.DoesNotContain("pay/unlock_growth_fund", run.Server.Requests);
                Assert.Empty(run.Server.State.GrowthFundShopIds);
                Assert.Equal(500, run.Server.State.Diamond);
                Assert.Contains("lock", tree);
            }
        }

        [Fact]
        public void TheGiftButtonsFollowTheLevelTriggers()
        {
            // ShopCoordination: first pack past level 3, pig past 4, growth fund past 5 (the level is the server's checkpoint + 1)
            using (var low = ShopPlayer())
            using (var mid = ShopPlayer())
            {
                // Worked through the triggers: checkpoint 2 is level 3, past none of them, and
                // checkpoint 4 is level 5, past 3 and 4 but not past 5.
                low.Server.State.CheckpointId = 2;
                mid.Server.State.CheckpointId = 4;
                // The two runs are separate GameRun instances, each with its own server and save.
                string lowTree = low.Play("tick 10", "tree " + BagUp, "tree UIRoot/Back/UIMain/Main/Bottom/bagDown", "quit");
                string midTree = mid.Play("tick 10", "tree " + BagUp, "tree UIRoot/Back/UIMain/Main/Bottom/bagDown", "quit");
                Assert.DoesNotContain("FirstRewardBtn", lowTree);
                Assert.DoesNotContain("DiamondPigBtn", lowTree);
                Assert.DoesNotContain("GrowthBtn", lowTree);
                Assert.Contains("FirstRewardBtn [button]", midTree);
                Assert.Contains("DiamondPigBtn [button]", midTree);
                Assert.DoesNotContain("GrowthBtn", midTree);
            }
        }

        [Fact]
        public void AnEmptyDiamondPigCannotBeBought()
        {
            using (var run = ShopPlayer())
            {
                string tree = run.Play("tick 10", "click " + BagUp + "/DiamondPigBtn/DiamondPigBtn", "tick 2",
                    "click UIRoot/Back/UIDiamondPig/getBtn", "tick 5", "tree UIRoot/Back/UIDiamondPig", "quit");
                // A new save's pig holds 0 of its 1000, which keeps getBtn disabled and creates no
                // order.
                Assert.Contains("Scheduletext \"0/1000\"", tree);
                Assert.Contains("getBtn [button disabled]", tree);
                Assert.Empty(run.Server.State.Orders);
                Assert.False(run.Server.State.PigActive);
            }
        }

        [Fact]
        public void AFullDiamondPigIsActivatedButBuyingItIsRefused()
        {
            using (var run = ShopPlayer())
            {
                // The first session only creates the save that is patched below.
                run.Play("tick 10", "quit");
                // the pig filled up in that session (lowData.pigNum, kept in the save)
                string prefs = Path.Combine(run.DataDir, "PlayerPrefs.json");
                string text = File.ReadAllText(prefs);
                // pigNum sits in JSON stored as a string inside the prefs file, so its quotes are
                // escaped in the text; the greedy group keeps everything up to the last pigNum:0
                // on a line that mentions unPack.
                string patched = Regex.Replace(text, "(.*unPack.*)\\\\\"pigNum\\\\\":0,", "$1\\\"pigNum\\\":1000,");
                // If the pattern stops matching, the save would be unchanged and the test would
                // pass or fail for the wrong reason; this check stops it first.
                Assert.NotEqual(text, patched);
                File.WriteAllText(prefs, patched);
                string tree = run.Play("tick 10", "click " + BagUp + "/DiamondPigBtn/DiamondPigBtn", "tick 2",
                    "click UIRoot/Back/UIDiamondPig/getBtn", "tick 10", "tree UIRoot/Back/UIDiamondPig",
                    "tree UIRoot/Back/UIMain/Main/Top/DiamondBag", "quit");
                // Loading a full pig makes the server activate it as shop 46; buying it records
                // that order and no super_pig_buy request follows.
                Assert.True(run.Server.State.PigActive);
                Assert.Equal(46, run.Server.State.PigShopId);
                Assert.Contains("Scheduletext \"1000/1000\"", tree);
                Assert.Equal(46, Assert.Single(run.Server.State.Orders).ShopId);
                Assert.DoesNotContain("pay/super_pig_buy", run.Server.Requests);
                Assert.Equal(500, run.Server.State.Diamond);
                Assert.Matches("value \"500\"", tree);
            }
        }

        [Fact]
        public void TheFirstPurchaseRewardIsTakenOnce()
        {
            using (var run = ShopPlayer())
            {
                run.Server.State.FirstPay = 2; // a first purchase was confirmed earlier
                string tree = run.Play("tick 10", "click " + BagUp + "/FirstRewardBtn", "tick 2",
                    "click UIRoot/Message/UIFirstReward/getBtn", "tick 5", "tree " + BagUp, "tree UIRoot/Back/UIMain/Main/Top/DiamondBag", "quit");
                // Taking the reward moves the server's FirstPay from 2 to 1, which also takes the
                // button off the main screen.
                Assert.Equal(1, run.Server.State.FirstPay);
                // 560 is the default 500 plus 60 diamonds from the reward.
                Assert.Equal(560, run.Server.State.Diamond);
                Assert.DoesNotContain("FirstRewardBtn", tree);
                Assert.Matches("value \"560\"", tree);
            }
        }

        [Fact]
        public void WithoutAPurchaseTheFirstRewardOnlyLeadsToTheShop()
        {
            using (var run = ShopPlayer())
            {
                // getBtn is clicked while it is not an active button, so only the BuyBtn click has
                // an effect and opens the shop.
                string tree = run.Play("tick 10", "click " + BagUp + "/FirstRewardBtn", "tick 2", "tree UIRoot/Message/UIFirstReward",
                    "click UIRoot/Message/UIFirstReward/getBtn", "click UIRoot/Message/UIFirstReward/BuyBtn", "tick 5", "tree UIRoot/Back", "quit");
                Assert.Contains("BuyBtn [button]", tree);
                Assert.DoesNotContain("getBtn [button]", tree);
                // The two-space indent matches UIShop only as a direct child of UIRoot/Back in the
                // printed tree.
                Assert.Contains("\n  UIShop", tree);
                Assert.DoesNotContain("pay/first_reward", run.Server.Requests);
                Assert.Equal(0, run.Server.State.FirstPay);
                Assert.Equal(500, run.Server.State.Diamond);
            }
        }

        [Fact]
        public void TheSnakeGiftShowsSixStepsFromItsStart()
        {
            using (var run = new GameRun())
            {
                // A plain GameRun is enough because this test only opens the snake gift from the
                // main screen.
                string tree = run.Play("tick 10", "click " + BagUp + "/snake", "tick 5", "tree UIRoot/Message/UISnakeGift/main/bag/Viewport/Content", "quit");
                // none taken yet: the start (ShopSnake 0) shows as taken, step 1 is the next one, steps 2-5 are locked
                Assert.Matches("Content\\s+0\\s+buybtn \\[button disabled\\](\\s+\\S.*)*?\\s+ylq\\s+1\\s+buybtn \\[button\\]\\s+buybtnbag\\s+text \\S+\\s+icon", tree);
                // The pattern is anchored to the end, so the last four entries of the list must be
                // steps 2 to 5, each showing its lock.
                Assert.Matches("(\\s+[2-5]\\s+buybtn \\[button\\]\\s+buybtnbag\\s+text \\S+\\s+lock\\s+icon \\S+\\s+num \\S+){4}\\s*$", tree);
            }
        }

        [Fact]
        public void TheNewPlayerGiftIsStartedAndItsBuyIsRefused()
        {
            using (var run = ShopPlayer())
            {
                // The gift window's tree is printed before the buy so its 0.99$ price can be
                // checked.
                string tree = run.Play("tick 10", "click " + BagUp + "/newplayer", "tick 2", "tree UIRoot/Message/UINewPlayerGift",
                    "click UIRoot/Message/UINewPlayerGift/levelGiftBag/bag/giftObj/back", "tick 10", "tree " + BagUp, "quit");
                // Opening the gift starts it on the server as shop 60; buying it records that
                // order but no pay request follows.
                Assert.Equal(60, run.Server.State.NewPlayerShopId);
                Assert.Contains("price \"0.99$\"", tree);
                Assert.Equal(60, Assert.Single(run.Server.State.Orders).ShopId);
                Assert.DoesNotContain("pay/new_player_buy", run.Server.Requests);
                Assert.Equal(500, run.Server.State.Diamond);
                // The newplayer button stays on the main screen because the purchase never
                // completed.
                Assert.Contains("newplayer [button]", tree);
            }
        }

        [Fact]
        public void TheOffersPopUpInTurnAndTheLevelGiftsBuyIsRefused()
        {
            // each return home shows one waiting offer: the unlock notices, then the first pack, the new-player gift, the level gift
            using (var run = ShopPlayer())
            {
                // The first three returns home each show an unlock notice that is closed with
                // Back; the fourth shows the first pack, and closing each offer in turn brings up
                // the next.
                string output = run.Play("tick 10",
                    Home, "tick 30", "click UIRoot/Message/UIUnLock/Back", "tick 30",
                    Home, "tick 30", "click UIRoot/Message/UIUnLock/Back", "tick 30",
                    Home, "tick 30", "click UIRoot/Message/UIUnLock/Back", "tick 30",
                    Home, "tick 30", "tree UIRoot/Message", "click UIRoot/Message/UIFirstReward/bg", "tick 30",
                    "tree UIRoot/Message", "click UIRoot/Message/UINewPlayerGift", "tick 30", "tree UIRoot/Message",
                    "click UIRoot/Message/UILevelGift/levelGiftBag/bag/giftObj/back", "tick 10", "quit");
                // The indent matches each window as a direct child of UIRoot/Message; IndexOf
                // gives -1 for a missing window, so the chain of comparisons checks both presence
                // and order.
                int first = output.IndexOf("  UIFirstReward"), player = output.IndexOf("  UINewPlayerGift"), level = output.IndexOf("  UILevelGift");
                // The whole output is passed as the failure message, so a wrong order can be read
                // off directly.
                Assert.True(first > 0 && player > first && level > player, output);
                Assert.Contains("price \"5.97$\"", output);
                // The level gift's buy records order 15 only: no pay_levelGift request, no gift
                // marked bought, and the balance stays at 500.
                Assert.Equal(15, Assert.Single(run.Server.State.Orders).ShopId);
                Assert.DoesNotContain("pay/pay_levelGift", run.Server.Requests);
                Assert.Empty(run.Server.State.LevelGiftsBought);
                Assert.Equal(500, run.Server.State.Diamond);
            }
        }
    }
}
