// Stand-in for the game's server config: the server side of the tables it shares with the client (card and
// chip pools, prices, upgrade costs, box timers). Read from the readable table sources (src/Tables/<Name>.tsv:
// line 1 field names, line 2 types, then rows) when they are found, else plain defaults.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace GameServer
{
    public class ServerTables
    {
        /// <summary>Card ids a draw picks from, with their rarity (1 common, 2 rare, 3 epic).</summary>
        public Dictionary<int, int> CardRarity = new Dictionary<int, int>();
        /// <summary>Chip ids a box or chip draw picks from, with their rarity.</summary>
        public Dictionary<int, int> ChipRarity = new Dictionary<int, int>();
        /// <summary>ShopItem id -> price in diamonds (2 = one draw, 3 = ten draws).</summary>
        public Dictionary<int, int> ShopItemPrice = new Dictionary<int, int>();
        /// <summary>Science (tech point machine) level -> diamonds for the next level.</summary>
        public Dictionary<int, int> ScienceExpend = new Dictionary<int, int>();
        /// <summary>Chip level -> copies to level up, per rarity (index 0 = rarity 1).</summary>
        public Dictionary<int, int[]> ChipUpCost = new Dictionary<int, int[]>();
        /// <summary>Box type -> unlock seconds and diamonds to skip the whole wait.</summary>
        public Dictionary<int, int[]> BoxTimeMoney = new Dictionary<int, int[]>();
        /// <summary>Copies a card rank-up spends, per rarity (index = current order).</summary>
        public int[][] CardUps = { new[] { 2, 4, 8, 16, 30 }, new[] { 2, 4, 8, 14, 24 }, new[] { 1, 2, 4, 8, 16 } };
        public string Source = "defaults";
        private string dir;
        private readonly Dictionary<string, Dictionary<int, Dictionary<string, string>>> cache = new Dictionary<string, Dictionary<int, Dictionary<string, string>>>();

        /// <summary>The row of table NAME whose first field is ID (field names lower-case), or null.</summary>
        public Dictionary<string, string> Row(string name, int id)
        {
            Dictionary<int, Dictionary<string, string>> t;
            if (!cache.TryGetValue(name, out t))
            {
                t = new Dictionary<int, Dictionary<string, string>>();
                if (dir != null)
                    foreach (var r in Rows(dir, name))
                    {
                        int key;
                        if (int.TryParse(r["#key"], out key))
                            t[key] = r;
                    }
                cache[name] = t;
            }
            Dictionary<string, string> row;
            return t.TryGetValue(id, out row) ? row : null;
        }

        public static ServerTables Load()
        {
            var t = new ServerTables();
            string dir = t.dir = FindTablesDir();
            if (dir != null)
            {
                t.Source = dir;
                foreach (var r in Rows(dir, "TCard"))
                {
                    int id = Int(r, "ID");
                    if (id > 0 && (!r.ContainsKey("enable") || Int(r, "Enable") == 1))
                        t.CardRarity[id] = Math.Max(1, Int(r, "Rarity"));
                }
                foreach (var r in Rows(dir, "TChip"))
                {
                    int id = Int(r, "ID");
                    if (id > 0) t.ChipRarity[id] = Math.Max(1, Int(r, "Rarity"));
                }
                foreach (var r in Rows(dir, "ShopItem"))
                    t.ShopItemPrice[Int(r, "ID")] = (int)Num(r, "Price");
                foreach (var r in Rows(dir, "ScienceHallOther"))
                    t.ScienceExpend[Int(r, "ID")] = (int)Num(r, "Expend");
                foreach (var r in Rows(dir, "TChipCost"))
                    t.ChipUpCost[Int(r, "ID")] = new[] { Int(r, "SSUp"), Int(r, "SRUp"), Int(r, "SSRUp") };
                foreach (var r in Rows(dir, "BoxData"))
                    t.BoxTimeMoney[Int(r, "Id")] = new[] { Int(r, "unlocktime"), Int(r, "money") };
            }
            if (t.CardRarity.Count == 0)
                for (int i = 1; i <= 10; i++) t.CardRarity[i] = i <= 5 ? 1 : i <= 8 ? 2 : 3;
            if (t.ChipRarity.Count == 0)
                for (int i = 1; i <= 9; i++) t.ChipRarity[i] = i <= 4 ? 1 : i <= 7 ? 2 : 3;
            if (!t.ShopItemPrice.ContainsKey(2)) t.ShopItemPrice[2] = 100;
            if (!t.ShopItemPrice.ContainsKey(3)) t.ShopItemPrice[3] = 900;
            if (t.BoxTimeMoney.Count == 0)
            {
                t.BoxTimeMoney[1] = new[] { 3600, 30 };
                t.BoxTimeMoney[2] = new[] { 3 * 3600, 80 };
                t.BoxTimeMoney[3] = new[] { 8 * 3600, 200 };
            }
            return t;
        }

        public int Price(int shopItemId, int fallback)
        {
            int p;
            return ShopItemPrice.TryGetValue(shopItemId, out p) && p > 0 ? p : fallback;
        }

        public int ScienceCost(int level)
        {
            int p;
            return ScienceExpend.TryGetValue(level, out p) && p > 0 ? p : 50 * level;
        }

        public int ChipCost(int level, int rarity)
        {
            int[] c;
            if (ChipUpCost.Count > 0)
                return ChipUpCost.TryGetValue(level, out c) ? c[Math.Min(2, Math.Max(0, rarity - 1))] : 0;
            return level >= 10 ? 0 : 2 * level;
        }

        /// <summary>Copies the next rank-up of a card spends; 0 at the top rank.</summary>
        public int CardUpCost(int cardId, int order)
        {
            int rarity;
            if (!CardRarity.TryGetValue(cardId, out rarity)) rarity = 1;
            int[] ups = CardUps[Math.Min(CardUps.Length - 1, Math.Max(0, rarity - 1))];
            return order >= 0 && order < ups.Length ? ups[order] : 0;
        }

        public int[] Box(int type)
        {
            int[] b;
            return BoxTimeMoney.TryGetValue(type, out b) ? b : new[] { 3600, 30 };
        }

        /// <summary>GAME_TABLES_DIR, else the first src/Tables above the running program.</summary>
        static string FindTablesDir()
        {
            string env = Environment.GetEnvironmentVariable("GAME_TABLES_DIR");
            if (!string.IsNullOrEmpty(env) && Directory.Exists(env))
                return env;
            string d = AppContext.BaseDirectory;
            while (!string.IsNullOrEmpty(d))
            {
                string c = Path.Combine(d, "src", "Tables");
                if (Directory.Exists(c))
                    return c;
                d = Path.GetDirectoryName(d.TrimEnd(Path.DirectorySeparatorChar));
            }
            return null;
        }

        /// <summary>Rows of src/Tables/NAME.tsv as lower-case field name -> cell.</summary>
        static List<Dictionary<string, string>> Rows(string dir, string name)
        {
            var rows = new List<Dictionary<string, string>>();
            string path = Path.Combine(dir, name + ".tsv");
            if (!File.Exists(path))
                return rows;
            try
            {
                var lines = new List<string>();
                foreach (string l in File.ReadAllLines(path))
                    if (l.Trim().Length > 0 && !l.StartsWith("#"))
                        lines.Add(l.TrimEnd('\r'));
                if (lines.Count < 2)
                    return rows;
                string[] names = lines[0].Split('\t');
                for (int i = 2; i < lines.Count; i++)
                {
                    string[] cells = lines[i].Split('\t');
                    var row = new Dictionary<string, string>();
                    row["#key"] = cells[0].Trim();
                    for (int k = 0; k < names.Length; k++)
                        row[names[k].Trim().ToLowerInvariant()] = k < cells.Length ? cells[k].Trim() : "";
                    rows.Add(row);
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("GameServer: table " + path + ": " + e.Message);
            }
            return rows;
        }

        public static double Num(Dictionary<string, string> r, string field)
        {
            string v;
            double d;
            return r.TryGetValue(field.ToLowerInvariant(), out v) && double.TryParse(v, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0;
        }

        public static int Int(Dictionary<string, string> r, string field)
        {
            return (int)Num(r, field);
        }
    }
}
