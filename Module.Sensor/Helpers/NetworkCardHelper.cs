/*
 * Reads and writes the local network adapters through WMI and tests reachability with a single
 * ping. NetworkCardSearch fills the shared SensorMediator.NetworkCards list and keeps each
 * adapter's ManagementObject. NetworkCardSet then calls EnableStatic, SetGateways and
 * SetDNSServerSearchOrder on that same object, so a card must come from a search before it can be
 * set.
 */
using System;
using System.Linq;
using System.Management;
using System.Net.NetworkInformation;
using Module.Sensor.Models;

namespace Module.Sensor.Helpers
{
    /// <summary>
    /// 本机网卡查询与设置（WMI），以及网络连通测试
    /// </summary>
    public static class NetworkCardHelper
    {
        /// <summary>
        /// Refills SensorMediator.NetworkCards with the adapters that have IP enabled, each with
        /// its first address, mask and gateway and its first two DNS servers.
        /// </summary>
        public static void NetworkCardSearch()
        {
            // Cleared first so that a repeated search does not add the same adapters twice.
            SensorMediator.Instance.NetworkCards.Clear();
            var searcher = new ManagementObjectSearcher("select * from Win32_NetworkAdapterConfiguration where IPEnabled = TRUE");
            foreach (ManagementObject mo in searcher.Get())
            {
                // The DNS list can be null when no servers are set; the empty array then makes
                // both lookups below yield empty strings.
                var dns = (mo["DNSServerSearchOrder"] as string[]) ?? new string[0];
                SensorMediator.Instance.NetworkCards.Add(new NetworkCard
                {
                    ManagementObject = mo,
                    Index = Convert.ToString(mo["Index"]),
                    Description = Convert.ToString(mo["Description"]),
                    IPAddress = First(mo["IPAddress"]),
                    IPSubnet = First(mo["IPSubnet"]),
                    DefaultIPGateway = First(mo["DefaultIPGateway"]),
                    FirstDNS = dns.ElementAtOrDefault(0) ?? "",
                    SecondDNS = dns.ElementAtOrDefault(1) ?? ""
                });
            }
        }

        private static string First(object values)
        {
            var array = values as string[];
            // Multi-valued WMI properties arrive as string arrays; null or empty gives "", so card
            // fields are never null.
            return array == null || array.Length == 0 ? "" : array[0];
        }

        /// <summary>
        /// Writes the card's static address, mask, gateway and DNS servers to its adapter; true
        /// when the address was taken.
        /// </summary>
        public static bool NetworkCardSet(NetworkCard card)
        {
            ManagementObject mo = card.ManagementObject;
            ManagementBaseObject ip = mo.GetMethodParameters("EnableStatic");
            ip["IPAddress"] = new[] { card.IPAddress };
            ip["SubnetMask"] = new[] { card.IPSubnet };
            // Only this result decides the return value; the gateway and DNS calls below are not
            // checked.
            var result = mo.InvokeMethod("EnableStatic", ip, null);

            ManagementBaseObject gateway = mo.GetMethodParameters("SetGateways");
            gateway["DefaultIPGateway"] = new[] { card.DefaultIPGateway };
            gateway["GatewayCostMetric"] = new[] { 1 };
            mo.InvokeMethod("SetGateways", gateway, null);

            ManagementBaseObject dns = mo.GetMethodParameters("SetDNSServerSearchOrder");
            // Empty entries are dropped. One filled field sends a one-element list, and two empty
            // fields send an empty list.
            dns["DNSServerSearchOrder"] = new[] { card.FirstDNS, card.SecondDNS }.Where(v => !string.IsNullOrEmpty(v)).ToArray();
            mo.InvokeMethod("SetDNSServerSearchOrder", dns, null);
            // Zero from EnableStatic counts as success; any other code returns false.
            return Convert.ToInt32(result["ReturnValue"]) == 0;
        }

        /// <summary>
        /// Sends one echo request and tells the result in words.
        /// </summary>
        public static string CmdPing(string ip)
        {
            try
            {
                // Waits at most 1000 ms. Every status other than success or timeout gives the
                // unreachable text.
                switch (new Ping().Send(ip, 1000).Status)
                {
                    case IPStatus.Success:
                        return "连接";
                    case IPStatus.TimedOut:
                        return "超时";
                    default:
                        return "无法到达目的主机";
                }
            }
            catch (PingException)
            {
                // A PingException, as when the host name cannot be resolved, is reported as a
                // resolve failure.
                return "无法解析主机";
            }
        }
    }
}
