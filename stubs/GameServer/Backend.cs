// Stands in for the game's server: in-memory accounts and the answer to every Jalvalio packet element.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace GameServer
{
    /// <summary>One packet: request attributes/sub rows in, reply attributes/sub rows out.</summary>
    public class Call
    {
        public string Name, Sub;
        public Dictionary<string, string> A = new Dictionary<string, string>();
        public List<Dictionary<string, string>> In = new List<Dictionary<string, string>>();
        public Account U;
        public int Error;
        public Dictionary<string, string> Out = new Dictionary<string, string>();
        public List<Dictionary<string, string>> Rows = new List<Dictionary<string, string>>();
        public string S(string k) => Backend.S(A, k);
        public long L(string k) => Backend.L(A, k);
        public int I(string k) => (int)L(k);
    }

    /// <summary>Refusal: the packet answers this error code and nothing else.</summary>
    public class Fail : Exception { public readonly int Code; public Fail(int code) { Code = code; } }

    public class Item { public int Type, Id, Attr; public long Cnt; public DateTime Up; }
    public class Obj { public long Idx; public int Type; public string Name, Data; public DateTime Reg; }
    public class Msg { public string Key, Text, Attr; public long From, Team; public int Type, Active = 1; public Item Gift; public DateTime Reg; }
    public class Team { public long Idx, Leader; public int Event; public string Name; public List<long> Members = new List<long>(); }

    public class Account
    {
        public long Seq;
        public int AuthType, Platform;
        public string LoginId, AuthId, Nick = "", Img = "", PushKey = "";
        public Dictionary<string, string> Device = new Dictionary<string, string>();
        public List<Item> Items = new List<Item>();
        public List<Obj> Objects = new List<Obj>();
        public List<Msg> Msgs = new List<Msg>();
        public Dictionary<int, (long Pt, DateTime At)> Ranks = new Dictionary<int, (long, DateTime)>();
        public List<string> Friends = new List<string>();                    // login ids
        public List<(DateTime At, Dictionary<string, string> Row)> Logs = new List<(DateTime, Dictionary<string, string>)>();
        public List<Dictionary<string, string>> EventResults = new List<Dictionary<string, string>>();
        public Dictionary<string, List<Dictionary<string, string>>> Draws = new Dictionary<string, List<Dictionary<string, string>>>();
        public DateTime DrawDay;
        public List<long> PastTeams = new List<long>();
    }

    /// <summary>A catalogue row: reply fields (keys starting with '_' stay on the server), granted items, child rows.</summary>
    public class Row
    {
        public Dictionary<string, string> F = new Dictionary<string, string>();
        public List<long[]> Items = new List<long[]>();                       // [type, id, attr, count]
        public List<Row> Rows = new List<Row>();
        public string this[string k] => Backend.S(F, k);
        public long L(string k) => Backend.L(F, k);
    }

    /// <summary>catalog.json: tables of rows, and "game" (version, push project id); top-level keys starting with '_' are notes.</summary>
    public class Catalog
    {
        public Dictionary<string, List<Row>> Tables = new Dictionary<string, List<Row>>();
        public List<Row> this[string table] => Tables.TryGetValue(table, out var t) ? t : new List<Row>();
        public Row Game => this["game"].FirstOrDefault() ?? new Row();

        public static Catalog Load(string path)
        {
            var c = new Catalog();
            using var doc = JsonDocument.Parse(File.ReadAllText(path));
            foreach (var t in doc.RootElement.EnumerateObject().Where(t => !t.Name.StartsWith("_")))   // "_comment" is no table
                c.Tables[t.Name] = t.Value.ValueKind == JsonValueKind.Array ? t.Value.EnumerateArray().Select(ReadRow).ToList() : new List<Row> { ReadRow(t.Value) };
            return c;
        }

        static Row ReadRow(JsonElement e)
        {
            var r = new Row();
            foreach (var p in e.EnumerateObject())
                if (p.Name == "_items") r.Items = p.Value.EnumerateArray().Select(a => a.EnumerateArray().Select(x => x.GetInt64()).ToArray()).ToList();
                else if (p.Name == "_rows") r.Rows = p.Value.EnumerateArray().Select(ReadRow).ToList();
                else r.F[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.GetRawText();
            return r;
        }
    }

    public partial class Backend
    {
        // Error codes (wire format): 10003 session expired; refusals below.
        public const int SESSION = 10003, NO_POINTS = 10010, NOT_FOUND = 10011, BAD_REQUEST = 10012, NICK_TAKEN = 10013, TEAM_FULL = 10014, NO_RIGHT = 10015;
        static readonly HashSet<string> NoAuth = new HashSet<string> { "login", "serverversion", "gameinfo" };

        readonly Dictionary<string, (string Url, string Sub, Action<Call> Run)> handlers = new Dictionary<string, (string, string, Action<Call>)>();
        readonly Catalog cat;
        readonly Func<string> host;
        readonly Dictionary<string, Account> byLogin = new Dictionary<string, Account>(), sessions = new Dictionary<string, Account>();
        readonly Dictionary<long, Account> bySeq = new Dictionary<long, Account>();
        readonly Dictionary<long, Team> teams = new Dictionary<long, Team>();
        readonly Dictionary<string, int> bannerClicks = new Dictionary<string, int>();
        readonly List<Dictionary<string, string>> csReports = new List<Dictionary<string, string>>();
        readonly List<(long Seq, string Bill)> paid = new List<(long, string)>();
        readonly Random rng = new Random();
        long nextSeq = 100001, nextObj = 1, nextMsg = 1, nextTeam = 1;

        public Backend(Catalog catalog, Func<string> host)
        {
            cat = catalog;
            this.host = host;
            // Auth
            On("Auth", "serverversion", null, c => { c.Out["VERSION"] = cat.Game["VERSION"]; c.Out["IP"] = host().Split(':')[0]; });
            On("Auth", "gameinfo", null, c => { c.Out["GM_VER"] = cat.Game["GM_VER"]; c.Out["GM_DOWNURL"] = host(); });
            On("Auth", "login", null, Login);
            On("Auth", "logout", null, c => { sessions.Remove(c.U.AuthId); c.U.AuthId = null; });
            On("Auth", "devicedata", null, c => { foreach (var k in new[] { "model", "os", "osver", "lancode" }) c.U.Device[k] = c.S(k); });
            // User
            On("User", "userinfo", null, UserInfo);
            On("User", "userdata", null, UserData);
            On("User", "userdropout", null, DropOut);
            On("User", "userfriendsinfo", "friend", c => { c.Rows.Add(FriendRow(c.U)); foreach (var id in c.U.Friends) if (byLogin.TryGetValue(id, out var f)) c.Rows.Add(FriendRow(f)); });
            On("User", "userfriendsdata", "friend", FriendsData);
            On("User", "userloginfo", "log", LogInfo);
            On("User", "userlogdata", "log", LogData);
            // Event
            On("Event", "bannerinfos", "banner", c => c.Rows.AddRange(cat["banners"].Select(Emit)));
            On("Event", "bannerresult", "banner", BannerResult);
            On("Event", "csdata", "cs", CsData);
            On("Event", "eventinfos", "event", c => c.Rows.AddRange(cat["events"].Where(e => e["_cat"] == c.S("category")).Select(Emit)));
            On("Event", "eventresult", "event", EventResult);
            On("Event", "messagedata", null, MessageData);
            On("Event", "messageinfos", "message", MessageInfos);
            On("Event", "messageresults", "message", MessageResults);
            On("Event", "messagepush", "push", c => { foreach (var p in c.In) c.Rows.Add(R("authseq", S(p, "authseq"), "error", Acc(S(p, "authseq"))?.PushKey is string k && k != "" ? 0 : NOT_FOUND)); });
            // Item
            On("Item", "itemsinfo", "item", ItemsInfo);
            On("Item", "itemsdata", "item", ItemsData);
            On("Item", "itemseffect", "item", c => c.Rows.AddRange(Filter(c, "itemEffects", "ITEM_TYPE", "ITEM_ID")));
            On("Item", "textinfo", "text", c => c.Rows.AddRange(Filter(c, "texts", "TEXT_TYPE", "TEXT_ID")));
            On("Item", "objectinfo", "object", ObjectInfo);
            On("Item", "objectdata", "object", ObjectData);
            On("Item", "objecteffect", "object", c => c.Rows.AddRange(Filter(c, "objectEffects", "OBJ_TYPE", "OBJ_ID")));
            // Shop
            On("Shop", "shopinfos", "shop", c => c.Rows.AddRange(Filter(c, "shop", "SHOP_TYPE", "BILL_CODE")));
            On("Shop", "shopresult", "shop", ShopResult);
            On("Shop", "pointshopinfo", "shop", c => c.Rows.AddRange(Filter(c, "pointShop", "PRODUCT_TYPE", "PRODUCT_ID")));
            On("Shop", "pointshopresult", "shop", PointShopResult);
            On("Shop", "randomboxinfo", "box", c => c.Rows.AddRange(Filter(c, "randomBoxes", "TYPE", "NAME")));
            On("Shop", "randomboxresult", "box", RandomBoxResult);
            // Rank
            On("Rank", "ranksdata", "rank", c => { foreach (var r in c.In) c.U.Ranks[(int)L(r, "ranktype")] = (L(r, "rankpoint"), DateTime.Now); });
            On("Rank", "ranksinfo", "rank", RanksInfo);
            On("Rank", "rankextra", "rank", c => { if (c.I("category") != 1) throw new Fail(BAD_REQUEST); c.Rows.Add(R("REMAIN_TIME", MsToMidnight())); });
            // Push
            On("Push", "pushdata", null, c => { c.U.Platform = c.I("platformtype"); c.U.PushKey = c.S("pushkey"); });
            On("Push", "pushinfo", null, c => { c.Out["projectid"] = cat.Game["projectid"]; c.Out["pushid"] = c.U.Platform == c.I("platformtype") ? c.U.PushKey : ""; });
            // Team
            On("Team", "teameventinfos", "team", c => c.Rows.AddRange(cat["teamEvents"].Select(Emit)));
            On("Team", "teamdata", null, TeamData);
            On("Team", "teaminfos", "team", TeamInfos);
            On("Team", "teammemberinfos", "team", c => { foreach (var m in TeamOf(c.L("teamdataidx")).Members) c.Rows.Add(R("AUTH_SEQ", m, "IMG_URL", bySeq[m].Img, "NICK_NAME", bySeq[m].Nick)); });
            On("Team", "teamrankinfos", "team", TeamRankInfos);
            On("Team", "teamresults", "team", TeamResults);
            // Info
            On("Info", "fileinfo", "file", c => c.Rows.AddRange(cat["files"].Where(r => Match(c, r["TYPE"], r["NAME"])).Select(FileRow)));
        }

        void On(string url, string name, string sub, Action<Call> run) => handlers[name] = (url, sub, run);

        /// <summary>Runs a packet; false when the element is unknown at this url.</summary>
        public bool Run(string url, Call c)
        {
            if (!handlers.TryGetValue(c.Name, out var h) || h.Url != url) return false;
            c.Sub = h.Sub ?? "sub";
            lock (this)
            {
                try
                {
                    if (!NoAuth.Contains(c.Name) && !sessions.TryGetValue(c.S("authid"), out c.U)) throw new Fail(SESSION);
                    h.Run(c);
                }
                catch (Fail f) { c.Error = f.Code; c.Out.Clear(); c.Rows.Clear(); }
            }
            return true;
        }

        /// <summary>Body served at /files/NAME for a fileinfo row (null = none).</summary>
        public byte[] File(string name)
        {
            var row = cat["files"].Find(r => r["NAME"] == name);
            return row == null ? null : Encoding.UTF8.GetBytes(row["_body"]);
        }

        #region helpers
        public static string T(DateTime t) => t.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
        public static string S(Dictionary<string, string> d, string k) => d.TryGetValue(k, out var v) ? v ?? "" : "";
        public static long L(Dictionary<string, string> d, string k) => long.TryParse(S(d, k), out var v) ? v : 0;

        static Dictionary<string, string> R(params object[] kv)
        {
            var d = new Dictionary<string, string>();
            for (int i = 0; i + 1 < kv.Length; i += 2) d[kv[i].ToString()] = Convert.ToString(kv[i + 1], CultureInfo.InvariantCulture);
            return d;
        }

        static Dictionary<string, string> With(Dictionary<string, string> d, params object[] kv)
        {
            return Merge(d, R(kv));
        }

        static Dictionary<string, string> Merge(Dictionary<string, string> d, Dictionary<string, string> more)
        {
            foreach (var e in more) d[e.Key] = e.Value;
            return d;
        }

        Dictionary<string, string> Emit(Row r) => r.F.Where(e => !e.Key.StartsWith("_")).ToDictionary(e => e.Key, e => e.Value.Replace("{host}", host()));

        static bool Match(Call c, object type, object id)
            => c.I("category") switch { 1 => type.ToString() == c.S("value"), 2 => id.ToString() == c.S("value"), _ => true };

        IEnumerable<Dictionary<string, string>> Filter(Call c, string table, string typeKey, string idKey)
            => cat[table].Where(r => Match(c, r[typeKey], r[idKey])).Select(Emit);

        static IEnumerable<T> Page<T>(IEnumerable<T> list, int pos, int count) => list.Skip(Math.Max(0, pos)).Take(count > 0 ? count : int.MaxValue);

        Account Acc(string seq) => long.TryParse(seq, out var n) && bySeq.TryGetValue(n, out var a) ? a : null;
        Account Who(string seq) => Acc(seq) ?? throw new Fail(NOT_FOUND);
        Account Whose(Call c) => c.S("authseq") == "" ? c.U : Who(c.S("authseq"));
        Team TeamOf(long idx) => teams.TryGetValue(idx, out var t) ? t : throw new Fail(NOT_FOUND);
        static long MsToMidnight() => (long)(DateTime.Today.AddDays(1) - DateTime.Now).TotalMilliseconds;

        static Dictionary<string, string> BI(Item it) => R("ITEM_TYPE", it.Type, "ITEM_ID", it.Id, "ITEM_ATTR", it.Attr, "ITEM_CNT", it.Cnt);
        static Item ItemOf(long[] i) => new Item { Type = (int)i[0], Id = (int)i[1], Attr = (int)i[2], Cnt = i[3] };
        static Item Find(Account u, int type, int id) => u.Items.Find(i => i.Type == type && i.Id == id);

        static Item Give(Account u, Item g)
        {
            var it = Find(u, g.Type, g.Id);
            if (it == null) u.Items.Add(it = new Item { Type = g.Type, Id = g.Id, Attr = g.Attr });
            it.Cnt += g.Cnt;
            it.Up = DateTime.Now;
            return it;
        }

        static Item Take(Account u, int type, int id, long cnt)
        {
            var it = Find(u, type, id);
            if ((it?.Cnt ?? 0) < cnt) throw new Fail(NO_POINTS);
            if (it == null) return new Item { Type = type, Id = id };
            it.Cnt -= cnt;
            it.Up = DateTime.Now;
            return it;
        }

        static void AddLog(Account u, int type, string name, string message, long lparam, long rparam)
            => u.Logs.Add((DateTime.Now, R("TYPE", type, "NAME", name, "MESSAGE", message, "LPARAM", lparam, "RPARAM", rparam, "REG_TIME", T(DateTime.Now))));

        void Send(Account to, long from, int type, string text, string attr, Item gift = null, long team = 0)
            => to.Msgs.Add(new Msg { Key = (nextMsg++).ToString(), From = from, Type = type, Text = text, Attr = attr, Gift = gift, Team = team, Reg = DateTime.Now });
        #endregion

        #region Auth / User
        void Login(Call c)
        {
            string id = c.S("loginid");
            if (id == "") throw new Fail(BAD_REQUEST);
            bool first = !byLogin.TryGetValue(id, out var u);
            if (first)
            {
                u = new Account { Seq = nextSeq++, LoginId = id };
                byLogin[id] = bySeq[u.Seq] = u;
                NewGame(c, u);
            }
            u.AuthType = c.I("authtype");
            if (u.AuthId != null) sessions.Remove(u.AuthId);
            sessions[u.AuthId = Guid.NewGuid().ToString("N")] = u;
            c.Out["authid"] = u.AuthId;
            c.Out["firstlogin"] = first ? "1" : "0";
            c.Out["authseq"] = u.Seq.ToString();
        }

        void UserInfo(Call c)
        {
            var u = Whose(c);
            With(c.Out, "AUTH_SEQ", u.Seq, "AUTH_TYPE", u.AuthType, "LOGIN_ID", u.LoginId, "NICK_NAME", u.Nick, "IMG_URL", u.Img);
        }

        void UserData(Call c)
        {
            string nick = c.A.GetValueOrDefault("nickname", c.U.Nick);
            // duplicate 1 (DUPLICATE_ON) lets a nickname be shared; 0 refuses one another account uses
            if (c.I("duplicate") == 0 && nick != "" && bySeq.Values.Any(o => o != c.U && o.Nick == nick)) throw new Fail(NICK_TAKEN);
            c.U.Nick = nick;
            c.U.Img = c.A.GetValueOrDefault("imageurl", c.U.Img);
        }

        void DropOut(Call c)
        {
            var u = c.U;
            sessions.Remove(u.AuthId);
            byLogin.Remove(u.LoginId);
            bySeq.Remove(u.Seq);
            foreach (var t in teams.Values.Where(t => t.Members.Contains(u.Seq)).ToList()) Leave(u, t, u, "");
        }

        static Dictionary<string, string> FriendRow(Account f) => R("AUTH_SEQ", f.Seq, "login_id", f.LoginId, "nick_name", f.Nick, "img_url", f.Img);

        void FriendsData(Call c)
        {
            int type = c.I("TYPE");   // 0 add, 1 remove (by login id); 10, 11 the same by authseq
            foreach (var f in c.In)
            {
                string id = type >= 10 ? Acc(S(f, "id"))?.LoginId : S(f, "id");
                int err = string.IsNullOrEmpty(id) ? NOT_FOUND : id == c.U.LoginId ? BAD_REQUEST : 0;
                if (err == 0 && type % 10 == 0 && !c.U.Friends.Contains(id)) { c.U.Friends.Add(id); AddLog(c.U, 1, id, "", 0, 0); }
                else if (err == 0 && type % 10 == 1 && !c.U.Friends.Remove(id)) err = NOT_FOUND;
                else if (type % 10 > 1) err = BAD_REQUEST;
                c.Rows.Add(R("id", S(f, "id"), "error", err));
            }
        }

        void LogInfo(Call c)
        {
            // type 0 = every type; expirytime = only logs of the last n seconds; name/lparam/rparam filter when set
            int type = c.I("type");
            long exp = c.L("expirytime"), lp = c.L("lparam"), rp = c.L("rparam");
            foreach (var (at, row) in Enumerable.Reverse(c.U.Logs))
                if ((type == 0 || L(row, "TYPE") == type) && (exp <= 0 || at >= DateTime.Now.AddSeconds(-exp))
                    && (c.S("name") == "" || row["NAME"] == c.S("name")) && (lp == 0 || L(row, "LPARAM") == lp) && (rp == 0 || L(row, "RPARAM") == rp))
                    c.Rows.Add(row);
        }

        void LogData(Call c)
        {
            foreach (var l in c.In)
            {
                long type = L(l, "type");
                if (type >= 1000) AddLog(c.U, (int)type, S(l, "name"), S(l, "message"), L(l, "lparam"), L(l, "rparam"));
                c.Rows.Add(R("type", type, "error", type >= 1000 ? 0 : BAD_REQUEST));
            }
        }
        #endregion

        #region Event / messages
        void BannerResult(Call c)
        {
            if (cat["banners"].All(b => b["IDX"] != c.S("banneridx"))) throw new Fail(NOT_FOUND);
            if (c.I("category") != 1) throw new Fail(BAD_REQUEST);
            bannerClicks[c.S("banneridx")] = bannerClicks.GetValueOrDefault(c.S("banneridx")) + 1;
        }

        void CsData(Call c)
        {
            if (c.S("content") == "") throw new Fail(BAD_REQUEST);
            csReports.Add(R("authseq", c.U.Seq, "category", c.S("category"), "email", c.S("email"), "phone", c.S("phone"), "content", c.S("content")));
        }

        void EventResult(Call c)
        {
            // category 1 takes the event's reward (once), 2 only lists; both answer what this user got from the event (eventidx 0 = all)
            string idx = c.S("eventidx");
            if (c.I("category") == 1)
            {
                var ev = cat["events"].Find(e => e["IDX"] == idx) ?? throw new Fail(NOT_FOUND);
                if (c.U.EventResults.Any(r => r["GAMEBOARD_IDX"] == idx)) throw new Fail(BAD_REQUEST);
                foreach (var g in ev.Items.Select(ItemOf))
                {
                    Give(c.U, g);
                    c.U.EventResults.Add(With(BI(g), "GAMEBOARD_IDX", idx, "MESSAGE", ev["TITLE"], "OBJECT_ID", "", "OPERATOR", 1, "OPT_RESULT", 0, "error", 0));
                }
                AddLog(c.U, 5, "EVENTMANAGER", ev["TITLE"], c.L("eventidx"), 0);
            }
            c.Rows.AddRange(c.U.EventResults.Where(r => c.L("eventidx") == 0 || r["GAMEBOARD_IDX"] == idx));
        }

        void MessageData(Call c)
        {
            var to = Who(c.S("toauthseq"));
            Item gift = null;
            if (c.L("itemcnt") > 0)   // a gift leaves the sender's items
            {
                Take(c.U, c.I("itemtype"), c.I("itemid"), c.L("itemcnt"));
                gift = new Item { Type = c.I("itemtype"), Id = c.I("itemid"), Attr = c.I("itemattr"), Cnt = c.L("itemcnt") };
            }
            Send(to, c.U.Seq, gift != null ? 6 : 2, c.S("message"), c.S("attr"), gift);
        }

        void MessageInfos(Call c)
        {
            int days = c.I("expirydays");
            var list = c.U.Msgs.Where(m => days <= 0 || m.Reg >= DateTime.Now.AddDays(-days)).Reverse().ToList();
            c.Out["NEWCOUNT"] = list.Count(m => m.Active == 1).ToString();
            if (c.I("category") != 0) return;   // 1 = count only
            foreach (var m in Page(list, c.I("pos"), c.I("count")))
                c.Rows.Add(With(BI(m.Gift ?? new Item()), "ACTIVE", m.Active, "MSG_TYPE", m.Type, "AUTH_KEY", m.Key, "REQUEST_AUTH_SEQ", m.From,
                    "MSG_TEXT", m.Text, "MSG_ATTR", m.Attr, "REG_TIME", T(m.Reg)));
        }

        void MessageResults(Call c)
        {
            foreach (var r in c.In)
            {
                var m = c.U.Msgs.Find(x => x.Key == S(r, "authkey"));
                long result = L(r, "result");
                var row = R("authkey", S(r, "authkey"), "result", result, "error", 0);
                int err = 0;
                if (m == null) err = NOT_FOUND;
                else if (result == 1) m.Active = 0;
                else if (result == 2) c.U.Msgs.Remove(m);
                else if (result == 3 && m.Gift != null)
                {
                    Merge(row, BI(Give(c.U, m.Gift)));
                    AddLog(c.U, 4, m.From.ToString(), m.Text, m.Gift.Id, m.Gift.Cnt);
                    c.U.Msgs.Remove(m);
                }
                else if (result == 3 && m.Type == 3 && (err = Join(c.U, TeamOrNull(m.Team))) == 0) c.U.Msgs.Remove(m);
                else if (err == 0) err = BAD_REQUEST;
                row["error"] = err.ToString();
                c.Rows.Add(row);
            }
        }
        #endregion

        #region Items / objects
        void ItemsInfo(Call c)
        {
            var u = Whose(c);
            c.Out["authseq"] = u.Seq.ToString();
            foreach (var it in u.Items.Where(i => Match(c, i.Type, i.Id)))
                c.Rows.Add(With(BI(it), "UP_TIME", T(it.Up)));
        }

        void ItemsData(Call c)
        {
            // each row answers the item as it stands after the operation (DEL: count 0), with its own error
            foreach (var r in c.In)
            {
                int op = (int)L(r, "operator"), type = (int)L(r, "itemtype"), id = (int)L(r, "itemid"), attr = (int)L(r, "itemattr"), err = 0;
                long n = L(r, "itemcount");
                var it = Find(c.U, type, id);
                switch (op)
                {
                    case 0: it = it ?? Give(c.U, new Item { Type = type, Id = id }); it.Attr = attr; it.Cnt = n; break;
                    case 1: it = Give(c.U, new Item { Type = type, Id = id, Attr = attr, Cnt = n }); break;
                    case 2: if ((it?.Cnt ?? 0) < n) err = NO_POINTS; else Take(c.U, type, id, n); break;
                    case 3: if (it == null) err = NOT_FOUND; else c.U.Items.Remove(it); break;
                    default: err = BAD_REQUEST; break;
                }
                if (it != null && err == 0) it.Up = DateTime.Now;
                var row = BI(it ?? new Item { Type = type, Id = id, Attr = attr });
                if (op == 3 && err == 0) row["ITEM_CNT"] = "0";
                c.Rows.Add(With(row, "error", err, "operator", op));
            }
        }

        void ObjectInfo(Call c)
        {
            var u = Whose(c);
            c.Out["authseq"] = u.Seq.ToString();
            foreach (var o in u.Objects.Where(o => Match(c, o.Type, o.Name)))
                c.Rows.Add(R("OBJECT_TYPE", o.Type, "OBJECT_NAME", o.Name, "OBJECT_DATA", o.Data, "IDX", o.Idx, "REG_DATE", T(o.Reg)));
        }

        void ObjectData(Call c)
        {
            foreach (var r in c.In)
            {
                int op = (int)L(r, "operator");   // 1 insert, 2 delete, 3 update
                long idx = L(r, "IDX");
                var o = op == 1 ? new Obj { Idx = nextObj++, Reg = DateTime.Now } : c.U.Objects.Find(x => x.Idx == idx);
                int err = op < 1 || op > 3 ? BAD_REQUEST : o == null ? NOT_FOUND : 0;
                if (err == 0 && op == 1) c.U.Objects.Add(o);
                if (err == 0 && op == 2) c.U.Objects.Remove(o);
                if (err == 0 && op != 2) { o.Type = (int)L(r, "OBJECT_TYPE"); o.Name = S(r, "OBJECT_NAME"); o.Data = S(r, "OBJECT_DATA"); }
                c.Rows.Add(R("error", err, "operator", op, "IDX", err == 0 ? o.Idx : idx, "OBJECT_NAME", err == 0 ? o.Name : ""));
            }
        }
        #endregion

        #region Shop
        /// <summary>Gives a catalogue row's items to the buyer (rows = items as they now stand) or, with toauthseq, sends them as gifts.</summary>
        void Deliver(Call c, Row row, Account to, int msgType)
        {
            foreach (var g in row.Items.Select(ItemOf))
            {
                if (to == null) c.Rows.Add(With(BI(Give(c.U, g)), "OBJECT_ID", "", "error", 0));
                else { Send(to, c.U.Seq, msgType, c.S("tomessage"), row[msgType == 8 ? "ITEM_NAME" : "PRODUCT_NAME"], g); c.Rows.Add(With(BI(g), "OBJECT_ID", "", "error", 0)); }
            }
        }

        /// <summary>One purchase of the bill code paid for by the account (Server.Pay).</summary>
        public void Paid(long authSeq, string billCode)
        {
            lock (this) paid.Add((authSeq, billCode));
        }

        void ShopResult(Call c)
        {
            // the bill code picks the row, "result" (the transaction id the client made) is echoed; a report no payment
            // stands behind is refused as unpaid (10015, which the game shows as an error)
            var row = cat["shop"].Find(r => r["BILL_CODE"] == c.S("billcode")) ?? throw new Fail(NOT_FOUND);
            if (c.S("result") == "") throw new Fail(BAD_REQUEST);
            if (!paid.Remove((c.U.Seq, row["BILL_CODE"]))) throw new Fail(NO_RIGHT);
            var to = c.S("toauthseq") == "" ? null : Who(c.S("toauthseq"));
            Deliver(c, row, to, 8);
            c.Out["result"] = c.S("result");
            AddLog(c.U, 2, row["BILL_CODE"], c.S("result"), row.L("IDX"), 0);
        }

        void PointShopResult(Call c)
        {
            // price (sale price when set) is paid with the game-point item (type 1) POINT_ITEMID
            var row = cat["pointShop"].Find(r => r["PRODUCT_ID"] == c.S("PRODUCT_ID")) ?? throw new Fail(NOT_FOUND);
            long price = row.L("PRODUCT_SALE_PRICE") > 0 ? row.L("PRODUCT_SALE_PRICE") : row.L("PRODUCT_PRICE");
            var to = c.S("toauthseq") == "" ? null : Who(c.S("toauthseq"));
            c.Rows.Add(With(BI(Take(c.U, 1, (int)row.L("POINT_ITEMID"), price)), "OBJECT_ID", "", "error", 0));
            Deliver(c, row, to, 9);
            c.Out["toauthseq"] = c.S("toauthseq");
            AddLog(c.U, 7, row["PRODUCT_NAME"], "", row.L("PRODUCT_ID"), price);
        }

        void RandomBoxResult(Call c)
        {
            // category 0 draws count times by RATE (each draw costs POINT_ITEMCNT of game point POINT_ITEMID);
            // 1 lists today's draws from this box, 2 clears them; the list also clears itself at midnight (REMAINTIME)
            var box = cat["randomBoxes"].Find(b => b["NAME"] == c.S("name")) ?? throw new Fail(NOT_FOUND);
            if (c.U.DrawDay != DateTime.Today) { c.U.Draws.Clear(); c.U.DrawDay = DateTime.Today; }
            if (!c.U.Draws.TryGetValue(box["NAME"], out var drawn)) c.U.Draws[box["NAME"]] = drawn = new List<Dictionary<string, string>>();
            switch (c.I("category"))
            {
                case 0:
                    int n = Math.Max(1, c.I("count"));
                    long total = box.Rows.Sum(r => r.L("RATE"));
                    if (total <= 0) throw new Fail(NOT_FOUND);
                    if (box.L("POINT_ITEMCNT") > 0) Take(c.U, 1, (int)box.L("POINT_ITEMID"), box.L("POINT_ITEMCNT") * n);
                    for (int i = 0; i < n; i++)
                    {
                        long pick = rng.NextInt64(total);
                        var row = box.Rows.First(r => (pick -= r.L("RATE")) < 0);
                        var got = row.Items.Select(ItemOf).ToList();
                        got.ForEach(g => Give(c.U, g));
                        var res = With(Emit(row), "OPERATOR", 1, "error", 0);
                        Merge(res, BI(got.FirstOrDefault() ?? new Item()));
                        drawn.Add(res);
                        c.Rows.Add(res);
                    }
                    break;
                case 1: c.Rows.AddRange(drawn); break;
                case 2: drawn.Clear(); break;
                default: throw new Fail(BAD_REQUEST);
            }
            c.Out["REMAINTIME"] = MsToMidnight().ToString();
        }
        #endregion

        #region Rank
        void RanksInfo(Call c)
        {
            // category 0 all (pos/count), 1 friends (sub AUTH_SEQ rows, else my friend list) and me, 2 my row, 3 count rows around me;
            // 100+ (last season's backup): no season ends here, so empty
            int type = c.I("type"), category = c.I("category");
            if (category >= 100) { c.Out["MAXCOUNT"] = "0"; c.Out["SORTTIME"] = ""; return; }
            IEnumerable<Account> who = bySeq.Values;
            if (category == 1)
                who = (c.In.Count > 0 ? c.In.Select(r => Acc(S(r, "AUTH_SEQ"))) : c.U.Friends.Select(id => byLogin.GetValueOrDefault(id)))
                    .Where(a => a != null).Append(c.U).Distinct();
            var list = who.Where(a => a.Ranks.ContainsKey(type)).OrderByDescending(a => a.Ranks[type].Pt).ThenBy(a => a.Ranks[type].At).ToList();
            int me = list.IndexOf(c.U), count = c.I("count");
            c.Out["MAXCOUNT"] = list.Count.ToString();
            c.Out["SORTTIME"] = list.Count > 0 ? T(list.Max(a => a.Ranks[type].At)) : "";
            var ranks = category == 2 ? (me >= 0 ? new[] { me } : new int[0])
                : category == 3 ? (me >= 0 ? Page(Enumerable.Range(0, list.Count), me - Math.Max(count, 1) / 2, count) : new int[0])
                : Page(Enumerable.Range(0, list.Count), c.I("pos"), count);
            foreach (int i in ranks)
            {
                var a = list[i];
                c.Rows.Add(R("RANK", i + 1, "RANK_POINT", a.Ranks[type].Pt, "AUTH_SEQ", a.Seq, "NICK_NAME", a.Nick, "IMG_URL", a.Img, "LOGIN_ID", a.LoginId, "REG_TIME", T(a.Ranks[type].At)));
            }
        }
        #endregion

        #region Team
        Team TeamOrNull(long idx) => teams.GetValueOrDefault(idx);
        int MaxMembers(Team t) => (int)(cat["teamEvents"].Find(e => e.L("IDX") == t.Event)?.L("MAX_CNT") ?? 0);
        bool InEvent(Account a, int ev) => teams.Values.Any(t => t.Event == ev && t.Members.Contains(a.Seq));

        void TeamData(Call c)
        {
            var ev = cat["teamEvents"].Find(e => e["IDX"] == c.S("teamidx")) ?? throw new Fail(NOT_FOUND);
            if (c.S("teamname") == "" || InEvent(c.U, c.I("teamidx"))) throw new Fail(BAD_REQUEST);
            var t = new Team { Idx = nextTeam++, Event = c.I("teamidx"), Name = c.S("teamname"), Leader = c.U.Seq };
            t.Members.Add(c.U.Seq);
            teams[t.Idx] = t;
        }

        void TeamInfos(Call c)
        {
            bool past = c.I("category") >= 100;
            foreach (var t in teams.Values)
                if (past ? c.U.PastTeams.Contains(t.Idx) && !t.Members.Contains(c.U.Seq) : t.Members.Contains(c.U.Seq))
                    c.Rows.Add(R("TEAMDATA_IDX", t.Idx, "TEAM_NAME", t.Name, "TEAMEVENT_IDX", t.Event, "LEADER_SEQ", t.Leader));
        }

        void TeamRankInfos(Call c)
        {
            // teams of the event by SUM = their members' points in the event's rank type; category 1 = my team only, 100+ = empty
            int ev = c.I("teameventidx"), category = c.I("category");
            int rankType = (int)(cat["teamEvents"].Find(e => e.L("IDX") == ev)?.L("_ranktype") ?? 1);
            var list = category >= 100 ? new List<(Team t, long sum)>() : teams.Values.Where(t => t.Event == ev && t.Members.Count > 0)
                .Select(t => (t, sum: t.Members.Sum(m => bySeq[m].Ranks.TryGetValue(rankType, out var r) ? r.Pt : 0)))
                .OrderByDescending(x => x.sum).ToList();
            c.Out["MAXCOUNT"] = list.Count.ToString();
            c.Out["SORTTIME"] = T(DateTime.Now);
            var ranks = Enumerable.Range(0, list.Count).Where(i => category != 1 || list[i].t.Members.Contains(c.U.Seq));
            foreach (int i in category == 1 ? ranks : Page(ranks, c.I("pos"), c.I("count")))
                c.Rows.Add(R("RANK", i + 1, "TEAMDATA_IDX", list[i].t.Idx, "TEAM_NAME", list[i].t.Name, "LEADER_SEQ", list[i].t.Leader,
                    "MEMBER_COUNT", list[i].t.Members.Count, "SUM", list[i].sum));
        }

        void TeamResults(Call c)
        {
            // join: own authseq joins; another's is an invitation (message type 3, accepted through messageresults).
            // out: own authseq leaves; the leader may put out another (message type 5). Others: 10015.
            foreach (var r in c.In)
            {
                long type = L(r, "resulttype");
                var t = TeamOrNull(L(r, "teamdataidx"));
                var a = Acc(S(r, "authseq"));
                int err = t == null || a == null ? NOT_FOUND
                    : type == 1 ? (a == c.U ? Join(a, t) : !t.Members.Contains(c.U.Seq) ? NO_RIGHT : Invite(c, a, t, S(r, "message")))
                    : type == 2 ? (a != c.U && t.Leader != c.U.Seq ? NO_RIGHT : Leave(a, t, c.U, S(r, "message")))
                    : BAD_REQUEST;
                c.Rows.Add(R("resulttype", type, "teamdataidx", S(r, "teamdataidx"), "authseq", S(r, "authseq"), "error", err));
            }
        }

        int Invite(Call c, Account a, Team t, string message)
        {
            if (t.Members.Contains(a.Seq)) return BAD_REQUEST;
            Send(a, c.U.Seq, 3, message, t.Name, null, t.Idx);
            return 0;
        }

        int Join(Account a, Team t)
        {
            if (t == null || t.Members.Count == 0) return NOT_FOUND;
            if (InEvent(a, t.Event)) return BAD_REQUEST;
            if (t.Members.Count >= MaxMembers(t)) return TEAM_FULL;
            t.Members.Add(a.Seq);
            a.PastTeams.Remove(t.Idx);
            AddLog(a, 10, t.Name, "", t.Idx, 0);
            return 0;
        }

        int Leave(Account a, Team t, Account by, string message)
        {
            if (!t.Members.Remove(a.Seq)) return NOT_FOUND;
            a.PastTeams.Add(t.Idx);
            if (t.Leader == a.Seq) t.Leader = t.Members.FirstOrDefault();
            if (a != by) Send(a, by.Seq, 5, message, t.Name, null, t.Idx);
            return 0;
        }
        #endregion

        #region Info
        Dictionary<string, string> FileRow(Row r)
        {
            byte[] body = Encoding.UTF8.GetBytes(r["_body"]);
            return With(Emit(r), "URL", "http://" + host() + "/files/" + Uri.EscapeDataString(r["NAME"]), "SIZE", body.Length,
                "HASH", Convert.ToHexString(MD5.HashData(body)).ToLowerInvariant());
        }
        #endregion
    }
}
