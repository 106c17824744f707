// Stands in for the game's JSON command server (POST /, {"Command":100xx,"UserID":...}, read by VProtocol.protocol) and the game's new-account data, over the Jalvalio accounts.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class Backend
    {
        // item ids (type 1) of the money/inventory/box reply (10004/10023)
        static readonly (string Key, int Id)[] Money = { ("GOLD", 1), ("DOLLAR", 2), ("CANFOOD", 3), ("WEAPON_INV", 1000), ("PARTS_INV", 1001), ("MEDAL_INV", 1002),
            ("BULLET_INV", 1003), ("BOX_INV", 1004), ("WBOX1", 1005), ("WBOX2", 1006), ("WBOX3", 1007), ("PBOX1", 1008), ("PBOX2", 1009), ("PBOX3", 1010),
            ("TBOX1", 1011), ("TBOX2", 1012), ("TBOX3", 1013), ("TBOX4", 1014), ("TBOX5", 1015), ("A_FIRE", 1016), ("A_ICE", 1017), ("A_THUNDER", 1018), ("A_POISON", 1019) };
        const int SELL_PRICE = 100;   // bucks for any sold weapon, part or talisman
        static readonly int[] StarterChars = { 101, 102, 103, 104 }, StarterWeapons = { 209, 205, 212, 204 };

        /// <summary>A new account of the game (login appid): four characters in the four squad slots, each with its weapon, and the heart/mission timers.</summary>
        void NewGame(Call login, Account u)
        {
            if (login.S("appid") != "com.lanvimex.zombieSquadTest") return;
            for (int i = 0; i < StarterChars.Length; i++)
            {
                NewObj(u, 1, "CHAR" + StarterChars[i], R("ID", StarterChars[i], "EXP", 0, "STATPOINT", 0, "S_LEVEL", 1, "STATE", 0, "H", 0, "A", 0, "D", 0, "C", 0, "S", 0, "ABOX", 0));
                NewObj(u, 2, "WEAPON", R("ID", StarterWeapons[i], "CHARID", StarterChars[i], "A", 100, "AM", 100, "C", 100, "R", 100, "D", 100, "GRADE", 1, "RANK", 1));
                u.Items.Add(new Item { Type = 2, Id = 5 + i, Attr = StarterChars[i], Up = DateTime.Now });
            }
            NewObj(u, 6, "HEARTTIME", R("VALUE", DateTime.Now.Ticks));
            NewObj(u, 7, "MISSIONTIME", R("VALUE", DateTime.Now.Ticks));
        }

        Obj NewObj(Account u, int type, string name, Dictionary<string, string> data)
        {
            var o = new Obj { Idx = nextObj++, Type = type, Name = name, Data = Text(data), Reg = DateTime.Now };
            u.Objects.Add(o);
            return o;
        }

        // OBJECT_DATA as the client's ObjectInfo writes it: {K=V,K=V}
        static string Text(Dictionary<string, string> d) => "{" + string.Join(",", d.Select(e => e.Key + "=" + e.Value)) + "}";
        static Dictionary<string, string> Data(Obj o)
            => o.Data.Trim('{', '}').Split(',').Select(p => p.Split('=')).Where(p => p.Length == 2).ToDictionary(p => p[0].Trim(), p => p[1].Trim());
        static void Put(Obj o, params object[] kv) => o.Data = Text(Merge(Data(o), R(kv)));

        /// <summary>Answers one JSON command. Refusals answer {"REQCODE":n,"ERROR_CODE":code}; 10003 when the user has no live session (the game logs in again with 10020).</summary>
        public byte[] Command(string json)
        {
            int code = 0;
            var reply = new JsonObject();
            try
            {
                var q = JsonNode.Parse(json).AsObject();
                code = (int)q["Command"];
                reply["REQCODE"] = code;
                lock (this)
                {
                    var u = byLogin.GetValueOrDefault((string)q["UserID"] ?? "") ?? throw new Fail(NOT_FOUND);
                    if (code != 10020 && (u.AuthId == null || !sessions.ContainsKey(u.AuthId))) throw new Fail(SESSION);
                    Run(code, q, u, reply);
                }
                reply["ERROR_CODE"] = 0;
            }
            catch (Fail f) { reply = new JsonObject { ["REQCODE"] = code, ["ERROR_CODE"] = f.Code }; }
            catch (Exception e) when (e is JsonException || e is InvalidOperationException || e is FormatException || e is NullReferenceException)
            { reply = new JsonObject { ["REQCODE"] = code, ["ERROR_CODE"] = BAD_REQUEST }; }
            Server.Log?.Invoke("command " + code + " error=" + reply["ERROR_CODE"]);
            return Encoding.UTF8.GetBytes(reply.ToJsonString());
        }

        void Run(int code, JsonObject q, Account u, JsonObject a)
        {
            int I(string k) => (int)q[k];
            Obj O(int idx, params int[] types) => u.Objects.Find(o => o.Idx == idx && types.Contains(o.Type)) ?? throw new Fail(NOT_FOUND);
            long Cnt(int id) => Find(u, 1, id)?.Cnt ?? 0;
            switch (code)
            {
                case 10020:   // log in again: a new session
                    if (u.AuthId != null) sessions.Remove(u.AuthId);
                    sessions[u.AuthId = Guid.NewGuid().ToString("N")] = u;
                    a["ID"] = u.LoginId;
                    a["AUTH"] = u.AuthId;
                    break;
                case 10008:   // character stats
                {
                    var c = O(I("UID"), 1);
                    Put(c, "STATPOINT", I("STATPOINT"), "S_LEVEL", I("SKILLLEVEL"), "H", I("HEALTH"), "A", I("ATTACK"), "D", I("DEFENCE"), "C", I("CRITICAL"), "S", I("SPEED"), "ABOX", I("ABOX"));
                    var d = Data(c);
                    a["UID"] = c.Idx;
                    foreach (var (k, s) in new[] { ("STATPOINT", "STATPOINT"), ("SKILLLEVEL", "S_LEVEL"), ("HEALTH", "H"), ("ATTACK", "A"), ("DEFENCE", "D"), ("CRITICAL", "C"), ("SPEED", "S"), ("ABOX", "ABOX") })
                        a[k] = int.Parse(d[s]);
                    break;
                }
                case 10013:   // equip links: weapon -> character, part -> weapon, talisman -> character
                {
                    var items = new JsonArray();
                    foreach (var it in q["ITEMS"].AsArray())
                    {
                        var o = O((int)it["UID"], 2, 4, 5);
                        int use = (int)it["USEUID"];
                        if (o.Type == 5 && use > 0)   // one talisman a character: the one it had comes off
                            foreach (var old in u.Objects.Where(x => x.Type == 5 && x != o && Data(x).GetValueOrDefault("USEUID") == use.ToString()))
                            {
                                Put(old, "USEUID", 0);
                                items.Add(new JsonObject { ["UID"] = old.Idx, ["USEUID"] = 0 });
                            }
                        Put(o, o.Type == 2 ? "CHARID" : o.Type == 4 ? "WEAPONUID" : "USEUID", use);
                        items.Add(new JsonObject { ["UID"] = o.Idx, ["USEUID"] = use });
                    }
                    a["ITEMS"] = items;
                    break;
                }
                case 10015:   // sell an item for bucks
                {
                    var o = O(I("UID"), 2, 4, 5);
                    u.Objects.Remove(o);
                    a["UID"] = o.Idx;
                    a["DOLLAR"] = Give(u, new Item { Type = 1, Id = 2, Cnt = SELL_PRICE }).Cnt;
                    break;
                }
                case 10017:   // squad slots (character ids, -1 = empty)
                    for (int i = 0; i < 4; i++)
                    {
                        var slot = Find(u, 2, 5 + i) ?? Give(u, new Item { Type = 2, Id = 5 + i });
                        slot.Attr = Math.Max(0, I("SLOT" + i));
                        slot.Up = DateTime.Now;
                        a["SLOT" + i] = slot.Attr;
                    }
                    break;
                case 10023:   // point-shop product ITEMID, then the money/inventory/box counts
                {
                    var row = cat["pointShop"].Find(r => r.L("PRODUCT_ID") == I("ITEMID")) ?? throw new Fail(NOT_FOUND);
                    Take(u, 1, (int)row.L("POINT_ITEMID"), row.L("PRODUCT_SALE_PRICE") > 0 ? row.L("PRODUCT_SALE_PRICE") : row.L("PRODUCT_PRICE"));
                    foreach (var g in row.Items.Select(ItemOf)) Give(u, g);
                    foreach (var (k, id) in Money) a[k] = Cnt(id);
                    break;
                }
                case 10024:   // open a supply box (E_GAMEITEM_TYPE 1-3 weapon, 4-6 parts, 7-11 talisman)
                {
                    int type = I("GAMEITEM_TYPE");
                    if (type < 1 || type > 11) throw new Fail(BAD_REQUEST);
                    var (box, _) = Money[7 + type];
                    Take(u, 1, 1004 + type, 1);
                    a[box] = Cnt(1004 + type);
                    a[type <= 3 ? "WEAPON" : type <= 6 ? "PARTS" : "TALISMAN"] = new JsonArray(Draw(u, type <= 3 ? 2 : type <= 6 ? 4 : 5));
                    break;
                }
                case 10028:   // learn the leader (passive) skill SKILLID for its bucks
                {
                    var s = Table("leaderskill").GetValueOrDefault(I("SKILLID")) ?? throw new Fail(NOT_FOUND);
                    int charId = int.Parse(s["CHAR_ID"]);
                    var c = u.Objects.Find(o => o.Type == 1 && Data(o).GetValueOrDefault("ID") == s["CHAR_ID"]) ?? throw new Fail(NOT_FOUND);
                    a["DOLLAR"] = Take(u, 1, 2, long.Parse(s["PRICE"])).Cnt;
                    var p = NewObj(u, 10, "PASSIVE", R("SKILLID", I("SKILLID"), "LEVEL", s["LEVEL"], "CHARID", charId));
                    Put(c, "PASSIVE", p.Idx);
                    a["PASSIVE"] = new JsonArray(new JsonObject { ["UID"] = p.Idx, ["SKILLID"] = I("SKILLID"), ["LEVEL"] = int.Parse(s["LEVEL"]), ["CHARID"] = charId });
                    break;
                }
                case 10029:   // active skill level up for its bucks
                {
                    var c = O(I("UID"), 1);
                    var s = Table("ZP_Skill").Values.FirstOrDefault(r => r["CHAR_ID"] == Data(c)["ID"] && r["LEVEL"] == I("SKILLLEVEL").ToString()) ?? throw new Fail(NOT_FOUND);
                    a["DOLLAR"] = Take(u, 1, 2, long.Parse(s["PRICE"])).Cnt;
                    Put(c, "S_LEVEL", I("SKILLLEVEL"));
                    a["UID"] = c.Idx;
                    a["SKILLLEVEL"] = I("SKILLLEVEL");
                    break;
                }
                case 10030:   // energy = canned food
                    a["ENERGY"] = Cnt(3);
                    break;
                default: throw new Fail(BAD_REQUEST);
            }
        }

        /// <summary>A box's new item, drawn from the game's tables, as the reply row VProtocol reads.</summary>
        JsonObject Draw(Account u, int type)
        {
            var rows = Table(type == 2 ? "randomweapons" : type == 4 ? "randomparts" : "talismanstat").Values.ToList();
            var r = rows[rng.Next(rows.Count)];
            int P(string k) => (int)Math.Round(double.Parse(r[k], CultureInfo.InvariantCulture) * 100);
            switch (type)
            {
                case 2:
                    var w = NewObj(u, 2, "WEAPON", R("ID", r["ITEM_ID"], "CHARID", 0, "A", P("ATK"), "AM", P("AMM"), "C", P("CRI"), "R", 0, "D", P("RNG"), "GRADE", r["ID"], "RANK", 0));
                    return new JsonObject { ["UID"] = w.Idx, ["WEAPONID"] = int.Parse(r["ITEM_ID"]), ["USEID"] = 0, ["ATT"] = P("ATK") / 100, ["AMMO"] = P("AMM") / 100, ["CRI"] = P("CRI") / 100, ["ROF"] = 0, ["RANGE"] = P("RNG") / 100 };
                case 4:
                    var p = NewObj(u, 4, "PARTS", R("ID", r["ITEM_ID"], "WEAPONUID", -1, "VALUE", P("VALUE"), "GRADE", r["ID"], "RANK", 0));
                    return new JsonObject { ["UID"] = p.Idx, ["PARTSID"] = int.Parse(r["ITEM_ID"]), ["USEID"] = -1, ["VALUE"] = P("VALUE") / 100 };
                default:
                    var t = NewObj(u, 5, "TALISMAN", R("ID", r["ID"], "USEUID", 0, "GRADE", 1, "RANK", r["RANK"]));
                    return new JsonObject { ["UID"] = t.Idx, ["ID"] = int.Parse(r["ID"]), ["USEID"] = 0, ["HP"] = int.Parse(r["HP"]), ["ATT"] = int.Parse(r["CBT"]),
                        ["DEF"] = int.Parse(r["DEF"]), ["AGI"] = int.Parse(r["AGI"]), ["CRI"] = int.Parse(r["MRK"]), ["DUR"] = 0, ["TIME"] = 0, ["HEAL"] = 0 };
            }
        }

        /// <summary>One of the game's design tables (003_Assets/src/Resources/Tables/NAME.csv): rows by their first column.</summary>
        static Dictionary<int, Dictionary<string, string>> Table(string name, [System.Runtime.CompilerServices.CallerFilePath] string source = "")
        {
            string dir = Path.GetDirectoryName(source);   // this file's place in the tree (stubs/GameServer)
            while (dir != null && !Directory.Exists(Path.Combine(dir, "003_Assets"))) dir = Path.GetDirectoryName(dir);
            var lines = System.IO.File.ReadAllLines(Path.Combine(dir ?? ".", "003_Assets", "src", "Resources", "Tables", name + ".csv")).Where(l => l.Trim() != "").ToList();
            var head = lines[0].Split(',');
            return lines.Skip(1).Select(l => l.Split(',')).ToDictionary(f => int.Parse(f[0]), f => head.Zip(f, (h, v) => (h, v)).ToDictionary(x => x.h, x => x.v));
        }
    }
}
