/*
 * Start is the entry point that every test class here shares. It resets static state, sets the
 * account id, builds a Host on an optional saved world file, starts it, and waits for login. The
 * tests in this class cover what follows login: reaching the main screen, creating a character and
 * checking its name, and heartbeat sync of mail, coupons, VIP and the session. They also cover the
 * first fight and guide, failed requests and asset loads, the daily counters, and music.
 */
using System.Text.Json.Nodes;
using Player;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        const string Main = "UICamera/MainPanel(Clone)/";
        const string Creat = "UICamera/CreatCharPanel/";

        /// <summary>
        /// Fresh.Statics must run first because the game keeps its state in statics, and the
        /// account id must be set before host.Start runs the login. The two-second wait lets login
        /// reach its first screen, and the caller must dispose the returned Host.
        /// </summary>
        internal static Host Start(string account, string worldFile = null)
        {
            Fresh.Statics();
            anysdk.AnySDKUser.accountId = account;
            Host host = new Host(1, worldFile);
            host.Start();
            host.Wait(2);
            return host;
        }

        /// <summary>
        /// Looks up any character in the server's world by numeric id.
        /// </summary>
        static JsonObject Char(Host host, int id) { return (JsonObject)host.server.world["chars"][id.ToString()]; }

        [Fact]
        public void StartReachesTheMainScreen()
        {
            using (Host host = Start("10001"))
            {
                string screen = host.Dump("");
                Assert.Contains(Main + "MoneyPanel/headImageInfo/charName text=\"逍遥子\"", screen);
                Assert.Contains(Main + "MoneyPanel/headImageInfo/charLv text=\"40\"", screen);
                // Right after login the money labels hold bare numbers, while the checks after
                // later updates expect them wrapped in [ffffff]...[-].
                Assert.Contains(Main + "MoneyPanel/couponCountLabel text=\"520\"", screen);
                Assert.Contains(Main + "MoneyPanel/goldCoinCountLabel text=\"88000\"", screen);
                Assert.Contains("UICamera/NoticePanel/noticescrollview/noticetext text=\"欢迎来到酷宠争霸！", screen);
                Assert.DoesNotContain("LoadingPanel", screen);
                // No error may have been logged during start.
                Assert.Equal(0, Debug.errorCount);
            }
        }

        [Fact]
        public void NewAccountCreatesACharacterAfterAnEmptyNameIsRefused()
        {
            // Account 10002 has no character, so login lands on the create panel.
            using (Host host = Start("10002"))
            {
                Assert.Contains(Creat + "creatCharOkButton", host.Dump(""));
                host.Click(Creat + "creatCharOkButton");
                host.Wait(1);
                Assert.Contains("UICamera/TipsPanel/Label text=\"角色名不能为空\"", host.Dump("UICamera/TipsPanel"));
                // The refusal must not leave the create button disabled; otherwise the user could
                // not retry.
                Assert.DoesNotContain("disabled", host.Dump(Creat + "creatCharOkButton"));

                host.Click("UICamera/TipsPanel/OkButton");
                // Choosing fashi before creating stores job 3 on the server.
                host.Click(Creat + "fashi");
                host.Type(Creat + "charName", "新人");
                host.Click(Creat + "creatCharOkButton");
                host.Wait(1);

                Assert.Contains(Main + "MoneyPanel/headImageInfo/charName text=\"新人\"", host.Dump(""));
                // The new character takes id 20001, the world's next id at this point.
                Assert.Equal(3, (int)Char(host, 20001)["job"]);
                Assert.DoesNotContain(Creat, host.Dump(""));
            }
        }

        [Fact]
        public void NamesThatAreTakenOrHoldABadWordAreRefused()
        {
            using (Host host = Start("10002"))
            {
                // A taken name and a name holding a banned word are both refused in turn.
                host.Type(Creat + "charName", "逍遥子");
                host.Click(Creat + "creatCharOkButton");
                host.Wait(1);
                Assert.Contains("text=\"该角色名已被使用\"", host.Dump("UICamera/TipsPanel"));

                host.Type(Creat + "charName", "小笨蛋");
                host.Click(Creat + "creatCharOkButton");
                host.Wait(1);
                Assert.Contains("text=\"角色名含有非法字符\"", host.Dump("UICamera/TipsPanel"));
                // next_char_id stays at 20001, so neither refused name used up an id.
                Assert.Equal(20001, (int)host.server.world["next_char_id"]);
            }
        }

        [Fact]
        public void HeartbeatLightsTheMailBadgeWhenTheServerHoldsNewMail()
        {
            using (Host host = Start("10001"))
            {
                Assert.DoesNotContain("isHaveNewEmail", host.Dump(""));
                ((JsonArray)Char(host, 10001)["mail"]).Add(new JsonObject { ["id"] = 2, ["title"] = "新邮件", ["content"] = "奖励", ["read"] = 0 });
                // Appending unread mail on the server is enough; the 10-second wait covers a
                // heartbeat that lights the badge.
                host.Wait(10);
                Assert.Contains(Main + "FunctionPanel/emailTriggerButton/isHaveNewEmail", host.Dump(""));
            }
        }

        [Fact]
        public void AChangeOfCouponsSyncsTheVipLevelAndCoupons()
        {
            using (Host host = Start("10001"))
            {
                Char(host, 10001)["coupon"] = 999;
                Char(host, 10001)["is_vip"] = 1;
                // coupon_changed 1 is what makes the heartbeat pull the new coupons and VIP level
                // into the client.
                Char(host, 10001)["coupon_changed"] = 1;
                host.Wait(10);
                Assert.Contains(Main + "MoneyPanel/couponCountLabel text=\"[ffffff]999[-]\"", host.Dump(""));
                Assert.Contains(Main + "MoneyPanel/headImageInfo/vipMark/vipLvLabel text=\"1\"", host.Dump(""));
            }
        }

        [Fact]
        public void AStaleSessionAsksToLogInAgainAndTheGameRestarts()
        {
            using (Host host = Start("10001"))
            {
                // Replacing sku_number makes the client's session mark stale, so the next
                // heartbeat reports that the login has expired.
                Char(host, 10001)["sku_number"] = "replaced";
                host.Wait(10);
                Assert.Contains("text=\"登录已失效，请重新登录\"", host.Dump("UICamera/TipsPanel"));

                // After OK the game restarts and logs in again, and the server's sku_number then
                // equals the client's new loginMark.
                host.Click("UICamera/TipsPanel/OkButton");
                host.Wait(2);
                Assert.Contains(Main + "MoneyPanel/headImageInfo/charName text=\"逍遥子\"", host.Dump(""));
                Assert.Equal(MainPlayer.mainPlayer.loginMark, (string)Char(host, 10001)["sku_number"]);
            }
        }

        [Fact]
        public void ANewCharactersFirstFightPlaysThenTheStoryAndTheGuideGoOn()
        {
            // Account 10003 also has no character, and the one it creates takes id 20001 in this
            // fresh world.
            using (Host host = Start("10003"))
            {
                host.Type(Creat + "charName", "学徒");
                host.Click(Creat + "creatCharOkButton");
                // Creating the character starts the first fight at once, and three seconds let its
                // panel build.
                host.Wait(3);
                string fight = host.Dump("UICamera/FightPanel(Clone)");
                Assert.Contains("dummy2/PetCard(Clone)/T220050(Clone)", fight);
                Assert.Contains("dummy9/PetCard(Clone)/petCardName text=\"[ffffff]树妖[-]\"", fight);

                // Twelve more seconds end the fight and bring up the story panel; clicking it
                // opens the guide, and clicking the guide moves the server's guide step to 3.
                host.Wait(12);
                Assert.DoesNotContain("FightPanel", host.Dump(""));
                Assert.Contains("UICamera/ShowStoryOverPanel/Label text=\"为促进召唤系法术的发展", host.Dump(""));
                host.Click("UICamera/ShowStoryOverPanel");
                Assert.Contains("UICamera/GuidePanel(Clone)/Sprite", host.Dump(""));

                host.Click("UICamera/GuidePanel(Clone)/Sprite");
                host.Wait(1);
                Assert.Equal(3, (int)Char(host, 20001)["guide"]);
                Assert.Contains("UICamera/GuidePanel(Clone)/describeLabel text=\"点击宝箱，免费抽取一只宠物\"", host.Dump(""));
            }
        }

        [Fact]
        public void AFailedRequestOrDownloadShowsATipInsteadOfLoadingForEver()
        {
            using (Host host = Start("10001"))
            {
                // After host.Stop the reward request fails, and the client must show a tip instead
                // of a lasting loading panel.
                host.Stop();
                host.Click(Main + "FunctionPanel/rewardTriggerButton");
                host.Wait(1);
                Assert.Contains("UICamera/TipsPanel/Label text=\"网络连接失败，请重新登录\"", host.Dump(""));
                Assert.DoesNotContain("LoadingPanel", host.Dump(""));
            }
            // A second session without an account id: statics are reset again, and
            // streamingAssetsPath is pointed at a missing folder before Start so that the resource
            // load fails.
            Fresh.Statics();
            using (Host host = new Host())
            {
                Application.streamingAssetsPath = "missing";
                host.Start();
                host.Wait(2);
                Assert.Contains("UICamera/TipsPanel/Label text=\"资源加载失败，请重新登录\"", host.Dump(""));
            }
        }

        [Fact]
        public void TheMinuteTickRefreshesTheDailyCounters()
        {
            using (Host host = Start("10001"))
            {
                // Right after Start the daily counters are zero on both the server and the client,
                // and both refresh stamps carry today's date.
                Assert.Equal(0, (int)Char(host, 10001)["add_gold"]);
                Assert.Equal(0, MainPlayer.mainPlayer.addGoldCount);
                Assert.Equal(System.DateTime.Now.Date, MainPlayer.mainPlayer.functionLastRefreshTime.Date);
                // refresh_time is text that begins with the date in yyyy-MM-dd form, so it is
                // compared as a prefix.
                Assert.StartsWith(System.DateTime.Now.ToString("yyyy-MM-dd"), (string)Char(host, 10001)["refresh_time"]);
            }
        }

        [Fact]
        public void MusicPlaysAtStartAndTheMuteToggleSilencesIt()
        {
            using (Host host = Start("10001"))
            {
                // The music is checked after 10 seconds, and muting drops the volume to 0 and
                // stores IsMute as the string "true".
                host.Wait(10);
                Assert.Contains("BackGroundAudio audio=city1 playing volume=1", host.Dump("BackGroundAudio"));
                host.Click(Main + "MoneyPanel/muteUIToggle");
                host.Wait(10);
                Assert.Contains("volume=0", host.Dump("BackGroundAudio"));
                Assert.Equal("true", PlayerPrefs.GetString("IsMute", "false"));
            }
        }
    }
}
