// Stand-in for the game server: box draws, buying gold and stamina, claiming a task's reward, exchange codes and the
// union name of the role panel.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text.Json.Nodes;
using System.Xml.Linq;

namespace GameServer
{
    public partial class Server
    {
        public const int BadCode = 112, NoCap = 113, Claimed = 114, NotReached = 115;
        /// <summary>首充礼包: claimed once, which login answers in first_pay.</summary>
        public const int FirstPayTask = 3121;
        public const int BoxOncePrice = 200, BoxTenPrice = 1800, BoxFreeSeconds = 600;
        /// <summary>Task condition types of gxs_task (taskType in the client) that count events.</summary>
        public const int TaskLevel = 1, TaskPets = 3, TaskWin = 4, TaskAdventure = 5, TaskArena = 6, TaskReward = 7, TaskBox = 8, TaskPay = 9, TaskBuyPower = 10, TaskPlunder = 11,
            TaskSectionTest = 12, TaskMine = 13, TaskUnion = 14;

        partial void RegisterShopActions()
        {
            actions["boxopen"] = f => Session(f, c => BoxReply(Reply(Ok), c));
            actions["boxdraw"] = f => Session(f, c => BoxDraw(f["count"] == "10" ? 10 : 1, c));
            actions["addgoldpower"] = f => Session(f, c => AddGoldOrPower(f["type"], int.Parse(f["count"]), c));
            actions["tasksubmit"] = f => Session(f, c => TaskSubmit(int.Parse(f["task_id"]), c));
            actions["exchange"] = f => Session(f, c => Exchange(f["code"] ?? "", c));
            actions["unionname"] = f => Session(f, c =>
            {
                JsonNode union = world["unions"][((int)c["union_id"]).ToString()];
                return With(Reply(Ok), "union_name", union == null ? "" : (string)union["name"]);
            });
        }

        static JsonObject BoxReply(JsonObject reply, JsonObject c)
        {
            reply["box_free"] = (int)c["box_free"];
            reply["box_free_time"] = (int)Math.Max(0, (c["box_free_at"] == null ? 0 : (long)c["box_free_at"]) - Now());
            return reply;
        }

        /// <summary>
        /// A draw: once is free while free draws last and their cool-down is over, else 200 coupons; ten draws take
        /// 1800. Each draw gives a pet of the pet table one time in five, else one item of the item table.
        /// </summary>
        JsonObject BoxDraw(int count, JsonObject c)
        {
            bool free = count == 1 && (int)c["box_free"] > 0 && (int)BoxReply(new JsonObject(), c)["box_free_time"] == 0;
            int price = free ? 0 : count == 1 ? BoxOncePrice : BoxTenPrice;
            if ((int)c["coupon"] < price) return Reply(Code(NoCoupon));
            c["coupon"] = (int)c["coupon"] - price;
            if (free)
            {
                c["box_free"] = (int)c["box_free"] - 1;
                c["box_free_at"] = Now() + BoxFreeSeconds;
            }
            JsonArray drawn = new JsonArray(), pets = new JsonArray();
            for (int n = 0; n < count; n++)
            {
                if (random.Next(5) == 0)
                {
                    List<XElement> types = Tables.Rows("gxs_pet_conf");
                    XElement type = types[random.Next(types.Count)];
                    int id = 1;
                    foreach (var pair in (JsonObject)c["pets"]) id = Math.Max(id, int.Parse(pair.Key) + 1);
                    JsonObject pet = new JsonObject { ["type"] = Tables.Int(type, "pet_type"), ["lv"] = 1, ["exp"] = 0, ["quality"] = Tables.Int(type, "pet_quality"), ["grade"] = Tables.Int(type, "pet_grade") };
                    c["pets"][id.ToString()] = pet;
                    pets.Add(PetReply(id.ToString(), pet));
                    drawn.Add(new JsonObject { ["id"] = Tables.Int(type, "pet_type"), ["count"] = 1, ["type"] = 2 });
                }
                else
                {
                    List<XElement> items = Tables.Rows("gxs_item_conf");
                    int item = Tables.Int(items[random.Next(items.Count)], "item_id");
                    Grant(c, new Dictionary<int, int> { { item, 1 } });
                    drawn.Add(new JsonObject { ["id"] = item, ["count"] = 1, ["type"] = 1 });
                }
            }
            Count(c, TaskBox, count);
            JsonObject reply = BoxReply(With(Reply(Ok), "drawn", drawn), c);
            reply["pets"] = pets;
            reply["tasks"] = TasksReply(c);
            reply["char"] = MoneyReply(c);
            return reply;
        }

        /// <summary>
        /// Buys gold or stamina: today's n-th purchase is free below the VIP level's free count, then priced by row
        /// (n - free + 1) of gxs_coupon_conf; no more than the VIP level's daily count.
        /// </summary>
        JsonObject AddGoldOrPower(string type, int count, JsonObject c)
        {
            bool gold = type == "gold";
            XElement vip = Tables.Row("gxs_vip_conf", "vip_lv", (int)c["is_vip"]);
            int bought = (int)c[gold ? "add_gold" : "add_power"];
            int free = Tables.Int(vip, gold ? "goldfreenum" : "powerfreenum");
            if (count < 1 || bought + count > Tables.Int(vip, gold ? "goldnum" : "powernum")) return Reply(Code(NoCap));
            int price = 0, gain = 0;
            for (int n = bought; n < bought + count; n++)
            {
                XElement row = Tables.Row("gxs_coupon_conf", "coupon_num", n < free ? 0 : n - free + 1);
                price += n < free ? 0 : Tables.Int(row, gold ? "goldcoupon" : "powercoupon");
                gain += Tables.Int(row, gold ? "addgold" : "addpower");
            }
            if ((int)c["coupon"] < price) return Reply(Code(NoCoupon));
            c["coupon"] = (int)c["coupon"] - price;
            c[gold ? "gold" : "power"] = (int)c[gold ? "gold" : "power"] + gain;
            c[gold ? "add_gold" : "add_power"] = bought + count;
            if (!gold) Count(c, TaskBuyPower, count);
            JsonObject reply = With(Reply(Ok), "char", MoneyReply(c));
            reply["add_gold"] = (int)c["add_gold"];
            reply["add_power"] = (int)c["add_power"];
            return reply;
        }

        static void Count(JsonObject c, int taskType, int n)
        {
            if (c["task_counts"] == null) c["task_counts"] = new JsonObject();
            c["task_counts"][taskType.ToString()] = Progress(c, taskType) + n;
        }

        /// <summary>A task condition's progress: the level, the pets, the paid sum, or the counted events.</summary>
        static int Progress(JsonObject c, int taskType)
        {
            if (taskType == TaskLevel) return (int)c["lv"];
            if (taskType == TaskPets) return ((JsonObject)c["pets"]).Count;
            if (taskType == TaskPay) return (int)c["pit_rmb"];
            JsonNode n = c["task_counts"] == null ? null : c["task_counts"][taskType.ToString()];
            return n == null ? 0 : (int)n;
        }

        /// <summary>Claims a task once its condition is reached: its experience, gold, coupons, stamina and items.</summary>
        JsonObject TaskSubmit(int taskId, JsonObject c)
        {
            XElement task = Tables.Row("gxs_task", "task_id", taskId);
            if (Done(c, "tasks_done", taskId)) return Reply(Code(Claimed));
            if (task == null || Progress(c, Tables.Int(task, "condition_type")) < Tables.Int(task, "condition_count")) return Reply(Code(NotReached));
            ((JsonArray)c["tasks_done"]).Add(taskId);
            if (taskId == FirstPayTask) c["first_pay"] = 1;
            c["coupon"] = (int)c["coupon"] + Tables.Int(task, "coupon");
            c["gold"] = (int)c["gold"] + Tables.Int(task, "gold");
            c["power"] = (int)c["power"] + Tables.Int(task, "physical");
            AddExp(c, Tables.Int(task, "charexp"), "gxs_charexp_conf");
            Dictionary<int, int> won = new Dictionary<int, int>();
            for (int i = 1; task.Attribute("item" + i) != null; i++)
                if (Tables.Int(task, "item" + i) != 0) won[Tables.Int(task, "item" + i)] = Tables.Int(task, "itemcount" + i);
            JsonObject reply = With(Reply(Ok), "items", Grant(c, won));
            reply["char"] = MoneyReply(c);
            reply["tasks"] = TasksReply(c);
            return reply;
        }

        /// <summary>Redeems a code of the world once: the gold and stamina of its row of gxs_coupon_conf.</summary>
        JsonObject Exchange(string code, JsonObject c)
        {
            JsonObject codes = (JsonObject)world["exchange_codes"];
            if (codes == null || !codes.ContainsKey(code)) return Reply(Code(BadCode));
            XElement row = Tables.Row("gxs_coupon_conf", "coupon_num", (int)codes[code]);
            codes.Remove(code);
            c["gold"] = (int)c["gold"] + Tables.Int(row, "addgold");
            c["power"] = (int)c["power"] + Tables.Int(row, "addpower");
            return With(Reply(Ok), "char", MoneyReply(c));
        }
    }
}
