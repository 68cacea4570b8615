/*
 * Drives the login scene with Player.Execute commands against a Session that hosts the game server
 * in the same process. It then checks the client state left in BaseGameController and the accounts
 * held by session.Server. Each test opens its own Session in a using block, so server and player
 * state end with the test. "Field = value" commands fill an input field, "Scene Method" commands
 * run a scene action, and WaitForScene runs frames until the named scene is current. Flows guarded
 * by a capcha read the code back from the screen through ShownCapcha and type it in before
 * confirming.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class LoginTests
    {
        [Fact]
        public void LogInWithNameAndPassword()
        {
            using (Session session = new Session())
            {
                // The account is registered on the server before the client starts, so this test
                // goes through the plain name-and-password login rather than registration.
                GameServer.Account account = session.Server.Accounts.Register("an", "secret");
                session.StartAtLogin();
                Player.Execute("TxtUserName = an");
                Player.Execute("TxtPass = secret");
                // LoginAction reads both fields filled above. The Uid check below shows the client
                // took its player from the server's account, not only from the typed name.
                Player.Execute("LoginScene LoginAction");
                session.WaitForScene("HomeScene");
                Assert.Equal(account.Uid, BaseGameController.myPlayer.Uid);
                Assert.Equal("an", BaseGameController.myPlayer.UserName);
                // The saved login channel is expected to be 1 after a name-and-password login.
                Assert.Equal(1, BaseGameController.appConfig.LastChanelLogin);
            }
        }

        [Fact]
        public void RegisterThroughTheCapcha()
        {
            using (Session session = new Session())
            {
                session.StartAtLogin();
                Player.Execute("TxtRegUserName = binh");
                Player.Execute("TxtRegPass = pass1");
                Player.Execute("TxtRegRePass = pass1");
                // RegisterAccountAction alone does not reach the home scene: the shown capcha must
                // be typed and CapChaAction sent before HomeScene appears.
                Player.Execute("LoginScene RegisterAccountAction");
                Player.Execute("TxtCapCha = " + ShownCapcha());
                Player.Execute("LoginScene CapChaAction");
                session.WaitForScene("HomeScene");
                // Registration is confirmed from both sides: the server must hold the account with
                // the typed password, and appConfig must keep the name and password for the next
                // start.
                GameServer.Account account = session.Server.FindAccount("binh");
                Assert.Equal("pass1", account.Password);
                Assert.Equal(account.Uid, BaseGameController.myPlayer.Uid);
                Assert.Equal("binh", BaseGameController.appConfig.SaveUserName);
                Assert.Equal("pass1", BaseGameController.appConfig.SavePass);
            }
        }

        [Fact]
        public void QuickPlayGivesTheDeviceAGuest()
        {
            using (Session session = new Session())
            {
                session.StartAtLogin();
                // Quick play asks for no name. After the capcha the guest account is keyed by
                // SystemInfo.deviceUniqueIdentifier, which is how it is looked up below.
                Player.Execute("LoginScene QuickPlayAction");
                Player.Execute("TxtCapCha = " + ShownCapcha());
                Player.Execute("LoginScene CapChaAction");
                session.WaitForScene("HomeScene");
                GameServer.Account guest = session.Server.Accounts.FindByDevice(SystemInfo.deviceUniqueIdentifier);
                Assert.Equal(guest.Uid, BaseGameController.myPlayer.Uid);
                Assert.StartsWith("Guest", BaseGameController.myPlayer.UserName);
                // FirstAppRunning becoming false shows the client recorded that a first run has
                // taken place.
                Assert.False(BaseGameController.appConfig.FirstAppRunning);
            }
        }

        [Fact]
        public void FacebookLoginGivesTheSameAccountNextTime()
        {
            // FB_USER holds an id and a display name separated by a colon. It is set before the
            // Session is built and cleared in finally, so a failed assert does not leave it set
            // for later tests.
            Environment.SetEnvironmentVariable("FB_USER", "fb42:Lan Nguyen");
            try
            {
                using (Session session = new Session())
                {
                    GameServer.Request login = null;
                    // The server's handler for TCP request 1 is kept and replaced by a wrapper.
                    // The wrapper stores each incoming request in login and then calls the
                    // original, so the reply is unchanged and the test can inspect what the client
                    // sent.
                    Func<GameServer.Connection, GameServer.Request, GameServer.Reply> logIn = session.Server.TcpHandlers.HandlerOf(1);
                    session.Server.TcpHandlers.Register(1, (connection, request) => logIn(connection, login = request));
                    session.StartAtLogin();
                    Player.Execute("LoginScene LoginWithFbAction");
                    session.WaitForScene("HomeScene");
                    int uid = BaseGameController.myPlayer.Uid;
                    Assert.Equal("Lan Nguyen", BaseGameController.myPlayer.UserName);
                    // The "h" field of the captured login request must carry the device
                    // identifier.
                    Assert.Equal(SystemInfo.deviceUniqueIdentifier, login.Get("h"));
                    Assert.Equal(uid, session.Server.Accounts.FindByFacebookId("fb42").Uid);

                    // Restart followed by Player.Start("SplashScene") acts as a fresh launch.
                    // Reaching HomeScene with the same Uid shows the Facebook login is repeated on
                    // its own and maps to the same server account.
                    session.Restart();
                    Player.Start("SplashScene");
                    session.WaitForScene("HomeScene");
                    Assert.Equal(uid, BaseGameController.myPlayer.Uid);
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("FB_USER", null);
            }
        }

        [Fact]
        public void RememberedUserLogsInAtTheNextStart()
        {
            using (Session session = new Session())
            {
                // After a full login, a relaunch from the splash should stop on the login scene
                // with the saved credentials filled in, and then log in without any input.
                session.LogInToHome("chi");

                session.Restart();
                Player.Start("SplashScene");
                Assert.True(Player.RunUntil(() => Player.CurrentScene == "LoginScene", 15));
                // One more frame runs after LoginScene becomes current, so the fields are read
                // only after that frame has run.
                Player.RunFrame();
                Assert.Equal("chi", Session.Find<InputField>("TxtUserName").text);
                Assert.Equal("pw", Session.Find<InputField>("TxtPass").text);
                // No LoginAction is sent here. HomeScene is reached only if the login scene
                // submits the remembered name and password by itself.
                session.WaitForScene("HomeScene");
                Assert.Equal("chi", BaseGameController.myPlayer.UserName);
            }
        }

        [Fact]
        public void PanelsArrowsAndHotLine()
        {
            using (Session session = new Session())
            {
                session.StartAtLogin();
                Animator login = Session.Find<Animator>("Login");
                Animator register = Session.Find<Animator>("Register");
                // ShowRegister and BackViewAction swap the Show flags of the Login and Register
                // animators. A second BackViewAction goes from login back to the main view, whose
                // Toggle flag is then set.
                Player.Execute("LoginScene ShowRegister");
                Assert.True(register.GetBool("Show"));
                Assert.False(login.GetBool("Show"));
                Player.Execute("LoginScene BackViewAction");
                Assert.True(login.GetBool("Show"));
                Assert.False(register.GetBool("Show"));
                Player.Execute("LoginScene BackViewAction");
                Assert.True(Session.Find<Animator>("MainView").GetBool("Toggle"));
                Player.Execute("LoginScene ShowMain");
                Assert.False(login.GetBool("Show"));

                // Before any scroll the left arrow is absent. Scrolling right, running half a
                // second so the scroll can move, then calling CheckScroll should show the left
                // arrow and remove the right one.
                Assert.False(GameObject.Find("ArrowLeft") != null);
                Player.Execute("LoginScene RightBtnScrollAction");
                Player.Run(0.5f);
                Player.Execute("LoginScene CheckScroll");
                Assert.True(GameObject.Find("ArrowLeft") != null);
                Assert.False(GameObject.Find("ArrowRight") != null);

                Player.Execute("LoginScene HotLineAction");
                Assert.Contains("OpenURL: tel://" + GameServer.AppSettings.HotLine, session.Output);
            }
        }

        // Empty fields select the field and send nothing; a mismatched password and a wrong capcha are refused on the
        // client; a wrong password, an unknown user and a taken name are refused with the server's text.
        [Fact]
        public void RefusedLoginsAndRegistrations()
        {
            using (Session session = new Session())
            {
                session.Server.Accounts.Register("dung", "right");
                session.StartAtLogin();
                Player.Execute("LoginScene LoginAction");
                // The selected object's name shows which empty field got focus. popupLoading
                // staying null is how the test sees that no request went out.
                Assert.Equal("TxtUserName", EventSystem.current.currentSelectedGameObject.name);
                Player.Execute("TxtUserName = dung");
                Player.Execute("LoginScene LoginAction");
                Assert.Equal("TxtPass", EventSystem.current.currentSelectedGameObject.name);
                Assert.True(BaseGameController.popupLoading == null);

                Player.Execute("TxtPass = wrong");
                Player.Execute("LoginScene LoginAction");
                // Server refusals are compared with the SessionHandlers constants rather than
                // fixed text, because the client shows the server's own message.
                Assert.Equal(GameServer.SessionHandlers.WrongPassword, Session.TakeNotification());
                Player.Execute("TxtUserName = nobody");
                Player.Execute("LoginScene LoginAction");
                Assert.Equal(GameServer.SessionHandlers.UnknownUser, Session.TakeNotification());

                Player.Execute("TxtRegUserName = dung");
                Player.Execute("TxtRegPass = a");
                Player.Execute("TxtRegRePass = b");
                Player.Execute("LoginScene RegisterAccountAction");
                // The password mismatch is caught before any request, with a fixed message, and
                // focus moves to the re-entry field.
                Assert.Equal("Mật khẩu nhập lại không đúng.", Session.TakeNotification());
                Assert.Equal("TxtRegRePass", EventSystem.current.currentSelectedGameObject.name);

                Player.Execute("TxtRegRePass = a");
                Player.Execute("LoginScene RegisterAccountAction");
                string capcha = ShownCapcha();
                // The wrong code always differs from the shown one: "1111" when the shown code is
                // "0000", and "0000" in every other case.
                Player.Execute("TxtCapCha = " + (capcha == "0000" ? "1111" : "0000"));
                Player.Execute("LoginScene CapChaAction");
                Assert.Equal("Mã nhập không đúng.", Session.TakeNotification());
                Player.Execute("TxtCapCha = " + capcha);
                Player.Execute("LoginScene CapChaAction");
                // Only with the right code does the request reach the server. It refuses because
                // "dung" was registered at the start, so the client stays on LoginScene.
                Assert.Equal(GameServer.SessionHandlers.NameTaken, Session.TakeNotification());
                Assert.Equal("LoginScene", Player.CurrentScene);
            }
        }

        // The code that LblCapCha shows once the server has answered request 98.
        private static string ShownCapcha()
        {
            // Runs frames until the label holds four digits, with 5 passed as RunUntil's limit,
            // and fails with "no capcha shown" otherwise. It then returns the first four-digit
            // run, so any other wording on the label is ignored.
            Assert.True(Player.RunUntil(() => Regex.IsMatch(Session.Find<Text>("LblCapCha").text, "[0-9]{4}"), 5), "no capcha shown");
            return Regex.Match(Session.Find<Text>("LblCapCha").text, "[0-9]{4}").Value;
        }
    }
}
