/*
 * Plays Phỏm matches against the in-process server with fixed card orders, pressing buttons by
 * name and waiting for the UI to reflect each server reply. PhomGame.Deck is replaced with a
 * factory that returns a test deck, so every deal can be repeated. The first test queues two
 * decks, one per match. Seats are read as ListPlayerUI[n] through Seat, with seat 0 the local
 * player's slot. Discard selects a card by clicking its object before sending the discard action.
 * The assertions mix the client's views (hands, laid melds, status and money labels) with server
 * account balances.
 */
using System.Collections.Generic;
using System.Linq;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class PhomTests
    {
        // The first seat's 9 cards, the next three seats' 9 each, the first seat's 10th, then the draws. The first seat holds
        // A♠ 2♠ 3♠ and discards K♥ first; the second seat holds K♣ K♦ and the 4♠.
        private static readonly int[] Deck = { 1, 2, 3, 52, 38, 24, 49, 22, 34, 26, 39, 4, 7, 9, 20, 35, 42, 15, 5, 8, 11, 14, 18, 23, 29,
            33, 41, 6, 10, 12, 16, 21, 27, 30, 36, 43, 46, 13, 25, 31, 50, 17, 28, 19, 51, 32, 37, 45, 40, 48, 47, 44 };

        // The second seat holds A♠ 2♠ 3♠, 5♣ 5♦ 5♥, 9♣ 10♣ and draws J♣ first.
        private static readonly int[] UDeck = { 25, 50, 47, 19, 16, 41, 13, 38, 10, 1, 2, 3, 18, 31, 44, 22, 23, 40, 35, 7, 32, 4, 29, 26,
            51, 48, 20, 45, 17, 42, 14, 39, 11, 36, 8, 33, 5, 24, 30, 27, 52, 49, 21, 46, 43, 15, 12, 37, 9, 34, 6, 28 };

        // At chu's table, mine once he leaves: I sort my hand; the bot in the first seat discards K♥, which I take with my
        // K♣ K♦ (a bet from the bot) and they go first; I discard and draw; on my fourth turn laying down with nothing
        // selected asks first, then I lay down the kings, send the 4♠ to the bot's A♠ 2♠ 3♠, discard and win. The next
        // match I declare Ù after my first draw.
        [Fact]
        public void TakeLayDownSendAndWinThenU()
        {
            using (Session session = new Session())
            {
                // Each call to the Deck factory dequeues the next array: the first match gets Deck
                // and the second gets UDeck. A third deal would throw, because Dequeue on an empty
                // queue throws. ToList gives each match a new list, so the game can change it
                // without touching the static arrays.
                Queue<int[]> decks = new Queue<int[]>(new[] { Deck, UDeck });
                PhomGame.Deck = () => decks.Dequeue().ToList();
                Table table = session.Server.Tables.Of(4, 1000)[0];
                Account chu = RoomTests.Seat(session, "chu", table);
                Account me = session.LogInToHome("an");
                Player.Execute("PHOM SelectGame");
                RoomTests.EnterRoom(session);
                Player.Execute("click Table" + table.MatchId);
                session.WaitForScene("PhomScene");
                // isFinishLoad is awaited so the scene is ready before chu leaves. The
                // notification his leaving produces is taken and thrown away, so later
                // TakeNotification calls see only game messages.
                Assert.True(Player.RunUntil(() => BaseGameController.topController.isFinishLoad, 5));
                new TableHandlers(session.Server).Leave(chu);
                Session.TakeNotification();
                Player.Execute("BtnStart StartAction");

                OnhandCardController hand = Seat(0).OnHandCardView.GetComponent<OnhandCardController>();
                Assert.True(Player.RunUntil(() => GameObject.Find("BtnAn") != null, 5));
                Assert.Equal(9, hand.ListCard.Count);
                Assert.Equal(10, Seat(3).OnHandCardView.GetComponent<OnhandCardController>().ListCard.Count);
                Assert.NotNull(GameObject.Find("ListPlayerUI[3]/PhomPlayCardView/c52/BoderYellow"));
                // The draw pile left after the deal is 52 - 4 × 9 - 1 = 15: four hands of 9 plus
                // the tenth card of seat 3.
                Assert.Equal("15", Session.Find<Text>("TxtBoBai").text);
                // Sort action 4 reorders the hand. The expected names give the order the client's
                // sort produces for this deal.
                Player.Execute("BtnXepBai GamePhomAction 4");
                Assert.Equal(new[] { "c15", "c42", "c4", "c7", "c20", "c9", "c35", "c26", "c39" }, hand.ListCard.Select(card => card.name));
                // Take action 3 takes the discarded c52. Seat 3, whose card was taken, shows
                // -1.000 and seat 0 shows +1.000. The hand is then re-sorted so the taken card and
                // its two partners lead.
                Player.Execute("BtnAn GamePhomAction 3");
                Assert.True(Player.RunUntil(() => GameObject.Find("ListPlayerUI[0]/OnHandCardView/c52/BoderYellow") != null, 5));
                Assert.Equal("+1.000", Seat(0).MoneyChange.text);
                Assert.Equal("-1.000", Seat(3).MoneyChange.text);
                string[] sorted = { "c26", "c39", "c52", "c15", "c42", "c4", "c7", "c20", "c9", "c35" };
                Assert.True(Player.RunUntil(() => hand.ListCard.Select(card => card.name).SequenceEqual(sorted), 5));

                // The wait on seat 1's card count is how the test sees that play has moved past my
                // discard.
                Discard("c42");
                Assert.True(Player.RunUntil(() => Seat(1).OnHandCardView.GetComponent<OnhandCardController>().ListCard.Count == 11, 5));
                // Two turns of draw-then-discard. BtnRutBai appearing marks my turn, and the drawn
                // card's object name is known from the fixed deck.
                foreach (string drawn in new[] { "c50", "c51" })
                {
                    Assert.True(Player.RunUntil(() => GameObject.Find("BtnRutBai") != null, 5));
                    Player.Execute("BtnRutBai GamePhomAction 2");
                    Assert.True(Player.RunUntil(() => GameObject.Find(drawn) != null, 5));
                    Discard(drawn);
                }
                Assert.True(Player.RunUntil(() => GameObject.Find("BtnRutBai") != null, 5));
                Player.Execute("BtnRutBai GamePhomAction 2");
                Assert.True(Player.RunUntil(() => GameObject.Find("BtnHaBai") != null, 5));
                // Laying down with nothing selected opens a confirm popup. It is closed so the
                // lay-down can be repeated with c26, c39 and c52 clicked.
                Player.Execute("BtnHaBai GamePhomAction 7");
                Assert.Equal("Bạn chưa chọn quân bài để hạ phỏm, bạn có muốn tiếp tục hạ bài không ?", Session.Find<Text>("PopUp(Clone)/Dialog/contentText").text);
                Player.Execute("click PopUp(Clone)/Dialog/btnClose");
                Player.Execute("click c26");
                Player.Execute("click c39");
                Player.Execute("click c52");
                Player.Execute("BtnHaBai GamePhomAction 7");
                Assert.True(Player.RunUntil(() => GameObject.Find("BtnGuiBai") != null, 5));
                Assert.Equal(3, GameObject.Find("ListPlayerUI[0]/PhomHaBaiCardView/Phom0").transform.childCount);
                // After laying down, the selection left for sending reads "4", so GamePhomAction 5
                // sends it with no extra click onto seat 3's first laid meld.
                Assert.Equal("4", hand.GetListCardSelect());
                Player.Execute("BtnGuiBai GamePhomAction 5");
                Assert.True(Player.RunUntil(() => GameObject.Find("ListPlayerUI[3]/PhomHaBaiCardView/Phom0/c4") != null, 5));
                // Discarding c9 ends the match. The balance traces as 50000 + 1000 taken earlier +
                // 9000 for the win = 60000.
                Discard("c9");
                Assert.True(Player.RunUntil(() => Seat(0).EndStatus.text == "Nhất", 5));
                Assert.Equal("+9.000", Seat(0).MoneyChange.text);
                Assert.Equal("Nhì", Seat(3).EndStatus.text);
                Assert.Equal("Móm", Seat(1).ChatBubble.MsgChat.text);
                Assert.Equal(60000L, me.Money);

                // The second match is dealt from UDeck. One draw brings BtnU, and after Ù my third
                // meld (Phom2) holds 3 cards. The balance rises from 60000 to 75000.
                Player.Execute("BtnStart StartAction");
                Assert.True(Player.RunUntil(() => GameObject.Find("BtnRutBai") != null, 5));
                Player.Execute("BtnRutBai GamePhomAction 2");
                Assert.True(Player.RunUntil(() => GameObject.Find("BtnU") != null, 5));
                Player.Execute("BtnU GamePhomAction 6");
                Assert.True(Player.RunUntil(() => Seat(0).EndStatus.text == "Ù", 5));
                Assert.Equal(3, GameObject.Find("ListPlayerUI[0]/PhomHaBaiCardView/Phom2").transform.childCount);
                Assert.Equal("Thua", Seat(1).EndStatus.text);
                Assert.Equal(75000L, me.Money);
                // Output must not contain "Exception", so errors logged along the way fail the
                // test even when the UI looks right.
                Assert.DoesNotContain("Exception", session.Output);
            }
        }

        // First at my table with ten cards: drawing, declaring Ù, laying down or sending nothing are refused; on my next
        // turn taking a card that makes no meld and discarding before drawing are refused.
        [Fact]
        public void RefusedActions()
        {
            using (Session session = new Session())
            {
                // Each deal returns a new copy of Deck, so the table found by PlayNowAction gets
                // the same cards as the first match above.
                PhomGame.Deck = () => Deck.ToList();
                session.LogInToHome("an");
                Player.Execute("PHOM SelectGame");
                RoomTests.EnterRoom(session);
                Player.Execute("RoomScene PlayNowAction");
                session.WaitForScene("PhomScene");
                Assert.True(Player.RunUntil(() => BaseGameController.topController.isFinishLoad, 5));
                Player.Execute("BtnStart StartAction");
                Assert.True(Player.RunUntil(() => GameObject.Find("BtnDanh") != null, 5));

                // These actions are sent through PhomScene rather than by clicking their buttons,
                // so they reach the refusals whether or not a button is shown.
                Player.Execute("PhomScene GamePhomAction 2");
                Assert.Equal(PhomGame.DrawnAlready, Session.TakeNotification());
                Player.Execute("PhomScene GamePhomAction 6");
                Assert.Equal(PhomGame.NoU, Session.TakeNotification());
                // Sending with nothing selected is caught on the client, which shows its own
                // notification object instead of a server message.
                Player.Execute("PhomScene GamePhomAction 5");
                Assert.Equal("Bạn cần chọn Quân bài để gửi.", Session.Find<Text>("notification(Clone)/contentText").text);
                Player.Execute("click c1");
                Player.Execute("PhomScene GamePhomAction 7");
                Assert.Equal(PhomGame.NotLayDownTurn, Session.TakeNotification());
                Player.Execute("click c1");
                Discard("c52");
                Assert.True(Player.RunUntil(() => GameObject.Find("BtnRutBai") != null, 5));
                // Taking a discard that forms no meld is refused with NoMeld. The discard that
                // follows before any draw is refused with DrawFirst.
                Player.Execute("PhomScene GamePhomAction 3");
                Assert.Equal(PhomGame.NoMeld, Session.TakeNotification());
                Discard("c38");
                Assert.Equal(PhomGame.DrawFirst, Session.TakeNotification());
                Assert.DoesNotContain("Exception", session.Output);
            }
        }

        /// <summary>
        /// Selecting and discarding are two steps: the click selects the card in the hand, then
        /// GamePhomAction 1 sends the discard.
        /// </summary>
        private static void Discard(string card)
        {
            Player.Execute("click " + card);
            Player.Execute("PhomScene GamePhomAction 1");
        }

        /// <summary>
        /// Finds the PhomPlayerController on ListPlayerUI[seat]; seat 0 is the local player's slot.
        /// </summary>
        private static PhomPlayerController Seat(int seat)
        {
            return Session.Find<PhomPlayerController>("ListPlayerUI[" + seat + "]");
        }
    }
}
