// Part of the game server stand-in: the wire frame, a 4-byte big-endian length then that many bytes of UTF-8 JSON.
using System.IO;
using System.Text;

namespace GameServer
{
    public static class Framing
    {
        public const int MaxFrame = 1 << 20;

        public static byte[] Pack(string json)
        {
            byte[] body = Encoding.UTF8.GetBytes(json);
            byte[] frame = new byte[4 + body.Length];
            frame[0] = (byte)(body.Length >> 24);
            frame[1] = (byte)(body.Length >> 16);
            frame[2] = (byte)(body.Length >> 8);
            frame[3] = (byte)body.Length;
            body.CopyTo(frame, 4);
            return frame;
        }

        // The next frame's text, or null at the end of the stream.
        public static string Read(Stream stream)
        {
            byte[] header = new byte[4];
            if (!ReadFully(stream, header))
            {
                return null;
            }
            int length = (header[0] << 24) | (header[1] << 16) | (header[2] << 8) | header[3];
            if (length < 0 || length > MaxFrame)
            {
                throw new InvalidDataException("bad frame length " + length);
            }
            byte[] body = new byte[length];
            if (!ReadFully(stream, body))
            {
                return null;
            }
            return Encoding.UTF8.GetString(body);
        }

        private static bool ReadFully(Stream stream, byte[] buffer)
        {
            int done = 0;
            while (done < buffer.Length)
            {
                int count = stream.Read(buffer, done, buffer.Length - done);
                if (count <= 0)
                {
                    return false;
                }
                done += count;
            }
            return true;
        }
    }
}
