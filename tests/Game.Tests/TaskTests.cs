/*
 * Tests of tasks, the daily activity list, sign-in, mail and festival rewards, each run in a fresh
 * session for character 10001. One test instead starts from an edited copy of the default world.
 * Claims go through panel clicks, and repeat claims are sent straight through
 * Globe.gameCore.SendMessage to check that the server refuses them and leaves balances unchanged.
 * One test borrows AdventureTests.Fight to play a fight between two reads of the activity list.
 */
using System.IO;
using System.Text.Json.Nodes;
using Player;
using Xunit;

namespace Game.Tests
{
    public class TaskTests
    {
        const string Main = "UICamera/MainPanel(Clone)/";
        const string Festival = "UICamera/FestivalActivityPanel(Clone)/contentPanel/";
        const string Active = "UICamera/AcitvePanel(Clone)/contentPanel/";

        static JsonObject Me(Host host) { return (JsonObject)host.server.world["chars"]["10001"]; }

        [Fact]
        public void AFinishedTaskIsClaimedOnceAndASecondClaimIsRefused()
        {
            using (Host host = StartTests.Start("10001"))
            {
                host.Click(Main + "MoneyPanel/RightFunction/taskTriggerButton");
                host.Wait(1);
                // Claiming task 3101 adds 1000 gold (88000 to 89000) and 10 coupons (520 to 530),
                // and brings item 231001 to 13. It also removes the row and shows task 3102 next.
                host.Click("UICamera/TaskPanel(Clone)/contentPanel/3101/3101");
                host.Wait(1);
                string screen = host.Dump("");
                Assert.Contains(Main + "MoneyPanel/goldCoinCountLabel text=\"[ffffff]89000[-]\"", screen);
                Assert.Contains(Main + "MoneyPanel/couponCountLabel text=\"[ffffff]530[-]\"", screen);
                Assert.Equal(13, (int)Me(host)["items"]["231001"]);
                Assert.DoesNotContain("contentPanel/3101", screen);
                Assert.Contains("UICamera/TaskPanel(Clone)/contentPanel/3102/taskName text=\"宠物收集\"", screen);

                // Sending the submit message again repeats the claim, and the server refuses it
                // with gold staying at 89000.
                Globe.gameCore.SendMessage("TaskSubmitController");
                host.Wait(1);
                Assert.Contains("UICamera/TipsPanel/Label text=\"奖励已经领取过了\"", host.Dump(""));
                Assert.Equal(89000, (int)Me(host)["gold"]);
            }
        }

        [Fact]
        public void TheActiveListOpenedAfterTheTaskListShowsTheCountOfAFightBetween()
        {
            using (Host host = StartTests.Start("10001"))
            {
                // The activity list is reached by way of the task list, in this order, both before
                // and after the fight.
                host.Click(Main + "MoneyPanel/RightFunction/taskTriggerButton");
                host.Wait(1);
                host.Click(Main + "MoneyPanel/RightFunction/acitveTriggerButton");
                host.Wait(1);
                // Activity 3111 counts fights toward a goal of 3: it reads 0/3 before the
                // adventure fight and 1/3 after it.
                Assert.Contains(Active + "3111/conditionCount text=\"0/3\"", host.Dump(""));
                host.Click(Main + "FunctionPanel/adventureTriggerButton");
                host.Wait(1);
                host.Click("UICamera/AdventurePanel(Clone)/1102");
                host.Wait(1);
                host.Click("UICamera/AdventureDesPanel(Clone)/goButton");
                host.Wait(1);
                AdventureTests.Fight(host);

                host.Click(Main + "MoneyPanel/RightFunction/taskTriggerButton");
                host.Wait(1);
                host.Click(Main + "MoneyPanel/RightFunction/acitveTriggerButton");
                host.Wait(1);
                Assert.Contains(Active + "3111/conditionCount text=\"1/3\"", host.Dump(""));
            }
        }

        [Fact]
        public void AfterTheDailyRefreshAClaimedActiveTaskIsBackAtZero()
        {
            string world = Path.GetTempFileName();
            // A copy of the default world is edited before login: 3111 is marked done and
            // task_counts key "5" holds 3. It is then saved to a temporary file that Start loads.
            JsonObject seed = (JsonObject)JsonNode.Parse(File.ReadAllText(GameServer.Server.DefaultWorld));
            seed["chars"]["10001"]["tasks_done"] = new JsonArray(3111);
            seed["chars"]["10001"]["task_counts"] = new JsonObject { ["5"] = 3 };
            File.WriteAllText(world, seed.ToJsonString());
            using (Host host = StartTests.Start("10001", world))
            {
                host.Click(Main + "MoneyPanel/RightFunction/acitveTriggerButton");
                host.Wait(1);
                // The daily refresh at login must bring the claimed row back to 0/3.
                Assert.Contains(Active + "3111/conditionCount text=\"0/3\"", host.Dump(""));
            }
            File.Delete(world);
        }

        [Fact]
        public void SigningInTwiceOnOneDayGrantsOnce()
        {
            using (Host host = StartTests.Start("10001"))
            {
                // The sign button carries a hint effect while today is still unsigned.
                Assert.Contains(Main + "FunctionPanel/signTriggerButton/tishitx(Clone)", host.Dump(""));
                host.Click(Main + "FunctionPanel/signTriggerButton");
                host.Wait(1);
                string screen = host.Dump("");
                // Signing marks day 4 but not day 5, removes the hint and raises item 231004 to
                // 11.
                Assert.Contains("UICamera/SignPanel(Clone)/contentPanel/4/Sprite_Mark", screen);
                Assert.DoesNotContain("UICamera/SignPanel(Clone)/contentPanel/5/Sprite_Mark", screen);
                Assert.DoesNotContain(Main + "FunctionPanel/signTriggerButton/tishitx(Clone)", screen);
                Assert.Equal(11, (int)Me(host)["items"]["231004"]);

                // A second sign-in sent directly leaves sign_count at 4 and the item count at 11.
                Globe.gameCore.SendMessage("SignOpenController");
                host.Wait(1);
                Assert.Equal(4, (int)Me(host)["sign_count"]);
                Assert.Equal(11, (int)Me(host)["items"]["231004"]);
            }
        }

        [Fact]
        public void OpeningTheMailClearsTheBadgeOnTheNextHeartbeat()
        {
            using (Host host = StartTests.Start("10001"))
            {
                ((JsonArray)Me(host)["mail"]).Add(new JsonObject { ["id"] = 2, ["title"] = "竞技奖励", ["sender"] = "竞技场", ["time"] = "2026-12-10", ["read"] = 0 });
                // Unread mail added on the server lights the badge on the next heartbeat. Opening
                // the mail panel then marks it read, so the heartbeat after that clears the badge.
                host.Wait(10);
                Assert.Contains(Main + "FunctionPanel/emailTriggerButton/isHaveNewEmail", host.Dump(""));
                host.Click(Main + "FunctionPanel/emailTriggerButton");
                host.Wait(1);
                Assert.Contains("UICamera/EmailPanel(Clone)/contentPanel/2/emailName text=\"竞技奖励\"", host.Dump(""));
                host.Wait(10);
                Assert.DoesNotContain(Main + "FunctionPanel/emailTriggerButton/isHaveNewEmail", host.Dump(""));
            }
        }

        [Fact]
        public void AFestivalRowIsClaimedOnceWhenReachedAndRefusedBefore()
        {
            using (Host host = StartTests.Start("10001"))
            {
                host.Click(Main + "FunctionPanel/FestivalActivityButton");
                host.Wait(1);
                // Row 102 has not been reached, so its claim is refused.
                host.Click(Festival + "102/1102");
                host.Wait(1);
                Assert.Contains("UICamera/TipsPanel/Label text=\"任务尚未完成\"", host.Dump(""));

                // Row 101 has been reached, so its claim raises item 231004 to 13 and removes the
                // row.
                host.Click(Festival + "101/1101");
                host.Wait(1);
                Assert.Equal(13, (int)Me(host)["items"]["231004"]);
                Assert.DoesNotContain(Festival + "101", host.Dump(""));
                // A repeat claim sent directly is refused, and the item count stays at 13.
                Globe.gameCore.SendMessage("FestivalActivitySubmitController");
                host.Wait(1);
                Assert.Contains("UICamera/TipsPanel/Label text=\"奖励已经领取过了\"", host.Dump(""));
                Assert.Equal(13, (int)Me(host)["items"]["231004"]);
            }
        }

        [Fact]
        public void TheActivityGuidesRowOpensItsActivity()
        {
            using (Host host = StartTests.Start("10001"))
            {
                host.Click(Main + "FunctionPanel/ActivityGuideButton");
                host.Wait(1);
                Assert.Contains("UICamera/ActivityGuidePanel(Clone)/contentPanel/1001/titleLabel text=\"冒险\"", host.Dump(""));
                // Row 1001's button opens the adventure panel and closes the guide panel.
                host.Click("UICamera/ActivityGuidePanel(Clone)/contentPanel/1001/1001");
                host.Wait(1);
                Assert.Contains("UICamera/AdventurePanel(Clone)/mapName text=\"迷雾大陆\"", host.Dump(""));
                Assert.DoesNotContain("UICamera/ActivityGuidePanel(Clone)", host.Dump(""));
            }
        }
    }
}
