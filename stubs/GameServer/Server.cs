// Stand-in for the game's server (the PHP service behind index.php/home/index/<action>): an HttpListener on
// 127.0.0.1. The world is kept in memory, seeded from world.json; each action applies a plain rule to it and
// answers a JSON object whose first member is the status (md5 of "100" when done).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using System.Web;

namespace GameServer
{
    public partial class Server
    {
        public const string Ok = "f899139df5e1059396431415e770c6dd";
        readonly HttpListener listener = new HttpListener();
        readonly Dictionary<string, Func<NameValueCollection, JsonObject>> actions = new Dictionary<string, Func<NameValueCollection, JsonObject>>();
        public readonly JsonObject world;
        public readonly System.Random random;
        public string Url { get; private set; }
        /// <summary>The server's clock: the wall clock, unless the host hands it its own.</summary>
        public static Func<DateTime> Clock = () => DateTime.Now;

        public Server(string worldFile, int seed)
        {
            world = (JsonObject)JsonNode.Parse(File.ReadAllText(worldFile));
            random = new System.Random(seed);
            RegisterActions();
            RegisterBattleActions();
            RegisterAdventureActions();
            RegisterShopActions();
            RegisterTaskActions();
            RegisterPetActions();
            RegisterMineActions();
            RegisterUnionActions();
            RegisterActivityActions();
        }

        partial void RegisterActions();
        partial void RegisterBattleActions();
        partial void RegisterAdventureActions();
        partial void RegisterShopActions();
        partial void RegisterTaskActions();
        partial void RegisterPetActions();
        partial void RegisterMineActions();
        partial void RegisterUnionActions();
        partial void RegisterActivityActions();

        public static string DefaultWorld { get { return Path.Combine(AppContext.BaseDirectory, "world.json"); } }

        /// <summary>Listens on the given loopback port, or on a free one when it is 0.</summary>
        public void Start(int port)
        {
            if (port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Url = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(Url);
            listener.Start();
            Thread thread = new Thread(Serve) { IsBackground = true };
            thread.Start();
        }

        public void Stop() { listener.Close(); }

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); } catch (Exception) { return; }
                string body = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
                string action = ctx.Request.Url.AbsolutePath.Substring(ctx.Request.Url.AbsolutePath.LastIndexOf('/') + 1);
                byte[] reply;
                Func<NameValueCollection, JsonObject> handler;
                if (!ctx.Request.Url.AbsolutePath.StartsWith("/index.php/home/index/") || !actions.TryGetValue(action, out handler))
                {
                    ctx.Response.StatusCode = 404;
                    reply = Encoding.UTF8.GetBytes("no action " + action);
                }
                else
                {
                    JsonObject answer;
                    lock (world) answer = handler(HttpUtility.ParseQueryString(body));
                    reply = Encoding.UTF8.GetBytes(answer.ToJsonString());
                }
                ctx.Response.ContentType = "application/json; charset=utf-8";
                ctx.Response.OutputStream.Write(reply, 0, reply.Length);
                ctx.Response.Close();
            }
        }

        /// <summary>A reply: the status first, then the members the client reads.</summary>
        public static JsonObject Reply(string status)
        {
            return new JsonObject { ["status"] = status };
        }

        public static void Main(string[] args)
        {
            Server server = new Server(args.Length > 1 ? args[1] : DefaultWorld, Environment.TickCount);
            server.Start(args.Length > 0 ? int.Parse(args[0]) : 0);
            Console.WriteLine("game server on " + server.Url);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
