/*
 * Drives the union leader's client (10004 of union 501) through the union panels against the
 * host's server. Each test checks two things: the scene paths and texts in Host.Dump, and fields
 * in the server's world JSON. Tests start a host, optionally seed the union's activity node, open
 * the union panel, click through panels by scene path, and wait for replies. Union returns the
 * live world node, so a write through it changes what the server answers next. The characters used
 * are 10004 (铁拳) and 10005 (小雪).
 */
using System.Text.Json.Nodes;
using Player;
using Xunit;

namespace Game.Tests
{
    /// <summary>The union's activities as its leader (10004 of union 501) sets them up, joins them and reads their reports.</summary>
    public class ActivityTests
    {
        /// <summary>
        /// These are the scene path prefixes of the panels the tests click and read.
        /// </summary>
        const string Main = "UICamera/MainPanel(Clone)/";
        const string Mine = "UICamera/MyUnionPanel(Clone)/";
        /// <summary>
        /// The activity manager is nested inside the union panel, so its paths build on Mine.
        /// </summary>
        const string Manager = Mine + "acitveManagerPanel/";
        const string Expedition = "UICamera/ExpeditionPanel(Clone)/";
        const string Build = "UICamera/UnionBuildPanel(Clone)/";
        /// <summary>
        /// Ends in text= so that a quoted message can be appended to match the tip label's whole
        /// line.
        /// </summary>
        const string Tips = "UICamera/TipsPanel/Label text=";

        /// <summary>
        /// The cast throws if union 501's node is not an object.
        /// </summary>
        static JsonObject Union(Host host) { return (JsonObject)host.server.world["unions"]["501"]; }

        /// <summary>The leader's game with the union's activity (if any) set in the world, its union panel open.</summary>
        static Host OpenUnion(JsonObject activity = null)
        {
            // When no activity is passed, the world's activity is left as it is.
            Host host = StartTests.Start("10004");
            // Written before the panel opens, so the panel's first request already sees the seeded
            // activity.
            if (activity != null) Union(host)["activity"] = activity;
            host.Click(Main + "FunctionPanel/unionTriggerButton");
            // Gives the union request time to be answered before the caller reads the scene.
            host.Wait(1);
            return host;
        }

        /// <summary>
        /// Builds an expedition node with id 12, type 1000, the given end, and the joined ids in
        /// order. For example, Activity(0, 10004, 10005) gives joined [10004, 10005]. A large end
        /// keeps the activity running, and 0 makes it ended.
        /// </summary>
        static JsonObject Activity(long end, params int[] joined)
        {
            JsonArray chars = new JsonArray();
            foreach (int id in joined) chars.Add(id);
            return new JsonObject { ["id"] = 12, ["type"] = 1000, ["end"] = end, ["joined"] = chars };
        }

        [Fact]
        public void TheBossTheBaseAndTheEnemyUnionAreSavedAndReadBackByTheActivityManager()
        {
            using (Host host = StartTests.Start("10004"))
            {
                // Seeded so that the manager's first read shows a known boss before any choice is
                // made.
                Union(host)["monster_id"] = 6007;
                host.Click(Main + "FunctionPanel/unionTriggerButton");
                host.Wait(1);
                host.Click(Mine + "mainUninonActivityManagerButton");
                Assert.Contains(Manager + "12/logName text=\"[fffa7c]公会远征 : [-][00ffff]据点守卫[-]\"", host.Dump(""));

                host.Click(Manager + "1000");
                // Picking a boss also closes the select panel, as the DoesNotContain below
                // asserts.
                host.Click("UICamera/ExpeditionSelectBossPanel(Clone)/6006");
                host.Wait(1);
                host.Click(Manager + "2000");
                // The base is picked in two clicks, a group and then an item, which stores base_id
                // 2.
                host.Click("UICamera/BaseWarSelectPanel(Clone)/2/2");
                host.Click("UICamera/BaseWarSelectPanel(Clone)/selectBaseWarPanel/2");
                host.Wait(1);
                host.Click(Manager + "3000");
                host.Wait(1);
                // Picking union 502 stores its name, 凤鸣, as battle_union.
                host.Click(Mine + "unionBattleSettingPanel/502");
                host.Wait(1);

                Assert.Equal(6006, (int)Union(host)["monster_id"]);
                Assert.Equal(2, (int)Union(host)["base_id"]);
                Assert.Equal("凤鸣", (string)Union(host)["battle_union"]);
                string dump = host.Dump("");
                Assert.Contains(Manager + "12/logName text=\"[fffa7c]公会远征 : [-][00ffff]冰霜巨龙[-]\"", dump);
                Assert.Contains(Manager + "13/logName text=\"[fffa7c]据点争夺 : [-][00ffff]西方据点[-]\"", dump);
                Assert.Contains(Manager + "19/logName text=\"[fffa7c]公会战 : [-][00ffff]凤鸣[-]\"", dump);
                Assert.DoesNotContain("UICamera/ExpeditionSelectBossPanel(Clone)", dump);

                // A third union is cloned from 502 under key 503 with a new name. Reopening the
                // battle setting must list it, so the list is read from the world at each open.
                JsonNode other = host.server.world["unions"]["502"].DeepClone();
                other["name"] = "青龙";
                host.server.world["unions"]["503"] = other;
                host.Click(Manager + "3000");
                host.Wait(1);
                Assert.Contains(Mine + "unionBattleSettingPanel/503/unionBattleUnionNameList1 text=\"青龙\"", host.Dump(""));
            }
        }

        [Fact]
        public void JoiningAndCancellingTheRunningExpeditionAddsAndRemovesTheCharacterAndASecondJoinIsRefused()
        {
            // Only 10005 has joined, and the large end keeps the expedition running.
            using (Host host = OpenUnion(Activity(4102444800, 10005)))
            {
                host.Click(Mine + "mainLogItemPanel/0100012/logButton");
                host.Wait(1);
                Assert.Contains(Expedition + "charItemPanel/0/charName text=\"小雪\"", host.Dump(""));

                // noJoin is the join button while the leader is out; once joined, the view shows
                // haveJoin labelled 取消参战.
                host.Click(Expedition + "noJoin");
                host.Wait(1);
                // A join appends, so 10004 comes after the already joined 10005.
                Assert.Equal(new[] { 10005, 10004 }, Union(host)["activity"]["joined"].AsArray().GetValues<int>());
                Assert.Contains(Expedition + "charItemPanel/instanceObj(Clone)/charName text=\"铁拳\"", host.Dump(""));
                Assert.Contains(Expedition + "haveJoin/Label text=\"取消参战\"", host.Dump(""));

                // The join message goes straight to the game core because the join button is gone.
                // The repeat is refused with a tip, and joined stays at two.
                Globe.gameCore.SendMessage("JoinExpeditionController");
                host.Wait(1);
                Assert.Contains(Tips + "\"已经参加过了\"", host.Dump(""));
                Assert.Equal(2, Union(host)["activity"]["joined"].AsArray().Count);

                // Cancelling removes only the leader, which leaves [10005] and drops 铁拳 from the
                // character list.
                host.Click(Expedition + "haveJoin");
                host.Wait(1);
                Assert.Equal(new[] { 10005 }, Union(host)["activity"]["joined"].AsArray().GetValues<int>());
                Assert.DoesNotContain("铁拳", host.Dump(Expedition + "charItemPanel"));

                // Ending the activity and reopening the panel must drop the running entry and its
                // join button.
                Union(host)["activity"]["end"] = 0L;
                host.Click(Mine + "closeButton");
                host.Click(Main + "FunctionPanel/unionTriggerButton");
                host.Wait(1);
                Assert.DoesNotContain(Mine + "mainLogItemPanel/0100012/logButton", host.Dump(""));
            }
        }

        [Fact]
        public void AnEndedExpeditionAnswersAReportThatTheExpeditionViewPlaysToItsEndAndMailsTheRewards()
        {
            // Both characters have joined and the end is 0, so opening the panel settles the
            // expedition before the asserts run.
            using (Host host = OpenUnion(Activity(0, 10004, 10005)))
            {
                JsonObject leader = (JsonObject)host.server.world["chars"]["10004"];
                // Settling clears the activity and leaves a report with is_win 1.
                Assert.Null(Union(host)["activity"]);
                Assert.Equal(1, (int)Union(host)["report"]["is_win"]);
                // The leader gains 5000 gold on top of 50000, and one item 231002. The reward mail
                // is first in the mailbox.
                Assert.Equal(50000 + 5000, (int)leader["gold"]);
                Assert.Equal(1, (int)leader["items"]["231002"]);
                Assert.Equal("公会活动胜利奖励", (string)leader["mail"][0]["title"]);
                // The ended expedition is listed under 112 with the finished text.
                Assert.Contains(Mine + "mainLogItemPanel/112/logDescribe text=\"[67350b]活动已结束，恭喜公会取得胜利！[-]\"", host.Dump(""));

                // The report lists 小雪 (10005) second, which matches the join order.
                host.Click(Mine + "mainLogItemPanel/112/12");
                host.Wait(1);
                Assert.Contains(Expedition + "charItemPanel/1/charName text=\"小雪\"", host.Dump(""));
                // Playing the report: at 2.5 s the button is still disabled and no haveDie is
                // shown. Two seconds later playback has ended, the button is enabled again, and
                // the death mark and reward label show.
                host.Click(Expedition + "12");
                host.Wait(2.5f);
                Assert.Contains(Expedition + "12 disabled", host.Dump(""));
                Assert.DoesNotContain(Expedition + "haveDie", host.Dump(""));
                host.Wait(2);
                string dump = host.Dump("");
                Assert.DoesNotContain(Expedition + "12 disabled", dump);
                Assert.Contains(Expedition + "haveDie", dump);
                Assert.Contains(Expedition + "canGetOrMustGetLabel text=\"获得奖励 :\"", dump);
            }
        }

        [Fact]
        public void ASettledUnionBattleIsInBothUnionsRecords()
        {
            // A union battle reuses the builder with id 19 and type 3000; it is ended and both
            // characters have joined.
            JsonObject battle = Activity(0, 10004, 10005);
            battle["id"] = 19;
            battle["type"] = 3000;
            using (Host host = StartTests.Start("10004"))
            {
                // The opponent is named by union name, here union 502's.
                Union(host)["battle_union"] = "凤鸣";
                Union(host)["activity"] = battle;
                host.Click(Main + "FunctionPanel/unionTriggerButton");
                host.Wait(1);
                host.Click(Mine + "mainUninonActivityRecordButton");
                host.Wait(1);
                // The leader's records show one win against 凤鸣 with 10000 gold.
                string records = host.Dump(Mine + "recordPanel");
                Assert.Contains("recordUnionAttackSucceed text=\"[00ff00]胜[-]1\"", records);
                Assert.Contains("recordItemPanel/1/unionName text=\"凤鸣\"", records);
                Assert.Contains("recordItemPanel/1/getGoldCount text=\"10000\"", records);
                // Union 502 gets its own record of the same battle: attack 0, result 0, gold
                // 10000, with 龙腾 as the other union.
                JsonNode defence = host.server.world["unions"]["502"]["records"][0];
                Assert.Equal(new[] { 0, 0, 10000 }, new[] { (int)defence["attack"], (int)defence["result"], (int)defence["gold"] });
                Assert.Equal("龙腾", (string)defence["union"]);
            }
        }

        [Fact]
        public void AJoinAfterTheEndIsRefusedAndLeftOutOfTheReport()
        {
            // The view is opened while the expedition runs, and then the end is set to 0 behind
            // it, so the join click arrives after the end.
            using (Host host = OpenUnion(Activity(4102444800, 10005)))
            {
                host.Click(Mine + "mainLogItemPanel/0100012/logButton");
                host.Wait(1);
                Union(host)["activity"]["end"] = 0L;
                host.Click(Expedition + "noJoin");
                host.Wait(1);
                // The late join is refused with a tip, and the report lists only 10005.
                Assert.Contains(Tips + "\"活动尚未开启\"", host.Dump(""));
                Assert.Single(Union(host)["report"]["chars"].AsArray());
            }
        }

        [Fact]
        public void ABuildingIsDefendedOnceAndASecondTimeRefused()
        {
            // No activity is seeded, because this test only covers union buildings.
            using (Host host = OpenUnion())
            {
                host.Click(Mine + "mainUnionPoint");
                host.Wait(1);
                // Building 341004 starts with guard power +200(+0).
                host.Click(Build + "341004");
                host.Wait(1);
                Assert.Contains(Build + "buildPanel/tacticalLabel text=\"守卫战力 : +200(+0)\"", host.Dump(""));

                // Defending puts the leader's power, 3100 here, in the bracket and disables the
                // button.
                host.Click(Build + "buildPanel/defendButton");
                host.Wait(1);
                Assert.Contains(Build + "buildPanel/tacticalLabel text=\"守卫战力 : +200(+3100)\"", host.Dump(""));
                Assert.Contains(Build + "buildPanel/defendButton disabled", host.Dump(""));

                // The message is sent directly to get past the disabled button. The repeat is
                // refused, and the building still lists one defender.
                Globe.gameCore.SendMessage("DefenderBuildingController");
                host.Wait(1);
                Assert.Contains(Tips + "\"已经参加过了\"", host.Dump(""));
                Assert.Single(Union(host)["buildings"]["341004"].AsArray());
            }
        }
    }
}
