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
            DataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(DataDir);
        }

        /// <summary>Plays the commands (one a line, as typed into the player) and returns what it printed.</summary>
        public string Play(params string[] commands)
        {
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
            foreach (var setting in Settings) psi.Environment[setting.Key] = setting.Value;
            using (var p = Process.Start(psi))
            {
                var err = p.StandardError.ReadToEndAsync();
                string output = p.StandardOutput.ReadToEnd();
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
            try { Directory.Delete(DataDir, true); } catch (IOException) { }
        }
    }
}
