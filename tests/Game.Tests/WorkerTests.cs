using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    /// <summary>Job 4 (workers): a new camp gets its first staff, they keep to their day's schedule as game hours pass.</summary>
    public class WorkerTests
    {
        private const string CampBtn = "UIRoot/Message/UIMain2/Main/Bottom/selectButton/CampBtn";
        private const string Employees = "UIRoot/Back/UICamp/MainTab/Main/Viewport/Content/EmployeeInfo/Content";
        private const string PeopleText = "UIRoot/Back/UIMain/Main/Top/CampPeopleBag";

        [Fact]
        public void NewCampGetsItsStaffAndTheMainButtonsWork()
        {
            using (var run = new GameRun())
            {
                string output = run.Play("tick 10", "tree " + PeopleText, "tree UIRoot/Message/UIMain2/Main/Bottom/selectButton",
                    "click " + CampBtn, "tick 5", "tree " + Employees + "/1",
                    "tree UIRoot/Back/UICamp/MainTab/Main/Viewport/Content/TotalInfo/campInfo/description", "quit");
                // CampDate 1's Initializer: explorer, repairman, cleaner, cook, warehouse keeper, guard
                Assert.Contains("CampPeopleText \"6/10\"", output);
                Assert.Contains("CampBtn [button]", output);
                // a new camp's cleanliness, food, mood and health are high: the best of the camp's descriptions
                Assert.Contains("text \"营地状况良好\"", output);
                Assert.Matches("employeeName \"探索者\"", output);
                Assert.Matches("people \"1/4\"", output);
                Assert.DoesNotContain("[Exception]", output);
            }
        }

        [Fact]
        public void TheScheduleFollowsTheGameHours()
        {
            using (var run = new GameRun())
            {
                string timeBtn = "click " + Employees + "/1/timeBtn";
                string tab = "tree UIRoot/Back/UICamp/ScheduleTab";
                string output = run.Play("tick 10", "click " + CampBtn, "tick 5", timeBtn, "tick 5", tab,
                    "wait 60", tab, "wait 60", tab, "quit");
                string[] parts = Regex.Split(output, "(?m)^ScheduleTab");
                Assert.Equal(4, parts.Length);
                // explorer, day shift (EmployeeTimeAxis rows 1..6): 19-21 play (row 4), 21-22 wash (row 5), 22-7 sleep (row 6)
                Assert.Equal("4", CurrentRow(parts[1]));
                Assert.Equal("5", CurrentRow(parts[2]));
                Assert.Equal("6", CurrentRow(parts[3]));
                Assert.Contains("time \"08:0", parts[1]);
                Assert.Contains("time \"00:00 AM", parts[3]);
            }
        }

        [Fact]
        public void TheScheduleKeepsItsEmployeeAcrossTheHours()
        {
            using (var run = new GameRun())
            {
                // the patrol's schedule (Employee 7), refreshed each game hour
                string output = run.Play("tick 10", "click " + CampBtn, "tick 5", "click " + Employees + "/7/timeBtn", "tick 5",
                    "wait 60", "wait 60", "tree UIRoot/Back/UICamp/ScheduleTab/Title", "quit");
                Assert.Contains("job \"巡逻员\"", output);
            }
        }

        [Fact]
        public void TheStaffSurviveARestart()
        {
            using (var run = new GameRun())
            {
                // the five day-shift starters (explorer, repairman, cleaner, cook, warehouse keeper) each get a day bed, so all are saved
                Assert.Contains("CampPeopleText \"6/10\"", run.Play("tick 10", "tree " + PeopleText, "quit"));
                Assert.Contains("CampPeopleText \"6/10\"", run.Play("tick 10", "tree " + PeopleText, "quit"));
            }
        }

        /// <summary>The schedule row whose "cur" mark is shown.</summary>
        private static string CurrentRow(string tree)
        {
            Match m = Regex.Match(tree, "(?m)^\\s+(\\d+)\\r?\\n\\s+cur\\s*$");
            return m.Success ? m.Groups[1].Value : "";
        }
    }
}
