// Stand-in for the game's HTTP server (the real one cannot be had); keeps players in memory.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;

namespace GameServer
{
    public class Server
    {
        // Property names are the JSON field names.
        record Friend(string nickname, string avatar, int cool_time);

        record Record(long create_time, string name, int count);

        class Player
        {
            public string Uid, Token;
            public bool IsTutorial, Laid;
            public int TutorialPacket = 100, TotalPacket, AccUsed, MatureUsed, Surplus = 5, FriendCount, AddedCount;
            public DateTime LayEnd;
            public int[] Eggs = { 4, 4, 4, 4, 4, 4 };
            public List<Friend> ProFriends = new List<Friend>(), PerFriends = new List<Friend>();
            public List<Record> History = new List<Record>();
        }

        static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        static readonly int[] Prices = { 10, 30, 20, 0 };
        static readonly int[] TipStates = { 1, 2, 3, 4, 0 };
        static readonly byte[] Png = MakePng(8, 8);

        readonly int port;
        readonly int growSeconds;
        readonly object sync = new object();
        readonly Dictionary<string, Player> players = new Dictionary<string, Player>();
        readonly Random random = new Random();
        HttpListener listener;
        Thread thread;
        string lastUid;
        int uidCounter;

        public Server(int port, int growSeconds)
        {
            this.port = port;
            this.growSeconds = growSeconds;
        }

        public void Start()
        {
            listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            thread = new Thread(Loop) { IsBackground = true };
            thread.Start();
        }

        public void Stop()
        {
            try { listener?.Close(); } catch (Exception) { }
            thread?.Join(2000);
        }

        public static void Main(string[] args)
        {
            int port = int.Parse(args[0]);
            int grow = args.Length > 1 ? int.Parse(args[1]) : 60;
            new Server(port, grow).Start();
            Console.WriteLine("GameServer listening on http://127.0.0.1:" + port + "/");
            Thread.Sleep(Timeout.Infinite);
        }

        void Loop()
        {
            while (true)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch (Exception) { return; }
                try { Handle(ctx); }
                catch (Exception) { try { ctx.Response.Abort(); } catch (Exception) { } }
            }
        }

        void Handle(HttpListenerContext ctx)
        {
            string path = ctx.Request.Url.AbsolutePath;
            if (path.StartsWith("/avatar/") && path.EndsWith(".png"))
            {
                Send(ctx, 200, "image/png", Png);
                return;
            }
            string text = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
            JsonElement body = default;
            try { body = JsonDocument.Parse(text).RootElement; } catch (JsonException) { }
            object answer;
            lock (sync)
            {
                answer = Route(path.Trim('/'), body);
            }
            int status = answer == null ? 404 : 200;
            answer ??= new { code = 404, msg = "unknown route" };
            Send(ctx, status, "application/json; charset=utf-8", Encoding.UTF8.GetBytes(JsonSerializer.Serialize(answer, JsonOptions)));
        }

        static void Send(HttpListenerContext ctx, int status, string type, byte[] data)
        {
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = type;
            ctx.Response.ContentLength64 = data.Length;
            ctx.Response.OutputStream.Write(data, 0, data.Length);
            ctx.Response.OutputStream.Close();
        }

        object Route(string route, JsonElement body)
        {
            string uid = Str(body, "uid");
            if (route == "user/visit")
            {
                Player v = uid != "" && players.ContainsKey(uid) ? players[uid] : NewPlayer(null);
                lastUid = v.Uid;
                return new { code = 0, data = new { uid = v.Uid, token = v.Token, is_tutorial = v.IsTutorial, tutorial_packet = v.TutorialPacket } };
            }
            if (uid != "")
            {
                lastUid = uid;
            }
            Player p = lastUid != null && players.ContainsKey(lastUid) ? players[lastUid] : NewPlayer(lastUid);
            lastUid = p.Uid;
            Refresh(p);
            switch (route)
            {
                case "game/egg":
                    return new { code = 0, data = Config(p) };
                case "condition/update":
                    return Empty();
                case "game/egg/tutorial/finish":
                    if (!p.IsTutorial)
                    {
                        p.IsTutorial = true;
                        p.TotalPacket += p.TutorialPacket;
                    }
                    Lay(p);
                    return new { code = 0, data = new { game = Config(p) } };
                case "game/egg/gain/info":
                {
                    int pos = Int(body, "pos");
                    return HasEgg(p, pos) ? new { code = 0, data = new { egg_price = Prices[p.Eggs[pos]], ad_rate = 3 } } : Fail("没有可收的蛋");
                }
                case "game/egg/gainsell":
                {
                    int pos = Int(body, "pos");
                    if (!HasEgg(p, pos))
                    {
                        return Fail("没有可收的蛋");
                    }
                    int sold = Prices[p.Eggs[pos]] * (Bool(body, "is_ad") ? 3 : 1);
                    p.Eggs[pos] = 4;
                    p.TotalPacket += sold;
                    // Rubbish alone does not hold up the next laying; it goes with it.
                    if (Array.TrueForAll(p.Eggs, e => e == 4 || e == 3))
                    {
                        StartLaying(p);
                    }
                    return new { code = 0, data = new { sold_packet = sold, game = Config(p) } };
                }
                case "game/egg/mature":
                    if (p.MatureUsed >= 3)
                    {
                        return Fail("今日次数已用完");
                    }
                    p.MatureUsed++;
                    if (!p.Laid)
                    {
                        Lay(p);
                    }
                    return new { code = 0, data = Config(p) };
                case "game/egg/accelerate":
                    if (!p.Laid)
                    {
                        p.LayEnd = p.LayEnd.AddSeconds(-Int(body, "accelerate_times"));
                        p.AccUsed = Math.Min(10, p.AccUsed + 1);
                    }
                    p.TotalPacket += Int(body, "red_packet");
                    Refresh(p);
                    return new { code = 0, data = new { game = Config(p) } };
                case "game/egg/friends":
                    return new { code = 0, proFriends = p.ProFriends };
                case "game/egg/stealegg/info":
                    return FindFriend(p, Str(body, "nickname")) == null ? Fail("好友不存在") : new { code = 0, data = new { eggs = EggList(new[] { 0, 1, 0, 4, 0, 4 }) } };
                case "game/egg/stealegg":
                {
                    Friend f = FindFriend(p, Str(body, "nickname"));
                    if (f == null)
                    {
                        return Fail("好友不存在");
                    }
                    p.ProFriends.Remove(f);
                    p.TotalPacket += 5;
                    return new { code = 0, data = new { steal_packet = 5, game = Config(p) } };
                }
                case "game/egg/addprofriend":
                    p.ProFriends.Add(NewFriend(p, "好友" + ++p.AddedCount, 900));
                    return Empty();
                case "game/egg/addperfriend":
                    p.PerFriends.Add(NewFriend(p, "好友" + ++p.AddedCount, 900));
                    return Empty();
                case "game/turntable/info":
                    return new { code = 0, data = new { surplus_count = p.Surplus, physical_goods = new[] { new { name = "手机", my_fragment = 2, total_fragment = 10 } } } };
                case "game/turntable/history":
                    return new { code = 0, data = p.History };
                case "game/turntable/reset":
                    p.History.Clear();
                    p.Surplus = 5;
                    return Empty();
                case "game/egg/randomreward":
                    p.TotalPacket += 8;
                    return new { code = 0, data = new { reward = 8, total_packet = p.TotalPacket } };
                case "reward/ad":
                    // type is one of the client's Constant.RewardKey values.
                    return new { code = 0, data = new { pos = Str(body, "pos"), type = "coin" } };
                case "pay/info":
                    return new { code = 0, data = new { total_packet = p.TotalPacket, list = new object[0] } };
            }
            return null;
        }

        static object Empty() => new { code = 0, data = new { } };

        static object Fail(string msg) => new { code = 1, msg };

        Player NewPlayer(string uid)
        {
            var token = new byte[16];
            random.NextBytes(token);
            var p = new Player { Uid = uid ?? "u" + ++uidCounter, Token = Convert.ToHexString(token).ToLowerInvariant() };
            while (uid == null && players.ContainsKey(p.Uid))
            {
                p.Uid = "u" + ++uidCounter;
            }
            p.ProFriends.Add(NewFriend(p, "小红", 3600));
            p.ProFriends.Add(NewFriend(p, "小明", 1800));
            p.ProFriends.Add(NewFriend(p, "小刚", 600));
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            p.History.Add(new Record(now - 3600, "红包", 5));
            p.History.Add(new Record(now - 7200, "碎片", 1));
            p.History.Add(new Record(now - 86400, "红包", 10));
            StartLaying(p);
            players[p.Uid] = p;
            return p;
        }

        Friend NewFriend(Player p, string name, int coolTime) => new Friend(name, "http://127.0.0.1:" + port + "/avatar/" + p.FriendCount++ + ".png", coolTime);

        static Friend FindFriend(Player p, string name) => p.ProFriends.Find(f => f.nickname == name);

        static bool HasEgg(Player p, int pos) => p.Laid && pos >= 0 && pos < 6 && p.Eggs[pos] != 4;

        void StartLaying(Player p)
        {
            p.Laid = false;
            Array.Fill(p.Eggs, 4);
            p.LayEnd = DateTime.UtcNow.AddSeconds(growSeconds);
            p.AccUsed = 0;
        }

        void Lay(Player p)
        {
            // Every laying holds each kind of egg at least once.
            int[] kinds = { 0, 1, 2, 3, random.Next(2), random.Next(2) };
            random.Shuffle(kinds);
            kinds.CopyTo(p.Eggs, 0);
            p.Laid = true;
            p.AccUsed = 0;
        }

        void Refresh(Player p)
        {
            if (!p.Laid && Remaining(p) == 0)
            {
                Lay(p);
            }
        }

        static int Remaining(Player p) => p.Laid ? 0 : Math.Max(0, (int)Math.Ceiling((p.LayEnd - DateTime.UtcNow).TotalSeconds));

        object Config(Player p)
        {
            return new
            {
                egg_grow_time = growSeconds,
                egg_now_grow_time = Remaining(p),
                is_layed = p.Laid,
                eggs = EggList(p.Eggs),
                total_packet = p.TotalPacket,
                config = Enumerable.Range(0, 11).Select(i => new { energy_count = 10, cool_time = 0, acc_tips_state = TipStates[i % 5], rewards = 5 }),
                egg_accelerate_used_times = p.AccUsed,
                egg_mature_day_times = 3,
                egg_mature_used_times = p.MatureUsed
            };
        }

        static object EggList(int[] types) => types.Select((t, i) => new { egg_type = t, pos = i }).ToArray();

        static JsonElement Get(JsonElement body, string name) => body.ValueKind == JsonValueKind.Object && body.TryGetProperty(name, out JsonElement v) ? v : default;

        static string Str(JsonElement body, string name)
        {
            JsonElement v = Get(body, name);
            return v.ValueKind == JsonValueKind.String ? v.GetString() : v.ValueKind == JsonValueKind.Number ? v.GetRawText() : "";
        }

        static int Int(JsonElement body, string name) => double.TryParse(Str(body, name), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double d) ? (int)d : 0;

        static bool Bool(JsonElement body, string name) => Get(body, name).ValueKind == JsonValueKind.True || Str(body, name) is "true" or "1";

        static byte[] MakePng(int width, int height)
        {
            // RGB rows, each led by filter byte 0; a plain orange square.
            int row = 1 + width * 3;
            var raw = new byte[height * row];
            for (int i = 0; i < raw.Length; i++)
            {
                int c = i % row;
                raw[i] = c == 0 ? (byte)0 : c % 3 == 1 ? (byte)240 : c % 3 == 2 ? (byte)140 : (byte)40;
            }
            var packed = new MemoryStream();
            using (var z = new ZLibStream(packed, CompressionLevel.Optimal, true))
            {
                z.Write(raw);
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var ihdr = new byte[13];
            BinaryPrimitives.WriteInt32BigEndian(ihdr, width);
            BinaryPrimitives.WriteInt32BigEndian(ihdr.AsSpan(4), height);
            ihdr[8] = 8;
            ihdr[9] = 2;
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", packed.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var buf = new byte[12 + data.Length];
            BinaryPrimitives.WriteInt32BigEndian(buf, data.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, buf, 4);
            data.CopyTo(buf, 8);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= buf[i];
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
                }
            }
            BinaryPrimitives.WriteUInt32BigEndian(buf.AsSpan(8 + data.Length), ~crc);
            s.Write(buf, 0, buf.Length);
        }
    }
}
