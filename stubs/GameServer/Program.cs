// Stand-in for the game's server: listens on 127.0.0.1 only (TCP 6668, HTTP 8282).
using System;
using System.Net;
using System.Net.Sockets;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 6668);
            listener.Start();
            Console.WriteLine("game server stand-in on 127.0.0.1:6668");
            while (true)
            {
                listener.AcceptTcpClient().Close();
            }
        }
    }
}
