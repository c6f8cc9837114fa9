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

        /// <summary>
        /// The script from the start to level 1's preparation. Level buttons are numbered from 0,
        /// so "levels/0" is level 1. The ticks give each screen time to open before the next click.
        /// </summary>
        static readonly string[] EnterLevelOne =
        {
            "tick 10", LevelBtn, "tick 5", "click " + Level + "/main/levels/0", "tick 5",
            "click " + Level + "/LevelInfo/main/GoBtn", "tick 30",
        };

        static string[] With(params string[] more)
        {
            // One slot more than the two scripts hold, for the closing "quit". For example, 7
            // entry commands and 2 more give 10 commands.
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
                // Multiline anchors: the line right after "Map" must be "level1" at one indent
                // deeper, so level1 is the map's first child.
                Assert.Matches(new Regex("^Map\\n  level1\\n", RegexOptions.Multiline), tree);
            }
        }

        [Fact]
        public void LevelTenIsChosenFromTheMapAndItsPreparationCountsItsOwnZombies()
        {
            using (var run = new GameRun())
            {
                // The server's checkpoint id is set to 9 so that the tenth button, levels/9, can
                // be chosen.
                run.Server.State.CheckpointId = 9;
                string tree = run.Play("tick 10", LevelBtn, "tick 5", "click " + Level + "/main/levels/9", "tick 5",
                    "click " + Level + "/LevelInfo/main/GoBtn", "tick 30", "tree " + Battle + "/Prepare/title", "quit");
                Assert.Contains("levelNo \"Level 10\"", tree);
                // level 10's ten zombies (CheckpointZombieman 65..74: kinds 1, 2, 3, 6, 4, 3, 6, 4, 5, 5, worth 956) at strength 2.8
                Assert.Contains("enemy \"2676\"", tree);
            }
        }

        [Fact]
        public void TheLevelTabHidesTheBottomBarAndItsBackButtonLeadsToTheThemeChooserAndHome()
        {
            using (var run = new GameRun())
            {
                const string Bar = "UIRoot/Message/UIMain2/Main";
                string tree = run.Play("tick 10", LevelBtn, "tick 5", "tree " + Bar, "click " + Level + "/backBtn", "tick 2", "tree " + Bar,
                    "tree UIRoot/Back/UILevel/MainTab", "click " + Bar + "/Bottom/selectButton/HomeBtn", "tick 2", "tree UIRoot/Back", "quit");
                // Each tree of the bar starts with "Main\n  Top". bars[1] is the tree taken on the
                // level tab and bars[2] the one taken after the back button; bars[0] is the output
                // before them.
                string[] bars = tree.Split(new[] { "Main\n  Top" }, System.StringSplitOptions.None);
                Assert.DoesNotContain("Bottom", bars[1]);
                Assert.Contains("  Bottom", bars[2]);
                Assert.Contains("levelTheme (1) [button]", tree);
                // Only the last tree of UIRoot/Back is checked, from its last "Back" line on.
                Assert.DoesNotContain("UILevel", tree.Substring(tree.LastIndexOf("Back\n")));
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
                // IndexOf gives -1 when absent. Requiring "fighting > asked" also proves the popup
                // came before the fight.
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
                // Anchored at a two-space indent, so only direct children of Content named by
                // these ids are matched.
                foreach (string unused in new[] { "4", "8", "9", "11", "12" })
                    Assert.DoesNotMatch(new Regex("^  " + unused + " \\[", RegexOptions.Multiline), tree);
                // the boss (5) has not been met yet: a question mark and no name
                Assert.Matches(new Regex("^  5 \\[button disabled\\]\\n.*\\n    questionmark\\n", RegexOptions.Multiline), tree);
            }
        }
    }
}

namespace Game.Tests
{
    using System;
    using System.IO;
    using GamePlayer;
    using UnityEngine;
    using UnityEngine.SceneManagement;

    /// <summary>
    /// Jobs 5 and 6 in-process: the level's map ships as a prefab layout (resource_prefab_checkpoint/CheckpointMain), so the
    /// test plays the battle through the game's own classes.
    /// </summary>
    [Collection("InProcess")]
    public class BattleFightTests
    {
        const string Level = "UIRoot/Back/UILevel/LevelTab";
        const string Battle = "UIRoot/Back/UICheckpoint/MainTab";

        /// <summary>
        /// This game is shared by every test of the "InProcess" collection, which xUnit runs one at
        /// a time. Each test therefore leaves the level and restores what it changed.
        /// </summary>
        readonly InProcessGame world;
        public BattleFightTests(InProcessGame world) { this.world = world; }

        /// <summary>
        /// From the main screen: opens the current level's preparation, places the player's one hero card
        /// in front of the door, starts the fight, hands over, and leaves the level afterwards.
        /// </summary>
        void PlayCurrentLevel(Action<PlayerHost, GameServer.StandInServer> fight)
        {
            PlayerHost host = world.Host;
            try
            {
                // the level screen is open after an earlier level; only the player's current level can be chosen
                if (PlayerHost.FindPath("UIRoot/Back/UILevel") == null || !PlayerHost.FindPath("UIRoot/Back/UILevel").activeSelf)
                    host.Execute("click UIRoot/Message/UIMain2/Main/Bottom/selectButton/LevelBtn");
                host.Execute("tick 5");
                // GetLevel counts from 1 and the buttons from 0, so level 3 is "levels/2".
                host.Execute("click " + Level + "/main/levels/" + (CheckpointProp.Inst.GetLevel - 1));
                host.Execute("tick 5");
                host.Execute("click " + Level + "/LevelInfo/main/GoBtn");
                host.Execute("tick 30");
                // After 30 ticks the preparation must be open, otherwise the drag below lands
                // elsewhere.
                Assert.Equal(ProcessState.Prepare, CheckpointManager.Inst.GameState);
                // the hero card is dragged from the unit bar (UICheckpoint.layout) onto the heroes' ground in front of the door
                host.Execute("click " + Battle + "/Prepare/btns/heroBtn");
                // The drag starts on the unit bar at y 160 and moves up in steps to 650, where it
                // is released.
                foreach (string pointer in new[] { "down 540 160", "move 540 400", "move 540 650", "move 540 650", "up 540 650" })
                    host.Execute("pointer " + pointer);
                // not every slot is used: the game asks first
                host.Execute("click " + Battle + "/Prepare/endBtn");
                // No tick in between: the state must already be Run right after the confirm.
                host.Execute("click " + Battle + "/PopupWindow/Bg/ConfirmButton");
                Assert.Equal(ProcessState.Run, CheckpointManager.Inst.GameState);
                fight(host, world.Server);
            }
            finally
            {
                // The level is left only while still in the checkpoint module with its scene
                // loaded, so a test that failed midway still hands the next one a main screen.
                if (GameProp.Inst.FunModule == FunModuleEnum.Checkpoint && SceneManager.GetSceneByName("Checkpoint").isLoaded) CheckpointManager.Inst.Exit(0, 0, 0);
                host.Execute("tick 5");
            }
        }

        [Fact]
        public void AZombieWalksItsRoadToTheDoorHitsItAndTheHeroKillsIt()
        {
            PlayCurrentLevel((host, server) =>
            {
                // Up to 150 frames for the first zombie to appear. If none does, ZombiesList[0]
                // below throws.
                for (int f = 0; f < 150 && CheckpointAIManager.Inst.ZombiesList.Count == 0; f++) host.Execute("tick 1");
                AIZombiesCheckoint first = CheckpointAIManager.Inst.ZombiesList[0];
                Vector3 born = first.Tran.position;
                // It is born 20 ± 2.5 units beyond the map's origin along z, and walks toward
                // smaller z.
                Assert.InRange(born.z - CheckpointManager.Inst.mapTransform.position.z, 17.5f, 22.5f);
                host.Execute("wait 2");
                Assert.True(first.Tran.position.z < born.z - 1, "walks toward the door: " + first.Tran.position);

                float doorHp = CheckpointAIManager.Inst.aiDoor.Hp;
                float hp = first.Hp;
                // Up to 40 seconds for the zombie to reach the door, hit it and die.
                for (int s = 0; s < 40 && !first.IsDie; s++) host.Execute("wait 1");
                Assert.True(CheckpointAIManager.Inst.aiDoor.Hp < doorHp, "the zombie hits the door");
                Assert.True(first.IsDie && first.Hp <= 0, "the hero kills it (hp " + first.Hp + " of " + hp + ")");
                host.Execute("wait 2");
                // A dead zombie must be gone from the list within 2 seconds.
                Assert.DoesNotContain(first, CheckpointAIManager.Inst.ZombiesList);
            });
        }

        /// <summary>
        /// The last level of the chapter (a boss level, too strong for the one hero: its zombies are weakened here) is won with
        /// its two awards, and its victory panel shows as every level's does.
        /// </summary>
        [Fact]
        public void TheChaptersLastLevelWonShowsItsVictoryPanel()
        {
            int before = CheckpointProp.Inst.GetLevel, saved = world.Server.State.CheckpointId;
            // AIBase's private "hp" field. If it is renamed, GetField gives null and SetValue
            // below throws.
            var hp = typeof(AIBase).GetField("hp", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            CheckpointProp.Inst.SetLevel(10);
            // Hidden so that the screen opens anew and shows level 10.
            UIManager.Hide<UILevel>(); // the level screen shows the level set when it opens
            try
            {
                PlayCurrentLevel((host, server) =>
                {
                    for (int s = 0; s < 300 && CheckpointManager.Inst.GameState == ProcessState.Run; s++)
                    {
                        // Every second, every zombie on the field, including ones just spawned, is
                        // set to 0.5 hp.
                        foreach (var zombie in CheckpointAIManager.Inst.ZombiesList) hp.SetValue(zombie, 0.5f);
                        host.Execute("wait 1");
                    }
                    host.Execute("tick 30");
                    // Winning level 10 opens level 11.
                    Assert.Equal(11, CheckpointProp.Inst.GetLevel);
                    Assert.True(PlayerHost.FindPath(Battle + "/Victory").activeSelf || PlayerHost.FindPath(Battle + "/VictoryTwo").activeSelf);
                });
            }
            finally
            {
                // The level, the server's checkpoint id and the level screen are put back as they
                // were for the tests that follow.
                CheckpointProp.Inst.SetLevel(before);
                world.Server.State.CheckpointId = saved;
                UIManager.Hide<UILevel>();
            }
        }

        [Fact]
        public void ALevelGoesFromPreparationThroughTheFightToAWinWithItsRewards()
        {
            PlayCurrentLevel((host, server) =>
            {
                // Read before the fight ends, since the win raises both.
                int level = CheckpointProp.Inst.GetLevel, diamonds = server.State.Diamond;
                // Up to 120 seconds for the fight to end.
                for (int s = 0; s < 120 && CheckpointManager.Inst.GameState == ProcessState.Run; s++) host.Execute("wait 1");
                Assert.Equal(ProcessState.End, CheckpointManager.Inst.GameState);
                Assert.Empty(CheckpointAIManager.Inst.ZombiesList);
                // the statistics screen's pass time: the seconds from the start to the end (the clock the game reads)
                Assert.InRange(StatisticManager.Inst.GetData(StatisticType.LevelPassTime), 0, 600);
                host.Execute("tick 30");
                // the first clear is rewarded by the server (diamonds, which the client takes over) and the next level opens
                Assert.Contains(level, server.State.CheckpointsAwarded);
                Assert.True(server.State.Diamond > diamonds);
                // The client's Coin holds the server's diamonds.
                Assert.Equal(server.State.Diamond, PlayerProp.Inst.Coin);
                Assert.Equal(level + 1, CheckpointProp.Inst.GetLevel);
                // with the guide off every win shows its victory panel, whose button leads back to the main screen
                string panel = Battle + (PlayerHost.FindPath(Battle + "/Victory").activeInHierarchy ? "/Victory" : "/VictoryTwo");
                Assert.True(PlayerHost.FindPath(panel).activeInHierarchy, "a victory panel after the win at " + level);
                host.Execute("click " + panel + "/VictoryMain/bg");
                Assert.Equal(FunModuleEnum.Main, GameProp.Inst.FunModule);
                Assert.Equal(server.State.Diamond.ToString(), PlayerHost.FindPath("UIRoot/Back/UIMain/Main/Top/DiamondBag/value").GetComponent<UnityEngine.UI.Text>().text);
            });
        }
    }
}
