using System.Collections.Generic;
using System.Linq;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class TienLenTests : System.IDisposable
    {
        public TienLenTests()
        {
            TienLenGame.Deck = NoFourTwosInAHand;
        }

        public void Dispose()
        {
            TienLenGame.Deck = Cards.Shuffled;
        }

        // At my new Tiến lên table with bots: the deal, select and clear, sort, play one card (a lost card is
        // resynchronised when my turn comes back), then play the rest at once and win the match.
        [Fact]
        public void DealSortPlayAndWin()
        {
            using (Session session = new Session())
            {
                Account me = StartAtMyTable(session, "TLMNDL SelectGame", "TienLenScene");
                OnhandCardController hand = Hand(0);
                Assert.True(Player.RunUntil(() => hand.ListCard.Count == 13, 5));
                Assert.Equal(13, Hand(1).ListCard.Count);
                Assert.Equal("-1", Hand(1).ListCard[0].GetComponent<CardController>().Id);
                Assert.NotNull(GameObject.Find("ListPlayerUI[0]/UserUI/Thinking"));

                Player.Execute("TienLenScene DanhAction");
                Player.Execute("click " + hand.ListCard[5].name);
                Assert.True(hand.ListCard[5].GetComponent<CardController>().Selected);
                Player.Execute("TienLenScene BoChonAction");
                Assert.Equal(string.Empty, hand.GetListCardSelect());
                Player.Execute("TienLenScene ResortCardAction");
                List<int> order = hand.ListCard.ConvertAll(card => card.GetComponent<CardController>().Order());
                Assert.Equal(new SortedSet<int>(order), order);

                string lost = hand.ListCard[12].name;
                Object.Destroy(hand.ListCard[12]);
                hand.ListCard.RemoveAt(12);
                Player.Execute("click " + hand.ListCard[0].name);
                Player.Execute("TienLenScene DanhAction");
                Assert.True(Player.RunUntil(() => hand.ListCard.Exists(card => card.name == lost), 5));
                Assert.Equal(12, hand.ListCard.Count);
                Assert.Null(GameObject.Find("PopUpNotification(Clone)"));

                foreach (GameObject card in hand.ListCard)
                {
                    Player.Execute("click " + card.name);
                }
                Player.Execute("TienLenScene DanhAction");
                Assert.True(Player.RunUntil(() => Seat(0).EndStatus.text == "Nhất", 5));
                Assert.Equal(12, Session.Find<CenterCardPlaying>("CenterPlayingCard").transform.childCount - 1);
                Assert.Equal("+6.000", Seat(0).MoneyChange.text);
                Assert.Equal("Nhì", Seat(1).EndStatus.text);
                Assert.Equal(56000L, me.Money);
                Assert.True(Player.RunUntil(() => GameObject.Find("ListPlayerUI[3]/UserUI/ReadyIcon") != null, 5));
                Assert.NotNull(GameObject.Find("BtnStart"));
                Assert.Equal("56.000", Session.Find<Text>("ListPlayerUI[0]/UserUI/PlayerMoney").text);
                Assert.DoesNotContain("Exception", session.Output);
            }
        }

        // chu's table, which I own once he leaves: a bot in the first seat leads; two cards on its one are refused;
        // then I pass until it wins, and, left with too little money, I am sent back to the tables.
        [Fact]
        public void RefusedPlayThenLoseOutOfMoney()
        {
            using (Session session = new Session())
            {
                Table table = session.Server.Tables.Of(7, 1000)[0];
                Account chu = RoomTests.Seat(session, "chu", table);
                Account me = session.LogInToHome("an");
                Player.Execute("TLMNDL SelectGame");
                RoomTests.EnterRoom(session);
                Player.Execute("click Table" + table.MatchId);
                session.WaitForScene("TienLenScene");
                Assert.True(Player.RunUntil(() => BaseGameController.topController.isFinishLoad, 5));
                new TableHandlers(session.Server).Leave(chu);
                Session.TakeNotification();
                me.Money = 1500;
                Player.Execute("BtnStart StartAction");
                Assert.True(Player.RunUntil(() => Session.Find<CenterCardPlaying>("CenterPlayingCard").transform.childCount == 2, 5));

                Player.Execute("TienLenScene ResortCardAction");
                Player.Execute("click " + Hand(0).ListCard[0].name);
                Player.Execute("click " + Hand(0).ListCard[1].name);
                Player.Execute("TienLenScene DanhAction");
                Assert.Equal(TienLenGame.DoesNotBeat, Session.TakeNotification());

                for (int i = 0; i < 12; i++)
                {
                    Player.Execute("TienLenScene BoLuotAction");
                }
                Assert.True(Player.RunUntil(() => Seat(0).EndStatus.text == "Nhì", 5));
                Assert.Equal("-1.000", Seat(0).MoneyChange.text);
                RoomTests.EnterRoom(session);
                Player.Run(0.2f);
                Assert.Equal("500", Session.Find<Text>("PlayerMoney").text);
                Assert.Equal(500L, me.Money);
                Assert.Null(session.Server.Tables.TableOf(me));
                Assert.DoesNotContain("Exception", session.Output);
            }
        }

        // Sâm: a play before the answers is refused; I declare, cannot pass as the leader, am down to one card, and win;
        // in the next match I decline after the bots, and lead.
        [Fact]
        public void SamDeclaredThenDeclined()
        {
            using (Session session = new Session())
            {
                StartAtMyTable(session, "HomeScene SelectGameWin52 12", "SamLocScene");
                OnhandCardController hand = Hand(0);
                Assert.True(Player.RunUntil(() => Seat(3).ChatBubble.MsgChat.text == "Hủy sâm", 5));
                Assert.Equal(10, hand.ListCard.Count);
                Assert.Equal("Chờ người chơi báo sâm.", Session.Find<Text>("TxtBaoSam").text);
                Assert.NotNull(GameObject.Find("CounterTime"));
                Player.Execute("click " + hand.ListCard[0].name);
                Player.Execute("SamLocScene DanhAction");
                Assert.Equal(TienLenGame.NotYourTurn, Session.TakeNotification());

                Player.Execute("SamLocScene BaoSamAction");
                Assert.True(Player.RunUntil(() => Session.Find<Text>("TxtBaoSam").text == "Người chơi an đã báo sâm", 5));
                Assert.Null(GameObject.Find("BtnBaoSam"));
                Player.Execute("SamLocScene BoLuotAction");
                Assert.Equal(TienLenGame.LeaderMustPlay, Session.TakeNotification());
                for (int i = 1; i < 9; i++)
                {
                    Player.Execute("click " + hand.ListCard[i].name);
                }
                Player.Execute("SamLocScene DanhAction");
                Assert.True(Player.RunUntil(() => hand.ListCard.Count == 1 && Session.Find<Button>("BtnDanh").interactable, 5));
                Assert.Equal("Báo", Seat(0).BetStatus.text);
                Player.Execute("click " + hand.ListCard[0].name);
                Player.Execute("SamLocScene DanhAction");
                Assert.True(Player.RunUntil(() => Seat(0).EndStatus.text == "Thắng", 5));

                Player.Execute("BtnStart StartAction");
                Assert.True(Player.RunUntil(() => GameObject.Find("BtnHuySam") != null, 5));
                Player.Execute("SamLocScene HuySamAction");
                Assert.True(Player.RunUntil(() => GameObject.Find("BaoSamText") == null && Session.Find<Button>("BtnDanh").interactable, 5));
                Assert.Equal("Hủy sâm", Seat(0).ChatBubble.MsgChat.text);
                Assert.DoesNotContain("Exception", session.Output);
            }
        }

        // Logs in as "an", plays now in the game picked by the lobby line, and starts with bots.
        internal static Account StartAtMyTable(Session session, string game, string scene)
        {
            Account me = AtMyNewTable(session, game, scene);
            Player.Execute("BtnStart StartAction");
            return me;
        }

        // Logs in as "an" and plays now in the game picked by the lobby line: a new table, mine.
        internal static Account AtMyNewTable(Session session, string game, string scene)
        {
            Account me = session.LogInToHome("an");
            Player.Execute(game);
            RoomTests.EnterRoom(session);
            Player.Execute("RoomScene PlayNowAction");
            session.WaitForScene(scene);
            Assert.True(Player.RunUntil(() => BaseGameController.topController.isFinishLoad, 5));
            return me;
        }

        // A shuffled deck that deals the four 2s to more than one hand (of 13 or of 10), so no match ends at the deal.
        internal static List<int> NoFourTwosInAHand()
        {
            List<int> deck = Cards.Shuffled();
            List<int> twos = Enumerable.Range(0, deck.Count).Where(i => Cards.Rank(deck[i]) == 2).ToList();
            bool oneHand = twos.Select(i => i / 13).Distinct().Count() == 1 || twos.Select(i => i / 10).Distinct().Count() == 1;
            return oneHand ? NoFourTwosInAHand() : deck;
        }

        private static IngamePlayerController Seat(int seat)
        {
            return Session.Find<IngamePlayerController>("ListPlayerUI[" + seat + "]");
        }

        private static OnhandCardController Hand(int seat)
        {
            return Seat(seat).OnHandCardView.GetComponent<OnhandCardController>();
        }
    }
}
