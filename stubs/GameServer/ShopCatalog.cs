// Part of the game server stand-in: the shop table and the shop list answer (51).
using System.Collections.Generic;

namespace GameServer
{
    public static class ShopCatalog
    {
        public const int Sms = 1;
        public const int Card = 2;
        public const int InApp = 3;

        public static readonly ShopItem[] Items = new ShopItem[]
        {
            new ShopItem(101, Sms, "SMS 10.000", 10000, 8000, 0, "GOLD", 8798),
            new ShopItem(102, Sms, "SMS 15.000", 15000, 12000, 0, "GOLD", 8898),
            new ShopItem(103, Sms, "SMS 20.000", 20000, 16000, 0, "GOLD", 8998),
            new ShopItem(201, Card, "Thẻ 10.000", 10000, 10000, AppSettings.EventPercent, null, 0),
            new ShopItem(202, Card, "Thẻ 20.000", 20000, 20000, AppSettings.EventPercent, null, 0),
            new ShopItem(203, Card, "Thẻ 50.000", 50000, 50000, AppSettings.EventPercent, null, 0),
            new ShopItem(204, Card, "Thẻ 100.000", 100000, 100000, AppSettings.EventPercent, null, 0),
            new ShopItem(301, InApp, "Gói 22.000", 22000, 20000, 0, null, 0),
            new ShopItem(302, InApp, "Gói 45.000", 45000, 42000, 0, null, 0),
            new ShopItem(303, InApp, "Gói 109.000", 109000, 105000, 0, null, 0)
        };

        public static ShopItem Find(int id)
        {
            foreach (ShopItem item in Items)
            {
                if (item.Id == id)
                {
                    return item;
                }
            }
            return null;
        }

        // {"0":51,"9":1,"a":percent,"2":message,"j":[groups]}; the SMS syntax names the asking user's id.
        public static Reply ShopList(int uid)
        {
            List<Reply> groups = new List<Reply>();
            foreach (int type in new int[] { Sms, Card, InApp })
            {
                List<Reply> items = new List<Reply>();
                foreach (ShopItem item in Items)
                {
                    if (item.Type == type)
                    {
                        items.Add(ItemReply(item, uid));
                    }
                }
                groups.Add(new Reply().Set("c", 1).Set("b", type).Set("j", items));
            }
            return Reply.Ok(51)
                .Set("a", AppSettings.EventPercent)
                .Set("2", AppSettings.EventMessage)
                .Set("j", groups);
        }

        private static Reply ItemReply(ShopItem item, int uid)
        {
            Reply reply = new Reply()
                .Set("7", item.Id)
                .Set("d", item.Name)
                .Set("6", item.Price)
                .Set("e", item.Amount)
                .Set("a", item.Bonus);
            if (item.Type == Sms)
            {
                reply.Set("i", new Reply()
                    .Set("h", item.SmsCommand + " " + uid)
                    .Set("k", item.SmsCommand + " NAP " + uid)
                    .Set("g", item.ShortNumber));
            }
            return reply;
        }
    }
}
