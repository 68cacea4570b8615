// Part of the game server stand-in: the betting games' deals (Table.Deals) and bets (4: "b" 1 folds, "6" the amount; in
// Xì tố "d" the card shown), and the Ba cây banker chosen again when a player leaves or is kicked (6, 63) and the banker
// stays. A 4 at a table of another game goes on to the handler registered before.
using System;

namespace GameServer
{
    public class BettingHandlers
    {
        private readonly Server server;

        public BettingHandlers(Server server)
        {
            this.server = server;
        }

        public void RegisterAll(Dispatcher dispatcher)
        {
            Table.Deals[1] = BaCayGame.Deal;
            Table.Deals[3] = PokerGame.Deal;
            Table.Deals[2] = XiToGame.Deal;
            Table.Deals[13] = LiengGame.Deal;
            Table.Moves[3] = table => PokerGame.Of(table).Play();
            Table.Moves[2] = Table.Moves[13] = XiToGame.Moves;
            Table.States[3] = PokerGame.State;
            Table.States[2] = Table.States[13] = XiToGame.State;
            Func<Connection, Request, Reply> other = dispatcher.HandlerOf(4);
            dispatcher.Register(4, (connection, request) =>
            {
                lock (server.Tables)
                {
                    Table table = server.Tables.TableOf(connection.Account);
                    if (table == null || table.GameId != 1 && table.GameId != 3 && table.GameId != 2 && table.GameId != 13)
                    {
                        return other(connection, request);
                    }
                    long amount;
                    long.TryParse(request.Get("6"), out amount);
                    string refusal = table.GameId == 2 || table.GameId == 13 ? XiToGame.Act(table, connection.Account, request, amount)
                        : Bet(table, connection.Account, amount, request.GetInt("b", 0) == 1);
                    return refusal == null ? null : Reply.Refused(4, refusal);
                }
            });
            foreach (int code in new[] { 6, 63 })
            {
                Func<Connection, Request, Reply> leave = dispatcher.HandlerOf(code);
                dispatcher.Register(code, (connection, request) =>
                {
                    lock (server.Tables)
                    {
                        Table table = server.Tables.TableOf(connection.Account);
                        Account owner = table == null ? null : table.Owner;
                        Reply reply = leave(connection, request);
                        if (table == null || table.GameId != 1 || table.Playing || table.Owner != owner || owner == null || (int)reply.Get("9") == 0)
                        {
                            return reply;
                        }
                        connection.Send(reply);
                        BaCayGame.ChooseBanker(server, table);
                        return null;
                    }
                });
            }
        }

        // Sends the push to the account when it is online.
        public static void Send(Server server, Account account, Reply push)
        {
            Connection to = server.ConnectionOf(account.Uid);
            if (to != null)
            {
                to.Send(push);
            }
        }

        private string Bet(Table table, Account player, long amount, bool fold)
        {
            if (table.GameId == 3)
            {
                PokerGame poker = PokerGame.Of(table);
                string refusal = poker == null ? BettingRound.NotYourTurn : poker.Act(player, amount, fold);
                if (refusal == null)
                {
                    poker.Play();
                }
                return refusal;
            }
            // a Ba cây fold raises nothing: the player keeps the bet
            BaCayGame baCay = BaCayGame.Of(table);
            return baCay == null ? BettingRound.NotYourTurn : baCay.Bet(player, fold ? 0 : amount);
        }
    }
}
