/*
 * Plays Tài Xỉu rounds end to end. The Session's client bets through the UI, while OtherPlayer, a
 * raw TCP client on the server's port, logs in, joins the same game and bets or chats as a second
 * player. The fixture shortens the server's betting, closed and result phases so a round fits in a
 * few seconds, and puts back the longer values afterwards. These phase lengths are statics shared
 * by every test. The RunUntil limits below are sized to the short phases, so changing one means
 * revisiting the other.
 */
using System;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using GameServer;

namespace Game.Tests
{
    public class TaiXiuTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts with these phases: 2 s
        /// to bet, 0.3 s closed and 2 s for the result.
        /// </summary>
        public TaiXiuTests()
        {
            TaiXiuHandlers.BettingMillis = 2000;
            TaiXiuHandlers.ClosedMillis = 300;
            TaiXiuHandlers.ResultMillis = 2000;
        }

        /// <summary>
        /// Restored after each test so other classes get the long phases. Test parallelization is
        /// off for the assembly, so no other test runs while the short values are in place.
        /// </summary>
        public void Dispose()
        {
            TaiXiuHandlers.BettingMillis = 60000;
            TaiXiuHandlers.ClosedMillis = 10000;
            TaiXiuHandlers.ResultMillis = 10000;
        }

        [Fact]
        public void BetFollowTheRoundSeeTheHistoryChatAndLeave()
        {
            using (Session session = new Session())
            {
                session.LogInToHome("tai");
                EnterTaiXiu(session);
                // Declared outside the OtherPlayer block so the expected balance is still known
                // after returning home.
                string money;
                Assert.Equal("100", Text("TxtMinBet"));
                Assert.Equal("Trận đấu đang diễn ra, mời đặt cược.", Text("TxtMatchStatus"));
                using (OtherPlayer other = new OtherPlayer(session, "xiu"))
                {
                    // Command 88 is a bet, and a negative amount goes on Xỉu, just as DatcuaAction
                    // -1 fills BetXiu in the next test.
                    other.Send("{\"0\":88,\"a\":\"-100\"}");
                    Assert.True(Player.RunUntil(() => Text("TotalBetXiu") == "100", 2));
                    Assert.Equal("1", Text("NumbXiuPlayer"));

                    // Chip 2 is worth 300 here, where chip 1 is worth 100 in the next test, so
                    // 50.000 - 300 = 49.700.
                    Player.Execute("chipView SelectChip 2");
                    Player.Execute("\"Tai Xiu\" DatcuaAction 1");
                    Assert.True(Player.RunUntil(() => Text("BetTai") == "300", 2));
                    Assert.Equal("49.700", Text("MyPlayerUI/PlayerMoney"));
                    Assert.Single(Session.Find<PotBetController>("PotTai").ListChips);

                    // At the close only the part matched by the other side stays. 300 on Tài
                    // against 100 on Xỉu leaves 100, so 200 comes back and 49.700 becomes 49.900.
                    Assert.True(Player.RunUntil(() => Notified("Kết thúc đặt cược, nhà cái trả lại 200 Gold"), 4));
                    Assert.Equal("49.900", Text("MyPlayerUI/PlayerMoney"));
                    Assert.Equal("100", Text("BetTai"));

                    Assert.True(Player.RunUntil(() => GameObject.Find("Dice3") != null, 2));
                    // Gives the dice time to settle before their sprites are read.
                    Player.Run(0.7f);
                    int sum = 0;
                    foreach (string dice in new[] { "Dice1", "Dice2", "Dice3" })
                    {
                        // Each face is the single character after "ListSpriteDice[" plus one, so
                        // only one-digit indexes parse. A total of 11 or more is Tài, e.g. 3 + 4 +
                        // 4 = 11.
                        sum += int.Parse(Session.Find<Image>(dice).sprite.name.Substring("ListSpriteDice[".Length, 1)) + 1;
                    }
                    bool tai = sum >= 11;
                    // A win pays back the 100 stake plus 100 (49.900 → 50.100). A loss keeps
                    // 49.900, since the stake was already taken.
                    money = tai ? "50.100" : "49.900";
                    Assert.Equal(tai, GameObject.Find("WinTai") != null);
                    Assert.Equal(tai, GameObject.Find("WinObject") != null);
                    Assert.Equal(money, Text("MyPlayerUI/PlayerMoney"));
                    Assert.Equal(tai ? "Dot_Black" : "Dot_White", Session.Find<UIWidgets.ImageAdvanced>("HistoryList/ItemHistoryXD(Clone)").sprite.name);

                    // The history row shows the 300 bet, the 200 returned and the ±100 result.
                    Player.Execute("\"Tai Xiu\" PopupAction 2");
                    Assert.True(Player.RunUntil(() => GameObject.Find("HistoryContent/ItemHistory(Clone)") != null, 2));
                    Assert.Equal("Tài", Text("ItemHistory(Clone)/Pot"));
                    Assert.Equal("300", Text("ItemHistory(Clone)/PotMoney"));
                    Assert.Equal("200", Text("ItemHistory(Clone)/txtReturnMoney"));
                    Assert.Equal(tai ? "100" : "-100", Text("ItemHistory(Clone)/WinMoney"));
                    Assert.Equal(tai ? "Tài" : "Xỉu", Text("ItemHistory(Clone)/TxtPotVe"));

                    Player.Execute("TxtChat = xin chào");
                    Player.Execute("PopupChat SendChatAction");
                    other.Send("{\"0\":92,\"a\":\"chào bạn\"}");
                    Assert.True(Player.RunUntil(() => Text("TxtChatContent").Contains("xiu: chào bạn\n") && Text("TxtChatContent").Contains("tai: xin chào\n"), 2));
                    // The other connection receives two chat messages in either order, so both are
                    // read and joined before the check.
                    Assert.Contains("\"2\":\"xin chào\",\"a\":\"tai\"", other.Read(92) + other.Read(92));
                }

                // Closing asks for confirmation; btn1 accepts it, and the home label must show the
                // round's final money.
                Player.Execute("\"Tai Xiu\" CloseAction");
                Player.Execute("click PopUp(Clone)/Dialog/btn1");
                session.WaitForScene("HomeScene");
                Assert.Equal(money, Text("PlayerMoney"));
            }
        }

        [Fact]
        public void BetsAreRefusedOverTheMoneyOnTheOtherSideAndAfterTheClose()
        {
            using (Session session = new Session())
            {
                // Sets the account to 250, enough for the 100 chip but not the 300 one.
                session.LogInToHome("ha").Money = 250;
                EnterTaiXiu(session);
                Player.Execute("chipView SelectChip 2");
                Player.Execute("\"Tai Xiu\" DatcuaAction 1");
                Assert.Equal(TaiXiuHandlers.NotEnoughMoney, Session.TakeNotification());
                Assert.Equal("250", Text("MyPlayerUI/PlayerMoney"));

                Player.Execute("chipView SelectChip 1");
                // 100 on Xỉu is accepted. The following bet on Tài is refused because a player may
                // back only one side, and BetTai stays 0.
                Player.Execute("\"Tai Xiu\" DatcuaAction -1");
                Assert.True(Player.RunUntil(() => Text("BetXiu") == "100", 2));
                Player.Execute("\"Tai Xiu\" DatcuaAction 1");
                Assert.Equal(TaiXiuHandlers.OneSideOnly, Session.TakeNotification());
                Assert.Equal("0", Text("BetTai"));

                using (OtherPlayer other = new OtherPlayer(session, "khoa"))
                {
                    // The bet is sent only after a code 90 message has arrived. Its code 88 reply
                    // carries BettingClosed.
                    other.Read(90);
                    other.Send("{\"0\":88,\"a\":\"100\"}");
                    Assert.Contains(TaiXiuHandlers.BettingClosed, other.Read(88));
                }
            }
        }

        private static void EnterTaiXiu(Session session)
        {
            // Game 18 is the same id that OtherPlayer joins with command 59.
            Player.Execute("TAIXIU SelectGameWin52 18");
            session.WaitForScene("Tai Xiu");
            // TxtMinBet showing 100 is taken as the sign that the join was answered.
            Assert.True(Player.RunUntil(() => Text("TxtMinBet") == "100", 3), "no answer to the join");
        }

        private static string Text(string name)
        {
            // Find fails the test if the object is missing.
            return Session.Find<Text>(name).text;
        }

        private static bool Notified(string text)
        {
            // Only direct children of the Tai Xiu object are scanned.
            foreach (Transform child in GameObject.Find("Tai Xiu").transform)
            {
                if (child.name == "notification(Clone)" && child.GetComponentInChildren<Text>().text == text)
                {
                    return true;
                }
            }
            return false;
        }

        // A second player in the round on its own connection, speaking the protocol directly.
        private sealed class OtherPlayer : IDisposable
        {
            /// <summary>
            /// Connects in the field initializer, before the constructor body runs.
            /// </summary>
            private readonly TcpClient client = new TcpClient("127.0.0.1", GameServer.Server.TcpPort);

            public OtherPlayer(Session session, string name)
            {
                session.Server.Accounts.Register(name, "pw");
                // A read that receives nothing for 5 s fails instead of hanging the test.
                client.ReceiveTimeout = 5000;
                // Command 1 logs in with name "a" and password "c". Command 59 joins game 18. Each
                // call waits for its reply, so later reads start after them.
                Send("{\"0\":1,\"f\":0,\"a\":\"" + name + "\",\"c\":\"pw\"}");
                Read(1);
                Send("{\"0\":59,\"a\":\"18\"}");
                Read(59);
            }

            public void Send(string request)
            {
                // Each request goes inside a "req" array and is framed by Framing.Pack.
                client.GetStream().Write(Framing.Pack("{\"req\":[" + request + "]}"));
            }

            // The next message with that command code; the others are skipped.
            public string Read(int code)
            {
                string text;
                do
                {
                    // Messages with other codes are dropped, so a later Read never sees them. The
                    // comma after the code keeps Read(9) from matching a code 92 message.
                    text = Framing.Read(client.GetStream());
                }
                while (!text.StartsWith("{\"0\":" + code + ",", StringComparison.Ordinal));
                return text;
            }

            public void Dispose()
            {
                client.Dispose();
            }
        }
    }
}
