using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    /// <summary>Jobs 3 and 4 (base building, staff and camp): the camp world that rooms and workers live in.</summary>
    public class BaseTests
    {
        static int Minutes(string clock)
        {
            string[] hm = clock.Split(':');
            return int.Parse(hm[0]) * 60 + int.Parse(hm[1]);
        }

        [Fact]
        public void TheCampClockRunsOnTheMainScreen()
        {
            using (var run = new GameRun())
            {
                // the server's first camp starts at 20:00 (curTime 1200); a game minute is half a second
                string early = run.Play("tick 10", "wait 1", "tree UIRoot/Back/UIMain/Main/Top", "wait 4", "tree UIRoot/Back/UIMain/Main/Top", "quit");
                var clocks = Regex.Matches(early, "TimeBag\\s+time \"([0-9:]+)\"");
                Assert.Equal(2, clocks.Count);
                Assert.StartsWith("20:0", clocks[0].Groups[1].Value);
                // 4 s later: 8 game minutes on
                Assert.Equal(8, Minutes(clocks[1].Groups[1].Value) - Minutes(clocks[0].Groups[1].Value));
            }
        }

        [Fact]
        public void TheCampShowsItsBedsFromTheBuiltDormitories()
        {
            using (var run = new GameRun())
            {
                string tree = run.Play("wait 1", "tree UIRoot/Back/UIMain/Main/Top", "quit");
                // no one hired yet; the two built dormitory rooms of each shift give 8 beds
                Assert.Matches("CampPeopleText \"0/8\"", tree);
            }
        }
    }
}
