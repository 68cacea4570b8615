// Part of the game server stand-in: ping, capcha, login, register and log out (TCP).
using System;

namespace GameServer
{
    public class SessionHandlers
    {
        public const string UnknownUser = "Tài khoản không tồn tại.";
        public const string WrongPassword = "Mật khẩu không đúng.";
        public const string WrongCapcha = "Mã xác nhận không đúng.";
        public const string NameTaken = "Tên tài khoản đã tồn tại.";
        public const string EmptyNameOrPassword = "Tên tài khoản và mật khẩu không được để trống.";
        public const string BadLogin = "Thông tin đăng nhập không hợp lệ.";

        private readonly Server server;

        public SessionHandlers(Server server)
        {
            this.server = server;
        }

        public void RegisterAll(Dispatcher dispatcher)
        {
            dispatcher.Register(0, Ping);
            dispatcher.Register(1, Login);
            dispatcher.Register(2, RegisterAccount);
            dispatcher.Register(71, LogOut);
            dispatcher.Register(98, Capcha);
        }

        // The login reply (SERVER_LOGIN); also the answer to a successful register.
        public static Reply LoginReply(Account account)
        {
            Reply reply = Reply.Ok(1)
                .Set("3", account.Uid)
                .Set("b", account.Level)
                .Set("5", account.Money)
                .Set("a", account.Avatar)
                .Set("4", account.Name)
                .Set("e", account.Unread);
            if (account.UnfinishedMatch > 0)
            {
                reply.Set("d", account.UnfinishedMatch).Set("c", account.UnfinishedGame);
            }
            return reply;
        }

        private Reply Ping(Connection connection, Request request)
        {
            return Reply.Ok(0);
        }

        private Reply Capcha(Connection connection, Request request)
        {
            string code = Random.Shared.Next(0, 10000).ToString("D4");
            connection.Capcha = code;
            return Reply.Ok(98).Set("a", code);
        }

        private Reply Login(Connection connection, Request request)
        {
            int kind = request.GetInt("f", -1);
            if (kind == 0)
            {
                Account account = server.Accounts.FindByName(request.Get("a"));
                if (account == null)
                {
                    return Reply.Refused(1, UnknownUser);
                }
                if (account.Password == null || account.Password != request.Get("c"))
                {
                    return Reply.Refused(1, WrongPassword);
                }
                return LogIn(connection, account);
            }
            if (kind == 1)
            {
                string facebookId = request.Get("g").Trim();
                if (facebookId.Length == 0)
                {
                    return Reply.Refused(1, BadLogin);
                }
                return LogIn(connection, server.Accounts.FacebookAccount(facebookId, request.Get("a")));
            }
            if (kind == 3)
            {
                string deviceId = request.Get("h").Trim();
                if (deviceId.Length == 0)
                {
                    return Reply.Refused(1, BadLogin);
                }
                Account account = server.Accounts.FindByDevice(deviceId);
                if (account == null)
                {
                    if (!CapchaMatches(connection, request.Get("i")))
                    {
                        return Reply.Refused(1, WrongCapcha);
                    }
                    account = server.Accounts.GuestAccount(deviceId);
                }
                return LogIn(connection, account);
            }
            return Reply.Refused(1, BadLogin);
        }

        private Reply RegisterAccount(Connection connection, Request request)
        {
            if (!CapchaMatches(connection, request.Get("g")))
            {
                return Reply.Refused(2, WrongCapcha);
            }
            string name = request.Get("a").Trim();
            string password = request.Get("b");
            if (name.Length == 0 || password.Length == 0)
            {
                return Reply.Refused(2, EmptyNameOrPassword);
            }
            Account account = server.Accounts.Register(name, password);
            if (account == null)
            {
                return Reply.Refused(2, NameTaken);
            }
            return LogIn(connection, account);
        }

        private Reply LogOut(Connection connection, Request request)
        {
            server.Unbind(connection);
            return Reply.Ok(71);
        }

        private Reply LogIn(Connection connection, Account account)
        {
            server.Bind(connection, account);
            return LoginReply(account);
        }

        private static bool CapchaMatches(Connection connection, string typed)
        {
            return connection.Capcha != null && connection.Capcha == typed.Trim();
        }
    }
}
