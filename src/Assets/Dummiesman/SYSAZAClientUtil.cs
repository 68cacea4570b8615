/*
 * Static helpers for the client: a reachability check, a lowercase hex SHA-1 of a string's UTF-8
 * bytes, and a length-prefixed request frame.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class SYSAZAClientUtil
{
    public static bool checkInternetAvail()
    {
        return Application.internetReachability != NetworkReachability.NotReachable;
    }

    public static string HashSHA1(string input)
    {
        byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(input));
        // Convert.ToHexString gives uppercase, so it is lowered: 20 hash bytes become 40 lowercase
        // hex characters.
        return Convert.ToHexString(hash).ToLowerInvariant();
    }

    // one frame: a 4-byte big-endian length, then that many bytes of UTF-8 text
    public static byte[] packRequest(string data)
    {
        byte[] body = Encoding.UTF8.GetBytes(data);
        byte[] frame = new byte[4 + body.Length];
        // Each shift keeps one byte of the length, so a 300-byte body gets the prefix 00 00 01 2C.
        frame[0] = (byte)(body.Length >> 24);
        frame[1] = (byte)(body.Length >> 16);
        frame[2] = (byte)(body.Length >> 8);
        frame[3] = (byte)body.Length;
        Array.Copy(body, 0, frame, 4, body.Length);
        return frame;
    }
}
