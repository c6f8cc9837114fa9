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
    }
}
