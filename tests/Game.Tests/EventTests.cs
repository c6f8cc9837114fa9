using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>Job 19: the daily paper and its log (UIDailyPaper, DailyPaperManager); job 14: daily and weekly tasks (UITaskDaily,
    /// TaskDailyProp); job 18: the tutorial guide (GuideManager, GuideProp, TimelineManager) with the guide switched on.</summary>
    public class EventTests
    {
        const string Bottom = "UIRoot/Back/UIMain/Main/Bottom";
        const string Paper = "UIRoot/Message/UIDailyPaper";

        /// <summary>The saved PlayerPrefs string values.</summary>
        static string[] Prefs(GameRun run)
        {
            var prefs = JObject.Parse(File.ReadAllText(Path.Combine(run.DataDir, "PlayerPrefs.json")));
            return prefs.Properties().Select(p => (string)p.Value["value"] ?? "").ToArray();
        }

        [Fact]
        public void TheDailyPaperOpensFromTheMainScreenOnItsLogAndTurnsToThePaper()
        {
            using (var run = new GameRun())
            {
                string output = run.Play("tick 10", "click " + Bottom + "/DailyButton", "tick 3", "tree " + Paper,
                    "click " + Paper + "/Main/DailyPaperButton", "tick 3", "tree " + Paper, "quit");
                string[] trees = output.Split("UIDailyPaper\n  back");
                // a new camp (prosperity 4) has the daily paper, unlocked at prosperity 3; it opens on the (empty) log
                Assert.Equal(3, trees.Length);
                Assert.Contains("TitleText \"日志\"", trees[1]);
                Assert.Contains("    Log\n", trees[1]);
                Assert.DoesNotContain("    DailyPaper\n", trees[1]);
                // the paper tab: its title, the paper shown and the log hidden
                Assert.Contains("TitleText \"日报\"", trees[2]);
                Assert.Contains("    DailyPaper\n", trees[2]);
                Assert.DoesNotContain("    Log\n", trees[2]);
            }
        }

        [Fact]
        public void TheDailyTasksListTodaysTasksWithTheLoginTaskAlreadyDone()
        {
            using (var run = new GameRun())
            {
                string tree = run.Play("tick 10", "click " + Bottom + "/DailyAndWeekTask/Task", "tick 5", "tree UIRoot/Message/UITaskDaily", "quit");
                // TaskDaily 1 is the login, counted at the camp's start; the others wait with their way there
                Assert.Matches("DailyTaskContent1\\s+HeadImage\\s+Icon\\s+MultiText \"20\"\\s+Progress\\s+ProgressTxt \"1/1\"\\s+TaskTitle \"登录游戏\"\\s+Get \\[button\\]", tree);
                Assert.Matches("DailyTaskContent2(\\s+\\S.*)*?\\s+ProgressTxt \"0/3\"\\s+TaskTitle \"升级设施1次\"\\s+Jump \\[button\\]", tree);
            }
        }

        [Fact]
        public void WithTheGuideOnANewPlayerStartsInTheFirstCutSceneAndResumesThereAfterARestart()
        {
            using (var run = new GameRun())
            {
                run.Settings["GAME_GUIDE"] = "1";
                string tree = run.Play("tick 10", "wait 2", "tree UIRoot", "quit");
                // act 1 plays: the main menu bar is hidden, the guide chapter's task button too, step 1 is saved as the current one
                Assert.Contains("UIMain", tree);
                Assert.DoesNotContain("UIMain2", tree);
                Assert.DoesNotContain("TaskParent", tree);
                Assert.Contains("1,", Prefs(run));

                tree = run.Play("tick 10", "wait 2", "tree UIRoot", "quit");
                Assert.DoesNotContain("UIMain2", tree);
                Assert.Contains("1,", Prefs(run));
            }
        }

        [Fact]
        public void WithTheGuideOffTheGuideNeverStartsAndItsFunctionsAreOpen()
        {
            using (var run = new GameRun())
            {
                string tree = run.Play("tick 10", "wait 2", "tree UIRoot", "quit");
                Assert.Contains("UIMain2", tree);
                Assert.Contains("TaskParent", tree);
                Assert.Contains("DailyButton [button]", tree);
                Assert.Equal("", run.Server.State.GuideData);
            }
        }
    }
}
