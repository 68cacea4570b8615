// Part of the game server stand-in: a match of Ba cây (game 1) at a table: the owner is the banker ("chương"); three
// cards each (3), the players bet against the banker (4) until all have or the betting time is up, the cards are
// turned (47) and, after the reveal time, each bet is won by the higher points (the banker's on a tie), the banker's
// turn passing on to the next player round the table (5). Points: the cards' values (ace 1, ten and faces 0) mod 10.
// Bots bet the table's bet and, keeping no table, are never the banker; a player who leaves the match keeps its bet and
// leaves the table at the end.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace GameServer
{
    public class BaCayGame
    {
        public static int BettingMillis = 15000;
        public static int RevealMillis = 5000;

        private static readonly Dictionary<Table, BaCayGame> Games = new Dictionary<Table, BaCayGame>();

        private readonly Server server;
        private readonly Table table;
        private readonly int number;
        private readonly Account banker;
        private readonly List<Account> players;
        private readonly Dictionary<Account, List<int>> hands = new Dictionary<Account, List<int>>();
        private readonly Dictionary<Account, long> bets = new Dictionary<Account, long>();
        private readonly HashSet<Account> betted = new HashSet<Account>();
        private bool betting = true;

        private BaCayGame(Server server, Table table, int number)
        {
            this.server = server;
            this.table = table;
            this.number = number;
            banker = table.Owner;
            players = table.PlayersFrom(0);
        }

        public static BaCayGame Of(Table table)
        {
            BaCayGame game;
            return Games.TryGetValue(table, out game) ? game : null;
        }

        // {"0":3,"9":1,"a":number,"b":my cards,"d":[{"7":uid}],"e":table's bet,"f":max bet,"l":[{"3":uid,"5":money,"h":bet}]}
        // to each player; the bots bet at once.
        public static void Deal(Server server, Table table)
        {
            BaCayGame last = Of(table);
            BaCayGame game = new BaCayGame(server, table, last == null ? 1 : last.number + 1);
            Games[table] = game;
            List<int> deck = Cards.Shuffled();
            List<Reply> order = new List<Reply>();
            List<Reply> bets = new List<Reply>();
            foreach (Account player in game.players)
            {
                game.hands[player] = Cards.Draw(deck, 3);
                game.bets[player] = player == game.banker ? 0 : table.Bet;
                order.Add(new Reply().Set("7", player.Uid));
                bets.Add(new Reply().Set("3", player.Uid).Set("5", player.Money).Set("h", game.bets[player]));
            }
            foreach (Account player in game.players)
            {
                BettingHandlers.Send(server, player, Reply.Ok(3).Set("a", game.number).Set("b", Cards.Join(game.hands[player])).Set("d", order)
                    .Set("e", table.Bet).Set("f", table.Bet * 10).Set("l", bets));
            }
            foreach (Account bot in game.players.FindAll(p => p.Bot && p != game.banker))
            {
                game.Bet(bot, 0);
            }
            game.After(BettingMillis, game.Close);
        }

        // The players (not the bots) draw a card each; the highest is the banker and owns the table:
        // {"0":86,"9":1,"z":banker,"b":[{"3":uid,"a":card}]}.
        public static void ChooseBanker(Server server, Table table)
        {
            List<int> deck = Cards.Shuffled();
            List<Reply> drawn = new List<Reply>();
            int highest = -1;
            foreach (Account player in table.PlayersFrom(0).FindAll(p => !p.Bot))
            {
                int card = deck[drawn.Count];
                drawn.Add(new Reply().Set("3", player.Uid).Set("a", card.ToString()));
                if (Cards.Rank(card) * 4 + Cards.Suit(card) > highest)
                {
                    highest = Cards.Rank(card) * 4 + Cards.Suit(card);
                    table.Owner = player;
                }
            }
            TableHandlers.Tell(server, table, Reply.Ok(86).Set("z", table.Owner.Uid).Set("b", drawn), null);
        }

        // A player's bet, 0 keeping the table's bet: {"0":4,"9":1,"3":uid,"a":bet type,"5":money,"6":bet} to everyone.
        // Null, or the refusal.
        public string Bet(Account player, long amount)
        {
            if (!betting || player == banker || !players.Contains(player))
            {
                return BettingRound.NotYourTurn;
            }
            if (amount > player.Money)
            {
                return BettingRound.NotEnoughMoney;
            }
            if (amount > 0 && amount < table.Bet)
            {
                return BettingRound.UnderCurrentBet;
            }
            if (amount > 0)
            {
                bets[player] = amount;
            }
            betted.Add(player);
            TableHandlers.Tell(server, table, Reply.Ok(4).Set("3", player.Uid).Set("a", amount == table.Bet * 10 ? 3 : amount > 0 ? 2 : 0)
                .Set("5", player.Money).Set("6", bets[player]), null);
            if (betted.Count == players.Count - 1)
            {
                Close();
            }
            return null;
        }

        // {"0":47,"9":1}: the betting is over, the cards are turned.
        private void Close()
        {
            if (!betting)
            {
                return;
            }
            betting = false;
            TableHandlers.Tell(server, table, Reply.Ok(47), null);
            After(RevealMillis, End);
        }

        // {"0":5,"9":1,"z":next banker,"2":the banker's points,"l":[{"3":uid,"b":cards,"5":money,"a":0,"6":won or lost,"c":points}]}
        private void End()
        {
            Dictionary<Account, long> won = players.ToDictionary(p => p, p => 0L);
            foreach (Account player in players.FindAll(p => p != banker))
            {
                long bet = Points(player) > Points(banker) ? bets[player] : -bets[player];
                won[player] += bet;
                won[banker] -= bet;
            }
            List<Reply> rows = new List<Reply>();
            foreach (Account player in players)
            {
                player.Money += won[player];
                rows.Add(new Reply().Set("3", player.Uid).Set("b", Cards.Join(hands[player])).Set("5", player.Money).Set("a", table.Left.Contains(player) ? 1 : 0)
                    .Set("6", won[player]).Set("c", Points(player).ToString()));
            }
            Account next = table.PlayersFrom(table.SeatOf(banker) + 1).Find(p => !table.MovesFor(p));
            server.Tables.Release(table, table.Left);
            if (next == null)
            {
                return;
            }
            table.Owner = next;
            table.Playing = false;
            table.Ready.RemoveWhere(p => !p.Bot);
            TableHandlers.Tell(server, table, Reply.Ok(5).Set("z", next.Uid).Set("2", "Chương " + banker.Name + ": " + Points(banker) + " điểm.")
                .Set("l", rows), null);
        }

        private int Points(Account player)
        {
            return hands[player].Sum(card => card % 13 >= 10 || card % 13 == 0 ? 0 : card % 13) % 10;
        }

        // Runs the step later, while this match is still the table's.
        private void After(int millis, System.Action step)
        {
            Task.Delay(millis).ContinueWith(t =>
            {
                lock (server.Tables)
                {
                    if (Of(table) == this)
                    {
                        step();
                    }
                }
            });
        }
    }
}
