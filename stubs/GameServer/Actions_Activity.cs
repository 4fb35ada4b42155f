// Stand-in for the game server: the union activities (expedition, base war, union battle) set up by the leader,
// joined by the members, worked out when they end into reports and rewards, and the union buildings' defenders.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using System.Xml.Linq;

namespace GameServer
{
    public partial class Server
    {
        public const int NotOpen = 126, TakenPart = 127;
        public const int Expedition = 1000, BaseWar = 2000, UnionBattle = 3000, BattlePoints = 8;

        partial void RegisterActivityActions()
        {
            actions["requestallunion"] = f => Union(f, Leader, (c, u) => null);
            actions["settingagainst"] = f => Union(f, Leader, (c, u) =>
            {
                JsonObject other = world["unions"][f["union"] ?? ""] as JsonObject;
                if (other == null || other == u) return Reply(Code(NotOpen));
                u["battle_union"] = (string)other["name"];
                return null;
            });
            actions["saveactivitymonster"] = f => Union(f, Leader, (c, u) =>
            {
                int id = int.Parse(f["id"]);
                if (f["kind"] == "expedition" && Tables.Row("gxs_activity_monster_conf", "mon_id", id) != null) u["monster_id"] = id;
                else if (f["kind"] == "baseWar" && Tables.Row("gxs_activity_point_conf", "uid", id) != null) u["base_id"] = id;
                else return Reply(Code(NotOpen));
                return null;
            });
            actions["activitystart"] = f => Union(f, Member, (c, u) => StartActivity(int.Parse(f["hour"]), u));
            foreach (string chars in new[] { "expeditionchars", "basewarchars", "unionbattlechars" }) actions[chars] = f => Union(f, Member, (c, u) => null);
            actions["joinactivity"] = f => Union(f, Member, (c, u) => JoinActivity(c, u, true));
            actions["chanelactivity"] = f => Union(f, Member, (c, u) => JoinActivity(c, u, false));
            actions["openbuilding"] = f => Union(f, Member, (c, u) => With(Reply(Ok), "building", BuildingReply(c, u, f["type"] ?? "")));
            actions["defendbuilding"] = f => Union(f, Member, (c, u) =>
            {
                JsonArray defenders = Building(u, f["type"] ?? "");
                foreach (JsonNode id in defenders) if ((int)id == (int)c["char_id"]) return Reply(Code(TakenPart));
                defenders.Add((int)c["char_id"]);
                return With(Reply(Ok), "building", BuildingReply(c, u, f["type"] ?? ""));
            });
        }

        /// <summary>Starts the activity of this hour in gxs_activity_conf (until minute 50), unless its base or enemy union is not set.</summary>
        JsonObject StartActivity(int hour, JsonObject u)
        {
            XElement row = Tables.Row("gxs_activity_conf", "uid", hour);
            int type = row == null ? 0 : Tables.Int(row, "act_type");
            if (type == 0 || (type == BaseWar && (u["base_id"] == null || (int)u["base_id"] == 0)) || (type == UnionBattle && ((string)u["battle_union"] ?? "0") == "0")) return Reply(Code(NotOpen));
            if (u["activity"] != null && (int)u["activity"]["id"] == hour) return null;
            long end = new DateTimeOffset(Clock().Date.AddHours(hour).AddMinutes(50)).ToUnixTimeSeconds();
            u["activity"] = new JsonObject { ["id"] = hour, ["type"] = type, ["end"] = end, ["joined"] = new JsonArray() };
            return null;
        }

        static JsonObject JoinActivity(JsonObject c, JsonObject u, bool join)
        {
            if (u["activity"] == null) return Reply(Code(NotOpen));
            JsonArray joined = (JsonArray)u["activity"]["joined"];
            for (int i = joined.Count - 1; i >= 0; i--)
                if ((int)joined[i] == (int)c["char_id"])
                {
                    if (join) return Reply(Code(TakenPart));
                    joined.RemoveAt(i);
                    return null;
                }
            if (!join) return Reply(Code(NotOpen));
            joined.Add((int)c["char_id"]);
            Count(c, TaskUnion, 1);
            return null;
        }

        static JsonArray Building(JsonObject u, string type)
        {
            if (u["buildings"] == null) u["buildings"] = new JsonObject();
            if (u["buildings"][type] == null) u["buildings"][type] = new JsonArray();
            return (JsonArray)u["buildings"][type];
        }

        /// <summary>A building's level (the union's, within the building's rows) and its defenders' tactical power.</summary>
        JsonObject BuildingReply(JsonObject c, JsonObject u, string type)
        {
            int lv = (int)u["lv"];
            while (lv > 1 && Tables.Row("gxs_union_build_detail_conf", "uid", int.Parse(type + lv)) == null) lv--;
            int tactical = 0, defender = 0;
            foreach (JsonNode id in Building(u, type))
            {
                tactical += (int)world["chars"][((int)id).ToString()]["tactical"];
                if ((int)id == (int)c["char_id"]) defender = 1;
            }
            return new JsonObject { ["type"] = int.Parse(type), ["lv"] = lv, ["tactical"] = tactical, ["defender"] = defender };
        }

        /// <summary>
        /// Works out an activity once its time is over: the joined members' tactical power against the expedition boss,
        /// the base's guard, or the enemy union's building defenders. The two sides hit each
        /// other in turn for a fifth of their power, the members first, until one side's power is spent. The report,
        /// the won base, and the rewards of the boss's (or, in the union battle, the first) gxs_union_drop_conf rows
        /// follow: gold, donation and the drop's items for each member who joined, with a mail that tells of them. A union
        /// battle goes into both unions' records, with the gold its members won.
        /// </summary>
        void SettleActivity(JsonObject u)
        {
            JsonObject activity = u["activity"] as JsonObject;
            if (activity == null || Now() < (long)activity["end"]) return;
            u.Remove("activity");
            int type = (int)activity["type"], hour = (int)activity["id"];
            JsonArray chars = new JsonArray();
            int ours = 0;
            foreach (JsonNode id in (JsonArray)activity["joined"])
            {
                JsonObject who = (JsonObject)world["chars"][((int)id).ToString()];
                ours += (int)who["tactical"];
                chars.Add(new JsonObject { ["name"] = (string)who["char_name"], ["job"] = (int)who["job"], ["sex"] = (int)who["sex"] });
            }
            int monster = type == Expedition ? (int)u["monster_id"] : Tables.Int(Tables.Row("gxs_activity_point_conf", "uid", u["base_id"] == null ? 1 : (int)u["base_id"]), "mon_id");
            int theirs = type == UnionBattle ? EnemyDefence(u) : Tables.Int(Tables.Row("gxs_monsterinfo", "pet_id", monster), "pet_tactical");
            JsonArray first = new JsonArray(), blood = new JsonArray();
            int ourLeft = ours, theirLeft = theirs;
            while (ourLeft > 0 && theirLeft > 0)
            {
                first.Add("2");
                blood.Add(Math.Max(1, ours / 5).ToString());
                theirLeft -= Math.Max(1, ours / 5);
                if (theirLeft <= 0) break;
                first.Add("1");
                blood.Add(Math.Max(1, theirs / 5).ToString());
                ourLeft -= Math.Max(1, theirs / 5);
            }
            if (first.Count == 0) { first.Add("1"); blood.Add(Math.Max(1, theirs / 5).ToString()); }
            bool win = theirLeft <= 0 && ours > 0;
            int unionId = 0;
            foreach (var pair in (JsonObject)world["unions"]) if (pair.Value == u) unionId = int.Parse(pair.Key);
            if (type == UnionBattle)
            {
                JsonArray points = new JsonArray();
                int taken = win ? BattlePoints : Math.Min(BattlePoints - 1, BattlePoints * ours / Math.Max(1, theirs));
                for (int i = 0; i < taken; i++) points.Add("1");
                if (!win) points.Add("0");
                u["battle_result"] = new JsonObject { ["id"] = hour, ["union_name"] = (string)u["battle_union"], ["count"] = chars.Count, ["points"] = points };
            }
            else
            {
                u["report"] = new JsonObject
                {
                    ["activity_id"] = hour, ["is_win"] = win ? 1 : 0, ["tactical"] = ours, ["monster_id"] = monster, ["last_blood"] = Math.Max(0, ourLeft), ["union_id"] = unionId,
                    ["point_id"] = u["base_id"] == null ? 0 : (int)u["base_id"], ["chars"] = chars, ["first"] = first, ["blood"] = blood
                };
                if (type == BaseWar && win)
                {
                    if (world["base_owners"] == null) world["base_owners"] = new JsonObject();
                    world["base_owners"][((int)u["base_id"]).ToString()] = unionId.ToString();
                }
            }
            XElement boss = Tables.Row("gxs_activity_monster_conf", "mon_id", monster);
            int dropId = type == UnionBattle ? (win ? 1001 : 1002) : Tables.Int(boss, win ? "win_drop" : "defeat_drop");
            XElement drop = Tables.Row("gxs_union_drop_conf", "scene_id", dropId), dropItems = Tables.Row("gxs_drop", "drop_id", Tables.Int(drop, "drop1"));
            Dictionary<int, int> items = new Dictionary<int, int>();
            for (int i = 1; dropItems.Attribute("item" + i + "_id") != null; i++)
                if (Tables.Int(dropItems, "item" + i + "_id") != 0) items[Tables.Int(dropItems, "item" + i + "_id")] = Tables.Int(dropItems, "item" + i + "_number");
            if (type == UnionBattle)
            {
                int gold = win ? Tables.Int(drop, "gold") * chars.Count : 0;
                Record(u, true, (string)u["battle_union"], win, gold);
                foreach (var pair in (JsonObject)world["unions"])
                    if ((string)pair.Value["name"] == (string)u["battle_union"]) Record((JsonObject)pair.Value, false, (string)u["name"], !win, gold);
            }
            foreach (JsonNode id in (JsonArray)activity["joined"])
            {
                JsonObject who = (JsonObject)world["chars"][((int)id).ToString()];
                JsonObject member = (JsonObject)u["members"][((int)id).ToString()];
                who["gold"] = ((int?)who["gold"] ?? 0) + Tables.Int(drop, "gold");
                if (member != null) member["donate"] = (int)member["donate"] + Tables.Int(drop, "donate");
                if (who["items"] == null) who["items"] = new JsonObject();
                Grant(who, items);
                if (who["mail"] == null) who["mail"] = new JsonArray();
                JsonArray mail = (JsonArray)who["mail"];
                mail.Add(new JsonObject { ["id"] = mail.Count + 1, ["title"] = win ? "公会活动胜利奖励" : "公会活动参与奖励", ["sender"] = "公会", ["time"] = Clock().ToString("yyyy-MM-dd"), ["content"] = "金币+" + Tables.Int(drop, "gold") + " 贡献+" + Tables.Int(drop, "donate"), ["read"] = 0 });
            }
        }

        /// <summary>The enemy union's defence: the tactical power of its buildings' defenders, or of its members when none defend.</summary>
        int EnemyDefence(JsonObject u)
        {
            int defence = 0, members = 0;
            foreach (var pair in (JsonObject)world["unions"])
            {
                if ((string)pair.Value["name"] != (string)u["battle_union"]) continue;
                foreach (var member in (JsonObject)pair.Value["members"]) members += (int)world["chars"][member.Key]["tactical"];
                if (pair.Value["buildings"] != null)
                    foreach (var building in (JsonObject)pair.Value["buildings"])
                        foreach (JsonNode id in (JsonArray)building.Value) defence += (int)world["chars"][((int)id).ToString()]["tactical"];
            }
            return defence > 0 ? defence : members;
        }
    }
}
