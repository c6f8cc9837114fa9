using System.Text.RegularExpressions;
using Xunit;

namespace Game.Tests
{
    /// <summary>Jobs 5 and 6: level battles (UILevel, CheckpointManager, UICheckpoint, CheckpointProp, CheckpointAIManager).</summary>
    public class BattleTests
    {
        const string LevelBtn = "click UIRoot/Message/UIMain2/Main/Bottom/selectButton/LevelBtn";
        const string Level = "UIRoot/Back/UILevel/LevelTab";
        const string Battle = "UIRoot/Back/UICheckpoint/MainTab";

        static readonly string[] EnterLevelOne =
        {
            "tick 10", LevelBtn, "tick 5", "click " + Level + "/main/levels/0", "tick 5",
            "click " + Level + "/LevelInfo/main/GoBtn", "tick 30",
        };

        static string[] With(params string[] more)
        {
            var all = new string[EnterLevelOne.Length + more.Length + 1];
            EnterLevelOne.CopyTo(all, 0);
            more.CopyTo(all, EnterLevelOne.Length);
            all[all.Length - 1] = "quit";
            return all;
        }

        [Fact]
        public void ChoosingLevelOneOpensItsBattlePreparationWithTheEnemysFightingValue()
        {
            using (var run = new GameRun())
            {
                string tree = run.Play(With("tree " + Battle + "/Prepare/title", "tree CheckpointMain/Map"));
                Assert.Contains("levelNo \"Level 1\"", tree);
                // level 1's zombies (CheckpointZombieman 1..4: kinds 1, 2, 3, 1) are worth 20 + 16 + 50 + 20
                Assert.Contains("enemy \"106\"", tree);
                Assert.Contains("mine \"0\"", tree);
                Assert.Matches(new Regex("^Map\\n  level1\\n", RegexOptions.Multiline), tree);
            }
        }

        [Fact]
        public void StartingWithNothingPlacedAsksFirstAndThenFightsTheLevelsZombies()
        {
            using (var run = new GameRun())
            {
                string tree = run.Play(With(
                    "click " + Battle + "/Prepare/endBtn", "tick 5", "tree " + Battle,
                    "click " + Battle + "/PopupWindow/Bg/ConfirmButton", "tick 5", "tree " + Battle));
                int asked = tree.IndexOf("PopupWindow");
                int fighting = tree.IndexOf("\n  Game\n");
                Assert.True(asked >= 0 && fighting > asked, tree);
                // the fight counts down the level's four zombies
                Assert.Contains("LevelTimer\n      value \"4\"", tree.Substring(fighting));
            }
        }

        [Fact]
        public void ZombieHandbookListsTheTablesKindsWithoutTheUnusedIdsAndHidesUnmetElites()
        {
            using (var run = new GameRun())
            {
                string tree = run.Play("tick 10", LevelBtn, "tick 5", "click " + Level + "/atlasBtn", "tick 5",
                    "tree UIRoot/Back/UILevel/ZombieTab/Scroll View/Viewport/Content", "quit");
                Assert.Contains("name \"普通丧尸\"", tree);
                foreach (string unused in new[] { "4", "8", "9", "11", "12" })
                    Assert.DoesNotMatch(new Regex("^  " + unused + " \\[", RegexOptions.Multiline), tree);
                // the boss (5) has not been met yet: a question mark and no name
                Assert.Matches(new Regex("^  5 \\[button disabled\\]\\n.*\\n    questionmark\\n", RegexOptions.Multiline), tree);
            }
        }
    }
}
