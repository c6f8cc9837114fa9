// Stand-in for the game's server: science, tasks (build tasks, main/chapter, daily/weekly, seven-day, prosperity,
// checkpoint awards, exploration, recruiting, random events), props, and the daily reset of the day's counters.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public partial class StandInServer
    {
        /// <summary>Prices: unlocking the third science skill bar, a refresh of the refugees (UIEmploy's 20), one more exploration;
        /// a speed-up costs a diamond per started SpeedUpSeconds of the rest (UIBuild.Get_AccelerateDiamond).</summary>
        public int SkillBarPrice = 100, EnlistPrice = 20, ExplorationPrice = 20, SpeedUpSeconds = 20;
        /// <summary>Highest level of the science point machine when the table is absent.</summary>
        public int ScienceMaxLevel = 20;

        private void RegisterTasks()
        {
            On("science/list", r => new JObject { ["level"] = State.ScienceLevel, ["unlockScienceSkillBar"] = State.UnlockScienceSkillBar });
            On("science/money_up_level", ScienceUp);
            On("science/unlock_skill_bar", UnlockSkillBar);

            On("task/create_task_builder", CreateBuildTask);
            On("task/speed_up_task_builder", SpeedUpBuildTask);
            On("task/over_task_builder", FinishBuildTask);
            On("task/task_builders", r =>
            {
                var t = State.BuildTasks.FirstOrDefault(x => x.BuildTargetId == Int(r, "buildTargetId"));
                return t != null ? BuildTaskData(t) : BuildTaskData(new BuildTaskState { BuildTargetId = Int(r, "buildTargetId") });
            });
            On("task/task_chapter_receive", ChapterReceive);
            On("task/daily_weekly_collection", DailyWeeklyReceive);
            On("task/seven_day_task_activate", r =>
            {
                if (State.CreateSevenDay == 0)
                    State.CreateSevenDay = NowMs;
                return new JObject { ["createSevenDay"] = State.CreateSevenDay, ["currentDawnSevenDay"] = new DateTimeOffset(Clock().UtcDateTime.Date, TimeSpan.Zero).ToUnixTimeMilliseconds() };
            });
            On("task/seven_day_task_receive", SevenDayReceive);
            On("task/prosperity", r =>
            {
                int pid = Int(r, "pid");
                if (State.ProsperityClaimed.Contains(pid))
                    throw new ServerRefusal(CodeRefused, "prosperity reward taken");
                State.ProsperityClaimed.Add(pid);
                var row = Tables.Row("Prosperity", pid);
                if (row != null)
                    Reward(ServerTables.Int(row, "awardType"), ServerTables.Int(row, "awardNum"));
                else
                    State.Diamond += 20;
                return State.Diamond;
            });
            On("task/checkpoint_award", CheckpointAward);
            On("task/exploration_reward", r => { Spend(ExplorationPrice); State.ExplorationBuys++; return State.Diamond; });
            On("task/enlist_npc", r => { Spend(EnlistPrice); State.NpcEnlisted++; return State.Diamond; });
            On("task/random_event_reward", r =>
            {
                int id = Int(r, "randomEventId");
                if (id <= 0)
                    throw new ServerRefusal(CodeRefused, "unknown random event");
                State.RandomEventsRewarded.Add(id);
                State.Diamond += 10;
                return State.Diamond;
            });

            // the items found (an explore's finds, ExploreManager.ExploreComplete) are added; the answer is what was credited
            On("props/update_get_list", r =>
            {
                State.Gold = Keep(r, "gold", State.Gold);
                var credited = new JArray();
                foreach (JToken p in r["propList"] as JArray ?? new JArray())
                {
                    int id = (int?)p["id"] ?? 0, num = Math.Max(0, (int?)p["num"] ?? 0);
                    State.Props[id] = (State.Props.ContainsKey(id) ? State.Props[id] : 0) + num;
                    credited.Add(new JObject { ["id"] = id, ["num"] = num });
                }
                return credited;
            });
            On("props/count", r =>
            {
                int id = Int(r, "id");
                State.Gold = Keep(r, "gold", State.Gold);
                State.Props[id] = (State.Props.ContainsKey(id) ? State.Props[id] : 0) + 1;
                return PropsAnswer(null);
            });
            On("props/effect", r =>
            {
                int id = Int(r, "id");
                State.Gold = Keep(r, "gold", State.Gold);
                int have;
                if (!State.Props.TryGetValue(id, out have) || have <= 0)
                    throw new ServerRefusal(CodeNotEnough, "no such item to use");
                State.Props[id] = have - 1;
                State.PropsInEffect.Add(id);
                return PropsAnswer(new JArray(new JObject { ["id"] = id, ["num"] = 1 }));
            });

            On("daily_exploration/reward", DailyExplorationReward);
            On("daily_exploration/revive", r => { State.Revives++; return State.Diamond; });
        }

        /// <summary>At the first call of a new day: the day's counters start again.</summary>
        private void DailyReset()
        {
            var s = State;
            string today = NowText().Substring(0, 10);
            if (s.LastDay == today)
                return;
            bool first = s.LastDay == "";
            s.LastDay = today;
            if (first)
                return;
            s.CardAdWatched = 0;
            s.PayAdNum = 0;
            s.ShopRemainRefresh = ShopFreeRefresh;
            s.DeCount = 3;
            s.Revives = 0;
            s.ActivityAdCount = 3;
            foreach (var m in s.MonthCards)
            {
                m.RewardTaken = false;
                if (m.RemainDay > 0) m.RemainDay--;
            }
        }

        private JArray PropList()
        {
            return new JArray(State.Props.OrderBy(kv => kv.Key).Select(kv => new JObject { ["id"] = kv.Key, ["num"] = kv.Value }));
        }

        private JObject PropsAnswer(JArray consumed)
        {
            return new JObject { ["consumeList"] = consumed ?? new JArray(), ["mergeList"] = new JArray(), ["propsList"] = PropList(), ["remainDiamond"] = State.Diamond };
        }

        // ---------------- science ----------------
        private object ScienceUp(JObject r)
        {
            var s = State;
            int max = Tables.ScienceExpend.Count > 0 ? Tables.ScienceExpend.Keys.Max() : ScienceMaxLevel;
            if (s.ScienceLevel >= max)
                throw new ServerRefusal(CodeRefused, "science at top level");
            Spend(Tables.ScienceCost(s.ScienceLevel));
            s.ScienceLevel++;
            return new JObject { ["level"] = s.ScienceLevel, ["remainDiamond"] = s.Diamond };
        }

        private object UnlockSkillBar(JObject r)
        {
            var s = State;
            if (s.UnlockScienceSkillBar > 0)
                throw new ServerRefusal(CodeRefused, "skill bar unlocked already");
            Spend(SkillBarPrice);
            s.UnlockScienceSkillBar = 1;
            return new JObject { ["unlockNum"] = s.UnlockScienceSkillBar, ["remainDiamond"] = s.Diamond };
        }

        // ---------------- build tasks (times in server seconds) ----------------
        private JObject BuildTaskData(BuildTaskState t)
        {
            return new JObject { ["buildStartRealTime"] = t.BuildStartRealTime, ["buildTargetId"] = t.BuildTargetId, ["needPeople"] = t.NeedPeople ? "1" : "0", ["duration"] = t.Duration, ["remainDiamond"] = State.Diamond };
        }

        private static JObject BuildTaskStr(BuildTaskState t)
        {
            return new JObject { ["buildStartRealTime"] = t.BuildStartRealTime.ToString(), ["buildTargetId"] = t.BuildTargetId.ToString(), ["needPeople"] = t.NeedPeople ? "1" : "0", ["duration"] = t.Duration.ToString() };
        }

        private int BuildRest(BuildTaskState t)
        {
            if (t.BuildStartRealTime <= 0)
                return t.Duration;
            return (int)Math.Max(0, t.BuildStartRealTime + t.Duration - NowSec);
        }

        private object CreateBuildTask(JObject r)
        {
            int target = Int(r, "buildTargetId");
            if (target <= 0)
                throw new ServerRefusal(CodeRefused, "no build target");
            var t = State.BuildTasks.FirstOrDefault(x => x.BuildTargetId == target);
            if (t == null)
            {
                t = new BuildTaskState { BuildTargetId = target };
                State.BuildTasks.Add(t);
            }
            float duration;
            float.TryParse(Str(r, "duration"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out duration);
            t.Duration = Math.Max(0, (int)duration);
            t.NeedPeople = Str(r, "needPeople") == "1";
            // the work starts when a worker is on it
            if (t.NeedPeople && t.BuildStartRealTime <= 0)
                t.BuildStartRealTime = NowSec;
            return BuildTaskData(t);
        }

        private object SpeedUpBuildTask(JObject r)
        {
            int target = Int(r, "buildTargetId");
            var t = State.BuildTasks.FirstOrDefault(x => x.BuildTargetId == target);
            if (t == null)
                throw new ServerRefusal(CodeRefused, "no build task for " + target);
            Spend((int)Math.Ceiling(BuildRest(t) / (double)SpeedUpSeconds));
            State.BuildTasks.Remove(t);
            return BuildTaskData(t);
        }

        private object FinishBuildTask(JObject r)
        {
            int target = Int(r, "buildTargetId");
            var t = State.BuildTasks.FirstOrDefault(x => x.BuildTargetId == target);
            if (t == null)
                throw new ServerRefusal(CodeRefused, "no build task for " + target);
            if (t.BuildStartRealTime <= 0 || BuildRest(t) > 5)
                throw new ServerRefusal(CodeRefused, "build not over");
            State.BuildTasks.Remove(t);
            return BuildTaskData(t);
        }

        // ---------------- tasks ----------------
        /// <summary>Grants a table reward: type 2 diamonds, 3 coupons, 5 a card (num = card id); type 1 (gold) is the client's own.</summary>
        private void Reward(int type, int num)
        {
            if (type == 2) State.Diamond += num;
            else if (type == 3) State.Coupon += num;
        }

        private object ChapterReceive(JObject r)
        {
            int id = Int(r, "id");
            bool chapter = Str(r, "type") == "1";
            string key = (chapter ? "c" : "t") + id;
            if (State.TaskChaptersClaimed.Contains(key))
                throw new ServerRefusal(CodeRefused, "reward taken");
            var row = Tables.Row(chapter ? "TaskChapter" : "Task", id);
            if (row != null)
                Reward(ServerTables.Int(row, "RweardType"), ServerTables.Int(row, "RweardNum"));
            else
                State.Diamond += chapter ? 50 : 10;
            State.TaskChaptersClaimed.Add(key);
            return new JObject { ["chapterId"] = id, ["coupon"] = State.Coupon, ["currentDiamond"] = State.Diamond };
        }

        private object DailyWeeklyReceive(JObject r)
        {
            int id = Int(r, "active");
            string type = Str(r, "type") == "1" ? "1" : "0";
            string period = type == "0" ? NowText().Substring(0, 10) : WeekEnd.ToString();
            string key = type + ":" + id + ":" + period;
            if (State.DailyWeeklyClaimed.Contains(key))
                throw new ServerRefusal(CodeRefused, "reward taken");
            // "active" is the chest's points (TaskDailyProp.GetActivityRewards: daily chest N sends N*20, weekly chest N sends (N-5)*20)
            var row = Tables.Row("TaskDailyActivity", id / 20 + (type == "1" ? 5 : 0));
            if (row != null)
            {
                string[] types = row["rweardtype"].Split(',');
                string[] values = row["rweardvalue"].Split(',');
                for (int i = 0; i < types.Length && i < values.Length; i++)
                {
                    int t, v;
                    if (int.TryParse(types[i], out t) && int.TryParse(values[i], out v))
                        Reward(t, v);
                }
            }
            else
                State.Diamond += 20;
            State.DailyWeeklyClaimed.Add(key);
            return new JObject { ["active"] = id, ["remainDiamond"] = State.Diamond, ["type"] = int.Parse(type) };
        }

        private object SevenDayReceive(JObject r)
        {
            int id = Int(r, "sdId");
            bool task = Str(r, "type") == "1";
            string key = (task ? "t" : "a") + id;
            if (State.CreateSevenDay == 0)
                throw new ServerRefusal(CodeRefused, "seven-day tasks not started");
            if (State.SevenDayClaimed.Contains(key))
                throw new ServerRefusal(CodeRefused, "reward taken");
            var card = new JObject { ["id"] = 0, ["order"] = 0, ["currentNum"] = 0, ["totalNum"] = 0 };
            var row = Tables.Row(task ? "TaskSevenDay" : "TaskSevenDayAward", id);
            int type = row == null ? 2 : ServerTables.Int(row, task ? "RweardType" : "Type");
            int num = row == null ? 20 : ServerTables.Int(row, task ? "RweardNum" : "Num");
            if (type == 4 && Tables.CardRarity.ContainsKey(num))
            {
                int count = row != null && task ? Math.Max(1, ServerTables.Int(row, "RweardNum2")) : 1;
                var c = Card(num);
                c.Remainder += count;
                card = new JObject { ["id"] = c.Id, ["order"] = c.Order, ["currentNum"] = count, ["totalNum"] = c.Remainder };
            }
            else
                Reward(type, num);
            State.SevenDayClaimed.Add(key);
            if (task && !State.SevenDaysIds.Contains(id))
                State.SevenDaysIds.Add(id);
            return new JObject { ["remainCoupon"] = State.Coupon, ["remainDiamond"] = State.Diamond, ["tcard"] = card };
        }

        private object CheckpointAward(JObject r)
        {
            int level = Int(r, "checkPointId");
            if (level <= 0)
                throw new ServerRefusal(CodeRefused, "unknown checkpoint");
            bool first = !State.CheckpointsAwarded.Contains(level);
            // the level's awards from the Checkpoint table: type 1 coins, type 2 diamonds
            int diamonds = 0, gold = 0;
            var row = Tables.Row("Checkpoint", level);
            if (first && row != null)
            {
                foreach (var n in new[] { "1", "2" })
                {
                    int amount = (int)Math.Round(double.Parse(row["award" + n], System.Globalization.CultureInfo.InvariantCulture));
                    if (row["awardtype" + n] == "1") gold += amount;
                    else if (row["awardtype" + n] == "2") diamonds += amount;
                }
            }
            State.Diamond += diamonds;
            if (first)
                State.CheckpointsAwarded.Add(level);
            State.CheckpointId = Math.Max(State.CheckpointId, level);
            return new JObject
            {
                ["awardDiamond"] = diamonds,
                ["gold"] = gold,
                ["remainDiamond"] = State.Diamond,
                ["remainCoupon"] = State.Coupon,
                ["awardCoupon"] = 0, // the table names coins and diamonds only (the client shows at most two rewards)
                ["tcard"] = new JObject { ["id"] = 0, ["order"] = 0, ["currentNum"] = 0, ["totalNum"] = 0 },
            };
        }

        private object DailyExplorationReward(JObject r)
        {
            var s = State;
            int deId = Int(r, "deId");
            // the level's diamonds from the InstancePortDifficulty table: PassReward1 each win, FirstPassReward on the first
            var row = Tables.Row("InstancePortDifficulty", deId);
            int pass = row != null ? int.Parse(row["passreward1"]) : 0;
            if (deId == s.DeId + 1)
            {
                s.DeId = deId; // a new level cleared
                s.Diamond += pass + (row != null ? int.Parse(row["firstpassreward"]) : 0);
            }
            else if (deId >= 1 && deId <= s.DeId)
            {
                if (s.DeCount <= 0)
                    throw new ServerRefusal(CodeRefused, "no challenge left today");
                s.DeCount--;
                s.Diamond += pass;
            }
            else
                throw new ServerRefusal(CodeRefused, "level " + deId + " locked");
            return new JObject { ["deCount"] = s.DeCount, ["deId"] = s.DeId, ["diamond"] = s.Diamond, ["remainTime"] = TodayRemain };
        }
    }
}
