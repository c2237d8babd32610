/*
 * One UDP destination, holding an address string and a link number, both with fixed defaults.
 */
using Infrastructure.Models;
namespace Module.Sensor.Models
{
    public class UDP_Item : ModelBase
    {
        public string IPAddress { get; set; }
        public uint DestinatioLink { get; set; }
        public UDP_Item()
        {
            IPAddress = "0";
            DestinatioLink = 9527;
        }
    }
}
