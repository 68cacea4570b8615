// Part of the game server stand-in: one player account, kept in memory.
using System.Collections.Generic;

namespace GameServer
{
    public class Account
    {
        public string Name { get; set; }

        // null for Facebook and guest accounts: they cannot log in with a password
        public string Password { get; set; }

        public int Uid { get; set; }

        public long Money { get; set; }

        public int Level { get; set; }

        public string Avatar { get; set; }

        public int Unread { get; set; }

        // set for Facebook accounts
        public string FacebookId { get; set; }

        // set for guest (quick play) accounts
        public string DeviceId { get; set; }

        // the match the account left unfinished (0: none) and that match's game id, named in the login reply
        public int UnfinishedMatch { get; set; }

        public int UnfinishedGame { get; set; }

        // the day SpinsLeft counts for, and the free lucky spins left on that day
        public System.DateTime SpinDay { get; set; }

        public int SpinsLeft { get; set; }

        // the messages the user reads in the friends popup, as sent: {"7":id,"b":sender,"c":avatar,"h":text,"d":date,"a":read}
        public List<Reply> Messages { get; } = new List<Reply>();

        public HashSet<Account> Friends { get; } = new HashSet<Account>();

        // the accounts that asked this one to be friends
        public HashSet<Account> FriendRequests { get; } = new HashSet<Account>();

        // what the user filled in the profile, by its key: "n" full name, "e" phone, "f" email, "g" id card
        public Dictionary<string, string> Profile { get; } = new Dictionary<string, string>();

        // a bot seated by the server in an empty seat when a match starts
        public bool Bot { get; set; }
    }
}
