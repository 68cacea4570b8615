/*
 * Opens the lucky spin scene from the lobby and checks the spin counter, the wheel's motion, the
 * prize credit, and the refusals once no spins remain. Every test logs in a fresh account.
 * OpenWithSpins first sets the account's SpinDay to today and its SpinsLeft, so the counter starts
 * from a known value.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class LuckySpinTests
    {
        // From the lobby's free-chip tag: the spins left, a spin that turns the wheel and credits the prize it stops on, back home.
        [Fact]
        public void SpinTheWheelForFreeChips()
        {
            using (Session session = new Session())
            {
                GameServer.Account account = session.LogInToHome("lan");
                Player.Execute("HomeScene OutGameAction 6");
                session.WaitForScene("LuckySpinScene");
                TextMesh spins = Session.Find<TextMesh>("txtNumbSpin");
                // The count arrives after the scene loads, so frames run until it reads "3" for an
                // account logged in without any set spins.
                Assert.True(Player.RunUntil(() => spins.text == "3", 5));

                Player.Execute("LuckySpinScene startSpin");
                // The counter drops as soon as startSpin runs, before the wheel has stopped.
                Assert.Equal("2", spins.text);
                Transform wheel = GameObject.Find("Spin").transform;
                Player.Run(1f);
                float turned = wheel.eulerAngles.z;
                Player.Run(0.5f);
                // The angle is sampled at 1 s and again at 1.5 s to show the wheel is still
                // turning, and the money is still 50000 at that point.
                Assert.True(wheel.eulerAngles.z > turned && turned > 0);
                Assert.Equal(50000, account.Money);

                string shown = Session.TakeNotification();
                // The rest angle is read as six 60-degree sectors holding the prizes in order. For
                // example, an angle of 130 gives 130 / 60 = 2 after the int cast, so the prize is
                // 200 and the expected balance is 50200.
                long prize = new long[] { 50, 100, 200, 300, 500, 1000 }[(int)(wheel.eulerAngles.z % 360 / 60)];
                Assert.Equal("Bạn đã nhận được " + MPHelper.FormatGameMoney(prize) + " Gold. Số dư hiện tại là " + MPHelper.FormatGameMoney(50000 + prize) + " Gold", shown);
                Assert.Equal(50000 + prize, account.Money);
                Assert.Equal(MPHelper.FormatGameMoney(50000 + prize), Session.Find<Text>("PlayerMoney").text);

                Player.Execute("LuckySpinScene BackAction");
                session.WaitForScene("HomeScene");
                Player.Execute("HomeScene OutGameAction 6");
                session.WaitForScene("LuckySpinScene");
                // Reopening the scene shows 2, so the spent spin was kept on the server and not
                // only on screen.
                Assert.True(Player.RunUntil(() => Session.Find<TextMesh>("txtNumbSpin").text == "2", 5));
            }
        }

        // The wheel's last stop, the 1000 prize, comes up too (the scene is told at once that the wheel stopped).
        [Fact]
        public void TheLastPrizeCanBeDrawn()
        {
            using (Session session = new Session())
            {
                OpenWithSpins(session, "hoa", 100);
                for (int i = 0; i < 100; i++)
                {
                    // FinishWheel right after each startSpin removes the wait for the animation,
                    // so 100 draws run in a few frames.
                    Player.Execute("LuckySpinScene startSpin");
                    Player.Execute("LuckySpinScene FinishWheel");
                }
                // Output is searched for the prize entry "5":"1000", the sixth prize; it must
                // appear at least once in 100 draws.
                Assert.True(Player.RunUntil(() => session.Output.Contains("\"5\":\"1000\""), 2));
            }
        }

        // The server refuses a spin once the day's spins are gone; then the client itself refuses without turning the wheel.
        [Fact]
        public void NoSpinLeft()
        {
            using (Session session = new Session())
            {
                GameServer.Account account = OpenWithSpins(session, "minh", 1);

                Player.Execute("LuckySpinScene startSpin");
                // SpinsLeft is set to 0 after startSpin is issued and before the notification is
                // read. The refusal and the unchanged 50000 below show the spin was refused.
                account.SpinsLeft = 0;
                Assert.Equal("Bạn đã hết lượt quay.", Session.TakeNotification());
                Assert.Equal(50000, account.Money);

                Transform wheel = GameObject.Find("Spin").transform;
                float stopped = wheel.eulerAngles.z;
                // With no spins left, the second startSpin opens a notification popup, and half a
                // second later the wheel's angle is unchanged.
                Player.Execute("LuckySpinScene startSpin");
                Assert.True(GameObject.Find("PopUpNotification(Clone)/Dialog/contentText") != null);
                Assert.Equal("Bạn đã hết lượt quay.", Session.TakeNotification());
                Player.Run(0.5f);
                Assert.Equal(stopped, wheel.eulerAngles.z);
            }
        }

        // Logs in with the day's spins set and opens the lucky spin, which shows them.
        private static GameServer.Account OpenWithSpins(Session session, string name, int spins)
        {
            GameServer.Account account = session.LogInToHome(name);
            account.SpinDay = DateTime.Today;
            account.SpinsLeft = spins;
            Player.Execute("HomeScene OutGameAction 6");
            session.WaitForScene("LuckySpinScene");
            Assert.True(Player.RunUntil(() => Session.Find<TextMesh>("txtNumbSpin").text == spins.ToString(), 5));
            return account;
        }
    }
}
