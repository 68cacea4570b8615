// Part of the game server stand-in: one table of a game: its match id, bet, seats (an account or null each), owner and who is ready.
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

        // Each game's start of a match, by game id: its deal (push 3 to each seat) and what follows. The games fill it;
        // a game that has none yet starts no match.
        public static readonly Dictionary<int, Action<Server, Table>> Deals = new Dictionary<int, Action<Server, Table>>();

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
