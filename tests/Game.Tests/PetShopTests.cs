using System.Text.Json.Nodes;
using Player;
using Xunit;

namespace Game.Tests
{
    public class PetShopTests
    {
        const string Main = "UICamera/MainPanel(Clone)/";
        const string Pets = "UICamera/PetBagPanel(Clone)/";

        static JsonObject Me(Host host) { return (JsonObject)host.server.world["chars"]["10001"]; }

        [Fact]
        public void APetsQualityIsRaisedOnceForItsPriceAndRefusedAtTheTop()
        {
            using (Host host = StartTests.Start("10001"))
            {
                host.Click(Main + "MoneyPanel/RightFunction/petInfoTriggerButton");
                host.Wait(1);
                Assert.Contains(Pets + "contentPanel/1/isInBattle", host.Dump(""));
                host.Click(Pets + "contentPanel/2");
                host.Click(Pets + "qualityUpButton");
                host.Wait(1);
                Assert.Equal(4, (int)Me(host)["pets"]["2"]["quality"]);
                Assert.Equal(6, (int)Me(host)["items"]["231003"]);
                Assert.Equal(68000, (int)Me(host)["gold"]);
                string screen = host.Dump("");
                Assert.Contains(Pets + "pinzhiUpView/PetIconOne/qualitySprite sprite=3", screen);
                Assert.Contains(Pets + "pinzhiUpView/PetIconTwo/qualitySprite sprite=4", screen);

                Me(host)["pets"]["2"]["quality"] = 5;
                host.Click(Pets + "qualityUpButton");
                host.Wait(1);
                Assert.Contains("UICamera/TipsPanel/Label text=\"已达到最高品质\"", host.Dump(""));
                Assert.Equal(6, (int)Me(host)["items"]["231003"]);
            }
        }

        [Fact]
        public void AShopsPaidRefreshDrawsNewGoodsAndIsRefusedWithoutThePrice()
        {
            using (Host host = StartTests.Start("10001"))
            {
                host.Click(Main + "FunctionPanel/sparShopTriggerButton");
                host.Wait(1);
                Assert.Contains("UICamera/ShopPanel(Clone)/goodsList3/priceList3", host.Dump(""));
                host.Click("UICamera/ShopPanel(Clone)/closeButton");

                host.Click(Main + "MoneyPanel/RightFunction/shopTriggerButton");
                host.Wait(1);
                string before = Me(host)["shop_0"]["goods"].ToJsonString();
                host.Click("UICamera/ShopPanel(Clone)/refreshButton");
                Assert.Contains("UICamera/TipsPanel/Label text=\"是否花费20点券刷新商店？\"", host.Dump(""));
                host.Click("UICamera/TipsPanel/CancelButton");
                host.Wait(1);
                Assert.Equal(500, (int)Me(host)["coupon"]);
                Assert.NotEqual(before, Me(host)["shop_0"]["goods"].ToJsonString());
                int first = (int)Me(host)["shop_0"]["goods"][0];
                Assert.Contains("goodsList0/icon sprite=" + _BaseData.BaseData.dict_ItemData[_BaseData.BaseData.dict_ShopConfig[first].item_id].itemIcon, host.Dump(""));

                Me(host)["coupon"] = 10;
                string after = Me(host)["shop_0"]["goods"].ToJsonString();
                host.Click("UICamera/ShopPanel(Clone)/refreshButton");
                host.Click("UICamera/TipsPanel/CancelButton");
                host.Wait(1);
                Assert.Contains("UICamera/TipsPanel/Label text=\"点券不足\"", host.Dump(""));
                Assert.Equal(after, Me(host)["shop_0"]["goods"].ToJsonString());
            }
        }

        [Fact]
        public void TheBagAndTheSmeltingListTheItemsTheServerHolds()
        {
            using (Host host = StartTests.Start("10001"))
            {
                Me(host)["items"]["301001"] = 7;
                host.Click(Main + "MoneyPanel/RightFunction/bagTriggerButton");
                host.Wait(1);
                Assert.Contains("UICamera/BagPanel(Clone)/contentPanel/301001/count text=\"7\"", host.Dump(""));
                host.Click(Main + "MoneyPanel/RightFunction/smeltingTriggerButton");
                host.Wait(1);
                Assert.Contains("UICamera/SmeltingPanel(Clone)/contentPanel/301001/count text=\"7\"", host.Dump(""));
            }
        }

        [Fact]
        public void TheArenaShowsTheRankAndOpponentsTheServerHolds()
        {
            using (Host host = StartTests.Start("10001"))
            {
                host.Click(Main + "FunctionPanel/arenaTriggerButton");
                host.Wait(1);
                string arena = host.Dump("UICamera/ArenaPanel(Clone)");
                Assert.Contains("myRankLabel text=\"我的排名：5\"", arena);
                Assert.Contains("enemyList0/charName text=\"风行者\"", arena);
                Assert.Contains("enemyList2/charName text=\"铁卫\"", arena);
                Assert.Contains("countLabel text=\"剩余挑战次数：5\"", arena);
                Assert.Equal(10001, (int)host.server.world["arena_ranking"][4]["char_id"]);
            }
        }
    }
}
