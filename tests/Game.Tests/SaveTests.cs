using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    /// <summary>Job 2: progress is written to PlayerPrefs (ReadWrite) and read back at the next start.</summary>
    public class SaveTests
    {
        static string Prefs(GameRun run)
        {
            return File.ReadAllText(Path.Combine(run.DataDir, "PlayerPrefs.json"));
        }

        static string ZombieChance(string tree)
        {
            return Regex.Match(tree, "Probability\\s+Text \"(\\d+)\"").Groups[1].Value;
        }

        [Fact]
        public void TheCampIsSavedOnTheHourAndReadBackAtTheNextStart()
        {
            using (var run = new GameRun())
            {
                // 20:00 at the start; the camp is saved at minute 5 of each game hour (about 2.5 s of game time)
                string first = run.Play("wait 4", "tree UIRoot/Back/UIMain/Main/Top", "quit");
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
                Assert.DoesNotContain("\\\"curTime\\\":1205", Prefs(run));
                string second = run.Play("tick 10", "tree UIRoot/Back/UIMain/Main/Top", "quit");
                Assert.Equal("10", ZombieChance(second));
            }
        }

        const string Welcome = "UIRoot/Loading/UIWelcome/MainTab/profitRecord/profitBag";

        /// <summary>
        /// Job 2, offline earnings: back from the background (pause: the app is away for wall-clock seconds) the game resets
        /// to the login screen for a second, then welcomes the player with the time away and the earnings (OfflineDate);
        /// collecting them closes the welcome.
        /// </summary>
        [Fact]
        public void ComingBackFromTheBackgroundWelcomesThePlayerWithTheTimeAway()
        {
            using (var run = new GameRun())
            {
                string output = run.Play("tick 60", "pause 2", "tick 5", "tree UIRoot/Loading", "wait 1.5", "tree " + Welcome,
                    "click " + Welcome + "/getBtu", "tick 2", "tree UIRoot/Loading", "quit");
                string[] parts = output.Replace("\r", "").Split("Loading\n");
                Assert.Contains("UILogin", parts[1]);
                Assert.DoesNotContain("UIWelcome", parts[1]);
                // 3300 + the time away in minutes and seconds; 3303 with the cap of 8 hours
                Assert.Matches(new Regex("Text \"文本33000分[23]秒\""), output);
                Assert.Contains("text3 \"文本3303 8\"", output);
                // two seconds away earn less than one (the profit per hour, MapManagerProp.GetProfitPerHour, of a new camp)
                Assert.Contains("value \"+0\"", output);
                Assert.Equal("", parts[parts.Length - 1].Trim());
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
}
