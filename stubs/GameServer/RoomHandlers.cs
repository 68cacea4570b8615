// Part of the game server stand-in: a game's lobby: its bet levels (57), its tables (83), joining a table and play now (59).
using System;
using System.Collections.Generic;

namespace GameServer
{
    public class RoomHandlers
    {
        public const int JoinRoom = 59;
        public const int PlayGame = 100;

        private const string NoBets = "0#0#0#0#0#0";

        private readonly Server server;

        public RoomHandlers(Server server)
        {
            this.server = server;
        }

        public void RegisterAll(Dispatcher dispatcher)
        {
            dispatcher.Register(57, EnterZone);
            dispatcher.Register(83, WaitingList);
            dispatcher.Register(JoinRoom, Join);
        }

        // {"0":57,"9":1,"j":[{"6":bet},…]}: the bet levels
        private Reply EnterZone(Connection connection, Request request)
        {
            List<Reply> levels = new List<Reply>();
            foreach (long bet in Tables.Bets)
            {
                levels.Add(new Reply().Set("6", bet));
            }
            return Reply.Ok(57).Set("j", levels);
        }

        // {"0":83,"9":1,"j":["match id|bet|capacity|players|playing",…]}: the tables of the game "zone" at the bet level "level"
        private Reply WaitingList(Connection connection, Request request)
        {
            List<string> rows = new List<string>();
            lock (server.Tables)
            {
                foreach (Table table in server.Tables.Of(request.GetInt("zone", 0), Tables.Bets[request.GetInt("level", 0)]))
                {
                    rows.Add(table.MatchId + "|" + table.Bet + "|" + table.Seats.Length + "|" + table.PlayersFrom(0).Count + "|" + (table.Playing ? 1 : 0));
                }
            }
            return Reply.Ok(83).Set("j", rows);
        }

        // The table of match id "8", or play now ("b" 1) in the game "a" at the bet "6". A table that was empty is
        // answered as a new one (SERVER_PLAY_GAME), else JOIN_ROOM, and the others seated are told (60). A player who
        // left the running match and comes back plays it again.
        private Reply Join(Connection connection, Request request)
        {
            Account account = connection.Account;
            lock (server.Tables)
            {
                long bet;
                long.TryParse(request.Get("6"), out bet);
                Table table = request.GetInt("b", 0) == 1 ? server.Tables.PlayNow(request.GetInt("a", 0), bet) : server.Tables.Find(request.GetInt("8", 0));
                if (table == null)
                {
                    return Reply.Refused(JoinRoom, Tables.NoSuchTable);
                }
                table.Left.Remove(account);
                bool back = table.SeatOf(account) >= 0;
                bool empty = table.PlayersFrom(0).Count == 0;
                string refusal = server.Tables.Join(account, table);
                if (refusal != null)
                {
                    return Reply.Refused(JoinRoom, refusal);
                }
                if (empty)
                {
                    return Reply.Ok(PlayGame).Set("8", table.MatchId.ToString()).Set("5", account.Money).Set("a", table.Bet).Set("b", table.Seats.Length);
                }
                if (!back)
                {
                    TableHandlers.Tell(server, table, TableHandlers.Joined(account), account);
                }
                return Joined(table, account);
            }
        }

        // JOIN_ROOM with what MatchManager reads for the table's game; the players from the receiver's seat on, those not
        // dealt into the running match watching it; the game adds the running match.
        private static Reply Joined(Table table, Account me)
        {
            List<Reply> players = new List<Reply>();
            Dictionary<Account, Reply> rows = new Dictionary<Account, Reply>();
            foreach (Account player in table.PlayersFrom(table.SeatOf(me)))
            {
                int ready = table.Ready.Contains(player) ? 1 : 0;
                int watching = table.Playing && !table.InMatch.Contains(player) ? 1 : 0;
                rows[player] = table.GameId == 4
                    ? new Reply().Set("7", player.Uid).Set("5", player.Money).Set("a", player.Avatar).Set("4", player.Name).Set("c", ready).Set("b", watching)
                    : new Reply().Set("3", player.Uid).Set("5", player.Money).Set("y", player.Avatar).Set("4", player.Name).Set("z", player.Level).Set("u", ready).Set("w", watching);
                players.Add(rows[player]);
            }
            int playing = table.Playing ? 1 : 0;
            Reply reply = table.GameId == 4
                ? Reply.Ok(JoinRoom).Set("8", table.MatchId.ToString()).Set("j", table.Bet).Set("l", table.Seats.Length).Set("g", playing)
                    .Set("k", table.MatchId).Set("m", table.Owner.Uid).Set("n", "").Set("h", 0).Set("i", 0).Set("o", 0).Set("p", "").Set("f", players)
                : Reply.Ok(JoinRoom).Set("8", table.MatchId.ToString()).Set("c", table.Bet).Set("d", table.Seats.Length).Set("e", playing)
                    .Set("f", table.GameId).Set("b", table.MatchId).Set("a", table.Owner.Uid).Set("t", players);
            if (table.GameId == 3)
            {
                reply.Set("z", 0).Set("y", 0).Set("x", 0).Set("k", 0).Set("l", 0).Set("q", 0).Set("w", "");
            }
            if (table.GameId == 10 || table.GameId == 17)
            {
                reply.Set("y", NoBets).Set("x", NoBets).Set("m", 0).Set("p", NoBets);
            }
            Action<Table, Account, Reply, Dictionary<Account, Reply>> state;
            if (table.Playing && Table.States.TryGetValue(table.GameId, out state))
            {
                state(table, me, reply, rows);
            }
            return reply;
        }
    }
}
