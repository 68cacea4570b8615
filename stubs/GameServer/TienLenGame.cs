// Part of the game server stand-in: Tiến lên (games 7 and 8) and Sâm lốc (12), plainly. A shuffled deck (Cards), 13
// cards to each seat (10 in Sâm), turns in seat order from the first seat; a play is accepted when it beats the last one
// by the order the client sorts by (as many cards, a higher top card; four of a kind "chặt" a single 2 and takes the bet
// from its player), else refused with a text. Bots, and the players who left the match, pass or lead their lowest card.
// In Sâm each player declares or declines first, in its time. The match ends when a hand is empty (at the deal, four 2s
// win at once): the fewer cards left the better the rank, and rank r pays r - 1 bets to the winner.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace GameServer
{
    public class TienLenGame
    {
        public const string NotYourTurn = "Chưa đến lượt bạn.";
        public const string NotYourCards = "Bạn không có những lá bài này.";
        public const string DoesNotBeat = "Bài đánh ra phải cùng số lá và lớn hơn bài trước.";
        public const string LeaderMustPlay = "Bạn đi đầu vòng này, hãy đánh bài.";
        public const string SamClosed = "Đã hết lượt báo sâm.";

        // The time to declare Sâm, in milliseconds.
        public static int SamMillis = 20000;

        private static readonly int[] Games = { 7, 8, 12 };

        // The deck of each match (a test may lay it out).
        public static Func<List<int>> Deck = Cards.Shuffled;

        private readonly Server server;
        private readonly Dictionary<Table, Match> matches = new Dictionary<Table, Match>();

        public TienLenGame(Server server)
        {
            this.server = server;
        }

        // An action (4) at a table of another game goes on to the handler registered before.
        public void RegisterAll(Dispatcher dispatcher)
        {
            Func<Connection, Request, Reply> other = dispatcher.HandlerOf(4);
            dispatcher.Register(4, (connection, request) => Act(connection, request, other));
            foreach (int gameId in Games)
            {
                Table.Deals[gameId] = (s, table) => Deal(table);
                Table.Moves[gameId] = table => RunBots(matches[table]);
                Table.States[gameId] = State;
            }
        }

        // Its place in the order the client sorts by (CardController.Order): by rank, 3 lowest and 2 highest, then suit.
        private static int Order(int card)
        {
            return (Cards.Rank(card) + 10) % 13 * 4 + Cards.Suit(card);
        }

        private Reply Act(Connection connection, Request request, Func<Connection, Request, Reply> other)
        {
            Account account = connection.Account;
            lock (server.Tables)
            {
                Table table = server.Tables.TableOf(account);
                if (table == null || Array.IndexOf(Games, table.GameId) < 0)
                {
                    return other(connection, request);
                }
                Match match;
                if (!matches.TryGetValue(table, out match) || !table.Playing || !match.Hands.ContainsKey(account))
                {
                    return Reply.Refused(4, NotYourTurn);
                }
                // the hand again, to the one who asks: {"0":4,"9":1,"1":10,"a":cards}
                if (request.GetInt("1", 0) == 1)
                {
                    return Reply.Ok(4).Set("1", 10).Set("a", Cards.Join(match.Hands[account]));
                }
                string refusal;
                if (request.Has("c"))
                {
                    refusal = Answer(match, account, request.GetInt("c", 0) == 1);
                }
                else if (match.Turn < 0 || match.Players[match.Turn] != account)
                {
                    refusal = NotYourTurn;
                }
                else
                {
                    List<int> cards = new List<int>();
                    foreach (string card in request.Get("a").Split(new[] { '#' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        int id;
                        cards.Add(int.TryParse(card, out id) ? id : 0);
                    }
                    refusal = Move(match, account, cards, request.GetInt("b", 0) == 1);
                }
                if (refusal != null)
                {
                    return Reply.Refused(4, refusal);
                }
                RunBots(match);
                return null;
            }
        }

        // The deal: {"0":3,"9":1,"a":match number,"b":own cards,"c":first uid,"d":[{"7":uid}…]} to each seat.
        private void Deal(Table table)
        {
            Match last;
            matches.TryGetValue(table, out last);
            Match match = new Match { Table = table, Number = last == null ? 1 : last.Number + 1, Players = table.PlayersFrom(0) };
            matches[table] = match;
            List<int> deck = Deck();
            int size = table.GameId == 12 ? 10 : 13;
            List<Reply> order = match.Players.ConvertAll(player => new Reply().Set("7", player.Uid));
            for (int i = 0; i < match.Players.Count; i++)
            {
                Account player = match.Players[i];
                match.Hands[player] = deck.GetRange(i * size, size);
                BettingHandlers.Send(server, player, Reply.Ok(3).Set("a", match.Number).Set("b", Cards.Join(match.Hands[player]))
                    .Set("c", match.Players[0].Uid).Set("d", order));
            }
            Account fourTwos = match.Players.Find(player => match.Hands[player].Count(card => Cards.Rank(card) == 2) == 4);
            if (fourTwos != null)
            {
                End(match, fourTwos, new List<int>(), true);
                return;
            }
            if (table.GameId != 12)
            {
                match.Turn = 0;
                RunBots(match);
                return;
            }
            match.SamTimer = new Timer(state => SamTimeUp(match), null, SamMillis, Timeout.Infinite);
            foreach (Account bot in match.Players.FindAll(player => player.Bot))
            {
                Answer(match, bot, false);
            }
            RunBots(match);
        }

        // Sâm declared: {"m":1,"b":uid} and the declarer leads. Declined: {"o":1,"c":uid}, and once all have declined
        // also "p":1 and "b", the first seat, who leads.
        private string Answer(Match match, Account player, bool declare)
        {
            if (match.Table.GameId != 12 || match.Turn >= 0 || match.Answered.Contains(player))
            {
                return SamClosed;
            }
            match.Answered.Add(player);
            Reply answer = Reply.Ok(4);
            if (declare)
            {
                match.Declarer = player;
                match.Turn = match.Players.IndexOf(player);
                answer.Set("m", 1);
            }
            else
            {
                answer.Set("o", 1).Set("c", player.Uid);
                if (match.Answered.Count == match.Players.Count)
                {
                    match.Turn = 0;
                    answer.Set("p", 1);
                }
            }
            if (match.Turn >= 0)
            {
                Account first = match.Players[match.Turn];
                answer.Set("b", first.Uid).Set("d", match.Hands[first].Count);
            }
            TableHandlers.Tell(server, match.Table, answer, null);
            return null;
        }

        // Whoever has not answered in time declines.
        private void SamTimeUp(Match match)
        {
            lock (server.Tables)
            {
                if (match.Table.Playing && matches[match.Table] == match)
                {
                    foreach (Account player in match.Players.ToList())
                    {
                        Answer(match, player, false);
                    }
                    RunBots(match);
                }
            }
        }

        // The move of the player on turn, told to the table as {"0":4,"9":1,"c":uid,"a":cards,"f":passed,"e":new round,
        // "b":next uid,"d":next's cards left} (a "chặt" adds "g":1,"k":cutter,"h":cut,"6":money; in Sâm a player down
        // to one card adds "n":1); or the refusal.
        private string Move(Match match, Account player, List<int> cards, bool pass)
        {
            List<int> hand = match.Hands[player];
            Reply turn = Reply.Ok(4).Set("c", player.Uid);
            if (pass)
            {
                if (match.Last.Count == 0)
                {
                    return LeaderMustPlay;
                }
                match.Passed.Add(player);
                turn.Set("a", string.Empty).Set("f", 1);
            }
            else
            {
                if (cards.Count == 0 || cards.Distinct().Count() != cards.Count || cards.Any(card => !hand.Contains(card)))
                {
                    return NotYourCards;
                }
                bool cut = match.Last.Count == 1 && Cards.Rank(match.Last[0]) == 2 && cards.Count == 4
                    && cards.All(card => Cards.Rank(card) == Cards.Rank(cards[0]));
                if (match.Last.Count > 0 && !cut && (cards.Count != match.Last.Count || cards.Max(Order) < match.Last.Max(Order)))
                {
                    return DoesNotBeat;
                }
                if (cut)
                {
                    long money = Math.Min(match.Table.Bet, match.Leader.Money);
                    server.Accounts.AddMoney(match.Leader, -money);
                    server.Accounts.AddMoney(player, money);
                    turn.Set("g", 1).Set("k", player.Uid).Set("h", match.Leader.Uid).Set("6", money);
                }
                hand.RemoveAll(cards.Contains);
                match.Last = cards;
                match.Leader = player;
                turn.Set("a", Cards.Join(cards));
                if (hand.Count == 0)
                {
                    End(match, player, cards, false);
                    return null;
                }
                if (hand.Count == 1 && match.Table.GameId == 12)
                {
                    turn.Set("n", 1);
                }
            }
            Account next = player;
            do
            {
                next = match.Players[(match.Players.IndexOf(next) + 1) % match.Players.Count];
            }
            while (match.Passed.Contains(next));
            if (next == match.Leader)
            {
                match.Last = new List<int>();
                match.Passed.Clear();
                turn.Set("e", 1);
            }
            match.Turn = match.Players.IndexOf(next);
            TableHandlers.Tell(server, match.Table, turn.Set("b", next.Uid).Set("d", match.Hands[next].Count), null);
            return null;
        }

        // Bots, and the players who left, on turn: they lead their lowest card, else pass.
        private void RunBots(Match match)
        {
            while (match.Table.Playing && match.Turn >= 0 && match.Table.MovesFor(match.Players[match.Turn]))
            {
                List<int> hand = match.Hands[match.Players[match.Turn]];
                Move(match, match.Players[match.Turn], new List<int> { hand.OrderBy(Order).First() }, match.Last.Count > 0);
            }
        }

        // {"0":5,"9":1,"a":winner,"d":last cards,"c":their player,("b":-1 an instant win),"f":[{"3":uid,"6":money won
        // or lost,"a":note,"b":cards left,"5":balance,"c":1 out (left, or out of money),"d":rank}…],("z":new owner)} to the
        // table. The players out leave; the bots get ready again (61).
        private void End(Match match, Account winner, List<int> lastCards, bool instant)
        {
            Table table = match.Table;
            table.Playing = false;
            match.Turn = -1;
            List<Account> told = table.PlayersFrom(0);
            List<Account> ranked = match.Players.OrderBy(player => player == winner ? -1 : match.Hands[player].Count).ToList();
            long[] money = new long[ranked.Count];
            for (int rank = 1; rank < ranked.Count; rank++)
            {
                money[rank] = -Math.Min(ranked[rank].Money, rank * table.Bet);
                money[0] -= money[rank];
            }
            List<Reply> results = new List<Reply>();
            List<Account> broke = new List<Account>();
            for (int rank = 0; rank < ranked.Count; rank++)
            {
                Account player = ranked[rank];
                server.Accounts.AddMoney(player, money[rank]);
                if (player.Money < table.Bet || table.Left.Contains(player))
                {
                    broke.Add(player);
                }
                string note = player == winner ? (instant ? "Tứ quý 2" : "Hết bài") : "Còn " + match.Hands[player].Count + " lá";
                results.Add(new Reply().Set("3", player.Uid).Set("6", money[rank]).Set("a", note).Set("b", Cards.Join(match.Hands[player]))
                    .Set("5", player.Money).Set("c", broke.Contains(player) ? 1 : 0).Set("d", rank + 1));
            }
            Reply end = Reply.Ok(5).Set("a", winner.Uid).Set("d", Cards.Join(lastCards)).Set("c", winner.Uid).Set("f", results);
            if (instant)
            {
                end.Set("b", -1);
            }
            Account owner = server.Tables.Release(table, broke);
            if (owner != null)
            {
                end.Set("z", owner.Uid);
            }
            told.ForEach(player => BettingHandlers.Send(server, player, end));
            TableHandlers.ReadyAgain(server, table);
        }

        // The running match to a player who sits down again: "h" own cards (none watching), "i" the play to beat, "g" the
        // player on turn, "j" who declared Sâm.
        private void State(Table table, Account me, Reply reply, Dictionary<Account, Reply> rows)
        {
            Match match = matches[table];
            List<int> hand;
            reply.Set("h", match.Hands.TryGetValue(me, out hand) ? Cards.Join(hand) : string.Empty).Set("i", Cards.Join(match.Last));
            if (match.Turn >= 0)
            {
                reply.Set("g", match.Players[match.Turn].Uid);
            }
            if (match.Declarer != null)
            {
                reply.Set("j", match.Declarer.Uid);
            }
        }

        private class Match
        {
            public Table Table;

            public int Number;

            // in seat order from the first seat
            public List<Account> Players;

            public Dictionary<Account, List<int>> Hands = new Dictionary<Account, List<int>>();

            // the index in Players of the player on turn; -1 before the first turn (Sâm's answers) and after the end
            public int Turn = -1;

            // the play to beat (none at a new round) and its player
            public List<int> Last = new List<int>();

            public Account Leader;

            public HashSet<Account> Passed = new HashSet<Account>();

            // who has declared or declined Sâm, and who declared it
            public HashSet<Account> Answered = new HashSet<Account>();

            public Account Declarer;

            public Timer SamTimer;
        }
    }
}
