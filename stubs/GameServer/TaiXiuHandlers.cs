// Part of the game server stand-in: Tài xỉu (game 18), one round for everyone on a timer: betting, closing with
// the bigger side's excess refunded, three random dice, payouts; the history of past rounds; chat to all in it.
using System;
using System.Collections.Generic;
using System.Threading;

namespace GameServer
{
    public class TaiXiuHandlers
    {
        public const string GameId = "18";
        public const string TableId = "1";
        public const int MinBet = 100;
        public const string NotEnoughMoney = "Bạn không đủ tiền để đặt cược.";
        public const string BettingClosed = "Đã hết thời gian đặt cược.";
        public const string OneSideOnly = "Bạn chỉ được đặt một cửa trong một ván.";

        // The length of each phase, in milliseconds; a test may shorten them.
        public static int BettingMillis = 60000;
        public static int ClosedMillis = 10000;
        public static int ResultMillis = 10000;

        private readonly Server server;
        private readonly object locker = new object();
        private readonly List<Account> players = new List<Account>();
        // this round's bets, signed: > 0 on Tài, < 0 on Xỉu, and what closing refunded of them
        private readonly Dictionary<Account, long> bets = new Dictionary<Account, long>();
        private readonly Dictionary<Account, long> refunds = new Dictionary<Account, long>();
        // the results of the past rounds (1 Tài, 2 Xỉu), oldest first
        private readonly List<int> results = new List<int>();
        // each account's rows of bet history (95), newest first
        private readonly Dictionary<int, List<Reply>> records = new Dictionary<int, List<Reply>>();
        private int round;
        private bool betting;
        private bool running;
        private DateTime phaseEnd;

        public TaiXiuHandlers(Server server)
        {
            this.server = server;
        }

        // A join of another game, and a leave or chat of someone not in the round, go on to the handler registered before.
        public void RegisterAll(Dispatcher dispatcher)
        {
            Func<Connection, Request, Reply> join = dispatcher.HandlerOf(RoomHandlers.JoinRoom);
            Func<Connection, Request, Reply> leave = dispatcher.HandlerOf(6);
            Func<Connection, Request, Reply> chat = dispatcher.HandlerOf(92);
            dispatcher.Register(RoomHandlers.JoinRoom, (connection, request) => request.Get("a") == GameId ? Join(connection, request) : join(connection, request));
            dispatcher.Register(6, (connection, request) => InRound(connection) ? Leave(connection, request) : leave(connection, request));
            dispatcher.Register(92, (connection, request) => InRound(connection) ? Chat(connection, request) : chat(connection, request));
            dispatcher.Register(88, Bet);
            dispatcher.Register(95, History);
        }

        private bool InRound(Connection connection)
        {
            lock (locker)
            {
                return players.Contains(connection.Account);
            }
        }

        // The first player in starts the rounds; they run while someone is in.
        private Reply Join(Connection connection, Request request)
        {
            Account account = connection.Account;
            lock (locker)
            {
                if (!running)
                {
                    running = true;
                    StartRound();
                    Thread thread = new Thread(Run);
                    thread.IsBackground = true;
                    thread.Name = "GameServer tai xiu";
                    thread.Start();
                }
                Reply reply = Reply.Ok(RoomHandlers.JoinRoom)
                    .Set("8", TableId)
                    .Set("e", betting ? 2 : 1)
                    .Set("a", Side(1))
                    .Set("b", Side(-1))
                    .Set("d", string.Concat(results.ConvertAll(result => result + "#")))
                    .Set("c", (int)Kept(account))
                    .Set("f", (int)Math.Max(0, Math.Ceiling((phaseEnd - DateTime.UtcNow).TotalSeconds)))
                    .Set("g", MinBet)
                    .Set("5", account.Money);
                if (!players.Contains(account))
                {
                    players.Add(account);
                }
                return reply;
            }
        }

        private Reply Bet(Connection connection, Request request)
        {
            Account account = connection.Account;
            long amount = long.Parse(request.Get("a"));
            lock (locker)
            {
                long bet;
                bets.TryGetValue(account, out bet);
                if (!betting)
                {
                    return Reply.Refused(88, BettingClosed);
                }
                if (bet != 0 && Math.Sign(bet) != Math.Sign(amount))
                {
                    return Reply.Refused(88, OneSideOnly);
                }
                if (Math.Abs(amount) > account.Money)
                {
                    return Reply.Refused(88, NotEnoughMoney);
                }
                server.Accounts.AddMoney(account, -Math.Abs(amount));
                bets[account] = bet + amount;
                foreach (Account other in players)
                {
                    if (other != account)
                    {
                        Send(other, Totals(Reply.Ok(88).Set("a", (int)Kept(other))).Set("5", other.Money));
                    }
                }
                return Totals(Reply.Ok(88).Set("a", (int)(bet + amount))).Set("5", account.Money).Set("3", account.Uid);
            }
        }

        private Reply History(Connection connection, Request request)
        {
            lock (locker)
            {
                List<Reply> rows;
                records.TryGetValue(connection.Account.Uid, out rows);
                return Reply.Ok(95).Set("l", rows ?? new List<Reply>());
            }
        }

        private Reply Chat(Connection connection, Request request)
        {
            Reply chat = Reply.Ok(92).Set("2", request.Get("a")).Set("a", connection.Account.Name);
            lock (locker)
            {
                foreach (Account account in players)
                {
                    Send(account, chat);
                }
            }
            return null;
        }

        // The bet stays in the round and is paid even after leaving.
        private Reply Leave(Connection connection, Request request)
        {
            Account account = connection.Account;
            lock (locker)
            {
                players.Remove(account);
            }
            return Reply.Ok(6).Set("3", account.Uid).Set("5", account.Money);
        }

        private void Run()
        {
            while (true)
            {
                Thread.Sleep(BettingMillis);
                lock (locker)
                {
                    CloseBetting();
                }
                Thread.Sleep(ClosedMillis);
                lock (locker)
                {
                    Roll();
                }
                Thread.Sleep(ResultMillis);
                lock (locker)
                {
                    players.RemoveAll(account => server.ConnectionOf(account.Uid) == null);
                    if (players.Count == 0)
                    {
                        running = false;
                        return;
                    }
                    StartRound();
                    foreach (Account account in players)
                    {
                        Send(account, Reply.Ok(89));
                    }
                }
            }
        }

        private void StartRound()
        {
            round++;
            betting = true;
            bets.Clear();
            refunds.Clear();
            phaseEnd = DateTime.UtcNow.AddMilliseconds(BettingMillis);
        }

        // The house matches the smaller side: each bet of the bigger side keeps its share of the smaller total and
        // the rest is refunded.
        private void CloseBetting()
        {
            betting = false;
            phaseEnd = DateTime.UtcNow.AddMilliseconds(ClosedMillis + ResultMillis);
            long tai = Total(1);
            long xiu = Total(-1);
            long matched = Math.Min(tai, xiu);
            foreach (KeyValuePair<Account, long> bet in bets)
            {
                long stake = Math.Abs(bet.Value);
                refunds[bet.Key] = stake - stake * matched / (bet.Value > 0 ? tai : xiu);
                server.Accounts.AddMoney(bet.Key, refunds[bet.Key]);
            }
            foreach (Account account in players)
            {
                long refund;
                refunds.TryGetValue(account, out refund);
                Send(account, Totals(Reply.Ok(90).Set("3", account.Uid).Set("a", Kept(account)).Set("d", refund).Set("5", account.Money)));
            }
        }

        private void Roll()
        {
            int[] dice = { Random.Shared.Next(1, 7), Random.Shared.Next(1, 7), Random.Shared.Next(1, 7) };
            int result = dice[0] + dice[1] + dice[2] >= 11 ? 1 : 2;
            results.Add(result);
            if (results.Count > 20)
            {
                results.RemoveAt(0);
            }
            Server.Log("tai xiu round " + round + ": " + string.Join("-", dice) + (result == 1 ? " Tài" : " Xỉu"));
            Dictionary<Account, long> wins = new Dictionary<Account, long>();
            foreach (KeyValuePair<Account, long> bet in bets)
            {
                long kept = Math.Abs(Kept(bet.Key));
                long win = (bet.Value > 0) == (result == 1) ? kept : -kept;
                wins[bet.Key] = win;
                server.Accounts.AddMoney(bet.Key, kept + win);
                if (!records.ContainsKey(bet.Key.Uid))
                {
                    records[bet.Key.Uid] = new List<Reply>();
                }
                records[bet.Key.Uid].Insert(0, new Reply()
                    .Set("c", round)
                    .Set("e", DateTime.Now.ToString("HH:mm:ss dd/MM"))
                    .Set("a", bet.Value)
                    .Set("d", string.Join("-", dice))
                    .Set("g", result)
                    .Set("b", win)
                    .Set("h", refunds[bet.Key]));
            }
            foreach (Account account in players)
            {
                long win;
                wins.TryGetValue(account, out win);
                Send(account, Reply.Ok(91).Set("5", account.Money).Set("a", string.Join("#", dice)).Set("c", win).Set("b", result));
            }
            bets.Clear();
        }

        // the account's bet less its refund, signed (0 when none)
        private long Kept(Account account)
        {
            long bet;
            long refund;
            bets.TryGetValue(account, out bet);
            refunds.TryGetValue(account, out refund);
            return bet - Math.Sign(bet) * refund;
        }

        private long Total(int sign)
        {
            long total = 0;
            foreach (Account account in bets.Keys)
            {
                if (Math.Sign(Kept(account)) == sign)
                {
                    total += Math.Abs(Kept(account));
                }
            }
            return total;
        }

        // "players#total" of one side
        private string Side(int sign)
        {
            int count = 0;
            foreach (Account account in bets.Keys)
            {
                if (Math.Sign(Kept(account)) == sign)
                {
                    count++;
                }
            }
            return count + "#" + Total(sign);
        }

        private Reply Totals(Reply reply)
        {
            return reply.Set("b", Side(1)).Set("c", Side(-1));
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
