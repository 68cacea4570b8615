// Part of the game server stand-in: the lobby's popups, from the accounts in memory: top players, friends and
// messages, events, profile, cash-out, and transfers between accounts (OTP on the console, agents, log).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace GameServer
{
    public class PopupHandlers
    {
        public const int TopSize = 20;
        public const int FeePercent = 2;
        public const string NotEnoughMoney = "Số dư không đủ.";
        public const string WrongOtp = "Mã OTP không đúng.";
        public const string AlreadyFriends = "Hai bạn đã là bạn bè.";

        // name, phone, city of the agents, accounts made when the server starts
        public static readonly string[][] Agents =
        {
            new[] { "DaiLyHaNoi", "0901000001", "Hà Nội" },
            new[] { "DaiLySaiGon", "0901000002", "Hồ Chí Minh" }
        };

        // title, date, content
        public static readonly string[][] Events =
        {
            new[] { "Khuyến mãi nạp thẻ", "01/06", "Nạp thẻ nhận thêm 10% Gold." },
            new[] { "Đua top tuần", "02/06", "Mười người giàu nhất tuần nhận quà." }
        };

        // name, price of the cash-out items
        public static readonly string[][] CashOutItems =
        {
            new[] { "Thẻ 10.000", "12000" },
            new[] { "Thẻ 50.000", "60000" },
            new[] { "Thẻ 100.000", "120000" }
        };

        private readonly Server server;
        private readonly Dictionary<Account, (string Otp, string To, long Amount)> pending = new Dictionary<Account, (string, string, long)>();
        private readonly List<(int Id, string Time, Account From, Account To, long Amount)> moneyLog = new List<(int, string, Account, Account, long)>();

        public PopupHandlers(Server server)
        {
            this.server = server;
            foreach (string[] agent in Agents)
            {
                server.Accounts.Register(agent[0], null);
            }
        }

        public void RegisterAll(Dispatcher tcp, Dispatcher http)
        {
            tcp.Register(107, Top);
            tcp.Register(114, (connection, request) => FriendList(connection.Account, 114));
            tcp.Register(72, MakeFriend);
            tcp.Register(75, ReadMessage);
            tcp.Register(111, EventList);
            tcp.Register(112, EventDetail);
            tcp.Register(116, Profile);
            tcp.Register(109, CashOutList);
            tcp.Register(110, CashOut);
            tcp.Register(105, Transfer);
            http.Register(104, AgentList);
            http.Register(106, MoneyLog);
        }

        // A readable message in the account's box (the console's mail command); false for no such account.
        public static bool Mail(Account account, string sender, string text)
        {
            if (account == null)
            {
                return false;
            }
            lock (account.Messages)
            {
                account.Messages.Add(new Reply().Set("7", account.Messages.Count + 1).Set("b", sender).Set("c", "1")
                    .Set("h", text).Set("d", DateTime.Now.ToString("dd/MM HH:mm")).Set("a", 0));
                account.Unread++;
            }
            return true;
        }

        private static Reply Row(Account account)
        {
            return new Reply().Set("7", account.Uid).Set("4", account.Name).Set("5", account.Money).Set("c", account.Avatar);
        }

        private Account ByUid(int uid)
        {
            return server.Accounts.All().Find(a => a.Uid == uid);
        }

        // {"l":[{"7","4","5","c","b":rank,"e":level}]}, the richest first
        private Reply Top(Connection connection, Request request)
        {
            List<Account> accounts = server.Accounts.All().OrderByDescending(a => a.Money).Take(TopSize).ToList();
            List<Reply> rows = new List<Reply>();
            for (int i = 0; i < accounts.Count; i++)
            {
                rows.Add(Row(accounts[i]).Set("b", i + 1).Set("e", accounts[i].Level));
            }
            return Reply.Ok(107).Set("l", rows);
        }

        // {"l":[friends],"r":[who asked],"m":[messages]}, a friend being {"7","4","5","c","b":level,"a":online}
        private Reply FriendList(Account account, int code)
        {
            return Reply.Ok(code).Set("l", FriendRows(account.Friends)).Set("r", FriendRows(account.FriendRequests))
                .Set("m", new List<Reply>(account.Messages));
        }

        private List<Reply> FriendRows(IEnumerable<Account> accounts)
        {
            List<Reply> rows = new List<Reply>();
            foreach (Account account in accounts)
            {
                rows.Add(Row(account).Set("b", account.Level).Set("a", server.IsOnline(account.Name) ? 1 : 0));
            }
            return rows;
        }

        // {"a":uid,"1":1} asks that account, or accepts its request; {"1":0} removes the friend or the request.
        private Reply MakeFriend(Connection connection, Request request)
        {
            Account me = connection.Account;
            Account other = ByUid(request.GetInt("a", 0));
            if (other == null || other == me)
            {
                return Reply.Refused(113, SessionHandlers.UnknownUser);
            }
            if (request.GetInt("1", 0) == 0)
            {
                me.Friends.Remove(other);
                other.Friends.Remove(me);
                me.FriendRequests.Remove(other);
                return FriendList(me, 114);
            }
            if (me.FriendRequests.Remove(other))
            {
                me.Friends.Add(other);
                other.Friends.Add(me);
                return FriendList(me, 115).Set("2", "Bạn và " + other.Name + " đã là bạn bè.");
            }
            if (me.Friends.Contains(other))
            {
                return Reply.Refused(113, AlreadyFriends);
            }
            other.FriendRequests.Add(me);
            return Reply.Ok(113).Set("2", "Đã gửi lời mời kết bạn tới " + other.Name + ".");
        }

        private Reply ReadMessage(Connection connection, Request request)
        {
            Account me = connection.Account;
            Reply message = me.Messages.Find(m => (int)m.Get("7") == request.GetInt("7", 0));
            if ((int)message.Get("a") == 0)
            {
                message.Set("a", 1);
                me.Unread--;
            }
            return Reply.Ok(75);
        }

        // {"l":[{"7":id,"a":title,"b":date}]}
        private Reply EventList(Connection connection, Request request)
        {
            List<Reply> rows = new List<Reply>();
            for (int i = 0; i < Events.Length; i++)
            {
                rows.Add(new Reply().Set("7", i + 1).Set("a", Events[i][0]).Set("b", Events[i][1]));
            }
            return Reply.Ok(111).Set("l", rows);
        }

        // {"7":id} -> {"title","date","content"}
        private Reply EventDetail(Connection connection, Request request)
        {
            string[] item = Events[request.GetInt("7", 0) - 1];
            return Reply.Ok(112).Set("title", item[0]).Set("date", item[1]).Set("content", item[2]);
        }

        // Keys "n" full name, "e" phone, "f" email, "g" id card update the profile; the answer is the whole profile.
        private Reply Profile(Connection connection, Request request)
        {
            Account me = connection.Account;
            Reply reply = Reply.Ok(116);
            foreach (string key in new[] { "n", "e", "f", "g" })
            {
                if (request.Has(key))
                {
                    me.Profile[key] = request.Get(key);
                    reply.Set("2", "Cập nhật thông tin thành công.");
                }
                reply.Set(key, me.Profile.TryGetValue(key, out string value) ? value : string.Empty);
            }
            return reply.Set("3", me.Uid).Set("4", me.Name).Set("5", me.Money).Set("b", me.Avatar).Set("c", me.Level)
                .Set("d", 0).Set("l", me.Friends.Count).Set("a", 0);
        }

        // {"l":[{"7":id,"d":name,"u":image URL,"6":price}]}
        private Reply CashOutList(Connection connection, Request request)
        {
            List<Reply> rows = new List<Reply>();
            for (int i = 0; i < CashOutItems.Length; i++)
            {
                rows.Add(new Reply().Set("7", i + 1).Set("d", CashOutItems[i][0]).Set("u", string.Empty).Set("6", long.Parse(CashOutItems[i][1])));
            }
            return Reply.Ok(109).Set("l", rows);
        }

        // {"7":id}: the price is taken from the money -> {"5":balance,"2":text}
        private Reply CashOut(Connection connection, Request request)
        {
            Account me = connection.Account;
            string[] item = CashOutItems[request.GetInt("7", 0) - 1];
            long price = long.Parse(item[1]);
            if (me.Money < price)
            {
                return Reply.Refused(110, NotEnoughMoney);
            }
            long balance = server.Accounts.AddMoney(me, -price);
            return Reply.Ok(110).Set("5", balance).Set("2", "Đổi thưởng " + item[0] + " thành công.");
        }

        // {"s":1,"d":to,"6":amount} -> an OTP (printed here) and the fee; {"s":2,"o":otp} moves the money.
        private Reply Transfer(Connection connection, Request request)
        {
            Account me = connection.Account;
            Account to = server.FindAccount(request.Get("d").Trim());
            long amount = (long)double.Parse(request.Get("6"), CultureInfo.InvariantCulture);
            long fee = amount * FeePercent / 100;
            if (to == null || to == me)
            {
                return Reply.Refused(105, SessionHandlers.UnknownUser);
            }
            if (amount <= 0 || me.Money < amount + fee)
            {
                return Reply.Refused(105, NotEnoughMoney);
            }
            if (request.GetInt("s", 1) == 1)
            {
                string otp = Random.Shared.Next(0, 1000000).ToString("D6");
                lock (pending)
                {
                    pending[me] = (otp, to.Name, amount);
                }
                Server.Log("transfer OTP for " + me.Name + " -> " + to.Name + " " + amount + ": " + otp);
                return Reply.Ok(105).Set("s", 1).Set("6", amount).Set("5", me.Money).Set("f", fee).Set("o", otp);
            }
            lock (pending)
            {
                if (!pending.TryGetValue(me, out var asked) || asked != (request.Get("o"), to.Name, amount))
                {
                    return Reply.Refused(105, WrongOtp);
                }
                pending.Remove(me);
                moneyLog.Add((moneyLog.Count + 1, DateTime.Now.ToString("dd/MM HH:mm"), me, to, amount));
            }
            long balance = server.Accounts.AddMoney(me, -(amount + fee));
            server.AddMoney(to.Name, amount);
            return Reply.Ok(105).Set("s", 2).Set("5", balance)
                .Set("2", "Đã chuyển " + amount + " tới " + to.Name + ", phí " + fee + ".");
        }

        // {"l":[{"3":uid,"u":name,"m":phone,"c":city}]}
        private Reply AgentList(Connection connection, Request request)
        {
            List<Reply> rows = new List<Reply>();
            foreach (string[] agent in Agents)
            {
                rows.Add(new Reply().Set("3", server.FindAccount(agent[0]).Uid).Set("u", agent[0]).Set("m", agent[1]).Set("c", agent[2]));
            }
            return Reply.Ok(104).Set("l", rows);
        }

        // {"3":uid} -> {"l":[{"7":id,"d":time,"r":the other account,"6":amount, less than 0 when sent}]}
        private Reply MoneyLog(Connection connection, Request request)
        {
            Account me = ByUid(request.GetInt("3", 0));
            List<Reply> rows = new List<Reply>();
            lock (pending)
            {
                foreach (var entry in moneyLog)
                {
                    if (entry.From == me || entry.To == me)
                    {
                        rows.Add(new Reply().Set("7", entry.Id).Set("d", entry.Time)
                            .Set("r", entry.From == me ? entry.To.Name : entry.From.Name).Set("6", entry.From == me ? -entry.Amount : entry.Amount));
                    }
                }
            }
            return Reply.Ok(106).Set("l", rows);
        }
    }
}
