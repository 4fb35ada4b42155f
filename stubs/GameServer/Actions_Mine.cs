// Stand-in for the game server: every character's mine (矿穴), searching and plundering another miner, and the
// plunder and defence records.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text.Json.Nodes;
using System.Xml.Linq;

namespace GameServer
{
    public partial class Server
    {
        public const int Mining = 118, NoMiner = 119, NothingToCollect = 120;
        public const int PlunderBattle = 3, PlunderCount = 20, SuperCollectPrice = 50;

        partial void RegisterMineActions()
        {
            actions["diggingsopen"] = f => Session(f, MineReply);
            actions["startmine"] = f => Session(f, c => StartMine(int.Parse(f["type"]), int.Parse(f["size"]), c));
            actions["goldinfo"] = f => Session(f, c =>
            {
                JsonObject reply = MineReply(c);
                reply["boxes"] = MineBoxes(c);
                return reply;
            });
            actions["getgold"] = f => Session(f, c => Collect(f["mark"] == "1", c));
            actions["search"] = f => Session(f, c => Search(f["search"] ?? "all", 0, c));
            actions["attackback"] = f => Session(f, c => Search("all", int.Parse(f["target"]), c));
            actions["plunderchar"] = f => Session(f, c =>
            {
                if (c["plunder_target"] == null) return Reply(Code(NoMiner));
                JsonObject target = (JsonObject)world["chars"][((int)c["plunder_target"]).ToString()];
                JsonNode union = world["unions"][((int)target["union_id"]).ToString()];
                JsonObject reply = With(Reply(Ok), "char", new JsonObject
                {
                    ["name"] = (string)target["char_name"], ["job"] = (int)target["job"], ["sex"] = (int)target["sex"], ["lv"] = (int)target["lv"],
                    ["vip"] = (int)target["is_vip"], ["tactical"] = (int)target["tactical"], ["justice"] = target["justice"] == null ? 0 : (int)target["justice"],
                    ["union"] = union == null ? null : (string)union["name"]
                });
                JsonArray pets = new JsonArray();
                foreach (var pair in (JsonObject)target["formation"])
                {
                    JsonObject pet = PetReply(pair.Key, (JsonObject)target["pets"][pair.Key]);
                    pet["pos"] = (int)pair.Value;
                    pets.Add(pet);
                }
                reply["pets"] = pets;
                return reply;
            });
            actions["defendlog"] = f => Session(f, DefendLog);
        }

        /// <summary>The mine's gold so far: its output per minute times (6 + level / 5), for its duration at most, less what was plundered.</summary>
        static int MineGold(JsonObject c, out int minutesLeft)
        {
            JsonObject mine = (JsonObject)c["mine"];
            XElement row = Tables.Row("gxs_diggings_conf", "diggings_id", (int)mine["id"]);
            int duration = Tables.Int(row, "max_resource") / Tables.Int(row, "resource_output");
            int minutes = (int)Math.Min(duration, (Now() - (long)mine["start"]) / 60);
            minutesLeft = duration - minutes;
            return minutes * Tables.Int(row, "resource_output") * (6 + (int)Math.Ceiling((int)c["lv"] / 5.0)) - (int)mine["lose"];
        }

        static int MineBoxes(JsonObject c)
        {
            return c["mine"] == null ? 0 : (int)Math.Min((Now() - (long)c["mine"]["start"]) / 3600, 24);
        }

        /// <summary>The mine (0 when none or finished), its gold, the plunder count left, the current target and new records.</summary>
        static JsonObject MineReply(JsonObject c)
        {
            JsonObject reply = Reply(Ok);
            int left = 0, gold = 0;
            if (c["mine"] != null) gold = MineGold(c, out left);
            reply["mine_id"] = c["mine"] != null && left > 0 ? (int)c["mine"]["id"] : 0;
            reply["can_get"] = gold;
            reply["lose"] = c["mine"] == null ? 0 : (int)c["mine"]["lose"];
            reply["surplus"] = left;
            reply["count"] = (int)c["diggings_count"];
            reply["target"] = c["plunder_target"] == null ? 0 : (int)c["plunder_target"];
            reply["target_gold"] = c["plunder_gold"] == null ? 0 : (int)c["plunder_gold"];
            reply["new_record"] = (int)c["plunder_news"];
            return reply;
        }

        /// <summary>Starts a mine of gxs_diggings_conf by type and size; refused while one is not yet collected.</summary>
        static JsonObject StartMine(int type, int size, JsonObject c)
        {
            if (c["mine"] != null) return Reply(Code(Mining));
            foreach (XElement row in Tables.Rows("gxs_diggings_conf"))
                if (Tables.Int(row, "diggings_type") == type && Tables.Int(row, "diggings_size") == size)
                {
                    c["mine"] = new JsonObject { ["id"] = Tables.Int(row, "diggings_id"), ["start"] = Now(), ["lose"] = 0 };
                    Count(c, TaskMine, 1);
                    return MineReply(c);
                }
            return Reply(Code(NotReached));
        }

        /// <summary>
        /// Collects the mine and ends it: its gold and the lost gold up to the VIP level's insurance, one item 101001 per
        /// full hour mined (at most 24); the super collect doubles the mine's gold for 50 coupons.
        /// </summary>
        JsonObject Collect(bool super, JsonObject c)
        {
            if (c["mine"] == null) return Reply(Code(NothingToCollect));
            int left;
            int gold = MineGold(c, out left);
            if (super)
            {
                if ((int)c["coupon"] < SuperCollectPrice) return Reply(Code(NoCoupon));
                c["coupon"] = (int)c["coupon"] - SuperCollectPrice;
                gold *= 2;
            }
            gold += Math.Min((int)c["mine"]["lose"], Tables.Int(Tables.Row("gxs_vip_conf", "vip_lv", (int)c["is_vip"]), "insurance"));
            JsonArray items = Grant(c, new Dictionary<int, int> { { 101001, MineBoxes(c) } });
            if (MineBoxes(c) == 0) items.Clear();
            c.Remove("mine");
            c["gold"] = (int)c["gold"] + gold;
            JsonObject reply = With(MineReply(c), "char", MoneyReply(c));
            reply["items"] = ItemsReply(c);
            return reply;
        }

        /// <summary>
        /// Finds another character with a mine (by the filter: anyone, those who plundered me, those of another union,
        /// or the one given), for the search price of gxs_diggingsattack_conf at the plunder count left; a fifth of its
        /// mine's gold can be plundered.
        /// </summary>
        JsonObject Search(string filter, int wanted, JsonObject c)
        {
            int price = Tables.Int(Tables.Row("gxs_diggingsattack_conf", "attack_num", (int)c["diggings_count"]), "consume_num");
            if (wanted == 0 && (int)c["gold"] < price) return Reply(Code(NoGold));
            List<JsonObject> miners = new List<JsonObject>();
            foreach (var pair in (JsonObject)world["chars"])
            {
                JsonObject other = (JsonObject)pair.Value;
                if (other == c || other["mine"] == null) continue;
                if (wanted != 0 && (int)other["char_id"] != wanted) continue;
                if (filter == "against" && !Attacked(other, c)) continue;
                if (filter == "againstunion" && ((int)other["union_id"] == 0 || (int)other["union_id"] == (int)c["union_id"])) continue;
                miners.Add(other);
            }
            if (miners.Count == 0) return Reply(Code(NoMiner));
            if (wanted == 0) c["gold"] = (int)c["gold"] - price;
            JsonObject target = miners[random.Next(miners.Count)];
            int left;
            c["plunder_target"] = (int)target["char_id"];
            c["plunder_gold"] = Math.Max(0, MineGold(target, out left) / 5);
            JsonObject reply = MineReply(c);
            reply["against"] = Attacked(target, c) ? 1 : 0;
            reply["against_union"] = (int)target["union_id"] != 0 && (int)target["union_id"] != (int)c["union_id"] ? 1 : 0;
            reply["defenders"] = ((JsonObject)target["formation"]).Count;
            reply["char"] = MoneyReply(c);
            return reply;
        }

        /// <summary>Whether one character has plundered the other.</summary>
        bool Attacked(JsonObject attacker, JsonObject defender)
        {
            foreach (JsonNode record in Records())
                if ((int)record["attack_char"] == (int)attacker["char_id"] && (int)record["defend_char"] == (int)defender["char_id"]) return true;
            return false;
        }

        JsonArray Records()
        {
            if (world["plunder_records"] == null) world["plunder_records"] = new JsonArray();
            return (JsonArray)world["plunder_records"];
        }

        /// <summary>Settles a plunder: one of the day's count; a win takes the plunderable gold from the target's mine.</summary>
        JsonObject Plunder(int targetId, bool win, JsonObject c, out int gold)
        {
            gold = 0;
            if (c["plunder_target"] == null || (int)c["plunder_target"] != targetId) return Reply(Code(NoMiner));
            if ((int)c["diggings_count"] <= 0) return Reply(Code(NoCount));
            JsonObject target = (JsonObject)world["chars"][targetId.ToString()];
            c["diggings_count"] = (int)c["diggings_count"] - 1;
            int left;
            if (win && target["mine"] != null)
            {
                gold = Math.Min((int)c["plunder_gold"], Math.Max(0, MineGold(target, out left)));
                target["mine"]["lose"] = (int)target["mine"]["lose"] + gold;
            }
            Records().Add(new JsonObject
            {
                ["record_id"] = Records().Count + 1, ["attack_char"] = (int)c["char_id"], ["attack_name"] = (string)c["char_name"], ["defend_char"] = targetId,
                ["defend_name"] = (string)target["char_name"], ["attack_result"] = win ? 1 : 0, ["gold"] = gold, ["date"] = Clock().ToString("yyyy-MM-dd")
            });
            target["plunder_news"] = 1;
            c.Remove("plunder_target");
            c.Remove("plunder_gold");
            if (win) Count(c, TaskPlunder, 1);
            return null;
        }

        /// <summary>The plunder and defence records of the character, and today's counts.</summary>
        JsonObject DefendLog(JsonObject c)
        {
            c["plunder_news"] = 0;
            int[] today = new int[6];
            JsonArray logs = new JsonArray();
            foreach (JsonNode record in Records())
            {
                bool attack = (int)record["attack_char"] == (int)c["char_id"], defend = (int)record["defend_char"] == (int)c["char_id"];
                if (!attack && !defend) continue;
                logs.Add(record.DeepClone());
                if ((string)record["date"] != Clock().ToString("yyyy-MM-dd")) continue;
                bool won = (int)record["attack_result"] == 1;
                if (attack) { today[won ? 0 : 1]++; today[2] += (int)record["gold"]; }
                else { today[won ? 4 : 3]++; today[5] += (int)record["gold"]; }
            }
            JsonObject reply = With(Reply(Ok), "logs", logs);
            JsonArray counts = new JsonArray();
            foreach (int n in today) counts.Add(n);
            reply["today"] = counts;
            return reply;
        }
    }
}
