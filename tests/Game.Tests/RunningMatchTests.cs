using System;
using System.Collections.Generic;
using System.Linq;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class RunningMatchTests : IDisposable
    {
        /// <summary>
        /// xUnit builds one instance per test, so each test starts with this fixed deck.
        /// </summary>
        public RunningMatchTests()
        {
            TienLenGame.Deck = TienLenTests.NoFourTwosInAHand;
        }

        /// <summary>
        /// Deck and SamMillis are static, so both are put back after each test;
        /// GoneFromMyTableDuringTheMatch lowers SamMillis.
        /// </summary>
        public void Dispose()
        {
            TienLenGame.Deck = Cards.Shuffled;
            TienLenGame.SamMillis = 20000;
        }

        // In each game I leave the app on my turn and start it again: the login's rejoin seats me in the match with my
        // cards, and I play on from it.
        [Fact]
        public void ComeBackToTheRunningMatch()
        {
            ComeBack("TLMNDL SelectGame", "TienLenScene", () => Interactable("BtnDanh"), () =>
            {
                // One card out of the 13 leaves 12.
                Player.Execute("click " + Hand(0).ListCard[0].name);
                Player.Execute("TienLenScene DanhAction");
            }, () => Hand(0).ListCard.Count == 12);
            ComeBack("HomeScene SelectGameWin52 12", "SamLocScene", () =>
            {
                // With ten cards and the Sâm choice still offered, the offer is declined before my
                // turn counts.
                if (GameObject.Find("BtnHuySam") != null && Hand(0).ListCard.Count == 10)
                {
                    Player.Execute("SamLocScene HuySamAction");
                }
                return GameObject.Find("BtnHuySam") == null && Interactable("BtnDanh");
            }, () =>
            {
                Player.Execute("click " + Hand(0).ListCard[0].name);
                Player.Execute("SamLocScene DanhAction");
            }, () => Hand(0).ListCard.Count == 9);
            // Here, viewing the cards on my turn brings the first three shared cards.
            ComeBack("POKER SelectGame", "PokerScene", () => Interactable("BtnXemBai") && GameObject.Find("ListPlayerUI[0]/UserUI/Thinking") != null,
                () => Player.Execute("BtnXemBai ViewCardAction"), () => Session.Find<PokerOnhandCardController>("GeneralCard").ListCard.Count == 3);
            ComeBack("XITO SelectGame", "XiToScene", () =>
            {
                if (GameObject.Find("SelectCard/Dialog") != null && Hand(0).ListCard.Count == 2)
                {
                    Player.Execute(Hand(0).ListCard[0].GetComponent<CardController>().Id + " SelectCardAction");
                }
                return Hand(0).ListCard.Count == 3 && Interactable("BtnXemBai");
            }, () => Player.Execute("BtnXemBai ViewCardAction"), () => Hand(0).ListCard.Count == 4);
            // In Liêng, viewing on my turn ends the match, which shows as an end status on my
            // seat.
            ComeBack("LIENG SelectGame", "LiengScene", () => Hand(0).ListCard.Count == 3 && Interactable("BtnXemBai"),
                () => Player.Execute("BtnXemBai ViewCardAction"), () => Text("ListPlayerUI[0]/EndStatus") != string.Empty);
            ComeBack("PHOM SelectGame", "PhomScene", () => GameObject.Find("BtnDanh") != null && Hand(0).ListCard.Count == 10, () =>
            {
                Player.Execute("click " + Hand(0).ListCard[0].name);
                // GamePhomAction 1 with one card selected takes my ten cards down to nine.
                Player.Execute("PhomScene GamePhomAction 1");
            }, () => Hand(0).ListCard.Count == 9);
        }

        // binh leaves my Tiến lên table on his turn: the server passes for him, and I win; then my Poker table, where he
        // folds. Each time he keeps his seat until the end, pays (his rank, his blind), and is marked out and let go.
        [Fact]
        public void LeaveTheRunningMatch()
        {
            using (Session session = new Session())
            {
                Account binh = WithBinh(session, "TLMNDL SelectGame", "TienLenScene");
                Assert.True(Player.RunUntil(() => Interactable("BtnDanh"), 5));
                Player.Execute("click " + Hand(0).ListCard[0].name);
                Player.Execute("TienLenScene DanhAction");
                // binh must be on his turn, shown by Thinking on seat 1, before he leaves.
                Assert.True(Player.RunUntil(() => Hand(0).ListCard.Count == 12 && GameObject.Find("ListPlayerUI[1]/UserUI/Thinking") != null, 5));
                LeavesButStays(session, binh);
                Assert.True(Player.RunUntil(() => Interactable("BtnDanh"), 5));
                // The whole hand goes in one play, which ends the match with my win.
                foreach (GameObject card in Hand(0).ListCard)
                {
                    Player.Execute("click " + card.name);
                }
                Player.Execute("TienLenScene DanhAction");
                // 50,000 − 1,000 = 49,000 is what binh has left after paying for his rank.
                LetGo(session, binh, 49000);
            }
            using (Session session = new Session())
            {
                Account binh = WithBinh(session, "POKER SelectGame", "PokerScene");
                Assert.True(Player.RunUntil(() => Text("BtnXemBai/Label") == "THEO 1K", 5));
                Player.Execute("BtnXemBai ViewCardAction");
                Assert.True(Player.RunUntil(() => GameObject.Find("ListPlayerUI[1]/UserUI/Thinking") != null, 5));
                LeavesButStays(session, binh);
                Assert.True(Player.RunUntil(() => Session.Find<PokerOnhandCardController>("GeneralCard").ListCard.Count == 3 && Interactable("BtnAllIn"), 5));
                Player.Execute("BtnAllIn ALlInAction");
                // 50,000 − 500 = 49,500 is what binh has left after paying his blind.
                LetGo(session, binh, 49500);
            }
        }

        // binh leaves my Tiến lên, Sâm or Liêng table as the match starts, and my table lets him go at once: the server
        // passes or folds for him, and the match ends with the results of the others.
        [Fact]
        public void GoneFromMyTableDuringTheMatch()
        {
            // Shortened for this test; Dispose puts back 20000.
            TienLenGame.SamMillis = 500;
            foreach (string game in new[] { "TLMNDL SelectGame/TienLenScene", "HomeScene SelectGameWin52 12/SamLocScene", "LIENG SelectGame/LiengScene" })
            {
                using (Session session = new Session())
                {
                    string scene = game.Split('/')[1];
                    Account binh = WithBinh(session, game.Split('/')[0], scene);
                    Assert.True(Player.RunUntil(() => Hand(0).ListCard.Count > 0, 5));
                    TableHandlers.Tell(session.Server, session.Server.Tables.TableOf(binh), Reply.Ok(6).Set("3", binh.Uid), binh);
                    new TableHandlers(session.Server).Leave(binh);
                    string act = scene == "LiengScene" ? "BtnUpBo" : "BtnDanh";
                    Assert.True(Player.RunUntil(() => GameObject.Find("ListPlayerUI[1]/UserUI") == null && GameObject.Find("BtnHuySam") == null && Interactable(act), 5), scene);
                    // The first play is one card, and the next is every card left, until the hand
                    // is empty. With 13 cards that is 1 and then 12. Liêng skips this loop.
                    for (int play = 1; act == "BtnDanh" && play > 0; play = Hand(0).ListCard.Count)
                    {
                        int held = Hand(0).ListCard.Count;
                        Hand(0).ListCard.Take(play).ToList().ForEach(card => Player.Execute("click " + card.name));
                        Player.Execute(scene + " DanhAction");
                        // After each play the hand must shrink by that many cards, and unless it
                        // is empty, my turn must come back.
                        Assert.True(Player.RunUntil(() => Hand(0).ListCard.Count == held - play && (held == play || Interactable(act)), 5), scene);
                    }
                    Player.Execute("BtnUpBo UpboAction");
                    // 8 rather than 5, since the end of the match is waited for here.
                    Assert.True(Player.RunUntil(() => GameObject.Find("BtnStart") != null && Text("ListPlayerUI[0]/EndStatus") != string.Empty, 8), scene);
                    Assert.DoesNotContain("Exception", session.Output);
                }
            }
        }

        // In Xì tố and Liêng my kick of a bot during the hand is refused; I fold, and the hand ends with every seat's result.
        [Fact]
        public void KickDuringTheHandRefused()
        {
            foreach (string game in new[] { "XITO XiToScene", "LIENG LiengScene" })
            {
                using (Session session = new Session())
                {
                    TienLenTests.StartAtMyTable(session, game.Split(' ')[0] + " SelectGame", game.Split(' ')[1]);
                    Assert.True(Player.RunUntil(() => Hand(0).ListCard.Count >= 2, 5));
                    Player.Execute("ListPlayerUI[1] ProfileAction");
                    Assert.True(Player.RunUntil(() => GameObject.Find("PopUpUserProfile(Clone)/Dialog/btnKick") != null, 5));
                    Player.Execute("click PopUpUserProfile(Clone)/Dialog/btnKick");
                    Assert.Equal(TableHandlers.InMatch, Session.TakeNotification());
                    // Only Xì tố asks me to pick a card at this point.
                    if (GameObject.Find("SelectCard/Dialog") != null)
                    {
                        Player.Execute(Hand(0).ListCard[0].GetComponent<CardController>().Id + " SelectCardAction");
                    }
                    Assert.True(Player.RunUntil(() => Interactable("BtnUpBo"), 5));
                    Player.Execute("BtnUpBo UpboAction");
                    Assert.True(Player.RunUntil(() => Enumerable.Range(1, 4).All(seat => Text("ListPlayerUI[" + seat + "]/EndStatus") != string.Empty), 5));
                    Assert.DoesNotContain("Exception", session.Output);
                }
            }
        }

        // I play now in the game (a new table, mine), binh sits next to me and gets ready, and I start with bots.
        private static Account WithBinh(Session session, string game, string scene)
        {
            // Seat only joins binh on the server, so the table is told of his join separately, and
            // then he gets ready.
            Table table = session.Server.Tables.TableOf(TienLenTests.AtMyNewTable(session, game, scene));
            Account binh = RoomTests.Seat(session, "binh", table);
            TableHandlers.Tell(session.Server, table, TableHandlers.Joined(binh), binh);
            new TableHandlers(session.Server).Ready(binh);
            // Start is pressed only once my table shows binh as ready.
            Assert.True(Player.RunUntil(() => GameObject.Find("ListPlayerUI[1]/UserUI/ReadyIcon") != null, 5));
            Player.Execute("BtnStart StartAction");
            return binh;
        }

        // binh leaves: he is answered, but keeps his seat at the server and at my table.
        private static void LeavesButStays(Session session, Account binh)
        {
            Table table = session.Server.Tables.TableOf(binh);
            Assert.Equal(1, (int)new TableHandlers(session.Server).Leave(binh).Get("9"));
            // During the match, Leave keeps binh at the same table.
            Assert.Same(table, session.Server.Tables.TableOf(binh));
            Assert.Equal("binh", Text("ListPlayerUI[1]/UserUI/PlayerName"));
        }

        // The match is over: binh has paid, and is let go, from the server's table and from mine.
        private static void LetGo(Session session, Account binh, long money)
        {
            // Waits until binh's seat is emptied at my table, then checks that the server has let
            // him go.
            Assert.True(Player.RunUntil(() => GameObject.Find("ListPlayerUI[1]/UserUI") == null, 8));
            Assert.Null(session.Server.Tables.TableOf(binh));
            Assert.Equal(money, binh.Money);
            Assert.DoesNotContain("Exception", session.Output);
        }

        // At my new table of the game with bots, started: once it is my turn, the app is left and started again; my
        // cards are back, I act, and the match goes on.
        private static void ComeBack(string game, string scene, Func<bool> myTurn, Action act, Func<bool> goesOn)
        {
            using (Session session = new Session())
            {
                TienLenTests.StartAtMyTable(session, game, scene);
                Assert.True(Player.RunUntil(myTurn, 5), scene + ": not my turn");
                // Taken before the restart, to compare once the app has rejoined.
                List<string> cards = MyCards();

                session.Restart();
                // The restart goes through the splash scene, so the rejoin comes from the login
                // path.
                Player.Start("SplashScene");
                session.WaitForScene(scene);
                // The scene must have finished loading before the turn is checked.
                Assert.True(Player.RunUntil(() => BaseGameController.topController.isFinishLoad && myTurn(), 5), scene + ": not my turn again");
                Assert.Equal(cards, MyCards());
                act();
                Assert.True(Player.RunUntil(goesOn, 5), scene + ": the match did not go on");
                Assert.DoesNotContain("Exception", session.Output);
            }
        }

        // my cards by name, in order
        private static List<string> MyCards()
        {
            GameObject view = Session.Find<IngamePlayerController>("ListPlayerUI[0]").OnHandCardView;
            OnhandCardController hand = view.GetComponent<OnhandCardController>();
            // A Poker hand has a PokerOnhandCardController instead. Names are sorted so the order
            // in which cards come back does not matter.
            return (hand != null ? hand.ListCard : view.GetComponent<PokerOnhandCardController>().ListCard).Select(card => card.name).OrderBy(name => name).ToList();
        }

        private static OnhandCardController Hand(int seat)
        {
            // Returns null for a hand view without an OnhandCardController, which MyCards allows
            // for.
            return Session.Find<IngamePlayerController>("ListPlayerUI[" + seat + "]").OnHandCardView.GetComponent<OnhandCardController>();
        }

        private static bool Interactable(string button)
        {
            GameObject found = GameObject.Find(button);
            // An absent button counts as not interactable instead of throwing.
            return found != null && found.GetComponent<Button>().interactable;
        }

        private static string Text(string name)
        {
            GameObject found = GameObject.Find(name);
            return found == null ? null : found.GetComponent<Text>().text;
        }
    }
}
