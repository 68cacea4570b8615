// Stand-in for the Unity engine: UnityEngine.SystemInfo, as this project calls it.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public sealed class SystemInfo
    {
        private static string s_DeviceUniqueIdentifier;

        // Stable for this machine and user (a hash of both names); the host and tests may set another.
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (s_DeviceUniqueIdentifier == null)
                {
                    byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
                    s_DeviceUniqueIdentifier = Convert.ToHexString(hash).ToLowerInvariant();
                }
                return s_DeviceUniqueIdentifier;
            }
            // Unity's property has no setter; here it replaces the cached value.
            set { s_DeviceUniqueIdentifier = value; }
        }
    }
}
