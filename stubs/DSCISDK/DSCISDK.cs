// Stand-in for the native serial-server search and setup SDK (DSCI) that the sensor module's
// DSCIHelper calls. No device is reached: a search finds one in-memory serial server with four
// ports, and the settings written to it are kept and read back. Every call returns 1 for success,
// as the real SDK does.
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Module.Sensor.ImportDll.DSCI
{
    public static class DSCISDK
    {
        #region Structures

        [StructLayout(LayoutKind.Sequential)]
        public struct DS_INFO
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public byte[] mac;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct IFCONFIG
        {
            public int ifid;
            public uint ipaddr;
            public uint netmask;
            public uint gateway;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct KERNEL_INFO
        {
            public uint version;
        }

        public struct SEARCH_INFO
        {
            public DS_INFO ds_info;
            public int dshdl;
            public IFCONFIG p_ifconfig;
            public KERNEL_INFO pkernel_info;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct UDP_ITEM
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
            public uint[] ip;
            public uint port;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct UDP_INFO
        {
            public ushort port;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public UDP_ITEM[] udpitem;
            public ushort reversed;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct DATAPACKINGINFO_EX
        {
            public ushort force_tx;
            public byte enabled;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
            public byte[] reserved;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct SERPARMITEM
        {
            public int baud;
            public byte mode;
            public byte flowctrl;
        }

        public delegate int WNDENUMSEARCHPROC(DS_INFO dsinfo);

        #endregion

        /// <summary>
        /// Results of the last search, filled by EnumSearchProc.
        /// </summary>
        public static SEARCH_INFO[] SearchInfo = new SEARCH_INFO[16];
        public static int search_count;

        /// <summary>
        /// Baud rate codes the device takes, by index: code 10 is 9600 bps.
        /// </summary>
        private static readonly int[] baudRates = { 50, 75, 110, 134, 150, 300, 600, 1200, 2400, 4800, 9600, 19200, 38400, 57600, 115200, 230400 };

        private const int PortCount = 4;
        private static readonly byte[] mac = { 0x00, 0x90, 0xE8, 0x00, 0x00, 0x01 };
        private static string name = "SIM4_0001";
        private static IFCONFIG ifconfig = new IFCONFIG { ifid = 1, ipaddr = ToUInt(127, 0, 0, 1), netmask = ToUInt(255, 0, 0, 0) };
        private static readonly SERPARMITEM[] serialIOCtls = new SERPARMITEM[PortCount];
        private static readonly byte[] opModes = new byte[PortCount];
        private static readonly int[] interfaces = new int[PortCount];
        private static readonly UDP_INFO[] udpInfos = new UDP_INFO[PortCount];
        private static readonly DATAPACKINGINFO_EX[] dataPackings = new DATAPACKINGINFO_EX[PortCount];

        static DSCISDK()
        {
            for (int i = 0; i < PortCount; i++)
            {
                serialIOCtls[i] = new SERPARMITEM { baud = 9600, mode = 3 };
                udpInfos[i] = NewUdpInfo((ushort)(4001 + i));
                dataPackings[i] = new DATAPACKINGINFO_EX { force_tx = 0, reserved = new byte[5] };
            }
        }

        /// <summary>
        /// Same byte order as the address reads: the first number is the lowest byte.
        /// </summary>
        private static uint ToUInt(byte a, byte b, byte c, byte d)
        {
            return BitConverter.ToUInt32(new[] { a, b, c, d }, 0);
        }

        private static UDP_INFO NewUdpInfo(ushort port)
        {
            var items = new UDP_ITEM[4];
            for (int i = 0; i < items.Length; i++)
            {
                items[i] = new UDP_ITEM { ip = new uint[2] };
            }
            return new UDP_INFO { port = port, udpitem = items };
        }

        /// <summary>
        /// Keeps a setting of one port (numbered from 1); -1 for a port the device lacks.
        /// </summary>
        private static int Write<T>(T[] settings, int port, T value)
        {
            if (port < 1 || port > PortCount)
            {
                return -1;
            }
            settings[port - 1] = value;
            return 1;
        }

        private static int Read<T>(T[] settings, int port, ref T value)
        {
            if (port < 1 || port > PortCount)
            {
                return -1;
            }
            value = settings[port - 1];
            return 1;
        }

        public static int EnumSearchProc(DS_INFO dsinfo)
        {
            SearchInfo[search_count].ds_info = dsinfo;
            search_count++;
            return 1;
        }

        public static int dsc_SetSearchOpt(int timeout, int retry)
        {
            return 1;
        }

        /// <summary>
        /// Answers the search with the one device, through the callback.
        /// </summary>
        public static int dsc_EnumSearch(int retry, string broadcastIp, WNDENUMSEARCHPROC callback)
        {
            callback(new DS_INFO { mac = (byte[])mac.Clone() });
            return 1;
        }

        public static int dsc_Attach(ref DS_INFO dsinfo, ref int dshdl)
        {
            dshdl = 1;
            return 1;
        }

        public static int dsc_GetIfConfig(int dshdl, int count, ref int netif, ref IFCONFIG config)
        {
            netif = 1;
            config = ifconfig;
            return 1;
        }

        public static int dsc_GetKernelInfo(int dshdl, ref KERNEL_INFO info)
        {
            info.version = 0x01000000;
            return 1;
        }

        public static int dsc_GetName(int dshdl, StringBuilder buffer)
        {
            // Appends, so any text already in the buffer stays in front of the name and the buffer
            // grows past its capacity; a native call through a StringBuilder argument gives back
            // only what the native code wrote, within that capacity.
            buffer.Append(name);
            return 1;
        }

        public static int dsc_Login(int dshdl, string password)
        {
            return 1;
        }

        public static int dsc_Logout(int dshdl)
        {
            return 1;
        }

        public static int dsc_SaveAndRestart(int dshdl)
        {
            return 1;
        }

        public static int dsc_SetIP(int dshdl, int ifid, uint ip)
        {
            ifconfig.ipaddr = ip;
            return 1;
        }

        /// <summary>
        /// Writes the UDP table of all ports into the buffer, room for 16 records.
        /// </summary>
        public static int dsc_GetUDPMode(int dshdl, int netif, IntPtr buffer)
        {
            int size = Marshal.SizeOf(typeof(UDP_INFO));
            for (int i = 0; i < 16; i++)
            {
                Marshal.StructureToPtr(i < PortCount ? udpInfos[i] : NewUdpInfo(0), new IntPtr(buffer.ToInt64() + i * size), false);
            }
            return 1;
        }

        public static int dsc_SetUDPMode(int dshdl, int port, ref UDP_INFO info)
        {
            return Write(udpInfos, port, info);
        }

        /// <summary>
        /// Returns the port's settings with the baud rate in bps.
        /// </summary>
        public static int dsc_GetSerialIOCtl(int dshdl, int port, int count, ref SERPARMITEM item)
        {
            return Read(serialIOCtls, port, ref item);
        }

        public static int dsc_SetSerialIOCtl(int dshdl, int port, byte baud, byte mode, byte flowctrl)
        {
            return baud >= baudRates.Length ? -1 : Write(serialIOCtls, port, new SERPARMITEM { baud = baudRates[baud], mode = mode, flowctrl = flowctrl });
        }

        public static int dsc_SetOPMode(int dshdl, int port, byte mode)
        {
            return Write(opModes, port, mode);
        }

        public static int dsc_GetDataPacking_Ex(int dshdl, int port, ref DATAPACKINGINFO_EX info)
        {
            return Read(dataPackings, port, ref info);
        }

        public static int dsc_SetDataPacking_Ex(int dshdl, int port, ref DATAPACKINGINFO_EX info)
        {
            return Write(dataPackings, port, info);
        }

        public static int dsc_SetSerialInterface(int dshdl, int port, int mode)
        {
            return Write(interfaces, port, mode);
        }
    }
}
