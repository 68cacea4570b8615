// Part of the game server stand-in: the commands read from standard input, one a line.
using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace GameServer
{
    public class ConsoleCommands
    {
        public const string Usage = "commands: message NAME TEXT | money NAME AMOUNT | callback NAME AMOUNT TEXT | headline NAME TEXT | mail NAME TEXT | kick NAME [TEXT] | accounts";

        private readonly Server server;

        public ConsoleCommands(Server server)
        {
            this.server = server;
        }

        // Runs every line until the end of input, printing one result line each.
        public void Run(TextReader input)
        {
            string line;
            while ((line = input.ReadLine()) != null)
            {
                if (line.Trim().Length == 0)
                {
                    continue;
                }
                Console.WriteLine(Execute(line));
            }
        }

        // Runs one command line and returns its one-line result.
        public string Execute(string line)
        {
            string[] words = line.Trim().Split(new char[] { ' ', '\t' }, 3, StringSplitOptions.RemoveEmptyEntries);
            string command = words[0].ToLowerInvariant();
            if (command == "accounts")
            {
                return Accounts();
            }
            if (words.Length < 2)
            {
                return Usage;
            }
            string name = words[1];
            string rest = words.Length > 2 ? words[2].Trim() : string.Empty;
            switch (command)
            {
                case "message":
                    return Result(command, name, server.SendMessage(name, rest));
                case "mail":
                    return command + " " + name + (PopupHandlers.Mail(server.FindAccount(name), "Hệ thống", rest) ? ": delivered" : ": no such account");
                case "headline":
                    return Result(command, name, server.SendHeadline(name, rest));
                case "kick":
                    return Result(command, name, server.Kick(name, rest));
                case "money":
                case "callback":
                    string[] parts = rest.Split(new char[] { ' ', '\t' }, 2, StringSplitOptions.RemoveEmptyEntries);
                    long amount;
                    if (parts.Length == 0 || !long.TryParse(parts[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out amount))
                    {
                        return command + ": AMOUNT must be a whole number";
                    }
                    if (server.FindAccount(name) == null)
                    {
                        return command + " " + name + ": no such account";
                    }
                    bool online = command == "money"
                        ? server.AddMoney(name, amount)
                        : server.HostCallback(name, amount, parts.Length > 1 ? parts[1] : string.Empty);
                    return command + " " + name + ": balance " + server.FindAccount(name).Money + (online ? ", sent" : ", not online");
                default:
                    return Usage;
            }
        }

        private string Result(string command, string name, bool online)
        {
            if (online)
            {
                return command + " " + name + ": sent";
            }
            return command + " " + name + (server.FindAccount(name) == null ? ": no such account" : ": not online");
        }

        private string Accounts()
        {
            StringBuilder text = new StringBuilder("accounts:");
            foreach (Account account in server.Accounts.All())
            {
                text.Append(' ').Append(account.Name).Append('(').Append(account.Uid).Append(", ").Append(account.Money)
                    .Append(server.IsOnline(account.Name) ? ", online" : string.Empty).Append(')');
            }
            return text.ToString();
        }
    }
}
