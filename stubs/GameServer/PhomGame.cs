// Part of the game server stand-in: Phỏm (game 4), plainly. A shuffled deck (Cards), 9 cards to each seat and a 10th to
// the first seat, who discards first. Then each player in turn draws (40), or takes the last discard when it makes a
// meld with two cards of the hand (41: its player pays a bet), and discards (4). A meld: three or more cards of a rank,
// or of a suit in a row (the ace low). On a player's fourth turn the melds are laid down (42) before the discard, and
// cards may then be sent to the others' melds (43). A hand of ten with nine in melds declares Ù (44). Bots, and the
// players who left the match, draw, lay down their melds, declare Ù when they can, and discard their highest card. The
// match ends with the fourth discard of each (the deck is then out), or at Ù: at the end the fewest points outside melds
// wins, the others pay a bet for each rank behind the winner, and "móm" (no meld laid down) pays 4; at Ù each other
// player pays 5 bets.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public class PhomGame
    {
        public const string NotYourTurn = "Chưa đến lượt bạn.";
        public const string DrawFirst = "Bạn cần bốc bài hoặc ăn bài trước khi đánh.";
        public const string DrawnAlready = "Bạn đã bốc bài rồi.";
        public const string NoMeld = "Quân bài này không tạo được phỏm.";
        public const string NotYourCards = "Bạn không có những quân bài này.";
        public const string NotMelds = "Những quân bài này không thành phỏm.";
        public const string NotLayDownTurn = "Chưa đến lượt hạ phỏm.";
        public const string CannotSend = "Quân bài không gửi được vào phỏm nào.";
        public const string NoU = "Bài của bạn chưa Ù.";

        // The deck of each match (a test may lay it out).
        public static Func<List<int>> Deck = Cards.Shuffled;

        private static readonly int[] Codes = { 4, 40, 41, 42, 43, 44 };

        private readonly Server server;
        private readonly Dictionary<Table, Match> matches = new Dictionary<Table, Match>();

        public PhomGame(Server server)
        {
            this.server = server;
        }

        // A request at a table of another game goes on to the handler registered before.
        public void RegisterAll(Dispatcher dispatcher)
        {
            foreach (int code in Codes)
            {
                Func<Connection, Request, Reply> other = dispatcher.HandlerOf(code);
                dispatcher.Register(code, (connection, request) => Act(connection, request, code, other));
            }
            Table.Deals[4] = (s, table) => Deal(table);
            Table.Moves[4] = table => RunBots(matches[table]);
            Table.States[4] = State;
        }

        private Reply Act(Connection connection, Request request, int code, Func<Connection, Request, Reply> other)
        {
            Account account = connection.Account;
            lock (server.Tables)
            {
                Table table = server.Tables.TableOf(account);
                if (table == null || table.GameId != 4)
                {
                    return other(connection, request);
                }
                Match match;
                if (!matches.TryGetValue(table, out match) || match.Turn < 0 || match.Players[match.Turn] != account)
                {
                    return Reply.Refused(code, NotYourTurn);
                }
                List<int> cards = new List<int>();
                foreach (string card in request.Get("a").Split(new[] { '#' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    int id;
                    cards.Add(int.TryParse(card, out id) ? id : 0);
                }
                if (cards.Distinct().Count() != cards.Count || cards.Any(card => !match.Hands[account].Contains(card)))
                {
                    return Reply.Refused(code, NotYourCards);
                }
                string refusal = code == 40 ? Draw(match) : code == 41 ? Take(match) : code == 42 ? LayDown(match, cards)
                    : code == 43 ? Send(match, cards) : code == 44 ? U(match) : Discard(match, cards);
                if (refusal != null)
                {
                    return Reply.Refused(code, refusal);
                }
                RunBots(match);
                return null;
            }
        }

        // The deal: {"0":3,"9":1,"f":match number,"b":own cards,"c":first uid,"d":[{"7":uid}…],"g":cards left,"h":1 can
        // declare Ù,"i":own melds} to each seat.
        private void Deal(Table table)
        {
            Match last;
            matches.TryGetValue(table, out last);
            Match match = new Match { Table = table, Number = last == null ? 1 : last.Number + 1, Players = table.PlayersFrom(0), Deck = Deck() };
            matches[table] = match;
            foreach (Account player in match.Players)
            {
                match.Hands[player] = Cards.Draw(match.Deck, 9);
                match.Discards[player] = 0;
                match.Played[player] = new List<int>();
                match.Taken[player] = new List<int>();
            }
            match.Hands[match.Players[0]].AddRange(Cards.Draw(match.Deck, 1));
            List<Reply> order = match.Players.ConvertAll(player => new Reply().Set("7", player.Uid));
            foreach (Account player in match.Players)
            {
                BettingHandlers.Send(server, player, Own(match, player, Reply.Ok(3).Set("f", match.Number).Set("b", Cards.Join(match.Hands[player]))
                    .Set("c", match.Players[0].Uid).Set("d", order).Set("g", match.Deck.Count), "h", null, "i"));
            }
            RunBots(match);
        }

        // The player's own keys: whether it can declare Ù, must lay down now, and its melds ("#" in a meld, "," between).
        private static Reply Own(Match match, Account player, Reply push, string u, string layDown, string melds)
        {
            push.Set(u, CanU(match, player) ? 1 : 0).Set(melds, string.Join(",", Melds(match.Hands[player], false).Select(Cards.Join)));
            return layDown == null ? push : push.Set(layDown, match.Discards[player] == 3 ? 1 : 0);
        }

        private static Account On(Match match)
        {
            return match.Players[match.Turn];
        }

        // {"0":40,"9":1,"3":uid,"a":card,"b":cards left}, the card face down ("-1") to the others; the drawer's own
        // "c" can declare Ù, "d" must lay down, "e" melds.
        private string Draw(Match match)
        {
            if (match.Drawn)
            {
                return DrawnAlready;
            }
            Account player = On(match);
            int card = Cards.Draw(match.Deck, 1)[0];
            match.Hands[player].Add(card);
            match.Drawn = true;
            Reply push = Reply.Ok(40).Set("3", player.Uid).Set("a", "-1").Set("b", match.Deck.Count);
            TableHandlers.Tell(server, match.Table, push, player);
            BettingHandlers.Send(server, player, Own(match, player, push.Set("a", card.ToString()), "c", "d", "e"));
            return null;
        }

        // {"0":41,"9":1,"a":taker,"b":uid taken from,"c":card,"d":money}; the taker's own "e" can declare Ù, "g" must
        // lay down, "h" melds.
        private string Take(Match match)
        {
            Account player = On(match);
            if (match.Drawn)
            {
                return DrawnAlready;
            }
            if (match.Last == 0 || !Fits(match.Hands[player], match.Last))
            {
                return NoMeld;
            }
            Account from = match.Players[(match.Turn + match.Players.Count - 1) % match.Players.Count];
            long money = Math.Min(match.Table.Bet, from.Money);
            server.Accounts.AddMoney(from, -money);
            server.Accounts.AddMoney(player, money);
            match.Hands[player].Add(match.Last);
            match.Played[from].Remove(match.Last);
            match.Taken[player].Add(match.Last);
            match.Drawn = true;
            Reply push = Reply.Ok(41).Set("a", player.Uid).Set("b", from.Uid).Set("c", match.Last.ToString()).Set("d", money);
            match.Last = 0;
            TableHandlers.Tell(server, match.Table, push, player);
            BettingHandlers.Send(server, player, Own(match, player, push, "e", "g", "h"));
            return null;
        }

        // {"0":4,"9":1,"a":card,"3":uid,"b":next uid,"c":1 the next player can take it}; the last discard ends the match.
        private string Discard(Match match, List<int> cards)
        {
            Account player = On(match);
            if (!match.Drawn)
            {
                return DrawFirst;
            }
            if (cards.Count != 1)
            {
                return NotYourCards;
            }
            match.Hands[player].Remove(cards[0]);
            match.Discards[player]++;
            match.Played[player].Add(cards[0]);
            match.Last = cards[0];
            if (match.Discards.Values.All(count => count == 4))
            {
                End(match, null, player);
                return null;
            }
            match.Turn = (match.Turn + 1) % match.Players.Count;
            match.Drawn = false;
            Account next = On(match);
            TableHandlers.Tell(server, match.Table, Reply.Ok(4).Set("a", cards[0].ToString()).Set("3", player.Uid).Set("b", next.Uid)
                .Set("c", Fits(match.Hands[next], cards[0]) ? 1 : 0), null);
            return null;
        }

        // The cards, none for no meld, split into melds: {"0":42,"9":1,"3":uid,"a":uid,"c":[{"7":index,"b":meld}…],
        // "d":the cards left that can be sent to the others' melds}.
        private string LayDown(Match match, List<int> cards)
        {
            Account player = On(match);
            if (!match.Drawn || match.Discards[player] != 3 || match.Laid.ContainsKey(player))
            {
                return NotLayDownTurn;
            }
            List<List<int>> melds = Melds(cards, true);
            if (melds == null)
            {
                return NotMelds;
            }
            match.Laid[player] = melds;
            match.Hands[player].RemoveAll(cards.Contains);
            TableHandlers.Tell(server, match.Table, Reply.Ok(42).Set("3", player.Uid).Set("a", player.Uid)
                .Set("c", melds.Select((meld, i) => new Reply().Set("7", i).Set("b", Cards.Join(meld))).ToList()).Set("d", Cards.Join(Sendable(match, player))), null);
            return null;
        }

        // the cards of the hand that can be sent to the others' melds
        private static List<int> Sendable(Match match, Account player)
        {
            List<List<int>> others = match.Laid.Where(laid => laid.Key != player).SelectMany(laid => laid.Value).ToList();
            return match.Hands[player].FindAll(card => others.Any(meld => IsMeld(meld.Append(card).ToList())));
        }

        // After laying down, the cards join the others' melds that they extend:
        // {"0":43,"9":1,"3":uid,"c":[{"b":card,"7":meld index,"3":meld's owner}…]}.
        private string Send(Match match, List<int> cards)
        {
            Account player = On(match);
            List<Reply> sent = new List<Reply>();
            List<List<int>> grown = new List<List<int>>();
            foreach (int card in cards.OrderBy(Rank))
            {
                Account owner = match.Laid.ContainsKey(player) ? match.Laid.Keys.FirstOrDefault(other => other != player
                    && match.Laid[other].Any(meld => IsMeld(meld.Append(card).ToList()))) : null;
                if (owner == null)
                {
                    grown.ForEach(meld => meld.RemoveAt(meld.Count - 1));
                    return CannotSend;
                }
                List<int> to = match.Laid[owner].First(meld => IsMeld(meld.Append(card).ToList()));
                to.Add(card);
                grown.Add(to);
                sent.Add(new Reply().Set("b", card.ToString()).Set("7", match.Laid[owner].IndexOf(to)).Set("3", owner.Uid));
            }
            match.Hands[player].RemoveAll(cards.Contains);
            TableHandlers.Tell(server, match.Table, Reply.Ok(43).Set("3", player.Uid).Set("c", sent), null);
            return null;
        }

        private string U(Match match)
        {
            if (!match.Drawn || !CanU(match, On(match)))
            {
                return NoU;
            }
            End(match, On(match), null);
            return null;
        }

        // Bots, and the players who left, on turn: Ù when they can, else draw, lay down their melds on their fourth turn and
        // discard their highest card.
        private void RunBots(Match match)
        {
            while (match.Turn >= 0 && match.Table.MovesFor(On(match)))
            {
                Account bot = On(match);
                if (!match.Drawn)
                {
                    Draw(match);
                }
                if (CanU(match, bot))
                {
                    End(match, bot, null);
                    return;
                }
                if (match.Discards[bot] == 3)
                {
                    LayDown(match, Melds(match.Hands[bot], false).SelectMany(meld => meld).ToList());
                }
                Discard(match, new List<int> { match.Hands[bot].OrderBy(Rank).Last() });
            }
        }

        // 1 the ace .. 13 the king
        private static int Rank(int card)
        {
            return (card - 1) % 13 + 1;
        }

        private static bool IsMeld(List<int> cards)
        {
            List<int> ranks = cards.Select(Rank).OrderBy(rank => rank).ToList();
            return cards.Count >= 3 && (ranks.Distinct().Count() == 1
                || cards.All(card => Cards.Suit(card) == Cards.Suit(cards[0])) && ranks.Last() - ranks[0] == cards.Count - 1);
        }

        // whether the card makes a meld with two of the cards
        private static bool Fits(List<int> cards, int card)
        {
            return cards.Any(a => cards.Any(b => a < b && IsMeld(new List<int> { a, b, card })));
        }

        // The melds among the cards that hold the most points; with "all", a split of every card into melds, or null.
        private static List<List<int>> Melds(List<int> cards, bool all)
        {
            if (cards.Count == 0)
            {
                return new List<List<int>>();
            }
            List<int> rest = cards.Skip(1).ToList();
            List<List<int>> best = all ? null : Melds(rest, false);
            for (int mask = 1; mask < 1 << rest.Count; mask++)
            {
                List<int> meld = rest.Where((card, i) => (mask >> i & 1) == 1).Prepend(cards[0]).ToList();
                List<List<int>> melds = IsMeld(meld) ? Melds(rest.Except(meld).ToList(), all) : null;
                if (melds != null && (best == null || Points(melds) + Points(meld) > Points(best)))
                {
                    melds.Insert(0, meld);
                    best = melds;
                }
            }
            return best;
        }

        private static int Points(IEnumerable<int> cards)
        {
            return cards.Sum(Rank);
        }

        private static int Points(List<List<int>> melds)
        {
            return melds.Sum(meld => Points(meld));
        }

        private static bool CanU(Match match, Account player)
        {
            List<int> hand = match.Hands[player];
            return hand.Count == 10 && !match.Laid.ContainsKey(player) && Melds(hand, false).Sum(meld => meld.Count) >= 9;
        }

        // {"0":11,"9":1,"b":0 (2 at Ù),"c":winner,"g":[{"3":uid,"5":balance,"6":money won or lost,"f":cards left,"e":note,
        // "h":rank,"k":points (-1 móm, 0 Ù),"d":1 out (left, or out of money)}…],"n":last discard,"m":its player} ("l" the
        // melds of the one who declared Ù, "," between; "a" the new owner) to the table. The players out leave; the bots
        // get ready again.
        private void End(Match match, Account u, Account discarder)
        {
            Table table = match.Table;
            table.Playing = false;
            match.Turn = -1;
            List<Account> told = table.PlayersFrom(0);
            List<List<int>> uMelds = u == null ? null : Melds(match.Hands[u], false);
            if (u != null)
            {
                match.Hands[u].RemoveAll(card => uMelds.Any(meld => meld.Contains(card)));
            }
            Func<Account, bool> mom = player => player != u && (!match.Laid.ContainsKey(player) || match.Laid[player].Count == 0);
            List<Account> ranked = match.Players.OrderBy(player => player == u ? -1 : (mom(player) ? 1000 : 0) + Points(match.Hands[player])).ToList();
            List<Reply> results = new List<Reply>();
            long won = 0;
            for (int rank = ranked.Count - 1; rank >= 0; rank--)
            {
                Account player = ranked[rank];
                long money = rank == 0 ? won : -Math.Min(player.Money, table.Bet * (u != null ? 5 : mom(player) ? 4 : rank));
                won -= money;
                server.Accounts.AddMoney(player, money);
                int points = player == u ? 0 : mom(player) ? -1 : Points(match.Hands[player]);
                string note = player == u ? "Ù" : points < 0 ? "Móm" : points + " điểm";
                results.Insert(0, new Reply().Set("3", player.Uid).Set("5", player.Money).Set("6", money).Set("f", Cards.Join(match.Hands[player]))
                    .Set("e", note).Set("h", rank + 1).Set("k", points).Set("d", player.Money < table.Bet || table.Left.Contains(player) ? 1 : 0));
            }
            Reply end = Reply.Ok(11).Set("b", u == null ? 0 : 2).Set("c", ranked[0].Uid).Set("g", results);
            if (u != null)
            {
                end.Set("l", string.Join(",", uMelds.Select(Cards.Join)));
            }
            else
            {
                end.Set("n", match.Last.ToString()).Set("m", discarder.Uid);
            }
            Account owner = server.Tables.Release(table, ranked.FindAll(player => player.Money < table.Bet));
            if (owner != null)
            {
                end.Set("a", owner.Uid);
            }
            told.ForEach(player => BettingHandlers.Send(server, player, end));
            TableHandlers.ReadyAgain(server, table);
        }

        // The running match to a player who sits down again: "n" own cards (none watching) and "p" melds, "h" the player
        // on turn and "i" what it does (1 draw, 2 draw or take, 3 lay down, 4 discard or send ("u" what), 5 discard),
        // "o" cards left; each player's "d" cards taken, "e" discards and "f" melds laid down [{"7":index,"f":cards,"g":""}].
        private void State(Table table, Account me, Reply reply, Dictionary<Account, Reply> rows)
        {
            Match match = matches[table];
            Account on = On(match);
            int step = !match.Drawn ? (match.Last != 0 && Fits(match.Hands[on], match.Last) ? 2 : 1)
                : match.Discards[on] != 3 ? 5 : match.Laid.ContainsKey(on) ? 4 : 3;
            List<int> hand;
            match.Hands.TryGetValue(me, out hand);
            reply.Set("n", hand == null ? string.Empty : Cards.Join(hand)).Set("h", on.Uid).Set("i", step).Set("o", match.Deck.Count)
                .Set("p", hand == null ? string.Empty : string.Join(",", Melds(hand, false).Select(Cards.Join)));
            if (step == 4 && on == me)
            {
                reply.Set("u", Cards.Join(Sendable(match, me)));
            }
            foreach (Account player in match.Players.Where(rows.ContainsKey))
            {
                rows[player].Set("d", Cards.Join(match.Taken[player])).Set("e", Cards.Join(match.Played[player]));
                if (match.Laid.ContainsKey(player))
                {
                    rows[player].Set("f", match.Laid[player].Select((meld, i) => new Reply().Set("7", i).Set("f", Cards.Join(meld)).Set("g", string.Empty)).ToList());
                }
            }
        }

        private class Match
        {
            public Table Table;

            public int Number;

            // in seat order from the first seat
            public List<Account> Players;

            public List<int> Deck;

            public Dictionary<Account, List<int>> Hands = new Dictionary<Account, List<int>>();

            // the melds each player laid down (none for "móm"), once laid down
            public Dictionary<Account, List<List<int>>> Laid = new Dictionary<Account, List<List<int>>>();

            // how many times each player has discarded, the discards not taken, and the cards each has taken
            public Dictionary<Account, int> Discards = new Dictionary<Account, int>();

            public Dictionary<Account, List<int>> Played = new Dictionary<Account, List<int>>();

            public Dictionary<Account, List<int>> Taken = new Dictionary<Account, List<int>>();

            // the index in Players of the player on turn; -1 after the end
            public int Turn;

            // whether the player on turn has drawn or taken (the first player starts with ten cards)
            public bool Drawn = true;

            // the last discard while it can be taken, else 0
            public int Last;
        }
    }
}
