// Part of the game server stand-in: Xóc đĩa (game 17) and Bầu cua (game 10) at one table, rounds on a timer while a
// player sits there: the round (3); bets on six pots with a chip of 1, 3, 10 or 30 minimum bets, checked against the
// money, cancelled or doubled (4); the close with each pot's bets (4 "1":3); the dealer's window; the throw, four coins
// or three dice, and the pots paid at their odds (4 "1":5, then 5). A player may deal instead of the house: ask for the
// seat or give it up (78), cover every bet (81), sell a pot that another player buys and then banks (79).
// Callers lock the table registry (server.Tables).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace GameServer
{
    public class BowlGame
    {
        public const string BettingClosed = "Đã hết thời gian đặt cược.";
        public const string NotEnoughMoney = "Bạn không đủ tiền để đặt cược.";
        public const string DealerDoesNotBet = "Nhà cái không được đặt cược.";
        public const string DealerTaken = "Bàn đã có nhà cái.";
        public const string TooLittleToDeal = "Bạn không đủ tiền để làm cái.";
        public const string NotDealer = "Bạn không phải là nhà cái.";
        public const string NotNow = "Chỉ được làm việc này khi vừa hết giờ đặt cược.";
        public const string NotForSale = "Cửa này không được bán.";
        public const string TooLittleToBuy = "Bạn không đủ tiền để mua cửa này.";

        // The length of each phase, in milliseconds (betting: Xóc đĩa's, then Bầu cua's; after it, the wait for the throw
        // without a dealer, or the dealer's turn); a test may shorten them.
        public static int BettingMillis = 20000;
        public static int BauCuaBettingMillis = 25000;
        public static int ClosedMillis = 5000;
        public static int DealerMillis = 10000;
        public static int ResultMillis = 5000;

        // a chip's worth in minimum bets, and the minimum bets a dealer needs
        private static readonly int[] Chips = { 1, 3, 10, 30 };
        private const int DealerBets = 20;

        // Xóc đĩa by the count of red coins: the pot that wins besides chẵn or lẻ (none for 2), and its odds
        private static readonly int[] RedPots = { 2, 4, -1, 5, 3 };
        private static readonly int[] RedOdds = { 15, 3, 0, 3, 15 };

        private static readonly string[] Faces = { "Cá", "Cua", "Gà", "Hươu", "Tôm", "Bầu" };

        private static readonly Dictionary<Table, BowlGame> games = new Dictionary<Table, BowlGame>();

        private readonly Server server;
        private readonly Table table;
        private readonly bool xocDia;
        // this round's bets on each pot, the pots the dealer sells and who bought them
        private readonly Dictionary<Account, long[]> bets = new Dictionary<Account, long[]>();
        private readonly bool[] onSale = new bool[6];
        private readonly Account[] buyers = new Account[6];
        // Bầu cua: how often each face came up
        private readonly int[] faceCounts = new int[6];
        private Account dealer;
        private bool running;
        private bool betting;
        private bool dealing;
        private bool covered;
        private int round;

        private BowlGame(Server server, Table table)
        {
            this.server = server;
            this.table = table;
            xocDia = table.GameId == 17;
        }

        // A join of another game, and a bet of another game's table, go on to the handler registered before.
        public static void RegisterAll(Server server, Dispatcher dispatcher)
        {
            Table.Deals[10] = Table.Deals[17] = (s, table) => Of(s, table).Start();
            Func<Connection, Request, Reply> join = dispatcher.HandlerOf(RoomHandlers.JoinRoom);
            Func<Connection, Request, Reply> play = dispatcher.HandlerOf(4);
            dispatcher.Register(RoomHandlers.JoinRoom, (connection, request) => Joined(server, connection.Account, join(connection, request)));
            dispatcher.Register(4, (connection, request) => Act(server, connection, 4, (game, account) =>
                game.Bet(account, int.Parse(request.Get("a").Split('#').Last())), play, request));
            dispatcher.Register(78, (connection, request) => Act(server, connection, 78, (game, account) =>
                game.CallBoss(account, request.GetInt("a", 0) == 1)));
            dispatcher.Register(79, (connection, request) => Act(server, connection, 79, (game, account) =>
                request.GetInt("1", 0) == 2 ? game.Buy(account, request.GetInt("a", 0)) : game.Sell(account, request.GetInt("a", 0))));
            dispatcher.Register(81, (connection, request) => Act(server, connection, 81, (game, account) => game.Cover(account)));
        }

        // the game at the table
        public static BowlGame Of(Server server, Table table)
        {
            BowlGame game;
            if (!games.TryGetValue(table, out game))
            {
                game = games[table] = new BowlGame(server, table);
            }
            return game;
        }

        private static bool Mine(Table table)
        {
            return table != null && (table.GameId == 10 || table.GameId == 17);
        }

        private static Reply Act(Server server, Connection connection, int code, Func<BowlGame, Account, Reply> action,
            Func<Connection, Request, Reply> other = null, Request request = null)
        {
            lock (server.Tables)
            {
                Table table = server.Tables.TableOf(connection.Account);
                if (Mine(table))
                {
                    return action(Of(server, table), connection.Account);
                }
                return other != null ? other(connection, request) : Reply.Refused(code, TableHandlers.NotAtTable);
            }
        }

        // Sitting at a table of these games starts its rounds; a join (JOIN_ROOM) carries the round: betting or not, the
        // dealer, each pot's bets (the table's and mine) and the faces so far.
        private static Reply Joined(Server server, Account account, Reply reply)
        {
            lock (server.Tables)
            {
                Table table = server.Tables.TableOf(account);
                if (Mine(table))
                {
                    Table.Deals[table.GameId](server, table);
                    BowlGame game = Of(server, table);
                    if (reply != null && reply.Get("t") != null)
                    {
                        long[] mine;
                        game.bets.TryGetValue(account, out mine);
                        reply.Set("e", game.betting ? 1 : 0).Set("m", game.DealerUid).Set("y", string.Join("#", Enumerable.Range(0, 6).Select(game.PotTotal)))
                            .Set("x", string.Join("#", mine ?? new long[6])).Set("p", string.Join("#", game.faceCounts));
                    }
                }
            }
            return reply;
        }

        // the player dealer; one who left the table gave the seat up
        private Account Dealer
        {
            get
            {
                if (dealer != null && table.SeatOf(dealer) < 0)
                {
                    dealer = null;
                }
                return dealer;
            }
        }

        private int DealerUid
        {
            get { return Dealer == null ? 0 : Dealer.Uid; }
        }

        // the dealer at the table, 0 the house
        public static int DealerAt(Server server, Table table)
        {
            return Of(server, table).DealerUid;
        }

        private long PotTotal(int pot)
        {
            return bets.Values.Sum(mine => mine[pot]);
        }

        private void Start()
        {
            if (!running)
            {
                running = true;
                Thread thread = new Thread(Run);
                thread.IsBackground = true;
                thread.Name = "GameServer round at table " + table.MatchId;
                thread.Start();
            }
        }

        // The rounds run while a player (not a bot) at the table is online; a pause comes before each.
        private void Run()
        {
            while (true)
            {
                Thread.Sleep(ResultMillis);
                lock (server.Tables)
                {
                    if (!table.PlayersFrom(0).Any(p => !p.Bot && server.ConnectionOf(p.Uid) != null))
                    {
                        running = false;
                        return;
                    }
                    round++;
                    bets.Clear();
                    Array.Clear(onSale, 0, 6);
                    Array.Clear(buyers, 0, 6);
                    betting = true;
                    covered = false;
                    Tell(Reply.Ok(3).Set("a", round));
                }
                Thread.Sleep(xocDia ? BettingMillis : BauCuaBettingMillis);
                lock (server.Tables)
                {
                    Close();
                }
                Thread.Sleep(dealing ? DealerMillis : ClosedMillis);
                lock (server.Tables)
                {
                    Throw();
                }
            }
        }

        // 4 with code 50 cancels my bets, 60 doubles them, else bets the chip code / pots on the pot code % pots.
        public Reply Bet(Account account, int code)
        {
            if (account == Dealer)
            {
                return Reply.Refused(4, DealerDoesNotBet);
            }
            if (!betting)
            {
                return Reply.Refused(4, BettingClosed);
            }
            long[] mine;
            if (!bets.TryGetValue(account, out mine))
            {
                mine = bets[account] = new long[6];
            }
            int pots = xocDia ? 6 : 8;
            long cost = code == 50 ? -mine.Sum() : code == 60 ? mine.Sum() : table.Bet * Chips[code / pots];
            if (cost > account.Money)
            {
                return Reply.Refused(4, NotEnoughMoney);
            }
            server.Accounts.AddMoney(account, -cost);
            for (int pot = 0; pot < 6; pot++)
            {
                mine[pot] = code == 50 ? 0 : code == 60 ? mine[pot] * 2 : mine[pot] + (pot == code % pots ? cost : 0);
            }
            Tell(Reply.Ok(4).Set("a", account.Uid + "#" + code));
            return null;
        }

        // 78: ask for the dealer's seat, or give it up
        public Reply CallBoss(Account account, bool giveUp)
        {
            if (giveUp)
            {
                if (account != Dealer)
                {
                    return Reply.Refused(78, NotDealer);
                }
                dealer = null;
                Tell(Reply.Ok(78).Set("a", 0).Set("b", 1).Set("3", account.Uid).Set("c", 0).Set("2", account.Name + " thôi làm cái."));
                return null;
            }
            if (Dealer != null)
            {
                return Reply.Refused(78, DealerTaken);
            }
            if (account.Money < table.Bet * DealerBets)
            {
                return Reply.Refused(78, TooLittleToDeal);
            }
            dealer = account;
            Tell(Reply.Ok(78).Set("a", account.Uid).Set("b", 0).Set("3", 0).Set("2", account.Name + " làm cái."));
            return null;
        }

        // 81: the dealer covers every bet, and sells no pot
        public Reply Cover(Account account)
        {
            Reply refused = DealerOnly(81, account);
            if (refused != null)
            {
                return refused;
            }
            covered = true;
            Tell(Reply.Ok(81).Set("1", 1).Set("2", "Nhà cái cân hết."));
            return null;
        }

        // 79 "1":1: the dealer sells a pot with bets on it (Xóc đĩa: 2 chẵn, 1 lẻ; Bầu cua: 1 to 6), at what is bet on it
        public Reply Sell(Account account, int pot)
        {
            Reply refused = DealerOnly(79, account);
            if (refused != null)
            {
                return refused;
            }
            int index = PotIndex(pot);
            if (onSale[index] || PotTotal(index) == 0)
            {
                return Reply.Refused(79, NotForSale);
            }
            onSale[index] = true;
            Tell(Reply.Ok(79).Set("2", "Nhà cái bán cửa " + PotName(index) + ".").Set("6", PotTotal(index)).Set("a", pot).Set("1", 1));
            return null;
        }

        // 79 "1":2: a player who can pay what is bet on it buys the pot on sale, and banks its bets instead of the dealer
        public Reply Buy(Account account, int pot)
        {
            int index = PotIndex(pot);
            if (!dealing || !onSale[index] || buyers[index] != null || account == Dealer)
            {
                return Reply.Refused(79, NotForSale);
            }
            if (account.Money < PotTotal(index))
            {
                return Reply.Refused(79, TooLittleToBuy);
            }
            buyers[index] = account;
            Tell(Reply.Ok(79).Set("2", account.Name + " mua cửa " + PotName(index) + ".").Set("6", PotTotal(index)).Set("a", pot).Set("1", 2)
                .Set("3", account.Uid));
            return null;
        }

        private Reply DealerOnly(int code, Account account)
        {
            if (account != Dealer)
            {
                return Reply.Refused(code, NotDealer);
            }
            return !dealing || covered ? Reply.Refused(code, NotNow) : null;
        }

        private int PotIndex(int pot)
        {
            return xocDia ? 2 - pot : pot - 1;
        }

        private string PotName(int index)
        {
            return xocDia ? (index == 0 ? "chẵn" : "lẻ") : Faces[index];
        }

        // Betting is over: each player gets each pot's bets, the table's and their own; a player dealer acts now.
        private void Close()
        {
            betting = false;
            dealing = Dealer != null;
            foreach (Account player in table.PlayersFrom(0))
            {
                long[] mine;
                bets.TryGetValue(player, out mine);
                List<Reply> pots = new List<Reply>();
                for (int pot = 0; pot < 6; pot++)
                {
                    pots.Add(new Reply().Set("7", pot + 1).Set("6", PotTotal(pot)).Set("5", mine == null ? 0 : mine[pot]));
                }
                Send(player, Reply.Ok(4).Set("1", 3).Set("b", pots));
            }
        }

        // The throw: a winning pot pays its odds times the bet besides the bet, a losing one goes to its banker (the
        // buyer of the pot, else the dealer, else the house).
        private void Throw()
        {
            dealing = false;
            Tell(Reply.Ok(4).Set("1", 5));
            int[] faces;
            int[] odds = new int[6];
            if (xocDia)
            {
                faces = Enumerable.Range(0, 4).Select(i => Random.Shared.Next(2)).ToArray();
                int red = faces.Sum();
                odds[red % 2] = 1;
                if (RedPots[red] >= 0)
                {
                    odds[RedPots[red]] = RedOdds[red];
                }
            }
            else
            {
                faces = Enumerable.Range(0, 3).Select(i => Random.Shared.Next(1, 7)).ToArray();
                foreach (int face in faces)
                {
                    odds[face - 1]++;
                    faceCounts[face - 1]++;
                }
            }
            Server.Log((xocDia ? "xoc dia" : "bau cua") + " table " + table.MatchId + " round " + round + ": " + string.Join("-", faces));
            Dictionary<Account, long> wins = new Dictionary<Account, long>();
            long dealerWin = 0;
            foreach (KeyValuePair<Account, long[]> bet in bets)
            {
                for (int pot = 0; pot < 6; pot++)
                {
                    long stake = bet.Value[pot];
                    long win = odds[pot] > 0 ? stake * odds[pot] : -stake;
                    Account banker = buyers[pot] ?? Dealer;
                    Pay(wins, bet.Key, stake + win, win);
                    if (banker != null)
                    {
                        Pay(wins, banker, -win, -win);
                    }
                    if (buyers[pot] == null)
                    {
                        dealerWin -= win;
                    }
                }
            }
            List<Reply> players = new List<Reply>();
            foreach (Account player in table.PlayersFrom(0))
            {
                long win;
                wins.TryGetValue(player, out win);
                players.Add(new Reply().Set("3", player.Uid).Set("5", player.Money).Set(xocDia ? "a" : "d", 0).Set(xocDia ? "b" : "e", win));
            }
            string thrown = string.Join("#", faces);
            Tell(xocDia
                ? Reply.Ok(5).Set("d", thrown).Set("f", dealerWin).Set("c", players).Set("e", DealerUid)
                : Reply.Ok(5).Set("a", thrown).Set("b", dealerWin).Set("f", players).Set("c", DealerUid));
        }

        private void Pay(Dictionary<Account, long> wins, Account account, long money, long win)
        {
            long before;
            wins.TryGetValue(account, out before);
            wins[account] = before + win;
            server.Accounts.AddMoney(account, money);
        }

        private void Tell(Reply push)
        {
            TableHandlers.Tell(server, table, push, null);
        }

        private void Send(Account account, Reply reply)
        {
            Connection connection = server.ConnectionOf(account.Uid);
            if (connection != null)
            {
                connection.Send(reply);
            }
        }
    }
}
