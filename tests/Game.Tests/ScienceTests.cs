using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>Science — research technologies with claimed points, upgrade the point machine with diamonds (UITechnology, ScienceManage, science/money_up_level).</summary>
    public class ScienceTests
    {
        /// <summary>
        /// The science hall root; every path below is built on it, so moving the UITechnology
        /// screen means changing only this prefix.
        /// </summary>
        const string Tech = "UIRoot/Back/UITechnology";
        internal const string Main = Tech + "/MainTab/Main";
        internal const string Detail = Tech + "/MainTab/Main_Detail/BgItemOne";
        /// <summary>The main screen's science popup (shown when the points are full or new research opens) opens the science hall.</summary>
        internal const string Open = "click UIRoot/Back/UIMain/Main/Top/PopupBag/TechBag/cont/01";
        const string Tech1 = "click " + Tech + "/MainTab/Btns/tech1";
        const string TechBag1 = Tech + "/MainTab/TechContent/Bags/techBag1/bag/Viewport/Content";

        /// <summary>
        /// The player of ChipTests who has got on, after a first start; the science hall's point machine started producing
        /// 15 minutes ago (its saved start time moved back), so its store is full.
        /// </summary>
        internal static GameServer.PlayerState PointsWaiting(GameRun run)
        {
            // The run must already have a saved game. The session is then ended so that
            // PlayerPrefs.json is on disk before it is edited.
            var s = ChipTests.GotOn(run);
            run.Play("tick 10", "quit");
            string file = Path.Combine(run.DataDir, "PlayerPrefs.json");
            var prefs = JObject.Parse(File.ReadAllText(file));
            // The science entry is the first saved value that starts with digits, then "|True|" or
            // "|False|". First throws if no value has that shape.
            var entry = prefs.Properties().Select(p => p.Value).First(v => Regex.IsMatch((string)v["value"] ?? "", "^\\d+\\|(True|False)\\|"));
            // Fifteen minutes at ten points a minute is 150. That is past the store of 100, so the
            // store is full however long the test takes to start.
            string before = DateTime.Now.AddMinutes(-15).ToString("yyyy-MM-dd HH:mm:ss");
            // Group 1 keeps the text up to the first comma plus the next two "|"-separated
            // numbers. Only the field after them, up to the next comma, becomes the earlier time.
            entry["value"] = Regex.Replace((string)entry["value"], "^([^,]*,\\d+\\|\\d+\\|)[^,]*", "${1}" + before);
            File.WriteAllText(file, prefs.ToString());
            return s;
        }

        [Fact]
        public void ResearchSpendsTheClaimedPointsOpensTheNextAndIsKeptAfterARestart()
        {
            using (var run = new GameRun())
            {
                PointsWaiting(run);
                // Claiming must come before researching. Without the claim the first technology's
                // cost of 100 cannot be paid, as the refusal test shows.
                string output = run.Play("tick 10", Open, "tick 5", "tree " + Main, "tree " + TechBag1 + "/techPreItem",
                    "click " + Main + "/claimBtn", "tick 2", "click " + Detail + "/upgradeBtn", "tick 2",
                    "tree " + Tech + "/MainTab/Title/ScienceTechnology/number", "tree " + Detail, "tree " + TechBag1, "quit");

                // ten a minute up to the machine's store of 100 (ScienceHallOther level 1)
                Assert.Contains("value \"100/100\"", output);
                // the first technology (cost 100) researched: points spent, level 1, its effect shown, the next costs 150
                Assert.Contains("number \"0\"", output);
                Assert.Matches("name \"建造效率\"\\s+lv \"Lv 1\"", output);
                Assert.Contains("des \"建造效率：提升营地能力 <color=#32ff75>5.0</color><color=#32ff75>+5</color>%\"", output);
                Assert.Contains("value \"<color=#f1f1f3>150</color>\"", output);
                // the second technology needs a total level of 1: locked before, open after
                string bag = output.Substring(output.LastIndexOf("\nContent\n", StringComparison.Ordinal));
                // Item 2 still shows level 0 here, so this only checks that it has not been
                // researched as well.
                Assert.Matches("2 \\[button\\]\\s+item\\s+icon \\[sprite=1\\]\\s+lvBg\\s+lv \"0\"", bag);
                Assert.Matches("Lv \"Lv 1\"", bag);

                // A second session on the same data directory checks that the level was saved, not
                // just shown.
                string after = run.Play("tick 10", Open, "tick 5", Tech1, "tick 2", "tree " + Detail, "tree " + TechBag1 + "/totalLv", "quit");
                Assert.Matches("name \"建造效率\"\\s+lv \"Lv 1\"", after);
                Assert.Contains("Lv \"Lv 1\"", after);
            }
        }

        [Fact]
        public void UpgradingThePointMachineChargesItsDiamondsOnTheServerAndIsKeptAfterARestart()
        {
            using (var run = new GameRun())
            {
                var s = PointsWaiting(run);
                string output = run.Play("tick 10", Open, "tick 5", "click " + Main + "/outputValue/upBtn", "tick 2",
                    "tree " + Tech + "/BuySTOutput/BG/price", "click " + Tech + "/BuySTOutput/BG/ConFirmButton", "tick 5", "wait 1",
                    "tree " + Main + "/outputValue", "quit");

                // The machine's upgrade costs 50 diamonds: 500 held before, 450 after.
                Assert.Contains("priceNumber \"50\"", output);
                // The server's state is checked directly, so the charge is known to come from the
                // server and not just the screen.
                Assert.Equal(2, s.ScienceLevel);
                Assert.Equal(450, s.Diamond);
                // Level 2 doubles the store from 100 to 200. The current points are left free
                // because they keep rising while the test runs.
                Assert.Matches("outputValue\\s+value \"\\d+/200\"", output);

                string after = run.Play("tick 10", Open, "tick 5", Tech1, "tick 2", "tree " + Main + "/outputValue", "quit");
                Assert.Matches("outputValue\\s+value \"\\d+/200\"", after);
            }
        }

        /// <summary>
        /// A third-level technology (30) whose research started a day ago (its slot in the saved science) is finished at the
        /// next start, and the emptied slot is kept: a later start does not research it again.
        /// </summary>
        [Fact]
        public void AFinishedThirdLevelResearchRaisesItsTechnologyOnceAcrossRestarts()
        {
            using (var run = new GameRun())
            {
                PointsWaiting(run);
                string file = Path.Combine(run.DataDir, "PlayerPrefs.json");
                string dayAgo = DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd HH:mm:ss");
                // In the science entry, a 0 in the slot's technology field becomes 30 and the
                // empty time after "|" becomes a day ago. For example ",0|…," then "|" becomes
                // ",30|…,<day ago>|".
                File.WriteAllText(file, Regex.Replace(File.ReadAllText(file), "(\"\\d+\\|(?:True|False)\\|[^,]*,[^,]*,)0(\\|[^,]*,)\\|", "${1}30${2}" + dayAgo + "|"));
                // researched at the first start (level 1) and its slot emptied; the second start finds nothing to research
                run.Play("tick 10", "wait 2", "quit");
                // The second start must not raise technology 30 again. The single level asserted
                // below proves it ran once.
                run.Play("tick 10", "wait 2", "quit");
                // The whole science value, up to its closing quote in the JSON file.
                string saved = Regex.Match(File.ReadAllText(file), "\"\\d+\\|(?:True|False)\\|[^\"]*").Value;
                // Technology 30 is saved at level 1 with its effect 0.05.
                Assert.Equal("30,1,0.05", Regex.Match(saved, ";(30,[^;]*);").Groups[1].Value);
                // The slot is back to empty: technology 0, -1, False and no start time.
                Assert.Contains(",0|-1|False,|,", saved);
            }
        }

        [Fact]
        public void ResearchWithoutThePointsAndAMachineUpgradeWithoutTheDiamondsAreRefused()
        {
            using (var run = new GameRun())
            {
                var s = PointsWaiting(run);
                // Ten diamonds is less than the 50 the upgrade costs.
                s.Diamond = 10;
                // the points are not claimed: none held for a cost of 100
                string output = run.Play("tick 10", Open, "tick 5", "click " + Detail + "/upgradeBtn", "tick 2", "tree " + Detail,
                    "click " + Main + "/outputValue/upBtn", "tick 2", "click " + Tech + "/BuySTOutput/BG/ConFirmButton", "tick 5", "wait 1",
                    "tree " + Main + "/outputValue", "quit");

                Assert.Contains("upgradeBtn [button disabled]", output);
                Assert.DoesNotContain("lv \"Lv 1\"", output);
                // The client still sends the upgrade. The refusal is checked on the server's level
                // and diamonds below.
                Assert.Contains("science/money_up_level", run.Server.Requests);
                Assert.Equal(1, s.ScienceLevel);
                Assert.Equal(10, s.Diamond);
                // The store stays full because the points were never claimed.
                Assert.Contains("value \"100/100\"", output);
            }
        }
    }
}
