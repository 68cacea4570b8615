// Part of the game server stand-in: the bets of one hand of a betting game, street by street: the players in turn
// order, each one's bet this street and in all, the pot, the table's current bet and whose turn it is. A bet is checked
// against the player's money and the current bet; bots check or call, and fold to an all-in.
using System;
using System.Collections.Generic;

namespace GameServer
{
    public class BettingRound
    {
        public const string NotYourTurn = "Chưa đến lượt bạn.";
        public const string NotEnoughMoney = "Bạn không đủ tiền.";
        public const string UnderCurrentBet = "Số tiền cược thấp hơn mức cược hiện tại.";

        private readonly HashSet<Account> acted = new HashSet<Account>();

        public BettingRound(List<Account> players)
        {
            Players = players;
            foreach (Account player in players)
            {
                Street[player] = 0;
                Total[player] = 0;
            }
        }

        public List<Account> Players { get; private set; }

        public HashSet<Account> Folded { get; } = new HashSet<Account>();

        public Dictionary<Account, long> Street { get; } = new Dictionary<Account, long>();

        public Dictionary<Account, long> Total { get; } = new Dictionary<Account, long>();

        public long Pot { get; private set; }

        public long CurrentBet { get; private set; }

        // null when no one is to act on this street
        public Account Turn { get; set; }

        public List<Account> InHand
        {
            get { return Players.FindAll(p => !Folded.Contains(p)); }
        }

        public long ToCall(Account player)
        {
            return CurrentBet - Street[player];
        }

        // Moves the amount from the player's money to the pot (a blind, or a bet).
        public void Put(Account player, long amount)
        {
            player.Money -= amount;
            Street[player] += amount;
            Total[player] += amount;
            Pot += amount;
            CurrentBet = Math.Max(CurrentBet, Street[player]);
        }

        // The player on turn folds or adds the amount: the bet type (-1 fold, 0 check, 1 call, 2 raise, 3 all-in) or the
        // refusal. The turn moves on.
        public string Bet(Account player, long amount, bool fold, out int type)
        {
            type = -1;
            if (player != Turn)
            {
                return NotYourTurn;
            }
            if (fold)
            {
                Folded.Add(player);
            }
            else
            {
                if (amount > player.Money)
                {
                    return NotEnoughMoney;
                }
                if (amount < ToCall(player) && amount < player.Money)
                {
                    return UnderCurrentBet;
                }
                type = amount == player.Money && amount > 0 ? 3 : amount > ToCall(player) ? 2 : amount > 0 ? 1 : 0;
                if (amount > ToCall(player))
                {
                    acted.Clear();
                }
                Put(player, amount);
            }
            acted.Add(player);
            Turn = Next(player);
            return null;
        }

        // A bot's bet: it folds to an all-in, else checks or calls (with all it has when that is less). A player who left
        // folds.
        public long BotBet(Account bot, out bool fold)
        {
            fold = !bot.Bot || ToCall(bot) > 0 && InHand.Exists(p => p != bot && p.Money == 0);
            return Math.Min(ToCall(bot), bot.Money);
        }

        // A new street: no bets on it yet; the first player in order who can still bet is on turn, none when fewer than two can.
        public void NewStreet()
        {
            foreach (Account player in Players)
            {
                Street[player] = 0;
            }
            CurrentBet = 0;
            acted.Clear();
            Turn = Players.FindAll(CanBet).Count >= 2 ? Players.Find(CanBet) : null;
        }

        // The next player after this one who still has to act on this street, or null when the street is closed.
        public Account Next(Account player)
        {
            if (InHand.Count < 2)
            {
                return null;
            }
            int at = Players.IndexOf(player);
            for (int i = 1; i <= Players.Count; i++)
            {
                Account next = Players[(at + i) % Players.Count];
                if (CanBet(next) && (!acted.Contains(next) || Street[next] < CurrentBet))
                {
                    return next;
                }
            }
            return null;
        }

        private bool CanBet(Account player)
        {
            return !Folded.Contains(player) && player.Money > 0;
        }
    }
}
