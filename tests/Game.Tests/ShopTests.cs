/*
 * Tests of the spending screens (box draws, the mall and VIP panel, buying gold, the first-pay
 * reward and exchange codes), each run in a fresh session for character 10001. OpenBox seeds the
 * server's JSON before the box panel opens, and Owned totals what the character holds, so each
 * test can compare balances and holdings before and after a click. The first-pay test also saves
 * the world to a temporary file and starts a second session from it. This checks that the claimed
 * state still holds at the next login.
 */
using System.Text.Json.Nodes;
using Player;
using Xunit;

namespace Game.Tests
{
    public class ShopTests
    {
        const string Main = "UICamera/MainPanel(Clone)/";
        const string Box = "UICamera/BoxPanel(Clone)/";
        const string Role = "UICamera/RoleBaseInfoPanel(Clone)/";

        static JsonObject Me(Host host) { return (JsonObject)host.server.world["chars"]["10001"]; }

        /// <summary>Pets and item counts of the character on the server.</summary>
        static int Owned(Host host)
        {
            int owned = ((JsonObject)Me(host)["pets"]).Count;
            foreach (var item in (JsonObject)Me(host)["items"]) owned += (int)item.Value;
            return owned;
        }

        /// <summary>
        /// The coupon balance and box_free are written before the box panel opens, so the panel
        /// reads these values when it opens.
        /// </summary>
        static Host OpenBox(int coupons, int free)
        {
            Host host = StartTests.Start("10001");
            Me(host)["coupon"] = coupons;
            Me(host)["box_free"] = free;
            host.Click(Main + "FunctionPanel/boxTriggerButton");
            host.Wait(1);
            return host;
        }

        [Fact]
        public void ABoxDrawTakesThePriceAndAddsWhatWasDrawn()
        {
            using (Host host = OpenBox(1000, 0))
            {
                int owned = Owned(host);
                // With box_free at 0, the single-draw price shows 200.
                Assert.Contains(Box + "oncePrice text=\"200\"", host.Dump(""));
                host.Click(Box + "openOnceButton");
                host.Wait(1);
                // 1000 - 200 = 800 coupons remain after one paid draw.
                Assert.Equal(800, (int)Me(host)["coupon"]);
                Assert.Equal(owned + 1, Owned(host));
                Assert.Contains(Main + "MoneyPanel/couponCountLabel text=\"[ffffff]800[-]\"", host.Dump(""));
                // The result icon's sprite name is matched only by its first letter: "i" when the
                // draw is an item (boxItemType 1), and "p" otherwise.
                Assert.Contains(Box + "resultPanel/single/icon sprite=" + (MainPlayer.mainPlayer.boxItemType[0] == 1 ? "i" : "p"), host.Dump(""));
                // The single draw counts once toward the box task counter.
                Assert.Equal(1, MainPlayer.mainPlayer.openBoxTaskCount);
            }
        }

        [Fact]
        public void AFreeDrawCostsNothingThenItsCoolDownChargesAndTooFewCouponsAreRefused()
        {
            using (Host host = OpenBox(520, 5))
            {
                host.Click(Box + "openOnceButton");
                host.Wait(1);
                // The free draw charges nothing and uses one free draw, so box_free goes from 5 to
                // 4.
                Assert.Equal(520, (int)Me(host)["coupon"]);
                Assert.Equal(4, (int)Me(host)["box_free"]);
                // Right after a free draw the single price shows 200 again, because the free draw
                // is now cooling down.
                Assert.Contains(Box + "oncePrice text=\"200\"", host.Dump(""));

                host.Click(Box + "resultPanel/oneAgainButton");
                host.Wait(1);
                // Drawing again during the cool-down charges 200 (520 - 200 = 320) and leaves
                // box_free at 4.
                Assert.Equal(320, (int)Me(host)["coupon"]);
                Assert.Equal(4, (int)Me(host)["box_free"]);

                int owned = Owned(host);
                host.Click(Box + "resultPanel/okButton");
                // The ten-draw is refused with 320 coupons left, and the total from Owned must not
                // change.
                host.Click(Box + "openTenTimesButton");
                host.Wait(1);
                Assert.Contains("UICamera/TipsPanel/Label text=\"点券不足\"", host.Dump(""));
                Assert.Equal(owned, Owned(host));
            }
        }

        [Fact]
        public void AFreeDrawMadeAfterTheCoolDownHasBeenWaitedOutIsFree()
        {
            using (Host host = OpenBox(520, 5))
            {
                host.Click(Box + "openOnceButton");
                host.Wait(1);
                host.Click(Box + "resultPanel/okButton");
                // Waiting 610 seconds outlasts the free-draw cool-down, so the free label returns,
                // and the next draw uses box_free from 4 to 3 without charging.
                host.Wait(610);
                Assert.Contains(Box + "oncePrice text=\"免费\"", host.Dump(""));
                host.Click(Box + "openOnceButton");
                host.Wait(1);
                Assert.Equal(520, (int)Me(host)["coupon"]);
                Assert.Equal(3, (int)Me(host)["box_free"]);
            }
        }

        [Fact]
        public void TheMallListsItsGoodsTheVipPanelItsLevelsAndABuyIsNotOpen()
        {
            using (Host host = StartTests.Start("10001"))
            {
                host.Click(Main + "FunctionPanel/mallTriggerButton");
                host.Wait(1);
                Assert.Contains("UICamera/MallPanel(Clone)/mallItemPanel/02/name text=\"300点券\"", host.Dump(""));
                host.Click("UICamera/MallPanel(Clone)/privilegeButton");
                Assert.Contains("UICamera/VipDesPanel(Clone)/vipLabelList1 text=\"VIP1：累计充值10元", host.Dump(""));

                // Recharge is not open, so clicking a mall item shows a tip and changes neither
                // the coupons nor pit_rmb.
                host.Click("UICamera/MallPanel(Clone)/mallItemPanel/02");
                host.Wait(1);
                Assert.Contains("UICamera/OpereteTipsPanel(Clone)/txtLabel text=\"[ff1e00]充值功能暂未开放[-]\"", host.Dump(""));
                Assert.Equal(520, (int)Me(host)["coupon"]);
                Assert.Equal(0, (int)Me(host)["pit_rmb"]);
            }
        }

        [Fact]
        public void BuyingGoldTakesCouponsAndIsRefusedPastTheDaysCap()
        {
            using (Host host = StartTests.Start("10001"))
            {
                host.Click(Main + "MoneyPanel/addGoldButton");
                // One gold purchase costs 10 coupons (520 to 510), adds 11000 gold (88000 to
                // 99000) and closes the add panel.
                host.Click(Main + "addPanel/addPanelOne/addOneButton");
                host.Wait(1);
                Assert.Equal(510, (int)Me(host)["coupon"]);
                Assert.Contains(Main + "MoneyPanel/goldCoinCountLabel text=\"[ffffff]99000[-]\"", host.Dump(""));
                Assert.DoesNotContain(Main + "addPanel", host.Dump(""));

                // Setting add_gold to 2 on the server puts the character at the daily cap, so the
                // next buy is refused and gold stays at 99000.
                Me(host)["add_gold"] = 2;
                host.Click(Main + "MoneyPanel/addGoldButton");
                host.Click(Main + "addPanel/addPanelOne/addOneButton");
                host.Wait(1);
                Assert.Contains("UICamera/TipsPanel/Label text=\"今日购买次数已用完\"", host.Dump(""));
                Assert.Equal(99000, (int)Me(host)["gold"]);
            }
        }

        [Fact]
        public void TheFirstPayRewardIsClaimedOnceAfterThePaidSumIsSetAndNotOfferedAtTheNextLogin()
        {
            // This temporary file receives the world at the end of the first session, and the
            // second Start loads it as the next login.
            string world = System.IO.Path.GetTempFileName();
            using (Host host = StartTests.Start("10001"))
            {
                // pit_rmb 6 records a paid sum, and coupon_changed 1 flags it, so a heartbeat
                // within the 10-second wait syncs it and turns the first-pay button into a claim
                // button.
                Me(host)["pit_rmb"] = 6;
                Me(host)["coupon_changed"] = 1;
                host.Wait(10);
                host.Click(Main + "FunctionPanel/firstPayTriggerButton");
                Assert.Contains(Main + "FirstPayPanel/payButton/Label text=\"领 取\"", host.Dump(""));
                host.Click(Main + "FirstPayPanel/payButton");
                host.Wait(1);
                // The claim adds 50000 gold (88000 to 138000) along with items, and it removes the
                // first-pay trigger.
                Assert.Equal(138000, (int)Me(host)["gold"]);
                Assert.Equal(15, (int)Me(host)["items"]["231004"]);
                Assert.DoesNotContain(Main + "FunctionPanel/firstPayTriggerButton", host.Dump(""));

                // Sending the submit message straight through the game core repeats a claim
                // without the UI, and the server must refuse it with gold unchanged.
                Globe.gameCore.SendMessage("TaskSubmitController");
                host.Wait(1);
                Assert.Contains("UICamera/TipsPanel/Label text=\"奖励已经领取过了\"", host.Dump(""));
                Assert.Equal(138000, (int)Me(host)["gold"]);
                System.IO.File.WriteAllText(world, host.server.world.ToJsonString());
            }
            // Starting from the saved world, the first-pay trigger must not be offered again.
            using (Host host = StartTests.Start("10001", world))
                Assert.DoesNotContain(Main + "FunctionPanel/firstPayTriggerButton", host.Dump(""));
            System.IO.File.Delete(world);
        }

        [Fact]
        public void TheRolePanelRedeemsAnExchangeCodeOnce()
        {
            using (Host host = StartTests.Start("10001"))
            {
                host.Click(Main + "MoneyPanel/roleBaseInfoTrigger");
                host.Wait(1);
                Assert.Contains(Role + "headImageInfo/charName text=\"逍遥子\"", host.Dump(""));
                Assert.Contains(Role + "headImageInfo/charLv text=\"40\"", host.Dump(""));
                // The same code is entered twice: only the first entry redeems 15000 gold (88000 +
                // 15000 = 103000), and the second shows the invalid-or-used tip.
                for (int i = 0; i < 2; i++)
                {
                    host.Click(Role + "exChangeButton");
                    host.Type(Role + "exChangePanel/exChangeNumberInput", "KCZB2026");
                    host.Click(Role + "exChangePanel/exChangeOkButton");
                    host.Wait(1);
                }
                Assert.Equal(88000 + 15000, (int)Me(host)["gold"]);
                Assert.Contains(Main + "MoneyPanel/goldCoinCountLabel text=\"[ffffff]103000[-]\"", host.Dump(""));
                Assert.Contains("UICamera/TipsPanel/Label text=\"兑换码无效或已使用\"", host.Dump(""));
            }
        }
    }
}
