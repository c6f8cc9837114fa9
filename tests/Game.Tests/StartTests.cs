using Xunit;

namespace Game.Tests
{
    /// <summary>Boot, tables, login against the server stand-in, main screen with the player's resources.</summary>
    public class StartTests
    {
        [Fact]
        public void StartLogsInAndShowsTheMainScreenWithTheServersResources()
        {
            using (var run = new GameRun())
            {
                string tree = run.Play("log on", "tick 10", "tree UIRoot", "quit");
                // The requests are joined so that any request name containing "login" counts.
                Assert.Contains("login", string.Join(",", run.Server.Requests));
                Assert.Contains("UIMain", tree);
                Assert.DoesNotContain("UILogin", tree);
                // every text the main screen asks for is in the language table
                Assert.DoesNotContain("Language Error", tree);
                // The diamonds shown are the server's.
                Assert.Matches("DiamondBag\\s+value \"" + run.Server.State.Diamond + "\"", tree);
            }
        }
    }
}
