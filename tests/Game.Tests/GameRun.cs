using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using GameServer;

namespace Game.Tests
{
    /// <summary>
    /// Runs the real program: the player stand-in (Player.dll beside the tests) in its own process, with the
    /// game server stand-in started here on loopback and a fresh temporary data folder.
    /// </summary>
    public sealed class GameRun : IDisposable
    {
        public StandInServer Server { get; }
        public string DataDir { get; }
        /// <summary>Extra settings (environment variables) for the player, e.g. GAME_TEST=1 for the test panel.</summary>
        public Dictionary<string, string> Settings { get; } = new Dictionary<string, string>();

        public GameRun()
        {
            Server = StandInServer.Start();
            // A fresh folder for each run, so no PlayerPrefs or save from another test is read;
            // every Play of the same run shares it, which is how a later Play sees what an earlier
            // one kept.
            DataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(DataDir);
        }

        /// <summary>
        /// The saved camp of a player who has got on: the first camp's rooms open, their facilities built at the given
        /// level, with its people (so the start hands over to the main screen), holding the given coins.
        /// </summary>
        public static string CampSave(int level, int coins = 2000)
        {
            var rooms = new System.Text.StringBuilder();
            // room id: levels of its facilities (0 = not built); L = the given level; locked rooms are absent
            string[] built = { "1:L,L,L,L,0", "2:L,0", "3:L,0", "4:L,0,1", "6:L,L,0", "7:L", "8:L,0", "9:L", "10:L", "11:L", "12:L",
                "13:L", "14:L,0,L,L", "16:L,0", "17:L,0", "18:L,0", "27:L,0,L,L", "28:L,0", "29:L,0", "37:L,L,L,0", "44:L", "45:L" };
            // All 45 rooms are written; an id missing from built stays locked, with health 0 and
            // levels "0,0".
            for (int id = 1; id <= 45; id++)
            {
                string levels = "0,0";
                bool open = false;
                // The colon in the prefix keeps id 1 from matching "10:" to "18:"; with level 2,
                // "4:L,0,1" becomes "2,0,1".
                foreach (string b in built)
                    if (b.StartsWith(id + ":")) { levels = b.Substring(b.IndexOf(':') + 1).Replace("L", level.ToString()); open = true; }
                if (rooms.Length > 0) rooms.Append(',');
                rooms.Append("{\"id\":" + id + ",\"health\":" + (open ? "1000.0" : "0.0") + ",\"isUnlock\":" + (open ? "true" : "false")
                    + ",\"allContent_Level\":[" + levels + "],\"towerOn\":[]}");
            }
            return "{\"map\":[{\"ID\":0,\"attribute\":{\"awardCoupon\":0,\"money\":500.0,\"curTime\":1200,\"morale\":50.0,\"health\":1000.0,"
                + "\"fitness\":800.0,\"feedDegree\":800.0,\"mood\":800.0,\"contact\":0.3,\"noise\":0.2,\"resources\":" + coins + ".0,\"zWaveProbability\":0.1,"
                + "\"mealsQueue\":\"start\",\"dogVitality\":\"1000,1000,1000,1000\",\"aiJson\":\";\"},\"facilities\":{\"rooms\":[" + rooms + "]}}]}";
        }

        /// <summary>Plays the commands (one a line, as typed into the player) and returns what it printed.</summary>
        public string Play(params string[] commands)
        {
            // A new script file for each Play, inside the data folder, so it is deleted with the
            // folder on Dispose.
            string script = Path.Combine(DataDir, "script-" + Guid.NewGuid().ToString("N") + ".txt");
            File.WriteAllLines(script, commands);
            var psi = new ProcessStartInfo("dotnet")
            {
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
                WorkingDirectory = DataDir,
            };
            psi.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Player.dll"));
            psi.ArgumentList.Add("--script");
            psi.ArgumentList.Add(script);
            psi.Environment["GAME_SERVER_URL"] = Server.Url;
            psi.Environment["GAME_DATA_DIR"] = DataDir;
            // Applied after the two fixed variables, so a setting with the same name replaces
            // them.
            foreach (var setting in Settings) psi.Environment[setting.Key] = setting.Value;
            using (var p = Process.Start(psi))
            {
                // The error stream is read in the background while the output is read to its end;
                // reading one after the other could stall once the unread pipe fills and the
                // player blocks writing to it.
                var err = p.StandardError.ReadToEndAsync();
                string output = p.StandardOutput.ReadToEnd();
                // 300000 ms is five minutes; Kill(true) takes the player's child processes with
                // it.
                if (!p.WaitForExit(300000)) { p.Kill(true); throw new TimeoutException("player did not quit"); }
                Errors = err.Result;
                return output;
            }
        }

        /// <summary>What the player wrote to its error stream in the last Play.</summary>
        public string Errors { get; private set; }

        public void Dispose()
        {
            Server.Stop();
            // A folder still in use is left behind rather than failing the test.
            try { Directory.Delete(DataDir, true); } catch (IOException) { }
        }
    }
}
