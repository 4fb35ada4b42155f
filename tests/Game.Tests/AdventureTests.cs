/*
 * Plays the adventure map and the section test as character 10001, checking both the screen dump
 * and the character's server record. OpenScene starts the host, opens the map and picks a scene
 * node, which leaves its description panel open. Fight, shared with other test classes, starts the
 * formation's battle, waits for playback to reach the result screen, dumps that screen and closes
 * it. The asserts assume the starting record: 120 stamina, 88000 gold and twelve tickets of item
 * 231001.
 */
using System.Text.Json.Nodes;
using Player;
using Xunit;

namespace Game.Tests
{
    public class AdventureTests
    {
        const string Main = "UICamera/MainPanel(Clone)/";
        const string Map = "UICamera/AdventurePanel(Clone)/";
        const string Des = "UICamera/AdventureDesPanel(Clone)/";
        const string Test = "UICamera/SectionTestPanel(Clone)/";

        /// <summary>
        /// This is the character's live node in the server's world, so edits through it reach the
        /// server.
        /// </summary>
        static JsonObject Me(Host host) { return (JsonObject)host.server.world["chars"]["10001"]; }

        static Host OpenScene(string scene)
        {
            Host host = StartTests.Start("10001");
            host.Click(Main + "FunctionPanel/adventureTriggerButton");
            host.Wait(1);
            host.Click(Map + scene);
            host.Wait(1);
            return host;
        }

        /// <summary>The formation's fight, played to the result screen, then closed.</summary>
        internal static string Fight(Host host)
        {
            host.Click("UICamera/EmBattlePanel(Clone)/fightButton");
            // Sixty seconds of game time so the whole playback finishes before the result screen
            // is read.
            host.Wait(60);
            // The dump is taken before returnButton closes the panel.
            string account = host.Dump("UICamera/AccountPanel(Clone)");
            host.Click("UICamera/AccountPanel(Clone)/returnButton");
            host.Wait(2);
            return account;
        }

        [Fact]
        public void AWinOnTheNewestNodeUnlocksTheNext()
        {
            using (Host host = OpenScene("1102"))
            {
                // 1102 is the newest node, so 1103 stays locked until 1102 is won.
                Assert.Contains(Map + "1103 disabled", host.Dump(""));
                Assert.Contains(Des + "sceneName text=\"[c3f2ff]火焰山谷[-]\"", host.Dump(""));
                host.Click(Des + "goButton");
                host.Wait(1);
                string account = Fight(host);
                // The result screen shows 260 gold for the win.
                Assert.Contains("goldLabel text=\"[ffffff]+260[-]\"", account);
                Assert.Equal(120 - 6 + 1, (int)Me(host)["power"]);  // a minute of stamina grew during the fight
                Assert.Equal(1103, (int)Me(host)["adv_node"]);
                // The newline right after the id asserts that the node's line has no disabled flag
                // now.
                Assert.Contains(Map + "1103\n", host.Dump(""));
            }
        }

        [Fact]
        public void TenSweepsAnswerTenResultsAndTakeTenTickets()
        {
            using (Host host = OpenScene("1101"))
            {
                // Ten sweeps in one click give ten result rows, the last labelled 第10战. They take
                // ten tickets, leaving two of twelve. They add 2000 gold, 88000 to 90000, which
                // the money panel shows too.
                host.Click(Des + "sweepingBattleTenCountButton");
                host.Wait(1);
                string screen = host.Dump("");
                Assert.Contains(Des + "SweepingbattleAccountPanel/SweepingList9/battleCountLabel text=\"第10战\"", screen);
                Assert.Contains(Des + "sweepingCouponCountLabel text=\"2\"", screen);
                Assert.Equal(2, (int)Me(host)["items"]["231001"]);
                Assert.Equal(88000 + 2000, (int)Me(host)["gold"]);
                Assert.Contains(Main + "MoneyPanel/goldCoinCountLabel text=\"[ffffff]90000[-]\"", screen);
            }
        }

        [Fact]
        public void ASweepIsRefusedWithoutTicketsOrBeforeTheSceneIsWon()
        {
            using (Host host = OpenScene("1101"))
            {
                // With no tickets, a sweep of the won scene 1101 is refused with the ticket tip.
                Me(host)["items"]["231001"] = 0;
                host.Click(Des + "sweepingBattleButton");
                host.Wait(1);
                Assert.Contains("UICamera/TipsPanel/Label text=\"扫荡券不足\"", host.Dump(""));

                host.Click(Des + "closeButton");
                // 1102 is not won and tickets are still zero, yet the tip is 尚未通关, so the unwon
                // check is made first.
                host.Click(Map + "1102");
                host.Wait(1);
                host.Click(Des + "sweepingBattleButton");
                host.Wait(1);
                Assert.Contains("UICamera/TipsPanel/Label text=\"尚未通关\"", host.Dump(""));
                // Neither refusal spends stamina.
                Assert.Equal(120, (int)Me(host)["power"]);
            }
        }

        [Fact]
        public void StaminaGrowsOnTheServerOverAWaitAndALevelUpAddsThirty()
        {
            using (Host host = OpenScene("1101"))
            {
                // Ten minutes of waiting add 10 stamina, one point a minute.
                host.Wait(600);
                // Set so that the sweep's experience carries the character to level 41.
                Me(host)["exp"] = 7990;
                host.Click(Des + "sweepingBattleButton");
                host.Wait(1);
                Assert.Equal(41, (int)Me(host)["lv"]);
                // 120 + 10 from the wait − 6 for the sweep + 30 for the level up = 154, shown as
                // 154/600.
                Assert.Equal(120 + 10 - 6 + 30, (int)Me(host)["power"]);
                Assert.Contains(Main + "MoneyPanel/powerCountLabel text=\"[ffffff]154/600[-]\"", host.Dump(""));
                Assert.Contains(Des + "SweepingbattleAccountPanel/SweepingList0/battleCountLabel text=\"第1战\"", host.Dump(""));
            }
        }

        [Fact]
        public void ASectionTestWinMovesTheMarkOnAndItsBoxOpensOnce()
        {
            using (Host host = StartTests.Start("10001"))
            {
                // Pet 4's st_hp of 0 marks it dead in the formation; it still stays at 0 after the
                // win.
                Me(host)["pets"]["4"]["st_hp"] = 0;
                host.Click(Main + "FunctionPanel/blastQuestRelatedTriggerButton");
                host.Wait(1);
                // 501012 stays locked until 501011 is won.
                Assert.Contains(Test + "501012 disabled", host.Dump(""));
                host.Click(Test + "501011");
                host.Click(Test + "monsterPanel/goBattleButton");
                host.Wait(1);
                Assert.Contains("UICamera/EmBattlePanel(Clone)/petItemList1/haveDieMark", host.Dump(""));
                Fight(host);
                Assert.Equal(501012, (int)Me(host)["st_mark"]);
                Assert.Equal(35, (int)Me(host)["pets"]["4"]["lv"]);
                Assert.Equal(0, (int)Me(host)["pets"]["4"]["st_hp"]);
                Assert.Contains(Test + "501012\n", host.Dump(""));

                // Box 0 grants 5 of item 201001. Sending the open message again gives a tip and
                // adds nothing.
                host.Click(Test + "0");
                host.Wait(1);
                Assert.Contains(Test + "boxResultPanel/boxItemQuality0/boxItemIcon0 sprite=i201001", host.Dump(""));
                Assert.Equal(5, (int)Me(host)["items"]["201001"]);
                Globe.gameCore.SendMessage("SenctionTestBoxOpenController");
                host.Wait(1);
                Assert.Contains("UICamera/TipsPanel/Label text=\"宝箱已经打开过了\"", host.Dump(""));
                Assert.Equal(5, (int)Me(host)["items"]["201001"]);
            }
        }
    }
}
