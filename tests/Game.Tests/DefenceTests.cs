using System;
using System.IO;
using System.Linq;
using GamePlayer;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Job 5 in-process: the camp's Map prefab can't ship, so the test lays out the nodes the base-defence code reads from it
    /// (zombie start points, the gate's gathering point, the rooms' facility spots), then lets the night come.
    /// </summary>
    [Collection("InProcess")]
    public class DefenceTests
    {
        internal static GameObject Prefab(ABProjectEnum bundle, string name)
        {
            return LoadABManager.Inst.LoadAsset<GameObject>(GameProp.Inst.ABGetWay(true), GameProp.Inst.ABGetPath(true), bundle + ".assetbundle", name);
        }

        static void Place(Transform map, string path, float x, float z)
        {
            map.Find(path).position = new Vector3(x, 0, z);
        }

        /// <summary>
        /// The camp map (Map, resource_prefab_other): the gate (room 1) at the origin with its four planks side by side,
        /// the gathering point in front of it, four zombie start points 20 m out, the rats' four areas, room 3's automatic turret
        /// behind the gate (its range reaches just past the gate); the planks and zombies on their physics layers.
        /// </summary>
        internal static void LayOutCamp()
        {
            foreach (GameLayer layer in Enum.GetValues(typeof(GameLayer))) EngineLoop.SetLayerName((int)layer, layer.ToString());
            Transform map = Prefab(ABProjectEnum.resource_prefab_other, "Map").transform;
            for (int i = 1; i <= 4; i++)
            {
                Place(map, "path/zombie/startOrd" + i, -9 + 6 * (i - 1), 20);
                Place(map, "root/1/dot/" + i, -3 + 2 * (i - 1), 0);
                Place(map, "other/mouse/" + i + "/0", -20 + 8 * i, -10);
            }
            Place(map, "other/atkWith_1", 0, 1.5f);
            Place(map, "root/2/dot/10", -6, -1);
            Place(map, "root/3/dot/13", 0, -5);
            // facilities are loaded asynchronously, as an Object (BaseRoom.CreatAIInstrument)
            GameObject plank = (GameObject)LoadABManager.Inst.LoadAsset<UnityEngine.Object>(GameProp.Inst.ABGetWay(true), GameProp.Inst.ABGetPath(true), ABProjectEnum.resource_prefab_instrument + ".assetbundle", "doorplank_1");
            plank.layer = (int)GameLayer.Door;
            plank.AddComponent<BoxCollider>().size = new Vector3(2, 2, 1);
            foreach (int kind in new[] { 1, 101, 102, 2, 3 })
            {
                GameObject zombie = Prefab(ABProjectEnum.resource_prefab_zombie, "zombie" + kind);
                zombie.layer = (int)GameLayer.Zombie;
                zombie.GetComponent<CapsuleCollider>().radius = 0.4f;
            }
        }

        readonly InProcessGame camp;
        public DefenceTests(InProcessGame camp) { this.camp = camp; }

        /// <summary>Lets the camp's clock run (a game hour is 30 s) until it shows h:m.</summary>
        void WaitUntil(int h, int m)
        {
            for (int s = 0; s < 600 && !(TimeManager.Inst.H == h && TimeManager.Inst.M >= m); s++) camp.Host.Execute("wait 1");
            Assert.Equal(h, TimeManager.Inst.H);
        }

        [Fact]
        public void AtNightTheFirstWaveBeatsOnTheGateAndTheTurretShootsItDown()
        {
            DoorRoom gate = MapManagerProp.Inst.GetDoorRoom();
            Assert.Equal(4, gate.GetDoorPlanks().Count);
            Assert.Equal(1000, gate.HpMax);
            // what room 3's buy button does for its automatic turret (UIRoom.Click_BuyBtn); it needs no gunner
            TowerRoom towers = (TowerRoom)MapManagerProp.Inst.GetRoom(3);
            towers.ContentUpgrade(1);
            camp.Host.Execute("tick 5");
            AITower turret = towers.GetAITower(1);
            Assert.IsType<AITurret>(turret);

            float killsBefore = StatisticManager.Inst.GetData(StatisticType.ZombieKillNum);
            // 21:00 the night begins with the fixed first wave (GuideZombiesGenerateData), kind 1 from the first start point first
            WaitUntil(21, 6);
            Assert.Equal(new[] { 1, 1, 2, 1, 2, 1, 3, 2 }, AIManager.Inst.zombiesGeneratedList.Select(z => z.ID));
            Assert.Equal(1, AIManager.Inst.ZombiesNum);
            Vector3 first = AIManager.Inst.GetZombiesListPosList()[0];
            Assert.InRange(first.x, -9.5f, -7);
            Assert.InRange(first.z, 15, 20);

            // they walk to the gate and beat on its planks; the turret shoots them there (tower damage counted, all 8 killed)
            WaitUntil(23, 0);
            Assert.True(gate.Hp < gate.HpMax, "the gate is hit: " + gate.Hp);
            Assert.Equal(0, AIManager.Inst.ZombiesNum);
            Assert.Equal(8, StatisticManager.Inst.GetData(StatisticType.ZombieKillNum) - killsBefore);
            Assert.True(StatisticManager.Inst.GetData(StatisticType.TowerDamage, turret.ID) >= 100 + 100 + 80 + 100 + 80 + 100 + 300 + 80);
        }

        [Fact]
        public void OnTheFirstNightTheGateTakesLessOnceHalfBrokenAndHoldsAtOneHp()
        {
            DoorRoom gate = MapManagerProp.Inst.GetDoorRoom();
            float hp = gate.Hp;
            try
            {
                gate.DropHp(hp - 600);
                Assert.Equal(600, gate.Hp);
                gate.DropHp(200);
                Assert.Equal(400, gate.Hp);
                // below half the damage is cut to 30%
                gate.DropHp(100);
                Assert.Equal(370, gate.Hp, 3);
                // it never falls: the first night's gate keeps 1 hp
                gate.DropHp(10000);
                Assert.Equal(1, gate.Hp);
            }
            finally
            {
                gate.AddHp(hp - gate.Hp);
            }
        }
    }
}
