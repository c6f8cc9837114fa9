using System.IO;
using System.Text;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Jobs 15-17: Explore, the TempCamp event and the InstancePort dungeon, up to where each loads its Unity scene
    /// (scenes are not written: the scene's Touch* component that would hand the scene to the manager is absent).
    /// </summary>
    public class ModeTests
    {
        /// <summary>
        /// A player who has got on: checkpoint 10 (cards, the dungeon), the base's facilities at level 2
        /// (prosperity 6: the TempCamp event), optionally an event map at the given level.
        /// </summary>
        static void GotOn(GameRun run, int tempCampLevel = 0, int offlineMinutes = 0)
        {
            var s = run.Server.State;
            s.CheckpointId = 9;
            var rooms = new StringBuilder();
            // room id: levels of its facilities (0 = not built); locked rooms are absent
            string[] built = { "1:2,2,2,2,0", "2:2,0", "3:2,0", "4:2,0", "6:2,2,0", "7:2", "8:2,0", "9:2", "10:2", "11:2", "12:2",
                "13:2", "14:2", "15:2", "16:2,0,2,2", "17:2,0", "18:2,0", "27:2,0,2,2", "28:2,0", "29:2,0", "37:2,2,2,0" };
            for (int id = 1; id <= 37; id++)
            {
                string levels = "0,0";
                bool open = false;
                foreach (string b in built)
                    if (b.StartsWith(id + ":")) { levels = b.Substring(b.IndexOf(':') + 1); open = true; }
                if (rooms.Length > 0) rooms.Append(',');
                rooms.Append("{\"id\":" + id + ",\"health\":" + (open ? "1000.0" : "0.0") + ",\"isUnlock\":" + (open ? "true" : "false")
                    + ",\"allContent_Level\":[" + levels + "],\"towerOn\":[]}");
            }
            s.MapData = "{\"map\":[{\"ID\":0,\"attribute\":{\"awardCoupon\":0,\"money\":500.0,\"curTime\":1200,\"morale\":50.0,\"health\":1000.0,"
                + "\"fitness\":800.0,\"feedDegree\":800.0,\"mood\":800.0,\"contact\":0.3,\"noise\":0.2,\"resources\":2000.0,\"zWaveProbability\":0.1,"
                + "\"mealsQueue\":\"start\",\"aiJson\":\";\"},\"facilities\":{\"rooms\":[" + rooms + "]}}]}";
            if (tempCampLevel > 0)
            {
                s.ActivityMapData = "{\"ID\":" + s.ActivityId + ",\"level\":" + tempCampLevel + ",\"money\":\"1000\",\"isFirst\":false,\"mapTime\":\""
                    + System.DateTimeOffset.UtcNow.AddMinutes(-offlineMinutes).ToUnixTimeMilliseconds() + "\"}";
                s.ActivityLevel = tempCampLevel;
            }
        }

        [Fact]
        public void Scratch()
        {
            string[] cmds = File.ReadAllLines("/tmp/modes/cmds.txt");
            using (var run = new GameRun())
            {
                GotOn(run, int.Parse(cmds[0]), 120);
                string[] rest = new string[cmds.Length - 1];
                System.Array.Copy(cmds, 1, rest, 0, rest.Length);
                File.WriteAllText("/tmp/modes/scratch.txt", run.Play(rest) + "\n----ERR\n" + run.Errors + "\n----REQ\n" + string.Join("\n", run.Server.Requests));
            }
        }
    }
}
