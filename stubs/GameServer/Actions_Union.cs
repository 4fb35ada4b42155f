// Stand-in for the game server: the unions (公会) of the world: the list, applying and creating, my union's
// members, notice, donations, research, salary, records and management.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text.Json.Nodes;
using System.Xml.Linq;

namespace GameServer
{
    public partial class Server
    {
        public const int UnionFull = 121, NoRight = 122, LeaderStays = 123, NoUnionName = 124, UnionNameTaken = 125;
        public const int UnionPrice = 200, UnionMaxMember = 20, SkillMaxLevel = 10, Leader = 1, Officer = 2, Member = 4;
        /// <summary>A new union's expedition boss (gxs_activity_monster_conf) and base (gxs_activity_point_conf) until its leader sets them.</summary>
        public const int ExpeditionBoss = 6006;

        partial void RegisterUnionActions()
        {
            actions["showunion"] = f => Session(f, UnionReply);
            foreach (string view in new[] { "uniondonateopen", "unionresearch", "uniongoldcount", "unionrecord" }) actions[view] = f => Union(f, Member, (c, u) => null);
            actions["baseowner"] = f => Session(f, c =>
            {
                foreach (var pair in (JsonObject)world["unions"]) SettleActivity((JsonObject)pair.Value);
                JsonArray owners = new JsonArray();
                foreach (XElement row in Tables.Rows("gxs_activity_point_conf"))
                {
                    JsonNode owner = world["base_owners"] == null ? null : world["base_owners"][(string)row.Attribute("uid")];
                    owners.Add(new JsonObject { ["uid"] = Tables.Int(row, "uid"), ["owner"] = owner == null ? "0" : (string)world["unions"][(string)owner]["name"] });
                }
                return With(Reply(Ok), "owners", owners);
            });
            actions["applyunion"] = f => Session(f, c => ApplyUnion(f["union"] ?? "", c));
            actions["creatunion"] = f => Session(f, c => CreatUnion(f, c));
            actions["unionnotice"] = f => Union(f, Officer, (c, u) =>
            {
                u["notice"] = f["notice"] ?? "";
                return null;
            });
            actions["uniondonate"] = f => Union(f, Member, (c, u) => Donate(int.Parse(f["button"]), c, u));
            actions["unionskill"] = f => Union(f, Member, (c, u) => SkillUp(f["skill"] ?? "", c, u));
            actions["uniongold"] = f => Union(f, Member, (c, u) => TakeSalary(c, u));
            actions["joincheck"] = f => Union(f, Officer, (c, u) => null);
            actions["allowjoin"] = f => Union(f, Officer, (c, u) => AllowJoin(f["target"] ?? "", f["allow"] == "100", u));
            actions["deletemember"] = f => Union(f, Officer, (c, u) => DeleteMember(f["target"] ?? "", c, u));
            actions["changelimit"] = f => Union(f, Officer, (c, u) => ChangeLimit(f["target"] ?? "", int.Parse(f["limit"]), c, u));
            actions["quitunion"] = f => Union(f, Member, (c, u) =>
            {
                if (Job(c, u) == Leader && ((JsonObject)u["members"]).Count > 1) return Reply(Code(LeaderStays));
                Leave(c, u);
                return null;
            });
            actions["dissolveunion"] = f => Union(f, Leader, (c, u) =>
            {
                foreach (var member in new List<KeyValuePair<string, JsonNode>>((JsonObject)u["members"])) Leave((JsonObject)world["chars"][member.Key], u);
                return null;
            });
        }

        JsonObject UnionOf(JsonObject c)
        {
            return (int)c["union_id"] == 0 ? null : world["unions"][((int)c["union_id"]).ToString()] as JsonObject;
        }

        static int Job(JsonObject c, JsonObject u) { return (int)u["members"][((int)c["char_id"]).ToString()]["limit"]; }

        /// <summary>An action of my union for a job at least as high as the one given (1 leader … 4 member), after an ended activity is settled; null from the rule means done.</summary>
        JsonObject Union(NameValueCollection f, int job, Func<JsonObject, JsonObject, JsonObject> rule)
        {
            return Session(f, c =>
            {
                JsonObject u = UnionOf(c);
                if (u == null || Job(c, u) > job) return Reply(Code(NoRight));
                SettleActivity(u);
                JsonObject result = rule(c, u);
                if (result != null && (string)result["status"] != Ok) return result;
                JsonObject reply = UnionReply(c);
                if (result != null) foreach (var member in result) if (member.Key != "status") reply[member.Key] = member.Value.DeepClone();
                return reply;
            });
        }

        /// <summary>Without a union: every union and the pending application. With one: the union, my job, the members in donation order, the research and the applicants.</summary>
        JsonObject UnionReply(JsonObject c)
        {
            JsonObject u = UnionOf(c);
            JsonObject reply = With(Reply(Ok), "union_id", (int)c["union_id"]);
            reply["char"] = MoneyReply(c);
            if (u == null)
            {
                JsonArray unions = new JsonArray();
                foreach (var pair in (JsonObject)world["unions"])
                    unions.Add(new JsonObject { ["id"] = int.Parse(pair.Key), ["name"] = (string)pair.Value["name"], ["icon"] = (string)pair.Value["icon"], ["lv"] = (int)pair.Value["lv"], ["notice"] = (string)pair.Value["notice"], ["members"] = ((JsonObject)pair.Value["members"]).Count, ["max"] = UnionMaxMember });
                reply["unions"] = unions;
                reply["apply"] = c["apply_union"] == null ? 0 : (int)c["apply_union"];
                return reply;
            }
            SettleActivity(u);
            JsonObject activity = u["activity"] as JsonObject;
            reply["activity"] = new JsonObject { ["running"] = activity == null ? 0 : 1, ["id"] = activity == null ? 0 : (int)activity["id"], ["joined"] = activity == null ? new JsonArray() : activity["joined"].DeepClone() };
            reply["report"] = u["report"] == null ? null : u["report"].DeepClone();
            reply["battle_result"] = u["battle_result"] == null ? null : u["battle_result"].DeepClone();
            reply["records"] = RecordsReply(u);
            reply["building"] = null;
            JsonArray others = new JsonArray();
            foreach (var pair in (JsonObject)world["unions"])
                if (pair.Value != u) others.Add(new JsonObject { ["id"] = int.Parse(pair.Key), ["name"] = (string)pair.Value["name"], ["icon"] = (string)pair.Value["icon"], ["lv"] = (int)pair.Value["lv"], ["base_id"] = pair.Value["base_id"] == null ? 0 : (int)pair.Value["base_id"] });
            reply["others"] = others;
            JsonObject me = (JsonObject)u["members"][((int)c["char_id"]).ToString()];
            reply["union"] = new JsonObject
            {
                ["id"] = (int)c["union_id"], ["name"] = (string)u["name"], ["icon"] = (string)u["icon"], ["lv"] = (int)u["lv"], ["build"] = (int)u["build"], ["notice"] = (string)u["notice"],
                ["max"] = UnionMaxMember, ["gold"] = (int)u["gold"], ["base_id"] = u["base_id"] == null ? 0 : (int)u["base_id"],
                ["battle_union"] = (string)u["battle_union"] ?? "0", ["monster_id"] = u["monster_id"] == null ? 0 : (int)u["monster_id"]
            };
            reply["job"] = (int)me["limit"];
            reply["my_build"] = (int)me["donate"];
            reply["donate"] = (int)me["points"];
            reply["salary"] = Salary(c, u);
            List<KeyValuePair<string, JsonNode>> members = new List<KeyValuePair<string, JsonNode>>((JsonObject)u["members"]);
            members.Sort((a, b) => ((int)b.Value["donate"]).CompareTo((int)a.Value["donate"]));
            JsonArray list = new JsonArray();
            foreach (var member in members) list.Add(CharSummary(member.Key, (JsonObject)member.Value));
            reply["members"] = list;
            JsonArray applicants = new JsonArray();
            foreach (JsonNode id in (JsonArray)u["applicants"]) applicants.Add(CharSummary(((int)id).ToString(), null));
            reply["applicants"] = applicants;
            JsonArray skills = new JsonArray();
            foreach (var skill in (JsonObject)u["skills"]) skills.Add(new JsonObject { ["id"] = int.Parse(skill.Key), ["lv"] = (int)skill.Value });
            reply["skills"] = skills;
            return reply;
        }

        JsonObject CharSummary(string id, JsonObject member)
        {
            JsonObject who = (JsonObject)world["chars"][id];
            return new JsonObject
            {
                ["id"] = int.Parse(id), ["name"] = (string)who["char_name"], ["job"] = (int)who["job"], ["sex"] = (int)who["sex"], ["lv"] = (int)who["lv"], ["vip"] = (int)who["is_vip"],
                ["tactical"] = (int)who["tactical"], ["limit"] = member == null ? Member : (int)member["limit"], ["donate"] = member == null ? 0 : (int)member["donate"], ["all_donate"] = member == null ? 0 : (int)member["all_donate"]
            };
        }

        /// <summary>Applies to a union (none full, one at a time), or takes back the application pending there.</summary>
        JsonObject ApplyUnion(string id, JsonObject c)
        {
            JsonObject u = world["unions"][id] as JsonObject;
            if (u == null || (int)c["union_id"] != 0) return Reply(Code(NoRight));
            JsonArray applicants = (JsonArray)u["applicants"];
            if (c["apply_union"] != null && (int)c["apply_union"] == int.Parse(id))
            {
                for (int i = applicants.Count - 1; i >= 0; i--) if ((int)applicants[i] == (int)c["char_id"]) applicants.RemoveAt(i);
                c.Remove("apply_union");
                return UnionReply(c);
            }
            if (c["apply_union"] != null) return Reply(Code(NoRight));
            if (((JsonObject)u["members"]).Count >= UnionMaxMember) return Reply(Code(UnionFull));
            applicants.Add((int)c["char_id"]);
            c["apply_union"] = int.Parse(id);
            return UnionReply(c);
        }

        /// <summary>Creates a union for 200 coupons, with a name no other union has; its creator leads it.</summary>
        JsonObject CreatUnion(NameValueCollection f, JsonObject c)
        {
            string name = (f["name"] ?? "").Trim();
            if ((int)c["union_id"] != 0) return Reply(Code(NoRight));
            if (name.Length == 0) return Reply(Code(NoUnionName));
            foreach (var pair in (JsonObject)world["unions"]) if ((string)pair.Value["name"] == name) return Reply(Code(UnionNameTaken));
            if ((int)c["coupon"] < UnionPrice) return Reply(Code(NoCoupon));
            c["coupon"] = (int)c["coupon"] - UnionPrice;
            int id = (int)world["next_union_id"];
            world["next_union_id"] = id + 1;
            world["unions"][id.ToString()] = new JsonObject
            {
                ["name"] = name, ["icon"] = f["icon"] ?? "", ["lv"] = 1, ["build"] = 0, ["notice"] = f["notice"] ?? "", ["gold"] = 0, ["base_id"] = 1, ["monster_id"] = ExpeditionBoss,
                ["members"] = new JsonObject(), ["applicants"] = new JsonArray(), ["skills"] = new JsonObject { ["141001"] = 1, ["141002"] = 1 }
            };
            Join(c, id, Leader);
            return UnionReply(c);
        }

        void Join(JsonObject c, int unionId, int limit)
        {
            world["unions"][unionId.ToString()]["members"][((int)c["char_id"]).ToString()] = new JsonObject { ["limit"] = limit, ["donate"] = 0, ["all_donate"] = 0, ["points"] = 0 };
            c["union_id"] = unionId;
            c.Remove("apply_union");
        }

        void Leave(JsonObject c, JsonObject u)
        {
            ((JsonObject)u["members"]).Remove(((int)c["char_id"]).ToString());
            c["union_id"] = 0;
            if (((JsonObject)u["members"]).Count > 0) return;
            foreach (var pair in new List<KeyValuePair<string, JsonNode>>((JsonObject)world["unions"]))
            {
                if (pair.Value != u) continue;
                ((JsonObject)world["unions"]).Remove(pair.Key);
                // the bases it held are free again, and the applications made to it are dropped
                if (world["base_owners"] != null)
                    foreach (var owner in new List<KeyValuePair<string, JsonNode>>((JsonObject)world["base_owners"]))
                        if ((string)owner.Value == pair.Key) ((JsonObject)world["base_owners"]).Remove(owner.Key);
                foreach (var who in (JsonObject)world["chars"])
                    if (who.Value["apply_union"] != null && ((int)who.Value["apply_union"]).ToString() == pair.Key) ((JsonObject)who.Value).Remove("apply_union");
            }
        }

        /// <summary>
        /// Donates one item of the union hall's level row (button 1..4): its experience goes to the union's build points,
        /// raising the level by the hall's rows of gxs_union_build_detail_conf, and to the member's donation and points.
        /// </summary>
        static JsonObject Donate(int button, JsonObject c, JsonObject u)
        {
            XElement hall = Tables.Row("gxs_union_build_detail_conf", "uid", int.Parse("341001" + (int)u["lv"]));
            string item = Tables.Int(hall, "need_item" + button).ToString();
            int exp = Tables.Int(hall, "itemexp" + button);
            JsonObject bag = (JsonObject)c["items"];
            if (bag[item] == null || (int)bag[item] < 1) return Reply(Code(NoMaterial));
            bag[item] = (int)bag[item] - 1;
            int build = (int)u["build"] + exp, lv = (int)u["lv"];
            for (XElement row = hall; row != null && build >= Tables.Int(row, "need_build"); row = Tables.Row("gxs_union_build_detail_conf", "uid", int.Parse("341001" + lv)))
            {
                if (Tables.Row("gxs_union_build_detail_conf", "uid", int.Parse("341001" + (lv + 1))) == null) break;
                build -= Tables.Int(row, "need_build");
                lv++;
            }
            u["build"] = build;
            u["lv"] = lv;
            JsonObject me = (JsonObject)u["members"][((int)c["char_id"]).ToString()];
            foreach (string key in new[] { "donate", "all_donate", "points" }) me[key] = (int)me[key] + exp;
            return null;
        }

        /// <summary>Raises a research skill by one level for the need_build of its level's row, paid with the member's points; 10 at most.</summary>
        static JsonObject SkillUp(string skill, JsonObject c, JsonObject u)
        {
            JsonNode level = u["skills"][skill];
            if (level == null || (int)level >= SkillMaxLevel) return Reply(Code(TopQuality));
            JsonObject me = (JsonObject)u["members"][((int)c["char_id"]).ToString()];
            int price = Tables.Int(Tables.Row("gxs_union_build_detail_conf", "uid", int.Parse(skill + (int)level)), "need_build");
            if ((int)me["points"] < price) return Reply(Code(NoMaterial));
            me["points"] = (int)me["points"] - price;
            u["skills"][skill] = (int)level + 1;
            return null;
        }

        /// <summary>
        /// Today's salary, once a day: ten times the gold of the training ground's row for the union's level, the gold of
        /// today's won union battles less today's lost defences, and ten times the row's battle gold for each base held.
        /// </summary>
        JsonObject Salary(JsonObject c, JsonObject u)
        {
            XElement row = Tables.Row("gxs_union_build_detail_conf", "uid", int.Parse("341007" + (int)u["lv"]));
            int build = Tables.Int(row, "gold") * 10, attack = 0, lose = 0, point = 0;
            string today = Clock().ToString("yyyy-MM-dd");
            foreach (JsonNode record in (JsonArray)RecordsReply(u)["list"])
                if ((string)record["date"] == today)
                    if ((int)record["attack"] == 1) attack += (int)record["gold"]; else lose += (int)record["gold"];
            if (world["base_owners"] != null)
                foreach (var owner in (JsonObject)world["base_owners"])
                    if ((string)owner.Value == ((int)c["union_id"]).ToString()) point += Tables.Int(row, "battle") * 10;
            bool taken = (string)c["salary_day"] == today;
            return new JsonObject { ["build"] = build, ["attack"] = attack, ["lose"] = lose, ["point"] = point, ["mine"] = taken ? 0 : Math.Max(0, build + attack - lose + point), ["union_gold"] = (int)u["gold"] };
        }

        /// <summary>The union battles in a union's records: the won and lost attacks and defences, the gold won and lost, and each battle.</summary>
        static JsonObject RecordsReply(JsonObject u)
        {
            int[] counts = new int[6];
            JsonArray list = u["records"] == null ? new JsonArray() : (JsonArray)u["records"].DeepClone();
            foreach (JsonNode record in list)
            {
                int side = (int)record["attack"] == 1 ? 0 : 3;
                counts[side + ((int)record["result"] == 1 ? 0 : 1)]++;
                counts[side + 2] += (int)record["gold"];
            }
            return new JsonObject
            {
                ["attack_win"] = counts[0], ["attack_fail"] = counts[1], ["attack_gold"] = counts[2], ["defend_win"] = counts[3], ["defend_fail"] = counts[4], ["defend_lose"] = counts[5], ["list"] = list
            };
        }

        /// <summary>Records a union battle in a union: an attack or a defence, the other union, won or not, and the gold won or lost.</summary>
        static void Record(JsonObject u, bool attack, string other, bool won, int gold)
        {
            if (u["records"] == null) u["records"] = new JsonArray();
            JsonArray records = (JsonArray)u["records"];
            records.Add(new JsonObject { ["id"] = records.Count + 1, ["attack"] = attack ? 1 : 0, ["union"] = other, ["result"] = won ? 1 : 0, ["gold"] = gold, ["date"] = Clock().ToString("yyyy-MM-dd") });
        }

        JsonObject TakeSalary(JsonObject c, JsonObject u)
        {
            int gold = (int)Salary(c, u)["mine"];
            if (gold == 0) return Reply(Code(Claimed));
            c["gold"] = (int)c["gold"] + gold;
            c["salary_day"] = Clock().ToString("yyyy-MM-dd");
            return null;
        }

        JsonObject AllowJoin(string target, bool allow, JsonObject u)
        {
            JsonArray applicants = (JsonArray)u["applicants"];
            int index = -1;
            for (int i = 0; i < applicants.Count; i++) if ((int)applicants[i] == int.Parse(target)) index = i;
            if (index < 0) return Reply(Code(NotReached));
            if (allow && ((JsonObject)u["members"]).Count >= UnionMaxMember) return Reply(Code(UnionFull));
            applicants.RemoveAt(index);
            JsonObject who = (JsonObject)world["chars"][target];
            who.Remove("apply_union");
            if (allow)
                foreach (var pair in (JsonObject)world["unions"])
                    if (pair.Value == u) Join(who, int.Parse(pair.Key), Member);
            return null;
        }

        /// <summary>Removes a member of a lower job.</summary>
        JsonObject DeleteMember(string target, JsonObject c, JsonObject u)
        {
            JsonObject member = u["members"][target] as JsonObject;
            if (member == null || (int)member["limit"] <= Job(c, u)) return Reply(Code(NoRight));
            Leave((JsonObject)world["chars"][target], u);
            return null;
        }

        /// <summary>
        /// Sets a lower member's job: the leader may give any job, handing the leadership over makes the leader a member;
        /// an officer may only lower a job below its own.
        /// </summary>
        static JsonObject ChangeLimit(string target, int limit, JsonObject c, JsonObject u)
        {
            JsonObject member = u["members"][target] as JsonObject;
            int job = Job(c, u);
            if (member == null || (int)member["limit"] <= job || limit < 1 || limit > Member || (job != Leader && limit <= job)) return Reply(Code(NoRight));
            member["limit"] = limit;
            if (limit == Leader) u["members"][((int)c["char_id"]).ToString()]["limit"] = Member;
            return null;
        }
    }
}
