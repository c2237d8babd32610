/*
 * Holds a local UDP port and a list of UDP destination entries, which the constructor fills with
 * four default items.
 */
using Infrastructure.Models;
using System.Collections.ObjectModel;
namespace Module.Sensor.Models
{
    public class UDP_Info : ModelBase
    {
        public ushort LocalUDPPort
        {
            get;
            set;
        }

        public ushort Reversed
        {
            get;
            set;
        }
        public ObservableCollection<UDP_Item> UDP_Items
        {
            get;
            set;
        }

        public UDP_Info()
        {
            Reversed = 0;
            UDP_Items = new ObservableCollection<UDP_Item>();
            // Exactly four entries are created, each with the UDP_Item defaults.
            for (var i = 0; i < 4; i++)
            {
                UDP_Items.Add(new UDP_Item());
            }
        }

    }
}
