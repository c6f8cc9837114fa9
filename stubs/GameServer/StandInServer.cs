// Stand-in for the game's server (the real one can't be had): an HTTP listener on 127.0.0.1 that answers
// POST/GET {url}{module}/{key} with the JSON the client's response classes read ({"code":200,"data":...}),
// keeping one player's state in memory for the run. It calls nothing outside this machine.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public partial class StandInServer
    {
        public const string BasePath = "/zombie-manage/";
        private HttpListener listener;
        private Thread thread;

        /// <summary>How many of the next calls go unanswered (the connection is dropped, as by a server that is down); each is still listed in Requests.</summary>
        public int Unanswered;

        /// <summary>The address the client's HttpClient.url takes (ends with a slash).</summary>
        public string Url { get; private set; }

        /// <summary>Starts a server on a free loopback port.</summary>
        public static StandInServer Start(int port = 0)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            var s = new StandInServer();
            s.Url = "http://127.0.0.1:" + port + BasePath;
            s.listener = new HttpListener();
            s.listener.Prefixes.Add(s.Url);
            s.listener.Start();
            s.thread = new Thread(s.Serve) { IsBackground = true, Name = "GameServer" };
            s.thread.Start();
            return s;
        }

        public void Stop()
        {
            try { listener.Stop(); listener.Close(); } catch (Exception) { }
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch (Exception) { return; }
                try { Answer(ctx); }
                catch (Exception e) { Console.Error.WriteLine("GameServer: " + e); try { ctx.Response.Abort(); } catch (Exception) { } }
            }
        }

        private void Answer(HttpListenerContext ctx)
        {
            string path = ctx.Request.Url.AbsolutePath;
            string route = path.StartsWith(BasePath) ? path.Substring(BasePath.Length) : path.TrimStart('/');
            lock (this)
            {
                if (Unanswered > 0)
                {
                    Unanswered--;
                    Requests.Add(route.Trim('/'));
                    ctx.Response.Abort();
                    return;
                }
            }
            string body;
            using (var r = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) body = r.ReadToEnd();
            JObject request = null;
            if (!string.IsNullOrWhiteSpace(body))
            {
                try { request = JObject.Parse(body); } catch (Exception) { request = null; }
            }
            int status;
            string json;
            lock (this)
            {
                json = Handle(route, request ?? new JObject(), ctx.Request.Headers["Authorization"], out status);
            }
            byte[] bytes = Encoding.UTF8.GetBytes(json ?? "");
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = "application/json;charset=utf-8";
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.OutputStream.Close();
        }
    }
}
