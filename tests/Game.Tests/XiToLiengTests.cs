using System.Linq;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class XiToLiengTests
    {
        // At my Xì tố table with four bots: I show a card, raise on the third, check the fourth and the fifth, face down;
        // at the showdown every hand is shown with its type and the pot goes to the best one.
        [Fact]
        public void XiToShowRaiseCheckAndShowdown()
        {
            using (Session session = new Session())
            {
                Account me = TableTests.SitAt(session, "XITO", "RoomScene PlayNowAction", "XiToScene");
                Player.Execute("BtnStart StartAction");
                Assert.True(Player.RunUntil(() => GameObject.Find("SelectCard/Dialog") != null && Hand(4).ListCard.Count == 2 && Id(4, 1) != "-1", 5));
                Assert.Equal("-1", Id(4, 0));
                string shown = Id(0, 0);
                Assert.NotNull(GameObject.Find("SelectCard/Dialog/" + Id(0, 1)));
                Player.Execute(shown + " SelectCardAction");

                Assert.True(Player.RunUntil(() => Hand(0).ListCard.Count == 3 && Session.Find<Button>("BtnTo").interactable, 5));
                Assert.Equal(shown, Id(0, 1));
                Assert.Null(GameObject.Find("SelectCard"));
                Assert.Equal("XEM BÀI", Text("BtnXemBai"));
                Player.Execute("BtnTo ToAction");
                Assert.Equal("1K", Text("ToPopUp/LblMoney"));
                Player.Execute("ToPopUp CallPopupAction");
                Assert.True(Player.RunUntil(() => Hand(0).ListCard.Count == 4 && Session.Find<Button>("BtnXemBai").interactable, 5));
                Assert.Equal("Tổng: 10K", Text("TotalBet"));
                Assert.Equal("2.000", Seat(0).BetMoney.text);

                Player.Execute("BtnXemBai ViewCardAction");
                Assert.True(Player.RunUntil(() => Hand(0).ListCard.Count == 5 && Session.Find<Button>("BtnXemBai").interactable, 5));
                Assert.Equal("-1", Id(4, 4));
                Assert.NotEqual("-1", Id(0, 4));
                Player.Execute("BtnXemBai ViewCardAction");
                Assert.True(Player.RunUntil(() => Enumerable.Range(0, 5).All(seat => Seat(seat).EndStatus.text.Length > 0), 5));
                Assert.Equal(me.Money == 58000 ? "Thắng" : "Thua", Seat(0).EndStatus.text);
                Assert.Equal(me.Money == 58000 ? "58.000" : "48.000", Text("ListPlayerUI[0]/UserUI/PlayerMoney"));
                Assert.True(Enumerable.Range(0, 5).All(seat => Hand(seat).ListCard.Count == 5 && Hand(seat).TypeCard.gameObject.activeSelf));
                Assert.DoesNotContain("-1", Enumerable.Range(0, 5).Select(seat => Id(seat, 0)));
                Assert.StartsWith("text_", Session.Find<Image>("ListPlayerUI[0]/OnHandCardView/TypeCard/ImgCardType").sprite.name);
                Assert.DoesNotContain("Exception", session.Output);
            }
        }

        // Liêng with five bots: I go all in, the bots fold, and the pot is mine, with my points; in the next hand I fold
        // and lose my ante, and the bots check to the end.
        [Fact]
        public void LiengAllInThenFoldAndThePoints()
        {
            using (Session session = new Session())
            {
                Account me = TableTests.SitAt(session, "LIENG", "RoomScene PlayNowAction", "LiengScene");
                Player.Execute("BtnStart StartAction");
                Assert.True(Player.RunUntil(() => Hand(0).ListCard.Count == 3 && Session.Find<Button>("BtnAllIn").interactable, 5));
                Assert.Equal(new[] { "-1", "-1", "-1" }, Hand(5).ListCard.Select(card => card.GetComponent<CardController>().Id));
                Assert.Equal("Tổng: 6K", Text("TotalBet"));
                int points = Hand(0).ListCard.Select(card => int.Parse(card.GetComponent<CardController>().Id) % 13).Sum(rank => rank < 10 ? rank : 0) % 10;

                Player.Execute("BtnAllIn AllInAction");
                Assert.True(Player.RunUntil(() => Seat(0).EndStatus.text.Length > 0, 5));
                Assert.Equal(points + " điểm", Seat(0).EndStatus.text);
                Assert.Equal("Úp bỏ", Seat(1).BetStatus.text);
                Assert.Equal(55000, me.Money);
                Assert.Equal("+5.000", Seat(0).MoneyChange.text);

                Assert.True(Player.RunUntil(() => GameObject.Find("BtnStart") != null, 5));
                Player.Execute("BtnStart StartAction");
                Assert.True(Player.RunUntil(() => Hand(0).ListCard.Count == 3 && Session.Find<Button>("BtnUpBo").interactable, 5));
                Player.Execute("BtnUpBo UpboAction");
                Assert.True(Player.RunUntil(() => Seat(0).EndStatus.text == "Thua" && Seat(5).EndStatus.text.EndsWith(" điểm"), 5));
                Assert.Equal("Úp bỏ", Seat(0).BetStatus.text);
                Assert.Equal(54000, me.Money);
                Assert.Equal("-1", Id(5, 0));
                Assert.DoesNotContain("Exception", session.Output);
            }
        }

        // I sit at binh's Liêng table while a hand is played there (a bot has left): I watch it, no bet button shown.
        [Fact]
        public void LiengJoinedWhileAHandIsPlayedToWatch()
        {
            using (Session session = new Session())
            {
                Table table = session.Server.Tables.Of(13, 1000)[0];
                Account binh = RoomTests.Seat(session, "binh", table);
                new TableHandlers(session.Server).Start(binh);
                session.Server.Tables.Leave(table.Seats[2], table);
                TableTests.SitAt(session, "LIENG", "click Table" + table.MatchId, "LiengScene");
                Assert.True(Player.RunUntil(() => GameObject.Find("notification(Clone)/contentText") != null, 5));
                Assert.Equal("Bàn đang chơi vui lòng đợi hết ván.", Text("notification(Clone)/contentText"));
                Assert.Null(GameObject.Find("BtnTo"));
                Assert.DoesNotContain("Exception", session.Output);
            }
        }

        // In Xì tố, the card shown must be one of mine, and once.
        [Fact]
        public void XiToCardsRefusedByTheServer()
        {
            using (Session session = new Session())
            {
                Account me = TableTests.SitAt(session, "XITO", "RoomScene PlayNowAction", "XiToScene");
                string match = session.Server.Tables.TableOf(me).MatchId.ToString();
                Player.Execute("BtnStart StartAction");
                Assert.True(Player.RunUntil(() => GameObject.Find("SelectCard/Dialog") != null && Id(4, 1) != "-1", 5));
                UDPConnection.getInstance().sendRequest(RequestDataModel.OpenXiToCard(Id(4, 1), match));
                Assert.Equal(XiToGame.NotYourCard, Session.TakeNotification());
                Player.Execute(Id(0, 0) + " SelectCardAction");
                UDPConnection.getInstance().sendRequest(RequestDataModel.OpenXiToCard(Id(0, 1), match));
                Assert.Equal(XiToGame.NotYourCard, Session.TakeNotification());
            }
        }

        private static IngamePlayerController Seat(int seat)
        {
            return Session.Find<IngamePlayerController>("ListPlayerUI[" + seat + "]");
        }

        private static OnhandCardController Hand(int seat)
        {
            return Seat(seat).OnHandCardView.GetComponent<OnhandCardController>();
        }

        private static string Id(int seat, int card)
        {
            return Hand(seat).ListCard[card].GetComponent<CardController>().Id;
        }

        private static string Text(string name)
        {
            return Session.Find<Text>(name).text;
        }
    }
}
