using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Jobs 23-29: settings and sound, the account (binding, choosing a save, cancellation), head and statistics,
    /// network errors and retries, and the test panel.
    /// </summary>
    public class MiscTests
    {
        /// <summary>
        /// Setting is a UI path that tests prefix with click or tree and extend with child paths;
        /// OpenSetting is already a whole command and is passed to Play as it stands.
        /// </summary>
        const string Setting = "UIRoot/Message/UISetting";
        const string OpenSetting = "click UIRoot/Back/UIMain/Main/Top/SettingBtn";
        // PlayerPrefs keys (ReadWrite.DateKey) of the values the jobs keep
        const string SoundSetKey = "XXXOOXOX";
        /// <summary>
        /// Deleting this key from the prefs file between runs plays a phone whose login token is
        /// gone, so the next start has to log in again.
        /// </summary>
        const string AuthorizationKey = "XXXXOOXX";
        const string UserIdKey = "XXXOOOOX";

        /// <summary>
        /// Reads the whole prefs file of the run; when no run has saved yet the file is absent and
        /// an empty object comes back, so a lookup yields null instead of throwing.
        /// </summary>
        static JObject Prefs(GameRun run)
        {
            string file = Path.Combine(run.DataDir, "PlayerPrefs.json");
            return File.Exists(file) ? JObject.Parse(File.ReadAllText(file)) : new JObject();
        }

        /// <summary>
        /// Each stored entry is an object whose "value" field holds the string; an absent key gives
        /// null, which the account-clearing test uses to see the token wiped.
        /// </summary>
        static string Pref(GameRun run, string key)
        {
            JToken t = Prefs(run)[key];
            return t == null ? null : (string)t["value"];
        }

        static int Count(GameRun run, string route)
        {
            lock (run.Server) return run.Server.Requests.Count(r => r == route);
        }

        // ---- settings and sound ----

        [Fact]
        public void SettingsSwitchTheMusicOffAndTheNextStartKeepsItOff()
        {
            // The second Play is a new process, so the switch it shows can come only from the
            // value the first run saved.
            using (var run = new GameRun())
            {
                string first = run.Play("tick 10", OpenSetting, "tree " + Setting,
                    "click " + Setting + "/control/Music/sound/Button", "tick 10", "tree " + Setting, "quit");
                // both switches start on; the music switch turns off, the sound effects stay on
                Assert.Matches("sound\\n\\s+Button \\[button\\]\\n\\s+on\\n", first);
                // The saved value lists music then effects, 1 for on and 0 for off, so music off
                // with effects on is "0,1"; the next test's "1,0" and "1,1" follow the same order.
                Assert.Equal("0,1", Pref(run, SoundSetKey));

                // The tree is printed before any click, so what it shows comes from the saved
                // value and not from this run.
                string second = run.Play("tick 10", OpenSetting, "tree " + Setting, "quit");
                Assert.Matches("sound\\n\\s+Button \\[button\\]\\n\\s+off\\n", second);
                // The effect switch is checked on its own to show that turning the music off left
                // it alone.
                Assert.Matches("effect\\n\\s+Button \\[button\\]\\n\\s+on\\n", second);
            }
        }

        [Fact]
        public void TheSoundEffectSwitchIsKeptApartFromTheMusicAndTurnsBackOn()
        {
            using (var run = new GameRun())
            {
                // Each run starts from the previous run's save, so the same click toggles effects
                // off and then back on: "1,0", then "1,1".
                run.Play("tick 10", OpenSetting, "click " + Setting + "/control/Music/effect/Button", "tick 10", "quit");
                Assert.Equal("1,0", Pref(run, SoundSetKey));
                run.Play("tick 10", OpenSetting, "click " + Setting + "/control/Music/effect/Button", "tick 10", "quit");
                Assert.Equal("1,1", Pref(run, SoundSetKey));
            }
        }

        // ---- account ----

        [Fact]
        public void BindingTheAccountFromTheSettingsMarksItBoundOnTheServerAndForLaterStarts()
        {
            using (var run = new GameRun())
            {
                // The account tree is printed before and after the click, so this one output holds
                // both the unbound button text and the disabled bound one.
                string first = run.Play("tick 10", OpenSetting, "tree " + Setting + "/control/Account",
                    "click " + Setting + "/control/Account/Button", "tick 10", "tree " + Setting + "/control/Account", "quit");
                Assert.Matches("Button \\[button\\]\\n\\s+Text \"绑定账号\"", first);
                Assert.True(run.Server.State.AccountBanding);
                // the account bound is the one the Google sign-in gave, kept for the next logins
                Assert.StartsWith("google-", run.Server.State.Account);
                Assert.Equal(run.Server.State.Account, Pref(run, UserIdKey));
                Assert.Equal(1, Count(run, "user/account_banding"));
                Assert.Matches("Button \\[button disabled\\]\\n\\s+Text \"已绑定\"", first);

                // the server's answer at the next start says the account is bound: nothing more to bind
                string second = run.Play("tick 10", OpenSetting, "tree " + Setting + "/control/Account", "quit");
                // This run makes no bind request, so the disabled button comes from what the
                // server answers at start.
                Assert.Matches("Button \\[button disabled\\]\\n\\s+Text \"已绑定\"", second);
            }
        }

        [Fact]
        public void LoggingInWhereTheBoundAccountsCampIsOnAnotherDeviceShowsBothCampsAndKeepingLocalStays()
        {
            const string Select = "UIRoot/Message/UISelectAccount";
            using (var run = new GameRun())
            {
                // The first run binds the account; the server record is then rewritten so the camp
                // seems to live on another phone.
                run.Play("tick 10", OpenSetting, "click " + Setting + "/control/Account/Button", "tick 10", "quit");
                // Kept so the end of the test can check that the server's device id is set back to
                // this one.
                string device = run.Server.State.FacilityId;
                // the account's camp was last on another phone, and this one logs in again (its token gone)
                run.Server.State.FacilityId = "OtherPhone";
                // CampSave(1, 4321) gives the other phone a level-1 camp with 4321 coins, which
                // the choice must show as its second entry beside this camp's 2000.
                run.Server.State.MapData = GameRun.CampSave(1, 4321);
                run.Server.State.Increase = "120";
                // The file is written back with every other saved value kept, such as the user id
                // from binding; only the token is removed.
                JObject prefs = Prefs(run);
                prefs.Remove(AuthorizationKey);
                File.WriteAllText(Path.Combine(run.DataDir, "PlayerPrefs.json"), prefs.ToString());
                // wait 2 lets the login answer arrive before the choice is printed; getBtn1 takes
                // the first entry, the local camp.
                string output = run.Play("tick 10", "wait 2", "tree " + Select + "/message",
                    "click " + Select + "/getBtn1", "tick 10", "tree UIRoot/Message", "quit");
                // this camp (read from the loaded camp) beside the other device's (from the login's user info)
                Assert.Matches("^message\\n  0\\n\\s+people\\n\\s+numTxt \"6\"\\n(.*\\n)*?\\s+money\\n\\s+numTxt \"2000\"\\n(.*\\n)*?  1\\n(.*\\n)*?\\s+money\\n\\s+numTxt \"4321\"\\n\\s+increase\\n\\s+numTxt \"120\"", output);
                // keeping this camp tells the server to drop the other device, and the choice is gone
                Assert.Equal(device, run.Server.State.FacilityId);
                // Only the last Message tree, printed after the choice, is searched, because the
                // earlier tree of the choice itself contains that name.
                Assert.DoesNotContain("UISelectAccount", output.Substring(output.LastIndexOf("\nMessage")));
            }
        }

        [Fact]
        public void ACampKeptAliveFromOnePhoneIsOfferedOnAnotherAndTheCloudChoiceLoadsIt()
        {
            const string Select = "UIRoot/Message/UISelectAccount";
            // One GameRun plays two phones: the same server and data folder, with the prefs
            // swapped and GAME_DEVICE_ID changed before the second phone's run.
            using (var run = new GameRun())
            {
                // the first phone binds its account, and its keep-alive uploads the camp
                run.Play("tick 10", OpenSetting, "click " + Setting + "/control/Account/Button", "tick 10", "wait 3", "quit");
                // A copy taken right after binding, with its token removed, becomes the second
                // phone's older save once the first phone's camp changes.
                JObject secondPhone = Prefs(run);
                secondPhone.Remove(AuthorizationKey);
                // the first phone plays on: its camp's coins change and the next keep-alive (each 120 s) uploads them
                BaseTests.EditCamp(run, m => m["attribute"]["resources"] = 4321.0);
                run.Play("tick 10", "wait 125", "quit");
                Assert.Contains("\"resources\":4321.0", run.Server.State.MapData);

                // the second phone, the same account with a copy of the older save, is offered the uploaded camp and takes it
                File.WriteAllText(Path.Combine(run.DataDir, "PlayerPrefs.json"), secondPhone.ToString());
                // The new device id makes this run arrive as a different phone holding the same
                // bound account.
                run.Settings["GAME_DEVICE_ID"] = "second-phone";
                // getBtn2 takes the second, uploaded camp; tick 30 gives the load time to finish
                // before quitting, so the next run starts from it.
                string choice = run.Play("tick 10", "wait 2", "tree " + Select + "/message", "click " + Select + "/getBtn2", "tick 30", "quit");
                Assert.Matches("  1\\n\\s+people\\n\\s+numTxt \"6\"\\n\\s+checkpoint\\n\\s+numTxt \"1\"\\n\\s+diamond\\n\\s+numTxt \"500\"\\n\\s+money\\n\\s+numTxt \"4321\"", choice);
                // A third run checks that the choice lasted: 4321 coins are shown as "4,321", and
                // the camp's people as "6/10".
                string main = run.Play("tick 10", "wait 2", "tree UIRoot/Back/UIMain/Main/Top", "quit");
                Assert.Contains("moneyText \"4,321\"", main);
                Assert.Contains("CampPeopleText \"6/10\"", main);
            }
        }

        // ---- head ----

        [Fact]
        public void SettingsShowTheServersNicknameAndTheHeadPicture()
        {
            using (var run = new GameRun())
            {
                // Set before Play, so the name is already in place when the player first asks the
                // server.
                run.Server.State.Nickname = "Ada";
                string output = run.Play("tick 10", OpenSetting, "tree " + Setting + "/control/HeadFrame", "quit");
                Assert.Contains("UserName \"Ada\"", output);
                Assert.Contains("HeadImage [sprite=head]", output);
            }
        }

        const string Head = "UIRoot/Message/UIHead/background/HeadPanel";
        const string NameField = Head + "/CurrentHead/InputField";

        [Fact]
        public void ANameTypedOnTheHeadScreenIsSentToTheServerAndShownInTheSettings()
        {
            using (var run = new GameRun())
            {
                // The settings button opens the head screen; the head screen's own
                // ChangeHeadButton sends the typed name.
                string output = run.Play("tick 10", OpenSetting, "click " + Setting + "/ChangeHeadButton", "tick 2",
                    "type " + NameField + " Bob", "click " + Head + "/ChangeHeadButton", "tick 10",
                    "tree " + Setting + "/control/HeadFrame", "quit");
                // the first change is free (the server's count of changes was 0)
                Assert.Equal("Bob", run.Server.State.Nickname);
                // Diamonds stay at 500 and the change count goes from 0 to 1, so the first rename
                // costs nothing.
                Assert.Equal(500, run.Server.State.Diamond);
                Assert.Equal(1, run.Server.State.UpNickNameCount);
                Assert.Contains("UserName \"Bob\"", output);
            }
        }

        [Fact]
        public void AfterTheFreeChangeANewNameCosts20DiamondsAndIsNotAskedWithFewer()
        {
            // The same script is used twice; the send button's tree is printed before the click to
            // capture its cost text, held diamonds over the price.
            string[] rename = { "tick 10", OpenSetting, "click " + Setting + "/ChangeHeadButton", "tick 2",
                "type " + NameField + " Bob", "tree " + Head + "/ChangeHeadButton", "click " + Head + "/ChangeHeadButton", "tick 10", "quit" };
            using (var run = new GameRun())
            {
                // A count of 1 marks the free change as used, so this rename costs 20 and 500
                // diamonds become 480.
                run.Server.State.UpNickNameCount = 1;
                string output = run.Play(rename);
                Assert.Contains("Txt2 \"500/20\"", output);
                Assert.Equal("Bob", run.Server.State.Nickname);
                Assert.Equal(480, run.Server.State.Diamond);
            }
            using (var run = new GameRun())
            {
                run.Server.State.UpNickNameCount = 1;
                // With 19 diamonds, one short of 20, the player must not send the request: no
                // update_nickname route is recorded and the name is unchanged.
                run.Server.State.Diamond = 19;
                string output = run.Play(rename);
                Assert.Contains("Txt2 \"19/20\"", output);
                Assert.Equal(0, Count(run, "activity/update_nickname"));
                Assert.NotEqual("Bob", run.Server.State.Nickname);
            }
        }

        [Fact]
        public void TheFreeFirstChangeIsMadeWithFewerThan20Diamonds()
        {
            using (var run = new GameRun())
            {
                // With the count still at 0 the free rename goes through even on 19 diamonds, and
                // all 19 remain.
                run.Server.State.Diamond = 19;
                string output = run.Play("tick 10", OpenSetting, "click " + Setting + "/ChangeHeadButton", "tick 2",
                    "type " + NameField + " Bob", "click " + Head + "/ChangeHeadButton", "tick 10",
                    "tree " + Setting + "/control/HeadFrame", "quit");
                Assert.Equal("Bob", run.Server.State.Nickname);
                Assert.Equal(19, run.Server.State.Diamond);
                Assert.Contains("UserName \"Bob\"", output);
            }
        }

        [Fact]
        public void TheCardHelpShowsItsTextAndStaysMarkedReadAtTheNextStart()
        {
            using (var run = new GameRun())
            {
                run.Server.State.CheckpointId = 6;
                // A prefix shared by both runs; it ends by printing the title, whose tip button
                // shows the red mark only while that help is unread.
                string[] open = { "tick 10", "click UIRoot/Message/UIMain2/Main/Bottom/selectButton/CardBtn", "tick 5",
                    "click UIRoot/Back/UICard/MainTab/exchangeBtn", "tick 5", "tree UIRoot/Back/UICard/ExchangeTab/Title" };
                string first = run.Play(open.Concat(new[] { "click UIRoot/Back/UICard/ExchangeTab/Title/tipBtn", "tick 2", "tree UIRoot/Back/UIHelp",
                    "click UIRoot/Back/UIHelp/TipBag/TextTab/Title/exitBtn", "tick 2", "tree UIRoot/Back/UIHelp", "quit" }).ToArray());
                Assert.Matches("tipBtn \\[button\\]\\n\\s+red\\n", first);
                Assert.Matches("TextTab\\n\\s+Main\\n\\s+text1 \"文本8375\"", first);
                // the exit closes the help
                Assert.Single(Regex.Matches(first, "\n\\s+TextTab\n"));
                // This run only opens the screen, so a missing red mark proves the first run saved
                // the help as read.
                string second = run.Play(open.Concat(new[] { "quit" }).ToArray());
                Assert.DoesNotMatch("tipBtn \\[button\\]\\n\\s+red\\n", second);
            }
        }

        // ---- rating prompt ----
        const string Comment = "UIRoot/Message/UIComment";
        const string Draw = "click UIRoot/Back/UIShop/MainTab/Scroll View/Viewport/Content/giftBag/bag/giftObjOne/back/OnceLuckyDraw/Button";
        const string Continue = "click UIRoot/Message/UICardDisplay/CardDisplay/conttinueButton";
        /// <summary>
        /// One draw followed by its closing: wait 7 s for the shown card, then press continue
        /// twice.
        /// </summary>
        static readonly string[] DrawAndClose = { Draw, "tick 10", "wait 7", Continue, "tick 5", Continue, "tick 5" };

        [Fact]
        public void AnEpicCardDrawnInTheShopAsksForARatingOnceAndTheRatingIsKept()
        {
            using (var run = new GameRun())
            {
                run.Server.State.CheckpointId = 10;
                // The test relies on these weights to make every draw land on the last kind, so
                // both draws are epic.
                run.Server.DrawWeights = new[] { 0, 0, 1 };
                // Draw once, answer the prompt with star 4, then draw again and print the message
                // layer to see whether the prompt comes back.
                var cmds = new[] { "tick 10", "click UIRoot/Message/UIMain2/Main/Bottom/selectButton/ShopBtn", "tick 5" }.Concat(DrawAndClose)
                    .Concat(new[] { "tree " + Comment, "click " + Comment + "/MainTab/Main/stars/4", "tick 2", "tree " + Comment + "/MainTab/Main/stars", "wait 2", "tree UIRoot/Message" })
                    .Concat(DrawAndClose).Concat(new[] { "tree UIRoot/Message", "quit" });
                string output = run.Play(cmds.ToArray());
                // Two extract requests show that both draws reached the server.
                Assert.Equal(2, Count(run, "t_card/extract"));
                Assert.Matches("(^|\n)UIComment\n  MainTab\n    Main\n(.*\n)*?\\s+closeBtn \\[button\\]", output);
                // four stars taken: the first four light up, the rating is kept with the camp and the prompt closes
                Assert.Matches("\nstars\n(  [1-4] \\[button\\]\n    on\n){4}  5 \\[button\\]\n(?!    on)", output);
                // The rating sits inside a JSON string stored as one pref value, which is why the
                // search uses escaped quotes.
                Assert.Contains("\\\"hascomment\\\":1", File.ReadAllText(Path.Combine(run.DataDir, "PlayerPrefs.json")));
                // closed, and the second epic draw does not ask again: the prompt was already shown for draws ("uicard")
                Assert.DoesNotContain("\n  UIComment\n", output);
            }
        }

        // ---- network errors ----

        [Fact]
        public void WhenTheServerDoesNotAnswerTheGameRetriesAndLogsInOnceItAnswers()
        {
            using (var run = new GameRun())
            {
                run.Server.Unanswered = 2;
                string output = run.Play("tick 10", "wait 3", "tick 10", "wait 3", "tick 10", "tree UIRoot", "quit");
                Assert.Equal(3, Count(run, "user/login"));
                Assert.Contains("UIMain", output);
                Assert.DoesNotContain("UINetError", output);
                // The diamond count shown must equal the server's, so the answer of the late login
                // was applied.
                Assert.Matches("DiamondBag\\s+value \"" + run.Server.State.Diamond + "\"", output);
            }
        }

        [Fact]
        public void AfterThreeFailedRetriesTheErrorStaysUntilThePlayerAsksToReconnect()
        {
            using (var run = new GameRun())
            {
                // Four unanswered requests cover the first call and its three retries; the fifth
                // login, sent after confirm, is answered, making five.
                run.Server.Unanswered = 4;
                string output = run.Play("tick 10", "wait 10", "tree UIRoot/Net", "click UIRoot/Net/UINetError/control/content/confirmBtn",
                    "tree UIRoot/Net", "wait 3", "tick 10", "tree UIRoot", "quit");
                // the first call and three automatic retries go unanswered; the error names the request and waits for the player
                Assert.Matches("^Net\n  UINetError\n(.*\n)*?\\s+errorT \"[^\"]*00002_0(.*\n)*?\\s+confirmBtn \\[button\\]", output);
                // asking to reconnect shows the waiting screen with its animation, then the call reaches the server
                Assert.Matches("\nNet\n  UINet\n    anim\nUIRoot\n", output);
                Assert.Equal(5, Count(run, "user/login"));
                // The search starts at the first whole UIRoot tree, printed after the reconnect,
                // so the main screen must appear only then.
                Assert.Contains("UIMain", output.Substring(output.IndexOf("UIRoot\n")));
            }
        }

        // ---- the test panel ----

        [Fact]
        public void TheTestPanelOpensWithItsShortcutsAndAddsResources()
        {
            using (var run = new GameRun())
            {
                // GAME_TEST reaches the player process as an environment variable and turns the
                // panel on.
                run.Settings["GAME_TEST"] = "1";
                // The money bag is printed before and after the panel's money button, giving
                // "2,000" and then "10.00M".
                string output = run.Play("tick 10", "tree UIRoot/Back/UIMain/Main/Top/moneyBag", "click UIRoot/Net/UITest/testBtu",
                    "tree UIRoot/Net/UITest/allBg", "click UIRoot/Net/UITest/allBg/moneyBtu", "tick 2",
                    "tree UIRoot/Back/UIMain/Main/Top/moneyBag", "quit");
                Assert.Contains("moneyText \"2,000\"", output);
                Assert.Contains("campInfo \"清洁度1000", output);
                Assert.Contains("moneyText \"10.00M\"", output);
            }
        }

        [Fact]
        public void TheTestPanelGivesTheTypedItemsTheTypedCount()
        {
            const string Prop = "UIRoot/Net/UITest/allBg/propBtn";
            using (var run = new GameRun())
            {
                run.Settings["GAME_TEST"] = "1";
                // Types "1,2" as item ids into the first field and 3 as the count into the second;
                // that field's name holds a space, so it is quoted to stay one argument.
                run.Play("tick 10", "click UIRoot/Net/UITest/testBtu", "type " + Prop + "/InputField 1,2",
                    "type \"" + Prop + "/InputField (1)\" 3", "click " + Prop, "tick 2", "quit");
                // The items are inside one pref value that holds JSON; it is found by its content
                // rather than its key, then parsed again.
                string saved = Prefs(run).Properties().Select(p => (string)p.Value["value"] ?? "").First(v => v.Contains("functionalPropObjs"));
                // The first two entries, items 1 and 2, both get 3 and the third stays at 0.
                Assert.Equal(new[] { 3, 3, 0 }, JObject.Parse(saved)["functionalPropObjs"].Take(3).Select(i => (int)i["num"]));
            }
        }

        [Fact]
        public void WithoutTheTestSettingThereIsNoTestPanel()
        {
            using (var run = new GameRun())
            {
                string output = run.Play("tick 10", "tree UIRoot/Net", "quit");
                Assert.DoesNotContain("UITest", output);
            }
        }

        [Fact]
        public void TheTestPanelPausesTheGameClock()
        {
            using (var run = new GameRun())
            {
                run.Settings["GAME_TEST"] = "1";
                string output = run.Play("tick 10", "click UIRoot/Net/UITest/pauseBtu", "tree UIRoot/Back/UIMain/Main/Top/TimeBag",
                    "wait 20", "tree UIRoot/Back/UIMain/Main/Top/TimeBag", "tree UIRoot/Net/UITest/pauseBtu",
                    "click UIRoot/Net/UITest/pauseBtu", "wait 20", "tree UIRoot/Back/UIMain/Main/Top/TimeBag", "quit");
                // Three time readings: paused before the wait, still paused 20 s later, and 20 s
                // after unpausing; only the last may differ.
                var times = Regex.Matches(output, "time \"([0-9:]+)\"").Select(m => m.Groups[1].Value).ToList();
                Assert.Equal(3, times.Count);
                Assert.Equal(times[0], times[1]);
                Assert.NotEqual(times[1], times[2]);
                Assert.Contains("Text \"运行\"", output);
            }
        }

        [Fact]
        public void ClearingTheAccountFromTheTestPanelAsksTheServerWipesLocalDataAndQuits()
        {
            using (var run = new GameRun())
            {
                run.Settings["GAME_TEST"] = "1";
                // Two ticks after the clear give the server call and the quit time to happen
                // before the script's own quit.
                string output = run.Play("tick 10", "wait 2", "click UIRoot/Net/UITest/testBtu", "click UIRoot/Net/UITest/allBg/clearBtu", "tick 10", "tick 10", "quit");
                Assert.Equal(1, Count(run, "user/cancellation"));
                Assert.Contains("application quit", output);
                // The token key is gone from the saved file once the local data is wiped.
                Assert.Null(Pref(run, AuthorizationKey));
            }
        }
    }
}

namespace Game.Tests
{
    /// <summary>In-process: a room's help (reached from a room's title, which the rooms of the camp's own routes lack) and a
    /// zombie's page of the handbook.</summary>
    [Xunit.Collection("InProcess")]
    public class HelpPageTests
    {
        /// <summary>
        /// The shared in-process game; this class must leave it as it found it, since other classes
        /// in the collection reuse it.
        /// </summary>
        readonly InProcessGame camp;
        public HelpPageTests(InProcessGame camp) { this.camp = camp; }

        [Xunit.Fact]
        public void ARoomsHelpFillsARowAnAttributeAndAZombiesPageLightsItsBarsOnALogScale()
        {
            // The help opens for room 4, which is why the tree path runs through TipBag/4.
            UIManager.Show<UIHelp>(4);
            camp.Host.Execute("tick 2");
            // Each tree is read and its screen hidden again before any assert, so a failing check
            // still leaves the shared game without open screens.
            string help = camp.Host.Tree("UIRoot/Back/UIHelp/TipBag/4/IconHelp/Viewport/Content/RoomContent/bag");
            UIManager.Hide<UIHelp>();
            UIManager.Show<UIMainDrawingGuide>(2, -1);
            camp.Host.Execute("tick 2");
            string bars = camp.Host.Tree("UIRoot/Back/UIMainDrawingGuide/ZombieDetailTab/attr");
            UIManager.Hide<UIMainDrawingGuide>();
            // room 4's two attributes (Help 4: health, food) fill the first two of its rows, the others are hidden
            Assert.Equal("bag\n  0 \"健康\"\n    icon [sprite=1]\n  1 \"饱食\"\n    icon [sprite=2]", help.Trim());
            // zombie 2 (HP 80, speed 2.5, attack 8) against the scales' ends (HP 150-7300, speed 0.4-3.5, attack 4-30): 1, 6 and 3 of 7 cells
            Assert.Matches("hp\\s+value\\s+0\\s+name(.|\\n)*vel\\s+value\\s+0\\s+1\\s+2\\s+3\\s+4\\s+5\\s+name(.|\\n)*str\\s+value\\s+0\\s+1\\s+2\\s+name", bars);
        }
    }
}
