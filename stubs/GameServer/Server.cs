// Part of the game server stand-in: listens on 127.0.0.1 (TCP 6668, HTTP 8282), keeps accounts and who is online, sends pushes.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace GameServer
{
    public class Server
    {
        public const int TcpPort = 6668;
        public const int HttpPort = 8282;
        public const string DefaultKickText = "Tài khoản của bạn đã bị đăng nhập ở nơi khác.";

        private readonly object locker = new object();
        private readonly List<Connection> connections = new List<Connection>();
        private readonly Dictionary<int, Connection> online = new Dictionary<int, Connection>();
        private readonly WebHandler web;
        private TcpListener tcpListener;
        private int nextConnectionId = 1;

        public Server()
        {
            Accounts = new AccountBook();
            TcpHandlers = new Dispatcher();
            HttpHandlers = new Dispatcher();
            new SessionHandlers(this).RegisterAll(TcpHandlers);
            new LuckySpinHandlers(this).RegisterAll(TcpHandlers);
            Shop = new ShopHandlers(this);
            Shop.RegisterAll(TcpHandlers, HttpHandlers);
            new RoomHandlers(this).RegisterAll(TcpHandlers);
            new TableHandlers(this).RegisterAll(TcpHandlers);
            new PopupHandlers(this).RegisterAll(TcpHandlers, HttpHandlers);
            new TaiXiuHandlers(this).RegisterAll(TcpHandlers);
            new BettingHandlers(this).RegisterAll(TcpHandlers);
            new TienLenGame(this).RegisterAll(TcpHandlers);
            BowlGame.RegisterAll(this, TcpHandlers);
            new PhomGame(this).RegisterAll(TcpHandlers);
            HttpHandlers.Register(50, (connection, request) => AppSettings.AppConfig());
            HttpHandlers.Register(51, (connection, request) => ShopCatalog.ShopList(request.GetInt("3", 0)));
            web = new WebHandler(this);
        }

        public AccountBook Accounts { get; private set; }

        // The scratch card and in-app top-ups.
        public ShopHandlers Shop { get; private set; }

        public Tables Tables { get; } = new Tables();

        // Handlers of requests over TCP, by command code.
        public Dispatcher TcpHandlers { get; private set; }

        // Handlers of requests over HTTP (/webhandler), by command code.
        public Dispatcher HttpHandlers { get; private set; }

        // Binds 127.0.0.1:6668 (TCP) and 127.0.0.1:8282 (HTTP); returns when both listen.
        public void Start()
        {
            lock (locker)
            {
                if (tcpListener != null)
                {
                    return;
                }
                TcpListener listener = new TcpListener(IPAddress.Loopback, TcpPort);
                listener.Start();
                try
                {
                    web.Start(HttpPort);
                }
                catch (Exception)
                {
                    listener.Stop();
                    throw;
                }
                tcpListener = listener;
                Thread thread = new Thread(AcceptLoop);
                thread.IsBackground = true;
                thread.Name = "GameServer accept";
                thread.Start(listener);
            }
        }

        // Closes both listeners and every connection; the ports are free when it returns.
        public void Stop()
        {
            List<Connection> open;
            lock (locker)
            {
                if (tcpListener != null)
                {
                    tcpListener.Stop();
                    tcpListener = null;
                }
                open = new List<Connection>(connections);
            }
            web.Stop();
            foreach (Connection connection in open)
            {
                connection.Close();
            }
        }

        public Account FindAccount(string name)
        {
            return Accounts.FindByName(name);
        }

        public bool IsOnline(string name)
        {
            return ConnectionOf(name) != null;
        }

        // The account logged in on some connection now, by uid (null when none).
        public Connection ConnectionOf(int uid)
        {
            lock (locker)
            {
                Connection connection;
                return online.TryGetValue(uid, out connection) ? connection : null;
            }
        }

        public Connection ConnectionOf(string name)
        {
            Account account = FindAccount(name);
            return account == null ? null : ConnectionOf(account.Uid);
        }

        // SEND_MESSAGE: {"0":103,"9":1,"2":text}
        public bool SendMessage(string name, string text)
        {
            return Push(name, Reply.Ok(103).Set("2", text ?? string.Empty), "message");
        }

        // SERVER_ADD_MONEY_NEW: the money grows by amount (also when the user is offline), then {"0":97,"9":1,"5":balance,"6":amount}
        public bool AddMoney(string name, long amount)
        {
            Account account = FindAccount(name);
            if (account == null)
            {
                Log("push money -> " + name + ": no such account");
                return false;
            }
            long balance = Accounts.AddMoney(account, amount);
            return Push(name, Reply.Ok(97).Set("5", balance).Set("6", amount), "money");
        }

        // SERVER_SEND_CODE_HOST_CALLBACK: the money grows by amount (also when offline), then {"0":102,"9":1,"5":balance,"2":text}
        public bool HostCallback(string name, long amount, string text)
        {
            Account account = FindAccount(name);
            if (account == null)
            {
                Log("push callback -> " + name + ": no such account");
                return false;
            }
            long balance = Accounts.AddMoney(account, amount);
            return Push(name, Reply.Ok(102).Set("5", balance).Set("2", text ?? string.Empty), "callback");
        }

        // A headline: {"0":0,"9":1,"2":text}
        public bool SendHeadline(string name, string text)
        {
            return Push(name, Reply.Ok(0).Set("2", text ?? string.Empty), "headline");
        }

        // SEVER_KICK_USER: {"0":101,"2":text} (no "9"), then the account is unbound from its connection.
        public bool Kick(string name, string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                text = DefaultKickText;
            }
            Connection connection = ConnectionOf(name);
            bool sent = Push(name, new Reply().Set("0", 101).Set("2", text), "kick");
            if (connection != null)
            {
                Unbind(connection);
            }
            return sent;
        }

        public static void Log(string line)
        {
            Console.WriteLine("[server] " + line);
        }

        internal Reply HandleTcp(Connection connection, Request request)
        {
            return TcpHandlers.Dispatch(connection, request);
        }

        internal Reply HandleHttp(Request request)
        {
            return HttpHandlers.Dispatch(null, request);
        }

        // Logs the account in on this connection; a connection holding it before loses it.
        public void Bind(Connection connection, Account account)
        {
            lock (locker)
            {
                if (connection.Account != null)
                {
                    RemoveBinding(connection);
                }
                Connection previous;
                if (online.TryGetValue(account.Uid, out previous) && previous != connection)
                {
                    previous.Account = null;
                    Log("tcp #" + previous.Id + " loses " + account.Name + " to tcp #" + connection.Id);
                }
                online[account.Uid] = connection;
                connection.Account = account;
            }
        }

        public void Unbind(Connection connection)
        {
            lock (locker)
            {
                RemoveBinding(connection);
            }
        }

        internal void Closed(Connection connection)
        {
            lock (locker)
            {
                RemoveBinding(connection);
                connections.Remove(connection);
            }
            Log("tcp #" + connection.Id + " closed");
        }

        private void RemoveBinding(Connection connection)
        {
            Account account = connection.Account;
            if (account == null)
            {
                return;
            }
            Connection bound;
            if (online.TryGetValue(account.Uid, out bound) && bound == connection)
            {
                online.Remove(account.Uid);
            }
            connection.Account = null;
        }

        private bool Push(string name, Reply reply, string what)
        {
            Connection connection = ConnectionOf(name);
            if (connection == null)
            {
                Log("push " + what + " -> " + name + ": not online");
                return false;
            }
            Log("push " + what + " -> " + name + " (tcp #" + connection.Id + "): " + reply.ToJson());
            return connection.Send(reply);
        }

        private void AcceptLoop(object state)
        {
            TcpListener listener = (TcpListener)state;
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception ex) when (ex is SocketException || ex is ObjectDisposedException || ex is InvalidOperationException)
                {
                    return;
                }
                client.NoDelay = true;
                Connection connection;
                lock (locker)
                {
                    if (tcpListener != listener)
                    {
                        client.Close();
                        return;
                    }
                    connection = new Connection(this, client, nextConnectionId);
                    nextConnectionId++;
                    connections.Add(connection);
                }
                Log("tcp #" + connection.Id + " connected");
                connection.StartReading();
            }
        }
    }
}
