using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class StartTests
    {
        // The splash asks the server stand-in for the app config over HTTP and opens LoginScene, which shows the
        // version with the partner and the hot line that the server sent.
        [Fact]
        public void SplashLoadsTheConfigAndOpensLogin()
        {
            using (Session session = new Session())
            {
                Player.Start("SplashScene");
                session.WaitForScene("LoginScene");
                // Format: "Version " + app version + "@" + the partner from the server's config.
                Assert.Equal("Version " + Application.version + "@" + BaseGameController.appConfig.PartnerID, Session.Find<Text>("LblVersion").text);
                Assert.Equal(GameServer.AppSettings.HotLine, Session.Find<Text>("LblHotLine").text);
                // 18 is the game number TaiXiuTests opens.
                Assert.True(BaseGameController.appConfig.checkGameID(18));
                Assert.False(BaseGameController.appConfig.checkGameID(5));
            }
        }

        // With the server down the splash stays, and the HTTP error is logged.
        [Fact]
        public void WithTheServerDownTheSplashStays()
        {
            using (Session session = new Session(false))
            {
                Player.Start("SplashScene");
                // Three seconds is long enough for the HTTP request to fail.
                Player.Run(3f);
                Assert.Equal("SplashScene", Player.CurrentScene);
                Assert.Contains("WWW Error", session.Output);
                // appConfig is there after the splash even though the request failed; only its
                // gameConFig stays empty.
                Assert.Null(BaseGameController.appConfig.gameConFig);
            }
        }
    }
}
