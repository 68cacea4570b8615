// Part of the game server stand-in: at a table: ready (61), start (62), leave (6), kick (63), chat (70), a player's
// profile (67). Each answers the player and tells the others at the table.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public class TableHandlers
    {
        public const string NotAtTable = "Bạn không ngồi ở bàn nào.";
        public const string NotOwner = "Chỉ chủ bàn mới làm được việc này.";
        public const string NotAllReady = "Còn người chơi chưa sẵn sàng.";
        public const string NoSuchPlayer = "Người chơi không ở bàn này.";
        public const string InMatch = "Không thể đuổi người chơi đang chơi ván này.";

        private readonly Server server;

        public TableHandlers(Server server)
        {
            this.server = server;
        }

        public void RegisterAll(Dispatcher dispatcher)
        {
            dispatcher.Register(61, (connection, request) => Ready(connection.Account));
            dispatcher.Register(62, (connection, request) => Start(connection.Account));
            dispatcher.Register(6, (connection, request) => Leave(connection.Account));
            dispatcher.Register(63, (connection, request) => Kick(connection.Account, request.GetInt("3", 0)));
            dispatcher.Register(70, (connection, request) => Chat(connection.Account, request.Get("2")));
            dispatcher.Register(67, (connection, request) => Profile(connection.Account, request.GetInt("3", 0)));
        }

        // {"0":60,"9":1,"3":uid,"a":level,"5":money,"b":avatar,"4":name}: the account sat down
        public static Reply Joined(Account account)
        {
            return Reply.Ok(60).Set("3", account.Uid).Set("a", account.Level).Set("5", account.Money).Set("b", account.Avatar).Set("4", account.Name);
        }

        // Sends the push to everyone at the table who is online, but the one given.
        public static void Tell(Server server, Table table, Reply push, Account except)
        {
            foreach (Account player in table.PlayersFrom(0))
            {
                Connection to = server.ConnectionOf(player.Uid);
                if (player != except && to != null)
                {
                    to.Send(push);
                }
            }
        }

        // The refusal of an owner's action (null when the account owns the table).
        private static Reply OwnerOnly(int code, Table table, Account account)
        {
            if (table == null)
            {
                return Reply.Refused(code, NotAtTable);
            }
            return table.Owner != account ? Reply.Refused(code, NotOwner) : null;
        }

        // {"0":61,"9":1,"3":uid} to the whole table
        public Reply Ready(Account account)
        {
            lock (server.Tables)
            {
                Table table = server.Tables.TableOf(account);
                if (table == null)
                {
                    return Reply.Refused(61, NotAtTable);
                }
                table.Ready.Add(account);
                Reply ready = Reply.Ok(61).Set("3", account.Uid);
                Tell(server, table, ready, account);
                return ready;
            }
        }

        // The owner starts when every other player is ready: bots sit in the empty seats (60, 61), then the game deals.
        public Reply Start(Account account)
        {
            lock (server.Tables)
            {
                Table table = server.Tables.TableOf(account);
                Reply refused = OwnerOnly(62, table, account);
                if (refused != null)
                {
                    return refused;
                }
                if (table.PlayersFrom(0).Any(p => p != account && !table.Ready.Contains(p)))
                {
                    return Reply.Refused(62, NotAllReady);
                }
                foreach (Account bot in server.Tables.SeatBots(table))
                {
                    Tell(server, table, Joined(bot), null);
                    Tell(server, table, Reply.Ok(61).Set("3", bot.Uid), null);
                }
                Action<Server, Table> deal;
                if (Table.Deals.TryGetValue(table.GameId, out deal))
                {
                    table.Playing = true;
                    table.InMatch = table.PlayersFrom(0);
                    deal(server, table);
                }
                return Reply.Ok(62);
            }
        }

        // A match is over: the humans get ready again, the bots are ready at once (61 to the whole table).
        public static void ReadyAgain(Server server, Table table)
        {
            table.Ready.RemoveWhere(player => !player.Bot);
            foreach (Account bot in table.PlayersFrom(0).FindAll(player => player.Bot))
            {
                Tell(server, table, Reply.Ok(61).Set("3", bot.Uid), null);
            }
        }

        // {"0":6,"9":1,"3":uid,"5":money} to the leaver; {"0":6,"9":1,"3":uid,"z":new owner or 0} to the others (at Xóc
        // đĩa and Bầu cua tables "z" the dealer, 0 when there is none or the leaver was the one). A
        // player of the running match leaves it at its end (the game moves for them until then, and tells the others).
        public Reply Leave(Account account)
        {
            lock (server.Tables)
            {
                Table table = server.Tables.TableOf(account);
                if (table == null)
                {
                    return Reply.Refused(6, NotAtTable);
                }
                if (table.Playing && table.InMatch.Contains(account))
                {
                    table.Left.Add(account);
                    Action<Table> moves;
                    if (Table.Moves.TryGetValue(table.GameId, out moves))
                    {
                        moves(table);
                    }
                    return Reply.Ok(6).Set("3", account.Uid).Set("5", account.Money);
                }
                Account owner = table.Owner;
                server.Tables.Leave(account, table);
                int z = table.Owner != owner && table.Owner != null ? table.Owner.Uid : 0;
                Tell(server, table, Reply.Ok(6).Set("3", account.Uid).Set("z", table.GameId == 10 || table.GameId == 17 ? BowlGame.DealerAt(server, table) : z), account);
                return Reply.Ok(6).Set("3", account.Uid).Set("5", account.Money);
            }
        }

        // The owner sends a player away: {"0":63,"9":1,"3":uid} to the whole table, the kicked one included.
        public Reply Kick(Account account, int uid)
        {
            lock (server.Tables)
            {
                Table table = server.Tables.TableOf(account);
                Reply refused = OwnerOnly(63, table, account);
                if (refused != null)
                {
                    return refused;
                }
                Account kicked = table.PlayersFrom(0).Find(p => p.Uid == uid && p != account);
                if (kicked == null)
                {
                    return Reply.Refused(63, NoSuchPlayer);
                }
                if (table.Playing && table.InMatch.Contains(kicked))
                {
                    return Reply.Refused(63, InMatch);
                }
                Reply push = Reply.Ok(63).Set("3", uid);
                Tell(server, table, push, account);
                server.Tables.Leave(kicked, table);
                return push;
            }
        }

        // {"0":70,"9":1,"a":name,"2":text} to the whole table
        public Reply Chat(Account account, string text)
        {
            lock (server.Tables)
            {
                Table table = server.Tables.TableOf(account);
                if (table == null)
                {
                    return Reply.Refused(70, NotAtTable);
                }
                Reply said = Reply.Ok(70).Set("a", account.Name).Set("2", text ?? string.Empty);
                Tell(server, table, said, account);
                return said;
            }
        }

        // The profile of a player at my table: {"0":67,"9":1,"3":uid,"b":avatar,"4":name,"5":money,"c":level,"d":0,"a":0}
        // (no experience or sex is kept).
        public Reply Profile(Account account, int uid)
        {
            lock (server.Tables)
            {
                Table table = server.Tables.TableOf(account);
                Account player = table == null ? null : table.PlayersFrom(0).Find(p => p.Uid == uid);
                if (player == null)
                {
                    return Reply.Refused(67, NoSuchPlayer);
                }
                return Reply.Ok(67).Set("3", player.Uid).Set("b", player.Avatar).Set("4", player.Name).Set("5", player.Money)
                    .Set("c", player.Level).Set("d", 0).Set("a", 0);
            }
        }
    }
}
