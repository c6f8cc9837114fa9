using System.Linq;
using System.IO;
using System.Text.RegularExpressions;
using GamePlayer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>Progress is written to PlayerPrefs (ReadWrite) and read back at the next start.</summary>
    public class SaveTests
    {
        static string Prefs(GameRun run)
        {
            return File.ReadAllText(Path.Combine(run.DataDir, "PlayerPrefs.json"));
        }

        static string ZombieChance(string tree)
        {
            // A failed match gives an empty group value, so a missing probability text fails the
            // comparison instead of throwing.
            return Regex.Match(tree, "Probability\\s+Text \"(\\d+)\"").Groups[1].Value;
        }

        [Fact]
        public void TheCampIsSavedOnTheHourAndReadBackAtTheNextStart()
        {
            using (var run = new GameRun())
            {
                // 20:00 at the start; the camp is saved at minute 5 of each game hour (about 2.5 s of game time)
                string first = run.Play("wait 4", "tree UIRoot/Back/UIMain/Main/Top", "quit");
                // The escaped quotes mean curTime sits inside a JSON string value; 1205 is minutes
                // since midnight, 20 × 60 + 5.
                Assert.Contains("\\\"curTime\\\":1205", Prefs(run));
                Assert.Equal("12", ZombieChance(first));

                // the next start reads the saved camp: the zombie-wave chance computed in the first run is shown at once
                string second = run.Play("tick 10", "tree UIRoot/Back/UIMain/Main/Top", "quit");
                Assert.Equal("12", ZombieChance(second));
            }
        }

        [Fact]
        public void WithoutAnHourlySaveTheNextStartBeginsFromTheFirstCamp()
        {
            using (var run = new GameRun())
            {
                run.Play("wait 1", "quit");
                // One second never reaches minute 5 of the hour, so nothing is saved.
                Assert.DoesNotContain("\\\"curTime\\\":1205", Prefs(run));
                string second = run.Play("tick 10", "tree UIRoot/Back/UIMain/Main/Top", "quit");
                Assert.Equal("10", ZombieChance(second));
            }
        }

        const string Welcome = "UIRoot/Loading/UIWelcome/MainTab/profitRecord/profitBag";

        /// <summary>
        /// Offline earnings: back from the background (pause: the app is away for wall-clock seconds) the game resets
        /// to the login screen for a second, then welcomes the player with the time away and the earnings (OfflineDate);
        /// collecting them closes the welcome.
        /// </summary>
        [Fact]
        public void ComingBackFromTheBackgroundWelcomesThePlayerWithTheTimeAway()
        {
            using (var run = new GameRun())
            {
                string output = run.Play("tick 60", "tree UIRoot/Back/UIMain/Main/Top/moneyBag", "pause 2", "tick 5", "tree UIRoot/Loading",
                    "wait 1.5", "tree " + Welcome, "click " + Welcome + "/getBtu", "tick 2", "tree UIRoot/Loading", "quit");
                // Each "tree UIRoot/Loading" output begins after its "Loading" line, so parts[1]
                // is the first such tree and the last part is the final one. Stripping "\r" keeps
                // the split working with Windows line endings.
                string[] parts = output.Replace("\r", "").Split("Loading\n");
                Assert.Contains("UILogin", parts[1]);
                Assert.DoesNotContain("UIWelcome", parts[1]);
                // 3300 + the time away in minutes and seconds; 3303 with the cap of 8 hours
                Assert.Matches(new Regex("Text \"文本33000分[23]秒\""), output);
                Assert.Contains("text3 \"文本3303 8\"", output);
                // the main screen's profit per hour (MapManagerProp.GetProfitPerHour, CampProfitTests): two seconds away earn less than one
                Assert.Contains("ProfitPerMinText \"20/H\"", output);
                // At 20 per hour, 2 s earn 20 × 2 / 3600 ≈ 0.011, which shows as +0.
                Assert.Contains("value \"+0\"", output);
                // An empty last tree means collecting left nothing under Loading.
                Assert.Equal("", parts[parts.Length - 1].Trim());
            }
        }

        /// <summary>
        /// A camp saved with gene debris the guards have not handed in loads whole: the rooms' late starts see the facilities they
        /// were started with, so the booth stands over the guard room's gun rack with the count, and the rooms after it start too.
        /// </summary>
        [Fact]
        public void ACampSavedWithUncollectedGeneDebrisLoadsWithTheBoothThatCollectsThem()
        {
            using (var run = new GameRun())
            {
                run.Play("tick 10", "quit");
                // the science save (ScienceManage.SetDateJson): gene debris | second tree unlocked | not handed in, ...
                string file = Path.Combine(run.DataDir, "PlayerPrefs.json");
                // The leading quote limits the match to the first entry of a saved string; its
                // last field becomes 7 pending debris.
                File.WriteAllText(file, Regex.Replace(File.ReadAllText(file), "\"0\\|False\\|0,", "\"0|False|7,"));
                // the booth lies at (540, 1259) under the camp's camera (CameraManager.layout, the gun rack at the Map's origin)
                string output = run.Play("log on", "tick 10", "log off", "tree UIEffectManager/booths", "tree Map/root/12/dot",
                    "pointer down 540 1259", "pointer up 540 1259", "tick 2", "tree UIEffectManager/booths", "quit").Replace("\r", "");
                Assert.DoesNotContain("[Exception]", output);
                Assert.Contains("booths\n  booth\n    booth\n      text (1) \"7\"", output);
                // room 12 (after the guard room, 11) has its cleaning supplies
                Assert.Contains("71\n    cleaningsupplies_1", output);
                // the tap hands them in: the booth goes and the debris is saved as collected
                Assert.EndsWith("booths", output.TrimEnd());
                // After hand-in, the 7 moves to the first field and the pending count returns to
                // 0.
                Assert.Contains("\"7|False|0,", File.ReadAllText(file));
            }
        }

        /// <summary>While the guide (GAME_GUIDE=1) has not played its base act (timeline 11), coming back does not reset the game.</summary>
        [Fact]
        public void DuringTheGuideComingBackFromTheBackgroundKeepsThePlayerWhereTheyWere()
        {
            using (var run = new GameRun())
            {
                run.Settings["GAME_GUIDE"] = "1";
                string output = run.Play("tick 60", "pause 1", "tick 5", "tree UIRoot/Loading", "wait 1.5", "tree UIRoot/Loading", "quit");
                Assert.DoesNotContain("UILogin", output);
                Assert.DoesNotContain("UIWelcome", output);
            }
        }
    }

    /// <summary>
    /// The camp's earnings: the hourly profit is the least of four daily amounts (TRoomcontent effects 20/21 of the explore
    /// team, 23 and 9 of the warehouse) over 24; the explorers' car brings the haul back at the end of their work day.
    /// </summary>
    [Collection("InProcess")]
    public class CampProfitTests
    {
        readonly InProcessGame camp;
        /// <summary>
        /// The fixture is shared by every test in the collection, so any clock change must be
        /// undone.
        /// </summary>
        public CampProfitTests(InProcessGame camp) { this.camp = camp; }

        [Fact]
        public void AfterHoursAwayTheWelcomePaysTheHourlyProfitForThem()
        {
            // a new camp, level-1 facilities: the explorer's set hauls 480 a day (trip ceiling 600, storage 1000, one keeper sorts 600)
            Assert.Equal(20f, MapManagerProp.Inst.GetProfitPerHour());
            // back after two hours away: what Main.OnApplicationPause does with the time it went to the background
            GameProp.Inst.Reset(PublicFunction.TimestampLongMs() - 2 * 3600 * 1000);
            camp.Host.Execute("wait 1.5");
            string welcome = "UIRoot/Loading/UIWelcome/MainTab/profitRecord/profitBag";
            // Two hours at 20 per hour gives 40.
            Assert.Equal("+40", PlayerHost.FindPath(welcome + "/resources/valueBag/value").GetComponent<Text>().text);
            float before = MapManagerProp.Inst.GetMapProcessedResources();
            PlayerHost.FindPath(welcome + "/getBtu").GetComponent<Button>().onClick.Invoke();
            // This compares to one decimal place, because the resources are floats.
            Assert.Equal(before + 40, MapManagerProp.Inst.GetMapProcessedResources(), 1);
        }

        [Fact]
        public void TheExplorersCarDrivesOutAtWorkAndBringsItsHaulBack()
        {
            AICar car = AIManager.Inst.GetAICar(4);
            // the explorer's work day is 8-18 (EmployeeTimeAxis 2): the car leaves with them (3: out) and is back (7) after 18;
            // the clock is set to just before each hour (TimeManager.ChangeTime), within the first day, and set back after;
            // first a few seconds for the night guard, on shift since 20:00, to take up the patrol it leaves from at 6
            camp.Host.Execute("wait 10");
            int h = TimeManager.Inst.H, m = TimeManager.Inst.M;
            try
            {
                TimeManager.Inst.ChangeTime(7, 59);
                // This is bounded at 120 s, and the assert below catches a timeout.
                for (int s = 0; s < 120 && car.Action != 3; s++) camp.Host.Execute("wait 1");
                Assert.Equal(3, car.Action);
                TimeManager.Inst.ChangeTime(17, 59);
                float before = 0;
                // The value is sampled before each tick, so after the loop it holds the total just
                // before the tick that brought the car back. The 480 must arrive in that same
                // tick.
                for (int f = 0; f < 300 && car.Action != 7; f++)
                {
                    before = MapManagerProp.Inst.GetMapProcessedResources();
                    camp.Host.Execute("tick 1");
                }
                Assert.Equal(7, car.Action);
                Assert.Equal(before + 480, MapManagerProp.Inst.GetMapProcessedResources(), 1);
            }
            finally
            {
                // the night guard, taken off his patrol at 6, walks off it before the clock is set back to his shift
                for (int s = 0; s < 60 && AIManager.Inst.HumanList.OfType<AIGuards>().Any(g => g.exitWorkState); s++) camp.Host.Execute("wait 1");
                // This restores the clock read before the changes, for the tests that follow on
                // the shared game.
                TimeManager.Inst.ChangeTime(h, m);
            }
        }
    }
}
