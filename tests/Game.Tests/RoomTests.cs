/*
 * Exercises the room lobby and the play scenes it leads to, seating accounts directly on
 * session.Server.Tables while Player commands drive the client. Seat and Leave change Tables while
 * holding a lock on the Tables object, the same lock JoinRefusedByTheServer takes; Seat also
 * asserts that Join returned null. Tables.Of(game, bet) is indexed from 0 for the tables of one
 * game at one bet. EnterRoom waits for the lobby to list tables. OpenedMatch waits for the game's
 * play scene to finish loading and returns its MatchManager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class RoomTests
    {
        [Fact]
        public void SeeTheTablesJoinOneAndGoBack()
        {
            using (Session session = new Session())
            {
                // Game 7 at bet 1000, listed by the TLMNDL lobby at its first level as bet 1K with
                // 1 of 4 seats taken.
                GameServer.Table table = session.Server.Tables.Of(7, 1000)[0];
                GameServer.Account host = Seat(session, "chu", table);
                session.LogInToHome("an");
                Player.Execute("TLMNDL SelectGame");
                EnterRoom(session);
                Assert.Equal("1K", Session.Find<Text>("Level0/Money").text);
                Assert.Equal("100K", Session.Find<Text>("Level2/Money").text);
                Assert.Equal("Bàn " + table.MatchId + " - Cược 1K - 1/4", Session.Find<Text>("Table" + table.MatchId).text);
                Assert.Equal("50.000", Session.Find<Text>("PlayerMoney").text);

                // Level1 switches the list to the 10000 tables, so the 1000 table goes away and a
                // 10000 one shows.
                Player.Execute("click Level1");
                Assert.True(Player.RunUntil(() => GameObject.Find("Table" + table.MatchId) == null, 5));
                Assert.True(GameObject.Find("Table" + session.Server.Tables.Of(7, 10000)[1].MatchId) != null);
                Player.Execute("RoomScene BackAction");
                session.WaitForScene("HomeScene");

                Player.Execute("TLMNDL SelectGame");
                EnterRoom(session);
                Player.Execute("click Table" + table.MatchId);
                session.WaitForScene("TienLenScene");
                PlayTienLenController play = Session.Find<PlayTienLenController>("TienLenScene");
                Assert.Equal(table.MatchId.ToString(), play._MatchManager.Match_id);
                Assert.Equal(host.Uid, play._MatchManager.OwnerID);
                // The client puts me first in ListPlayer, ahead of the host who joined earlier,
                // and binds ListPlayerUI[0] to me.
                Assert.Equal(new[] { BaseGameController.myPlayer.Uid, host.Uid }, play._MatchManager.ListPlayer.ConvertAll(p => p.Uid));
                Assert.Same(play.ListPlayerUI[0], play._MatchManager.ListPlayer[0].PlayerUI);
                Assert.DoesNotContain("Exception", session.Output);
            }
        }

        // Each game: play now opens an empty table as mine (SERVER_PLAY_GAME); at a table with another player the join
        // (JOIN_ROOM) seats me first. Between the two the server forgets my seat, as leaving the table will.
        [Fact]
        public void EveryPlaySceneOpensWithMeSeated()
        {
            using (Session session = new Session())
            {
                GameServer.Account me = session.LogInToHome("an");
                foreach (int game in new[] { 1, 2, 3, 4, 7, 8, 10, 12, 13, 17 })
                {
                    // Sets the game directly and reloads the lobby instead of pressing a game
                    // button.
                    BaseGameController.appConfig.gameID = game;
                    SceneManager.LoadScene("RoomScene");
                    EnterRoom(session);
                    Player.Execute("RoomScene PlayNowAction");
                    MatchManager match = OpenedMatch(session, game);
                    Assert.Equal(new[] { me.Uid }, match.ListPlayer.ConvertAll(p => p.Uid));
                    Assert.Equal(me.Uid, match.OwnerID);

                    // Remembers the new table before Leave empties it, so another account can be
                    // seated there.
                    GameServer.Table table = session.Server.Tables.TableOf(me);
                    Leave(session, me);
                    // With the seat and the owner cleared, this account becomes the table's only
                    // player and its owner, so play now joins it.
                    GameServer.Account other = Seat(session, "p" + game, table);
                    SceneManager.LoadScene("RoomScene");
                    EnterRoom(session);
                    Player.Execute("RoomScene PlayNowAction");
                    match = OpenedMatch(session, game);
                    Assert.Equal(new[] { me.Uid, other.Uid }, match.ListPlayer.ConvertAll(p => p.Uid));
                    Assert.Equal(other.Uid, match.OwnerID);
                    // Leaves again so the next game starts with me unseated.
                    Leave(session, me);
                }
                Assert.DoesNotContain("Exception", session.Output);
            }
        }

        [Fact]
        public void RejoinLandsInTheUnfinishedMatch()
        {
            using (Session session = new Session())
            {
                GameServer.Table table = session.Server.Tables.Of(4, 1000)[0];
                // Both are seated before login, so the login alone must take me to the Phom play
                // scene.
                Seat(session, "chu", table);
                GameServer.Account me = Seat(session, "an", table);
                session.StartAtLogin();
                Player.Execute("TxtUserName = an");
                Player.Execute("TxtPass = pw");
                Player.Execute("LoginScene LoginAction");
                session.WaitForScene("PhomScene");
                Assert.True(Player.RunUntil(() => Session.Find<PlayPhomController>("PhomScene").isFinishLoad, 5));
                Assert.Equal(me.Uid, Session.Find<PlayPhomController>("PhomScene")._MatchManager.ListPlayer[0].Uid);
            }
        }

        [Fact]
        public void JoinRefusedByTheServer()
        {
            using (Session session = new Session())
            {
                GameServer.Table full = session.Server.Tables.Of(7, 1000)[0];
                for (int i = 0; i < 4; i++)
                {
                    Seat(session, "p" + i, full);
                }
                GameServer.Account me = session.LogInToHome("an");
                Player.Execute("TLMNDL SelectGame");
                EnterRoom(session);
                Player.Execute("click Table" + full.MatchId);
                Assert.Equal(GameServer.Tables.TableFull, Session.TakeNotification());

                // Level2's bet of 100000 is above the 50000 login balance.
                Player.Execute("click Level2");
                Assert.True(Player.RunUntil(() => GameObject.Find("Table" + session.Server.Tables.Of(7, 100000)[0].MatchId) != null, 5));
                Player.Execute("click Table" + session.Server.Tables.Of(7, 100000)[0].MatchId);
                Assert.Equal(GameServer.Tables.TooLittleMoney, Session.TakeNotification());

                lock (session.Server.Tables)
                {
                    // Seats me at a game-1 table on the server. The next join is expected to be
                    // refused as SeatTaken even though its 100000 bet is also too high, so that
                    // check must come first.
                    session.Server.Tables.Join(me, session.Server.Tables.Of(1, 1000)[0]);
                }
                Player.Execute("click Table" + session.Server.Tables.Of(7, 100000)[1].MatchId);
                Assert.Equal(GameServer.Tables.SeatTaken, Session.TakeNotification());
                // Every refusal leaves the client in the lobby.
                Assert.Equal("RoomScene", Player.CurrentScene);
            }
        }

        internal static GameServer.Account Seat(Session session, string name, GameServer.Table table)
        {
            GameServer.Account account = session.Server.Accounts.Register(name, "pw");
            lock (session.Server.Tables)
            {
                // A null result from Join means the account was seated.
                Assert.Null(session.Server.Tables.Join(account, table));
            }
            return account;
        }

        // Waits for the lobby with the tables of its first bet level.
        internal static void EnterRoom(Session session)
        {
            session.WaitForScene("RoomScene");
            // More than one child under Tables is taken to mean the first level's tables are
            // listed.
            Assert.True(Player.RunUntil(() => GameObject.Find("Tables").transform.childCount > 1, 5));
        }

        // The match of the play scene of the game, once the scene has seated its players.
        private static MatchManager OpenedMatch(Session session, int game)
        {
            session.WaitForScene(MPHelper.getNameScenePlay(game));
            Assert.True(Player.RunUntil(() => BaseGameController.topController.isFinishLoad, 5));
            // dynamic is used because the controller class differs per game; each one is expected
            // to expose _MatchManager and ListPlayerUI.
            MatchManager match = ((dynamic)BaseGameController.topController)._MatchManager;
            Assert.Same(((dynamic)BaseGameController.topController).ListPlayerUI[0], match.ListPlayer[0].PlayerUI);
            return match;
        }

        private static void Leave(Session session, GameServer.Account account)
        {
            lock (session.Server.Tables)
            {
                GameServer.Table table = session.Server.Tables.TableOf(account);
                // Clears only the server's seat and owner; the client is not told.
                table.Seats[table.SeatOf(account)] = null;
                table.Owner = null;
            }
        }
    }
}
