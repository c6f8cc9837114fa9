using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    /// <summary>Workers: a new camp gets its first staff, they keep to their day's schedule as game hours pass.</summary>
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
                // Each tree of the tab prints a line starting "ScheduleTab", so three trees give 4
                // parts; parts[0] is everything before the first.
                string[] parts = Regex.Split(output, "(?m)^ScheduleTab");
                Assert.Equal(4, parts.Length);
                // explorer, day shift (EmployeeTimeAxis rows 1..6): 19-21 play (row 4), 21-22 wash (row 5), 22-7 sleep (row 6)
                Assert.Equal("4", CurrentRow(parts[1]));
                Assert.Equal("5", CurrentRow(parts[2]));
                Assert.Equal("6", CurrentRow(parts[3]));
                Assert.Contains("time \"08:0", parts[1]);
                Assert.Contains("time \"00:0", parts[3]);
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

        [Fact]
        public void TheStaffWorkTheirShiftsAndTheSickAreTreated()
        {
            using (var run = new GameRun())
            {
                // This first run creates the save that EditCamp then changes.
                run.Play("tick 10", "quit");
                // 10:00, 480 in the warehouse, and the warehouse keeper (Employee 5) worn out: fitness 100 (fitnessGoDoctor 200)
                BaseTests.EditCamp(run, m =>
                {
                    // Game time in minutes: 600 / 60 = 10:00.
                    m["attribute"]["curTime"] = 600;
                    m["attribute"]["processedResources"] = 480.0;
                    // Anchoring on the start or a ";" matches only the entry with id 5, not e.g.
                    // 15; ${1} keeps that separator.
                    m["attribute"]["aiJson"] = Regex.Replace((string)m["attribute"]["aiJson"], "(^|;)5,[\\d.]+,", "${1}5,100,");
                });
                string money = "tree UIRoot/Back/UIMain/Main/Top/moneyBag/moneyText", stock = "tree UIEffectManager/other2/warehouse/Text";
                string clock = "tree UIRoot/Back/UIMain/Main/Top/TimeBag/time";
                string output = run.Play("log on", "tick 10", money, stock, "wait 235", money, stock, clock, "wait 20", clock,
                    "wait 390", clock, "wait 30", clock, "quit");
                // Four clock trees give 5 parts; parts[k] runs from the k-th clock read to the
                // next, so parts[1] covers 17:50 to 18:30.
                string[] parts = Regex.Split(output, "(?m)^time \"");   // at 17:50, 18:30, 07:30, 08:30
                Assert.Equal(5, parts.Length);
                // at the first quarter hour the keeper goes to the infirmary, is given a bed, and its treatment gives back
                // 0.3 of full fitness (the staff saved each hour: "id,fitness,...;")
                Assert.Equal("400", Regex.Matches(parts[0], ";5,([\\d.]+),").Last().Groups[1].Value);
                // then back at the sorter till 18:00: what it converts leaves the warehouse and comes in as coins
                var coins = Regex.Matches(parts[0], "(?m)^moneyText \"([\\d,]+)").Select(c => int.Parse(c.Groups[1].Value.Replace(",", ""))).ToArray();
                // The warehouse text reads "held/capacity", and only the held count is taken.
                var held = Regex.Matches(parts[0], "(?m)^Text \"(\\d+)/").Select(c => int.Parse(c.Groups[1].Value)).ToArray();
                Assert.True(coins[1] - coins[0] >= 150, "coins " + coins[0] + " -> " + coins[1]);
                // One coin per unit taken from the warehouse: 480 down to 300 held must mean
                // exactly 180 more coins.
                Assert.Equal(held[0] - held[1], coins[1] - coins[0]);
                // the explorer (Employee 1) comes back with the car at 18:00, eats and sleeps in his dormitory, boards again at 08:00
                Assert.Contains(">>>>人归来", parts[1]);
                // parts[1] and parts[2] together span 17:50 to 07:30, when no team should set out.
                Assert.DoesNotContain("探索队：开始工作", parts[1] + parts[2]);
                Assert.Matches(";1,[^;]*,sleep_", parts[2]);
                Assert.Contains("探索队：开始工作", parts[3]);
            }
        }

        [Fact]
        public void AKeeperLoadedDuringHisShiftGoesOnSorting()
        {
            using (var run = new GameRun())
            {
                run.Play("tick 10", "quit");
                // the camp saved at 10:00 with 480 in the warehouse: the keeper is put back to work as the clock starts
                BaseTests.EditCamp(run, m => { m["attribute"]["curTime"] = 600; m["attribute"]["processedResources"] = 480.0; });
                string money = "tree UIRoot/Back/UIMain/Main/Top/moneyBag/moneyText";
                var coins = Regex.Matches(run.Play("tick 10", money, "wait 60", money, "quit"), "moneyText \"([\\d,]+)")
                    .Select(c => int.Parse(c.Groups[1].Value.Replace(",", ""))).ToArray();
                Assert.True(coins[1] > coins[0], "coins " + coins[0] + " -> " + coins[1]);
            }
        }

        /// <summary>The schedule row whose "cur" mark is shown.</summary>
        private static string CurrentRow(string tree)
        {
            // A line holding only the row number, followed directly by a line holding only "cur";
            // returns "" when no row is marked, so Assert.Equal fails showing the empty value.
            Match m = Regex.Match(tree, "(?m)^\\s+(\\d+)\\r?\\n\\s+cur\\s*$");
            return m.Success ? m.Groups[1].Value : "";
        }
    }
}
