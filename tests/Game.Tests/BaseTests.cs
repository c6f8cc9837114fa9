using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>Jobs 3 and 4 (base building, staff and camp): the camp world that rooms and workers live in.</summary>
    public class BaseTests
    {
        static int Minutes(string clock)
        {
            string[] hm = clock.Split(':');
            return int.Parse(hm[0]) * 60 + int.Parse(hm[1]);
        }

        [Fact]
        public void TheCampClockRunsOnTheMainScreen()
        {
            using (var run = new GameRun())
            {
                // the server's first camp starts at 20:00 (curTime 1200); a game minute is half a second
                string early = run.Play("tick 10", "wait 1", "tree UIRoot/Back/UIMain/Main/Top", "wait 4", "tree UIRoot/Back/UIMain/Main/Top", "quit");
                var clocks = Regex.Matches(early, "TimeBag\\s+time \"([0-9:]+)\"");
                Assert.Equal(2, clocks.Count);
                Assert.StartsWith("20:0", clocks[0].Groups[1].Value);
                // 4 s later: 8 game minutes on
                Assert.Equal(8, Minutes(clocks[1].Groups[1].Value) - Minutes(clocks[0].Groups[1].Value));
            }
        }

        [Fact]
        public void TheCampShowsItsBedsFromTheBuiltDormitories()
        {
            using (var run = new GameRun())
            {
                string tree = run.Play("wait 1", "tree UIRoot/Back/UIMain/Main/Top", "quit");
                // the staff a new camp gets (6 people); the built dormitory rooms (3 day, 2 night, 2 beds each) give 10 beds
                Assert.Matches("CampPeopleText \"6/10\"", tree);
            }
        }

        const string TaskBtn = "click UIRoot/Back/UIMain/Main/Bottom/TaskParent/Task";
        const string Top = "UIRoot/Back/UIMain/Main/Top";
        const string Room2 = "UIRoot/Back/UIRoom/RoomBag/2";
        const string BuyBtn = "click " + Room2 + "/Main/FacTab/under/buyBtn/buyBtn";

        /// <summary>Changes the camp saved in PlayerPrefs (the map JSON) before the next start.</summary>
        internal static void EditCamp(GameRun run, Action<JObject> change)
        {
            string file = Path.Combine(run.DataDir, "PlayerPrefs.json");
            var prefs = JObject.Parse(File.ReadAllText(file));
            var entry = prefs.Properties().Select(p => p.Value).First(v => ((string)v["value"] ?? "").StartsWith("{\"map\""));
            var map = JObject.Parse((string)entry["value"]);
            change((JObject)map["map"][0]);
            entry["value"] = map.ToString(Newtonsoft.Json.Formatting.None);
            File.WriteAllText(file, prefs.ToString());
        }

        static JObject SavedCamp(GameRun run)
        {
            var prefs = JObject.Parse(File.ReadAllText(Path.Combine(run.DataDir, "PlayerPrefs.json")));
            string map = prefs.Properties().Select(p => (string)p.Value["value"] ?? "").First(v => v.StartsWith("{\"map\""));
            return (JObject)JObject.Parse(map)["map"][0];
        }

        static string[] Trees(string output, string root)
        {
            return ("\n" + output).Split(new[] { "\n" + root + "\n" }, StringSplitOptions.None);
        }

        [Fact]
        public void BuildingAFacilityPaysItsCoinsAndRaisesTheCampsProsperity()
        {
            using (var run = new GameRun())
            {
                // task 4 (tower facilities) sends the player to room 2, on its first unbuilt facility: the molotov stand
                string output = run.Play("wait 1", TaskBtn, "tick 10", "click UIRoot/Message/UITask/taskItem/4/jumpBtn", "tick 5",
                    "tree " + Top, "tree " + Room2 + "/Main/FacTab", BuyBtn, "tick 5", "tree " + Top, "quit");
                string[] tops = Trees(output, "Top");
                Assert.Contains("moneyText \"2,000\"", tops[1]);
                Assert.Contains("amountTxt \"320/500\"", tops[1]);
                Assert.Matches("name \"燃烧瓶\"[\\s\\S]*value \"<color=#FFF907>100</color>\"[\\s\\S]*lv \"Lv0\"", tops[1]);
                // built: 100 coins paid, 10 construction points (its TRoomcontent row) added
                Assert.Contains("moneyText \"1,900\"", tops[2]);
                Assert.Contains("amountTxt \"330/500\"", tops[2]);
                var camp = SavedCamp(run);
                Assert.Equal(1900, (double)camp["attribute"]["resources"]);
                Assert.Equal("[1,1]", camp["facilities"]["rooms"][1]["allContent_Level"].ToString(Newtonsoft.Json.Formatting.None));
            }
        }

        [Fact]
        public void ReachingTheNextProsperityLevelShowsItAndPaysItsRewardFromTheServer()
        {
            using (var run = new GameRun())
            {
                run.Play("tick 10", "quit");
                // 490 construction points: the gate's planks at level 3, room 4's first facility at 2
                EditCamp(run, m =>
                {
                    var rooms = m["facilities"]["rooms"];
                    rooms[0]["allContent_Level"] = new JArray(3, 3, 3, 1, 0);
                    rooms[3]["allContent_Level"] = new JArray(2, 0, 1);
                });
                int diamond = run.Server.State.Diamond;
                string output = run.Play("wait 1", "tree " + Top, TaskBtn, "tick 10", "click UIRoot/Message/UITask/taskItem/4/jumpBtn", "tick 5",
                    BuyBtn, "tick 5", "tree UIRoot/Net/UIProsperityUp", "click UIRoot/Net/UIProsperityUp", "wait 3", "tree " + Top, "quit");
                string[] tops = Trees(output, "Top");
                Assert.Contains("amountTxt \"490/500\"", tops[1]);
                Assert.Matches("lvNow\\s+txt1 \"繁荣度\"\\s+txt2 \"4\"\\s+lvUpgrade\\s+txt1 \"繁荣度\"\\s+txt2 \"5\"", output);
                // level 5 of the Prosperity table: 50 diamonds, claimed from the server once
                Assert.Equal(diamond + 50, run.Server.State.Diamond);
                Assert.Contains("value \"" + (diamond + 50) + "\"", tops[2]);
                Assert.Contains("amountTxt \"500/800\"", tops[2]);
                Assert.Contains("lvTxt \"5\"", tops[2]);
                Assert.Single(run.Server.Requests, r => r.EndsWith("prosperity"));
            }
        }

        [Fact]
        public void BuildingWithTooFewCoinsIsRefused()
        {
            using (var run = new GameRun())
            {
                run.Play("tick 10", "quit");
                EditCamp(run, m => m["attribute"]["resources"] = 50.0);
                string output = run.Play("wait 1", TaskBtn, "tick 10", "click UIRoot/Message/UITask/taskItem/4/jumpBtn", "tick 5",
                    "tree " + Room2 + "/Main/FacTab/under", BuyBtn, "tick 5", "tree " + Top, "quit");
                Assert.Contains("buyBtn [button disabled]", output);
                Assert.Contains("value \"<color=#ff0013>100</color>\"", output);
                Assert.Contains("moneyText \"50\"", output);
                Assert.Contains("amountTxt \"320/500\"", output);
                Assert.Equal("[1,0]", SavedCamp(run)["facilities"]["rooms"][1]["allContent_Level"].ToString(Newtonsoft.Json.Formatting.None));
            }
        }

        [Fact]
        public void ALockedRoomsGoButtonOpensTheBuildScreenWhichPaysAndStartsTheBuild()
        {
            using (var run = new GameRun())
            {
                // task 5: build room 19 (a day dormitory room, 750 coins, 30 minutes)
                string output = run.Play("wait 1", TaskBtn, "tick 10", "click UIRoot/Message/UITask/taskItem/5/jumpBtn", "tick 10",
                    "tree UIRoot/Back/UIBuild", "click UIRoot/Back/UIBuild/MainTab/Main/buildBtn", "tick 10", "tree " + Top, "quit");
                Assert.Contains("Text \"白天宿舍3号房\"", output);
                Assert.Contains("value (2) \"00:30\"", output);
                Assert.Contains("value \"<color=#f3f3f3>750</color>\"", output);
                Assert.Contains("moneyText \"1,250\"", output);
                Assert.Contains("task/create_task_builder", run.Server.Requests);
                // the camp's repairman (a locked starter, myGameConfig LockMan) goes to build it
                Assert.True(run.Server.State.BuildTasks.Single().NeedPeople);
                Assert.DoesNotContain("UIRoom", output);
            }
        }

        [Fact]
        public void SpeedingUpABuildAndRefreshingTheRefugeesChargeWhatTheScreensShow()
        {
            using (var run = new GameRun())
            {
                run.Play("tick 10", "quit");
                EditCamp(run, m => m["attribute"]["curTime"] = 600);
                int diamond = run.Server.State.Diamond;
                const string go = "click UIRoot/Message/UITask/taskItem/5/jumpBtn", employ = "UIRoot/Back/UIEmploy/Title/titlebag/dRefreshBtn";
                string output = run.Play("wait 1", TaskBtn, "tick 10", go, "tick 10", "click UIRoot/Back/UIBuild/MainTab/Main/buildBtn", "tick 10",
                    TaskBtn, "tick 10", go, "tick 10", "tree UIRoot/Back/UIBuild/AccelerateTab/Main/back", "click UIRoot/Back/UIBuild/AccelerateTab/Main/ensureBtn",
                    "tick 10", "click UIRoot/Message/UIMain2/Main/Bottom/selectButton/CampBtn", "tick 10",
                    "click UIRoot/Back/UICamp/MainTab/Main/Viewport/Content/EmployeeInfo/Content/2/hireBtn", "tick 10", "tree " + employ, "click " + employ, "tick 10", "quit");
                // a diamond a started 20 s of the build's rest (UIBuild), and the 20 that UIEmploy checks for a refresh
                int shown = int.Parse(Regex.Match(output, "value \"(\\d+)\"").Groups[1].Value);
                Assert.InRange(shown, 1, 2);
                Assert.Empty(run.Server.State.BuildTasks);
                // the finished room is kept in the build team's record of finished rooms
                var prefs = JObject.Parse(File.ReadAllText(Path.Combine(run.DataDir, "PlayerPrefs.json")));
                Assert.Equal("{\"rooms\":[19]}", (string)prefs[nameof(ReadWrite.DateKey.XXOOXOOO)]["value"]);
                Assert.Contains("dRefreshBtn [button]", output);
                Assert.Equal(diamond - shown - 20, run.Server.State.Diamond);
            }
        }

        [Fact]
        public void TheCampScreenCountsTheStaffAndHiringIsRefusedWhenTheShiftsBedsAreFull()
        {
            using (var run = new GameRun())
            {
                run.Play("tick 10", "quit");
                // 07:44 on a camp past level 1: refugees come at 07:45 and may be hired from 08:00
                run.Server.State.CheckpointId = 2;
                EditCamp(run, m => m["attribute"]["curTime"] = 464);
                const string employ = "UIRoot/Back/UIEmploy";
                string output = run.Play("wait 9", "tree " + Top, "click UIRoot/Message/UIMain2/Main/Bottom/selectButton/CampBtn", "tick 10",
                    "tree UIRoot/Back/UICamp/MainTab/Main/Viewport/Content/EmployeeInfo",
                    "click UIRoot/Back/UICamp/MainTab/Main/Viewport/Content/EmployeeInfo/Content/2/hireBtn", "tick 10",
                    "click " + employ + "/MainTab/main/panel/hireBtn", "tick 5", "tree " + employ,
                    "click " + employ + "/OpptionsTab/opptions/bag/2", "tick 10", "tree " + Top,
                    "click " + employ + "/MainTab/main/panel/hireBtn", "tick 5", "tree " + employ,
                    "click " + employ + "/OpptionsTab/opptions/bag/1", "tick 10", "tree " + Top,
                    "click " + employ + "/MainTab/main/panel/hireBtn", "tick 5", "tree " + employ,
                    "click " + employ + "/OpptionsTab/opptions/bag/1", "tick 10", "tree " + Top, "tree UIRoot/Net", "quit");
                // the staff each kind has of its Employee.Max (the explorer, repairman, cook... the camp started with)
                Assert.Matches("employeeName \"维修工\"", output);
                Assert.Matches("people \"1/4\"\\s+employeeName \"维修工\"", output);
                // a refugee of a camp past the guide offers three jobs drawn at random; the guard takes a night bed, then a cook the
                // day shift's last free bed (6 beds, 5 starters); the next refugee's cleaner finds no free day bed
                Assert.Matches("2 \\[button\\]\\s+icon \\[sprite=employee_8\\]\\s+name \"守卫\"", output);
                Assert.Matches("1 \\[button\\]\\s+icon \\[sprite=employee_3\\]\\s+name \"清洁工\"", output.Substring(output.IndexOf("8/10")));
                string[] tops = Trees(output, "Top");
                Assert.Contains("CampPeopleText \"6/10\"", tops[1]);
                Assert.Contains("CampPeopleText \"7/10\"", tops[2]);
                Assert.Contains("CampPeopleText \"8/10\"", tops[3]);
                Assert.Equal(Regex.Match(tops[3], "CampPeopleText \"[^\"]+\"").Value, Regex.Match(tops[4], "CampPeopleText \"[^\"]+\"").Value);
                Assert.Equal(Regex.Match(tops[3], "moneyText \"[^\"]+\"").Value, Regex.Match(tops[4], "moneyText \"[^\"]+\"").Value);
                // the refusal is told on the hint screen (opened at the camp's start as the guide's exit would)
                Assert.Contains("hintText \"该职业人数已满\"", output);
            }
        }
    }
}
