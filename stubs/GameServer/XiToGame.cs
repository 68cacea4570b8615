// Part of the game server stand-in: a hand of Xì tố (game 2) at a table: each player antes the table's bet and gets
// two cards face down, and shows one of them (4 "d"); then a card each street, face up but the fifth, with a round of
// bets after each (BettingRound); the showdown (5): the pot to the best hand, or to the last player in.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public class XiToGame
    {
        public const string NotYourCard = "Bạn không chọn được quân bài này.";

        private static readonly Dictionary<Table, XiToGame> Games = new Dictionary<Table, XiToGame>();

        protected readonly Server server;
        protected readonly Table table;
        protected readonly int number;
        protected readonly BettingRound round;
        protected readonly Dictionary<Account, List<int>> hands = new Dictionary<Account, List<int>>();
        private readonly List<int> deck = Cards.Shuffled();
        private readonly HashSet<Account> shown = new HashSet<Account>();
        private bool choosing;

        protected XiToGame(Server server, Table table, int cards)
        {
            this.server = server;
            this.table = table;
            number = Games.ContainsKey(table) ? Games[table].number + 1 : 1;
            Games[table] = this;
            round = new BettingRound(table.PlayersFrom(0));
            foreach (Account player in round.Players)
            {
                round.Put(player, Math.Min(table.Bet, player.Money));
                hands[player] = Cards.Draw(deck, cards);
            }
        }

        public static void Deal(Server server, Table table)
        {
            new XiToGame(server, table, 2).Start();
        }

        // A 4 at the table: the card shown ("d"), or a bet of the amount ("b" 1 folds). Null, or the refusal.
        public static string Act(Table table, Account player, Request request, long amount)
        {
            XiToGame game;
            if (!Games.TryGetValue(table, out game))
            {
                return BettingRound.NotYourTurn;
            }
            string refusal = request.Has("d") ? game.Show(player, request.GetInt("d", 0)) : game.Bet(player, amount, request.GetInt("b", 0) == 1);
            if (refusal == null)
            {
                game.Play();
            }
            return refusal;
        }

        // {"0":3,"9":1,"a":number,"c":pot,"b":my cards,"d":[{"7":uid}]} to each player; the bots show their first card.
        protected virtual void Start()
        {
            choosing = true;
            foreach (Account player in round.Players)
            {
                BettingHandlers.Send(server, player, Reply.Ok(3).Set("a", number).Set("c", round.Pot).Set("b", Cards.Join(hands[player])).Set("d", Order()));
            }
            foreach (Account bot in round.Players.FindAll(p => p.Bot))
            {
                Show(bot, hands[bot][0]);
            }
        }

        protected List<Reply> Order()
        {
            return round.Players.Select(p => new Reply().Set("7", p.Uid)).ToList();
        }

        // The card goes second, after the hole card: {"0":4,"9":1,"k":1,"3":uid,"c":card,"5":money,"e":bet,"d":pot} to all.
        private string Show(Account player, int card)
        {
            List<int> hand;
            if (!choosing || !hands.TryGetValue(player, out hand) || shown.Contains(player) || !hand.Contains(card))
            {
                return NotYourCard;
            }
            shown.Add(player);
            choosing = shown.Count < hands.Count;
            hand.Remove(card);
            hand.Add(card);
            TableHandlers.Tell(server, table, Reply.Ok(4).Set("k", 1).Set("3", player.Uid).Set("c", card).Set("5", player.Money)
                .Set("e", round.Total[player]).Set("d", round.Pot), null);
            return null;
        }

        // The player on turn folds or adds the amount; everyone is told: {"0":4,"9":1,"k":0,"l":0,"3":uid,"5":money,"b":bet
        // type,"c":folded,"d":next or 0,"e":next's call,"f":next's max,"g":bet in all,"h":pot}. Null, or the refusal.
        private string Bet(Account player, long amount, bool fold)
        {
            int type;
            string refusal = round.Bet(player, amount, fold, out type);
            if (refusal != null)
            {
                return refusal;
            }
            Account next = round.Turn;
            TableHandlers.Tell(server, table, Reply.Ok(4).Set("k", 0).Set("l", 0).Set("3", player.Uid).Set("5", player.Money).Set("b", type)
                .Set("c", fold ? 1 : 0).Set("d", next == null ? 0 : next.Uid).Set("e", next == null ? 0 : round.ToCall(next))
                .Set("f", next == null ? 0 : next.Money).Set("g", round.Total[player]).Set("h", round.Pot), null);
            return null;
        }

        // Once every card is chosen, bots, and the players who left, bet while they are on turn; a closed street opens the
        // next one, until a player must act or the hand ends.
        protected void Play()
        {
            while (table.Playing && !choosing)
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
                    Bet(turn, amount, fold);
                }
                else
                {
                    return;
                }
            }
        }

        // A card to each player in: {"0":4,"9":1,"k":0,"l":1,"m":[{"3":uid,"c":card,"5":money}],"n":1 face up (the fifth
        // only its owner sees),"e":next's call,"f":next's max,"d":next or 0} to each player; after the fifth, the showdown.
        protected virtual void NextStreet()
        {
            List<Account> inHand = round.InHand;
            if (inHand.Count < 2 || hands[inHand[0]].Count == 5)
            {
                Showdown();
                return;
            }
            bool faceUp = hands[inHand[0]].Count < 4;
            inHand.ForEach(p => hands[p].Add(Cards.Draw(deck, 1)[0]));
            round.NewStreet();
            Account next = round.Turn;
            foreach (Account to in round.Players)
            {
                List<Reply> cards = inHand.Select(p => new Reply().Set("3", p.Uid).Set("c", faceUp || p == to ? hands[p].Last() : -1).Set("5", p.Money)).ToList();
                BettingHandlers.Send(server, to, Reply.Ok(4).Set("k", 0).Set("l", 1).Set("m", cards).Set("n", faceUp ? 1 : 0)
                    .Set("e", next == null ? 0 : round.ToCall(next)).Set("f", next == null ? 0 : next.Money).Set("d", next == null ? 0 : next.Uid));
            }
        }

        // The best hand still in takes the pot (the first in turn order on a tie): {"0":5,"9":1,"a":pot,"l":[{"3":uid,
        // "c":cards,"5":money,"b":folded,"a":0,"6":won or lost, and a hand still in its "d" (and "e")}]}, the winner first.
        protected void Showdown()
        {
            Dictionary<Account, Reply> rows = round.Players.ToDictionary(p => p, p => new Reply());
            Account winner = round.InHand.OrderByDescending(p => Score(hands[p], rows[p])).First();
            winner.Money += round.Pot;
            foreach (Account player in round.Players)
            {
                rows[player].Set("3", player.Uid).Set("c", Cards.Join(hands[player])).Set("5", player.Money).Set("b", round.Folded.Contains(player) ? 1 : 0)
                    .Set("a", table.Left.Contains(player) ? 1 : 0).Set("6", (player == winner ? round.Pot : 0) - round.Total[player]);
            }
            table.Playing = false;
            Reply end = Reply.Ok(5).Set("a", round.Pot).Set("l", round.Players.OrderBy(p => p != winner).Select(p => rows[p]).ToList());
            Account owner = server.Tables.Release(table, table.Left);
            TableHandlers.Tell(server, table, owner == null ? end : end.Set("z", owner.Uid), null);
        }

        // A player left: one who has not shown a card shows the first, and the bots and those who left move.
        public static void Moves(Table table)
        {
            XiToGame game = Games[table];
            foreach (Account player in table.Left.Where(p => game.choosing && !game.shown.Contains(p)).ToList())
            {
                game.Show(player, game.hands[player][0]);
            }
            game.Play();
        }

        // The running hand to a player who sits down again (or watches): "h" own cards (none watching), "q" the pot, "g"
        // the player on turn, "k" its call and "l" its max; each player's "s" cards as the others see them (those not
        // shown "-1"), "q" bet in all and "r" folded.
        public static void State(Table table, Account me, Reply reply, Dictionary<Account, Reply> rows)
        {
            XiToGame game = Games[table];
            BettingRound round = game.round;
            List<int> hand;
            reply.Set("h", game.hands.TryGetValue(me, out hand) ? Cards.Join(hand) : string.Empty).Set("q", round.Pot);
            if (round.Turn != null)
            {
                reply.Set("g", round.Turn.Uid).Set("k", round.ToCall(round.Turn)).Set("l", round.Turn.Money);
            }
            foreach (Account player in round.Players.Where(rows.ContainsKey))
            {
                rows[player].Set("s", Cards.Join(game.hands[player].Select((card, i) => game.shown.Contains(player) && i >= 1 && i <= 3 ? card : -1)))
                    .Set("q", round.Total[player]).Set("r", round.Folded.Contains(player) ? 1 : 0);
            }
        }

        // The hand's score (the higher wins), its type ("d", as the client names hands) and best five ("e") set on its row.
        protected virtual long Score(List<int> hand, Reply row)
        {
            List<int> five;
            long score = Cards.Best(hand, out five);
            row.Set("d", Cards.Type(score)).Set("e", Cards.Join(five));
            return score;
        }
    }
}
