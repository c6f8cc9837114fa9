/*
 * Drives the game through GameRun scripts of ticks, clicks and tree dumps. Between runs it
 * rewrites the saved PlayerPrefs.json under the run's data directory to set up task and backpack
 * states. It then checks the printed UI trees, run.Server's requests and state, and the saved
 * prefs. Each script ends with quit, so a second Play on the same run starts the game again from
 * the edited or saved data. CraftingSlotTests instead moves craft start times back in the shared
 * in-process game and restores the saved prop data afterwards.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>Main tasks by chapter and their rewards (UITask, TaskProp); backpack and crafting (UIbackpack, UIFunctionalprop, FunctionalPropManager).</summary>
    public class TaskTests
    {
        /// <summary>
        /// The task button on the main screen; UITask is the path of the task screen it opens, used
        /// both for tree dumps and for clicks on its items.
        /// </summary>
        const string TaskBtn = "click UIRoot/Back/UIMain/Main/Bottom/TaskParent/Task";
        const string UITask = "UIRoot/Message/UITask";

        /// <summary>Changes the saved PlayerPrefs value whose text starts with (or contains) the marker.</summary>
        static void EditPref(GameRun run, string marker, Func<string, string> change)
        {
            // Reads the whole file and writes it all back, so it is called only after a Play that
            // ended with quit; the next Play then loads the edited value.
            string file = Path.Combine(run.DataDir, "PlayerPrefs.json");
            var prefs = JObject.Parse(File.ReadAllText(file));
            // Takes the first property whose "value" string holds the marker, treating a missing
            // value as empty; First throws if none matches, which fails the test.
            var entry = prefs.Properties().Select(p => p.Value).First(v => ((string)v["value"] ?? "").Contains(marker));
            entry["value"] = change((string)entry["value"]);
            File.WriteAllText(file, prefs.ToString());
        }

        /// <summary>
        /// Reads the file again on each call, so it sees what the last run saved; like EditPref it
        /// throws if no value holds the marker.
        /// </summary>
        static string Pref(GameRun run, string marker)
        {
            var prefs = JObject.Parse(File.ReadAllText(Path.Combine(run.DataDir, "PlayerPrefs.json")));
            return prefs.Properties().Select(p => (string)p.Value["value"] ?? "").First(v => v.Contains(marker));
        }

        /// <summary>
        /// Reads the first moneyText in the tree and strips thousands separators, so "1,250" gives
        /// 1250; with no match the group is empty and int.Parse throws.
        /// </summary>
        static int Money(string tree)
        {
            return int.Parse(Regex.Match(tree, "moneyText \"([0-9,]+)\"").Groups[1].Value.Replace(",", ""));
        }

        [Fact]
        public void TheTaskScreenShowsTheFirstChapterWithItsTasksAndProgress()
        {
            using (var run = new GameRun())
            {
                // The first ticks let the main screen appear before the click, and the later ticks
                // let the task screen build before its tree is printed.
                string tree = run.Play("tick 10", TaskBtn, "tick 10", "tree " + UITask, "quit");
                // 引导关闭: 引导章节已完成, 第1章的前三个任务
                Assert.Contains("Text \"第1章\"", tree);
                Assert.Contains("Text \"0/4\"", tree);
                // A line holding only an id at this indentation is a task item named by its id, so
                // tasks 3 and 5 are listed and 6 is not.
                Assert.Matches("\\n    3\\n", tree);
                Assert.Matches("\\n    5\\n", tree);
                Assert.DoesNotMatch("\\n    6\\n", tree);
                // rooms 2 and 3 start with facility levels 1 + 1 of 6
                Assert.Contains("Text \"2/6\"", tree);
                // The saved task data records chapter 1.
                Assert.Contains("\"taskChapter\":1", Pref(run, "\"taskChapter\""));
            }
        }

        [Fact]
        public void ClaimingACompletedTaskPaysItsCoinsAndStaysClaimedAfterARestart()
        {
            using (var run = new GameRun())
            {
                // The first run creates the save, so EditPref has an entry to change.
                run.Play("tick 10", "quit");
                // task 3 already claimed; 6 of the 6 people for task 6 were counted before
                EditPref(run, "\"taskChapter\"", v => v.Replace("\"haveTask\":\"\"", "\"haveTask\":\",3\"").Replace("\"taskJson\":\"\"", "\"taskJson\":\"6,6;\""));
                // The tree is dumped before and after the claim; wait 1 gives the claim time to be
                // applied.
                string before = run.Play("tick 10", TaskBtn, "tick 10", "tree UIRoot", "click " + UITask + "/taskItem/6/getBtn", "wait 1", "tree UIRoot", "quit");
                // Each dump begins with the UIRoot header, so parts[0] is the output before the
                // first dump, parts[1] is the screen before the claim and parts[2] is the screen
                // after it.
                string[] parts = before.Split(new[] { "UIRoot\n  UICamera" }, StringSplitOptions.None);
                Assert.Contains("Text \"1/4\"", parts[1]);
                // Task 6 pays 200 coins, so for example 1000 before the claim becomes 1200 after
                // it.
                Assert.Equal(Money(parts[1]) + 200, Money(parts[2]));
                Assert.Contains("Text \"2/4\"", parts[2]);
                // The claimed id is appended to the saved haveTask list.
                Assert.Matches("\"haveTask\":\"[^\"]*,6\"", Pref(run, "\"taskChapter\""));

                // A fresh start from the saved prefs must still count two claimed tasks and leave
                // item 6 unlisted.
                string after = run.Play("tick 10", TaskBtn, "tick 10", "tree " + UITask, "quit");
                Assert.Contains("Text \"2/4\"", after);
                Assert.DoesNotMatch("\\n    6\\n", after);
            }
        }

        [Fact]
        public void ClaimingTheLastTaskOfAChapterPaysTheChapterRewardAndOpensTheNext()
        {
            using (var run = new GameRun())
            {
                run.Play("tick 10", "quit");
                // With 3, 4 and 5 already claimed, claiming 6 makes four of four, which completes
                // chapter 1.
                EditPref(run, "\"taskChapter\"", v => v.Replace("\"haveTask\":\"\"", "\"haveTask\":\",3,4,5\"").Replace("\"taskJson\":\"\"", "\"taskJson\":\"6,6;\""));
                // The diamond count is read before the run so that the 40-diamond reward can be
                // measured.
                int diamond = run.Server.State.Diamond;
                string tree = run.Play("tick 10", TaskBtn, "tick 10", "click " + UITask + "/taskItem/6/getBtn", "wait 1", "tree " + UITask, "quit");
                // TaskChapter 1: 40 diamonds from the server
                Assert.Contains("task_chapter_receive", string.Join(",", run.Server.Requests));
                Assert.Equal(diamond + 40, run.Server.State.Diamond);
                // After the chapter reward, the screen shows chapter 2 and the save moves to it.
                Assert.Contains("Text \"第2章\"", tree);
                Assert.Contains("\"taskChapter\":2", Pref(run, "\"taskChapter\""));
            }
        }

        [Fact]
        public void ATasksGoButtonOpensTheScreenWhereItIsDone()
        {
            using (var run = new GameRun())
            {
                // Task 3's go button closes the task screen and opens the level screen.
                string tree = run.Play("tick 10", TaskBtn, "tick 10", "click " + UITask + "/taskItem/3/jumpBtn", "tick 5", "tree UIRoot", "quit");
                Assert.Contains("UILevel", tree);
                Assert.DoesNotContain("UITask", tree);
            }
        }

        [Fact]
        public void CraftingTakesItsItemsFromTheBackpackAndIsRefusedWithoutEnough()
        {
            using (var run = new GameRun())
            {
                // The first run creates the backpack save edited below.
                run.Play("tick 10", "quit");
                // four of item 1 (3 make one of item 2), one of item 3
                EditPref(run, "{\"functionalPropObjs\"", v =>
                {
                    // The saved value is itself JSON. Positions 0 and 2 of the list are set, and
                    // the result is written back as a single compact string.
                    var o = JObject.Parse(v);
                    o["functionalPropObjs"][0]["num"] = 4;
                    o["functionalPropObjs"][2]["num"] = 1;
                    return o.ToString(Newtonsoft.Json.Formatting.None);
                });
                const string bag = "UIRoot/Back/UIFunctionalprop/MainTab/Main/PropBag";
                // Opens the backpack, dumps it, and opens crafting from the details' make button.
                // It then confirms one craft and dumps the bag, and finally selects bag entry 3
                // and dumps the bag again.
                string output = run.Play("tick 10", "click UIRoot/Back/UIMain/Main/Bottom/Knapsack", "tick 3", "tree UIRoot/Back/UIbackpack",
                    "click UIRoot/Back/UIbackpack/MainTab/main/details/makeButton", "tick 3",
                    "click " + bag + "/ensureBtn", "tick 30", "tree " + bag,
                    "click " + bag + "/Scroll View/Viewport/Content/3", "tick 3", "tree " + bag, "quit");
                // The bag dumps start with a PropBag line, so trees[0] holds the backpack dump,
                // trees[1] the bag after crafting and trees[2] the bag after selecting entry 3.
                string[] trees = output.Split(new[] { "\nPropBag\n" }, StringSplitOptions.None);
                // the backpack lists what the player has, rarest first, then the coupons
                Assert.Matches("0 \\[sprite=bg_common_frame_03\\] \\[button\\]\\s+icon \\[sprite=1\\]\\s+numberBg\\s+number \"4\"", trees[0]);
                Assert.Matches("1 \\[sprite=bg_common_frame_03\\] \\[button\\]\\s+icon \\[sprite=3\\]\\s+numberBg\\s+number \"1\"", trees[0]);
                // crafting took three, leaving one: not enough for another
                Assert.Matches("1 \\[button\\]\\s+id \"1\"\\s+icon \\[sprite=1\\]\\s+num \"1\"", trees[1]);
                Assert.Contains("ensureBtn [button disabled]", trees[1]);
                // The button stays disabled after another entry is selected.
                Assert.Contains("ensureBtn [button disabled]", trees[2]);
                // The saved count is 4 − 3 = 1 left, with one crafted in mergeNum.
                var saved = JObject.Parse(Pref(run, "{\"functionalPropObjs\""))["functionalPropObjs"][0];
                Assert.Equal(1, (int)saved["num"]);
                Assert.Equal(1, (int)saved["mergeNum"]);
            }
        }
    }

    /// <summary>
    /// The crafting screen (UIMake): two slots of an hour each (FunctionalProp MergeTime). In process, as the hour must pass
    /// with the screen open: at a start the main screen's own count (FunctionalPropManager.Get_MergeRestTime) completes an older craft.
    /// </summary>
    [Collection("InProcess")]
    public class CraftingSlotTests
    {
        /// <summary>
        /// The shared in-process game from the InProcess collection; its Host runs the same
        /// commands in the live game. State carries over between tests, which is why the finally
        /// block restores it.
        /// </summary>
        readonly InProcessGame camp;
        public CraftingSlotTests(InProcessGame camp) { this.camp = camp; }

        [Fact]
        public void CraftingAgainInACollectedSlotTakesItsHourAndTheOtherSlotRunsOn()
        {
            const string Make = "UIRoot/Back/UIMake", Slots = Make + "/MainTab/main/details";
            // Clicks the merge button of item entry 3 and then confirms it; Concat runs this twice
            // so both slots take the item.
            string[] craft = { "click " + Make + "/MainTab/Scroll View/Viewport/Content/3/mergeBtn", "click " + Make + "/EnsureTab/board/back/ensureBtn" };
            // The save is read first so that the finally block can put it back.
            string saved = ReadWrite.Inst.FunctionalPropsData.Read();
            try
            {
                FunctionalPropManager.Inst.Add_Prop(3, 9);
                camp.Host.Execute("click UIRoot/Back/UIMain/Main/Bottom/Make");
                foreach (string c in craft.Concat(craft)) camp.Host.Execute(c);
                // the same item crafts in both slots; then an hour passes on the first, half an hour on the second
                FunctionalPropObj item = FunctionalPropManager.Inst.functionalProps[3];
                // The start times are moved back in memory only: slot 1 a full hour, so it is
                // done, and slot 2 half an hour.
                item.mergeStartTime = DateTime.Now.AddHours(-1).ToString();
                item.mergeStartTime2 = DateTime.Now.AddMinutes(-30).ToString();
                camp.Host.Execute("tick 2");
                Assert.Contains("over [button]", camp.Host.Tree(Slots + "/merge1"));
                // Collecting slot 1's result frees it for the next craft.
                camp.Host.Execute("click " + Slots + "/merge1/result/over");
                foreach (string c in craft) camp.Host.Execute(c);
                // The ranges allow for seconds passing: the new craft in slot 1 shows a full hour,
                // while slot 2 keeps its remaining 30 minutes rather than restarting.
                Assert.Matches("time \"(59:5\\d|60:00)\"", camp.Host.Tree(Slots + "/merge1"));
                Assert.Matches("time \"(29:5\\d|30:00)\"", camp.Host.Tree(Slots + "/merge2"));
            }
            finally
            {
                // Closes the screen and writes the saved data back before Start reloads the
                // manager from it.
                camp.Host.Execute("click " + Make + "/Back");
                ReadWrite.Inst.FunctionalPropsData.Write(saved);
                FunctionalPropManager.Inst.Start();
            }
        }
    }
}
