// Part of the game server stand-in: every table, a few of each game at each bet level; who sits where.
// Callers lock the registry while they read or change tables.
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public class Tables
    {
        public const string SeatTaken = "Bạn đang ngồi ở một bàn khác.";
        public const string TableFull = "Bàn đã đủ người.";
        public const string TooLittleMoney = "Bạn không đủ tiền để vào bàn này.";
        public const string NoSuchTable = "Bàn không tồn tại.";

        // the bet levels of every game
        public static readonly long[] Bets = { 1000, 10000, 100000 };

        // the seats of a table, by game id
        public static readonly Dictionary<int, int> Capacities = new Dictionary<int, int>
        {
            { 1, 6 }, { 2, 5 }, { 3, 5 }, { 4, 4 }, { 7, 4 }, { 8, 4 }, { 10, 6 }, { 12, 4 }, { 13, 6 }, { 17, 6 }
        };

        private readonly List<Table> all = new List<Table>();

        private readonly List<Account> bots = new List<Account>();

        public Tables()
        {
            foreach (int gameId in Capacities.Keys)
            {
                foreach (long bet in Bets)
                {
                    Open(gameId, bet);
                    Open(gameId, bet);
                }
            }
        }

        public List<Table> Of(int gameId, long bet)
        {
            return all.Where(t => t.GameId == gameId && t.Bet == bet).ToList();
        }

        public Table Find(int matchId)
        {
            return all.Find(t => t.MatchId == matchId);
        }

        // the table the account sits at, or null
        public Table TableOf(Account account)
        {
            return all.Find(t => t.SeatOf(account) >= 0);
        }

        public Table Open(int gameId, long bet)
        {
            Table table = new Table(gameId, all.Count + 1, bet, Capacities[gameId]);
            all.Add(table);
            return table;
        }

        // Seats the account at the table's first free seat (the first one seated owns the table); null when done,
        // else the refusal. Sitting there already is no refusal.
        public string Join(Account account, Table table)
        {
            Table current = TableOf(account);
            if (current == table)
            {
                return null;
            }
            if (current != null)
            {
                return SeatTaken;
            }
            int seat = table.SeatOf(null);
            if (seat < 0)
            {
                return TableFull;
            }
            if (account.Money < table.Bet)
            {
                return TooLittleMoney;
            }
            table.Seats[seat] = account;
            if (table.Owner == null)
            {
                table.Owner = account;
            }
            account.UnfinishedMatch = table.MatchId;
            account.UnfinishedGame = table.GameId;
            return null;
        }

        // Frees the account's seat; the next player round the table owns it when the owner leaves. When no player but
        // bots is left, the bots leave too.
        public void Leave(Account account, Table table)
        {
            int seat = table.SeatOf(account);
            table.Seats[seat] = null;
            table.Ready.Remove(account);
            account.UnfinishedMatch = 0;
            List<Account> players = table.PlayersFrom(seat).FindAll(p => !p.Bot);
            if (players.Count == 0)
            {
                System.Array.Clear(table.Seats, 0, table.Seats.Length);
                table.Ready.Clear();
                table.Playing = false;
                table.Owner = null;
            }
            else if (table.Owner == account)
            {
                table.Owner = players[0];
            }
        }

        // The end of a match: the players who left it, and those given, leave their seats; the new owner, or null when
        // the owner stays.
        public Account Release(Table table, IEnumerable<Account> players)
        {
            Account owner = table.Owner;
            foreach (Account player in table.Left.Union(players).Where(p => table.SeatOf(p) >= 0).ToList())
            {
                Leave(player, table);
            }
            table.Left.Clear();
            return table.Owner != owner ? table.Owner : null;
        }

        // Seats a ready bot, with money for the table, in each empty seat; the bots seated.
        public List<Account> SeatBots(Table table)
        {
            List<Account> seated = new List<Account>();
            while (table.SeatOf(null) >= 0)
            {
                Account bot = bots.Find(b => TableOf(b) == null);
                if (bot == null)
                {
                    bot = new Account { Name = "Bot" + (bots.Count + 1), Uid = bots.Count + 1, Money = AccountBook.StartMoney, Level = 1, Avatar = "1", Bot = true };
                    bots.Add(bot);
                }
                bot.Money = System.Math.Max(bot.Money, table.Bet * 10);
                Join(bot, table);
                table.Ready.Add(bot);
                seated.Add(bot);
            }
            return seated;
        }

        // Play now: the fullest table of the game at that bet with a free seat, else a new one.
        public Table PlayNow(int gameId, long bet)
        {
            Table table = Of(gameId, bet).Where(t => t.SeatOf(null) >= 0).OrderByDescending(t => t.PlayersFrom(0).Count).FirstOrDefault();
            return table ?? Open(gameId, bet);
        }
    }
}
