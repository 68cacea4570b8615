/*
 * Checks the length-prefixed TCP framing end to end. The test acts as the server: it reads the
 * client's frame, which is a four-byte big-endian length followed by that many body bytes. It then
 * echoes the frame back in two pieces, so the receive side must hold a partial frame until the
 * rest arrives and only then queue one response.
 */
using System.Collections;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace Game.Tests
{
    public class FramingTests
    {
        // A request packed by SYSAZAClientUtil.packRequest and echoed back byte for byte, in two pieces, is read
        // back whole by the receive side and queued as one response.
        [Fact]
        public void PackedRequestReadsBackWholeThroughTheReceiveSide()
        {
            using (Session session = new Session(false))
            {
                // The listener plays the game server. The test expects sendRequest to connect to
                // loopback port 6668, and Stop in finally frees the port even when an assert
                // fails.
                TcpListener listener = new TcpListener(IPAddress.Loopback, 6668);
                listener.Start();
                try
                {
                    // The 3000 characters make the body far longer than the 100-byte first piece,
                    // and the Vietnamese tail adds non-ASCII characters that must survive the
                    // round trip.
                    string text = new string('x', 3000) + " Mật khẩu nhập lại không đúng.";
                    JSONObject request = new JSONObject(JSONObject.Type.OBJECT);
                    // Numbers come back as long, hence 92L in the checks below.
                    request.AddField("0", 92);
                    request.AddField("a", text);
                    UDPConnection.getInstance().sendRequest(request);
                    using (TcpClient server = listener.AcceptTcpClient())
                    {
                        NetworkStream stream = server.GetStream();
                        byte[] head = ReadExactly(stream, 4);
                        // The head is a big-endian length; for example, 00 00 0C 1C gives 3100
                        // body bytes.
                        int length = (head[0] << 24) | (head[1] << 16) | (head[2] << 8) | head[3];
                        byte[] body = ReadExactly(stream, length);

                        // Only the head and the first 100 body bytes go back at first. The 200 ms
                        // sleep lets them reach the client before one receive pass, which must
                        // queue nothing yet.
                        stream.Write(head, 0, 4);
                        stream.Write(body, 0, 100);
                        stream.Flush();
                        Thread.Sleep(200);
                        UDPConnection.getInstance().StartReceiveData();
                        Assert.Empty(GlobalData.ListRespone);

                        // The rest of the body follows, then the receive side is pumped every 50
                        // ms, up to 50 times (about 2.5 s), until a response is queued.
                        stream.Write(body, 100, length - 100);
                        for (int i = 0; i < 50 && GlobalData.ListRespone.Count == 0; i++)
                        {
                            Thread.Sleep(50);
                            UDPConnection.getInstance().StartReceiveData();
                        }
                    }
                    Assert.Single(GlobalData.ListRespone);
                    IDictionary echoed = (IDictionary)GlobalData.ListRespone.Dequeue();
                    // Because the echo is byte for byte, the parsed frame is the packed request
                    // itself, and its req list holds the sent object first.
                    IDictionary sent = (IDictionary)((IList)echoed["req"])[0];
                    Assert.Equal(92L, sent["0"]);
                    Assert.Equal(text, sent["a"]);
                }
                finally
                {
                    listener.Stop();
                }
            }
        }

        private static byte[] ReadExactly(NetworkStream stream, int count)
        {
            byte[] buffer = new byte[count];
            // Blocks until count bytes have arrived, over as many reads as needed, and throws
            // EndOfStreamException if the client closes first.
            stream.ReadExactly(buffer, 0, count);
            return buffer;
        }
    }
}
