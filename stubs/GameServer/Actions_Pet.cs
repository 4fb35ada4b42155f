// Stand-in for the game server: the pet bag and a pet's quality-up, the bag, the three shops and their refresh, and
// the arena ranking.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text.Json.Nodes;
using System.Xml.Linq;

namespace GameServer
{
    public partial class Server
    {
        public const int TopQuality = 116, NoMaterial = 117, Bought = 128;
        public const int ShopGoods = 4, ShopRefreshPrice = 20, ArenaCount = 5, ArenaOpponents = 3;

        partial void RegisterPetActions()
        {
            actions["petbag"] = actions["embattle"];
            actions["petquality"] = f => Session(f, c => PetQualityUp(f["pet_id"] ?? "", c));
            actions["bag"] = f => Session(f, c => With(Reply(Ok), "items", ItemsReply(c)));
            actions["shopopen"] = f => Session(f, c => ShopReply(int.Parse(f["shop_type"]), c, false));
            actions["shoprefresh"] = f => Session(f, c =>
            {
                if ((int)c["coupon"] < ShopRefreshPrice) return Reply(Code(NoCoupon));
                c["coupon"] = (int)c["coupon"] - ShopRefreshPrice;
                return With(ShopReply(int.Parse(f["shop_type"]), c, true), "char", MoneyReply(c));
            });
            actions["shopbuy"] = f => Session(f, c => ShopBuy(int.Parse(f["shop_type"]), int.Parse(f["pos"]), c));
            actions["arenaopen"] = f => Session(f, ArenaReply);
        }

        /// <summary>Raises a pet's quality by one for the item, count and gold of gxs_qualitydemand's next quality (to 5 at most).</summary>
        JsonObject PetQualityUp(string petId, JsonObject c)
        {
            JsonObject pet = c["pets"][petId] as JsonObject;
            if (pet == null) return Reply(Code(NotReached));
            int next = (int)pet["quality"] + 1;
            XElement demand = Tables.Row("gxs_qualitydemand", "pet_type", (int)pet["type"]);
            if (demand.Attribute("qu" + next + "01") == null) return Reply(Code(TopQuality));
            string item = Tables.Int(demand, "qu" + next + "01").ToString();
            int count = Tables.Int(demand, "qu" + next + "02"), gold = Tables.Int(demand, "qu" + next + "03");
            JsonObject bag = (JsonObject)c["items"];
            if (bag[item] == null || (int)bag[item] < count) return Reply(Code(NoMaterial));
            if ((int)c["gold"] < gold) return Reply(Code(NoGold));
            bag[item] = (int)bag[item] - count;
            c["gold"] = (int)c["gold"] - gold;
            pet["quality"] = next;
            JsonObject reply = With(Reply(Ok), "pet", PetReply(petId, pet));
            reply["items"] = ItemsReply(c);
            reply["char"] = MoneyReply(c);
            return reply;
        }

        /// <summary>The start of the 6-hour refresh window (0, 6, 12, 18 o'clock) a time falls in.</summary>
        static DateTime ShopWindow(DateTime t) { return t.Date.AddHours(t.Hour / 6 * 6); }

        /// <summary>A shop's goods: four different rows of gxs_shop_conf, drawn again in each refresh window or on a paid refresh.</summary>
        JsonObject ShopReply(int type, JsonObject c, bool redraw)
        {
            string key = "shop_" + type;
            JsonObject shop = c[key] as JsonObject;
            string window = ShopWindow(Clock()).ToString("yyyy-MM-dd HH:mm:ss");
            if (shop == null || redraw || (string)shop["window"] != window)
            {
                List<XElement> rows = new List<XElement>(Tables.Rows("gxs_shop_conf"));
                JsonArray goods = new JsonArray();
                for (int i = 0; i < ShopGoods; i++)
                {
                    int k = random.Next(rows.Count);
                    goods.Add(Tables.Int(rows[k], "uid"));
                    rows.RemoveAt(k);
                }
                c[key] = shop = new JsonObject { ["goods"] = goods, ["bought"] = new string('0', ShopGoods), ["window"] = window };
            }
            JsonObject reply = With(Reply(Ok), "goods", shop["goods"].DeepClone());
            reply["bought"] = (string)shop["bought"];
            reply["refresh_time"] = Clock().ToString("yyyy-MM-dd HH:mm:ss");
            return reply;
        }

        /// <summary>Buys the good at a position of the shop once: its price in gold (buy_type 1) or coupons, its item added.</summary>
        JsonObject ShopBuy(int type, int pos, JsonObject c)
        {
            JsonObject shop = (JsonObject)c["shop_" + type];
            string bought = (string)shop["bought"];
            if (bought[pos] == '1') return Reply(Code(Bought));
            XElement row = Tables.Row("gxs_shop_conf", "uid", (int)shop["goods"][pos]);
            string money = Tables.Int(row, "buy_type") == 1 ? "gold" : "coupon";
            if ((int)c[money] < Tables.Int(row, "one_price")) return Reply(Code(money == "gold" ? NoGold : NoCoupon));
            c[money] = (int)c[money] - Tables.Int(row, "one_price");
            Grant(c, new Dictionary<int, int> { { Tables.Int(row, "item_id"), Tables.Int(row, "number") } });
            shop["bought"] = bought.Substring(0, pos) + "1" + bought.Substring(pos + 1);
            JsonObject reply = With(ShopReply(type, c, false), "char", MoneyReply(c));
            reply["items"] = ItemsReply(c);
            return reply;
        }

        /// <summary>The arena: the fights left (5 and the VIP row's bonus), the world's ranking, which the character joins at the end; the three ranked just above are the opponents.</summary>
        JsonObject ArenaReply(JsonObject c)
        {
            JsonArray ranking = (JsonArray)world["arena_ranking"];
            int rank = -1;
            for (int i = 0; i < ranking.Count; i++) if ((int)ranking[i]["char_id"] == (int)c["char_id"]) rank = i;
            if (rank < 0)
            {
                ranking.Add(new JsonObject { ["char_id"] = (int)c["char_id"] });
                rank = ranking.Count - 1;
            }
            JsonArray opponents = new JsonArray();
            for (int i = Math.Max(0, rank - ArenaOpponents); i < rank; i++)
            {
                JsonObject other = (JsonObject)ranking[i];
                JsonObject who = other["name"] != null ? other : (JsonObject)world["chars"][((int)other["char_id"]).ToString()];
                opponents.Add(new JsonObject { ["rank"] = i + 1, ["name"] = (string)(who["name"] ?? who["char_name"]), ["lv"] = (int)who["lv"], ["job"] = (int)who["job"], ["sex"] = (int)who["sex"], ["tactical"] = (int)who["tactical"] });
            }
            JsonObject reply = With(Reply(Ok), "rank", rank + 1);
            reply["count"] = ArenaCount + Tables.Int(Tables.Row("gxs_vip_conf", "vip_lv", (int)c["is_vip"]), "add_arenanum") - (c["arena_used"] == null ? 0 : (int)c["arena_used"]);
            reply["cold"] = 0;
            reply["opponents"] = opponents;
            return reply;
        }
    }
}
