// Stand-in for the game server: adventure (冒险) progress and its sweeps, the section test (闯天关) and its boxes.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text.Json.Nodes;
using System.Xml.Linq;

namespace GameServer
{
    public partial class Server
    {
        public const int SweepTicket = 231001;

        partial void RegisterAdventureActions()
        {
            actions["adventureopen"] = f => Session(f, c => With(Reply(Ok), "node", (int)Adventure(c)["adv_node"]));
            actions["sweep"] = f => Session(f, c => Sweep(f, c));
            actions["sectiontest"] = f => Session(f, SectionTestReply);
            actions["sectiontestbox"] = f => Session(f, c => SectionTestBox(int.Parse(f["pos"]), c));
        }

        /// <summary>The adventure progress: the newest unlocked scene (the first of map 1 at the start) and the scenes won.</summary>
        static JsonObject Adventure(JsonObject c)
        {
            if (c["adv_node"] == null) c["adv_node"] = Tables.Int(Tables.Row("gxs_mapinfo", "map_id", 1), "pot1");
            if (c["adv_won"] == null) c["adv_won"] = new JsonArray();
            return c;
        }

        /// <summary>A scene's place in the adventure: by map, then by its point on the map.</summary>
        static int AdventureOrder(int sceneId)
        {
            XElement map = Tables.Row("gxs_mapinfo", "map_id", Tables.Int(Tables.Row("gxs_sceneinfo_adv", "scene_id", sceneId), "map_id"));
            for (int i = 1; map.Attribute("pot" + i) != null; i++)
                if (Tables.Int(map, "pot" + i) == sceneId) return Tables.Int(map, "map_id") * 10 + i;
            return int.MaxValue;
        }

        /// <summary>The point after a scene on its map, the first of the next map after the last, or the scene itself at the end.</summary>
        static int NextPoint(XElement map, string column, int sceneId)
        {
            for (int i = 1; map.Attribute(column + i) != null; i++)
                if (Tables.Int(map, column + i) == sceneId)
                    return map.Attribute(column + (i + 1)) != null && Tables.Int(map, column + (i + 1)) != 0 ? Tables.Int(map, column + (i + 1)) : 0;
            return 0;
        }

        static void AdventureWon(JsonObject c, int sceneId)
        {
            JsonArray won = (JsonArray)c["adv_won"];
            bool known = false;
            foreach (JsonNode id in won) known |= (int)id == sceneId;
            if (!known) won.Add(sceneId);
            if (sceneId != (int)c["adv_node"]) return;
            XElement map = Tables.Row("gxs_mapinfo", "map_id", Tables.Int(Tables.Row("gxs_sceneinfo_adv", "scene_id", sceneId), "map_id"));
            int next = NextPoint(map, "pot", sceneId);
            XElement nextMap = Tables.Row("gxs_mapinfo", "map_id", Tables.Int(map, "map_id") + 1);
            if (next == 0 && nextMap != null) next = Tables.Int(nextMap, "pot1");
            if (next != 0) c["adv_node"] = next;
        }

        /// <summary>
        /// Sweeps a scene won before, once or ten times: each takes a sweep ticket and the scene's stamina and grants its
        /// gold, ten experience per stamina and a roll of its drops; the bonus is the sum of the items of all sweeps.
        /// </summary>
        JsonObject Sweep(NameValueCollection f, JsonObject c)
        {
            int sceneId = int.Parse(f["scene_id"]), count = int.Parse(f["count"]);
            bool won = false;
            foreach (JsonNode id in (JsonArray)Adventure(c)["adv_won"]) won |= (int)id == sceneId;
            if (!won) return Reply(Code(NotWon));
            XElement scene = Tables.Row("gxs_sceneinfo_adv", "scene_id", sceneId);
            JsonObject bag = (JsonObject)c["items"];
            int tickets = bag[SweepTicket.ToString()] == null ? 0 : (int)bag[SweepTicket.ToString()];
            if (tickets < count) return Reply(Code(NoTicket));
            if ((int)c["power"] < Tables.Int(scene, "scene_act") * count) return Reply(Code(NoPower));
            bag[SweepTicket.ToString()] = tickets - count;
            c["power"] = (int)c["power"] - Tables.Int(scene, "scene_act") * count;
            JsonArray sweeps = new JsonArray();
            Dictionary<int, int> bonus = new Dictionary<int, int>();
            for (int n = 0; n < count; n++)
            {
                JsonArray items = Drop(c, Tables.Int(scene, "drop1"), Tables.Int(scene, "item_number"));
                foreach (JsonNode item in items) bonus[(int)item["id"]] = (bonus.ContainsKey((int)item["id"]) ? bonus[(int)item["id"]] : 0) + (int)item["count"];
                sweeps.Add(new JsonObject { ["gold"] = Tables.Int(scene, "golden"), ["exp"] = Tables.Int(scene, "scene_act") * 10, ["items"] = items });
                c["gold"] = (int)c["gold"] + Tables.Int(scene, "golden");
                AddExp(c, Tables.Int(scene, "scene_act") * 10, "gxs_charexp_conf");
            }
            JsonArray bonusReply = new JsonArray();
            foreach (KeyValuePair<int, int> b in bonus) bonusReply.Add(new JsonObject { ["id"] = b.Key, ["count"] = b.Value });
            JsonObject reply = With(Reply(Ok), "sweeps", sweeps);
            reply["bonus"] = bonusReply;
            reply["tickets"] = (int)bag[SweepTicket.ToString()];
            reply["char"] = MoneyReply(c);
            return reply;
        }

        /// <summary>The section test: its map (1), the node to fight (0 when all are passed) and the opened boxes.</summary>
        static JsonObject SectionTest(JsonObject c)
        {
            if (c["st_map"] == null) c["st_map"] = 1;
            if (c["st_mark"] == null) c["st_mark"] = Tables.Int(Tables.Row("gxs_sectiontest_mapinfo", "id", (int)c["st_map"]), "point1");
            if (c["st_box"] == null) c["st_box"] = "00000";
            return c;
        }

        /// <summary>The node guards: each node's scene name at the character's level.</summary>
        static JsonObject SectionTestReply(JsonObject c)
        {
            SectionTest(c);
            JsonObject reply = Reply(Ok);
            reply["mark"] = (int)c["st_mark"];
            reply["map_id"] = (int)c["st_map"];
            reply["box_mark"] = (string)c["st_box"];
            XElement map = Tables.Row("gxs_sectiontest_mapinfo", "id", (int)c["st_map"]);
            JsonArray guards = new JsonArray();
            for (int i = 1; map.Attribute("point" + i) != null; i++)
            {
                XElement scene = Tables.Row("gxs_sceneinfo_sectiontest", "scene_id", Tables.Int(map, "point" + i));
                guards.Add(new JsonObject { ["node"] = i, ["name"] = (string)scene.Attribute("scene_name"), ["job"] = i, ["sex"] = i % 2, ["lv"] = (int)c["lv"] });
            }
            reply["guards"] = guards;
            return reply;
        }

        /// <summary>Opens the box of a passed node once: all the items of its gxs_drop row.</summary>
        static JsonObject SectionTestBox(int pos, JsonObject c)
        {
            SectionTest(c);
            string boxes = (string)c["st_box"];
            int mark = (int)c["st_mark"];
            if (pos < 0 || pos >= boxes.Length || (mark != 0 && mark % 10 <= pos + 1)) return Reply(Code(NotWon));
            if (boxes[pos] != '0') return Reply(Code(Opened));
            c["st_box"] = boxes.Substring(0, pos) + "1" + boxes.Substring(pos + 1);
            XElement drop = Tables.Row("gxs_drop", "drop_id", Tables.Int(Tables.Row("gxs_sectiontest_mapinfo", "id", (int)c["st_map"]), "box" + (pos + 1)));
            Dictionary<int, int> won = new Dictionary<int, int>();
            for (int i = 1; drop.Attribute("item" + i + "_id") != null; i++)
                if (Tables.Int(drop, "item" + i + "_id") != 0) won[Tables.Int(drop, "item" + i + "_id")] = Tables.Int(drop, "item" + i + "_number");
            return With(Reply(Ok), "items", Grant(c, won));
        }
    }
}
