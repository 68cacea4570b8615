// Part of the game server stand-in: the 52 cards, ids 1..52 (rank id % 13, 1 the ace and 0 the king; suit (id - 1) / 13),
// a shuffled deck, and the best poker hand of some cards, typed as the client names hands (52 high card .. 61 royal flush).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;

namespace GameServer
{
    public static class Cards
    {
        public static List<int> Shuffled()
        {
            List<int> deck = Enumerable.Range(1, 52).ToList();
            for (int i = deck.Count - 1; i > 0; i--)
            {
                int j = Random.Shared.Next(i + 1);
                (deck[i], deck[j]) = (deck[j], deck[i]);
            }
            return deck;
        }

        // the first cards of the deck, taken off it
        public static List<int> Draw(List<int> deck, int count)
        {
            List<int> cards = deck.GetRange(0, count);
            deck.RemoveRange(0, count);
            return cards;
        }

        public static string Join(IEnumerable<int> cards)
        {
            return string.Join("#", cards);
        }

        // 2..14, the ace high
        public static int Rank(int card)
        {
            int rank = card % 13;
            return rank == 1 ? 14 : rank == 0 ? 13 : rank;
        }

        public static int Suit(int card)
        {
            return (card - 1) / 13;
        }

        // The best five of the cards (all of them when fewer) and its score: the higher hand scores more.
        public static long Best(List<int> cards, out List<int> best)
        {
            best = cards;
            long top = -1;
            for (int mask = 0; mask < 1 << cards.Count; mask++)
            {
                if (BitOperations.PopCount((uint)mask) != Math.Min(5, cards.Count))
                {
                    continue;
                }
                List<int> hand = cards.Where((card, i) => (mask >> i & 1) == 1).ToList();
                long score = Score(hand);
                if (score > top)
                {
                    top = score;
                    best = hand;
                }
            }
            return top;
        }

        // the hand type of a score
        public static int Type(long score)
        {
            return (int)(score >> 20);
        }

        // the hand type, then the ranks that break a tie (by how many of each, then highest), four bits each
        private static long Score(List<int> hand)
        {
            List<IGrouping<int, int>> groups = hand.GroupBy(Rank).OrderByDescending(g => g.Count()).ThenByDescending(g => g.Key).ToList();
            List<int> ranks = groups.Select(g => g.Key).ToList();
            int most = groups[0].Count();
            int second = groups.Count > 1 ? groups[1].Count() : 0;
            bool flush = hand.Count == 5 && hand.All(card => Suit(card) == Suit(hand[0]));
            bool wheel = ranks.Count == 5 && ranks[0] == 14 && ranks[1] == 5;
            bool straight = ranks.Count == 5 && (ranks[0] - ranks[4] == 4 || wheel);
            if (wheel)
            {
                ranks = new List<int> { 5 };
            }
            long score = straight && flush ? (ranks[0] == 14 ? 61 : 60) : most == 4 ? 59 : most == 3 && second == 2 ? 58 : flush ? 57
                : straight ? 56 : most == 3 ? 55 : most == 2 && second == 2 ? 54 : most == 2 ? 53 : 52;
            for (int i = 0; i < 5; i++)
            {
                score = score * 16 + (i < ranks.Count ? ranks[i] : 0);
            }
            return score;
        }
    }
}
