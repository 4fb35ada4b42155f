/*
 * End-to-end UI tests that drive the client through Host clicks and waits while reading and
 * editing the server's JSON world for character 10001. Each test starts its own session through
 * StartTests.Start, clicks panel paths built from the Main, Pets and Shop prefixes, and then
 * checks both the server state through Me and the rendered screen through Dump. Some tests write
 * to the world in the middle of the test to set up edge cases, such as a pet already at the
 * highest quality or an empty wallet, without using the UI. The Wait after each click lets the
 * request finish and the screen refresh before the asserts run.
 */
using System.Text.Json.Nodes;
using Player;
using Xunit;

namespace Game.Tests
{
    public class PetShopTests
    {
        const string Main = "UICamera/MainPanel(Clone)/";
        const string Pets = "UICamera/PetBagPanel(Clone)/";
        const string Shop = "UICamera/ShopPanel(Clone)/";

        /// <summary>
        /// Returns the live character node inside the server's world, so writes through it change
        /// what the server answers on the next request.
        /// </summary>
        static JsonObject Me(Host host) { return (JsonObject)host.server.world["chars"]["10001"]; }

        [Fact]
        public void APetsQualityIsRaisedOnceForItsPriceAndRefusedAtTheTop()
        {
            // The using block disposes the Host at the end, so no session carries over into the
            // next test.
            using (Host host = StartTests.Start("10001"))
            {
                host.Click(Main + "MoneyPanel/RightFunction/bagTriggerButton");
                host.Wait(1);
                host.Click(Main + "MoneyPanel/RightFunction/petInfoTriggerButton");
                host.Wait(1);
                // Confirms that the pet list has rendered, with pet 1 carrying the in-battle
                // marker, before pet 2 is selected for the upgrade.
                Assert.Contains(Pets + "contentPanel/1/isInBattle", host.Dump(""));
                host.Click(Pets + "contentPanel/2");
                host.Click(Pets + "qualityUpButton");
                host.Wait(1);
                // One upgrade raises pet 2's quality from 3 to 4, as the two sprites below
                // confirm, and charges the price: gold falls from the seeded 88000 to 68000, which
                // is 20000 spent.
                Assert.Equal(4, (int)Me(host)["pets"]["2"]["quality"]);
                Assert.Equal(6, (int)Me(host)["items"]["231004"]);
                Assert.Equal(68000, (int)Me(host)["gold"]);
                string screen = host.Dump("");
                Assert.Contains(Pets + "pinzhiUpView/PetIconOne/qualitySprite sprite=3", screen);
                Assert.Contains(Pets + "pinzhiUpView/PetIconTwo/qualitySprite sprite=4", screen);

                // Quality 5 is written straight into the server world, so the next click meets the
                // top-quality refusal without paying for more upgrades.
                Me(host)["pets"]["2"]["quality"] = 5;
                host.Click(Pets + "qualityUpButton");
                host.Wait(1);
                Assert.Contains("UICamera/TipsPanel/Label text=\"已达到最高品质\"", host.Dump(""));
                // The refused upgrade must leave the item count at 6 on the server.
                Assert.Equal(6, (int)Me(host)["items"]["231004"]);
                // Reopening the bag checks that the client also still shows 6, so the refusal
                // deducted nothing on screen either.
                host.Click(Main + "MoneyPanel/RightFunction/bagTriggerButton");
                Assert.Contains("UICamera/BagPanel(Clone)/contentPanel/231004/count text=\"6\"", host.Dump(""));
            }
        }

        [Fact]
        public void AShopsPaidRefreshDrawsNewGoodsAndIsRefusedWithoutThePrice()
        {
            using (Host host = StartTests.Start("10001"))
            {
                // The spar shop is opened only to check that it renders a slot at index 3 with its
                // price, and it is closed again before the ordinary shop is used.
                host.Click(Main + "FunctionPanel/sparShopTriggerButton");
                host.Wait(1);
                Assert.Contains("UICamera/ShopPanel(Clone)/goodsList3/priceList3", host.Dump(""));
                host.Click("UICamera/ShopPanel(Clone)/closeButton");

                host.Click(Main + "MoneyPanel/RightFunction/shopTriggerButton");
                host.Wait(1);
                // The goods are kept as JSON text, so a refresh can be detected by comparing
                // strings.
                string before = Me(host)["shop_0"]["goods"].ToJsonString();
                host.Click("UICamera/ShopPanel(Clone)/refreshButton");
                // The refresh button only asks for confirmation, and nothing is spent until
                // OkButton is clicked.
                Assert.Contains("UICamera/TipsPanel/Label text=\"是否花费20点券刷新商店？\"", host.Dump(""));
                host.Click("UICamera/TipsPanel/OkButton");
                host.Wait(1);
                // The seeded 520 coupons minus the 20-coupon refresh price leave 500.
                Assert.Equal(500, (int)Me(host)["coupon"]);
                Assert.NotEqual(before, Me(host)["shop_0"]["goods"].ToJsonString());
                // The first new good's id is resolved through ShopConfig to its item and then
                // through ItemData to its icon, which ties the icon on screen to the server's
                // draw.
                int first = (int)Me(host)["shop_0"]["goods"][0];
                Assert.Contains("goodsList0/icon sprite=" + _BaseData.BaseData.dict_ItemData[_BaseData.BaseData.dict_ShopConfig[first].item_id].itemIcon, host.Dump(""));

                // Lowering the coupons to 10, below the 20 price, makes the next confirmed refresh
                // fail.
                Me(host)["coupon"] = 10;
                string after = Me(host)["shop_0"]["goods"].ToJsonString();
                host.Click("UICamera/ShopPanel(Clone)/refreshButton");
                host.Click("UICamera/TipsPanel/OkButton");
                host.Wait(1);
                Assert.Contains("UICamera/TipsPanel/Label text=\"点券不足\"", host.Dump(""));
                // A refused refresh must leave the goods exactly as they were.
                Assert.Equal(after, Me(host)["shop_0"]["goods"].ToJsonString());
            }
        }

        [Fact]
        public void AGoodIsBoughtOnceForItsPriceAndRefusedWithoutTheMoney()
        {
            using (Host host = StartTests.Start("10001"))
            {
                host.Click(Main + "MoneyPanel/RightFunction/shopTriggerButton");
                host.Wait(1);
                // The first slot's config decides both the currency and the amount: price_type 1
                // charges gold, and any other value charges coupons.
                _BaseData.ShopConf good = _BaseData.BaseData.dict_ShopConfig[(int)Me(host)["shop_0"]["goods"][0]];
                string money = good.price_type == 1 ? "gold" : "coupon", item = good.item_id.ToString();
                // An item the character has never owned has no key under items, so a missing entry
                // counts as zero.
                int before = (int)Me(host)[money], owned = Me(host)["items"][item] == null ? 0 : (int)Me(host)["items"][item];
                host.Click(Shop + "goodsList0");
                host.Wait(1);
                Assert.Equal(before - good.price, (int)Me(host)[money]);
                Assert.Equal(owned + good.number, (int)Me(host)["items"][item]);
                Assert.Contains(Shop + "goodsList0/soldOutList0", host.Dump(""));

                // Clicking the sold-out slot again must be refused and must charge nothing more.
                host.Click(Shop + "goodsList0");
                host.Wait(1);
                Assert.Contains("UICamera/TipsPanel/Label text=\"该物品已经购买过了\"", host.Dump(""));
                Assert.Equal(before - good.price, (int)Me(host)[money]);

                good = _BaseData.BaseData.dict_ShopConfig[(int)Me(host)["shop_0"]["goods"][1]];
                // Both balances are set to zero, so slot 1 cannot be afforded whichever currency
                // its price_type picks.
                Me(host)["gold"] = 0;
                Me(host)["coupon"] = 0;
                host.Click(Shop + "goodsList1");
                host.Wait(1);
                Assert.Contains("UICamera/TipsPanel/Label text=\"" + (good.price_type == 1 ? "金币不足" : "点券不足") + "\"", host.Dump(""));
                // The first two characters of the bought string read "10": slot 0 is flagged by
                // the purchase, and slot 1 stays unflagged after the refused buy.
                Assert.Equal("10", ((string)Me(host)["shop_0"]["bought"]).Substring(0, 2));
            }
        }

        [Fact]
        public void TheBagAndTheSmeltingListTheItemsTheServerHolds()
        {
            using (Host host = StartTests.Start("10001"))
            {
                // The count of 7 is set on the server before the bag opens, so the count shown on
                // screen must come from the server.
                Me(host)["items"]["231001"] = 7;
                host.Click(Main + "MoneyPanel/RightFunction/bagTriggerButton");
                host.Wait(1);
                Assert.Contains("UICamera/BagPanel(Clone)/contentPanel/231001/count text=\"7\"", host.Dump(""));
                // Item 101001 is listed in the bag but must be absent from smelting, so the
                // smelting list shows only some of the bag's items.
                Assert.Contains("UICamera/BagPanel(Clone)/contentPanel/101001", host.Dump(""));
                host.Click(Main + "MoneyPanel/RightFunction/smeltingTriggerButton");
                host.Wait(1);
                Assert.Contains("UICamera/SmeltingPanel(Clone)/contentPanel/231001/count text=\"7\"", host.Dump(""));
                Assert.DoesNotContain("UICamera/SmeltingPanel(Clone)/contentPanel/101001", host.Dump(""));
            }
        }

        [Fact]
        public void TheArenaShowsTheRankAndOpponentsTheServerHolds()
        {
            using (Host host = StartTests.Start("10001"))
            {
                // is_vip is set to 2 before the arena opens, and the remaining challenge count of
                // 6 below is read with this VIP level in place.
                Me(host)["is_vip"] = 2;
                host.Click(Main + "FunctionPanel/arenaTriggerButton");
                host.Wait(1);
                string arena = host.Dump("UICamera/ArenaPanel(Clone)");
                Assert.Contains("myRankLabel text=\"我的排名：5\"", arena);
                Assert.Contains("enemyList0/charName text=\"风行者\"", arena);
                Assert.Contains("enemyList2/charName text=\"铁卫\"", arena);
                Assert.Contains("countLabel text=\"剩余挑战次数：6\"", arena);
                // The rank of 5 shown on screen matches index 4 of arena_ranking, because the list
                // is zero-based.
                Assert.Equal(10001, (int)host.server.world["arena_ranking"][4]["char_id"]);
            }
        }
    }
}
