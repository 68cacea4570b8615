// Part of the game server stand-in: a hand of Liêng (game 13) at a table: each player antes the table's bet and gets
// three cards, one round of bets (BettingRound), and the showdown (5): the pot to the most points (the cards' sum mod
// 10, the ace 1, tens and faces 0), or to the last player in.
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public class LiengGame : XiToGame
    {
        private LiengGame(Server server, Table table) : base(server, table, 3)
        {
        }

        public static new void Deal(Server server, Table table)
        {
            new LiengGame(server, table).Start();
        }

        // {"0":3,"9":1,"a":number,"g":pot,"b":my cards,"c":first to act,"e":its call,"f":its max,"l":[{"3":uid,"5":money}],
        // "d":[{"7":uid}]} to each player
        protected override void Start()
        {
            round.NewStreet();
            Account first = round.Turn;
            List<Reply> money = round.Players.Select(p => new Reply().Set("3", p.Uid).Set("5", p.Money)).ToList();
            foreach (Account player in round.Players)
            {
                BettingHandlers.Send(server, player, Reply.Ok(3).Set("a", number).Set("g", round.Pot).Set("b", Cards.Join(hands[player]))
                    .Set("c", first.Uid).Set("e", round.ToCall(first)).Set("f", first.Money).Set("l", money).Set("d", Order()));
            }
            Play();
        }

        protected override void NextStreet()
        {
            Showdown();
        }

        // the points, shown by the client as the hand's "d"
        protected override long Score(List<int> hand, Reply row)
        {
            int points = hand.Sum(card => card % 13 < 10 ? card % 13 : 0) % 10;
            row.Set("d", points);
            return points;
        }
    }
}
