// Part of the game server stand-in: one client's TCP connection, its capcha code and the account it logged in.
using System;
using System.IO;
using System.Net.Sockets;
using System.Text.Json;
using System.Threading;

namespace GameServer
{
    public class Connection
    {
        private readonly Server server;
        private readonly TcpClient client;
        private readonly NetworkStream stream;
        private readonly object sendLocker = new object();
        private int closed;

        public Connection(Server server, TcpClient client, int id)
        {
            this.server = server;
            this.client = client;
            this.stream = client.GetStream();
            Id = id;
        }

        public int Id { get; private set; }

        // The last capcha code sent on this connection (null before any).
        public string Capcha { get; set; }

        // The account logged in on this connection (null when none); set through Server.Bind/Unbind.
        public Account Account { get; set; }

        public void StartReading()
        {
            Thread thread = new Thread(ReadLoop);
            thread.IsBackground = true;
            thread.Name = "GameServer connection " + Id;
            thread.Start();
        }

        public bool Send(Reply reply)
        {
            byte[] frame = Framing.Pack(reply.ToJson());
            try
            {
                lock (sendLocker)
                {
                    stream.Write(frame, 0, frame.Length);
                    stream.Flush();
                }
                return true;
            }
            catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException || ex is SocketException)
            {
                Close();
                return false;
            }
        }

        public void Close()
        {
            if (Interlocked.Exchange(ref closed, 1) == 1)
            {
                return;
            }
            try
            {
                client.Client.Shutdown(SocketShutdown.Both);
            }
            catch (Exception)
            {
                // already gone
            }
            client.Close();
            server.Closed(this);
        }

        private void ReadLoop()
        {
            try
            {
                while (true)
                {
                    string text = Framing.Read(stream);
                    if (text == null)
                    {
                        break;
                    }
                    HandleFrame(text);
                }
            }
            catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException || ex is SocketException || ex is InvalidDataException)
            {
                if (closed == 0)
                {
                    Server.Log("tcp #" + Id + " dropped: " + ex.Message);
                }
            }
            Close();
        }

        private void HandleFrame(string text)
        {
            JsonDocument document;
            try
            {
                document = JsonDocument.Parse(text);
            }
            catch (JsonException)
            {
                Server.Log("tcp #" + Id + " not JSON: " + text);
                return;
            }
            using (document)
            {
                JsonElement list;
                if (document.RootElement.ValueKind != JsonValueKind.Object
                    || !document.RootElement.TryGetProperty("req", out list)
                    || list.ValueKind != JsonValueKind.Array)
                {
                    Server.Log("tcp #" + Id + " no \"req\" array: " + text);
                    return;
                }
                foreach (JsonElement item in list.EnumerateArray())
                {
                    if (item.ValueKind != JsonValueKind.Object)
                    {
                        continue;
                    }
                    Request request = Request.FromJson(item);
                    Server.Log("tcp #" + Id + " <- " + request);
                    Reply reply = server.HandleTcp(this, request);
                    if (reply != null)
                    {
                        Send(reply);
                    }
                }
            }
        }
    }
}
