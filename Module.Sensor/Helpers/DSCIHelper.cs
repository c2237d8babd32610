/*
 * Finds serial servers on the network through the native DSCISDK calls, then reads and writes
 * their port settings. SerialServerSearch fills the SDK's static SearchInfo array by broadcast
 * enumeration, attaches to each device and adds one SerialServer per device to SensorMediator.
 * Each SerialServer's Index is its slot in SearchInfo, and every later method uses it to look up
 * the device handle. The write paths follow one order: Login, one or more setters, SaveAndRestart,
 * then Logout. An SDK return other than 1 counts as failure; the method then shows a message box
 * with the error code and returns false.
 */
using System;
using System.Net;
using System.Text;
using System.Linq;
using System.Windows;
using System.Runtime.InteropServices;
using System.Windows.Threading;

using Gather;
using Infrastructure;
using Transmission;

using Module.Sensor.Models;
using Module.Sensor.Handlers;
using Infrastructure.Helpers;
using Module.Sensor.ImportDll.DSCI;

namespace Module.Sensor.Helpers
{
	public class DSCIHelper {
		/// <summary>
		/// Logs in with an empty string as the second argument. A failed login logs nothing out, so
		/// callers just return false.
		/// </summary>
		private static bool Login(int dshdl){
			int error = 0;
			if ((error = DSCISDK.dsc_Login(dshdl,"")) != 1){
				MessageBox.Show("dsc_Login() fail, error code:" + error);
				return false;
			}
			return true;
		}
		/// <summary>
		/// Every caller in this file ignores the return value, so a failed logout only shows the
		/// message box.
		/// </summary>
		private static bool Logout(int dshdl){
			int error = 0;
    		if ((error = DSCISDK.dsc_Logout(dshdl)) != 1){
				MessageBox.Show("dsc_Logout() fail, error code:" + error);
				return false;
			}
			return true;
		}
		/// <summary>
		/// On failure this logs out itself, so callers must not log out again on that path. On
		/// success the caller still holds the session and must call Logout.
		/// </summary>
		private static bool SaveAndRestart (int dshdl){
			int error = 0;
			if ((error = DSCISDK.dsc_SaveAndRestart(dshdl)) != 1){
				MessageBox.Show("dsc_SaveAndRestart() fail, error code:" + error);
				Logout(dshdl);
				return false;
			}
			return true;
		}
		/// <summary>
		/// Writes the baud, mode and flow control of the port chosen by PortNo. Like the other
		/// setters, it logs out on failure, which ends the session SerialServerSet opened.
		/// </summary>
		private static bool SetSerialIOCtl(int dshdl, SerialServerPort serialServerPort){
			int error = 0;
			{
				if ((error = DSCISDK.dsc_SetSerialIOCtl(dshdl, serialServerPort.PortNo, serialServerPort.IOBaud, serialServerPort.IOMode, serialServerPort.IOFlowctrl)) != 1)
				{
					MessageBox.Show("dsc_SetSerialIOCtl() fail, error code:" + error);
					Logout(dshdl);
					return false;
				}
			}
			return true;
		}
		/// <summary>
		/// Passes 14 as the third argument, the same value SavetoSerialServer writes as 0x0e, so
		/// both paths send the same setting.
		/// </summary>
		private static bool SetOPMode(int dshdl, SerialServerPort serialServerPort) {
			int error = 0;
			/* Setting OPMODE in UDP mode:*/
			if ((error = DSCISDK.dsc_SetOPMode(dshdl, serialServerPort.PortNo, 14 /* default delimiter */)) != 1)
			{
				MessageBox.Show("dsc_SetOPMode() fail, error code:" + error);
				Logout(dshdl);
				return false;
			}
			return true;
		}
		/// <summary>
		/// Builds a four-entry destination table. Entry 0 holds the port's first configured
		/// destination IP in both ip slots, plus its DestinatioLink port. Entries 1 to 3 are all
		/// udpItem2, with zeroed IPs and port 9527. Only UDP_Items[0] is read from the model.
		/// </summary>
		private static bool SetUDPMode(int dshdl, SerialServerPort serialServerPort) {
			int error = 0;
			/*set UDP, destination IP*/
			uint destinationIp = IpHelper.IpToInt(serialServerPort.UDP_Info.UDP_Items[0].IPAddress);
			uint[] ip1 = new uint[] { destinationIp, destinationIp };
			DSCISDK.UDP_ITEM udpItem1 = new DSCISDK.UDP_ITEM { ip = ip1, port = serialServerPort.UDP_Info.UDP_Items[0].DestinatioLink };

			DSCISDK.UDP_ITEM udpItem2 = new DSCISDK.UDP_ITEM { ip = new uint[2], port = 9527 };
			var udpItem = new []{ udpItem1, udpItem2,udpItem2, udpItem2 };

			DSCISDK.UDP_INFO udp_info = new DSCISDK.UDP_INFO
			{
				port = serialServerPort.UDP_Info.LocalUDPPort,
				udpitem = udpItem,
				reversed = 0
			};

			if ((error = DSCISDK.dsc_SetUDPMode(dshdl, serialServerPort.PortNo, ref udp_info)) != 1)
			{
				MessageBox.Show("dsc_SetUDPMode() fail, error code:" + error);
				Logout(dshdl);
				return false;
			}

			return true;
		}
		/// <summary>
		/// Sends the port's ForceTimeout as force_tx, with enabled fixed at 0x10 and five zeroed
		/// reserved bytes.
		/// </summary>
		private static bool SetDataPacking(int dshdl, SerialServerPort serialServerPort){

			int error = 0;
			DSCISDK.DATAPACKINGINFO_EX datapacking = new DSCISDK.DATAPACKINGINFO_EX
					{
						force_tx = serialServerPort.ForceTimeout,
						enabled = 0x10,
						reserved = new byte[5]
					};
			if ((error = DSCISDK.dsc_SetDataPacking_Ex(dshdl, serialServerPort.PortNo, ref datapacking)) != 1)
					{
						MessageBox.Show("dsc_SetDataPacking_Ex() fail, error code:" + error);
						Logout(dshdl);
						return false;
					}
			return true;
		}
		/// <summary>
		/// Reads nothing from the port except PortNo, so every port receives the same interface
		/// value 2.
		/// </summary>
		private static bool SetSerialInterface(int dshdl, SerialServerPort serialServerPort){
			int error = 0;
			
			if ((error = DSCISDK.dsc_SetSerialInterface(dshdl, serialServerPort.PortNo, 2)) != 1)
			{
				MessageBox.Show("dsc_SetSerialInterface() fail, error code:" + error);
				Logout(dshdl);
				return false;
			}
			return true;
		}
		/// <summary>
		/// Clears the server list, the SDK's search count and SearchInfo first, so a repeat search
		/// starts empty and indexes from 0. The method returns true even when the enumeration
		/// fails. A device whose attach, config, kernel info or name read fails is skipped without
		/// a message, but its slot is still used, so No values can have gaps.
		/// </summary>
		public static bool SerialServerSearch(){
			SensorMediator.Instance.SerialServers.Clear();
			DSCISDK.search_count=0;
			int error;
			int netifId=0;
			Array.Clear(DSCISDK.SearchInfo, 0, DSCISDK.SearchInfo.Length);
			DSCISDK.dsc_SetSearchOpt(500,0);
			DSCISDK.WNDENUMSEARCHPROC g = new DSCISDK.WNDENUMSEARCHPROC(DSCISDK.EnumSearchProc);
			error = DSCISDK.dsc_EnumSearch(2, "255.255.255.255", g);
			if (error == 1)
			{
				for (int i = 0; i < DSCISDK.search_count; i++)
				{
					if( (error = DSCISDK.dsc_Attach(ref DSCISDK.SearchInfo[i].ds_info, ref DSCISDK.SearchInfo[i].dshdl)) == 1){
						// The p_ifconfig read here supplies the IP, mask and gateway below, and
						// the ifid that SetSerialIP later passes to dsc_SetIP.
						if( (error = DSCISDK.dsc_GetIfConfig(DSCISDK.SearchInfo[i].dshdl, 1, ref netifId, ref DSCISDK.SearchInfo[i].p_ifconfig)) == 1){
							if( (error = DSCISDK.dsc_GetKernelInfo(DSCISDK.SearchInfo[i].dshdl, ref DSCISDK.SearchInfo[i].pkernel_info)) == 1){
								// Room for the name the SDK writes; the default 16 characters is too small.
								StringBuilder s = new StringBuilder(256);
								if((error = DSCISDK.dsc_GetName(DSCISDK.SearchInfo[i].dshdl, s)) ==1){
									string name = s.ToString();
									SerialServer serialServer = new SerialServer();
										serialServer.No = i+1;
										serialServer.Index = i;
										// ModelName is the name up to the first underscore, e.g.
										// "ABC4_x" gives "ABC4". A name with no underscore is used
										// whole.
										serialServer.ModelName = name.Split('_')[0];
										serialServer.IPAddress = IpHelper.IntToIp(DSCISDK.SearchInfo[i].p_ifconfig.ipaddr);
										serialServer.Netmask = IpHelper.IntToIp(DSCISDK.SearchInfo[i].p_ifconfig.netmask);
										serialServer.Gateway = IpHelper.IntToIp(DSCISDK.SearchInfo[i].p_ifconfig.gateway);
										// Formats each MAC byte as two uppercase hex digits joined
										// by colons, e.g. bytes 0x00, 0x1A give "00:1A".
										serialServer.MACAddress = string.Join(":", DSCISDK.SearchInfo[i].ds_info.mac.Select(b=>b.ToString("X2")));
										serialServer.ServerName = name;
										// Index and ModelName must be set before this call:
										// InitServerPorts looks up the handle by Index and derives
										// the port count from ModelName.
										InitServerPorts(serialServer);
										SensorMediator.Instance.SerialServers.Add(serialServer);
								}
							}
						}
					}
				}
			}
			else
			{
				MessageBox.Show("dsc_EnumSearch() fail, error code:" + error);
			}
			return true;
		}

		/// <summary>
		/// With isAllPort false, only CurrentSerialServerPort is written. Otherwise the first
		/// PortCount ports are written in turn, and all changes are saved in one SaveAndRestart at
		/// the end. Each || chain stops at the first setter that fails.
		/// </summary>
		public static bool SerialServerSet(SerialServer serialServer, bool isAllPort){
			if(serialServer==null){
				return false;
			}
			// Index must still match this device's SearchInfo slot. A later search refills
			// SearchInfo and can give the slot to a different device.
			var dshdl = DSCISDK.SearchInfo[serialServer.Index].dshdl;
			if(!Login(dshdl)){
				return false;
			}

			// A failed setter has already logged out, so the rest are skipped and false is returned.
			if(!isAllPort){
				if(!SetSerialIOCtl(dshdl, serialServer.CurrentSerialServerPort)
					|| !SetOPMode(dshdl, serialServer.CurrentSerialServerPort)
					|| !SetUDPMode(dshdl, serialServer.CurrentSerialServerPort)
					|| !SetDataPacking(dshdl, serialServer.CurrentSerialServerPort)
					|| !SetSerialInterface(dshdl, serialServer.CurrentSerialServerPort)){
					return false;
				}
			}else{
				// Relies on SerialServerPorts holding at least PortCount entries, which
				// InitServerPorts adds.
				for (int i = 0; i < serialServer.PortCount; i++)
				{
					if(!SetSerialIOCtl(dshdl, serialServer.SerialServerPorts[i])
						|| !SetOPMode(dshdl, serialServer.SerialServerPorts[i])
						|| !SetUDPMode(dshdl, serialServer.SerialServerPorts[i])
						|| !SetDataPacking(dshdl, serialServer.SerialServerPorts[i])
						|| !SetSerialInterface(dshdl, serialServer.SerialServerPorts[i])){
						return false;
					}
				}
			}
			// Settings are stored and take effect only after save and restart; a failed save has
			// already logged out.
			if(!SaveAndRestart(dshdl)){
				return false;
			}
			Logout(dshdl);
			return true;
		}

				
		/// <summary>
		/// Set Serial Server IP to the device. Restart server takes effect 
		/// </summary>
		/// <returns>true, if Set OK</returns>
		public static bool SetSerialIP(SerialServer serialServer)
		{
			if (serialServer == null)
			{
				return false;
			}
			var dshdl = DSCISDK.SearchInfo[serialServer.Index].dshdl;
			if (!Login(dshdl))
			{
				return false;
			}
			int error = 0;
			// The new address is whatever IPAddress currently holds on the model. It is written to
			// the interface id read during the search.
			uint newIP = IpHelper.IpToInt(serialServer.IPAddress);
			if ((error = DSCISDK.dsc_SetIP(dshdl, DSCISDK.SearchInfo[serialServer.Index].p_ifconfig.ifid, newIP)) != 1)
			{
				MessageBox.Show("dsc_SetIP() fail, error code:" + error);
				Logout(dshdl);
				return false;
			}

			if (!SaveAndRestart(dshdl))
			{
				return false;
			}
			Logout(dshdl);
			return true;
		}
		/// <summary>
		/// Writes one kind of setting for CurrentSerialServerPort, chosen by setMode. Any other
		/// mode writes nothing but still saves, restarts and shows the success message.
		/// </summary>
		public static bool SavetoSerialServer(DSCISetMode setMode, SerialServer serialServer)
		{
			if(serialServer==null){
				return false;
			}
			var dshdl = DSCISDK.SearchInfo[serialServer.Index].dshdl;
			if(!Login(dshdl)){
				return false;
			}
			int error=0;
			
			switch (setMode)
			{
				case DSCISetMode.SetSerialIOCtl:
					{
						if ((error = DSCISDK.dsc_SetSerialIOCtl(DSCISDK.SearchInfo[serialServer.Index].dshdl, serialServer.CurrentSerialServerPort.PortNo, serialServer.CurrentSerialServerPort.IOBaud, serialServer.CurrentSerialServerPort.IOMode, serialServer.CurrentSerialServerPort.IOFlowctrl)) != 1)
						{
							MessageBox.Show("dsc_SetSerialIOCtl() fail, error code:" + error);
							Logout(dshdl);
							return false;
						}
					}
					break;
				case DSCISetMode.SetOPMode:
					{
						if ((error = DSCISDK.dsc_SetOPMode(DSCISDK.SearchInfo[serialServer.Index].dshdl, serialServer.CurrentSerialServerPort.PortNo, (byte)0x0e /* default delimiter */)) != 1)
						{
							MessageBox.Show("dsc_SetOPMode() fail, error code:" + error);
							Logout(dshdl);
							return false;
						}
					}
					break;
				case DSCISetMode.SetUDPMode:


					//UDP Setting

					uint destinationIp = IpHelper.IpToInt(serialServer.CurrentSerialServerPort.UDP_Info.UDP_Items[0].IPAddress);
					// Builds the same four-entry table as SetUDPMode, so a change to one should be
					// mirrored in the other.
					uint[] ip1 = new uint[] { destinationIp, destinationIp };
					DSCISDK.UDP_ITEM udpItem1 = new DSCISDK.UDP_ITEM { ip = ip1,  port = serialServer.CurrentSerialServerPort.UDP_Info.UDP_Items[0].DestinatioLink };
			
					DSCISDK.UDP_ITEM udpItem2 = new DSCISDK.UDP_ITEM { ip = new uint[2], port = 9527 };
					var udpItem = new []{udpItem1, udpItem2,udpItem2, udpItem2};

					DSCISDK.UDP_INFO udp_info = new DSCISDK.UDP_INFO
					{ port = serialServer.CurrentSerialServerPort.UDP_Info.LocalUDPPort, udpitem = udpItem, reversed = 0 };

					if ((error = DSCISDK.dsc_SetUDPMode(dshdl, serialServer.CurrentSerialServerPort.PortNo, ref udp_info)) != 1)
					{
						MessageBox.Show("dsc_SetUDPMode() fail, error code:" + error);
						Logout(dshdl);
						return false;
					}


					break;
				default:
					break;
			}
			if (!SaveAndRestart(dshdl))
			{
				return false;
			}
			Logout(dshdl);
			// Shown only after the save step has succeeded.
			MessageBox.Show("设置" + setMode.ToString() + "成功");
			return true;
		}

		/// <summary>
		/// Init Server Ports, Include Ports Count; Port Setting;
		/// </summary>
		public static bool InitServerPorts(SerialServer serialServer){
			if(serialServer==null){
				return false;
			}
			// The handle is read before the ModelName check, so SearchInfo must already hold this
			// server at Index.
			var dshdl = DSCISDK.SearchInfo[serialServer.Index].dshdl;
			if(serialServer.ModelName == ""){
				return false;
			}
			// PortCount is the fourth character of ModelName read as one digit, e.g. "ABC4" gives
			// 4. A shorter name, or a non-digit there, makes Substring or int.Parse throw.
			serialServer.PortCount = int.Parse(serialServer.ModelName.Substring(3, 1));
			int error;
			int netifid;
			
   			int size = Marshal.SizeOf(typeof(DSCISDK.UDP_INFO));
			// Reserves unmanaged room for 16 UDP_INFO records, which dsc_GetUDPMode fills in one
			// call. The buffer is freed after the port loop.
			IntPtr pUdpInfo = Marshal.AllocHGlobal(size * 16);
			DSCISDK.UDP_INFO[] udpinfos = new DSCISDK.UDP_INFO[16];

			// The UDP read uses interface id 0, while the per-port reads below use 1 to PortCount.
			netifid = 0;
			// On failure the buffer is zeroed, so the ports get zero UDP values, as the other failed
			// reads below leave theirs, rather than uninitialised memory.
			if ((error = DSCISDK.dsc_GetUDPMode(dshdl, netifid, pUdpInfo)) != 1)
			{
				MessageBox.Show("dsc_GetUDPMode() fail, error code:  " + error);
				Marshal.Copy(new byte[size * 16], 0, pUdpInfo, size * 16);
			}
			for (int i = 0; i < 16; i++)
			{
				// Offsets step by one struct size, e.g. record 3 sits at 3 * size.
				IntPtr ptr = IntPtr.Add(pUdpInfo, i * size);
				udpinfos[i] = (DSCISDK.UDP_INFO)Marshal.PtrToStructure(ptr, typeof(DSCISDK.UDP_INFO));
			}


			// Port j+1 takes UDP record j. PortCount is one digit, at most 9, so it stays within
			// the 16 records read.
			for (int j = 0; j < serialServer.PortCount; j++)
			{
				netifid = j + 1;
				DSCISDK.SERPARMITEM info = new DSCISDK.SERPARMITEM();
				// If this read fails, info keeps its default values. The baud lookup then matches
				// only a rate whose Value is 0, and Baudrate and IOBaud are left unset.
				if ((error = DSCISDK.dsc_GetSerialIOCtl(dshdl, netifid, 3, ref info)) != 1)
				{
					MessageBox.Show("dsc_GetSerialIOCtl() fail, error code:  " + error);

				}

				SerialServerPort serialPort = new SerialServerPort();
				serialPort.PortNo = netifid;
				// Combines the server's No and the port number, e.g. server 2, port 3 gives "2_3".
				serialPort.PortId = serialServer.No + "_" + netifid;
				// Maps the device's baud value back to a configured entry. IOBaud keeps that
				// entry's Key as a byte, and SetSerialIOCtl sends it back.
				var fbr = Configuration.Instance.AvailableBaudrates.FirstOrDefault(v => v.Value == info.baud);
				if (fbr != null){
					serialPort.Baudrate = fbr;
					serialPort.IOBaud = (byte)(fbr.Key);
				}
				
				serialPort.UDP_Info.LocalUDPPort = udpinfos[j].port;
				var udp_item = serialPort.UDP_Info.UDP_Items[0];
				udp_item.DestinatioLink = udpinfos[j].udpitem[0].port;
				// Reads back only the first IP of the first destination item, the value SetUDPMode
				// writes.
				udp_item.IPAddress = IpHelper.IntToIp(udpinfos[j].udpitem[0].ip[0]);

				DSCISDK.DATAPACKINGINFO_EX datapack = new DSCISDK.DATAPACKINGINFO_EX();
				if ((error = DSCISDK.dsc_GetDataPacking_Ex(dshdl, netifid, ref datapack)) != 1)
				{
					MessageBox.Show("dsc_GetDataPacking_Ex() fail, error code:  " + error);
				}
				serialPort.ForceTimeout = datapack.force_tx;
				// Ports are appended without clearing, so calling this twice on one server
				// duplicates its port list.
				serialServer.SerialServerPorts.Add(serialPort);

			}

			Marshal.FreeHGlobal(pUdpInfo);
			// Selects port 1, or null when PortCount is 0.
			serialServer.CurrentSerialServerPort = serialServer.SerialServerPorts.FirstOrDefault();

			return true;
		}
	}
}
