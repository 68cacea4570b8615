// Part of the game server stand-in: one row of the shop table.
namespace GameServer
{
    public class ShopItem
    {
        public ShopItem(int id, int type, string name, long price, long amount, double bonus, string smsCommand, long shortNumber)
        {
            Id = id;
            Type = type;
            Name = name;
            Price = price;
            Amount = amount;
            Bonus = bonus;
            SmsCommand = smsCommand;
            ShortNumber = shortNumber;
        }

        public int Id { get; private set; }

        // 1 SMS, 2 scratch card, 3 in-app purchase
        public int Type { get; private set; }

        public string Name { get; private set; }

        public long Price { get; private set; }

        // in-game money received
        public long Amount { get; private set; }

        public double Bonus { get; private set; }

        // SMS items only: the command word, followed by the user id in the syntax
        public string SmsCommand { get; private set; }

        // SMS items only
        public long ShortNumber { get; private set; }
    }
}
