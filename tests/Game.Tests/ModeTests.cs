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
            s.MapData = GameRun.CampSave(2);
            if (tempCampLevel > 0)
            {
                s.ActivityMapData = "{\"ID\":" + s.ActivityId + ",\"level\":" + tempCampLevel + ",\"money\":\"1000\",\"isFirst\":false,\"mapTime\":\""
                    + System.DateTimeOffset.UtcNow.AddMinutes(-offlineMinutes).ToUnixTimeMilliseconds() + "\"}";
                s.ActivityLevel = tempCampLevel;
            }
        }

        const string TimeCamp = "UIRoot/Back/UIMain/Main/Top/TimeCamp";
        const string LevelBtn = "UIRoot/Message/UIMain2/Main/Bottom/selectButton/LevelBtn";
        const string PortBtn = "UIRoot/Back/UILevel/LevelTab/instancePortBtn";
        const string Port = "UIRoot/High/UIInstancePort";

        /// <summary>Job 16: the event screen from the main screen, into the camp, its welcome pays the offline output.</summary>
        [Fact]
        public void TempCampWelcomePaysTheOfflineOutputOfItsLevel()
        {
            using (var run = new GameRun())
            {
                GotOn(run, 3, 120);
                string tree = run.Play("tick 10", "click " + TimeCamp, "tree UIRoot/Back/UITempCamp/Main/title",
                    "click UIRoot/Back/UITempCamp/Main/Button", "tick 5", "tree UIRoot/Loading",
                    "click UIRoot/Loading/UITempCampWelcome/MainTab/profitRecord/profitBag/getBtu", "tick 2",
                    "tree UIRoot/Normal/UITempCampMain/Main/Head", "tree UIRoot/Loading", "quit");
                // level 3 produces 30 a minute (TempcampOutput row 2): 120 offline minutes give 3600 on top of the 1000 held
                Assert.Contains("value \"+3,600\"", tree);
                Assert.Contains("ProfitPerMinText \"30/m\"", tree);
                Assert.Contains("moneyText \"4,600\"", tree);
                // collected: the welcome is gone
                Assert.EndsWith("Loading", tree.TrimEnd());
            }
        }

        /// <summary>Issue 8: the event's stage follows from the levels passed (TempCampAchievement.rewardLimit).</summary>
        [Fact]
        public void TempCampStageFollowsFromItsLevel()
        {
            foreach (var c in new[] { new[] { 1, 0 }, new[] { 5, 4 } })
            {
                using (var run = new GameRun())
                {
                    GotOn(run, c[0]);
                    string tree = run.Play("tick 10", "click " + TimeCamp, "tree UIRoot/Back/UITempCamp/Main/title",
                        "click UIRoot/Back/UITempCamp/Main/Button", "tick 3", "tree UIRoot/Normal/UITempCampMain/Main/Top/schedule", "quit");
                    Assert.Matches("title\\s+MultiText \"" + c[1] + "/5\"", tree);
                    Assert.Contains("txt1 \"" + c[1] + "/5\"", tree);
                }
            }
        }

        /// <summary>Job 16: the event's screens open from the camp's main screen.</summary>
        [Fact]
        public void TempCampScreensOpenFromTheCamp()
        {
            using (var run = new GameRun())
            {
                GotOn(run, 2);
                const string P = "UIRoot/Normal/UITempCampMain/Main/";
                string tree = run.Play("tick 10", "click " + TimeCamp, "click UIRoot/Back/UITempCamp/Main/Button", "tick 3",
                    "click " + P + "Botton/shopBtn", "click " + P + "Botton/skillBtn", "click " + P + "Botton/taskBtn",
                    "click " + P + "Head/VIPBtn", "click " + P + "Top/machineBtn", "click " + P + "Botton/cardBtn", "tick 2", "tree UIRoot", "quit");
                foreach (string ui in new[] { "UITempCampShop", "UITempCampScience", "UITempCampTask", "UITempCampVipBuy", "UITempCampSlotMachinePro", "UITempCampCard" })
                    Assert.Contains(ui, tree);
                // the shop's free slot coins: 3 a day
                Assert.Matches("slotCoinObj0\\s+back \\[button\\]\\s+LuckyDraw\\s+freeImage\\s+FreeNumber\\s+Number \"3\"", tree);
                Assert.DoesNotContain("[Exception]", tree);
            }
        }

        /// <summary>Job 17: the dungeon's entry from the level screen; entering loads its scene (absent: nothing hands it on).</summary>
        [Fact]
        public void InstancePortEntryShowsTheNextLevelAndItsRewards()
        {
            using (var run = new GameRun())
            {
                GotOn(run);
                run.Server.State.DeId = 2;
                string tree = run.Play("tick 10", "click " + LevelBtn, "tick 2", "click " + PortBtn, "tick 2", "tree " + Port,
                    "click " + Port + "/AddButton", "tree " + Port + "/Level", "click " + Port + "/RedButton", "tree " + Port,
                    "click " + Port + "/ConFirmButton", "tick 3", "tree UIRoot/High", "quit");
                string[] parts = tree.Split(new[] { "Level\n" }, System.StringSplitOptions.None);
                // two levels passed (deId 2): the third is offered, its first-pass reward not yet taken
                Assert.Contains("LevelText \"3\"", parts[1]);
                Assert.Contains("Number \"3/3\"", tree);
                // no further than one past the unlocked level
                Assert.Contains("LevelText \"3\"", parts[2]);
                Assert.Matches("LevelText \"2\"[\\s\\S]*ReceiveSuccessfully", tree);
                Assert.DoesNotMatch("High\\s+UIInstancePort", tree.Substring(tree.LastIndexOf("High")));
            }
        }

        /// <summary>Job 17: below checkpoint 9 the dungeon stays shut.</summary>
        [Fact]
        public void InstancePortIsShutBeforeCheckpointNine()
        {
            using (var run = new GameRun())
            {
                GotOn(run);
                run.Server.State.CheckpointId = 5;
                string tree = run.Play("tick 10", "click " + LevelBtn, "tick 2", "click " + PortBtn, "tick 2", "tree UIRoot", "quit");
                Assert.Contains("instancePortBtn [button]", tree);
                Assert.DoesNotContain("UIInstancePort", tree);
            }
        }
    }
}

namespace Game.Tests
{
    using System;
    using System.Linq;
    using GamePlayer;
    using UnityEngine;
    using UnityEngine.SceneManagement;

    /// <summary>
    /// Job 15 in-process: the explore scene can't ship, so the test lays out the scene's part that the code reads (LittleMain and
    /// the TouchExplore camera with its fog objects) and gives the map's grid and item prefabs what the code reads of them.
    /// </summary>
    [Collection("InProcess")]
    public class ExploreTests
    {
        const string Level = "UIRoot/Back/UILevel/";

        static Transform Node(Transform parent, string path, float x = 0, float z = 0)
        {
            foreach (string name in path.Split('/'))
            {
                Transform child = parent.Find(name);
                if (child == null) (child = new GameObject(name).transform).SetParent(parent, false);
                parent = child;
            }
            parent.localPosition = new Vector3(x, 0, z);
            return parent;
        }

        /// <summary>
        /// The grids of the first two layers' maps (resource_other_explore/0.json: grid 0 at the origin, then 20 m right and 20 m
        /// up): grid 0's preparation area (its first child's first child) and hero spot, each grid's item spot at its centre, two
        /// zombie spots out of the hero's sight (12 m or more off the way), its walls; the items (resource_prefab_explore_prop) are
        /// picked up on touch.
        /// </summary>
        static void ShapePrefabs()
        {
            Transform start = DefenceTests.Prefab(ABProjectEnum.resource_prefab_explore, "0").transform;
            Node(start, "prepare/area");
            Node(start, "born/heroBorn1");
            foreach (string id in new[] { "1", "2", "3" })
            {
                Transform grid = DefenceTests.Prefab(ABProjectEnum.resource_prefab_explore, id).transform;
                Node(grid, "born/item/0");
                Node(grid, "born/zombie/0", 12, -12);
                Node(grid, "born/zombie/1", 14, 8);
                Node(grid, "wall/0");
                GameObject item = DefenceTests.Prefab(ABProjectEnum.resource_prefab_explore_prop, id);
                item.tag = GameTag.ExploreProp.ToString();
                item.AddComponent<BoxCollider>();
            }
        }

        /// <summary>The explore scene's part: LittleMain with the camera that holds TouchExplore (its fog objects), AIManager, Map.</summary>
        static void LayOutScene()
        {
            Transform main = new GameObject("LittleMain").transform;
            SceneManager.MoveGameObjectToScene(main.gameObject, SceneManager.GetSceneByName("explore"));
            Node(main, "GameCamera/rotation/Camera").gameObject.AddComponent<Camera>();
            foreach (string path in new[] { "AIManager/ZombiesParent", "AIManager/CardsParent", "Map/body/creat", "Map/body/props", "fog/plane/0" })
                Node(main, path);
            Node(main, "fogPlayer/0", -1, -2);
            Node(main, "fogPlayer/1", 1, -2);
            GameObject fog = main.Find("fog").gameObject, player = main.Find("fogPlayer").gameObject, other = Node(main, "fogPlayerOther").gameObject;
            fog.AddComponent<FogOfWar.InitMapByPhysics>();
            player.AddComponent<FogOfWar.FowViewer>();
            foreach (GameObject o in new[] { fog, player, other }) o.SetActive(false);
            TouchExplore touch = main.Find("GameCamera").gameObject.AddComponent<TouchExplore>();
            touch.fog = fog;
            touch.fogPlayer = player;
            touch.fogPlayerOther = other;
        }

        static string Items()
        {
            return string.Join(",", GameObject.Find("LittleMain").transform.Find("Map/body/props").Cast<Transform>().Select(t => t.name).OrderBy(n => n));
        }

        /// <summary>Holds the joystick (the screen's lower half) pushed by (dx, dy) until done.</summary>
        static void Walk(PlayerHost host, int dx, int dy, Func<bool> done)
        {
            host.Execute("pointer down 540 400");
            host.Execute("pointer move " + (540 + dx) + " " + (400 + dy));
            for (int i = 0; i < 200 && !done(); i++) host.Execute("tick 3");
            host.Execute("pointer up " + (540 + dx) + " " + (400 + dy));
        }

        readonly InProcessGame world;
        public ExploreTests(InProcessGame world) { this.world = world; }

        [Fact]
        public void AnExploreFromTheThemeChooserFindsTheLayersItemsForTheServerAndTheNextNeedsABoughtAttempt()
        {
            PlayerHost host = world.Host;
            var server = world.Server.State;
            try
            {
                ShapePrefabs();
                host.Execute("click UIRoot/Message/UIMain2/Main/Bottom/selectButton/LevelBtn");
                host.Execute("click " + Level + "LevelTab/backBtn");
                host.Execute("click " + Level + "MainTab/main/Viewport/Content/levelTheme (1)");
                Assert.Contains("RestTime:1/1", PlayerHost.FindPath(Level + "ExploreTab_Main/main/exploreRestTime").GetComponent<MultiText>().text);
                host.Execute("click " + Level + "ExploreTab_Main/main/ConFirmButton");
                host.Execute("tick 5");
                // the scene is loaded; until its camera starts, the screen stays masked
                Assert.True(SceneManager.GetSceneByName("explore").isLoaded && PlayerHost.FindPath("UIRoot/Net/UIMask").activeSelf);
                LayOutScene();
                host.Execute("tick 30");
                Assert.Equal("1,2", Items());
                Assert.False(PlayerHost.FindPath("UIRoot/Net/UIMask").activeSelf);

                // what the drop of a dragged hero card on the start grid does (TouchCreatManager_Explore)
                Transform spot = ExploreManager.Inst.colPrepar.transform.parent.parent.Find("born/heroBorn1");
                ExploreManager.Inst.CreatObjType(spot.name, 0, spot.position, -1, "", Vector3.zero);
                host.Execute("click UIRoot/Back/UIExplore/Prepare/endBtn");
                Assert.Equal(ProcessState.Run, ExploreManager.Inst.GameState);
                // right to grid 1's item, then up to grid 2's
                Transform hero = ExploreAIManager.Inst.MainAIHero.Tran;
                int had = FunctionalPropManager.Inst.functionalProps[1].num;
                Walk(host, 800, 0, () => hero.position.x >= 19.5f);
                Walk(host, 0, 800, () => ExploreItemProp.Inst.ExploreGetNum == 9);
                host.Execute("tick 10");
                // the finds (layer 1: two of item 1, one of item 2) are credited by the server, then kept; the attempt is spent
                Assert.Equal(2, server.Props[1]);
                Assert.Equal(1, server.Props[2]);
                Assert.Equal(had + 2, FunctionalPropManager.Inst.functionalProps[1].num);
                Assert.Equal(0, ExploreProp.Inst.ExploreRestTime);
                host.Execute("click UIRoot/Back/UIExplore/Victory");
                host.Execute("tick 5");
                Assert.Equal(FunModuleEnum.Main, GameProp.Inst.FunModule);

                // no attempt left: entering offers the buy tab; a bought attempt (diamonds) enters the next layer
                int diamonds = server.Diamond;
                host.Execute("click " + Level + "LevelTab/backBtn");
                host.Execute("click " + Level + "MainTab/main/Viewport/Content/levelTheme (1)");
                host.Execute("click " + Level + "ExploreTab_Main/main/ConFirmButton");
                Assert.False(SceneManager.GetSceneByName("explore").isLoaded);
                host.Execute("click " + Level + "ExploreTab_Ad/AdBtn");
                host.Execute("tick 10");
                Assert.Equal(diamonds - world.Server.ExplorationPrice, server.Diamond);
                LayOutScene();
                host.Execute("tick 30");
                Assert.Equal("2,3", Items());
                host.Execute("click UIRoot/Back/UIExplore/Prepare/bottom/giveupBtn");
            }
            finally
            {
                if (GameProp.Inst.FunModule == FunModuleEnum.Explore) ExploreManager.Inst.Exit();
                UIManager.Hide<UIMask>();
                host.Execute("click " + Level + "LevelTab/backBtn");
                host.Execute("click UIRoot/Message/UIMain2/Main/Bottom/selectButton/HomeBtn");
                host.Execute("tick 5");
            }
        }
    }
}

namespace Game.Tests
{
    /// <summary>Issue 8's TempCamp rule, in-process: a stage and its resources follow from the camp's level.</summary>
    [Collection("InProcess")]
    public class TempCampRuleTests
    {
        public TempCampRuleTests(InProcessGame game) { }

        [Fact]
        public void TheStageAndItsResourcesFollowFromTheLevelsPassed()
        {
            TempcampMap map = TempCampProp.Inst.MapData;
            int saved = map.level;
            try
            {
                // TempCampAchievement: stage N needs N levels passed; stages 2 and 4 reward discount 20 and 40, stages 1 and 3 coins
                map.level = 5;
                Assert.Equal(4, TempCampProp.Inst.GetStageWithLevel());
                Assert.Equal(60f, TempCampProp.Inst.GetResourcesWithLevel());
                map.level = 2;
                Assert.Equal(1, TempCampProp.Inst.GetStageWithLevel());
                Assert.Equal(0f, TempCampProp.Inst.GetResourcesWithLevel());
            }
            finally
            {
                map.level = saved;
            }
        }
    }
}
