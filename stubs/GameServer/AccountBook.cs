// Part of the game server stand-in: the accounts in memory, looked up by name, Facebook id or device.
using System;
using System.Collections.Generic;

namespace GameServer
{
    public class AccountBook
    {
        public const long StartMoney = 50000;

        private readonly object locker = new object();
        private readonly Dictionary<string, Account> byName = new Dictionary<string, Account>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, Account> byFacebookId = new Dictionary<string, Account>();
        private readonly Dictionary<string, Account> byDevice = new Dictionary<string, Account>();
        private int nextUid = 1000;

        public Account FindByName(string name)
        {
            if (name == null)
            {
                return null;
            }
            lock (locker)
            {
                Account account;
                return byName.TryGetValue(name, out account) ? account : null;
            }
        }

        public Account FindByFacebookId(string facebookId)
        {
            lock (locker)
            {
                Account account;
                return byFacebookId.TryGetValue(facebookId, out account) ? account : null;
            }
        }

        public Account FindByDevice(string deviceId)
        {
            lock (locker)
            {
                Account account;
                return byDevice.TryGetValue(deviceId, out account) ? account : null;
            }
        }

        public List<Account> All()
        {
            lock (locker)
            {
                List<Account> list = new List<Account>(byName.Values);
                list.Sort((x, y) => x.Uid.CompareTo(y.Uid));
                return list;
            }
        }

        // A user name and password account; null when the name is taken.
        public Account Register(string name, string password)
        {
            lock (locker)
            {
                if (byName.ContainsKey(name))
                {
                    return null;
                }
                Account account = NewAccount(name);
                account.Password = password;
                byName[name] = account;
                return account;
            }
        }

        // The account of this Facebook id, created on its first login and named after the display name.
        public Account FacebookAccount(string facebookId, string displayName)
        {
            lock (locker)
            {
                Account account;
                if (byFacebookId.TryGetValue(facebookId, out account))
                {
                    return account;
                }
                account = NewAccount(null);
                account.FacebookId = facebookId;
                string name = string.IsNullOrWhiteSpace(displayName) ? "Facebook" + account.Uid : displayName.Trim();
                if (byName.ContainsKey(name))
                {
                    name = name + account.Uid;
                }
                account.Name = name;
                byName[name] = account;
                byFacebookId[facebookId] = account;
                return account;
            }
        }

        // A new guest account for this device, named Guest<uid>.
        public Account GuestAccount(string deviceId)
        {
            lock (locker)
            {
                Account account;
                if (byDevice.TryGetValue(deviceId, out account))
                {
                    return account;
                }
                account = NewAccount(null);
                account.DeviceId = deviceId;
                string name = "Guest" + account.Uid;
                while (byName.ContainsKey(name))
                {
                    name = name + "_";
                }
                account.Name = name;
                byName[name] = account;
                byDevice[deviceId] = account;
                return account;
            }
        }

        // Adds amount to the account's money and returns the new balance.
        public long AddMoney(Account account, long amount)
        {
            lock (locker)
            {
                account.Money += amount;
                return account.Money;
            }
        }

        private Account NewAccount(string name)
        {
            Account account = new Account();
            account.Name = name;
            account.Uid = nextUid;
            nextUid++;
            account.Money = StartMoney;
            account.Level = 1;
            account.Avatar = "1";
            account.Unread = 0;
            return account;
        }
    }
}
