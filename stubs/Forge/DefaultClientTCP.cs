// Stand-in for Forge Networking (BeardedManStudios): its TCP client, on .NET's TcpClient.
using System.Net.Sockets;

namespace BeardedManStudios.Network
{
    public class DefaultClientTCP : TcpClient
    {
        public void Connect(string hostAddress, ushort port)
        {
            try
            {
                base.Connect(hostAddress, port);
            }
            catch (SocketException)
            {
                // left unconnected: the caller reads Connected
            }
        }

        public void Send(byte[] data, int length, object endpoint)
        {
            if (Connected)
            {
                GetStream().Write(data, 0, length);
            }
        }
    }
}
