/*
 * Drives the communication diagnosis window for the mediator's links. Expanding a link's expander
 * makes that link the SelectedLink, copies it to the mediator and collapses the previous expander.
 * Choosing a sensor then builds its hex command text, and SendData sends through that link's
 * GatherBase. Messages live in the mediator's DiagnoseMessages, which this view clears and exports
 * to a file. A ping through cmd.exe checks the link address, and two grid columns with raw send
 * and receive data are shown only through the privilege functions, which need DGList to be set
 * first.
 */
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Gather;
using Module.Sensor.Models;
using Infrastructure;
using Infrastructure.ViewModels;
using Infrastructure.Views;
using DbAccess;
using Microsoft.Practices.Prism.Commands;

namespace Module.Sensor.ViewModels
{
    public class DiagnoseViewModel : SensorViewModelBase
    {
        /// <summary>
        /// Last expander handled by ExpanderExpanded; its Uid is compared with the next one to tell
        /// a new link from a repeated click.
        /// </summary>
        public Expander CurrentExpander { get; set; }

        /// <summary>
        /// Address pinged by CmdPing; it is set from the link's IPAddress when a link is expanded.
        /// </summary>
        public string LinkIp
        {
            get { return linkIp; }
            set
            {
                linkIp = value;
                RaisePropertyChanged("LinkIp");
            }
        }
        private string linkIp;

        public string PingResult
        {
            get { return pingResult; }
            set
            {
                pingResult = value;
                RaisePropertyChanged("PingResult");
            }
        }
        private string pingResult;

        /// <summary>
        /// Assigned from outside. The privilege functions index its columns 5 and 6, so it must be
        /// set before they run.
        /// </summary>
        public DataGrid DGList { get; set; }

        public ObservableCollection<DiagnoseMessage> DiagnoseMessages { get; set; }

        public ObservableCollection<Link> Links { get; set; }

        public Link SelectedLink
        {
            get { return selectedLink; }
            set
            {
                selectedLink = value;
                RaisePropertyChanged("SelectedLink");
            }
        }
        private Link selectedLink;

        /// <summary>
        /// Visibility of the privileged controls; they stay collapsed until OpenPrivilegeFunction
        /// runs.
        /// </summary>
        public Visibility PrivilegeVisible
        {
            get { return privilegeVisible; }
            set
            {
                privilegeVisible = value;
                RaisePropertyChanged("PrivilegeVisible");
            }
        }
        private Visibility privilegeVisible;

        public DelegateCommand<Sensor.Models.Sensor> SendDataCommand { get; set; }

        public DelegateCommand<Expander> ExpanderExpandedCommand { get; set; }

        public DelegateCommand ClearScreenCommand { get; set; }

        public DelegateCommand ExportMessageCommand { get; set; }

        public DelegateCommand<Sensor.Models.Sensor> SelectedDiagnoseSensorCommand { get; set; }


        public DiagnoseViewModel()
        {
            this.PrivilegeVisible = Visibility.Collapsed;
            this.LinkIp = "";
            this.Links = SensorMediator.Instance.Links;
            this.DiagnoseMessages = SensorMediator.Instance.DiagnoseMessages;

            this.ExpanderExpandedCommand = new DelegateCommand<Expander>(this.ExpanderExpanded);
            this.ClearScreenCommand = new DelegateCommand(this.ClearScreen);
            this.ExportMessageCommand = new DelegateCommand(this.ExportMessage);
            this.SelectedDiagnoseSensorCommand = new DelegateCommand<Sensor.Models.Sensor>(this.SelectedDiagnoseSensor);
            this.SendDataCommand = new DelegateCommand<Sensor.Models.Sensor>(SendData);
        }

        public void InitDGListHeader(DataGrid dg)
        {
            if (dg == null)
                return;

            dg.Columns[0].Header = LangConfig.EqupNameLabel;
            dg.Columns[1].Header = LangConfig.ProtocolNameLabel;
            dg.Columns[2].Header = LangConfig.SensorStateLabel;
            dg.Columns[3].Header = LangConfig.GasConcentrationLabel;
            dg.Columns[4].Header = LangConfig.OccurTimeLabel;
            dg.Columns[5].Header = LangConfig.SendDataLabel;
            dg.Columns[6].Header = LangConfig.ReceiveDataLabel;
        }

        /// <summary>
        /// An empty address returns without touching PingResult. CheckHostName rejects text that is
        /// neither an IP address nor a valid host name.
        /// </summary>
        public void CmdPing()
        {
            if (string.IsNullOrEmpty(LinkIp))
                return;

            if (System.Uri.CheckHostName(LinkIp) == System.UriHostNameType.Unknown)
            {
                PingResult = "无法解析主机";
                return;
            }

            // Pings through a hidden cmd.exe with redirected input and output. "exit" is written
            // after the ping so the shell ends and ReadToEnd, which waits for the stream to close,
            // can return. The caller is blocked for the whole ping.
            Process p = new Process();
            p.StartInfo.FileName = "cmd.exe";
            p.StartInfo.UseShellExecute = false;
            p.StartInfo.RedirectStandardInput = true;
            p.StartInfo.RedirectStandardOutput = true;
            p.StartInfo.RedirectStandardError = true;
            p.StartInfo.CreateNoWindow = true;
            p.Start();
            p.StandardInput.WriteLine("ping -n 1 " + LinkIp);
            p.StandardInput.WriteLine("exit");
            string strPingResult = p.StandardOutput.ReadToEnd();
            // The output is matched against English ping phrases in this order. Output that
            // matches none of them, such as output in another system language, is shown in full.
            if (strPingResult.IndexOf("(0% loss)") != -1)
                PingResult = "连接";
            else if (strPingResult.IndexOf("Destination host unreachable.") != -1)
                PingResult = "无法到达目的主机";
            else if (strPingResult.IndexOf("Request timed out.") != -1)
                PingResult = "超时";
            else if (strPingResult.IndexOf("Unknown host") != -1)
                PingResult = "无法解析主机";
            else
                PingResult = strPingResult;
            p.Close();
        }

        /// <summary>
        /// Sensor id 0 means no sensor is chosen, and a message box asks for one. Otherwise the
        /// link's target with the same controller address and line number is passed to
        /// DiagnoseSendCommand. SelectedLink must already be set by expanding a link.
        /// </summary>
        private void SendData(Sensor.Models.Sensor sensor)
        {
            if (sensor.SensorId != 0)
            {
                var sensorModel = SelectedLink.GatherBase.Targets.Find(v => v.ControllerAddress == sensor.ControllerAddress && v.LineNumber == sensor.LineNumber);

                SelectedLink.GatherBase.DiagnoseSendCommand(sensorModel);
            }
            else
            {
                new MessageBoxWindow(new MessageBoxViewModel()
                {
                    ParentWindow = this.CurrentWindow,
                    MessageBoxText = "请选择要诊断的设备！",
                    MsgBoxBtnType = InfMessageBoxButton.OK
                }).ShowDialog();
            }
        }

        /// <summary>
        /// A null link or sensor is ignored. The sensor is stored even when its id is 0, but only a
        /// real sensor gets command text: the protocol's bytes are written as two-digit uppercase
        /// hex with no separator, so bytes 0x01, 0x03 and 0xA0 give "0103A0".
        /// </summary>
        private void SelectedDiagnoseSensor(Sensor.Models.Sensor sensor)
        {
            if (SelectedLink != null && sensor != null)
            {
                SelectedLink.SelectedSensor = sensor;
                if (sensor.SensorId == 0) return;
                byte[] sendbytes = SelectedLink.GatherBase.Protocol.GetCommandBytes(sensor);
                SelectedLink.SendStr = string.Join(string.Empty, sendbytes.Select(b => b.ToString("X2")));
            }
        }

        /// <summary>
        /// Messages are cleared on every call, even for a repeated click on the same expander. The
        /// first call compares against an empty placeholder whose Uid differs from any link's. Uid
        /// must hold a whole-number link id.
        /// </summary>
        public void ExpanderExpanded(Expander expander)
        {
            SensorMediator.Instance.DiagnoseMessages.Clear();//串口发送接收对象清空
            if (CurrentExpander == null)
                CurrentExpander = new Expander();

            var LinkId = System.Convert.ToInt32(expander.Uid);
            if (expander.Uid != CurrentExpander.Uid)//当前点击的控件与上次是否为同一个控件
            {
                // Example: with link 2 open, expanding link 5 selects link 5, takes its address
                // for ping, collapses expander 2 and resets the counters. An expander whose Uid is
                // "0" is never collapsed this way.
                SelectedLink = SensorMediator.Instance.Links.FirstOrDefault(v => v.LinkId == LinkId);
                SensorMediator.Instance.SelectedLink = SelectedLink;
                LinkIp = SelectedLink.IPAddress;

                expander.IsExpanded = true;

                if (CurrentExpander.Uid != "0")
                    CurrentExpander.IsExpanded = false;

                this.ClearScreen();
            }

            CurrentExpander = expander;
        }
        /// <summary>
        /// Needs SelectedLink; it resets that link's send and receive counters and empties the
        /// shared message list.
        /// </summary>
        private void ClearScreen()
        {
            SelectedLink.SendCount = 0L;
            SelectedLink.ReceiveCount = 0L;
            SensorMediator.Instance.DiagnoseMessages.Clear();
        }

        /// <summary>
        /// The file is saved as SelectedPath\FileName.txt. Each configured map pairs a message
        /// property with the column description passed to CSV.ToFile, and a cancelled dialog writes
        /// nothing.
        /// </summary>
        private void ExportMessage()
        {
            var folderBrowserViewModel = new FolderBrowserViewModel()
            {
                ParentWindow = this.CurrentWindow,
                Filter = LangConfig.FilterLabel,
                FileName = LangConfig.SendReceiveFunction.Name + "-"
            };

            var model = new FolderBrowserWindow(folderBrowserViewModel);
            var dialogResult = model.ShowDialog();
            if (dialogResult == true)
            {
                var path = model.SelectedPath + "\\" + model.FileName + ".txt";
                var maps = Configuration.Instance.DiagnoseMessageMaps
                    .Select(m => new Mapper<string, string> { Key = m.Property, Value = m.Description });

                CSV.ToFile(SensorMediator.Instance.DiagnoseMessages, maps, path, true);

                new MessageBoxWindow(new MessageBoxViewModel()
                {
                    ParentWindow = this.CurrentWindow,
                    MessageBoxText = LangConfig.ExportCompleteMessageLabel,
                    MsgBoxBtnType = InfMessageBoxButton.OK
                }).ShowDialog();
            }
        }

        /// <summary>
        /// Shows the send and receive data columns, indexes 5 and 6 as labelled in
        /// InitDGListHeader, together with the privileged controls.
        /// </summary>
        public void OpenPrivilegeFunction()
        {
            DGList.Columns[5].Visibility = Visibility.Visible;
            DGList.Columns[6].Visibility = Visibility.Visible;

            this.PrivilegeVisible = Visibility.Visible;
        }

        /// <summary>
        /// Hides the same two columns and the privileged controls again.
        /// </summary>
        public void ClosePrivilegeFunction()
        {
            DGList.Columns[5].Visibility = Visibility.Collapsed;
            DGList.Columns[6].Visibility = Visibility.Collapsed;

            this.PrivilegeVisible = Visibility.Collapsed;
        }

    }
}
