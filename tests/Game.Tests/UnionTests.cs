/*
 * Drives the union screens end to end through a started Host, clicking UI paths, waiting, then
 * checking both the rendered dump and the server's JSON world. Some tests run in two sessions: the
 * first saves the world to a temp file, and the second starts from that file as a different
 * account. This lets one character's action be seen by another. The helpers read characters and
 * union 501 straight from host.server.world, so assertions see server state, not just the screen.
 */
using System.IO;
using System.Text.Json.Nodes;
using Player;
using Xunit;

namespace Game.Tests
{
    public class UnionTests
    {
        /// <summary>
        /// Path prefixes for the three panels. Every clicked or asserted path is built by appending
        /// to one of these.
        /// </summary>
        const string Main = "UICamera/MainPanel(Clone)/";
        const string Join = "UICamera/JoinUnionPanel(Clone)/";
        const string Mine = "UICamera/MyUnionPanel(Clone)/";

        /// <summary>
        /// Character ids are keyed as strings in the world JSON, hence the ToString. A missing id
        /// makes the cast throw rather than return null.
        /// </summary>
        static JsonObject Char(Host host, int id) { return (JsonObject)host.server.world["chars"][id.ToString()]; }
        /// <summary>
        /// Every test works on union 501, so this helper is fixed to that key.
        /// </summary>
        static JsonObject Union(Host host) { return (JsonObject)host.server.world["unions"]["501"]; }

        /// <summary>
        /// Starts the session and presses the union trigger. The panel that opens depends on the
        /// account's state: the join panel for outsiders, the own-union panel for members.
        /// </summary>
        static Host OpenUnion(string account, string worldFile = null)
        {
            Host host = StartTests.Start(account, worldFile);
            host.Click(Main + "FunctionPanel/unionTriggerButton");
            host.Wait(1);
            return host;
        }

        [Fact]
        public void ApplyingThenTheLeaderAllowingMakesAMember()
        {
            // The temp file carries the world between the two sessions and is deleted only after
            // both have closed.
            string world = Path.GetTempFileName();
            using (Host host = OpenUnion("10001"))
            {
                host.Click(Join + "contentPanel/501/501");
                host.Wait(1);
                Assert.Contains(Join + "contentPanel/501/501/Label text=\"撤销申请\"", host.Dump(""));
                Assert.Contains(10001, Union(host)["applicants"].AsArray().GetValues<int>());
                // Saved inside the first using block, while the host and its world still exist, so
                // the applicant list persists into the next session.
                File.WriteAllText(world, host.server.world.ToJsonString());
            }
            // Account 10004 acts as leader here. It opens its own-union panel and approves the
            // pending applicant from the check list.
            using (Host host = OpenUnion("10004", world))
            {
                host.Click(Mine + "mainUnionMember");
                host.Click(Mine + "mainUnionCheckButton");
                host.Wait(1);
                host.Click(Mine + "joinCheckPanel/checkMemberItemPanel/10001/10001");
                host.Wait(1);
                // Approval must update both sides: the character's union_id and a new member entry
                // in the union. The new entry is created with limit 4.
                Assert.Equal(501, (int)Char(host, 10001)["union_id"]);
                Assert.Equal(4, (int)Union(host)["members"]["10001"]["limit"]);
                Assert.Contains(Mine + "mainMemberItemPanel/510001/name text=\"逍遥子\"", host.Dump(""));
            }
            File.Delete(world);
        }

        [Fact]
        public void ADonationRaisesTheBuildPointsAndTheMembersDonationAndTheDaysGoldIsTakenOnce()
        {
            using (Host host = OpenUnion("10004"))
            {
                host.Click(Mine + "mainUnionDonation");
                host.Wait(1);
                host.Click(Mine + "donatePanel/1");
                host.Wait(1);
                Assert.Equal(210, (int)Union(host)["build"]);
                Assert.Equal(810, (int)Union(host)["members"]["10004"]["donate"]);
                Assert.Equal(4, (int)Char(host, 10004)["items"]["101001"]);
                Assert.Contains(Mine + "donatePanel/donateUnionBuild text=\"210\"", host.Dump(""));

                // Gold is read before claiming so the check is relative to whatever gold the
                // seeded world starts with.
                int gold = (int)Char(host, 10004)["gold"];
                host.Click(Mine + "mainGetGoldButton");
                host.Wait(1);
                host.Click(Mine + "getGameObj/getButton");
                host.Wait(1);
                Assert.Equal(gold + 1000, (int)Char(host, 10004)["gold"]);
                // Sends the controller message directly, without the UI, to prove the second claim
                // on the same day is refused and gold stays at gold + 1000.
                Globe.gameCore.SendMessage("GetUnionGoldController");
                host.Wait(1);
                Assert.Contains("UICamera/TipsPanel/Label text=\"奖励已经领取过了\"", host.Dump(""));
                Assert.Equal(gold + 1000, (int)Char(host, 10004)["gold"]);
            }
        }

        [Fact]
        public void AMemberWithoutRightsIsRefusedTheNoticeAndQuittingLeavesTheUnion()
        {
            string world = Path.GetTempFileName();
            using (Host host = StartTests.Start("10001"))
            {
                // Makes 10001 a member by editing the world in a first session, on both the
                // character and the union, then saving. The membership only takes effect in the
                // second session started from that file.
                Char(host, 10001)["union_id"] = 501;
                Union(host)["members"]["10001"] = new JsonObject { ["limit"] = 4, ["donate"] = 0, ["all_donate"] = 0, ["points"] = 0 };
                File.WriteAllText(world, host.server.world.ToJsonString());
            }
            using (Host host = OpenUnion("10001", world))
            {
                Assert.DoesNotContain(Mine + "mainChangeNoticeOk", host.Dump(""));
                // Sets the pending notice, then calls the controller directly. The notice button
                // is absent for this member, so the UI path cannot reach it.
                MainPlayer.mainPlayer.unionNewNotice = "改了";
                Globe.gameCore.SendMessage("ChangeUnionNoticeController");
                host.Wait(1);
                Assert.Contains("UICamera/TipsPanel/Label text=\"没有权限\"", host.Dump(""));
                Assert.Equal("欢迎加入龙腾公会！", (string)Union(host)["notice"]);

                host.Click(Mine + "mainUnionMember");
                host.Click(Mine + "mainUnionQuitUnionButton");
                host.Wait(1);
                Assert.Equal(0, (int)Char(host, 10001)["union_id"]);
                Assert.Null(Union(host)["members"]["10001"]);
                host.Click(Main + "FunctionPanel/unionTriggerButton");
                host.Wait(1);
                Assert.Contains(Join + "contentPanel/501", host.Dump(""));
            }
            File.Delete(world);
        }

        [Fact]
        public void DissolvingRemovesTheUnionForItsMembers()
        {
            using (Host host = OpenUnion("10004"))
            {
                // Gives the union a base before dissolving so the test can check that the base
                // owner entry is cleared too.
                host.server.world["base_owners"] = new JsonObject { ["1"] = "501" };
                host.Click(Mine + "mainUnionMember");
                Assert.DoesNotContain(Mine + "mainUnionQuitUnionButton", host.Dump(""));
                host.Click(Mine + "mainUnionDissolveUnionButton");
                Assert.Contains("UICamera/TipsPanel/Label text=\"确定解散公会吗？\"", host.Dump(""));
                host.Click("UICamera/TipsPanel/OkButton");
                host.Wait(1);
                Assert.Null(host.server.world["unions"]["501"]);
                // Checks that the dissolve reaches other characters' records, not just the
                // leader's: member 10005 loses its union_id, and applicant 10006 loses
                // apply_union.
                Assert.Equal(0, (int)Char(host, 10005)["union_id"]);
                Assert.Contains(Join + "contentPanel/502", host.Dump(""));
                Assert.DoesNotContain(Join + "contentPanel/501", host.Dump(""));
                Assert.DoesNotContain(Mine, host.Dump(""));
                Assert.Null(host.server.world["base_owners"]["1"]);
                Assert.Null(Char(host, 10006)["apply_union"]);
                host.Click(Join + "closeButton");
                host.Click(Main + "FunctionPanel/unionTriggerButton");
                host.Wait(1);
                Assert.Contains(Join + "contentPanel/502", host.Dump(""));
            }
        }

        [Fact]
        public void TheLeaderStaysWhileOthersRemainAndHandingOverTheLeadershipSwapsTheJobs()
        {
            using (Host host = OpenUnion("10004"))
            {
                // The leader's quit is refused while other members remain, so the test hands over
                // leadership instead.
                Globe.gameCore.SendMessage("QuitUnionController");
                host.Wait(1);
                Assert.Contains("UICamera/TipsPanel/Label text=\"会长不能退出公会\"", host.Dump(""));

                host.Click(Mine + "mainUnionMember");
                host.Click(Mine + "mainMemberItemPanel/410005");
                // Choosing the leader job from the popup list on member 10005 triggers a
                // confirmation. Only OK applies the swap.
                host.Type(Mine + "managerItem/managerItemPopupList", "会长");
                Assert.Contains("UICamera/TipsPanel/Label text=\"确定将会长转让给小雪吗？\"", host.Dump(""));
                host.Click("UICamera/TipsPanel/OkButton");
                host.Wait(1);
                // The swap exchanges limits: the new leader gets 1 and the old leader drops to 4.
                // The old leader can then quit but no longer dissolve.
                Assert.Equal(1, (int)Union(host)["members"]["10005"]["limit"]);
                Assert.Equal(4, (int)Union(host)["members"]["10004"]["limit"]);
                Assert.Contains(Mine + "mainMemberItemPanel/110005/name text=\"小雪\"", host.Dump(""));
                Assert.Contains(Mine + "mainMemberItemPanel/410004/name text=\"铁拳\"", host.Dump(""));
                Assert.Contains(Mine + "mainUnionQuitUnionButton", host.Dump(""));
                Assert.DoesNotContain(Mine + "mainUnionDissolveUnionButton", host.Dump(""));
            }
        }
    }
}
