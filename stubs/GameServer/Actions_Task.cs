// Stand-in for the game server: the task and activity lists, sign-in, mail, festival activities and achievements,
// and the activity guide's counts.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using System.Xml.Linq;

namespace GameServer
{
    public partial class Server
    {
        /// <summary>Festival condition types (1000…) and the task progress they read; 4000 is bought for coupons.</summary>
        static readonly Dictionary<int, int> FestivalProgress = new Dictionary<int, int>
        {
            { 1000, TaskLevel }, { 1005, TaskPets }, { 1007, TaskWin }, { 2000, TaskAdventure }, { 2001, TaskArena },
            { 2002, TaskReward }, { 2003, TaskBox }, { 2005, TaskBuyPower }, { 3000, TaskPay }
        };
        public const int FestivalBuy = 4000;

        partial void RegisterTaskActions()
        {
            actions["taskopen"] = f => Session(f, c => With(Reply(Ok), "tasks", TasksReply(c)));
            actions["sign"] = f => Session(f, Sign);
            actions["email"] = f => Session(f, c =>
            {
                JsonArray mails = new JsonArray();
                foreach (JsonNode mail in (JsonArray)c["mail"])
                {
                    mail["read"] = 1;
                    mails.Add(new JsonObject { ["id"] = (int)mail["id"], ["title"] = (string)mail["title"], ["sender"] = (string)mail["sender"] ?? "系统", ["time"] = (string)mail["time"] ?? "" });
                }
                return With(Reply(Ok), "mail", mails);
            });
            actions["festival"] = f => Session(f, FestivalReply);
            actions["festivalsubmit"] = f => Session(f, c => FestivalSubmit(int.Parse(f["id"]), c));
            actions["activityguide"] = f => Session(f, c =>
            {
                JsonArray counts = new JsonArray();
                foreach (KeyValuePair<int, int> guide in new Dictionary<int, int> { { 1001, TaskAdventure }, { 1002, TaskReward }, { 1003, TaskSectionTest }, { 2001, TaskMine }, { 3001, TaskBox }, { 4001, TaskUnion } })
                    counts.Add(new JsonObject { ["id"] = guide.Key, ["count"] = Progress(c, guide.Value) });
                return With(Reply(Ok), "counts", counts);
            });
        }

        static bool Done(JsonObject c, string list, int id)
        {
            if (c[list] == null) c[list] = new JsonArray();
            foreach (JsonNode done in (JsonArray)c[list])
                if ((int)done == id) return true;
            return false;
        }

        /// <summary>The progress counters and the tasks open now: not claimed, after their claimed forward task.</summary>
        static JsonObject TasksReply(JsonObject c)
        {
            JsonArray open = new JsonArray();
            foreach (XElement task in Tables.Rows("gxs_task"))
            {
                int forward = Tables.Int(task, "forwardtask_id");
                if (!Done(c, "tasks_done", Tables.Int(task, "task_id")) && (forward == 0 || Done(c, "tasks_done", forward))) open.Add(Tables.Int(task, "task_id"));
            }
            return new JsonObject
            {
                ["win"] = Progress(c, TaskWin), ["venture"] = Progress(c, TaskAdventure), ["arena"] = Progress(c, TaskArena), ["reward"] = Progress(c, TaskReward),
                ["box"] = Progress(c, TaskBox), ["plunder"] = Progress(c, TaskPlunder), ["pets"] = Progress(c, TaskPets), ["open"] = open
            };
        }

        /// <summary>Signs in once a day: the next day's item of gxs_item_sign_conf; the count starts again in a new month.</summary>
        static JsonObject Sign(JsonObject c)
        {
            JsonArray items = new JsonArray();
            if ((int)c["signed"] == 0)
            {
                c["signed"] = 1;
                if (c["last_sign"] != null && DateTime.Parse((string)c["last_sign"]).ToString("yyyy-MM") != Clock().ToString("yyyy-MM")) c["sign_count"] = 0;
                c["sign_count"] = (int)c["sign_count"] + 1;
                c["last_sign"] = Clock().ToString("yyyy-MM-dd HH:mm:ss");
                XElement day = Tables.Row("gxs_item_sign_conf", "mon_id", (int)c["sign_count"]);
                if (day != null) items = Grant(c, new Dictionary<int, int> { { Tables.Int(day, "item_id"), Tables.Int(day, "item_num") } });
            }
            JsonObject reply = With(Reply(Ok), "sign_count", (int)c["sign_count"]);
            reply["last_sign"] = (string)c["last_sign"] ?? "";
            reply["items"] = items;
            return reply;
        }

        /// <summary>The festival and achievement rows of the world, the claimed ones left out.</summary>
        JsonObject FestivalReply(JsonObject c)
        {
            JsonArray rows = new JsonArray();
            foreach (var row in (JsonObject)world["festival_activities"])
                if (!Done(c, "festival_done", int.Parse(row.Key)))
                {
                    JsonObject copy = (JsonObject)row.Value.DeepClone();
                    copy["id"] = int.Parse(row.Key);
                    rows.Add(copy);
                }
            return With(With(Reply(Ok), "rows", rows), "tasks", TasksReply(c));
        }

        /// <summary>Claims a festival row once when its condition is reached (or buys it for its coupons): its items.</summary>
        JsonObject FestivalSubmit(int id, JsonObject c)
        {
            JsonObject row = world["festival_activities"][id.ToString()] as JsonObject;
            if (row == null || Done(c, "festival_done", id)) return Reply(Code(Claimed));
            int type = (int)row["condition_type"], need = (int)row["condition_count"];
            if (type == FestivalBuy)
            {
                if ((int)c["coupon"] < need) return Reply(Code(NoCoupon));
                c["coupon"] = (int)c["coupon"] - need;
            }
            else if (!FestivalProgress.ContainsKey(type) || Progress(c, FestivalProgress[type]) < need) return Reply(Code(NotReached));
            ((JsonArray)c["festival_done"]).Add(id);
            Dictionary<int, int> won = new Dictionary<int, int>();
            foreach (JsonNode item in (JsonArray)row["items"]) won[(int)item["id"]] = (int)item["count"];
            JsonObject reply = With(Reply(Ok), "items", Grant(c, won));
            reply["char"] = MoneyReply(c);
            return reply;
        }
    }
}
