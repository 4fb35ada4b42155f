using System.IO;
using System.Text.Json.Nodes;
using Player;
using Xunit;

namespace Game.Tests
{
    public class DiggingsTests
    {
        const string Main = "UICamera/MainPanel(Clone)/";
        const string Mine = "UICamera/DiggingsPanel(Clone)/";

        /// <summary>
        /// The server's record for any character, by id.
        /// </summary>
        static JsonObject Char(Host host, int id) { return (JsonObject)host.server.world["chars"][id.ToString()]; }

        static Host OpenDiggings(string account, string worldFile = null)
        {
            Host host = StartTests.Start(account, worldFile);
            host.Click(Main + "FunctionPanel/diggingsTriggerButton");
            host.Wait(1);
            return host;
        }

        [Fact]
        public void AMineStartedIsCollectedLaterByTheServersClockAndASecondStartIsRefused()
        {
            using (Host host = OpenDiggings("10001"))
            {
                host.Click(Mine + "mineOrPlunderPanel/mineButton");
                host.Click(Mine + "selectDiggingstypePanel/goldMineButton");
                host.Click(Mine + "selectDiggingsSizePanel/mediumMineButton");
                host.Wait(1);
                Assert.Contains(Mine + "myMinePanel/myMineInfoPanel/diggingsSizeLabel text=\"中型金矿\"", host.Dump(""));
                // Sent straight to the controller while a mine is running, so the server must
                // refuse it.
                Globe.gameCore.SendMessage("StartMineDiggingsController");
                host.Wait(1);
                Assert.Contains("UICamera/TipsPanel/Label text=\"正在挖矿中\"", host.Dump(""));

                // Moves the start 101 minutes back on the server, so collection goes by the
                // server's clock. The panel is reopened to fetch that state.
                Char(host, 10001)["mine"]["start"] = System.DateTimeOffset.Now.ToUnixTimeSeconds() - 101 * 60;
                host.Click(Mine + "closeButton");
                host.Click(Main + "FunctionPanel/diggingsTriggerButton");
                host.Wait(1);
                host.Click(Mine + "mineOrPlunderPanel/mineButton");
                host.Wait(1);
                // A medium gold mine that has run for this long yields 280000.
                Assert.Contains(Mine + "getPanel/getLabel2 text=\"+280000\"", host.Dump(""));
                host.Click(Mine + "getPanel/getButton");
                host.Wait(1);
                Assert.Equal(88000 + 280000, (int)Char(host, 10001)["gold"]);
                // Collecting removes the mine record.
                Assert.Null(Char(host, 10001)["mine"]);
                Assert.Contains(Main + "MoneyPanel/goldCoinCountLabel text=\"[ffffff]368000[-]\"", host.Dump(""));
            }
        }

        [Fact]
        public void ASearchTakesItsPriceAndFindsTheMinerAndIsRefusedWithoutGold()
        {
            using (Host host = OpenDiggings("10001"))
            {
                host.Click(Mine + "mineOrPlunderPanel/mineOrPlunderPanelScerchButton");
                host.Wait(1);
                // A search costs 10 gold and sets the miner it found as the target.
                Assert.Equal(88000 - 10, (int)Char(host, 10001)["gold"]);
                Assert.Equal(10004, (int)Char(host, 10001)["plunder_target"]);
                Assert.Contains(Mine + "myMinePanel/plunderGoldPanel/plunderGoldCountLabel text=\"56000\"", host.Dump(""));

                // 5 gold is under the 10 price, so the search is refused and the gold stays 5.
                Char(host, 10001)["gold"] = 5;
                host.Click(Mine + "myMinePanel/scerchAgainButton");
                host.Wait(1);
                Assert.Contains("UICamera/TipsPanel/Label text=\"金币不足\"", host.Dump(""));
                Assert.Equal(5, (int)Char(host, 10001)["gold"]);
            }
        }

        [Fact]
        public void AnAttackWithoutACurrentTargetIsRefused()
        {
            using (Host host = OpenDiggings("10001"))
            {
                // A fresh start has no current target, so this refusal leaves the player on the
                // main panel.
                Globe.gameCore.SendMessage("GetPlunderCharDataController");
                host.Wait(1);
                Assert.Contains("UICamera/TipsPanel/Label text=\"没有找到正在挖矿的玩家\"", host.Dump(""));
                Assert.Contains(Main + "MoneyPanel", host.Dump(""));
            }
        }

        [Fact]
        public void APlunderWonMovesGoldFromTheTargetsMineAndShowsInItsDefenceLog()
        {
            // The world file carries the first host's server state to a second host logged in as
            // the target.
            string world = Path.GetTempFileName();
            using (Host host = OpenDiggings("10001"))
            {
                host.Click(Mine + "mineOrPlunderPanel/mineOrPlunderPanelScerchButton");
                host.Wait(1);
                host.Click(Mine + "myMinePanel/plunderGoldPanel/attackButton");
                host.Wait(1);
                Assert.Contains(Mine + "plunderFightPanel/plunderHeadImage/charName text=\"铁拳\"", host.Dump(""));
                host.Click(Mine + "plunderFightPanel/plunderStartButton");
                host.Wait(1);
                host.Click("UICamera/EmBattlePanel(Clone)/fightButton");
                host.Wait(30);
                Assert.Contains("UICamera/PlundSuccess(Clone)/getGold text=\"56000\"", host.Dump(""));
                Assert.Contains("所属公会：龙腾", host.Dump("UICamera/PlundSuccess(Clone)"));
                host.Click("UICamera/PlundSuccess(Clone)/closeButton");
                Assert.DoesNotContain("UICamera/PlundSuccess(Clone)", host.Dump(""));
                // 88000 - 10 for the search + 56000 plundered.
                Assert.Equal(88000 - 10 + 56000, (int)Char(host, 10001)["gold"]);
                // The plundered gold is recorded against the target's mine.
                Assert.Equal(56000, (int)Char(host, 10004)["mine"]["lose"]);
                Assert.Equal(19, (int)Char(host, 10001)["diggings_count"]);
                File.WriteAllText(world, host.server.world.ToJsonString());
            }
            using (Host host = OpenDiggings("10004", world))
            {
                string log = host.Dump(Mine + "recordLogPanel");
                Assert.Contains("attackName text=\"[691001]防守  逍遥子   [-][ff0000]失败[-]\"", log);
                Assert.Contains("todayDefenderFailCountLabel text=\"[ff0000]败[-]1\"", log);
                Assert.Contains("todayDefenderLossGoldLabel text=\"-56000\"", log);
            }
            // Deleted only after both hosts are disposed.
            File.Delete(world);
        }
    }
}
