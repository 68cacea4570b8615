// Part of the game server stand-in: the lucky spin's free spins, a number a day for each account (TCP 65, 66).
using System;
using System.Globalization;

namespace GameServer
{
    public class LuckySpinHandlers
    {
        public const int SpinsADay = 3;
        public const string NoSpinLeft = "Bạn đã hết lượt quay.";

        private readonly Server server;

        public LuckySpinHandlers(Server server)
        {
            this.server = server;
        }

        public void RegisterAll(Dispatcher dispatcher)
        {
            dispatcher.Register(65, SpinsLeft);
            dispatcher.Register(66, Spin);
        }

        // The free spins the account has left today; a new day gives SpinsADay again.
        private static int Left(Account account)
        {
            if (account.SpinDay != DateTime.Today)
            {
                account.SpinDay = DateTime.Today;
                account.SpinsLeft = SpinsADay;
            }
            return account.SpinsLeft;
        }

        // {"0":65,"9":1,"a":spins left today}
        private Reply SpinsLeft(Connection connection, Request request)
        {
            return Reply.Ok(65).Set("a", Left(connection.Account));
        }

        // A spin spent and its prize ("5") credited, then SERVER_ADD_MONEY_NEW pushed; refused when none is left.
        private Reply Spin(Connection connection, Request request)
        {
            Account account = connection.Account;
            if (Left(account) <= 0)
            {
                return Reply.Refused(66, NoSpinLeft);
            }
            account.SpinsLeft--;
            server.AddMoney(account.Name, (long)double.Parse(request.Get("5"), CultureInfo.InvariantCulture));
            return Reply.Ok(66);
        }
    }
}
