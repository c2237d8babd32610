using System.Linq;
using Module.Sensor.Models;

namespace Module.Sensor.Helpers
{
    /// <summary>
    /// 链路查重
    /// </summary>
    public static class LinkHelper
    {
        /// <summary>
        /// A UDP link is the same as another when address and both ports match; a serial link when
        /// it uses the same port.
        /// </summary>
        public static bool IsExistSameLink(Link link)
        {
            return SensorMediator.Instance.Links.Any(v => v.ConnectType == link.ConnectType && (link.ConnectType == 0
                ? v.IPAddress == link.IPAddress && v.DestinationUdpPort == link.DestinationUdpPort && v.LocalListenUdpPort == link.LocalListenUdpPort
                : v.ComPortName == link.ComPortName));
        }
    }
}
