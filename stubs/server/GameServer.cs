// BingoServer: a plain stand-in for the game's server, which can't be had. It is not the product,
// only enough of a server for the client (src/, Game1 + RWConnection) to be run and tested locally.
// Every answer is computed from the server's state and the request (no canned replies).
//
// Transport: TCP on 127.0.0.1 (settings host/port, default 19157), one session per connection.
// Every message, either way, is UTF-8 text ending with "#>". A request's command word is the text
// before its first '$' or '#'. A reply starts with that word, then '$'-separated fields. Decimals
// are written with '.', and read with '.' or ','. Bools are True/False. Lists in a field use ','.
//
// request (client)                          reply (server)
// lgVer$<ver>$android$<lang>$<sdk>$<serial>  lgVer$ok$<ableGuest>$<notice>
//                                           lgVer$update$<newVersion>$<updateUrl ending in />   (client older than `version`)
// login#<id>#<pwd>                          12 x push room$..., then login$ok$<id>$<loginCode>$<ableDailyBonus>
//                                           login$fail$<triesLeft>
//                                           login$denied$<ip>$<maxTries>$<hoursLeft>           (address refused, also while refused)
// createGuest$                              createGuest$success$<guestId>$<guestPwd>$<daysKept>
//                                           createGuest$fail$$$<ip>#<maxPerIp>#<id1>@<id2>@...
// enterRoom$<n>      (n 0..11)              enterRoom$ok$<n>$<bet>$<maxCntLine>$<jackpot>$<jpMode>$<item kinds, comma list>
//                                           enterRoom$full$<n>
// refresh                                   refresh$<ableDailyBonus>          (account re-read from the data file)
// getMainCredit$                            getMainCredit$<totalCredit>$<totalBonus>
// setMainCredit$<credit>$<bonus>            setMainCredit$<playCredit>$<playBonus>
// getDailyBonus$                            getDailyBonus$ok$<amount>$<limit>$<playBonus> | getDailyBonus$no$<amount>$<limit>$<playBonus>
// failCnt$                                  failCnt$<couponTriesLeft>$<enabled>
// coupon$<CODE>                             coupon$<result text>$<couponTriesLeft>$<enabled>$<playCredit>$<playBonus>
// boardNum                                  boardNum$<b0>$<b1>$<b2>$<b3>      (20 numbers each, row-major 4x5, column c from 15c+1..15c+15)
// changeBoard                               (no reply) new cards
// ballNum#<credit>#<itemCount>#<testCnt>    push jackpot$<amt>, then ballNum$<45 balls>$<shape 4..13>$<first extra price>
// extra#<order>/<credit>                    extra$<ball>$<next extra price>
// selectItem#<order>#<number>               selectItem$<number>
// useItem#<kind>#<slot>                     (no reply) the item is removed
// moneyItem                                 moneyItem$<plusMoney>
// multiItem                                 multiItem$<multi 1..4>$<spinCnt 1..20>$<multiDefMoney>
// freeRollCnt                               freeRollCnt$<rolls>
// itemDrop#<n>                              itemDrop$<kind 0..3 | -1>
// dropDoremi#<o1>/<o2>/..#<cntLine>         dropDoremi$<kind 0..3 | -1>
// profit#<order>#<sum>                      profit$<playCredit>$<playBonus>
// deadBall#<order>                          deadBall$<60-order balls, comma list>
// bingoJack$                                bingoJack$<amount>, then push jackpot$<new amount>
// preBingo#.., begin, rollCntCheck#<n>, openBoard#<b>#<True|False>, error$<text>   (no reply)
// pushes: room$<n>$<bet>$<users>$<maxUsers>$<jackpot>$<jpMode>   jackpot$<amt>   jpMode$<True|False>   notice$<ms>$<text>
//   room$ goes to every logged-in client whenever a room changes (players, jackpot); jackpot$/jpMode$ to the
//   room's players; notice$ to the others in the room when someone wins its jackpot.
// A request other than lgVer/login/createGuest before a successful login: <cmd>$fail$not logged in
//
// Settings: server.settings (key=value), each key overridable by key=value arguments; see Defaults.
// Accounts: a '|'-separated text file (setting `accounts`), rewritten after every settled change.

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace BingoServer
{
    public sealed class GameServer : IDisposable
    {
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        // Spin counts on which the multiplier wheel (ItemEventPanel) stops on X1..X4.
        static readonly int[][] SpinFor = { null, new[] { 3, 4, 7, 8, 11, 12, 15, 16, 19, 20 }, new[] { 5, 6, 13, 14, 17, 18 }, new[] { 9, 10 }, new[] { 1, 2 } };

        public static readonly Dictionary<string, string> Defaults = new Dictionary<string, string>
        {
            ["host"] = "127.0.0.1", ["port"] = "19157", ["accounts"] = "accounts.txt", ["log"] = "True", ["seed"] = "0",
            ["version"] = "1.0.0", ["updateUrl"] = "http://127.0.0.1:8000/", ["notice"] = "Welcome to the local bingo server (stand-in).",
            ["guestAllowed"] = "True", ["maxLoginTries"] = "5", ["denyHours"] = "1",
            ["maxGuestsPerIp"] = "3", ["guestDays"] = "30", ["guestCredit"] = "0", ["guestBonus"] = "20",
            ["dailyBonus"] = "5", ["dailyBonusLimit"] = "10",
            ["coupons"] = "WELCOME10:credit:10,BONUS5:bonus:5,FREE20:credit:20", ["couponTries"] = "5",
            ["roomBets"] = "0.1,0.1,0.2,0.2,0.5,0.5,1,1,2,2,5,5", ["roomMaxUsers"] = "20", ["roomMaxCntLine"] = "8,8,7,7,6,6,5,5,4,4,3,3",
            ["jackpotSeed"] = "500", ["jackpotShare"] = "0.1", ["jackpotModeFactor"] = "2",
            ["extraPrices"] = "1,1,1,2,2,3,3,4,5,6,8,10,15,25,60",
            ["itemDropChance"] = "0.5", ["doremiDropChance"] = "0.8", ["itemWeights"] = "40,20,20,20",
            ["moneyItemBets"] = "5,10,20,50", ["multiWeights"] = "40,30,20,10", ["multiDefMoney"] = "10",
            ["freeRollMin"] = "1", ["freeRollMax"] = "3",
        };

        sealed class Account
        {
            public string Id, Pwd, DailyDate = "", CreatedBy = "";
            public decimal Credit, Bonus, PlayCredit, PlayBonus;   // Credit/Bonus = all owned; Play* = the part in play
            public List<int> Items = new List<int>();
            public bool Guest;
            public HashSet<string> Coupons = new HashSet<string>();
            public int CouponFails;
        }

        sealed class Room { public decimal Bet, Seed, Jackpot; public int MaxUsers, CntLine; public bool Mode; }

        sealed class Session
        {
            public TcpClient Client; public NetworkStream Stream; public string Ip; public readonly object SendLock = new object();
            public Account Acc; public int Room = -1; public int[][] Cards; public bool[] Open = { true, true, true, true };
            public List<int> Balls = new List<int>(); public bool FreeRound, JackpotPaid; public int Shape, PaidExtras, FreeRolls, PendingMulti = 1;
        }

        sealed class Fails { public int Count; public DateTime Until; }

        readonly Dictionary<string, string> cfg = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        readonly object gate = new object();
        readonly Random rnd;
        readonly List<Account> accounts = new List<Account>();
        readonly List<Session> sessions = new List<Session>();
        readonly Dictionary<string, Fails> fails = new Dictionary<string, Fails>();
        readonly Room[] rooms = new Room[12];
        readonly string accountsPath;
        TcpListener listener;
        volatile bool stopping;

        public int Port { get; private set; }

        public GameServer(IDictionary<string, string> settings)
        {
            foreach (var kv in Defaults) cfg[kv.Key] = kv.Value;
            if (settings != null) foreach (var kv in settings) cfg[kv.Key] = kv.Value;
            int seed = Int("seed");
            rnd = seed == 0 ? new Random() : new Random(seed);
            accountsPath = Path.IsPathRooted(S("accounts")) ? S("accounts") : Path.Combine(AppContext.BaseDirectory, S("accounts"));
            for (int i = 0; i < 12; i++)
            {
                var r = new Room { Bet = Dec(Nth("roomBets", i)), MaxUsers = (int)Dec(Nth("roomMaxUsers", i)), CntLine = Math.Clamp((int)Dec(Nth("roomMaxCntLine", i)), 2, 8) };
                r.Seed = r.Bet * Dec(Nth("jackpotSeed", i));
                r.Jackpot = r.Seed;
                rooms[i] = r;
            }
            foreach (var line in File.Exists(accountsPath) ? File.ReadAllLines(accountsPath) : new string[0])
            {
                var a = ParseAccount(line);
                if (a != null) accounts.Add(a);
            }
        }

        public void Start()
        {
            listener = new TcpListener(IPAddress.Parse(S("host")), Int("port"));
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            new Thread(AcceptLoop) { IsBackground = true, Name = "accept" }.Start();
        }

        public void Dispose()
        {
            stopping = true;
            try { listener?.Stop(); } catch { }
            lock (gate) foreach (var s in sessions.ToList()) try { s.Client.Close(); } catch { }
        }

        // ---------------------------------------------------------------- settings and helpers
        string S(string key) => cfg.TryGetValue(key, out var v) ? v : "";
        int Int(string key) => (int)Dec(S(key));
        bool Bool(string key) => S(key).Trim().Equals("true", StringComparison.OrdinalIgnoreCase);
        string Nth(string key, int i) { var p = S(key).Split(','); return p[Math.Min(i, p.Length - 1)]; }
        decimal[] Decs(string key) => S(key).Split(',', StringSplitOptions.RemoveEmptyEntries).Select(Dec).ToArray();

        static decimal Dec(string s)
        {
            decimal.TryParse((s ?? "").Trim().Replace(',', '.'), NumberStyles.Float, Inv, out var d);
            return d;
        }
        static int ToInt(string s) => int.TryParse((s ?? "").Trim(), NumberStyles.Integer, Inv, out var i) ? i : -1;
        static string F(object o) => o switch
        {
            decimal d => d.ToString("0.####", Inv),
            bool b => b ? "True" : "False",
            IFormattable f => f.ToString(null, Inv),
            _ => o?.ToString() ?? "",
        };
        void Log(string text) { if (Bool("log")) Console.WriteLine(DateTime.Now.ToString("HH:mm:ss ", Inv) + text); }

        int Pick(decimal[] weights)
        {
            double x = rnd.NextDouble() * (double)weights.Sum();
            for (int i = 0; i < weights.Length; i++) if ((x -= (double)weights[i]) < 0) return i;
            return weights.Length - 1;
        }

        static string Today() => DateTime.Now.ToString("yyyy-MM-dd", Inv);
        bool AbleDaily(Account a) => a.DailyDate != Today() && a.Bonus < Dec(S("dailyBonusLimit"));
        decimal Bet(Session s) => s.Room >= 0 ? rooms[s.Room].Bet : 0;

        // ---------------------------------------------------------------- accounts file
        static Account ParseAccount(string line)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) return null;
            var f = line.Contains('|') ? line.Split('|') : line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            string G(int i) => i < f.Length ? f[i].Trim() : "";
            var a = new Account { Id = G(0), Pwd = G(1), Credit = Dec(G(2)), Bonus = Dec(G(3)), DailyDate = G(5), Guest = G(6).Equals("true", StringComparison.OrdinalIgnoreCase), CreatedBy = G(7), CouponFails = Math.Max(0, ToInt(G(9))) };
            a.Items = G(4).Split(',', StringSplitOptions.RemoveEmptyEntries).Select(ToInt).Where(k => k >= 0 && k <= 3).Take(5).ToList();
            a.Coupons = new HashSet<string>(G(8).Split(',', StringSplitOptions.RemoveEmptyEntries));
            return a.Id.Length == 0 ? null : a;
        }

        void Save()
        {
            var sb = new StringBuilder();
            sb.AppendLine("# Accounts of the stand-in bingo server, one per line, fields separated by '|':");
            sb.AppendLine("# id|password|credit|bonus|items|dailyBonusDate|guest|createdBy|usedCoupons|couponFails");
            sb.AppendLine("# credit/bonus: all the player owns; items: comma list of kinds 0..3 (max 5); date yyyy-MM-dd");
            foreach (var a in accounts)
                sb.AppendLine(string.Join("|", a.Id, a.Pwd, F(a.Credit), F(a.Bonus), string.Join(",", a.Items), a.DailyDate, F(a.Guest), a.CreatedBy, string.Join(",", a.Coupons), F(a.CouponFails)));
            var tmp = accountsPath + ".tmp";
            File.WriteAllText(tmp, sb.ToString());
            File.Move(tmp, accountsPath, true);
        }

        Account Find(string id) => accounts.FirstOrDefault(a => a.Id.Equals(id, StringComparison.OrdinalIgnoreCase));

        // ---------------------------------------------------------------- network
        void AcceptLoop()
        {
            while (!stopping)
            {
                TcpClient c;
                try { c = listener.AcceptTcpClient(); } catch { return; }
                var s = new Session { Client = c, Stream = c.GetStream(), Ip = ((IPEndPoint)c.Client.RemoteEndPoint).Address.ToString() };
                lock (gate) { s.Cards = Deal(); sessions.Add(s); }
                Log($"[{s.Ip}] connected");
                new Thread(() => ReadLoop(s)) { IsBackground = true, Name = "client" }.Start();
            }
        }

        void ReadLoop(Session s)
        {
            var buf = new byte[4096];
            var chars = new char[8192];
            var dec = Encoding.UTF8.GetDecoder();
            var pending = new StringBuilder();
            try
            {
                int n;
                while ((n = s.Stream.Read(buf, 0, buf.Length)) > 0)
                {
                    pending.Append(chars, 0, dec.GetChars(buf, 0, n, chars, 0));
                    string all = pending.ToString();
                    int start = 0, end;
                    while ((end = all.IndexOf("#>", start, StringComparison.Ordinal)) >= 0)
                    {
                        string msg = all.Substring(start, end - start).Trim();
                        start = end + 2;
                        if (msg.Length > 0) Handle(s, msg);
                    }
                    pending.Remove(0, start);
                }
            }
            catch (Exception) { }
            lock (gate)
            {
                sessions.Remove(s);
                if (s.Room >= 0) { int r = s.Room; s.Room = -1; PushRoom(r); }
            }
            try { s.Client.Close(); } catch { }
            Log($"[{s.Ip}] disconnected");
        }

        void Send(Session s, string msg)
        {
            if (!msg.StartsWith("room$") && !msg.StartsWith("jackpot$")) Log($"[{s.Ip}] -> {msg}");
            var bytes = Encoding.UTF8.GetBytes(msg + "#>");
            try { lock (s.SendLock) s.Stream.Write(bytes, 0, bytes.Length); } catch { }
        }

        void Reply(Session s, string cmd, params object[] fields) => Send(s, cmd + "$" + string.Join("$", fields.Select(F)));

        string RoomMsg(int n)
        {
            var r = rooms[n];
            return string.Join("$", "room", F(n), F(r.Bet), F(sessions.Count(x => x.Room == n)), F(r.MaxUsers), F(r.Jackpot), F(r.Mode));
        }

        void PushRoom(int n) { foreach (var x in sessions.Where(x => x.Acc != null)) Send(x, RoomMsg(n)); }

        // A room's jackpot changed: tell its players, flip jackpot mode if needed, update the lobby.
        void JackpotChanged(int n)
        {
            var r = rooms[n];
            var members = sessions.Where(x => x.Room == n).ToList();
            foreach (var x in members) Send(x, "jackpot$" + F(r.Jackpot));
            bool mode = r.Jackpot >= r.Seed * Dec(S("jackpotModeFactor"));
            if (mode != r.Mode) { r.Mode = mode; foreach (var x in members) Send(x, "jpMode$" + F(mode)); }
            PushRoom(n);
        }

        // ---------------------------------------------------------------- game helpers
        int[][] Deal()
        {
            var cards = new int[4][];
            for (int b = 0; b < 4; b++)
            {
                cards[b] = new int[20];
                for (int c = 0; c < 5; c++)
                {
                    var col = Enumerable.Range(15 * c + 1, 15).OrderBy(_ => rnd.Next()).Take(4).OrderBy(v => v).ToArray();
                    for (int r = 0; r < 4; r++) cards[b][r * 5 + c] = col[r];
                }
            }
            return cards;
        }

        int DrawBall(Session s)
        {
            var left = Enumerable.Range(1, 75).Except(s.Balls).ToList();
            int ball = left[rnd.Next(left.Count)];
            s.Balls.Add(ball);
            return ball;
        }

        // Takes a stake from the play money, bonus first then credit (as Manager.UpdateBonus does),
        // and adds the room's share to its jackpot.
        void TakeStake(Session s, decimal amount)
        {
            if (amount <= 0) return;
            var a = s.Acc;
            decimal fromBonus = Math.Min(a.PlayBonus, amount);
            a.PlayBonus -= fromBonus; a.Bonus -= fromBonus;
            decimal fromCredit = Math.Min(a.PlayCredit, amount - fromBonus);
            a.PlayCredit -= fromCredit; a.Credit -= fromCredit;
            Save();
            if (s.Room >= 0) { rooms[s.Room].Jackpot += amount * Dec(S("jackpotShare")); JackpotChanged(s.Room); }
        }

        decimal ExtraPrice(Session s, int k)
        {
            if (s.FreeRound) return 0;
            var ladder = Decs("extraPrices");
            return ladder.Length == 0 ? 0 : ladder[Math.Min(k, ladder.Length - 1)] * Bet(s);
        }

        int DropItem(Session s, decimal chance)
        {
            if (s.Acc.Items.Count >= 5 || (decimal)rnd.NextDouble() >= chance) return -1;
            int kind = Pick(Decs("itemWeights"));
            s.Acc.Items.Add(kind);
            Save();
            return kind;
        }

        static int CompareVersions(string client, string server)
        {
            var a = client.Split('.', '-', '_'); var b = server.Split('.', '-', '_');
            for (int i = 0; i < Math.Max(a.Length, b.Length); i++)
            {
                string x = i < a.Length ? a[i] : "0", y = i < b.Length ? b[i] : "0";
                int c = int.TryParse(x, out var xi) && int.TryParse(y, out var yi) ? xi.CompareTo(yi) : string.CompareOrdinal(x, y);
                if (c != 0) return c;
            }
            return 0;
        }

        // ---------------------------------------------------------------- requests
        void Handle(Session s, string msg)
        {
            int cut = msg.IndexOfAny(new[] { '$', '#' });
            string cmd = cut < 0 ? msg : msg.Substring(0, cut);
            string[] a = cut < 0 ? new string[0] : msg.Substring(cut + 1).Split('$', '#');
            string A(int i) => i < a.Length ? a[i] : "";
            Log($"[{s.Ip}] <- {msg}");
            lock (gate)
            {
                try { Dispatch(s, cmd, a, A); }
                catch (Exception e) { Log($"[{s.Ip}] error handling '{msg}': {e.Message}"); }
            }
        }

        void Dispatch(Session s, string cmd, string[] a, Func<int, string> A)
        {
            switch (cmd)
            {
                case "lgVer":
                    if (CompareVersions(A(0), S("version")) < 0)
                    {
                        string url = S("updateUrl");
                        Reply(s, cmd, "update", S("version"), url.EndsWith("/") ? url : url + "/");
                    }
                    else Reply(s, cmd, "ok", Bool("guestAllowed"), S("notice"));
                    return;
                case "login": Login(s, A(0), A(1)); return;
                case "createGuest": CreateGuest(s); return;
                case "error": Log($"[{s.Ip}] client error: {string.Join("$", a)}"); return;
                case "begin": case "preBingo": return;
            }
            if (s.Acc == null) { Reply(s, cmd, "fail", "not logged in"); return; }
            var acc = s.Acc;
            switch (cmd)
            {
                case "enterRoom":
                {
                    int n = ToInt(A(0));
                    if (n < 0 || n >= 12 || (s.Room != n && sessions.Count(x => x.Room == n) >= rooms[n].MaxUsers)) { Reply(s, cmd, "full", A(0)); return; }
                    int old = s.Room;
                    s.Room = n;
                    s.Open = new[] { true, true, true, true };
                    var r = rooms[n];
                    Reply(s, cmd, "ok", n, r.Bet, r.CntLine, r.Jackpot, r.Mode, string.Join(",", acc.Items));
                    if (old >= 0 && old != n) PushRoom(old);
                    PushRoom(n);
                    return;
                }
                case "refresh":
                {
                    var stored = File.Exists(accountsPath) ? File.ReadAllLines(accountsPath).Select(ParseAccount).FirstOrDefault(x => x != null && x.Id.Equals(acc.Id, StringComparison.OrdinalIgnoreCase)) : null;
                    if (stored != null)
                    {
                        acc.Pwd = stored.Pwd; acc.Credit = stored.Credit; acc.Bonus = stored.Bonus; acc.Items = stored.Items; acc.DailyDate = stored.DailyDate;
                        acc.Coupons = stored.Coupons; acc.CouponFails = stored.CouponFails;
                        acc.PlayCredit = Math.Min(acc.PlayCredit, acc.Credit); acc.PlayBonus = Math.Min(acc.PlayBonus, acc.Bonus);
                    }
                    Reply(s, cmd, AbleDaily(acc));
                    return;
                }
                case "getMainCredit": Reply(s, cmd, acc.Credit, acc.Bonus); return;
                case "setMainCredit":
                    acc.PlayCredit = Math.Clamp(Dec(A(0)), 0, Math.Max(0, acc.Credit));
                    acc.PlayBonus = Math.Clamp(Dec(A(1)), 0, Math.Max(0, acc.Bonus));
                    Reply(s, cmd, acc.PlayCredit, acc.PlayBonus);
                    return;
                case "getDailyBonus":
                {
                    decimal amt = Dec(S("dailyBonus")), limit = Dec(S("dailyBonusLimit"));
                    bool ok = AbleDaily(acc);
                    if (ok) { acc.Bonus += amt; acc.PlayBonus += amt; acc.DailyDate = Today(); Save(); }
                    Reply(s, cmd, ok ? "ok" : "no", amt, limit, acc.PlayBonus);
                    return;
                }
                case "failCnt":
                {
                    int left = Math.Max(0, Int("couponTries") - acc.CouponFails);
                    Reply(s, cmd, left, left > 0);
                    return;
                }
                case "coupon": Coupon(s, A(0).Trim().ToUpperInvariant()); return;
                case "boardNum": Reply(s, cmd, s.Cards.Select(c => string.Join(",", c)).ToArray<object>()); return;
                case "changeBoard": s.Cards = Deal(); return;
                case "openBoard":
                {
                    int b = ToInt(A(0));
                    if (b >= 0 && b < 4) s.Open[b] = A(1).Trim().Equals("true", StringComparison.OrdinalIgnoreCase);
                    return;
                }
                case "ballNum":
                {
                    s.Balls = new List<int>();
                    for (int i = 0; i < 45; i++) DrawBall(s);
                    s.Shape = rnd.Next(4, 14);
                    s.FreeRound = s.FreeRolls > 0;
                    s.PaidExtras = 0; s.JackpotPaid = false; s.PendingMulti = 1;
                    if (!s.FreeRound) TakeStake(s, s.Open.Count(o => o) * Bet(s));
                    Reply(s, cmd, string.Join(",", s.Balls), s.Shape, ExtraPrice(s, 0));
                    return;
                }
                case "extra":
                {
                    TakeStake(s, ExtraPrice(s, s.PaidExtras));
                    s.PaidExtras++;
                    int ball = DrawBall(s);
                    Reply(s, cmd, ball, ExtraPrice(s, s.PaidExtras));
                    return;
                }
                case "selectItem":
                {
                    int num = ToInt(A(1));
                    if (num >= 1 && num <= 75 && !s.Balls.Contains(num)) s.Balls.Add(num);
                    else num = DrawBall(s);
                    Reply(s, cmd, num);
                    return;
                }
                case "useItem":
                {
                    int kind = ToInt(A(0)), slot = ToInt(A(1));
                    if (slot >= 0 && slot < acc.Items.Count && acc.Items[slot] == kind) acc.Items.RemoveAt(slot);
                    else acc.Items.Remove(kind);
                    Save();
                    return;
                }
                case "moneyItem":
                {
                    var bets = Decs("moneyItemBets");
                    Reply(s, cmd, bets[rnd.Next(bets.Length)] * Bet(s));
                    return;
                }
                case "multiItem":
                {
                    int multi = Pick(Decs("multiWeights")) + 1;
                    int spin = SpinFor[multi][rnd.Next(SpinFor[multi].Length)];
                    // The multiplier applies to a second item only when the player holds one.
                    s.PendingMulti = acc.Items.Any(k => k != 1) ? multi : 1;
                    Reply(s, cmd, multi, spin, Dec(S("multiDefMoney")) * Bet(s));
                    return;
                }
                case "freeRollCnt":
                {
                    int rolls = rnd.Next(Int("freeRollMin"), Math.Max(Int("freeRollMin"), Int("freeRollMax")) + 1);
                    s.FreeRolls += rolls * s.PendingMulti;
                    s.PendingMulti = 1;
                    Reply(s, cmd, rolls);
                    return;
                }
                case "rollCntCheck": s.FreeRolls = Math.Max(0, ToInt(A(0)) - 1); return;
                case "itemDrop": Reply(s, cmd, DropItem(s, Dec(S("itemDropChance")))); return;
                case "dropDoremi": Reply(s, cmd, DropItem(s, Dec(S("doremiDropChance")))); return;
                case "profit":
                {
                    decimal sum = Dec(A(1));
                    if (sum > 0) { acc.PlayCredit += sum; acc.Credit += sum; Save(); }
                    Reply(s, cmd, acc.PlayCredit, acc.PlayBonus);
                    return;
                }
                case "deadBall":
                {
                    int n = Math.Clamp(60 - ToInt(A(0)), 0, 15);
                    var dead = new List<int>();
                    for (int i = 0; i < n; i++) dead.Add(DrawBall(s));
                    Reply(s, cmd, string.Join(",", dead));
                    return;
                }
                case "bingoJack":
                {
                    decimal won = 0;
                    if (s.Room >= 0 && !s.JackpotPaid && s.Balls.Count >= 45)
                    {
                        var first = new HashSet<int>(s.Balls.Take(45));
                        if (Enumerable.Range(0, 4).Any(b => s.Open[b] && s.Cards[b].All(first.Contains)))
                        {
                            won = rooms[s.Room].Jackpot;
                            rooms[s.Room].Jackpot = rooms[s.Room].Seed;
                            s.JackpotPaid = true;
                        }
                    }
                    Reply(s, cmd, won);
                    if (s.Room >= 0 && won > 0)
                    {
                        JackpotChanged(s.Room);
                        foreach (var x in sessions.Where(x => x.Room == s.Room && x != s)) Send(x, "notice$5000$" + acc.Id + " won the jackpot: " + F(won));
                    }
                    else if (s.Room >= 0) Send(s, "jackpot$" + F(rooms[s.Room].Jackpot));
                    return;
                }
                default:
                    Log($"[{s.Ip}] unknown request '{cmd}'");
                    return;
            }
        }

        void Login(Session s, string id, string pwd)
        {
            int max = Int("maxLoginTries");
            if (!fails.TryGetValue(s.Ip, out var f)) fails[s.Ip] = f = new Fails();
            if (f.Until > DateTime.Now)
            {
                Reply(s, "login", "denied", s.Ip, max, (int)Math.Ceiling((f.Until - DateTime.Now).TotalHours));
                return;
            }
            var acc = Find(id);
            if (acc == null || acc.Pwd != pwd)
            {
                f.Count++;
                if (f.Count >= max)
                {
                    f.Count = 0;
                    f.Until = DateTime.Now.AddHours((double)Dec(S("denyHours")));
                    Reply(s, "login", "denied", s.Ip, max, (int)Math.Ceiling((f.Until - DateTime.Now).TotalHours));
                }
                else Reply(s, "login", "fail", max - f.Count);
                return;
            }
            f.Count = 0;
            if (s.Room >= 0) { int old = s.Room; s.Room = -1; PushRoom(old); }
            s.Acc = acc;
            for (int n = 0; n < 12; n++) Send(s, RoomMsg(n));
            Reply(s, "login", "ok", acc.Id, rnd.Next(0x10000000, int.MaxValue).ToString("x8", Inv), AbleDaily(acc));
        }

        void CreateGuest(Session s)
        {
            int max = Int("maxGuestsPerIp");
            var mine = accounts.Where(x => x.Guest && x.CreatedBy == s.Ip).Select(x => x.Id).ToList();
            if (mine.Count >= max)
            {
                // The last field is handed raw to CreateGuestWindow.SetResultMsg("fail", ...), which needs 3 '#' tokens.
                Send(s, "createGuest$fail$$$" + s.Ip + "#" + F(max) + "#" + (mine.Count > 0 ? string.Join("@", mine) : "-"));
                return;
            }
            int num = 1001;
            while (Find("guest" + num) != null) num++;
            const string chars = "abcdefghjkmnpqrstuvwxyz23456789";
            var pwd = new string(Enumerable.Range(0, 6).Select(_ => chars[rnd.Next(chars.Length)]).ToArray());
            var g = new Account { Id = "guest" + num, Pwd = pwd, Credit = Dec(S("guestCredit")), Bonus = Dec(S("guestBonus")), Guest = true, CreatedBy = s.Ip };
            accounts.Add(g);
            Save();
            Reply(s, "createGuest", "success", g.Id, g.Pwd, Int("guestDays"));
        }

        void Coupon(Session s, string code)
        {
            var acc = s.Acc;
            int tries = Int("couponTries");
            string result;
            var entry = S("coupons").Split(',', StringSplitOptions.RemoveEmptyEntries).Select(e => e.Split(':'))
                .FirstOrDefault(e => e[0].Trim().Equals(code, StringComparison.OrdinalIgnoreCase));
            if (tries - acc.CouponFails <= 0) result = "No coupon tries left.";
            else if (entry == null) { acc.CouponFails++; result = "Invalid coupon code."; }
            else if (acc.Coupons.Contains(code)) result = "This coupon has already been used.";
            else
            {
                bool bonus = entry.Length > 1 && entry[1].Trim().Equals("bonus", StringComparison.OrdinalIgnoreCase);
                decimal amt = Dec(entry.Length > 2 ? entry[2] : entry.Length > 1 ? entry[1] : "0");
                if (bonus) { acc.Bonus += amt; acc.PlayBonus += amt; } else { acc.Credit += amt; acc.PlayCredit += amt; }
                acc.Coupons.Add(code);
                result = "Coupon accepted: +" + F(amt) + (bonus ? " bonus" : " credit");
            }
            Save();
            int left = Math.Max(0, tries - acc.CouponFails);
            Reply(s, "coupon", result, left, left > 0, acc.PlayCredit, acc.PlayBonus);
        }
    }

    internal static class Program
    {
        static int Main(string[] args)
        {
            var settings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            var cli = args.Where(x => x.Contains('=')).Select(x => (k: x.Substring(0, x.IndexOf('=')).TrimStart('-'), v: x.Substring(x.IndexOf('=') + 1))).ToList();
            string file = cli.Where(x => x.k == "settings").Select(x => x.v).LastOrDefault() ?? Path.Combine(AppContext.BaseDirectory, "server.settings");
            if (File.Exists(file))
                foreach (var line in File.ReadAllLines(file))
                {
                    var t = line.Trim();
                    int eq = t.IndexOf('=');
                    if (t.Length > 0 && !t.StartsWith("#") && eq > 0) settings[t.Substring(0, eq).Trim()] = t.Substring(eq + 1).Trim();
                }
            foreach (var (k, v) in cli) settings[k] = v;
            using var server = new GameServer(settings);
            server.Start();
            Console.WriteLine("BingoServer (stand-in) listening on " + (settings.TryGetValue("host", out var h) ? h : GameServer.Defaults["host"]) + ":" + server.Port);
            var done = new ManualResetEventSlim();
            Console.CancelKeyPress += (_, e) => { e.Cancel = true; done.Set(); };
            new Thread(() => { try { while (Console.In.ReadLine() != null) { } } catch { } done.Set(); }) { IsBackground = true }.Start();
            done.Wait();
            Console.WriteLine("BingoServer stopped.");
            return 0;
        }
    }
}
