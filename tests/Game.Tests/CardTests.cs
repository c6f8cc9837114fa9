using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using GameServer;
using Xunit;

namespace Game.Tests
{
    /// <summary>Hero cards — list, upgrade, rank up, draw and convert (UICard, CardManage, UICardDisplay).</summary>
    public class CardTests
    {
        const string CardBtn = "click UIRoot/Message/UIMain2/Main/Bottom/selectButton/CardBtn";
        const string ShopBtn = "click UIRoot/Message/UIMain2/Main/Bottom/selectButton/ShopBtn";
        const string Draw = "click UIRoot/Back/UIShop/MainTab/Scroll View/Viewport/Content/giftBag/bag/giftObjOne/back/OnceLuckyDraw/Button";
        const string Card = "UIRoot/Back/UICard";
        const string Owned = Card + "/MainTab/Scroll View/Viewport/Content/CardContentO";
        const string NotOwned = Card + "/MainTab/Scroll View/Viewport/Content/CardContentNO";
        const string Show = Card + "/CardShowTab";
        const string Exchange = Card + "/ExchangeTab/main";
        const string Money = "tree UIRoot/Back/UIMain/Main/Top/moneyBag/moneyText";

        /// <summary>
        /// A player who has got on: checkpoint 6 (cards and the shop open), the base built at level 1 with its people
        /// (the camp's own save, so the start hands over to the main screen), and the given coins.
        /// </summary>
        static PlayerState GotOn(GameRun run, int coins = 2000)
        {
            // Checkpoint 6 opens the cards and the shop. The camp save at level 1 lets the start
            // hand over to the main screen.
            var s = run.Server.State;
            s.CheckpointId = 6;
            s.MapData = GameRun.CampSave(1, coins);
            return s;
        }

        /// <summary>
        /// Every script ends with "quit".
        /// </summary>
        static string[] Cmds(params string[] cmds) { return cmds.Concat(new[] { "quit" }).ToArray(); }

        /// <summary>The lines of a tree from the line naming NAME (at any depth) to the next line at that depth or above.</summary>
        static string Part(string tree, string name)
        {
            // Group 1 captures the indent that sets the depth. The name is escaped because node
            // names hold spaces and brackets. For example, "    CardContentO" gives depth 4.
            var m = Regex.Match(tree, "^( *)" + Regex.Escape(name) + "( .*)?$", RegexOptions.Multiline);
            Assert.True(m.Success, name + " not in the tree");
            var sb = new StringBuilder(m.Value + "\n");
            int depth = m.Groups[1].Length;
            // The substring starts at the matched line's newline, so the first piece is empty and
            // is skipped.
            foreach (string line in tree.Substring(m.Index + m.Length).Split('\n').Skip(1))
            {
                // Stops at a blank line, or at a line indented no deeper than the named one, e.g.
                // 4 spaces or fewer for depth 4.
                if (line.Trim().Length == 0 || line.Length - line.TrimStart().Length <= depth) break;
                sb.Append(line).Append('\n');
            }
            return sb.ToString();
        }

        /// <summary>A cell of a table's readable source (src/Tables/NAME.tsv), by row id and field name.</summary>
        static string TableCell(string table, int id, string field)
        {
            string dir = AppContext.BaseDirectory;
            // Walks up from the test's binary directory to the first one holding src/Tables.
            while (!Directory.Exists(Path.Combine(dir, "src", "Tables")))
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            // Blank lines and lines starting with "#" are dropped. The first line left is the
            // header of field names.
            var lines = File.ReadAllLines(Path.Combine(dir, "src", "Tables", table + ".tsv")).Where(l => l.Trim() != "" && !l.StartsWith("#")).ToList();
            int col = Array.IndexOf(lines[0].Split('\t'), field);
            // Rows start after the header and one more line. Single throws when the id is absent
            // or repeated.
            return lines.Skip(2).Select(l => l.Split('\t')).Single(c => c[0] == id.ToString())[col];
        }

        [Fact]
        public void ADrawnCardComesFromTheServerAndJoinsThePlayersOwnedCards()
        {
            using (var run = new GameRun())
            {
                var s = GotOn(run);
                // the card list is loaded first: the drawn card moves from its not-owned list to the owned one
                string output = run.Play(Cmds("tick 10", CardBtn, "tick 5", ShopBtn, "tick 5", Draw, "tick 10", "wait 4",
                    "tree UIRoot/Message/UICardDisplay/CardDisplay/mian",
                    "click UIRoot/Message/UICardDisplay/CardDisplay/conttinueButton", "tick 5",
                    "click UIRoot/Message/UICardDisplay/CardDisplay/conttinueButton", "tick 5",
                    CardBtn, "tick 5", "tree " + Owned, "tree " + NotOwned));

                // the server drew one card for a coupon; its first copy unlocked it (t_card/up_level)
                Assert.Equal(1, s.Coupon);
                // The player starts with card 1, so the drawn card is the other one with rank 0.
                var drawn = s.Cards.Single(c => c.Id != 1 && c.Order == 0);
                Assert.Contains("t_card/extract", run.Server.Requests);
                Assert.Contains("t_card/up_level", run.Server.Requests);
                // the draw screen showed that card, then the card list holds it among the owned ones, with its level
                Assert.Contains("cardImageRight [sprite=" + drawn.Id + "]", output);
                string owned = Part(output, "CardContentO");
                Assert.Matches("\\n\\s+" + drawn.Id + " \\[button\\]\\n\\s+heroCard \\[sprite=" + drawn.Id + "\\]\\n\\s+lv \"LV 1/5\"", owned);
                Assert.DoesNotMatch("\\n\\s+" + drawn.Id + " \\[button\\]", Part(output, "CardContentNO"));
            }
        }

        [Fact]
        public void UpgradingACardChargesTheCoinsItsCostRowHolds()
        {
            using (var run = new GameRun())
            {
                GotOn(run);
                // The cell may be written as a decimal, e.g. "100.0" gives 100. InvariantCulture
                // reads "." as the decimal point.
                int cost = (int)float.Parse(TableCell("TCardUPCost", 1, "Money"), System.Globalization.CultureInfo.InvariantCulture);
                string output = run.Play(Cmds("tick 10", CardBtn, "tick 5", "click " + Owned + "/1", "tick 5",
                    "tree " + Show + "/UpGrade/GameObject/MoneyNuberText", "click " + Show + "/UpGrade", "tick 5",
                    "tree " + Show + "/main/icon/lv", Money));

                Assert.Contains("MoneyNuberText \"" + cost + "\"", output);
                Assert.Contains("lv \"Lv 2/5\"", output);
                // N0 adds group separators, e.g. a cost of 100 leaves "1,900".
                Assert.Contains("moneyText \"" + (2000 - cost).ToString("N0", System.Globalization.CultureInfo.InvariantCulture) + "\"", output);
            }
        }

        [Fact]
        public void AnUpgradeCostingMoreCoinsThanHeldIsRefused()
        {
            using (var run = new GameRun())
            {
                GotOn(run, coins: 50);
                string output = run.Play(Cmds("tick 10", CardBtn, "tick 5", "click " + Owned + "/1", "tick 5",
                    "click " + Show + "/UpGrade", "tick 5", "tree " + Show + "/UpGrade", "tree " + Show + "/main/icon/lv", Money));

                Assert.Contains("UpGrade [button disabled]", output);
                Assert.Contains("lv \"Lv 1/5\"", output);
                Assert.Contains("moneyText \"50\"", output);
            }
        }

        [Fact]
        public void RankingUpSpendsTheServersSpareCopiesOnlyWhenEnoughAreHeld()
        {
            using (var run = new GameRun())
            {
                var s = GotOn(run);
                string[] rankUp = Cmds("tick 10", CardBtn, "tick 5", "click " + Owned + "/1", "tick 5",
                    "click " + Show + "/main/attr/breachBtn", "tick 5", "wait 2", "tree " + Card + "/CardOrderTab/BG/ConFirmButton",
                    "click " + Card + "/CardOrderTab/BG/ConFirmButton", "tick 10", "wait 3", "tree " + Show + "/main/icon/lv");

                // one spare copy: the first rank-up needs 2 (MyGameConfig.SCradUP), so the button is off and nothing is asked
                s.Cards.Single(c => c.Id == 1).Remainder = 1;
                string output = run.Play(rankUp);
                Assert.Contains("ConFirmButton [button disabled]", output);
                Assert.DoesNotContain("t_card/up_level", run.Server.Requests);
                Assert.Equal(0, s.Cards.Single(c => c.Id == 1).Order);

                // three: the server spends two and raises the rank; the card's level cap follows (5 a rank)
                s.Cards.Single(c => c.Id == 1).Remainder = 3;
                // The same run plays the script again; the server's request list still holds the
                // first play's requests.
                output = run.Play(rankUp);
                Assert.Contains("t_card/up_level", run.Server.Requests);
                Assert.Equal(1, s.Cards.Single(c => c.Id == 1).Order);
                // 3 − 2 = 1 spare copy left.
                Assert.Equal(1, s.Cards.Single(c => c.Id == 1).Remainder);
                // Rank 1 raises the cap from 5 to 10.
                Assert.Contains("lv \"Lv 1/10\"", output);
            }
        }

        [Fact]
        public void SpareCopiesConvertIntoACardOnlyOnceTheirPointsReachTheLimit()
        {
            using (var run = new GameRun())
            {
                var s = GotOn(run);
                string[] convert = Cmds("tick 10", CardBtn, "tick 5", "click " + Card + "/MainTab/exchangeBtn", "tick 5",
                    "click " + Exchange + "/selectBtn", "tick 2", "tree " + Exchange + "/rewardTab/nums/value",
                    "click " + Exchange + "/confirmBtn", "tick 10", "tree " + Exchange + "/rewardTab/nums/value", "tree UIRoot/Message/UICardDisplay");

                // 20 common copies are 20 of the 30 points a card costs (MyGameConfig.CardExchangeUp): nothing is sent
                s.Cards.Single(c => c.Id == 3).Remainder = 20;
                string output = run.Play(convert);
                Assert.Contains("value \"20/30\"", output);
                Assert.DoesNotContain("t_card/exchange", run.Server.Requests);
                Assert.Equal(20, s.Cards.Single(c => c.Id == 3).Remainder);

                // 30: the copies go and the server hands over a card, which the draw screen opens with
                s.Cards.Single(c => c.Id == 3).Remainder = 30;
                output = run.Play(convert);
                Assert.Contains("value \"30/30\"", output);
                Assert.Contains("t_card/exchange", run.Server.Requests);
                Assert.Equal(0, s.Cards.Single(c => c.Id == 3).Remainder);
                // The exchange points are used up along with the copies.
                Assert.Equal(0, s.CardExchangeNum);
                Assert.Contains("value \"0/30\"", output);
                Assert.Contains("UICardDisplay\n  ExtractMain", output);
            }
        }

        [Fact]
        public void ADrawIsOfferedOnlyWhenACouponOrTheDiamondsForItAreHeld()
        {
            using (var run = new GameRun())
            {
                var s = GotOn(run);
                string[] draw = Cmds("tick 10", ShopBtn, "tick 5", "tree UIRoot/Back/UIShop/MainTab/Scroll View/Viewport/Content/giftBag/bag/giftObjOne/back/OnceLuckyDraw",
                    Draw, "tick 10", "wait 4", "tree UIRoot/Message");

                // no coupon and 50 diamonds, a draw costing 100 (MyGameConfig.SingleDrawPrice): only the greyed offer shows
                s.Coupon = 0;
                s.Diamond = 50;
                string output = run.Play(draw);
                // ButtonOne must be a direct child of OnceLuckyDraw; the lines between are its
                // other children at the same depth.
                Assert.Matches("OnceLuckyDraw\\n(  \\S.*\\n)*  ButtonOne", output);
                Assert.DoesNotContain("t_card/extract", run.Server.Requests);
                Assert.DoesNotContain("UICardDisplay", output);

                // 100 diamonds: the draw is paid with them on the server and a card comes
                s.Diamond = 100;
                output = run.Play(draw);
                Assert.Contains("t_card/extract", run.Server.Requests);
                // 100 − 100 = 0 diamonds.
                Assert.Equal(0, s.Diamond);
                // Cards with rank 0 or more are held: card 1 and the drawn one.
                Assert.Equal(2, s.Cards.Count(c => c.Order >= 0));
                Assert.Contains("UICardDisplay", output);
            }
        }
    }
}
