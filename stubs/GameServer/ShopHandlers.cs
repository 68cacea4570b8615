// Part of the game server stand-in: the shop's top-ups, a scratch card (69, TCP) and an in-app receipt (68, HTTP).
// It is no card carrier and no app store: a card is refused unless a test's own call has marked its serial paid.
using System.Collections.Generic;
using System.Globalization;

namespace GameServer
{
    public class ShopHandlers
    {
        public const string CardRefused = "Thẻ không hợp lệ hoặc đã được sử dụng.";
        public const string ReceiptRefused = "Giao dịch không hợp lệ.";

        private readonly Server server;
        private readonly Dictionary<string, long> paidCards = new Dictionary<string, long>();

        public ShopHandlers(Server server)
        {
            this.server = server;
        }

        public void RegisterAll(Dispatcher tcp, Dispatcher http)
        {
            tcp.Register(69, TopUpCard);
            http.Register(68, InAppReceipt);
        }

        // For tests only: the carrier has been paid this card's value; the card can be used once.
        public void MarkCardPaid(string serial, long value)
        {
            lock (paidCards)
            {
                paidCards[serial] = value;
            }
        }

        // SERVER_ADD_MONEY: {"0":69,"9":1,"30":balance,"2":text}; the card's value and the card bonus are credited.
        private Reply TopUpCard(Connection connection, Request request)
        {
            long value;
            lock (paidCards)
            {
                if (!paidCards.Remove(request.Get("serial"), out value))
                {
                    return Reply.Refused(69, CardRefused);
                }
            }
            long amount = value + (long)(value * AppSettings.EventPercent / 100);
            long balance = server.Accounts.AddMoney(connection.Account, amount);
            return Reply.Ok(69).Set("30", balance).Set("2", "Nạp thẻ thành công, bạn nhận được " + Format(amount) + " " + AppSettings.Currency + ".");
        }

        // {"0":68,"9":1,"2":text,"money":balance}: the user "3" is credited the in-app item "a" paid by receipt "b".
        private Reply InAppReceipt(Connection connection, Request request)
        {
            ShopItem item = ShopCatalog.Find(request.GetInt("a", 0));
            if (item == null || item.Type != ShopCatalog.InApp || request.Get("b").Length == 0)
            {
                return Reply.Refused(68, ReceiptRefused);
            }
            Account account = server.ConnectionOf(request.GetInt("3", 0)).Account;
            long balance = server.Accounts.AddMoney(account, item.Amount);
            return Reply.Ok(68).Set("2", "Mua " + item.Name + " thành công, bạn nhận được " + Format(item.Amount) + " " + AppSettings.Currency + ".").Set("money", balance);
        }

        private static string Format(long money)
        {
            return money.ToString("#,0", CultureInfo.InvariantCulture).Replace(',', '.');
        }
    }
}
