// Part of the game server stand-in: the console program, listens on 127.0.0.1 only (TCP 6668, HTTP 8282).
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Server server = new Server();
            server.Start();
            Console.WriteLine("game server stand-in listening on 127.0.0.1:" + Server.TcpPort + " (TCP) and http://127.0.0.1:" + Server.HttpPort + "/webhandler");
            new ConsoleCommands(server).Run(Console.In);
            // end of input: keep serving until the process is killed
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
