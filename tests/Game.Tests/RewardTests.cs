/*
 * Tests of the bounty list opened from the main screen. OpenRewards starts a session for character
 * 10001 with the reward panel open, and each test then clicks through the panel and checks the
 * server's character JSON against the dumped screen. One test plays a whole bounty fight through
 * to the result screen and back to the list. The other two cover the refresh cool-down and paying
 * coupons to clear it.
 */
using System.Text.Json.Nodes;
using _BaseData;
using Player;
using Xunit;

namespace Game.Tests
{
    public class RewardTests
    {
        const string Main = "UICamera/MainPanel(Clone)/";
        const string Reward = "UICamera/RewardPanel(Clone)/";

        static JsonObject Me(Host host) { return (JsonObject)host.server.world["chars"]["10001"]; }

        /// <summary>
        /// Shared setup that returns a session with the reward panel already open; the caller owns
        /// the returned Host and must dispose it.
        /// </summary>
        static Host OpenRewards()
        {
            Host host = StartTests.Start("10001");
            host.Click(Main + "FunctionPanel/rewardTriggerButton");
            host.Wait(1);
            return host;
        }

        [Fact]
        public void ABountyIsFoughtFromTheListToTheResultScreen()
        {
            using (Host host = OpenRewards())
            {
                // The first bounty's scene id, read from the client's MainPlayer; the list buttons
                // are named "1" followed by this id, as the click below shows.
                int scene = MainPlayer.mainPlayer.rewardMatchId[0];
                // 5/20 is the seeded remaining count over its cap, and one finished fight lowers
                // it to 4/20 at the end of the test.
                Assert.Contains(Reward + "rewardCanUseCount text=\"5/20\"", host.Dump(Reward.TrimEnd('/')));
                // The exp is set just short of what the bounty's grant needs to lift the level-40
                // character to level 41, which the level-up asserts below rely on.
                Me(host)["exp"] = 7990;
                int gold = (int)Me(host)["gold"];

                host.Click(Reward + "1" + scene);
                host.Wait(1);
                Assert.Contains("UICamera/EmBattlePanel(Clone)/petItemList4/petNameList4 text=\"雷鹰\"", host.Dump(""));
                host.Click("UICamera/EmBattlePanel(Clone)/fightButton");
                // Three seconds let the fight panel build, and dummy5 must hold the same pet that
                // formation slot 4 listed.
                host.Wait(3);
                Assert.Contains("UICamera/FightPanel(Clone)/dummy5/PetCard(Clone)/petCardName text=\"[ed3aed]雷鹰[-]\"", host.Dump(""));
                Assert.Contains("audio=battle_", host.Dump("BackGroundAudio"));

                // Thirty more seconds let the fight play out and the account panel open.
                host.Wait(30);
                string account = host.Dump("UICamera/AccountPanel(Clone)");
                // The gold granted is measured on the server, and the account panel must show that
                // same amount.
                int granted = (int)Me(host)["gold"] - gold;
                Assert.True(granted > 0);
                Assert.Contains("goldLabel text=\"[ffffff]+" + granted + "[-]\"", account);
                // The exp shown is (monster_lv + 40) * 10 from the scene's reward config; for
                // example, monster_lv 20 gives (20 + 40) * 10 = 600.
                Assert.Contains("expLabel text=\"[ffffff]+" + (BaseData.dict_SceneInfo_RewardConfig[scene].monster_lv + 40) * 10 + "[-]\"", account);
                Assert.Contains("levelLabel text=\"[ffffff]LV.41[-]\"", account);
                Assert.Contains(Main + "MoneyPanel/goldCoinCountLabel text=\"[ffffff]" + Me(host)["gold"] + "[-]\"", host.Dump(""));
                Assert.Contains(Main + "MoneyPanel/headImageInfo/charLv text=\"41\"", host.Dump(""));
                Assert.Contains("UICamera/CharLevelUp(Clone)", host.Dump(""));

                host.Click("UICamera/AccountPanel(Clone)/returnButton");
                host.Wait(1);
                string list = host.Dump(Reward.TrimEnd('/'));
                Assert.Contains(Reward + "rewardCanUseCount text=\"4/20\"", list);
                // After the fight, the used bounty's button is disabled and the server's
                // reward_count has dropped from 5 to 4.
                Assert.Contains(Reward + "1" + scene + " disabled", list);
                Assert.Equal(4, (int)Me(host)["reward_count"]);
            }
        }

        [Fact]
        public void ARefreshDuringTheCoolDownIsRefused()
        {
            using (Host host = OpenRewards())
            {
                string ids = Me(host)["reward_ids"].ToJsonString();
                // reward_cold_until is a Unix time in seconds, and setting it ten minutes ahead
                // puts the refresh in cool-down on the server.
                Me(host)["reward_cold_until"] = System.DateTimeOffset.Now.ToUnixTimeSeconds() + 600;
                host.Click(Reward + "refreshButton");
                host.Wait(1);
                Assert.Contains("UICamera/TipsPanel/Label text=\"刷新冷却中\"", host.Dump(""));
                // A refused refresh must leave reward_ids unchanged.
                Assert.Equal(ids, Me(host)["reward_ids"].ToJsonString());
            }
        }

        [Fact]
        public void AClearOfTheCoolDownShowsItsPriceThenTakesTheCouponsOrIsRefused()
        {
            using (Host host = OpenRewards())
            {
                // A first refresh succeeds and starts the cool-down, which disables the refresh
                // button.
                host.Click(Reward + "refreshButton");
                host.Wait(1);
                Assert.Contains(Reward + "refreshButton disabled", host.Dump(""));
                // Five coupons are below the 20-coupon clear price, so the first clear is refused
                // and the button stays disabled.
                Me(host)["coupon"] = 5;
                host.Click(Reward + "accelerate");
                Assert.Contains("UICamera/TipsPanel/Label text=\"是否花费20点券清除刷新冷却？\"", host.Dump(""));
                host.Click("UICamera/TipsPanel/OkButton");
                host.Wait(1);
                Assert.Contains("UICamera/TipsPanel/Label text=\"点券不足\"", host.Dump(""));
                Assert.Contains(Reward + "refreshButton disabled", host.Dump(""));
                // Dismissing the refusal tip must not leave a loading panel behind.
                host.Click("UICamera/TipsPanel/OkButton");
                Assert.DoesNotContain("LoadingPanel", host.Dump(""));

                // With 50 coupons the clear succeeds: 50 - 20 = 30 is shown in the money bar, and
                // the refresh button's dump line ends right after its path, so it no longer
                // carries the disabled mark.
                Me(host)["coupon"] = 50;
                host.Click(Reward + "accelerate");
                host.Click("UICamera/TipsPanel/OkButton");
                host.Wait(1);
                Assert.Contains(Reward + "refreshButton\n", host.Dump(""));
                Assert.Contains(Main + "MoneyPanel/couponCountLabel text=\"[ffffff]30[-]\"", host.Dump(""));
            }
        }
    }
}
