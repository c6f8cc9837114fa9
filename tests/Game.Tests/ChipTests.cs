using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using GameServer;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>Chips — equip one on a tower (UIRoom's chip tab), upgrade it with copies (UIChipory, ChipProp, t_chip/up_level), its skills shown.</summary>
    public class ChipTests
    {
        const string Room = "UIRoot/Back/UIRoom";
        const string ChipTab = Room + "/ChipObjTab";
        const string Chipory = "UIRoot/Back/UIChipory/MainTab/Main";
        const string Strengthen = "click " + Chipory + "/curChip/strengthenBtn";

        /// <summary>
        /// A player who has got on (checkpoint 6, the base built at level 1, as CardTests sets it up), holding the given
        /// copies of the starting chip (the one in use counts among them).
        /// </summary>
        internal static PlayerState GotOn(GameRun run, int chipCopies = 1)
        {
            var s = run.Server.State;
            s.CheckpointId = 6;
            s.MapData = GameRun.CampSave(1);
            // Single throws unless the save holds exactly one chip with Id 1. Num counts every
            // copy, the one in use included, so 1 means no spare copies.
            s.Chips.Single(c => c.Id == 1).Num = chipCopies;
            return s;
        }

        /// <summary>The main task "go" button of task 4 (tower levels) opens the left tower's room; its built tower's chip tab.</summary>
        static readonly string[] ToChipTab =
        {
            "tick 10", "click UIRoot/Back/UIMain/Main/Bottom/TaskParent/Task", "tick 10", "click UIRoot/Message/UITask/taskItem/4/jumpBtn", "tick 5",
            "click " + Room + "/RoomBag/2/RoomContent/Viewport/bag/roomContentBtn0", "tick 2", "click " + Room + "/RoomBag/2/Main/FacTab/chipBtn", "tick 2",
        };

        const string Load = "click " + ChipTab + "/RoomContent/bag/Scroll View/Viewport/Content/1/loadBtn";

        /// <summary>
        /// Every script first walks to the chip tab and ends with quit so that Play returns. Pass
        /// only the steps taken inside the tab.
        /// </summary>
        static string[] Cmds(params string[] cmds) { return ToChipTab.Concat(cmds).Concat(new[] { "quit" }).ToArray(); }

        /// <summary>The chips' binding the game saved (ChipProp's ChipDate).</summary>
        static JObject SavedChip(GameRun run, int id)
        {
            var prefs = JObject.Parse(File.ReadAllText(Path.Combine(run.DataDir, "PlayerPrefs.json")));
            // A pref without a "value" reads as an empty string, so Contains never meets null. The
            // first value naming chipObjectStrs is taken as the chips' binding.
            string v = prefs.Properties().Select(p => (string)p.Value["value"] ?? "").First(x => x.Contains("chipObjectStrs"));
            return (JObject)JObject.Parse(v)["chipObjectStrs"].Single(c => (int)c["chipid"] == id);
        }

        [Fact]
        public void AChipPutOnATowerAndUpgradedWithCopiesStaysSoAfterARestart()
        {
            using (var run = new GameRun())
            {
                // 101 copies are the one in use plus 100 spare, exactly the level 1 cost, so the
                // upgrade leaves Num at 1.
                var s = GotOn(run, chipCopies: 101);
                string output = run.Play(Cmds(Load, "tick 5", "tree " + ChipTab + "/Main",
                    "click " + ChipTab + "/Main/contentTitle/jump2chipory", "tick 5", Strengthen, "tick 5", "wait 1", "tree " + Chipory + "/curChip"));

                // on the tower: the tab shows it with its skill, and the game saved it on room 2's first tower
                Assert.Matches("attrName \"攻击芯片\"\\s+attrText1 \"攻击提升 <color=#6fff3d>5%</color>", output);
                Assert.Equal(2, (int)SavedChip(run, 1)["towerRoomId"]);
                Assert.Equal(0, (int)SavedChip(run, 1)["towerIndex"]);
                // the upgrade spent the 100 spare copies level 1 costs (TChipCost SSUp) on the server; the skill grew by its step
                Assert.Contains("t_chip/up_level", run.Server.Requests);
                Assert.Equal(2, s.Chips.Single(c => c.Id == 1).Level);
                Assert.Equal(1, s.Chips.Single(c => c.Id == 1).Num);
                Assert.Contains("lv \"Lv.2\"", output);
                Assert.Contains("des \"攻击提升 <color=#6fff3d>6%</color>\"", output);
                // After the upgrade no spare copies are left, against the next level's cost of
                // 200.
                Assert.Contains("value \"<color=#ff0013>0</color>/200\"", output);

                // A second Play on the same run is a restart: the saved prefs and the server state
                // carry over.
                string after = run.Play(Cmds("tree " + ChipTab + "/Main"));
                Assert.Matches("lvBg \\[sprite=bg_common_lvsubscript_03\\]\\s+lv \"2\"", after);
                Assert.Contains("attrName \"攻击芯片\"", after);
            }
        }

        [Fact]
        public void AnUpgradeWithFewerSpareCopiesThanItsCostIsNotAsked()
        {
            using (var run = new GameRun())
            {
                // 100 copies leave 99 spare, one short of the cost of 100.
                var s = GotOn(run, chipCopies: 100);
                string output = run.Play(Cmds("click " + ChipTab + "/Main/contentTitle/jump2chipory", "tick 5", Strengthen, "tick 5", "wait 1",
                    "tree " + Chipory + "/curChip"));

                // 99 spare copies (the one in use is not spare) for a cost of 100
                Assert.Contains("value \"<color=#ff0013>99</color>/100\"", output);
                Assert.Contains("strengthenBtn [button disabled]", output);
                Assert.Contains("lv \"Lv.1\"", output);
                Assert.DoesNotContain("t_chip/up_level", run.Server.Requests);
                Assert.Equal(1, s.Chips.Single(c => c.Id == 1).Level);
            }
        }

        [Fact]
        public void UnloadingTakesTheChipOffTheTowerAndBackIntoTheList()
        {
            using (var run = new GameRun())
            {
                GotOn(run);
                string output = run.Play(Cmds(Load, "tick 5", "tree " + ChipTab + "/RoomContent",
                    "click " + ChipTab + "/Main/unloadBtn", "tick 5", "tree " + ChipTab));

                // Only unindented lines that are exactly a root name split the text. parts[1] is
                // the RoomContent dump while the chip is loaded, parts[2] the whole tab after
                // unloading. Indented child lines never split it.
                var parts = Regex.Split(output, "^RoomContent$|^ChipObjTab$", RegexOptions.Multiline);
                // while it is on the tower the list leaves it out
                Assert.DoesNotContain("chipName", parts[1]);
                // unloaded: the tower holds none, the list offers it again, and the save has it on no tower
                Assert.Matches("null\\s+Text \"null\"", parts[2]);
                Assert.Contains("chipName \"攻击芯片\"", parts[2]);
                Assert.DoesNotContain("unloadBtn", parts[2]);
                Assert.Equal(0, (int)SavedChip(run, 1)["towerRoomId"]);
            }
        }
    }
}
