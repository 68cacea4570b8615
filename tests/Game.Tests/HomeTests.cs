/*
 * Drives the client against the session's game server: each test logs a player in, plays scripted
 * commands through Player.Execute, and lets frames run until a scene loads or a condition holds.
 * It then checks the on-screen texts, the saved config or what the server saw.
 * GameServer.AppSettings and CultureInfo.CurrentCulture are static, so the test that changes them
 * puts them back in finally.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class HomeTests
    {
        [Fact]
        public void EnterHomeShowsThePlayerAndFetchesTheShop()
        {
            // Zero hides the cash-out button, which is checked below; the finally block restores 1
            // because the setting is shared with the other tests.
            GameServer.AppSettings.CashOut = 0;
            // a device whose numbers read 2,5 (the server writes 2.5)
            CultureInfo culture = CultureInfo.CurrentCulture;
            // Under vi-VN the decimal mark is a comma, so a rate parsed or shown with the wrong
            // decimal mark would not come out as +2,5%.
            CultureInfo.CurrentCulture = new CultureInfo("vi-VN");
            try
            {
                using (Session session = new Session())
                {
                    // The app-config reply gets key h set to 2.5, the value the test expects to
                    // see as TxtEventRate.
                    session.Server.HttpHandlers.Register(50, (connection, request) => GameServer.AppSettings.AppConfig().Set("h", "2.5"));
                    GameServer.Account account = session.Server.Accounts.Register("em", "pw");
                    // These values reach the home header as 3 unread messages and money written
                    // with dot separators, 1250000 as 1.250.000.
                    account.Unread = 3;
                    account.Money = 1250000;
                    session.StartAtLogin();
                    Player.Execute("TxtUserName = em");
                    Player.Execute("TxtPass = pw");
                    Player.Execute("LoginScene LoginAction");
                    session.WaitForScene("HomeScene");
                    // The shop list arrives after the scene loads, so the test waits for its three
                    // entries, then runs 0.2 more for the header texts to settle.
                    Assert.True(Player.RunUntil(() => BaseGameController.ListShop.Count == 3, 5));
                    Player.Run(0.2f);

                    Assert.Equal("em", Session.Find<Text>("PlayerName").text);
                    Assert.Equal("1.250.000", Session.Find<Text>("PlayerMoney").text);
                    Assert.Equal("3", Session.Find<Text>("TxtUnReadMsg").text);
                    Assert.Equal(GameServer.AppSettings.HeadLine, Session.Find<Text>("ThongBao").text);
                    Assert.Equal(GameServer.AppSettings.EventMessage, Session.Find<Text>("TxtEventMsg").text);
                    Assert.Equal("+2,5%", Session.Find<Text>("TxtEventRate").text);
                    Assert.False(GameObject.Find("BtnCashOut") != null);
                    // The ping timer must already hold the data it sends.
                    Assert.NotNull(Session.Find<SysazaTimer>("pingServer").dataSend);
                }
            }
            finally
            {
                GameServer.AppSettings.CashOut = 1;
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void SelectAGame()
        {
            using (Session session = new Session())
            {
                session.LogInToHome("gia");
                // Game 9 through SelectGameWin52 only raises the not-yet-available notice. After
                // 0.5 the XITO card's x scale is back at 1, to three decimals.
                Player.Execute("XITO SelectGameWin52 9");
                Assert.Equal("Game đang được phát triển, bạn vui lòng đợi bản cập nhật sau.", Session.TakeNotification());
                Player.Run(0.5f);
                Assert.Equal(1f, GameObject.Find("XITO").transform.localScale.x, 3);

                // SelectGame on the same card opens the room list with game ID 2, while game 18
                // through SelectGameWin52 goes straight to the Tai Xiu scene.
                Player.Execute("XITO SelectGame");
                session.WaitForScene("RoomScene");
                Assert.Equal(2, BaseGameController.appConfig.gameID);

                SceneManager.LoadScene("HomeScene");
                session.WaitForScene("HomeScene");
                Player.Execute("TAIXIU SelectGameWin52 18");
                session.WaitForScene("Tai Xiu");
                Assert.Equal(18, BaseGameController.appConfig.gameID);
            }
        }

        [Fact]
        public void LogOut()
        {
            using (Session session = new Session())
            {
                session.LogInToHome("hoa");
                Assert.True(session.Server.IsOnline("hoa"));
                Player.Execute("HomeScene BackAction");
                // The expected text keeps the double space the game writes; btn1 confirms the
                // logout.
                Assert.Equal("Bạn có muốn đăng xuất  game không?", Session.Find<Text>("PopUp(Clone)/Dialog/contentText").text);
                Player.Execute("click btn1");
                session.WaitForScene("LoginScene");
                // Logging out clears the last login channel to 0, and the server no longer counts
                // the player online.
                Assert.Equal(0, BaseGameController.appConfig.LastChanelLogin);
                Assert.False(session.Server.IsOnline("hoa"));
            }
        }

        [Fact]
        public void SettingsAreSwitchedAndSaved()
        {
            using (Session session = new Session())
            {
                session.LogInToHome("khanh");
                Player.Execute("HomeScene OutGameAction " + (int)GameTagAction.TagSetting);
                // One frame lets the settings popup build before its toggles are read.
                Player.RunFrame();
                Assert.True(Session.Find<Toggle>("_swBgMusic").isOn);
                foreach (string toggle in new[] { "_swBgMusic", "_swSound", "_swVibrate", "_swInvited" })
                {
                    // The Toggle stub has no change event, so after each click the test calls the
                    // popup's OnToggleChange for that toggle itself.
                    Player.Execute("click " + toggle);
                    Player.Execute("PopUpSetting(Clone)/Dialog OnToggleChange " + toggle);
                }
                Assert.False(BaseGameController.MusicBg.activeSelf);

                // Restarting and reading a fresh AppConfig shows that the four switches were
                // saved, not just kept in memory.
                session.Restart();
                BaseGameController.appConfig = new AppConfig();
                BaseGameController.appConfig.GetAppConfig();
                Assert.False(BaseGameController.appConfig.BackGroundSound);
                Assert.False(BaseGameController.appConfig.InGameSound);
                Assert.False(BaseGameController.appConfig.Vibrate);
                Assert.False(BaseGameController.appConfig.Invited);
            }
        }

        [Fact]
        public void HeaderLinks()
        {
            using (Session session = new Session())
            {
                session.LogInToHome("lan");
                Player.Execute("HomeScene HotLineAction");
                Player.Execute("HomeScene OutGameAction " + (int)GameTagAction.TagHelp);
                Player.Execute("HomeScene OutGameAction " + (int)GameTagAction.TagFacebookFanpage);
                Player.Run(1.5f);
                Assert.Contains("OpenURL: tel://" + GameServer.AppSettings.HotLine, session.Output);
                Assert.Contains("OpenURL: " + GameServer.AppSettings.HelpUrl, session.Output);
                Assert.Contains("OpenURL: fb://page/", session.Output);
                Assert.Contains("OpenURL: https://www.facebook.com/cardgamefanpage/", session.Output);
            }
        }

        [Fact]
        public void RejoinTheUnfinishedMatch()
        {
            using (Session session = new Session())
            {
                GameServer.Account account = session.Server.Accounts.Register("minh", "pw");
                // The account is left in match 7 of game 8, so logging in should rejoin it.
                account.UnfinishedMatch = 7;
                account.UnfinishedGame = 8;
                List<GameServer.Request> joins = new List<GameServer.Request>();
                // Handler 59 only records each request and returns null. The lock is there because
                // the handler and the test's polling can run at the same time.
                session.Server.TcpHandlers.Register(59, (connection, request) =>
                {
                    lock (joins)
                    {
                        joins.Add(request);
                    }
                    return null;
                });
                session.StartAtLogin();
                Player.Execute("TxtUserName = minh");
                Player.Execute("TxtPass = pw");
                Player.Execute("LoginScene LoginAction");
                session.WaitForScene("HomeScene");
                Assert.True(Player.RunUntil(() => joins.Count == 1, 5));
                // The join carries the match under key 8 and the game under key a, both as
                // strings, and the client switches to game 8.
                Assert.Equal("7", joins[0].Get("8"));
                Assert.Equal("8", joins[0].Get("a"));
                Assert.Equal(8, BaseGameController.appConfig.gameID);
            }
        }

        // Server notices reach any screen: a message, money added (with the coins), a host callback, the headline
        // and a kick back to the login screen.
        [Fact]
        public void ServerPushes()
        {
            using (Session session = new Session())
            {
                session.LogInToHome("nam");
                Assert.True(session.Server.SendMessage("nam", "Xin chào"));
                Assert.Equal("Xin chào", Session.TakeNotification());

                // The notice gives a balance of 51.000 after 1000 is added, so the player started
                // at 50.000. The coin effect is gone after 1.2.
                Assert.True(session.Server.AddMoney("nam", 1000));
                Assert.Equal("Bạn đã nhận được 1.000 Gold. Số dư hiện tại là 51.000 Gold", Session.TakeNotification());
                Assert.Equal("51.000", Session.Find<Text>("PlayerMoney").text);
                Assert.True(GameObject.Find("PopUpNotification(Clone)/CoinGroup(Clone)") != null);
                Player.Run(1.2f);
                Assert.False(GameObject.Find("PopUpNotification(Clone)/CoinGroup(Clone)") != null);

                Assert.True(session.Server.HostCallback("nam", 500, "Nạp thành công"));
                Assert.Equal("Nạp thành công", Session.TakeNotification());
                // The host callback of 500 raises the balance from 51000 to 51500.
                Assert.Equal(51500, BaseGameController.myPlayer.Money);

                Assert.True(session.Server.SendHeadline("nam", "Tin mới"));
                Assert.True(Player.RunUntil(() => Session.Find<Text>("ThongBao").text == "Tin mới", 5));

                // A kick returns to the login screen and shows the server's reason as a
                // notification.
                Assert.True(session.Server.Kick("nam", "Bị kick"));
                session.WaitForScene("LoginScene");
                Assert.Equal("Bị kick", Session.TakeNotification());
            }
        }
    }
}
