using System;
using System.IO;
using System.Linq;
using GamePlayer;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// In-process, on the shipped camp map (src/Resources/resource_prefab_other/Map.layout: the gate at the origin with its
    /// four planks, zombie start points 20 m out, room 3's turret spot behind the gate, the rats' areas and the guards' patrol): the night comes.
    /// </summary>
    [Collection("InProcess")]
    public class DefenceTests
    {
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
            // the rats come too, the first in the camp's far right area (Map other/mouse/4), on the Zombie layer
            AIZombies_Mouse rat = Physics.OverlapSphere(MapManager.Inst.other.Find("mouse/4/0").position, 5, LayerMask.GetMask("Zombie"))
                .Select(c => c.GetComponent<ColTools>()?.ai).OfType<AIZombies_Mouse>().FirstOrDefault();
            Assert.NotNull(rat);

            // they walk to the gate and beat on its planks; the turret shoots them there (tower damage counted, all 8 killed)
            WaitUntil(23, 0);
            Assert.True(gate.Hp < gate.HpMax, "the gate is hit: " + gate.Hp);
            // the first night is a zombie tide: lairs rise at the map's lair points and send more; the wave's 8 are down by now
            Assert.Contains(AIManager.Inst.GetZombiesListPosList(), p => p == MapManager.Inst.path.Find("zombieLair/0").position
                || p == MapManager.Inst.path.Find("zombieLair/1").position || p == MapManager.Inst.path.Find("zombieLair/2").position);
            Assert.True(StatisticManager.Inst.GetData(StatisticType.ZombieKillNum) - killsBefore >= 8);
            // the kills count toward the daily task of three (TaskDaily 2)
            Assert.Equal(3, TaskDailyProp.Inst.CurrentDailyTaskDic[2].ProcessValue);
            Assert.True(StatisticManager.Inst.GetData(StatisticType.TowerDamage, turret.ID) >= 100 + 100 + 80 + 100 + 80 + 100 + 300 + 80);
            // the night guard's patrol (Map path/route1..3) passes it and shoots it, long before the rats leave at 06:00
            Assert.True(rat.IsDie && rat.Hp <= 0, "the rat is shot: hp " + rat.Hp);
            // the hour's broadcast that reaches the shot rat pays its killer no second time
            Func<int> debris = () => ScienceManage.Inst.NotReceiveGeneDebris + AIManager.Inst.GetAIHumans(EmployeeType.Guard).OfType<AIGuards>().Sum(g => g.GeneDebris);
            int paid = debris();
            rat.HourToBroadcast(TimeManager.Inst.H);
            Assert.Equal(paid, debris());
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
