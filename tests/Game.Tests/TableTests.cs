using System.Linq;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class TableTests
    {
        // I sit at chu's Tiến lên table, get ready, own it when chu leaves, and start: bots take the empty seats; the deal
        // leaves the table named in the label.
        [Fact]
        public void SitGetReadyAndStartWithBots()
        {
            using (Session session = new Session())
            {
                // The first table of game 7 at a 1.000 stake.
                Table table = session.Server.Tables.Of(7, 1000)[0];
                Account chu = AtChusTable(session, table);
                // The client always shows itself in seat 0; other players go in the seats after
                // it.
                Assert.Equal("an", NameAt(0));
                Assert.Equal("chu", NameAt(1));
                Assert.Equal("50.000", Session.Find<Text>("ListPlayerUI[1]/UserUI/PlayerMoney").text);
                Assert.NotNull(GameObject.Find("ListPlayerUI[1]/UserUI/OwnerIcon"));
                Assert.Null(NameAt(2));
                Assert.Equal(MPHelper.getMatchDetailText(7, table.MatchId, table.MatchId.ToString(), 1000), Session.Find<Text>("TxtMatchDetail").text);
                // Only the owner gets BtnStart.
                Assert.Null(GameObject.Find("BtnStart"));

                Player.Execute("BtnReady ReadyAction");
                // The icon appears only once the server has accepted the ready.
                Assert.True(Player.RunUntil(() => GameObject.Find("ListPlayerUI[0]/UserUI/ReadyIcon") != null, 5));
                Assert.False(Session.Find<Button>("BtnReady").interactable);

                // chu leaves on the server directly, as if from another client.
                new TableHandlers(session.Server).Leave(chu);
                Assert.Equal("Bạn trở thành chủ bàn mới.", Session.TakeNotification());
                Assert.Null(NameAt(1));
                Assert.Null(GameObject.Find("BtnReady"));

                Player.Execute("BtnStart StartAction");
                // Seat 3 is the last to fill, so its ready icon means all three bots have joined.
                Assert.True(Player.RunUntil(() => GameObject.Find("ListPlayerUI[3]/UserUI/ReadyIcon") != null, 5));
                // each join is handled on its own task, as the game's code does, so the seats may fill in any order
                Assert.Equal(new[] { "Bot1", "Bot2", "Bot3" }, new[] { NameAt(1), NameAt(2), NameAt(3) }.OrderBy(name => name));
                // 13 cards each in Tiến lên.
                Assert.True(Player.RunUntil(() => Session.Find<OnhandCardController>("ListPlayerUI[0]/OnHandCardView").ListCard.Count == 13, 5));
                Assert.Equal("Tiến lên - Bàn " + table.MatchId + " - Cược 1.000", Session.Find<Text>("TxtMatchDetail").text);
                // Exceptions on the client's threads end up only in the log, so the log is checked
                // as well.
                Assert.DoesNotContain("Exception", session.Output);
            }
        }

        // At my Xì tố table: the settings, money received, then leaving asks first and goes back to the tables.
        [Fact]
        public void SettingsMoneyAndLeaveBackToTheRoom()
        {
            using (Session session = new Session())
            {
                Account me = SitAt(session, "XITO", "RoomScene PlayNowAction", "XiToScene");
                Player.Execute("XiToScene InGameAction 6");
                Assert.NotNull(GameObject.Find("PopUpSetting(Clone)/Dialog"));

                // 50.000 + 5.000 = 55.000, pushed by the server with no action from the client.
                session.Server.AddMoney("an", 5000);
                Assert.True(Player.RunUntil(() => Session.Find<Text>("ListPlayerUI[0]/UserUI/PlayerMoney").text == "55.000", 5));

                Player.Execute("XiToScene InGameAction 0");
                Assert.Equal("Bạn có muốn thoát game không?", Session.Find<Text>("PopUp(Clone)/Dialog/contentText").text);
                Player.Execute("click PopUp(Clone)/Dialog/btn1");
                RoomTests.EnterRoom(session);
                Assert.Equal("55.000", Session.Find<Text>("PlayerMoney").text);
                // Leaving also frees the seat on the server.
                Assert.Null(session.Server.Tables.TableOf(me));
                Assert.DoesNotContain("Exception", session.Output);
            }
        }

        // binh joins my Xì tố table; we chat; I open his profile and kick him.
        [Fact]
        public void ChatThenKickFromTheProfile()
        {
            using (Session session = new Session())
            {
                Account me = SitAt(session, "XITO", "RoomScene PlayNowAction", "XiToScene");
                Account binh = Joins(session, "binh", session.Server.Tables.TableOf(me));
                Assert.True(Player.RunUntil(() => NameAt(1) == "binh", 5));

                Player.Execute("XiToScene ChatAction");
                Player.Execute("TxtChat = xin chào");
                Player.Execute("PopupChatInGame SendChatAction");
                Assert.True(Player.RunUntil(() => GameObject.Find("ChatItem(Clone)/MsgChat") != null, 5));
                Assert.Equal("xin chào", Session.Find<Text>("ChatItem(Clone)/MsgChat").text);
                // My own message shows in the bubble of seat 0.
                Assert.Equal("xin chào", Session.Find<Text>("ListPlayerUI[0]/ChatBubble/MsgChat").text);
                new TableHandlers(session.Server).Chat(binh, "chào bạn");
                Assert.True(Player.RunUntil(() => Session.Find<Text>("ListPlayerUI[1]/ChatBubble/MsgChat").text == "chào bạn", 5));

                Player.Execute("ListPlayerUI[1] ProfileAction");
                Assert.True(Player.RunUntil(() => GameObject.Find("PopUpUserProfile(Clone)/Dialog/btnKick") != null, 5));
                Assert.Equal("binh", Session.Find<Text>("PopUpUserProfile(Clone)/Dialog/PlayerName").text);
                Player.Execute("click PopUpUserProfile(Clone)/Dialog/btnKick");
                Assert.True(Player.RunUntil(() => NameAt(1) == null, 5));
                Assert.Null(session.Server.Tables.TableOf(binh));
                Assert.DoesNotContain("Exception", session.Output);
            }
        }

        // A start by a player who does not own the table, or while someone is not ready, and a kick of a player who has gone.
        [Fact]
        public void TableActionsRefusedByTheServer()
        {
            using (Session session = new Session())
            {
                Table table = session.Server.Tables.Of(7, 1000)[0];
                Account chu = AtChusTable(session, table);
                // Sent to the scene directly, because the client shows no BtnStart to a player who
                // is not the owner.
                Player.Execute("TienLenScene StartAction");
                Assert.Equal(TableHandlers.NotOwner, Session.TakeNotification());

                new TableHandlers(session.Server).Leave(chu);
                // The "new owner" notification is taken so the next TakeNotification reads the
                // refusal.
                Session.TakeNotification();
                Account binh = Joins(session, "binh", table);
                Assert.True(Player.RunUntil(() => NameAt(1) == "binh", 5));
                Player.Execute("BtnStart StartAction");
                Assert.Equal(TableHandlers.NotAllReady, Session.TakeNotification());

                Player.Execute("ListPlayerUI[1] ProfileAction");
                Assert.True(Player.RunUntil(() => GameObject.Find("PopUpUserProfile(Clone)/Dialog/btnKick") != null, 5));
                // binh leaves on the server with no message to the client, so the profile and the
                // kick button stay up.
                new TableHandlers(session.Server).Leave(binh);
                Player.Execute("click PopUpUserProfile(Clone)/Dialog/btnKick");
                Assert.Equal(TableHandlers.NoSuchPlayer, Session.TakeNotification());
            }
        }

        // At chu's Tiến lên table, mine once he leaves, the server passes the table to binh: I am told once it is done. A
        // start whose order names a player not yet shown deals to the players shown.
        [Fact]
        public void OwnerLeftAndAStartWithAPlayerNotYetShown()
        {
            using (Session session = new Session())
            {
                Table table = session.Server.Tables.Of(7, 1000)[0];
                Account chu = AtChusTable(session, table);
                new TableHandlers(session.Server).Leave(chu);
                Session.TakeNotification();
                Account binh = Joins(session, "binh", table);
                Assert.True(Player.RunUntil(() => NameAt(1) == "binh", 5));
                TableHandlers.Tell(session.Server, table, Reply.Ok(11).Set("a", binh.Uid), null);
                Assert.True(Player.RunUntil(() => Notified("TienLenScene", "Bạn đã mất quyền chủ bàn."), 5));

                // em is seated on the server only. Nobody is told, so the client never shows em.
                Account em = RoomTests.Seat(session, "em", table);
                new TableHandlers(session.Server).Ready(em);
                new TableHandlers(session.Server).Ready(binh);
                // The start is sent on the server in an's name.
                new TableHandlers(session.Server).Start(session.Server.Accounts.FindByName("an"));
                // The deal still reaches me, although its order names em.
                Assert.True(Player.RunUntil(() => Session.Find<OnhandCardController>("ListPlayerUI[0]/OnHandCardView").ListCard.Count == 13, 5));
            }
        }

        // At my Phỏm table the server passes the table to binh: I am told once it is done.
        [Fact]
        public void OwnerChangedAtMyTable()
        {
            using (Session session = new Session())
            {
                Table table = session.Server.Tables.TableOf(TienLenTests.AtMyNewTable(session, "PHOM SelectGame", "PhomScene"));
                Account binh = Joins(session, "binh", table);
                Assert.True(Player.RunUntil(() => NameAt(1) == "binh", 5));
                TableHandlers.Tell(session.Server, table, Reply.Ok(5).Set("z", binh.Uid), null);
                Assert.True(Player.RunUntil(() => Notified("PhomScene", "Bạn đã mất quyền chủ bàn."), 5));
            }
        }

        // Logs in as "an", opens the game's tables with its lobby button, sits (the given line) and waits for the seats.
        internal static Account SitAt(Session session, string game, string sit, string scene)
        {
            Account me = session.LogInToHome("an");
            Player.Execute(game + " SelectGame");
            RoomTests.EnterRoom(session);
            Player.Execute(sit);
            session.WaitForScene(scene);
            // Seats and names fill in after the scene opens; isFinishLoad marks the end.
            Assert.True(Player.RunUntil(() => BaseGameController.topController.isFinishLoad, 5));
            return me;
        }

        // chu owns the Tiến lên table; I sit at it from the lobby.
        private static Account AtChusTable(Session session, Table table)
        {
            Account chu = RoomTests.Seat(session, "chu", table);
            SitAt(session, "TLMNDL", "click Table" + table.MatchId, "TienLenScene");
            return chu;
        }

        // Another player sits at the table, as the lobby seats them, and the players there are told.
        private static Account Joins(Session session, string name, Table table)
        {
            Account account = RoomTests.Seat(session, name, table);
            // The joiner is left out of the message about their own join.
            TableHandlers.Tell(session.Server, table, TableHandlers.Joined(account), account);
            return account;
        }

        // Whether an in-game notification with the text is shown.
        private static bool Notified(string scene, string text)
        {
            foreach (Transform child in GameObject.Find(scene).transform)
            {
                // In-game notifications are direct children of the scene's root object.
                if (child.name == "notification(Clone)" && child.GetComponentInChildren<Text>().text == text)
                {
                    return true;
                }
            }
            return false;
        }

        private static string NameAt(int seat)
        {
            GameObject name = GameObject.Find("ListPlayerUI[" + seat + "]/UserUI/PlayerName");
            // Null for an empty seat.
            return name == null ? null : name.GetComponent<Text>().text;
        }
    }
}
