// Stand-in for the game's server: routing of {module}/{key} to the handlers, the answer envelope
// ({"code":200,"message":"success","data":...}), the token check, the server clock and shared helpers.
using System;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    /// <summary>A refusal the client reads from the answer's code (e.g. 402 not enough diamonds).</summary>
    public class ServerRefusal : Exception
    {
        public int Code;
        public ServerRefusal(int code, string message) : base(message) { Code = code; }
    }

    public partial class StandInServer
    {
        public const int CodeOk = 200;
        public const int CodeUnauthorized = 401;
        public const int CodeNotEnough = 402;
        public const int CodeNotFound = 404;
        public const int CodeRefused = 500;

        /// <summary>The one player's state (read it in tests; change it before the client calls to set a scene).</summary>
        public PlayerState State;
        /// <summary>Card/chip pools, prices and costs the server uses.</summary>
        public ServerTables Tables;
        /// <summary>The server's clock (tests may replace it).</summary>
        public Func<DateTimeOffset> Clock = () => DateTimeOffset.UtcNow;
        /// <summary>Whether calls other than user/login must carry "Bearer TOKEN" (answer code 401 otherwise).</summary>
        public bool RequireAuth = true;
        /// <summary>Every route asked, in order (answered or not).</summary>
        public List<string> Requests = new List<string>();

        private readonly Dictionary<string, Func<JObject, object>> routes = new Dictionary<string, Func<JObject, object>>();
        private Random random = new Random(20240601);
        private int tokenCounter;
        private int orderCounter;

        public StandInServer()
        {
            Tables = ServerTables.Load();
            State = NewPlayer();
            RegisterUser();
            RegisterCards();
            RegisterChips();
            RegisterShopAndPay();
            RegisterTasks();
            RegisterActivity();
        }

        /// <summary>Seeds the draws (cards, chips, boxes) so a run repeats.</summary>
        public void Seed(int seed) { lock (this) random = new Random(seed); }

        /// <summary>The routes this server answers ("module/key").</summary>
        public ICollection<string> Routes { get { return routes.Keys; } }

        private void On(string route, Func<JObject, object> handler) { routes[route] = handler; }

        private string Handle(string route, JObject request, string authorization, out int status)
        {
            route = (route ?? "").Trim('/');
            Requests.Add(route);
            Func<JObject, object> handler;
            if (!routes.TryGetValue(route, out handler))
            {
                status = 404;
                return Envelope(CodeNotFound, "no such interface: " + route, null);
            }
            status = 200;
            if (RequireAuth && route != "user/login" && !Authorized(authorization))
                return Envelope(CodeUnauthorized, "token missing or expired", null);
            try
            {
                DailyReset();
                object data = handler(request);
                State.UpdateTime = NowText();
                return Envelope(CodeOk, "success", data);
            }
            catch (ServerRefusal r)
            {
                return Envelope(r.Code, r.Message, null);
            }
        }

        private bool Authorized(string authorization)
        {
            if (string.IsNullOrEmpty(State.Token) || string.IsNullOrEmpty(authorization))
                return false;
            return authorization.Trim() == State.TokenHead + " " + State.Token && NowSec < State.TokenExpiration;
        }

        private static string Envelope(int code, string message, object data)
        {
            var o = new JObject { ["code"] = code, ["message"] = message };
            if (data != null)
                o["data"] = data as JToken ?? JToken.FromObject(data);
            return o.ToString(Formatting.None);
        }

        // ---- clock ----
        private long NowSec { get { return Clock().ToUnixTimeSeconds(); } }
        private long NowMs { get { return Clock().ToUnixTimeMilliseconds(); } }
        private string NowText() { return Clock().UtcDateTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture); }
        /// <summary>Seconds until the next day starts (UTC midnight).</summary>
        private int TodayRemain { get { var n = Clock().UtcDateTime; return (int)(n.Date.AddDays(1) - n).TotalSeconds; } }
        /// <summary>Unix seconds when this week ends (next Monday 00:00 UTC).</summary>
        private long WeekEnd
        {
            get
            {
                var n = Clock().UtcDateTime;
                int days = ((int)DayOfWeek.Monday - (int)n.DayOfWeek + 7) % 7;
                if (days == 0) days = 7;
                return new DateTimeOffset(n.Date.AddDays(days), TimeSpan.Zero).ToUnixTimeSeconds();
            }
        }
        private static int Remain(long end, long now) { return (int)Math.Max(0, end - now); }

        // ---- request fields (the client sends every value as a string) ----
        private static string Str(JObject r, string name)
        {
            JToken t = r[name];
            return t == null || t.Type == JTokenType.Null ? "" : t.ToString();
        }

        private static int Int(JObject r, string name, int fallback = 0)
        {
            int v;
            return int.TryParse(Str(r, name), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : fallback;
        }

        // ---- balances ----
        private void Spend(int diamonds)
        {
            if (diamonds < 0)
                throw new ServerRefusal(CodeRefused, "bad price");
            if (State.Diamond < diamonds)
                throw new ServerRefusal(CodeNotEnough, "not enough diamonds");
            State.Diamond -= diamonds;
        }

        private T Pick<T>(IList<T> list) { return list[random.Next(list.Count)]; }
    }
}
