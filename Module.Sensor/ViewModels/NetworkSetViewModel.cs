/*
 * Backs the network settings screen: the local network card and the serial servers with their
 * ports. Commands from the view carry a string, either a server number or "server_port", which
 * each handler parses to find the server and port in the collections shared through
 * SensorMediator. Each editable item is switched between view and edit mode by paired Visibility
 * and IsEdit values; saves go out through the helper classes. The network card is edited through
 * CurrentNetworkCard, a separate object filled by SetProperties, so the listed cards change only
 * through the helpers.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Windows;
using System.Windows.Threading;
using Infrastructure;
using Microsoft.Practices.Prism.Commands;
using Module.Sensor.Helpers;
using Module.Sensor.Models;

namespace Module.Sensor.ViewModels
{
  public class NetworkSetViewModel : SensorViewModelBase
  {
    /// <summary>
    /// Starts in view mode, binds every command, then takes the collections from SensorMediator and
    /// configuration, so the view binds to those shared instances. A failed card search is only
    /// logged, so the view model is still built.
    /// </summary>
    public NetworkSetViewModel()
    {
      NetEditBtnVisibility = Visibility.Visible;
      NetSaveBtnVisibility = Visibility.Collapsed;

      NetworkCardChangedCommand = new DelegateCommand<object>(NetworkCardChanged);
      NetOperateCommand = new DelegateCommand<string>(NetOperate);

      SerialPortEditCommand = new DelegateCommand<string>(SerialPortEdit);
      SerialPortCancelEditCommand = new DelegateCommand<string>(SerialPortCancelEdit);
      SerialPortSaveEditCommand = new DelegateCommand<string>(SerialPortSaveEdit);

      SerialSeverIpEditCommand = new DelegateCommand<string>(SerialSeverIpEdit);
      SerialSeverIpCancelEditCommand = new DelegateCommand<string>(SerialSeverIpCancelEdit);
      SerialSeverIpSaveEditCommand = new DelegateCommand<string>(SerialSeverIpSaveEdit);

      SerialServerInitCommand = new DelegateCommand<string>(SerialServerInit);
      SerialServerDiagCommand = new DelegateCommand<string>(SerialServerDiag);

      AvailableBaudrates = Configuration.Instance.AvailableBaudrates;
      NetworkCards = SensorMediator.Instance.NetworkCards;
      SerialServers = SensorMediator.Instance.SerialServers;

      try
      {
        NetWorkCardSearch();
      }
      catch (Exception ex)
      {
        InfUtility.WriteExpLog(ex);
      }
    }

    #region 属性
    private NetworkCard m_currentNetworkCard;
    /// <summary>
    /// Working copy of the selected card; stays null if the search at startup found no cards.
    /// </summary>
    public NetworkCard CurrentNetworkCard
    {
      get { return m_currentNetworkCard; }
      set { m_currentNetworkCard = value; RaisePropertyChanged("CurrentNetworkCard"); }
    }


    private bool m_isNetWorkEdit;

    /// <summary>
    /// Set together with the two button visibilities by NetOperate: Edit shows Save and hides Edit,
    /// Cancel does the reverse.
    /// </summary>
    public bool IsNetWorkEdit
    {
      get { return m_isNetWorkEdit; }
      set { m_isNetWorkEdit = value; RaisePropertyChanged("IsNetWorkEdit"); }
    }

    private Visibility m_netSaveBtnVisibility;

    public Visibility NetSaveBtnVisibility
    {
      get { return m_netSaveBtnVisibility; }
      set { m_netSaveBtnVisibility = value; RaisePropertyChanged("NetSaveBtnVisibility"); }
    }
    private Visibility m_netEditBtnVisibility;

    public Visibility NetEditBtnVisibility
    {
      get { return m_netEditBtnVisibility; }
      set { m_netEditBtnVisibility = value; RaisePropertyChanged("NetEditBtnVisibility"); }
    }

    public ObservableCollection<SerialServer> SerialServers { get; set; }

    public System.Collections.Generic.IEnumerable<Infrastructure.Mapper<int, int>> AvailableBaudrates { get; private set; }



    public ObservableCollection<NetworkCard> NetworkCards { get; set; }
    #endregion

    #region 命令

    public DelegateCommand<object> NetworkCardChangedCommand { get; set; }
    public DelegateCommand<string> NetOperateCommand { get; set; }

    public DelegateCommand<string> SerialPortEditCommand { get; set; }
    public DelegateCommand<string> SerialPortCancelEditCommand { get; set; }
    public DelegateCommand<string> SerialPortSaveEditCommand { get; set; }

    public DelegateCommand<string> SerialSeverIpEditCommand { get; set; }
    public DelegateCommand<string> SerialSeverIpCancelEditCommand { get; set; }
    public DelegateCommand<string> SerialSeverIpSaveEditCommand { get; set; }

    public DelegateCommand<string> SerialServerInitCommand { get; set; }
    public DelegateCommand<string> SerialServerDiagCommand { get; set; }
    #endregion


    #region 函数


    /// <summary>
    /// Applies one fixed set of port settings to every port of a server, registers a data link per
    /// port, then pushes the settings to the device. Returns at once if CanUseable is false or no
    /// server has this number.
    /// </summary>
    private void SerialServerInit(string no)
    {
      if (!CanUseable)
      {
        return;
      }
      var serialNO = Convert.ToInt32(no);
      var serialServer = SerialServers.FirstOrDefault(v => v.No == serialNO);
      if (serialServer == null)
      {
        return;
      }
      // Indexes SerialServerPorts by position, so the list needs at least PortCount entries.
      for (int i = 0; i < serialServer.PortCount; i++)
      {
        Link link = new Link();

        SerialServerPort port = serialServer.SerialServerPorts[i];
        port.ForceTimeout = 200;
        port.IOBaud = 10;
        port.IOMode = 3;
        port.IOFlowctrl = 0x00;
        port.UDP_Info.UDP_Items[0].IPAddress = "192.168.127.58";
        // Each server gets a block of 100 ports: server 3, port index 2 gives destination 8001 +
        // 200 + 2 = 8203 and local port 9203.
        port.UDP_Info.UDP_Items[0].DestinatioLink = (ushort)(8001 + (serialServer.No - 1) * 100 + i);
        port.UDP_Info.LocalUDPPort = (ushort)(9001 + (serialServer.No - 1) * 100 + i);
        link.IPAddress = serialServer.IPAddress;
        link.DestinationUdpPort = (int)port.UDP_Info.UDP_Items[0].DestinatioLink;
        link.LocalListenUdpPort = port.UDP_Info.LocalUDPPort;

        // A link matching one already registered is skipped, so running Init again does not add a
        // second gatherer for the same port.
        if (!LinkHelper.IsExistSameLink(link))
        {
          SensorMediator.Instance.AddLink(link);
          link.GatherBase = GatherHelper.CreateGather(link); //加入采集系统

        }
      }


      // Links are registered before this call, so they stay registered whether or not the set
      // succeeds; the prompt appears only on success.
      if (DSCIHelper.SerialServerSet(serialServer, true))
      {
        ShowPrompt(LangConfig.SetOkLabel);
      }
    }

    private void SerialServerDiag(string no)
    {
      if (!CanUseable)
      {
        return;
      }
      var serialNO = Convert.ToInt32(no);
      var serialServer = SerialServers.FirstOrDefault(v => v.No == serialNO);
      if (serialServer != null)
      {
        // The ping helper returns text, which is shown as is.
        ShowPrompt(NetworkCardHelper.CmdPing(serialServer.IPAddress));
      }
    }

    private void SerialSeverIpEdit(string no)
    {
      if (!CanUseable)
      {
        return;
      }
      var serialNO = Convert.ToInt32(no);
      var serialServer = SerialServers.FirstOrDefault(v => v.No == serialNO);
      if (serialServer != null)
      {
        serialServer.IsEdit = true;
        serialServer.EditBtnVisibility = Visibility.Collapsed;
        serialServer.SaveBtnVisibility = Visibility.Visible;

      }
    }

    private void SerialSeverIpCancelEdit(string no)
    {
      if (!CanUseable)
      {
        return;
      }
      var serialNO = Convert.ToInt32(no);
      var serialServer = SerialServers.FirstOrDefault(v => v.No == serialNO);
      if (serialServer != null)
      {
        serialServer.IsEdit = false;
        serialServer.EditBtnVisibility = Visibility.Visible;
        serialServer.SaveBtnVisibility = Visibility.Collapsed;
      }
    }

    private void SerialSeverIpSaveEdit(string no)
    {
      if (!CanUseable)
      {
        return;
      }
      var serialNO = Convert.ToInt32(no);
      var serialServer = SerialServers.FirstOrDefault(v => v.No == serialNO);
      if (serialServer != null)
      {
        // After the new address is sent, the server search runs again to pick up the devices'
        // current state.
        DSCIHelper.SetSerialIP(serialServer);
        SearchLink();
      }
    }

    private void SerialPortEdit(string portId)
    {
      if (!CanUseable)
      {
        return;
      }
      // Expects "server_port", such as "2_4" for port 4 of server 2; without an underscore ids[1]
      // throws.
      var ids = portId.Split('_');
      var serialNO = Convert.ToInt32(ids[0]);
      var portNO = Convert.ToInt32(ids[1]);

      var serialServer = SerialServers.FirstOrDefault(v => v.No == serialNO);
      if (serialServer != null)
      {
        var serialServerPort = serialServer.SerialServerPorts.FirstOrDefault(v => v.PortNo == portNO);
        if (serialServerPort != null)
        {
          serialServerPort.IsEdit = true;
          serialServerPort.EditBtnVisibility = Visibility.Collapsed;
          serialServerPort.SaveBtnVisibility = Visibility.Visible;
        }
      }
    }

    private void SerialPortCancelEdit(string portId)
    {
      if (!CanUseable)
      {
        return;
      }
      var ids = portId.Split('_');
      var serialNO = Convert.ToInt32(ids[0]);
      var portNO = Convert.ToInt32(ids[1]);

      var serialServer = SerialServers.FirstOrDefault(v => v.No == serialNO);
      if (serialServer != null)
      {
        var serialServerPort = serialServer.SerialServerPorts.FirstOrDefault(v => v.PortNo == portNO);
        if (serialServerPort != null)
        {
          serialServerPort.IsEdit = false;
          serialServerPort.EditBtnVisibility = Visibility.Visible;
          serialServerPort.SaveBtnVisibility = Visibility.Collapsed;
        }
      }
    }

    private void SerialPortSaveEdit(string portId)
    {
      if (!CanUseable)
      {
        return;
      }
      var ids = portId.Split('_');
      var serialNO = Convert.ToInt32(ids[0]);
      var portNO = Convert.ToInt32(ids[1]);


      var serialServer = SerialServers.FirstOrDefault(v => v.No == serialNO);
      if (serialServer != null)
      {
        var serialServerPort = serialServer.SerialServerPorts.FirstOrDefault(v => v.PortNo == portNO);
        if (serialServerPort != null)
        {
          // Copies the listed port into the server's CurrentSerialServerPort, then derives the
          // byte IOBaud from the selected baud rate's key before sending with false.
          InfUtility.SetProperties(serialServerPort, serialServer.CurrentSerialServerPort);

          serialServer.CurrentSerialServerPort.IOBaud = (byte)serialServer.CurrentSerialServerPort.Baudrate.Key;

          if (DSCIHelper.SerialServerSet(serialServer, false))
          {
            ShowPrompt(LangConfig.SetOkLabel);
          }
        }
      }
    }

    private void NetworkCardChanged(object obj)
    {
      // Any parameter that is not a NetworkCard is ignored; otherwise its values are copied into
      // the working copy.
      var currentNetworkCard = obj as NetworkCard;
      if (currentNetworkCard != null)
      {
        InfUtility.SetProperties(currentNetworkCard, CurrentNetworkCard);
      }
    }



    private void NetWorkCardSearch()
    {
      // The helper fills the shared NetworkCards, so the count is checked after it runs and the
      // first card found becomes the working copy.
      NetworkCardHelper.NetworkCardSearch();

      if (NetworkCards.Count > 0)
      {
        CurrentNetworkCard = new NetworkCard();
        InfUtility.SetProperties(NetworkCards.First(), CurrentNetworkCard);
      }
    }

    public void SearchLink()
    {
      DSCIHelper.SerialServerSearch();
    }

    /// <summary>
    /// Unknown operation strings do nothing. Save sends the working copy and shows the prompt but
    /// leaves edit mode on until Cancel.
    /// </summary>
    public void NetOperate(string operate)
    {
      switch (operate)
      {
        case "Edit":
          NetEditBtnVisibility = Visibility.Collapsed;
          NetSaveBtnVisibility = Visibility.Visible;
          IsNetWorkEdit = true;
          break;
        case "Save":
          NetworkCardHelper.NetworkCardSet(CurrentNetworkCard);
          ShowPrompt(LangConfig.SetNetworkOkLabel);
          break;
        case "Reset":
          // Reset matches by Index and copies the listed card back over the working copy, dropping
          // unsaved edits.
          var networkCard = SensorMediator.Instance.NetworkCards.FirstOrDefault(v => v.Index == CurrentNetworkCard.Index);
          if (networkCard != null)
          {
            InfUtility.SetProperties(networkCard, CurrentNetworkCard);
          }
          break;
        case "Cancel":
          NetEditBtnVisibility = Visibility.Visible;
          NetSaveBtnVisibility = Visibility.Collapsed;
          IsNetWorkEdit = false;
          break;
      }
    }

    #endregion
  }
}
