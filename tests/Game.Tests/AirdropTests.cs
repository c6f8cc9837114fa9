using System;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Airdrop boxes. The server keeps three box slots (t_chip points); from prosperity 7 the camp shows an airdrop
    /// point (UIEffectManager other2/airdrop: 0 a slot is free, 1 a box is unlocking with its time left, 2 a box is ready)
    /// that opens UIAirdrop. New boxes come with the explorers' car (QuestTeamRoom's garage) when it returns.
    /// </summary>
    public class AirdropTests
    {
        /// <summary>
        /// The point gets a child named after its state (0, 1 or 2), so the tests tree the point
        /// and click that child.
        /// </summary>
        const string Point = "UIEffectManager/other2/airdrop";

        /// <summary>A camp whose open rooms have every facility at level 3 (prosperity 9), served at the first login.</summary>
        static void BuiltUpCamp(GameRun run)
        {
            var rooms = new StringBuilder();
            // facilities of each room (Room.tsv RoomContent); rooms with an unlock price stay locked
            int[] counts = { 0, 5, 2, 2, 3, 3, 3, 1, 2, 1, 1, 1, 1, 1, 4, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 2, 4, 2, 2, 2, 2, 2, 2, 2, 2, 2, 4, 2, 2, 2, 2, 2, 2, 1, 1 };
            for (int id = 1; id <= 45; id++)
            {
                // Locked rooms keep their facilities at level 0 and their health at 0.
                bool open = id != 5 && id != 15 && !(id >= 19 && id <= 26) && !(id >= 30 && id <= 36) && !(id >= 38 && id <= 43);
                var levels = new StringBuilder();
                for (int i = 0; i < counts[id]; i++) levels.Append(i > 0 ? "," : "").Append(open ? 3 : 0);
                if (rooms.Length > 0) rooms.Append(',');
                rooms.Append("{\"id\":" + id + ",\"health\":" + (open ? "1000.0" : "0.0") + ",\"isUnlock\":" + (open ? "true" : "false")
                    + ",\"allContent_Level\":[" + levels + "],\"towerOn\":[]}");
            }
            // Must be set before the first Play, because the map is served at the first login.
            run.Server.State.MapData = "{\"map\":[{\"ID\":0,\"attribute\":{\"awardCoupon\":0,\"money\":500.0,\"curTime\":1200,\"morale\":50.0,\"health\":1000.0,"
                + "\"fitness\":800.0,\"feedDegree\":800.0,\"mood\":800.0,\"contact\":0.3,\"noise\":0.2,\"resources\":2000.0,\"zWaveProbability\":0.1,"
                + "\"mealsQueue\":\"start\",\"dogVitality\":\"1000,1000,1000,1000\",\"aiJson\":\";\"},\"facilities\":{\"rooms\":[" + rooms + "]}}]}";
        }

        /// <summary>The first start makes the account (its box slots empty); then slot 0 gets a box of type 1 in the given state.</summary>
        static void BoxOnTheServer(GameRun run, int status, long coolingSeconds = 0)
        {
            // The account and its box slots exist only after a first start, which is why
            // BuiltUpCamp goes before this call.
            run.Play("tick 30", "quit");
            var box = run.Server.State.Boxes[0];
            box.BoxType = 1;
            box.Status = status;
            // An absolute Unix time. With status 2 and no cooling, the end is simply now.
            box.CoolingEnd = DateTimeOffset.UtcNow.ToUnixTimeSeconds() + coolingSeconds;
        }

        [Fact]
        public void AReadyBoxShowsOnTheAirdropPointWhichOpensTheAirdropScreen()
        {
            using (var run = new GameRun())
            {
                BuiltUpCamp(run);
                BoxOnTheServer(run, 2);
                string output = run.Play("tick 30", "tree " + Point, "click " + Point + "/2", "tree UIRoot/Back/UIAirdrop/MainTab/Main", "quit");
                // the ready box takes the point over the two free slots
                Assert.Contains("airdrop\n  2 [button]\n", output.Replace("\r", ""));
                Assert.DoesNotContain("  0 [button]", output);
                Assert.Contains("getBtn [button]", output);
                Assert.Contains("chipBtn [button]", output);
                // the screen's three slots: the ready box to open, the two free slots waiting for a box
                Assert.Matches("boxes\\s+0\\s+boxObtain \\[button\\](\\s+\\S.*)*?\\s+1\\s+boxUnlock \\[button\\](\\s+\\S.*)*?\\s+2\\s+boxUnlock \\[button\\]", output);
            }
        }

        [Fact]
        public void AnUnlockingBoxShowsItsTimeLeftOnThePoint()
        {
            using (var run = new GameRun())
            {
                BuiltUpCamp(run);
                BoxOnTheServer(run, 1, 3600);
                string output = run.Play("tick 30", "tree " + Point, "quit");
                Assert.Contains("  1\n", output.Replace("\r", ""));
                // an hour less the seconds since the server set it (box type 1 unlocks in 600 s: the slider is full past its length)
                Assert.Matches(new Regex("Text \"59:[0-5]\\d\""), output);
            }
        }

        [Fact]
        public void BelowProsperitySevenTheCampHasNoAirdropPoint()
        {
            using (var run = new GameRun())
            {
                // a new camp has prosperity 4
                BoxOnTheServer(run, 2);
                string output = run.Play("tick 30", "tree UIRoot/Back/UIMain/Main/Top/construction", "tree UIEffectManager/other2", "quit");
                Assert.Contains("lvTxt \"4\"", output);
                Assert.Contains("other2", output);
                Assert.DoesNotContain("airdrop", output);
            }
        }

        [Fact]
        public void TheExplorersCarStandsInTheQuestTeamsGarage()
        {
            using (var run = new GameRun())
            {
                string output = run.Play("tick 30", "tree AIManager", "quit");
                // Room 4 (explore team) builds its garage (TRoomcontent Unitdescript 1033) at the start: the car is made on its model
                Assert.Matches(new Regex("\n  garage_1\r?\n    discoverycar"), output);
            }
        }
    }
}
