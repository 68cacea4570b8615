// Part of the game server stand-in: a hand of Poker (game 3) at a table: the dealer moves one seat a hand, the two
// seats after it post the blinds (half the table's bet, and the bet), two cards each, four streets of bets (the flop's
// three cards, the turn's and the river's, push 10), and the showdown (11): the pot to the best hand, or to the last
// player in. A player who leaves the hand folds on each turn, and leaves the table at its end.
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public class PokerGame
    {
        private static readonly Dictionary<Table, PokerGame> Games = new Dictionary<Table, PokerGame>();

        private readonly Server server;
        private readonly Table table;
        private readonly int number;
        private readonly Account dealer;
        private readonly BettingRound round;
        private readonly List<int> deck = Cards.Shuffled();
        private readonly Dictionary<Account, List<int>> hands = new Dictionary<Account, List<int>>();
        private readonly List<int> board = new List<int>();

        private PokerGame(Server server, Table table, int number, List<Account> seated, int dealerAt)
        {
            this.server = server;
            this.table = table;
            this.number = number;
            dealer = seated[dealerAt];
            List<Account> order = new List<Account>();
            for (int i = 1; i <= seated.Count; i++)
            {
                order.Add(seated[(dealerAt + i) % seated.Count]);
            }
            round = new BettingRound(order);
        }

        // the hand being played at the table (or the last one), null when none
        public static PokerGame Of(Table table)
        {
            PokerGame game;
            return Games.TryGetValue(table, out game) ? game : null;
        }

        public static void Deal(Server server, Table table)
        {
            PokerGame last = Of(table);
            List<Account> seated = table.PlayersFrom(0);
            int dealerAt = last == null ? 0 : (seated.IndexOf(last.dealer) + 1) % seated.Count;
            PokerGame game = new PokerGame(server, table, last == null ? 1 : last.number + 1, seated, dealerAt);
            Games[table] = game;
            game.Start(seated);
        }

        // {"0":3,"9":1,"a":number,"b":my cards,"d":[{"7":uid}],"e":first to act,"f":dealer,"g":small blind,"h":big blind,
        // "l":to call,"m":max,"k":[{"3":uid,"n":money,"i":bet}]} to each player
        private void Start(List<Account> seated)
        {
            List<Account> players = round.Players;
            Account small = players[0];
            Account big = players[1 % players.Count];
            round.Put(small, System.Math.Min(table.Bet / 2, small.Money));
            round.Put(big, System.Math.Min(table.Bet, big.Money));
            round.Turn = round.Next(big);
            List<Reply> order = new List<Reply>();
            List<Reply> bets = new List<Reply>();
            foreach (Account player in seated)
            {
                hands[player] = Cards.Draw(deck, 2);
                order.Add(new Reply().Set("7", player.Uid));
                bets.Add(new Reply().Set("3", player.Uid).Set("n", player.Money).Set("i", round.Street[player]));
            }
            foreach (Account player in seated)
            {
                BettingHandlers.Send(server, player, Reply.Ok(3).Set("a", number).Set("b", Cards.Join(hands[player])).Set("d", order)
                    .Set("e", round.Turn.Uid).Set("f", dealer.Uid).Set("g", small.Uid).Set("h", big.Uid)
                    .Set("l", round.ToCall(round.Turn)).Set("m", round.Turn.Money).Set("k", bets));
            }
            Play();
        }

        // The player on turn folds or adds the amount; everyone is told (4): {"c":uid,"k":next or 0,"g":next's call,
        // "h":next's max,"f":bet type,"m":folded,"e":money,"d":bet this street}. Null, or the refusal.
        public string Act(Account player, long amount, bool fold)
        {
            int type;
            string refusal = round.Bet(player, amount, fold, out type);
            if (refusal != null)
            {
                return refusal;
            }
            Account next = round.Turn;
            TableHandlers.Tell(server, table, Reply.Ok(4).Set("c", player.Uid).Set("k", next == null ? 0 : next.Uid)
                .Set("g", next == null ? 0 : round.ToCall(next)).Set("h", next == null ? 0 : next.Money).Set("f", type)
                .Set("m", fold ? 1 : 0).Set("e", player.Money).Set("d", round.Street[player]), null);
            return null;
        }

        // Bots, and the players who left, bet while they are on turn; a closed street opens the next one, until a player
        // must act or the hand ends.
        public void Play()
        {
            while (table.Playing)
            {
                Account turn = round.Turn;
                if (turn == null)
                {
                    NextStreet();
                }
                else if (table.MovesFor(turn))
                {
                    bool fold;
                    long amount = round.BotBet(turn, out fold);
                    Act(turn, amount, fold);
                }
                else
                {
                    return;
                }
            }
        }

        // {"0":10,"9":1,"b":new cards,"c":first to act or 0,"e":0,"f":its max,"g":pot}, or the showdown
        private void NextStreet()
        {
            if (round.InHand.Count < 2 || board.Count == 5)
            {
                Showdown();
                return;
            }
            List<int> cards = Cards.Draw(deck, board.Count == 0 ? 3 : 1);
            board.AddRange(cards);
            round.NewStreet();
            Account next = round.Turn;
            TableHandlers.Tell(server, table, Reply.Ok(10).Set("b", Cards.Join(cards)).Set("c", next == null ? 0 : next.Uid)
                .Set("e", 0).Set("f", next == null ? 0 : next.Money).Set("g", round.Pot), null);
        }

        // The best hand still in takes the pot (the first in turn order on a tie): {"0":11,"9":1,"a":pot,"l":[{"3":uid,
        // "c":cards,"5":money,"b":folded,"a":0,"6":won or lost,"e":best five,"d":hand type}]}, the winner first.
        private void Showdown()
        {
            Dictionary<Account, List<int>> best = new Dictionary<Account, List<int>>();
            Dictionary<Account, long> scores = new Dictionary<Account, long>();
            foreach (Account player in round.Players)
            {
                List<int> five;
                scores[player] = Cards.Best(hands[player].Concat(board).ToList(), out five);
                best[player] = five;
            }
            Account winner = round.InHand.OrderByDescending(p => scores[p]).First();
            winner.Money += round.Pot;
            List<Reply> rows = new List<Reply>();
            foreach (Account player in round.Players.OrderBy(p => p != winner))
            {
                rows.Add(new Reply().Set("3", player.Uid).Set("c", Cards.Join(hands[player])).Set("5", player.Money)
                    .Set("b", round.Folded.Contains(player) ? 1 : 0).Set("a", table.Left.Contains(player) ? 1 : 0).Set("6", (player == winner ? round.Pot : 0) - round.Total[player])
                    .Set("e", Cards.Join(best[player])).Set("d", Cards.Type(scores[player])));
            }
            table.Playing = false;
            TableHandlers.Tell(server, table, Reply.Ok(11).Set("a", round.Pot).Set("l", rows), null);
            Account owner = server.Tables.Release(table, table.Left);
            if (owner != null)
            {
                TableHandlers.Tell(server, table, Reply.Ok(5).Set("z", owner.Uid), null);
            }
        }

        // The running hand to a player who sits down again (or watches): "z" the dealer, "y" and "x" the blinds, "q" the
        // pot, "w" the board, "g" the player on turn, "k" its call and "l" its max; each player's "s" cards (the others'
        // face down), "q" bet on this street and "r" folded.
        public static void State(Table table, Account me, Reply reply, Dictionary<Account, Reply> rows)
        {
            PokerGame game = Of(table);
            BettingRound round = game.round;
            reply.Set("z", game.dealer.Uid).Set("y", round.Players[0].Uid).Set("x", round.Players[1 % round.Players.Count].Uid)
                .Set("q", round.Pot).Set("w", Cards.Join(game.board));
            if (round.Turn != null)
            {
                reply.Set("g", round.Turn.Uid).Set("k", round.ToCall(round.Turn)).Set("l", round.Turn.Money);
            }
            foreach (Account player in round.Players.Where(rows.ContainsKey))
            {
                rows[player].Set("s", player == me ? Cards.Join(game.hands[player]) : "-1#-1").Set("q", round.Street[player])
                    .Set("r", round.Folded.Contains(player) ? 1 : 0);
            }
        }
    }
}
