// Part of the game server stand-in: one table of a game: its match id, bet, seats (an account or null each), owner, who
// is ready, and who plays the running match or has left it.
using System;
using System.Collections.Generic;

namespace GameServer
{
    public class Table
    {
        public Table(int gameId, int matchId, long bet, int capacity)
        {
            GameId = gameId;
            MatchId = matchId;
            Bet = bet;
            Seats = new Account[capacity];
        }

        public int GameId { get; private set; }

        public int MatchId { get; private set; }

        public long Bet { get; private set; }

        public Account[] Seats { get; private set; }

        public Account Owner { get; set; }

        public bool Playing { get; set; }

        public HashSet<Account> Ready { get; } = new HashSet<Account>();

        // the players dealt into the running match (or the last one)
        public List<Account> InMatch { get; set; } = new List<Account>();

        // those of them who left the running match: they keep their seats until its end, the server moving for them
        public HashSet<Account> Left { get; } = new HashSet<Account>();

        // Each game's start of a match, by game id: its deal (push 3 to each seat) and what follows. The games fill it;
        // a game that has none yet starts no match.
        public static readonly Dictionary<int, Action<Server, Table>> Deals = new Dictionary<int, Action<Server, Table>>();

        // Each game's moves for its bots and the players who left, made while one of them is on turn, by game id.
        public static readonly Dictionary<int, Action<Table>> Moves = new Dictionary<int, Action<Table>>();

        // Each game's running match told to a player who sits down again (or watches): its keys set on the join reply
        // and on each player's row in it, by game id.
        public static readonly Dictionary<int, Action<Table, Account, Reply, Dictionary<Account, Reply>>> States
            = new Dictionary<int, Action<Table, Account, Reply, Dictionary<Account, Reply>>>();

        // whether the server moves for the player: a bot, or a player who left the running match
        public bool MovesFor(Account player)
        {
            return player.Bot || Left.Contains(player);
        }

        // the seated accounts, from the given seat on round the table
        public List<Account> PlayersFrom(int seat)
        {
            List<Account> players = new List<Account>();
            for (int i = 0; i < Seats.Length; i++)
            {
                Account account = Seats[(seat + i) % Seats.Length];
                if (account != null)
                {
                    players.Add(account);
                }
            }
            return players;
        }

        // the seat of the account, -1 when it does not sit here
        public int SeatOf(Account account)
        {
            return System.Array.IndexOf(Seats, account);
        }
    }
}
