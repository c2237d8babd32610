using System;
using System.Net;

namespace Infrastructure.Helpers
{
    /// <summary>
    /// IPv4 addresses as the device SDK holds them: the four address bytes in network order in
    /// memory, read as one unsigned integer.
    /// </summary>
    public static class IpHelper
    {
        public static uint IpToInt(string ip)
        {
            return BitConverter.ToUInt32(IPAddress.Parse(ip).GetAddressBytes(), 0);
        }

        public static string IntToIp(uint ip)
        {
            return new IPAddress(BitConverter.GetBytes(ip)).ToString();
        }
    }
}
