using System;
using System.IO;
using GamePlayer;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The game booted once for every in-process test class ([Collection("InProcess")]): its singletons live for the process, so a
    /// second boot in the same process would start over a half-stale game. Booted against a server stand-in; the classes share it,
    /// each leaving it as it found it.
    /// </summary>
    public sealed class InProcessGame : IDisposable
    {
        public readonly GameServer.StandInServer Server = GameServer.StandInServer.Start();
        public readonly StringWriter Output = new StringWriter();
        public readonly PlayerHost Host;
        readonly string data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

        public InProcessGame()
        {
            Host = new PlayerHost(Output);
            Directory.CreateDirectory(data);
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", Server.Url);
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", data);
            Host.Boot();
            // Ten frames run before any in-process test class uses the game.
            Host.Execute("tick 10");
        }

        public void Dispose()
        {
            Server.Stop();
            try { Directory.Delete(data, true); } catch (IOException) { }
        }
    }

    [CollectionDefinition("InProcess")]
    public class InProcessCollection : ICollectionFixture<InProcessGame> { }
}
