// Stand-in for the game server: the bounty (悬赏) list, its refresh and cool-down, the saved formation, and the
// settlement of a fight (count, gold, experience and levels, drops).
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text.Json.Nodes;
using System.Xml.Linq;

namespace GameServer
{
    public partial class Server
    {
        public const int Cooling = 108, NoTicket = 109, NotWon = 110, Opened = 111;
        /// <summary>battleType in the client's enum.</summary>
        public const int AdventureBattle = 0, RewardBattle = 4, SectionTestBattle = 5;
        public const int RewardSlots = 5, RewardRefreshSeconds = 1800, RewardColdPrice = 20;

        partial void RegisterBattleActions()
        {
            actions["rewardopen"] = f => Session(f, c =>
            {
                if (c["reward_ids"] == null) DrawRewards(c);
                return RewardReply(c);
            });
            actions["rewardrefresh"] = f => Session(f, c =>
            {
                if (RewardCold(c) > 0) return Reply(Code(Cooling));
                DrawRewards(c);
                c["reward_cold_until"] = Now() + RewardRefreshSeconds;
                return RewardReply(c);
            });
            actions["rewardcold"] = f => Session(f, c =>
            {
                if ((int)c["coupon"] < RewardColdPrice) return Reply(Code(NoCoupon));
                c["coupon"] = (int)c["coupon"] - RewardColdPrice;
                c["reward_cold_until"] = 0L;
                return With(Reply(Ok), "char", new JsonObject { ["coupon"] = (int)c["coupon"] });
            });
            actions["embattle"] = f => Session(f, c =>
            {
                JsonObject reply = With(Reply(Ok), "pets", PetsReply(c));
                JsonArray formation = new JsonArray();
                foreach (var pair in (JsonObject)c["formation"]) formation.Add(new JsonObject { ["id"] = int.Parse(pair.Key), ["pos"] = (int)pair.Value });
                return With(reply, "formation", formation);
            });
            actions["battle"] = f => Session(f, c => Battle(f, c));
        }

        static long Now() { return new DateTimeOffset(Clock()).ToUnixTimeSeconds(); }

        static int RewardCold(JsonObject c)
        {
            return (int)Math.Max(0, (c["reward_cold_until"] == null ? 0 : (long)c["reward_cold_until"]) - Now());
        }

        /// <summary>Five different bounties of gxs_sceneinfo_reward, none fought yet.</summary>
        void DrawRewards(JsonObject c)
        {
            List<XElement> rows = new List<XElement>(Tables.Rows("gxs_sceneinfo_reward"));
            JsonArray ids = new JsonArray();
            for (int i = 0; i < RewardSlots; i++)
            {
                int k = random.Next(rows.Count);
                ids.Add(Tables.Int(rows[k], "scene_id"));
                rows.RemoveAt(k);
            }
            c["reward_ids"] = ids;
            c["reward_fought"] = new string('0', RewardSlots);
        }

        static JsonObject RewardReply(JsonObject c)
        {
            JsonArray icons = new JsonArray();
            foreach (JsonNode id in (JsonArray)c["reward_ids"]) icons.Add((string)Tables.Row("gxs_sceneinfo_reward", "scene_id", (int)id).Attribute("monster_icon"));
            JsonObject reply = Reply(Ok);
            reply["reward_id"] = c["reward_ids"].DeepClone();
            reply["reward_icon"] = icons;
            reply["reward_battle"] = (string)c["reward_fought"];
            reply["reward_cold"] = RewardCold(c);
            reply["reward_count"] = (int)c["reward_count"];
            return reply;
        }

        static JsonArray PetsReply(JsonObject c)
        {
            JsonArray pets = new JsonArray();
            foreach (var pair in (JsonObject)c["pets"]) pets.Add(PetReply(pair.Key, (JsonObject)pair.Value));
            return pets;
        }

        static JsonObject PetReply(string id, JsonObject pet)
        {
            JsonObject copy = (JsonObject)pet.DeepClone();
            copy["id"] = int.Parse(id);
            if (copy["st_hp"] == null) copy["st_hp"] = -1;
            return copy;
        }

        /// <summary>
        /// Settles a fight. A bounty costs one of the day's count and must be one of the list not yet fought; a win marks
        /// it fought and grants the gold the list shows, ten experience per level of the bounty, and its drops. An
        /// adventure scene must be unlocked and takes its stamina; a win grants its gold, ten experience per stamina and
        /// its drops, and unlocks the next scene. A section-test node must be the current one; the pets keep the HP they
        /// end with; a win grants the node's gold and experience and moves the mark on.
        /// </summary>
        JsonObject Battle(NameValueCollection f, JsonObject c)
        {
            bool win = f["win"] == "1";
            int type = int.Parse(f["battle_type"]), sceneId = int.Parse(f["scene_id"]);
            int gold = 0, exp = 0, petExp = -1;
            JsonArray items = new JsonArray();
            string[] ids = (f["pets"] ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries);
            if (type == RewardBattle)
            {
                int pos = int.Parse(f["pos"]);
                string fought = (string)c["reward_fought"];
                if ((int)c["reward_count"] <= 0 || fought == null || pos < 1 || pos > fought.Length || fought[pos - 1] != '0' || (int)c["reward_ids"][pos - 1] != sceneId)
                    return Reply(Code(NoCount));
                c["reward_count"] = (int)c["reward_count"] - 1;
                if (win)
                {
                    XElement scene = Tables.Row("gxs_sceneinfo_reward", "scene_id", sceneId);
                    c["reward_fought"] = fought.Substring(0, pos - 1) + "1" + fought.Substring(pos);
                    gold = (int)Math.Ceiling(Tables.Int(scene, "golden") * (2 + (int)c["lv"] / 5.0));
                    exp = (Tables.Int(scene, "monster_lv") + (int)c["lv"]) * 10;
                    items = Drop(c, Tables.Int(scene, "drop1"), Tables.Int(scene, "item_number"));
                }
            }
            else if (type == AdventureBattle)
            {
                XElement scene = Tables.Row("gxs_sceneinfo_adv", "scene_id", sceneId);
                if (scene == null || AdventureOrder(sceneId) > AdventureOrder((int)Adventure(c)["adv_node"])) return Reply(Code(NotWon));
                if ((int)c["power"] < Tables.Int(scene, "scene_act")) return Reply(Code(NoPower));
                c["power"] = (int)c["power"] - Tables.Int(scene, "scene_act");
                if (win)
                {
                    gold = Tables.Int(scene, "golden");
                    exp = Tables.Int(scene, "scene_act") * 10;
                    items = Drop(c, Tables.Int(scene, "drop1"), Tables.Int(scene, "item_number"));
                    AdventureWon(c, sceneId);
                }
            }
            else if (type == PlunderBattle)
            {
                JsonObject refused = Plunder(sceneId, win, c, out gold);
                if (refused != null) return refused;
            }
            else if (type == SectionTestBattle)
            {
                if (sceneId != (int)SectionTest(c)["st_mark"]) return Reply(Code(NotWon));
                string[] hps = (f["hps"] ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries);
                for (int i = 0; i < ids.Length; i++) c["pets"][ids[i]]["st_hp"] = Math.Max(0, int.Parse(hps[i]));
                if (win)
                {
                    XElement scene = Tables.Row("gxs_sceneinfo_sectiontest", "scene_id", sceneId);
                    gold = Tables.Int(scene, "golden");
                    exp = Tables.Int(scene, "charexp");
                    petExp = Tables.Int(scene, "petexp");
                    c["st_mark"] = NextPoint(Tables.Row("gxs_sectiontest_mapinfo", "id", (int)c["st_map"]), "point", sceneId);
                }
            }
            c["gold"] = (int)c["gold"] + gold;
            AddExp(c, exp, "gxs_charexp_conf");
            if (win) Count(c, TaskWin, 1);
            if (type == AdventureBattle) Count(c, TaskAdventure, 1);
            if (type == RewardBattle) Count(c, TaskReward, 1);
            if (type == SectionTestBattle) Count(c, TaskSectionTest, 1);
            if (petExp < 0) petExp = exp;
            JsonArray pets = new JsonArray();
            foreach (string id in ids)
            {
                JsonObject pet = (JsonObject)c["pets"][id];
                JsonObject petReply = PetReply(id, pet);
                AddExp(pet, petExp, "gxs_petexp_conf");
                petReply["before_lv"] = petReply["lv"].DeepClone();
                petReply["lv"] = (int)pet["lv"];
                petReply["exp"] = (int)pet["exp"];
                petReply["add_exp"] = petExp;
                pets.Add(petReply);
            }
            JsonObject reply = With(Reply(Ok), "account", new JsonObject { ["gold"] = gold, ["exp"] = exp, ["items"] = items });
            reply["char"] = MoneyReply(c);
            reply["pets"] = pets;
            reply["tasks"] = TasksReply(c);
            reply["diggings_count"] = (int)c["diggings_count"];
            return reply;
        }

        static JsonObject MoneyReply(JsonObject c)
        {
            return new JsonObject { ["lv"] = (int)c["lv"], ["exp"] = (int)c["exp"], ["gold"] = (int)c["gold"], ["coupon"] = (int)c["coupon"], ["power"] = (int)c["power"] };
        }

        /// <summary>Adds experience; each level takes the amount of the table's column no{level}, and gives a character 30 stamina.</summary>
        static void AddExp(JsonObject who, int exp, string table)
        {
            XElement row = Tables.Rows(table)[0];
            int lv = (int)who["lv"];
            exp += (int)who["exp"];
            while (row.Attribute("no" + lv) != null && exp >= Tables.Int(row, "no" + lv))
            {
                exp -= Tables.Int(row, "no" + lv);
                lv++;
            }
            if (table == "gxs_charexp_conf") who["power"] = (int)who["power"] + LevelPower * (lv - (int)who["lv"]);
            who["lv"] = lv;
            who["exp"] = exp;
        }

        /// <summary>Draws items of a gxs_drop row, adds them to the character, and answers them.</summary>
        JsonArray Drop(JsonObject c, int dropId, int count)
        {
            XElement row = Tables.Row("gxs_drop", "drop_id", dropId);
            List<int> ids = new List<int>();
            for (int i = 1; row.Attribute("item" + i + "_id") != null; i++)
                if (Tables.Int(row, "item" + i + "_id") != 0) ids.Add(i);
            Dictionary<int, int> won = new Dictionary<int, int>();
            for (int n = 0; n < count && ids.Count > 0; n++)
            {
                int i = ids[random.Next(ids.Count)];
                int item = Tables.Int(row, "item" + i + "_id");
                won[item] = (won.ContainsKey(item) ? won[item] : 0) + Tables.Int(row, "item" + i + "_number");
            }
            return Grant(c, won);
        }

        static JsonArray Grant(JsonObject c, Dictionary<int, int> won)
        {
            JsonArray answer = new JsonArray();
            JsonObject bag = (JsonObject)c["items"];
            foreach (KeyValuePair<int, int> w in won)
            {
                bag[w.Key.ToString()] = (bag[w.Key.ToString()] == null ? 0 : (int)bag[w.Key.ToString()]) + w.Value;
                answer.Add(new JsonObject { ["id"] = w.Key, ["count"] = w.Value });
            }
            return answer;
        }

        /// <summary>The bag as the client reads it.</summary>
        public static JsonArray ItemsReply(JsonObject c)
        {
            JsonArray items = new JsonArray();
            foreach (var pair in (JsonObject)c["items"]) items.Add(new JsonObject { ["id"] = int.Parse(pair.Key), ["count"] = (int)pair.Value });
            return items;
        }
    }
}
