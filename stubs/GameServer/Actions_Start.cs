// Stand-in for the game's server: the start-up actions (login, character creation, heartbeat, coupon sync,
// guide, function states, level tips, daily refresh, mystery shop).
using System;
using System.Collections.Specialized;
using System.Text.Json.Nodes;

namespace GameServer
{
    public partial class Server
    {
        /// <summary>Status codes are the md5 of a number, as the client compares them.</summary>
        public static string Code(int number)
        {
            byte[] hash = System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(number.ToString()));
            return Convert.ToHexString(hash).ToLowerInvariant();
        }

        public const int NameTaken = 101, NameEmpty = 102, NoCoupon = 103, BadSession = 104, NoGold = 105, NoPower = 106, NoCount = 107;
        public const int MaxPower = 600, LevelPower = 30;

        static readonly string[] DailyKeys = { "signed", "add_gold", "add_power" };
        /// <summary>task_type of the 活跃 tasks, claimed once a day.</summary>
        public const int ActiveTask = 2;
        /// <summary>The counters kept for the day: what the 活跃 tasks and the activity guide's rows count.</summary>
        static readonly int[] DailyCounts = { TaskAdventure, TaskArena, TaskReward, TaskBox, TaskBuyPower, TaskPlunder, TaskSectionTest, TaskMine, TaskUnion };

        partial void RegisterActions()
        {
            actions["login"] = Login;
            actions["creatchar"] = CreatChar;
            actions["checkPost"] = f => Session(f, CheckPost);
            actions["getcoupon"] = f => Session(f, c => With(Reply(Ok), "char", new JsonObject { ["is_vip"] = (int)c["is_vip"], ["pit_rmb"] = (int)c["pit_rmb"], ["coupon"] = (int)c["coupon"] }));
            actions["guide"] = f => Session(f, c => Set(c, "guide", int.Parse(f["guide"])));
            actions["updatestats"] = f => Session(f, c =>
            {
                Set(c, "bag_stats", int.Parse(f["bag_stats"]));
                Set(c, "pet", int.Parse(f["pet"]));
                Set(c, "task1", int.Parse(f["task1"]));
                return Set(c, "task2", int.Parse(f["task2"]));
            });
            actions["openLv"] = f => Session(f, c => Set(c, "open_lv", int.Parse(f["open_lv"])));
            actions["functionrefresh"] = f => Session(f, FunctionRefresh);
            actions["sparshop"] = f => Session(f, c => Set(c, "spar_appear", f["spar_appear"]));
        }

        /// <summary>The character of the request, when its session mark is the current one.</summary>
        JsonObject Session(NameValueCollection f, Func<JsonObject, JsonObject> action)
        {
            JsonObject c = world["chars"][f["char_id"] ?? ""] as JsonObject;
            if (c == null || (string)c["sku_number"] != f["sku_number"]) return Reply(Code(BadSession));
            return action(Stamina(c));
        }

        /// <summary>Stamina grows by one a minute up to 600 on the server's clock, counted from when it was last stored.</summary>
        static JsonObject Stamina(JsonObject c)
        {
            long now = Now(), since = c["power_at"] == null ? now : (long)c["power_at"];
            int minutes = (int)((now - since) / 60);
            if ((int)c["power"] >= MaxPower) since = now;
            else { c["power"] = Math.Min(MaxPower, (int)c["power"] + minutes); since += minutes * 60L; }
            c["power_at"] = since;
            return c;
        }

        static JsonObject Set(JsonObject c, string key, JsonNode value)
        {
            c[key] = value;
            return Reply(Ok);
        }

        static JsonObject With(JsonObject reply, string key, JsonNode value)
        {
            reply[key] = value;
            return reply;
        }

        /// <summary>The character as the client reads it (char_id 0: none yet).</summary>
        static JsonObject CharReply(JsonObject c)
        {
            JsonObject copy = (JsonObject)c.DeepClone();
            copy.Remove("mail");
            copy.Remove("sku_number");
            if (c["items"] != null) copy["items"] = ItemsReply(c);
            return copy;
        }

        JsonObject Login(NameValueCollection f)
        {
            string account = f["user_id"] ?? "";
            JsonObject accounts = (JsonObject)world["accounts"];
            if (!accounts.ContainsKey(account)) accounts[account] = 0;
            JsonObject reply = Reply(Ok);
            reply["sku_number"] = random.Next(100000000, 999999999).ToString();
            reply["notice"] = (string)world["notice"];
            int charId = (int)accounts[account];
            if (charId == 0)
            {
                world["pending_" + account] = (string)reply["sku_number"];
                reply["char"] = new JsonObject { ["char_id"] = 0 };
                return reply;
            }
            JsonObject c = Stamina((JsonObject)world["chars"][charId.ToString()]);
            c["sku_number"] = (string)reply["sku_number"];
            reply["char"] = CharReply(c);
            return reply;
        }

        JsonObject CreatChar(NameValueCollection f)
        {
            string account = f["user_id"] ?? "";
            if ((string)world["pending_" + account] != f["sku_number"]) return Reply(Code(BadSession));
            string name = (f["char_name"] ?? "").Trim();
            if (name.Length == 0) return Reply(Code(NameEmpty));
            foreach (var pair in (JsonObject)world["chars"])
                if ((string)pair.Value["char_name"] == name) return Reply(Code(NameTaken));
            int id = (int)world["next_char_id"];
            world["next_char_id"] = id + 1;
            JsonObject c = new JsonObject
            {
                ["char_id"] = id, ["char_name"] = name, ["job"] = int.Parse(f["job"]), ["sex"] = int.Parse(f["sex"]), ["lv"] = 1, ["exp"] = 0,
                ["is_vip"] = 0, ["pit_rmb"] = 0, ["coupon"] = 100, ["gold"] = 10000, ["power"] = 60, ["tactical"] = 0, ["guide"] = 1, ["open_lv"] = 5,
                ["first_pay"] = 0, ["spar_appear"] = "0", ["spar_can"] = "0", ["bag_stats"] = 0, ["pet"] = 0, ["task1"] = 0, ["task2"] = 0,
                ["refresh_time"] = Clock().ToString("yyyy-MM-dd HH:mm:ss"), ["signed"] = 0, ["sign_count"] = 0, ["add_gold"] = 0, ["add_power"] = 0,
                ["box_free"] = 5, ["reward_count"] = 5, ["diggings_count"] = PlunderCount, ["union_id"] = 0, ["coupon_changed"] = 0, ["plunder_news"] = 0,
                ["mail"] = new JsonArray(), ["pets"] = new JsonObject(), ["formation"] = new JsonObject(), ["items"] = new JsonObject(), ["sku_number"] = f["sku_number"]
            };
            world["chars"][id.ToString()] = c;
            world["accounts"][account] = id;
            world.Remove("pending_" + account);
            return With(Reply(Ok), "char", CharReply(c));
        }

        /// <summary>Heartbeat: union applications, unread mail, coupon change, plunder news and the scrolling notices.</summary>
        JsonObject CheckPost(JsonObject c)
        {
            int unread = 0;
            foreach (JsonNode mail in (JsonArray)c["mail"]) if ((int)mail["read"] == 0) unread = 1;
            JsonObject reply = Reply(Ok);
            reply["union_apply"] = (int)c["union_id"] != 0 && ((JsonArray)world["unions"][((int)c["union_id"]).ToString()]["applicants"]).Count > 0 ? 1 : 0;
            reply["email"] = unread;
            reply["coupon"] = (int)c["coupon_changed"];
            reply["diggings"] = (int)c["plunder_news"];
            JsonArray notices = new JsonArray();
            JsonArray all = (JsonArray)world["scroll_notices"];
            for (int i = c["notice_seen"] == null ? 0 : (int)c["notice_seen"]; i < all.Count; i++) notices.Add(all[i].DeepClone());
            reply["notice"] = notices;
            c["notice_seen"] = all.Count;
            c["coupon_changed"] = 0;
            return reply;
        }

        /// <summary>The daily reset of the counters.</summary>
        JsonObject FunctionRefresh(JsonObject c)
        {
            foreach (string key in DailyKeys) c[key] = 0;
            if (c["task_counts"] != null) foreach (int type in DailyCounts) ((JsonObject)c["task_counts"]).Remove(type.ToString());
            JsonArray done = (JsonArray)c["tasks_done"];
            for (int i = done == null ? -1 : done.Count - 1; i >= 0; i--)
                if (Tables.Int(Tables.Row("gxs_task", "task_id", (int)done[i]), "task_type") == ActiveTask) done.RemoveAt(i);
            c["box_free"] = 5;
            c["reward_count"] = 5;
            c["diggings_count"] = PlunderCount + Tables.Int(Tables.Row("gxs_vip_conf", "vip_lv", (int)c["is_vip"]), "add_diggingsnum");
            c.Remove("st_mark");
            c.Remove("st_box");
            foreach (var pet in (JsonObject)c["pets"]) ((JsonObject)pet.Value).Remove("st_hp");
            c["refresh_time"] = Clock().ToString("yyyy-MM-dd HH:mm:ss");
            return With(Reply(Ok), "char", CharReply(c));
        }
    }
}
