using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>The daily paper and its log (UIDailyPaper, DailyPaperManager); daily and weekly tasks (UITaskDaily,
    /// TaskDailyProp) and the seven-day activity (UIActivitySevenDay, ActivitySevenDayProp); the tutorial guide (GuideManager,
    /// GuideProp, TimelineManager) with the guide switched on.</summary>
    public class EventTests
    {
        const string Bottom = "UIRoot/Back/UIMain/Main/Bottom";
        const string Paper = "UIRoot/Message/UIDailyPaper";

        /// <summary>The saved PlayerPrefs string values.</summary>
        static string[] Prefs(GameRun run)
        {
            var prefs = JObject.Parse(File.ReadAllText(Path.Combine(run.DataDir, "PlayerPrefs.json")));
            // A pref without a "value" reads as an empty string, so callers can call Contains on
            // every entry.
            return prefs.Properties().Select(p => (string)p.Value["value"] ?? "").ToArray();
        }

        [Fact]
        public void TheDailyPaperOpensFromTheMainScreenOnItsLogAndTurnsToThePaper()
        {
            using (var run = new GameRun())
            {
                string output = run.Play("tick 10", "click " + Bottom + "/DailyButton", "tick 3", "tree " + Paper,
                    "click " + Paper + "/Main/DailyPaperButton", "tick 3", "tree " + Paper, "quit");
                // The text before the first dump is part 0. Three parts therefore mean the paper's
                // tree was found both times.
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

        const string Daily = "UIRoot/Message/UITaskDaily";
        const string DailyChests = Daily + "/Imagebg/HDbg/TOP/ActivityBtnList";
        const string LoginGet = "click " + Daily + "/Imagebg/Scroll View/Viewport/Content/DailyTaskContent1/Get";

        [Fact]
        public void TheLoginTaskIsDoneAtTheStartItsClaimPaysOnceAndItsPointsOpenTheFirstChest()
        {
            using (var run = new GameRun())
            {
                // The login claim is clicked twice so the test can show it pays only once.
                string output = run.Play("tick 10", "click " + Bottom + "/DailyAndWeekTask/Task", "tick 5", "tree " + Daily, LoginGet, "tick 3",
                    LoginGet, "tick 3", "click " + DailyChests + "/2/1", "tick 3", "tree " + Daily + "/Imagebg", "click " + DailyChests + "/1", "tick 3",
                    "tree " + DailyChests, "quit");
                // The lookahead keeps each root name at the start of its part: 1 is the whole
                // window, 2 is Imagebg after the claims, 3 is the chests after the first is
                // opened.
                string[] trees = System.Text.RegularExpressions.Regex.Split(output, "^(?=UITaskDaily\n|Imagebg\n|ActivityBtnList\n)",
                    System.Text.RegularExpressions.RegexOptions.Multiline);
                // TaskDaily 1 is the login, counted at the camp's start; the others wait with their way there
                Assert.Matches("DailyTaskContent1\\s+HeadImage\\s+Icon\\s+MultiText \"20\"\\s+Progress\\s+ProgressTxt \"1/1\"\\s+TaskTitle \"登录游戏\"\\s+Get \\[button\\]", trees[1]);
                Assert.Matches("DailyTaskContent2(\\s+\\S.*)*?\\s+ProgressTxt \"0/3\"\\s+TaskTitle \"消灭3只僵尸\"\\s+Jump \\[button\\]", trees[1]);
                // claimed twice: its 20 points counted once, the task shows as taken; they open the first of the five chests
                Assert.Matches("VarValue\\s+MultiText \"20\"", trees[2]);
                Assert.Matches("TaskTitle \"登录游戏\"\\s+Reward\\s", trees[2]);
                Assert.Matches("ActivityBtnList\\s+1 \\[button\\]\\s+Image\\s+2 \\[button disabled\\]", trees[2]);
                // the second chest (40 points) previews its two rewards: coins for 30 minutes and 10 diamonds (TaskDailyActivity 2)
                Assert.Matches("Reward2\\s+value \"10\"\\s+Reward1\\s+value \"30min\"", trees[2]);
                // the first chest opened: taken
                Assert.Matches("ActivityBtnList\\s+1 \\[button disabled\\]\\s+2\\s", trees[3]);
                Assert.Contains(Prefs(run), v => v.Contains("\"dailyTaskjudge\":\",1\"") && v.Contains("\"dailyActjudge\":\",1\""));
            }
        }

        [Fact]
        public void AChestOfDiamondsIsPaidByTheServerOnceAtItsPoints()
        {
            using (var run = new GameRun())
            {
                run.Play("tick 10", "quit");
                // later the same day the day's tasks were done (three zombies killed, a level, a science upgrade, a daily paper event)
                string prefs = Path.Combine(run.DataDir, "PlayerPrefs.json");
                // This rewrites the saved "id,count;" progress of daily tasks 2..5 to their
                // targets. If the saved text ever differs, Replace changes nothing and the later
                // asserts fail.
                File.WriteAllText(prefs, File.ReadAllText(prefs).Replace("1,1;2,0;3,0;4,0;5,0;", "1,1;2,3;3,1;4,1;5,1;"));
                int diamonds = run.Server.State.Diamond;
                string chest = "click " + DailyChests + "/2";
                // "1/" occurs only in DailyTaskContent1/, so these Replace calls aim at the Get
                // buttons of tasks 2..5. "/2" occurs only at the end of the chest path. Chest 2 is
                // clicked twice to show it pays once.
                string output = run.Play("tick 10", "click " + Bottom + "/DailyAndWeekTask/Task", "tick 5", LoginGet, "tick 3",
                    LoginGet.Replace("1/", "2/"), LoginGet.Replace("1/", "3/"), LoginGet.Replace("1/", "4/"), LoginGet.Replace("1/", "5/"), "tick 3",
                    chest, "tick 10", chest, "tick 10", chest.Replace("/2", "/5"), "tick 10", "tree " + Daily + "/Imagebg/HDbg", "quit");
                // their 100 points open every chest; the 40 and 100 point chests are taken (their diamonds paid once each: 10 and 20), the others wait
                Assert.Matches("VarValue\\s+MultiText \"100\"", output);
                // Chest 2 is clicked twice and chest 5 once, yet each is paid by the server a
                // single time.
                Assert.Equal(2, run.Server.Requests.Count(r => r == "task/daily_weekly_collection"));
                // 10 diamonds come from the 40 point chest and 20 from the 100 point chest.
                Assert.Equal(diamonds + 10 + 20, run.Server.State.Diamond);
                Assert.Matches("2 \\[button disabled\\]\\s+2\\s+3 \\[button\\](\\s+\\S.*)*?\\s+5 \\[button disabled\\]\\s+2\\s", output);
            }
        }

        [Fact]
        public void AScienceUpgradeCountsTowardTheDailyTaskAndTheWeeklyTabListsItsTasks()
        {
            using (var run = new GameRun())
            {
                ScienceTests.PointsWaiting(run);
                const string Daily = "UIRoot/Message/UITaskDaily";
                // The first Play makes the science upgrade. The second, a restart, reads the daily
                // and weekly tabs.
                run.Play("tick 10", ScienceTests.Open, "tick 5", "click " + ScienceTests.Main + "/claimBtn", "tick 2",
                    "click " + ScienceTests.Detail + "/upgradeBtn", "tick 2", "quit");
                string output = run.Play("tick 10", "click " + Bottom + "/DailyAndWeekTask/Task", "tick 5", "tree " + Daily,
                    "click " + Daily + "/Imagebg/button/WeekTaskBtn", "tick 5", "tree " + Daily, "quit");
                // tabs[1] is the daily tab; tabs[2] is the weekly tab after WeekTaskBtn.
                string[] tabs = output.Split("UITaskDaily\n");
                // TaskDaily 4 and 7 (DaliyType 4) count science upgrades: today's and this week's
                Assert.Matches("ProgressTxt \"1/1\"\\s+TaskTitle \"升级1次科技\"\\s+Get \\[button\\]", tabs[1]);
                Assert.Matches("ProgressTxt \"1/3\"\\s+TaskTitle \"升级3次科技\"", tabs[2]);
                Assert.Matches("ProgressTxt \"0/10\"\\s+TaskTitle \"抽取10次卡牌\"", tabs[2]);
                Assert.DoesNotContain("登录游戏", tabs[2]);
            }
        }

        [Fact]
        public void WithTheGuideOnANewPlayerStartsInTheFirstCutSceneAndResumesThereAfterARestart()
        {
            using (var run = new GameRun())
            {
                // This must be set before the first Play, since the new camp reads it at start.
                run.Settings["GAME_GUIDE"] = "1";
                string tree = run.Play("tick 10", "wait 2", "tree UIRoot", "quit");
                // act 1 plays: the main menu bar is hidden, the guide chapter's task button too, step 1 is saved as the current one
                Assert.Contains("UIMain", tree);
                Assert.DoesNotContain("UIMain2", tree);
                Assert.DoesNotContain("TaskParent", tree);
                // The current guide step is saved as "1," in one of the pref strings.
                Assert.Contains("1,", Prefs(run));
                // the seven-day activity waits for the guide's step 20
                Assert.DoesNotContain("task/seven_day_task_activate", run.Server.Requests);

                // This restart must land in the same cut scene, with the step still saved as 1.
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
                // the camp counts as past the guide: the guide's timelines are saved as played and the keep-alive uploads them
                Assert.StartsWith("0,1,2,3,", run.Server.State.GuideData);
                Assert.Contains(",11,", run.Server.State.GuideData);
            }
        }

        const string SevenDay = "UIRoot/Back/UIActivitySevenDay/Main";
        const string SevenDayBtn = Bottom + "/bagDown/SevenDayBtn";

        [Fact]
        public void WithTheGuideOffTheSevenDayActivityStartsCountsTheCampsStaffAndPaysItsTask()
        {
            using (var run = new GameRun())
            {
                // the guide (whose step 20 starts the activity) is off: the new camp's load starts it; once day 1 opens its six
                // staff count toward "camp has 4 staff", which pays 5 diamonds (shown in the top bar)
                int diamonds = run.Server.State.Diamond;
                string output = run.Play("tick 10", "wait 90", "click " + SevenDayBtn, "tick 5", "tree " + SevenDay,
                    "click " + SevenDay + "/taskBag/Viewport/Content/12/getBtn", "tick 5", "tree " + SevenDay, "tree " + Top + "/DiamondBag", "quit");
                Assert.Contains("task/seven_day_task_activate", run.Server.Requests);
                // Three parts mean two dumps of the activity's Main: before the claim and after
                // it.
                string[] trees = output.Split("Main\n  closeBtn");
                Assert.Equal(3, trees.Length);
                // day 1 is open and chosen (with a claimable task: red), the other six closed
                Assert.Matches("0 \\[button\\] \\[sprite=btn_7th_qy_01\\]\\s+Text \"第1天\"\\s+red\\s+1 \\[button\\] \\[sprite=btn_7th_qy_03\\]", trees[1]);
                Assert.Matches("12 \\[sprite=table_common_box_05\\]\\s+getBtn \\[button\\](\\s+\\S.*)*?\\s+describeTxt \"营地有4名员工\"\\s+amountTxt \"<color=#50FF8A>4</color>/4\"", trees[1]);
                Assert.Matches("11 \\[sprite=table_common_box_05\\]\\s+jumpBtn \\[button\\](\\s+\\S.*)*?\\s+describeTxt \"通过第1关\"\\s+amountTxt \"0/1\"", trees[1]);
                // claimed: the server pays and keeps it, the task shows as received and its 10 points fill the progress
                Assert.Equal(new[] { 12 }, run.Server.State.SevenDaysIds);
                Assert.Equal(diamonds + 5, run.Server.State.Diamond);
                Assert.Matches("12 \\[sprite=table_common_box_06\\]\\s+receivedBtn", trees[2]);
                Assert.Matches("progressT\\s+MultiText \"10\"", trees[2]);
                // Only the text after the last DiamondBag is the top bar's dump. An earlier
                // "value" would match by chance.
                Assert.Contains("value \"" + (diamonds + 5) + "\"", trees[2].Substring(trees[2].LastIndexOf("DiamondBag")));
            }
        }

        const string Top = "UIRoot/Back/UIMain/Main/Top";
        const string Chests = SevenDay + "/awardAmount/ScrollView/Viewport/Content/Mask/getBtn";

        /// <summary>The activity started the given time ago, with these tasks already claimed (10 points each).</summary>
        static void SevenDayStarted(GameRun run, System.TimeSpan ago, params int[] claimed)
        {
            // The start is stored in Unix milliseconds. How long ago it was sets which day is
            // open: under a day is day 1, 25 hours is day 2.
            run.Server.State.CreateSevenDay = System.DateTimeOffset.UtcNow.Subtract(ago).ToUnixTimeMilliseconds();
            run.Server.State.SevenDaysIds.AddRange(claimed);
            // Claimed tasks are kept as "t" + id. Chests get "a" + number, as the asserts below
            // show.
            run.Server.State.SevenDayClaimed.AddRange(claimed.Select(id => "t" + id));
        }

        [Fact]
        public void AProgressChestOpensOnlyAtItsPointsAndIsPaidOnce()
        {
            using (var run = new GameRun())
            {
                // tasks 11 and 12 taken: 20 points, the first chest's (100 coins); the second needs 40
                SevenDayStarted(run, System.TimeSpan.FromMinutes(1), 11, 12);
                string output = run.Play("tick 10", "wait 1", "tree " + Top, "click " + SevenDayBtn, "tick 5",
                    "click " + Chests + "/2", "tick 5", "click " + Chests + "/1", "tick 5", "tree " + Chests, "tree " + Top, "quit");
                // Chest 2 is clicked first without its points and asks nothing. Only chest 1's
                // claim reaches the server.
                Assert.Equal(1, run.Server.Requests.Count(r => r == "task/seven_day_task_receive"));
                Assert.Equal(new[] { "t11", "t12", "a1" }, run.Server.State.SevenDayClaimed);
                string[] tops = output.Split("moneyText");
                Assert.StartsWith(" \"2,000\"", tops[1]);
                // Coins go from 2,000 to 2,100: chest 1's 100 coins, paid once.
                Assert.StartsWith(" \"2,100\"", tops[2]);
                Assert.Matches("1 \\[button\\]\\s+Icon \\[sprite=10\\]\\s+Text \"100\"\\s+complete\\s+2 \\[button\\]\\s+Icon \\[sprite=24\\]\\s+Text \"200\"\\s+3 ", output);

                // after a restart the chest is still taken (kept in the camp's data) and is not paid again
                output = run.Play("tick 10", "wait 1", "click " + SevenDayBtn, "tick 5", "click " + Chests + "/1", "tick 5", "tree " + Chests, "quit");
                Assert.Matches("1 \\[button\\]\\s+Icon \\[sprite=10\\]\\s+Text \"100\"\\s+complete", output);
                Assert.Equal(1, run.Server.Requests.Count(r => r == "task/seven_day_task_receive"));
            }
        }

        [Fact]
        public void TheLastChestGivesTheSevenDayHeroCard()
        {
            using (var run = new GameRun())
            {
                // ten tasks of days 1..5 taken: 100 points, the last chest's (hero card 25)
                SevenDayStarted(run, System.TimeSpan.FromDays(5), 11, 12, 21, 22, 31, 32, 41, 42, 51, 52);
                string output = run.Play("tick 10", "wait 1", "click " + SevenDayBtn, "tick 5", "click " + Chests + "/5", "tick 5",
                    "tree " + Chests + "/5", "tree UIRoot/Message", "quit");
                Assert.Contains("a5", run.Server.State.SevenDayClaimed);
                // The hero card 25 arrives as one unit of Remainder.
                Assert.Equal(1, run.Server.State.Cards.Single(c => c.Id == 25).Remainder);
                Assert.Matches("5 \\[button\\]\\s+Icon \\[sprite=25\\]\\s+Text\\s+complete", output);
                Assert.Contains("UICardDisplay", output);
            }
        }

        [Fact]
        public void TheActivityOpensADayEachDayAndEndsAfterTheSeventh()
        {
            using (var run = new GameRun())
            {
                const string Days = SevenDay + "/DayScrollView/Viewport/Content/dayShow/";
                SevenDayStarted(run, System.TimeSpan.FromHours(25));
                string[] trees = run.Play("tick 10", "wait 1", "click " + SevenDayBtn, "tick 5", "tree " + SevenDay,
                    "click " + Days + "1", "tick 3", "tree " + SevenDay, "click " + Days + "2", "tick 3", "tree " + SevenDay, "quit").Split("Main\n  closeBtn");
                Assert.Equal(4, trees.Length);
                // on day 2 the first two days are open (day 1 chosen), day 3 is closed
                Assert.Matches("0 \\[button\\] \\[sprite=btn_7th_qy_01\\](\\s+\\S.*)*?\\s+1 \\[button\\] \\[sprite=btn_7th_qy_02\\](\\s+\\S.*)*?\\s+2 \\[button\\] \\[sprite=btn_7th_qy_03\\]", trees[1]);
                Assert.Contains("describeTxt \"营地有4名员工\"", trees[1]);
                // day 2 shows its own tasks
                Assert.Matches("0 \\[button\\] \\[sprite=btn_7th_qy_02\\](\\s+\\S.*)*?\\s+1 \\[button\\] \\[sprite=btn_7th_qy_01\\]", trees[2]);
                Assert.Contains("describeTxt \"营地有5名员工\"", trees[2]);
                Assert.Contains("describeTxt \"通过第2关\"", trees[2]);
                Assert.DoesNotContain("describeTxt \"营地有4名员工\"", trees[2]);
                // the closed day 3 cannot be chosen
                Assert.Contains("describeTxt \"营地有5名员工\"", trees[3]);
                Assert.DoesNotContain("describeTxt \"营地有6名员工\"", trees[3]);

                // eight days on the activity is over and its button gone
                SevenDayStarted(run, System.TimeSpan.FromDays(8));
                string tree = run.Play("tick 10", "wait 1", "tree " + Bottom, "quit");
                Assert.Contains("bagDown", tree);
                Assert.DoesNotContain("SevenDayBtn", tree);
            }
        }
    }
}

namespace Game.Tests
{
    /// <summary>
    /// In-process: the guide's timelines are blank placeholders, so the test builds a timeline as the editor would (a
    /// Dialog track whose clip is named after its Guide row) and lets the guide's director play it.
    /// In-process: a camp random event's choice offers the reward of its RandomEvent.rewardLevel.
    /// </summary>
    [Xunit.Collection("InProcess")]
    public class TickerAndCutSceneTests
    {
        readonly InProcessGame camp;
        public TickerAndCutSceneTests(InProcessGame camp) { this.camp = camp; }

        [Xunit.Fact]
        public void TheTickerAnnouncesHiresAndLeavesWithTheStaffKind()
        {
            // Two different kinds are posted so each must find its own free slot with its own
            // icon.
            BoardcastManager.Inst.Boarding(BoardCastEnum.hire, "维修工");
            BoardcastManager.Inst.Boarding(BoardCastEnum.fire, "厨师");
            camp.Host.Execute("tick 2");
            // each message takes a free slot of the main screen's ticker, with its icon, for its second (Boardcast Iptnum)
            string ticker = camp.Host.Tree("UIRoot/Back/UIMain/Main/Top/message/TextBag");
            Assert.Matches("Image\\s+Text \"新的维修工加入了营地\"\\s+icon \\[sprite=bc_2\\]", ticker);
            Assert.Matches("Image\\s+Text \"厨师离开了营地\"\\s+icon \\[sprite=bc_1\\]", ticker);
            camp.Host.Execute("wait 2");
            // Once their time is up both messages are gone. The dump is then the bare root name.
            Assert.Equal("TextBag", camp.Host.Tree("UIRoot/Back/UIMain/Main/Top/message/TextBag").Trim());
        }

        [Xunit.Fact]
        public void ADialogClipOfTheGuidesTimelineShowsItsLinesAndHoldsTheTimelineUntilRead()
        {
            // The timeline is built in code because the guide's own timelines are blank.
            // Dialog_Track and Dialog_Asset are what the guide's director reacts to.
            var timeline = UnityEngine.ScriptableObject.CreateInstance<UnityEngine.Timeline.TimelineAsset>();
            var clip = timeline.CreateTrack<Dialog_Track>("Dialog").CreateClip<Dialog_Asset>();
            // The clip's display name is the Guide row it plays.
            clip.displayName = "301";
            // The director is expected to pause at 0.5 s, where the clip starts. The wait of 1 s
            // goes past it.
            clip.start = 0.5;
            UnityEngine.Playables.PlayableDirector director = TimelineManager.Inst.MDirector;
            director.playableAsset = timeline;
            director.Play();
            camp.Host.Execute("wait 1");
            // at the clip the guide's dialog opens on its first line (GuideLangue 1..2) and the timeline waits
            Assert.Equal(UnityEngine.Playables.PlayState.Paused, director.state);
            Assert.Equal(0.5, director.time, 2);
            Assert.Matches("UIGuide\\s+DialogTab\\s+dialog", camp.Host.Tree("UIRoot/Loading"));
            // the player reads on (each click ends the line being typed, then turns to the next): after the last the timeline goes on
            const string Tab = "UIRoot/Loading/UIGuide/DialogTab", Text = Tab + "/dialog/texttab/text";
            string first = camp.Host.Tree(Text), firstTab = camp.Host.Tree(Tab);
            camp.Host.Execute("click " + Text);
            camp.Host.Execute("tick 3");
            string typing = camp.Host.Tree(Text), typingTab = camp.Host.Tree(Tab);
            camp.Host.Execute("click " + Text);
            camp.Host.Execute("tick 3");
            string second = camp.Host.Tree(Text), secondTab = camp.Host.Tree(Tab);
            Assert.NotEqual(first, second);
            // TrimEnd drops the closing quote and newline of the partly typed dump, so it reads as
            // a prefix of the full line.
            Assert.StartsWith(typing.TrimEnd('"', '\n'), second);
            // each line names its speaker on its side (GuideLangue ImgPos: 28001 left, 28002 right); a line typed out shows the over mark
            Assert.Matches("2\\s+name \"向导\"", firstTab);
            Assert.Matches("1\\s+name \"向导\"", secondTab);
            Assert.Contains("  over\n", firstTab);
            Assert.DoesNotContain("  over\n", typingTab);
            Assert.Contains("  over\n", secondTab);
            Assert.Equal(UnityEngine.Playables.PlayState.Paused, director.state);
            camp.Host.Execute("click " + Text);
            camp.Host.Execute("tick 3");
            Assert.Equal(UnityEngine.Playables.PlayState.Playing, director.state);
            Assert.True(director.time > 0.5);
            // The director is stopped so the shared camp is not left playing this timeline.
            director.Stop();
        }

        [Xunit.Fact]
        public void AChoiceOfTheTopLevelAlsoOffersTheAdsTriple()
        {
            const string Back = "UIRoot/Message/UIRandomEvent/MainTab/Main/back";
            UIManager.Show<UIRandomEvent>();
            camp.Host.Execute("click " + Back + "/choice");
            string tree = camp.Host.Tree(Back);
            // The window is hidden before the assert so a failure does not leave it open for the
            // other tests of the shared camp.
            UIManager.Hide<UIRandomEvent>();
            // every event's first choice is level 3 (4-6 hours of income), whose reward the ad triples
            Assert.Contains("choice (3) [button]", tree);
        }
    }
}
