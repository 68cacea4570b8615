/*
 * Plays Poker and Ba cây tables with bots and server-side players, reading labels by object path
 * through Text and the community cards through Board. The constructor shortens
 * BaCayGame.RevealMillis to 1000, and Dispose sets it back to 5000. xUnit builds a new instance
 * for each test, so every test here runs with the short reveal and restores the value afterwards.
 * Tables are entered through TableTests.SitAt. For Ba cây, AtBinhsBaCayTable seats binh first and
 * starts the match for him. Some bets go straight through UDPConnection to reach server checks the
 * buttons would not offer.
 */
using System;
using System.Linq;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class PokerBaCayTests : IDisposable
    {
        public PokerBaCayTests()
        {
            BaCayGame.RevealMillis = 1000;
        }

        public void Dispose()
        {
            BaCayGame.RevealMillis = 5000;
        }

        // As the dealer with four bots: the blinds, I raise, the flop, I check, the turn, I go all in, the bots fold,
        // the pot is mine with my best five lit; leaving waits for the end.
        [Fact]
        public void PokerBlindsRaiseCheckAllInAndShowdown()
        {
            using (Session session = new Session())
            {
                Account me = TableTests.SitAt(session, "POKER", "RoomScene PlayNowAction", "PokerScene");
                Player.Execute("BtnStart StartAction");
                // "THEO 1K" on the check button means 1K is to be called. Seats 0-2 carry D, SB
                // and BB, with the small blind posting 500.
                Assert.True(Player.RunUntil(() => Text("BtnXemBai/Label") == "THEO 1K", 5));
                Assert.Equal(new[] { "D", "SB", "BB" }, Enumerable.Range(0, 3).Select(i => Text("ListPlayerUI[" + i + "]/UserUI/Dealer/LblDealer")));
                Assert.Equal("500", Text("ListPlayerUI[1]/UserUI/BetView/LblMoneyBet"));

                // The raise popup proposes 2K. Confirming it closes the first round, and the flop
                // brings the board to 3 cards with a pot of 10.000, five seats at 2K each.
                Player.Execute("BtnTo ToAction");
                Assert.Equal("2K", Text("ToPopUp/LblMoney"));
                Player.Execute("ToPopUp CallPopupAction");
                Assert.True(Player.RunUntil(() => Board().Count == 3 && Text("BtnXemBai/Label") == "XEM BÀI", 5));
                Assert.Equal("Tổng: 10.000", Text("TotalBet"));
                Player.Execute("BtnXemBai ViewCardAction");
                Assert.True(Player.RunUntil(() => Board().Count == 4 && Session.Find<Button>("BtnAllIn").interactable, 5));

                // The bots fold to the all-in. 58.000 = 50.000 to start + 8.000, the four other
                // seats' 2K each.
                Player.Execute("BtnAllIn ALlInAction");
                Assert.True(Player.RunUntil(() => Text("ListPlayerUI[0]/EndStatus") == "Thắng", 5));
                Assert.Equal("58.000", Text("ListPlayerUI[0]/UserUI/PlayerMoney"));
                Assert.Equal("+8.000", Text("ListPlayerUI[0]/MoneyChange"));
                Assert.Equal("Úp bỏ", Text("ListPlayerUI[1]/BetStatus"));
                Assert.Equal("Tổng: 58.000", Text("TotalBet"));
                Assert.Equal(58000, me.Money);
                // Of my hand cards and the five board cards, exactly five keep a white color, so
                // only the winning five are lit. TypeCard shows the hand's name.
                Assert.Equal(5, Board().Concat(Session.Find<PokerOnhandCardController>("ListPlayerUI[0]/UserUI/OnHandCardView").ListCard)
                    .Count(card => card.GetComponent<Image>().color.Equals(Color.white)));
                Assert.NotNull(GameObject.Find("ListPlayerUI[0]/UserUI/OnHandCardView/TypeCard"));

                Player.Execute("PokerScene BackAction");
                Assert.Equal("Vui Lòng Chờ Hết Ván.", Session.TakeNotification());
            }
        }

        // binh owns the table, so he is the banker; I bet, the cards are turned and compared with his, and the bank
        // passes on to me. When I kick him, the banker is chosen again by a drawn card, then taken off the seat.
        [Fact]
        public void BaCayBetResultBankPassesOnAndTheBankerChosenAgain()
        {
            using (Session session = new Session())
            {
                Table table = session.Server.Tables.Of(1, 1000)[0];
                Account me = AtBinhsBaCayTable(session, table);
                Player.Execute("BtnTo ToAction");
                Player.Execute("ToPopUp CallPopupAction");
                // The banker's score is the third word of Message ("Chương", "binh:", score), and
                // mine is the first word of my EndStatus. Only a strictly higher score counts as a
                // win here: 52.000 on a win, 48.000 on a tie or loss.
                Assert.True(Player.RunUntil(() => Text("Message").StartsWith("Chương binh: "), 5));
                Assert.DoesNotContain(Session.Find<PokerOnhandCardController>("ListPlayerUI[0]/UserUI/OnHandCardView").ListCard, card => card.name == "-1");
                bool won = int.Parse(Text("ListPlayerUI[0]/EndStatus").Split(' ')[0]) > int.Parse(Text("Message").Split(' ')[2]);
                Assert.Equal(won ? "52.000" : "48.000", Text("ListPlayerUI[0]/UserUI/PlayerMoney"));
                Assert.Equal("Bạn trở thành CHƯƠNG mới.", Session.TakeNotification());
                // The bank passing to me is checked on the client (owner icon and start button,
                // waited up to 7) and on the server, where table.Owner must be my account.
                Assert.True(Player.RunUntil(() => GameObject.Find("ListPlayerUI[0]/UserUI/OwnerIcon") != null && GameObject.Find("BtnStart") != null, 7));
                Assert.Same(me, table.Owner);

                // Kicking binh from his profile in slot 5 leaves no banker. The client shows the
                // choosing message, gives my slot one drawn card, then clears it, and the start
                // button returns.
                Player.Execute("ListPlayerUI[5] ProfileAction");
                Assert.True(Player.RunUntil(() => GameObject.Find("PopUpUserProfile(Clone)/Dialog/btnKick") != null, 5));
                Player.Execute("click PopUpUserProfile(Clone)/Dialog/btnKick");
                Assert.True(Player.RunUntil(() => Text("Message") == "ĐANG CHỌN CHƯƠNG", 5));
                Assert.True(Player.RunUntil(() => Session.Find<PokerOnhandCardController>("ListPlayerUI[0]/UserUI/OnHandCardView").ListCard.Count == 1, 5));
                Assert.True(Player.RunUntil(() => Session.Find<PokerOnhandCardController>("ListPlayerUI[0]/UserUI/OnHandCardView").ListCard.Count == 0, 5));
                Assert.True(Player.RunUntil(() => GameObject.Find("BtnStart") != null, 5));
            }
        }

        // In Ba cây my fold raises nothing: I keep the table's bet.
        [Fact]
        public void BaCayFoldKeepsTheBet()
        {
            using (Session session = new Session())
            {
                AtBinhsBaCayTable(session, session.Server.Tables.Of(1, 1000)[0]);
                Assert.NotNull(GameObject.Find("BtnTo"));
                Player.Execute("BtnUpBo UpboAction");
                Assert.True(Player.RunUntil(() => GameObject.Find("BtnTo") == null, 5));
                // After folding, Output must not contain the "Type bet bet: 2" line.
                Assert.DoesNotContain("Type bet bet: 2", session.Output);
            }
        }

        // binh owns the Ba cây table, so he is the banker; I sit at it, get ready, and he starts.
        private static Account AtBinhsBaCayTable(Session session, Table table)
        {
            // binh is seated before me. He has no client here, so his start is made through
            // TableHandlers once my ready icon shows.
            Account binh = RoomTests.Seat(session, "binh", table);
            Account me = TableTests.SitAt(session, "3CAY", "click Table" + table.MatchId, "BaCayScene");
            Player.Execute("BtnReady ReadyAction");
            Assert.True(Player.RunUntil(() => GameObject.Find("ListPlayerUI[0]/UserUI/ReadyIcon") != null, 5));
            new TableHandlers(session.Server).Start(binh);
            Assert.True(Player.RunUntil(() => Text("MatchStatus") == "Bắt đầu đặt cược.", 5));
            return me;
        }

        // A bet under the amount to call, one over my money, and one after the hand, once I have folded.
        [Fact]
        public void PokerBetsRefusedByTheServer()
        {
            using (Session session = new Session())
            {
                Account me = TableTests.SitAt(session, "POKER", "RoomScene PlayNowAction", "PokerScene");
                // The match id is sent with each direct bet request below.
                string match = session.Server.Tables.TableOf(me).MatchId.ToString();
                Player.Execute("BtnStart StartAction");
                Assert.True(Player.RunUntil(() => Text("BtnXemBai/Label") == "THEO 1K", 5));
                UDPConnection.getInstance().sendRequest(RequestDataModel.XiToCallAction(500, match, false));
                Assert.Equal(BettingRound.UnderCurrentBet, Session.TakeNotification());
                UDPConnection.getInstance().sendRequest(RequestDataModel.XiToCallAction(60000, match, false));
                Assert.Equal(BettingRound.NotEnoughMoney, Session.TakeNotification());

                Player.Execute("BtnUpBo UpboAction");
                UDPConnection.getInstance().sendRequest(RequestDataModel.XiToCallAction(0, match, false));
                Assert.Equal(BettingRound.NotYourTurn, Session.TakeNotification());
            }
        }

        private static System.Collections.Generic.List<GameObject> Board()
        {
            // The board cards are the ListCard of the controller on GeneralCard; its Count tells
            // how many streets have been dealt.
            return Session.Find<PokerOnhandCardController>("GeneralCard").ListCard;
        }

        private static string Text(string name)
        {
            // Returns null when no object has the name, so a RunUntil condition comparing against
            // a string stays false until the label exists.
            GameObject found = GameObject.Find(name);
            return found == null ? null : found.GetComponent<Text>().text;
        }
    }
}
