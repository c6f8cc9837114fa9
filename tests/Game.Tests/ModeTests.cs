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
            // The dungeon opens from checkpoint 9 (InstancePortIsShutBeforeCheckpointNine).
            s.CheckpointId = 9;
            // Facilities at level 2.
            s.MapData = GameRun.CampSave(2);
            if (tempCampLevel > 0)
            {
                // Money is a string here; mapTime is now minus the offline minutes in Unix
                // milliseconds, so 120 reads as two hours away.
                s.ActivityMapData = "{\"ID\":" + s.ActivityId + ",\"level\":" + tempCampLevel + ",\"money\":\"1000\",\"isFirst\":false,\"mapTime\":\""
                    + System.DateTimeOffset.UtcNow.AddMinutes(-offlineMinutes).ToUnixTimeMilliseconds() + "\"}";
                // The server's event level is kept the same as the map's.
                s.ActivityLevel = tempCampLevel;
            }
        }

        const string TimeCamp = "UIRoot/Back/UIMain/Main/Top/TimeCamp";
        const string LevelBtn = "UIRoot/Message/UIMain2/Main/Bottom/selectButton/LevelBtn";
        const string PortBtn = "UIRoot/Back/UILevel/LevelTab/instancePortBtn";
        const string Port = "UIRoot/High/UIInstancePort";

        /// <summary>The event screen from the main screen, into the camp, its welcome pays the offline output.</summary>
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
                // level 3 produces 30 a minute (TempcampOutput row 3): 120 offline minutes give 3600 on top of the 1000 held
                Assert.Contains("value \"+3,600\"", tree);
                Assert.Contains("ProfitPerMinText \"30/m\"", tree);
                // 1000 held plus 3600 paid.
                Assert.Contains("moneyText \"4,600\"", tree);
                // collected: the welcome is gone
                Assert.EndsWith("Loading", tree.TrimEnd());
            }
        }

        /// <summary>The event's stage follows from the levels passed (TempCampAchievement.rewardLimit).</summary>
        [Fact]
        public void TempCampStageFollowsFromItsLevel()
        {
            // Pairs of level and expected stage: level 1 gives 0 of 5, and level 5 gives 4 of 5.
            foreach (var c in new[] { new[] { 1, 0 }, new[] { 5, 4 } })
            {
                // A new run for each pair, so one pair's server state does not carry into the
                // next.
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

        /// <summary>The event's screens open from the camp's main screen.</summary>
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
                // No exception is listed with any of the six screens open.
                Assert.DoesNotContain("[Exception]", tree);
            }
        }

        /// <summary>The dungeon's entry from the level screen; entering loads its scene (absent: nothing hands it on).</summary>
        [Fact]
        public void InstancePortEntryShowsTheNextLevelAndItsRewards()
        {
            using (var run = new GameRun())
            {
                GotOn(run);
                // Two levels passed, so level 3 is next.
                run.Server.State.DeId = 2;
                string tree = run.Play("tick 10", "click " + LevelBtn, "tick 2", "click " + PortBtn, "tick 2", "tree " + Port,
                    "click " + Port + "/AddButton", "tree " + Port + "/Level", "click " + Port + "/RedButton", "tree " + Port,
                    "click " + Port + "/ConFirmButton", "tick 3", "tree UIRoot/High", "quit");
                // parts[1] follows the first Level node, in the full entry tree; parts[2] follows
                // the tree of Level taken after the add button.
                string[] parts = tree.Split(new[] { "Level\n" }, System.StringSplitOptions.None);
                // two levels passed (deId 2): the third is offered, its first-pass reward not yet taken
                Assert.Contains("LevelText \"3\"", parts[1]);
                Assert.Contains("Number \"3/3\"", tree);
                // no further than one past the unlocked level
                Assert.Contains("LevelText \"3\"", parts[2]);
                // The red button steps back to level 2, whose first-pass reward shows as taken.
                Assert.Matches("LevelText \"2\"[\\s\\S]*ReceiveSuccessfully", tree);
                // After confirming, the last High tree no longer lists the entry screen.
                Assert.DoesNotMatch("High\\s+UIInstancePort", tree.Substring(tree.LastIndexOf("High")));
            }
        }

        /// <summary>Below checkpoint 9 the dungeon stays shut.</summary>
        [Fact]
        public void InstancePortIsShutBeforeCheckpointNine()
        {
            using (var run = new GameRun())
            {
                GotOn(run);
                // 5 is below 9; this overrides GotOn's checkpoint.
                run.Server.State.CheckpointId = 5;
                string tree = run.Play("tick 10", "click " + LevelBtn, "tick 2", "click " + PortBtn, "tick 2", "tree UIRoot", "quit");
                // The button is there, but clicking it opens nothing.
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
    /// In-process: the explore scene can't ship, so the test lays out the scene's part that the code reads (LittleMain and
    /// the TouchExplore camera with its fog objects); the map's grids and items are the shipped layouts (resource_prefab_explore*).
    /// </summary>
    [Collection("InProcess")]
    public class ExploreTests
    {
        const string Level = "UIRoot/Back/UILevel/";

        static Transform Node(Transform parent, string path, float x = 0, float z = 0)
        {
            foreach (string name in path.Split('/'))
            {
                // An existing node is reused, so paths with the same start build one branch.
                Transform child = parent.Find(name);
                // SetParent(parent, false) keeps the new node at zero under its parent.
                if (child == null) (child = new GameObject(name).transform).SetParent(parent, false);
                parent = child;
            }
            // Only the last node of the path is moved; those above it keep their place.
            parent.localPosition = new Vector3(x, 0, z);
            return parent;
        }

        /// <summary>The explore scene's part: LittleMain with the camera that holds TouchExplore (its fog objects), AIManager, Map.</summary>
        static void LayOutScene()
        {
            Transform main = new GameObject("LittleMain").transform;
            // Moved into the loaded explore scene, so it goes when that scene unloads.
            SceneManager.MoveGameObjectToScene(main.gameObject, SceneManager.GetSceneByName("explore"));
            Transform camera = Node(main, "GameCamera/rotation/Camera");
            camera.gameObject.AddComponent<Camera>();
            camera.rotation = Quaternion.LookRotation(new Vector3(-98.7f, -414.2f, 338)); // looks down at the hero from TouchExplore's offset
            foreach (string path in new[] { "AIManager/ZombiesParent", "AIManager/CardsParent", "Map/body/creat", "Map/body/props", "fog/plane/0" })
                Node(main, path);
            // The two fog viewer points sit either side of the hero, 2 m behind.
            Node(main, "fogPlayer/0", -1, -2);
            Node(main, "fogPlayer/1", 1, -2);
            GameObject fog = main.Find("fog").gameObject, player = main.Find("fogPlayer").gameObject, other = Node(main, "fogPlayerOther").gameObject;
            fog.AddComponent<FogOfWar.InitMapByPhysics>();
            player.AddComponent<FogOfWar.FowViewer>();
            foreach (GameObject o in new[] { fog, player, other }) o.SetActive(false);
            // The fields are filled straight after AddComponent; Unity calls Start later, before
            // the component's first update, so TouchExplore sees them when it starts.
            TouchExplore touch = main.Find("GameCamera").gameObject.AddComponent<TouchExplore>();
            touch.fog = fog;
            touch.fogPlayer = player;
            touch.fogPlayerOther = other;
        }

        static string Items()
        {
            // The names are sorted, so the children's order does not matter.
            return string.Join(",", GameObject.Find("LittleMain").transform.Find("Map/body/props").Cast<Transform>().Select(t => t.name).OrderBy(n => n));
        }

        /// <summary>Holds the joystick (the screen's lower half) pushed by (dx, dy) until done.</summary>
        static void Walk(PlayerHost host, int dx, int dy, Func<bool> done)
        {
            // 540 400 lies in the lower half, where the joystick is; a dx of 800 pushes the
            // pointer to 1340.
            host.Execute("pointer down 540 400");
            host.Execute("pointer move " + (540 + dx) + " " + (400 + dy));
            // At most 200 steps of three frames, so a walk that never arrives ends and the assert
            // after it fails.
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
                host.Execute("click UIRoot/Message/UIMain2/Main/Bottom/selectButton/LevelBtn");
                host.Execute("click " + Level + "LevelTab/backBtn");
                host.Execute("click " + Level + "MainTab/main/Viewport/Content/levelTheme (1)");
                // One attempt left out of one.
                Assert.Contains("RestTime:1/1", PlayerHost.FindPath(Level + "ExploreTab_Main/main/exploreRestTime").GetComponent<MultiText>().text);
                host.Execute("click " + Level + "ExploreTab_Main/main/ConFirmButton");
                host.Execute("tick 5");
                // the scene is loaded; until its camera starts, the screen stays masked
                Assert.True(SceneManager.GetSceneByName("explore").isLoaded && PlayerHost.FindPath("UIRoot/Net/UIMask").activeSelf);
                // Laid out only after the scene has loaded, which the check above shows.
                LayOutScene();
                host.Execute("tick 30");
                // Layer 1 holds items 1 and 2.
                Assert.Equal("1,2", Items());
                Assert.False(PlayerHost.FindPath("UIRoot/Net/UIMask").activeSelf);

                // the hero card is dragged from the bar (UIExplore.layout) up onto the start grid's centre, clear of its spots:
                // it stands on the first free spot, once
                foreach (string pointer in new[] { "down 540 160", "move 540 400", "move 540 960", "up 540 960" })
                    host.Execute("pointer " + pointer);
                Transform born = ExploreManager.Inst.colPrepar.transform.parent.parent.Find("born");
                // Only heroBorn1 holds an AI: the card was dragged once, and the hero stands once.
                Assert.Equal(new[] { "heroBorn1" }, born.Cast<Transform>().Select(t => t.name).Where(ExploreManager.Inst.IsContainsKeyCreatAIDic));
                host.Execute("click UIRoot/Back/UIExplore/Prepare/endBtn");
                Assert.Equal(ProcessState.Run, ExploreManager.Inst.GameState);
                // right to grid 1's item, then up to grid 2's
                Transform hero = ExploreAIManager.Inst.MainAIHero.Tran;
                // Taken before the walk, to check the gain of 2.
                int had = FunctionalPropManager.Inst.functionalProps[1].num;
                // Grid 1's item lies at x 19.5 or beyond.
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
                // With no attempt left, the confirm loads nothing.
                Assert.False(SceneManager.GetSceneByName("explore").isLoaded);
                host.Execute("click " + Level + "ExploreTab_Ad/AdBtn");
                host.Execute("tick 10");
                Assert.Equal(diamonds - world.Server.ExplorationPrice, server.Diamond);
                LayOutScene();
                host.Execute("tick 30");
                // The second layer holds items 2 and 3.
                Assert.Equal("2,3", Items());
                host.Execute("click UIRoot/Back/UIExplore/Prepare/bottom/giveupBtn");
            }
            finally
            {
                // Whatever failed above, the explore is left, the mask hidden and the main screen
                // shown again, so the other in-process classes start from the camp.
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
    /// <summary>The TempCamp rule, in-process: a stage and its resources follow from the camp's level.</summary>
    [Collection("InProcess")]
    public class TempCampRuleTests
    {
        public TempCampRuleTests(InProcessGame game) { }

        [Fact]
        public void TheStageAndItsResourcesFollowFromTheLevelsPassed()
        {
            TempcampMap map = TempCampProp.Inst.MapData;
            // The map belongs to the shared game; its level is put back whatever the asserts do.
            int saved = map.level;
            try
            {
                // TempCampAchievement: stage N needs N levels passed; stages 2 and 4 reward discount 20 and 40, stages 1 and 3 coins
                map.level = 5;
                Assert.Equal(4, TempCampProp.Inst.GetStageWithLevel());
                // Stage 4 includes stages 2 and 4: 20 + 40 = 60.
                Assert.Equal(60f, TempCampProp.Inst.GetResourcesWithLevel());
                map.level = 2;
                Assert.Equal(1, TempCampProp.Inst.GetStageWithLevel());
                // Stage 1 rewards only coins, so the resources are 0.
                Assert.Equal(0f, TempCampProp.Inst.GetResourcesWithLevel());
            }
            finally
            {
                map.level = saved;
            }
        }
    }
}

namespace Game.Tests
{
    using System;
    using GamePlayer;
    using UnityEngine;
    using UnityEngine.SceneManagement;

    /// <summary>
    /// In-process: the InstancePort scenes can't ship, so the test lays out what the code reads of them when they load;
    /// the scene's camera (TouchInstancePort) then starts the run as in Unity, and the run is played to its end.
    /// </summary>
    [Collection("InProcess")]
    public class InstancePortRunTests
    {
        /// <summary>Where the dungeon lies: apart from the camp's Map (as BattleFightTests' level).</summary>
        static readonly Vector3 Origin = new Vector3(-1000, 0, 0);

        static Transform Node(Transform parent, string path, float x = 0, float z = 0)
        {
            Transform t = parent;
            foreach (string name in path.Split('/'))
            {
                Transform child = t.Find(name);
                // A new node starts where its parent is.
                if (child == null) { child = new GameObject(name).transform; child.SetParent(t); child.position = t.position; }
                t = child;
            }
            // The offset is in world space from the parent, and only on x and z.
            t.position = t.parent.position + new Vector3(x, 0, z);
            return t;
        }

        /// <summary>
        /// The two scenes: InstancePortPre's team stand (LittleMainPre/Map/body/start/0..4); InstancePort's LittleMain with its map
        /// (two tower spots, four resource spots, ten zombie spawn points 15 m ahead, the team's five start points), AIManager's
        /// parents, the camera holding TouchInstancePort two levels below LittleMain, and the first level's UIEffectInstance2.
        /// </summary>
        static void LayOut(Scene scene, LoadSceneMode mode)
        {
            if (scene.name == "InstancePortPre")
            {
                Transform pre = new GameObject("LittleMainPre").transform;
                SceneManager.MoveGameObjectToScene(pre.gameObject, scene);
                // 50 m behind the dungeon's origin.
                pre.position = Origin + new Vector3(0, 0, -50);
                // The five stand points sit at x 0, 2, 4, 6 and 8.
                for (int i = 0; i < 5; i++) Node(pre, "Map/body/start/" + i, 2 * i);
            }
            else if (scene.name == "InstancePort")
            {
                Transform main = new GameObject("LittleMain").transform;
                SceneManager.MoveGameObjectToScene(main.gameObject, scene);
                main.position = Origin;
                Node(main, "AIManager/ZombiesParent");
                Node(main, "AIManager/CardsParent");
                Node(main, "Map/body/tower/1", -4, 2);
                Node(main, "Map/body/tower/2", 4, 2);
                // The resource spots sit at x -9, -3, 3 and 9, 8 m behind.
                for (int i = 1; i <= 4; i++) Node(main, "Map/body/resource/" + i, -9 + 6 * (i - 1), -8);
                // The spawn points run from x -9 to 9, 2 m apart.
                for (int i = 1; i <= 10; i++) Node(main, "Map/body/zombieBorn/" + i, -9 + 2 * (i - 1), 15);
                // The start points run from x -2 to 2.
                for (int i = 0; i < 5; i++) Node(main, "Map/body/cardBorn/" + i, i - 2);
                Transform camera = Node(main, "GameCamera/Camera", 0, -21.38f);
                camera.gameObject.AddComponent<Camera>();
                // TouchInstancePort is added after the rest of the map, since its Start hands the
                // scene over.
                camera.gameObject.AddComponent<TouchInstancePort>();
                SceneManager.MoveGameObjectToScene(new GameObject("UIEffectInstance2"), scene);
            }
        }

        readonly InProcessGame world;
        public InstancePortRunTests(InProcessGame world) { this.world = world; }

        [Fact]
        public void ARunGoesFromTheEntryThroughTheFightToAWinThatTheServerPays()
        {
            PlayerHost host = world.Host;
            GameServer.PlayerState server = world.Server.State;
            const string Main = "UIRoot/Back/UIInstancePortMain/";
            // Kept so the checkpoint can be restored afterwards and the diamonds paid can be
            // measured.
            int checkpoint = CheckpointProp.Inst.Level, diamonds = server.Diamond;
            // Each scene is laid out as it loads; the components added in the handler start only
            // after the layout is complete.
            SceneManager.sceneLoaded += LayOut;
            try
            {
                // a player past checkpoint 9 opens the dungeon from the level screen and enters its first level
                CheckpointProp.Inst.SetLevel(9);
                // The shared game may already show the level screen, so it is opened only when it
                // is not.
                if (PlayerHost.FindPath("UIRoot/Back/UILevel") == null || !PlayerHost.FindPath("UIRoot/Back/UILevel").activeSelf)
                    host.Execute("click UIRoot/Message/UIMain2/Main/Bottom/selectButton/LevelBtn");
                host.Execute("tick 5");
                host.Execute("click UIRoot/Back/UILevel/LevelTab/instancePortBtn");
                host.Execute("click UIRoot/High/UIInstancePort/ConFirmButton");
                host.Execute("tick 10");
                // the scene's camera has handed the scene over: the team is chosen, the fight begins
                Assert.Equal(1, InstancePortProp.Inst.Level);
                host.Execute("click " + Main + "Prepare/bottom/autoBtn");
                host.Execute("click " + Main + "Prepare/bottom/startBtn");
                host.Execute("tick 15");
                Assert.Equal(ProcessStateAug.Run, InstancePortManager.Inst.GameState);
                Assert.Null(GameObject.Find("LittleMainPre"));
                // level 1's three waves and its boss come from the spawn points; the two towers and the team clear them
                for (int s = 0; s < 200 && InstancePortManager.Inst.GameState == ProcessStateAug.Run; s++) host.Execute("wait 1");
                // At most 200 s of game time pass before the state is checked.
                Assert.Equal(ProcessStateAug.End, InstancePortManager.Inst.GameState);
                Assert.Equal(InstancePortAIManager.Inst.CurZombiesCount, InstancePortAIManager.Inst.CurZombiesDiedNum);
                host.Execute("tick 60");
                // the first clear: the server pays its first-pass and pass diamonds (InstancePortDifficulty 1: 100 + 50)
                Assert.Equal(1, server.DeId);
                // 100 + 50 = 150.
                Assert.Equal(diamonds + 150, server.Diamond);
                // The local diamonds match the server's.
                Assert.Equal(server.Diamond, PlayerProp.Inst.Coin);
                Assert.True(PlayerHost.FindPath(Main + "End/Victory/Main/Viewport/Content/Diamond1").activeInHierarchy);
                // back to the camp's level screen, the dungeon's entry offering level 2
                host.Execute("click " + Main + "End/Victory");
                host.Execute("tick 5");
                Assert.Equal(FunModuleEnum.Main, GameProp.Inst.FunModule);
                Assert.Null(GameObject.Find("LittleMain"));
                Assert.True(PlayerHost.FindPath("UIRoot/Message/UIMain2").activeSelf);
                Assert.Equal("2", PlayerHost.FindPath("UIRoot/High/UIInstancePort/Level/LevelText").GetComponent<UnityEngine.UI.Text>().text);
            }
            finally
            {
                // Unsubscribed whatever happened, so no later scene load in another class is laid
                // out as the dungeon.
                SceneManager.sceneLoaded -= LayOut;
                if (GameProp.Inst.IsInstancePort) InstancePortManager.Inst.Exit();
                // Closes the entry screen; the checkpoint then goes back to where it was.
                host.Execute("click UIRoot/High/UIInstancePort/background");
                CheckpointProp.Inst.SetLevel(checkpoint);
            }
        }
    }

    /// <summary>
    /// In-process: a TempCamp fight. The TempCamp scene can't ship (no scene files), so the test lays out what the code reads
    /// from it once the game has loaded it, and lets the day camera's TouchTempCamp start the camp as Unity would.
    /// </summary>
    [Collection("InProcess")]
    public class TempCampFightTests
    {
        const string Camp = "UIRoot/Normal/UITempCampMain/";
        /// <summary>Where the scene lies: apart from the camp's Map and a level's scene (BattleFightTests).</summary>
        static readonly Vector3 Origin = new Vector3(2000, 0, 0);

        readonly InProcessGame world;
        public TempCampFightTests(InProcessGame world) { this.world = world; }

        static Transform Node(Transform parent, string path, float x = 0, float z = 0)
        {
            foreach (string name in path.Split('/'))
            {
                Transform child = parent.Find(name);
                // New nodes start at Origin, and the last node of the path is placed at Origin
                // plus the offset, in world space.
                if (child == null) { child = new GameObject(name).transform; child.SetParent(parent); child.position = Origin; }
                parent = child;
            }
            parent.position = Origin + new Vector3(x, 0, z);
            return parent;
        }

        /// <summary>
        /// The TempCamp scene: its cameras, the gate (Map/root/1: its body on the door layer, then its day and night looks) with the
        /// card places in front of it, four zombie start points 20 m out, the supply car and its stop, the AI holders, and the
        /// chapter name plates of UIEffectTempManager. The day camera's TouchTempCamp comes last: its Start hands the scene over.
        /// </summary>
        static void LayOutScene()
        {
            Scene scene = SceneManager.GetSceneByName("TempCamp");
            Transform main = new GameObject("TempCamp").transform, plates = new GameObject("UIEffectTempManager").transform;
            main.position = Origin;
            SceneManager.MoveGameObjectToScene(main.gameObject, scene);
            SceneManager.MoveGameObjectToScene(plates.gameObject, scene);
            Node(main, "CameraManager/night").gameObject.AddComponent<Camera>();
            GameObject change = Node(main, "CameraManager/change").gameObject;
            change.AddComponent<Camera>();
            change.AddComponent<Animator>();
            GameObject gate = Node(main, "Map/root/1/gate").gameObject;
            gate.layer = (int)GameLayer.Door;
            // A 1 × 2 × 1 box collider gives the gate a body on its layer.
            gate.AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);
            Node(main, "Map/root/1/day");
            Node(main, "Map/root/1/night");
            for (int i = 0; i < 4; i++)
            {
                // The card places sit at x -3, -1, 1 and 3, in two rows at z 3 and 1.
                Node(main, "Map/Place/Card/" + i + "/0", -3 + 2 * i, 3);
                Node(main, "Map/Place/Card/" + i + "/1", -3 + 2 * i, 1);
                // The zombie start points sit at x -9, -3, 3 and 9.
                Node(main, "Map/born/" + i, -9 + 6 * i, 20);
                // Roots 2 and 3 sit beside the gate, at x -4 and 4.
                if (i > 1) Node(main, "Map/root/" + i, -4 + 8 * (i - 2), -3);
            }
            Node(main, "Map/body/support_car/huowu");
            Node(main, "Map/body/support_car").gameObject.AddComponent<Animator>();
            foreach (string path in new[] { "Map/path/carAdd", "Map/Place/obstacles", "Map/other/guidepoint1", "Map/carParent", "AIManager/CardsParent",
                "AIManager/ZombiesParent", "AIManager/TowerParent", "AIManager/RoadBackParent", "AIManager/SkilParent", "AIManager/Skill4" })
                Node(main, path);
            // Plates 1 and 2, each with its name text.
            for (int i = 1; i <= 2; i++) Node(plates, "roomName/" + i + "/nameImg/nameT").gameObject.AddComponent<UnityEngine.UI.Text>();
            GameObject day = Node(main, "CameraManager/day", 0, -10).gameObject;
            day.AddComponent<Camera>();
            day.AddComponent<YF.DiteScrpts.Dev.TelveTixCameraBaseMate>();
            // Added last: its Start hands the scene over, so everything it reads must already be
            // there; it runs at the next tick.
            day.AddComponent<TouchTempCamp>();
        }

        /// <summary>
        /// From the event screen's button into the camp with its scene laid out, then the fight from the camp's start button; hands over,
        /// and leaves the camp (and its level) as they were afterwards.
        /// </summary>
        void Fight(System.Action<PlayerHost, AIDoorPlank_Tempcamp> fight)
        {
            PlayerHost host = world.Host;
            // Put back in the finally block, so the other fight starts from the same level.
            int level = TempCampProp.Inst.Level;
            try
            {
                // what the main screen's TimeCamp button does (ModeTests); then the event screen's own button
                UIManager.Show<UITempCamp>();
                host.Execute("tick 2");
                host.Execute("click UIRoot/Back/UITempCamp/Main/Button");
                host.Execute("tick 2");
                Assert.True(SceneManager.GetSceneByName("TempCamp").isLoaded);
                LayOutScene();
                host.Execute("tick 2");
                AIDoorPlank_Tempcamp gate = TempCampAIManager.Inst.GetDoor();
                // 8000 at the start; the won fight expects between 1 and 7000, so at least 1000
                // lost while the gate still stands.
                Assert.Equal(8000, gate.MaxHp);
                host.Execute("click " + Camp + "Main/Botton/startBtn");
                host.Execute("wait 3");
                Assert.Equal(ProcessStateAug.Run, TempCampManage.Inst.GameState);
                fight(host, gate);
            }
            finally
            {
                // Leaves the camp if the game is still in it, so other classes start from the main
                // screen.
                if (GameProp.Inst.FunModule == FunModuleEnum.TempCamp) TempCampManage.Inst.Exit();
                TempCampProp.Inst.SetLevel(level, false);
                host.Execute("tick 5");
            }
        }

        /// <summary>
        /// The level's zombies beat on the gate until the time is up; the gate holds, so the level is won and the next one is credited on
        /// the server; the camp shows again, and its exit leads back to the main screen.
        /// </summary>
        [Fact]
        public void AFightHeldToTheEndWinsTheLevelOnTheServerAndTheCampShowsAgain()
        {
            Fight((host, gate) =>
            {
                int level = TempCampProp.Inst.Level;
                // At most 130 s of waiting for the level's time to run out.
                for (int s = 0; s < 130 && TempCampManage.Inst.GameState == ProcessStateAug.Run; s++) host.Execute("wait 1");
                Assert.Equal(ProcessStateAug.End, TempCampManage.Inst.GameState);
                Assert.True(TempCampManage.Inst.IsWin);
                // the level's four zombies reached the gate and beat on it (TempcampZombie 1..4)
                Assert.InRange(gate.Hp, 1, 7000);
                host.Execute("tick 2");
                // One level more, both locally and on the server.
                Assert.Equal(level + 1, TempCampProp.Inst.Level);
                Assert.Equal(level + 1, world.Server.State.ActivityLevel);
                Assert.Contains("\"level\":" + (level + 1), world.Server.State.ActivityMapData);
                // the victory screen: the output per minute before and after (TempcampOutput rows 1 and 2)
                string end = host.Tree(Camp + "End/Victory/VictoryMain/main/earnings");
                Assert.Contains("oldNumber \"10/m\"", end);
                Assert.Contains("newNumber \"20/m\"", end);

                host.Execute("click " + Camp + "End/Victory/VictoryMain/bg");
                host.Execute("wait 2");
                Assert.Equal(ProcessStateAug.Prepare, TempCampManage.Inst.GameState);
                Assert.True(PlayerHost.FindPath(Camp + "Main").activeInHierarchy);
                host.Execute("click " + Camp + "Main/Top/exitBtn");
                // The exit asks first, and confirming leaves.
                host.Execute("click UIRoot/Message/UITIPS/BG/ConFirmButton");
                host.Execute("tick 3");
                Assert.Equal(FunModuleEnum.Main, GameProp.Inst.FunModule);
                Assert.False(SceneManager.GetSceneByName("TempCamp").isLoaded);
                Assert.True(PlayerHost.FindPath("UIRoot/Back/UIMain").activeInHierarchy);
            });
        }

        /// <summary>Leaving a fight through its exit button loses it: the level stays, and the camp comes back to its preparation.</summary>
        [Fact]
        public void AFightLeftEarlyIsLostAndTheLevelStays()
        {
            Fight((host, gate) =>
            {
                // Both are kept to show that the loss changes neither.
                int level = TempCampProp.Inst.Level, onServer = world.Server.State.ActivityLevel;
                host.Execute("click " + Camp + "Game/Top/ExitBtn");
                host.Execute("click UIRoot/Message/UITIPS/BG/ConFirmButton");
                host.Execute("tick 2");
                Assert.Equal(ProcessStateAug.End, TempCampManage.Inst.GameState);
                Assert.False(TempCampManage.Inst.IsWin);
                Assert.True(PlayerHost.FindPath(Camp + "End/Lose").activeInHierarchy);
                Assert.Equal(level, TempCampProp.Inst.Level);
                Assert.Equal(onServer, world.Server.State.ActivityLevel);
                // 3 s until the camp returns to its preparation.
                host.Execute("wait 3");
                Assert.Equal(ProcessStateAug.Prepare, TempCampManage.Inst.GameState);
                Assert.True(PlayerHost.FindPath(Camp + "Main").activeInHierarchy);
            });
        }
    }
}
