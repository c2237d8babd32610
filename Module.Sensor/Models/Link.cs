/*
 * Holds one communication link to its sensors for WPF binding: transport settings for UDP or
 * serial, live send and receive counters, and the state of a diagnostic run. Setting IsUdpMode
 * drives ConnectType, TransMode and the two mode panels through RefreshModeVisibility, and
 * GetTransmissionMode works the other way, starting from ConnectType. LinkName is built from the
 * transport settings and the sensor count whenever Sensors changes. LinkDiag stops the normal
 * gatherer and starts a separate diagnostic gatherer on copies of the sensors. Gather_Tick then
 * collects each reported sensor until every sensor has been seen, counts the timeouts, restarts
 * the normal gatherer and moves the panels to the finished state through RefreshDiagState.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows;
using Gather;
using Infrastructure;
using Infrastructure.Models;
using Transmission;
using Module.Sensor.Helpers;

namespace Module.Sensor.Models
{
    /// <summary>
    /// 链路模型
    /// </summary>
    public class Link : ModelBase
    {
        /// <summary>
        /// 当前传感器
        /// </summary>
        private Sensor currentSensor;

        /// <summary>
        /// 通讯故障个数
        /// </summary>
        private int diagTimeoutCount;

        /// <summary>
        /// 正常个数
        /// </summary>
        private int diagNormalCount;

        /// <summary>
        /// 检测标签
        /// </summary>
        private string diagStateLabel;

        /// <summary>
        /// 检测结果可见性
        /// </summary>
        private Visibility diagResultVisibility;

        /// <summary>
        /// 检测中可见性
        /// </summary>
        private Visibility diagingLabelVisibility;

        /// <summary>
        /// 进行检测按钮可见性
        /// </summary>
        private Visibility diagBtnVisibility;

        /// <summary>
        /// 返回网络按钮可见性
        /// </summary>
        private Visibility returnLinkBtnVisibility;

        /// <summary>
        /// 检测视图可见性
        /// </summary>
        private Visibility viewPanelVisibility;

        /// <summary>
        /// 检测面板可见性
        /// </summary>
        private Visibility diagPanelVisibility;

        /// <summary>
        /// 检测完成可见性
        /// </summary>
        private Visibility diagOkPicVisibility;

        /// <summary>
        /// 检测中可见性
        /// </summary>
        private Visibility diagingPicVisibility;

        /// <summary>
        /// 已检测
        /// </summary>
        private bool isDiaged;

        /// <summary>
        /// 垂直连接线可见性
        /// </summary>
        private Visibility verBorderVisibility;

        /// <summary>
        /// 水平连接线可见性
        /// </summary>
        private Visibility horBorderVisibility;

        /// <summary>
        /// 选中可见性
        /// </summary>
        private Visibility selectedImgVisibility;

        /// <summary>
        /// 文本颜色
        /// </summary>
        private string txtBColor;

        /// <summary>
        /// 协议
        /// </summary>
        private string protocolName;

        /// <summary>
        /// 串口
        /// </summary>
        private string comPortName;

        /// <summary>
        /// 波特率
        /// </summary>
        private int baudrate;

        /// <summary>
        /// IP
        /// </summary>
        private string iPAddress;

        /// <summary>
        /// 目标端口
        /// </summary>
        private int destinationUdpPort;

        /// <summary>
        /// 本地监听端口
        /// </summary>
        private int localListenUdpPort;

        /// <summary>
        /// 自动发现间隔
        /// </summary>
        private int sendInterval;

        /// <summary>
        /// 传输类型0UDP，1串口
        /// </summary>
        private int connectType;

        /// <summary>
        /// UDP模式
        /// </summary>
        private bool isUdpMode;

        /// <summary>
        /// 串口模式
        /// </summary>
        private bool isSerialPortMode;

        /// <summary>
        /// 进度
        /// </summary>
        private int diagProgress;

        /// <summary>
        /// 发送字符串
        /// </summary>
        private string sendStr;

        /// <summary>
        /// 链路名
        /// </summary>
        private string linkName;

        /// <summary>
        /// UDP模式可见性
        /// </summary>
        private Visibility udpModeVisible;

        /// <summary>
        /// 串口模式可见性
        /// </summary>
        private Visibility serialPortModeVisible;

        /// <summary>
        /// 链路状态
        /// </summary>
        private string linkState;

        /// <summary>
        /// 是否停止
        /// </summary>
        private bool isStop;

        /// <summary>
        /// 发送计数
        /// </summary>
        private double sendCount;

        /// <summary>
        /// 接收计数
        /// </summary>
        private double receiveCount;

        /// <summary>
        /// 当前传感器
        /// </summary>
        public Sensor CurrentSensor
        {
            // Each notifying setter here stores the value and raises PropertyChanged under a
            // hard-coded name, even when the value is unchanged. Each name string must match its
            // property name for bindings to update.
            get { return this.currentSensor; }
            set
            {
                this.currentSensor = value;
                this.RaisePropertyChanged("CurrentSensor");
            }
        }

        /// <summary>
        /// 检测通讯故障个数
        /// </summary>
        public int DiagTimeoutCount
        {
            get { return this.diagTimeoutCount; }
            set
            {
                this.diagTimeoutCount = value;
                this.RaisePropertyChanged("DiagTimeoutCount");
            }
        }

        /// <summary>
        /// 检测正常个数
        /// </summary>
        public int DiagNormalCount
        {
            get { return this.diagNormalCount; }
            set
            {
                this.diagNormalCount = value;
                this.RaisePropertyChanged("DiagNormalCount");
            }
        }

        /// <summary>
        /// 检测状态标签
        /// </summary>
        public string DiagStateLabel
        {
            get { return this.diagStateLabel; }
            set
            {
                this.diagStateLabel = value;
                this.RaisePropertyChanged("DiagStateLabel");
            }
        }

        /// <summary>
        /// 链路诊断状态
        /// </summary>
        public LinkDiagState DiagState { get; set; }

        /// <summary>
        /// 诊断结果可见性
        /// </summary>
        public Visibility DiagResultVisibility
        {
            get { return this.diagResultVisibility; }
            set
            {
                this.diagResultVisibility = value;
                this.RaisePropertyChanged("DiagResultVisibility");
            }
        }

        /// <summary>
        /// 诊断中标签可见性
        /// </summary>
        public Visibility DiagingLabelVisibility
        {
            get { return this.diagingLabelVisibility; }
            set
            {
                this.diagingLabelVisibility = value;
                this.RaisePropertyChanged("DiagingLabelVisibility");
            }
        }

        /// <summary>
        /// 诊断按钮可见性
        /// </summary>
        public Visibility DiagBtnVisibility
        {
            get { return this.diagBtnVisibility; }
            set
            {
                this.diagBtnVisibility = value;
                this.RaisePropertyChanged("DiagBtnVisibility");
            }
        }

        /// <summary>
        /// 返回链路按钮可见性
        /// </summary>
        public Visibility ReturnLinkBtnVisibility
        {
            get { return this.returnLinkBtnVisibility; }
            set
            {
                this.returnLinkBtnVisibility = value;
                this.RaisePropertyChanged("ReturnLinkBtnVisibility");
            }
        }

        /// <summary>
        /// 视图面板可见性
        /// </summary>
        public Visibility ViewPanelVisibility
        {
            get { return this.viewPanelVisibility; }
            set
            {
                this.viewPanelVisibility = value;
                this.RaisePropertyChanged("ViewPanelVisibility");
            }
        }

        /// <summary>
        /// 诊断面板可见性
        /// </summary>
        public Visibility DiagPanelVisibility
        {
            get { return this.diagPanelVisibility; }
            set
            {
                this.diagPanelVisibility = value;
                this.RaisePropertyChanged("DiagPanelVisibility");
            }
        }

        /// <summary>
        /// OK图标可见性
        /// </summary>
        public Visibility DiagOkPicVisibility
        {
            get { return this.diagOkPicVisibility; }
            set
            {
                this.diagOkPicVisibility = value;
                this.RaisePropertyChanged("DiagOkPicVisibility");
            }
        }

        /// <summary>
        /// 诊断中图标可见性
        /// </summary>
        public Visibility DiagingPicVisibility
        {
            get { return this.diagingPicVisibility; }
            set
            {
                this.diagingPicVisibility = value;
                this.RaisePropertyChanged("DiagingPicVisibility");
            }
        }

        /// <summary>
        /// 已检测
        /// </summary>
        public bool IsDiaged
        {
            get { return isDiaged; }
            set
            {
                isDiaged = value;
                this.RaisePropertyChanged("IsDiaged");
            }
        }

        /// <summary>
        /// 链路ID
        /// </summary>
        public virtual int LinkId { get; set; }

        /// <summary>
        /// 垂直连接线可见性
        /// </summary>
        public Visibility VerBorderVisibility
        {
            get { return this.verBorderVisibility; }
            set
            {
                this.verBorderVisibility = value;
                this.RaisePropertyChanged("VerBorderVisibility");
            }
        }

        /// <summary>
        /// 水平连接线可见性
        /// </summary>
        public Visibility HorBorderVisibility
        {
            get { return this.horBorderVisibility; }
            set
            {
                this.horBorderVisibility = value;
                this.RaisePropertyChanged("HorBorderVisibility");
            }
        }

        /// <summary>
        /// 选中可见性
        /// </summary>
        public Visibility SelectedImgVisibility
        {
            get { return this.selectedImgVisibility; }
            set
            {
                this.selectedImgVisibility = value;
                this.RaisePropertyChanged("SelectedImgVisibility");
            }
        }

        /// <summary>
        /// 文本颜色
        /// </summary>
        public string TxtBColor
        {
            get { return txtBColor; }
            set
            {
                txtBColor = value;
                this.RaisePropertyChanged("TxtBColor");
            }
        }

        /// <summary>
        /// 协议名
        /// </summary>
        public string ProtocolName
        {
            get { return protocolName; }
            set
            {
                protocolName = value;
                this.RaisePropertyChanged("ProtocolName");
            }
        }

        /// <summary>
        /// 串口名
        /// </summary>
        public string ComPortName
        {
            get { return comPortName; }
            set
            {
                comPortName = value;
                this.RaisePropertyChanged("ComPortName");
            }
        }

        /// <summary>
        /// 波特
        /// </summary>
        public int Baudrate
        {
            get { return baudrate; }
            set
            {
                baudrate = value;
                this.RaisePropertyChanged("Baudrate");
            }
        }

        /// <summary>
        /// IP地址
        /// </summary>
        public string IPAddress
        {
            get { return iPAddress; }
            set
            {
                iPAddress = value;
                this.RaisePropertyChanged("IPAddress");
            }
        }

        /// <summary>
        /// 目标端口
        /// </summary>
        public int DestinationUdpPort
        {
            get { return destinationUdpPort; }
            set
            {
                destinationUdpPort = value;
                this.RaisePropertyChanged("DestinationUdpPort");
            }
        }

        /// <summary>
        /// 本地监听端口
        /// </summary>
        public int LocalListenUdpPort
        {
            get { return localListenUdpPort; }
            set
            {
                localListenUdpPort = value;
                this.RaisePropertyChanged("LocalListenUdpPort");
            }
        }

        /// <summary>
        /// 自动发现间隔
        /// </summary>
        public int SendInterval
        {
            get { return sendInterval; }
            set
            {
                sendInterval = value;
                this.RaisePropertyChanged("SendInterval");
            }
        }

        /// <summary>
        /// 传输类型
        /// </summary>
        public int ConnectType
        {
            get { return connectType; }
            set
            {
                connectType = value;
                this.RaisePropertyChanged("ConnectType");
            }
        }

        /// <summary>
        /// UDP模式
        /// </summary>
        public bool IsUdpMode
        {
            get { return isUdpMode; }
            set
            {
                isUdpMode = value;
                // The mode is refreshed before IsUdpMode is announced, so any listener on
                // IsUdpMode already sees the matching ConnectType, TransMode and panel
                // visibilities.
                this.RefreshModeVisibility();
                this.RaisePropertyChanged("IsUdpMode");
            }
        }

        /// <summary>
        /// 串口模式
        /// </summary>
        public bool IsSerialPortMode
        {
            get { return isSerialPortMode; }
            set
            {
                // Unlike IsUdpMode, this flag has no side effects. Changing it alone does not
                // switch ConnectType or TransMode.
                isSerialPortMode = value;
                this.RaisePropertyChanged("IsSerialPortMode");
            }
        }

        /// <summary>
        /// 诊断进度
        /// </summary>
        public int DiagProgress
        {
            get { return diagProgress; }
            set
            {
                diagProgress = value;
                this.RaisePropertyChanged("DiagProgress");
            }
        }

        /// <summary>
        /// 传输协议
        /// </summary>
        public TransmissionMode TransMode { get; set; }

        /// <summary>
        /// 选中的传感器
        /// </summary>
        public Sensor SelectedSensor { get; set; }

        /// <summary>
        /// 正常采集
        /// </summary>
        public GatherBase GatherBase { get; set; }

        /// <summary>
        /// 诊断采集
        /// </summary>
        public GatherBase DiagGather { get; set; }

        /// <summary>
        /// 诊断传感器集合
        /// </summary>
        public ObservableCollection<Sensor> DiagSensors { get; set; }

        /// <summary>
        /// 传感器集合
        /// </summary>
        public ObservableCollection<Sensor> Sensors { get; set; }

        /// <summary>
        /// 诊断消息集合
        /// </summary>
        public ObservableCollection<DiagnoseMessage> DiagnoseMessages { get; set; }

        /// <summary>
        /// 发送字符串
        /// </summary>
        public string SendStr
        {
            get { return sendStr; }
            set
            {
                sendStr = value;
                this.RaisePropertyChanged("SendStr");
            }
        }

        /// <summary>
        /// 链路名
        /// </summary>
        public string LinkName
        {
            get { return linkName; }
            set
            {
                linkName = value;
                this.RaisePropertyChanged("LinkName");
            }
        }

        /// <summary>
        /// UDP模式可见性
        /// </summary>
        public Visibility UdpModeVisible
        {
            get { return udpModeVisible; }
            set
            {
                udpModeVisible = value;
                this.RaisePropertyChanged("UdpModeVisible");
            }
        }

        /// <summary>
        /// 串口模式可见性
        /// </summary>
        public Visibility SerialPortModeVisible
        {
            get { return serialPortModeVisible; }
            set
            {
                serialPortModeVisible = value;
                this.RaisePropertyChanged("SerialPortModeVisible");
            }
        }

        /// <summary>
        /// 链路状态
        /// </summary>
        public string LinkState
        {
            get { return linkState; }
            set
            {
                linkState = value;
                this.RaisePropertyChanged("LinkState");
            }
        }

        /// <summary>
        /// 是否停止
        /// </summary>
        public bool IsStop
        {
            get { return isStop; }
            set
            {
                isStop = value;
                this.RaisePropertyChanged("IsStop");
            }
        }

        /// <summary>
        /// 发送计数
        /// </summary>
        public double SendCount
        {
            get { return sendCount; }
            set
            {
                sendCount = value;
                this.RaisePropertyChanged("SendCount");
            }
        }

        /// <summary>
        /// 接收计数
        /// </summary>
        public double ReceiveCount
        {
            get { return receiveCount; }
            set
            {
                receiveCount = value;
                this.RaisePropertyChanged("ReceiveCount");
            }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public Link()
        {
            // A new link starts in the View diagnostic state, with the diagnosis button and view
            // panel shown and the diagnosis panel hidden. This is the same layout RefreshDiagState
            // gives for LinkDiagState.View.
            this.DiagStateLabel = SensorLang.Instance.DiagingLabel;
            this.DiagState = LinkDiagState.View;
            this.DiagBtnVisibility = Visibility.Visible;
            this.ReturnLinkBtnVisibility = Visibility.Collapsed;
            this.ViewPanelVisibility = Visibility.Visible;
            this.DiagPanelVisibility = Visibility.Collapsed;
            this.DiagOkPicVisibility = Visibility.Collapsed;
            this.DiagingPicVisibility = Visibility.Visible;
            this.DiagResultVisibility = Visibility.Collapsed;
            this.DiagingLabelVisibility = Visibility.Visible;
            this.IsDiaged = false;
            this.HorBorderVisibility = Visibility.Collapsed;
            this.VerBorderVisibility = Visibility.Visible;
            this.SelectedImgVisibility = Visibility.Collapsed;
            this.TxtBColor = "#FF555555";
            this.DestinationUdpPort = 8001;
            this.LocalListenUdpPort = 9001;
            // The address below is the first IPv4 address of the local host. If the host has no
            // IPv4 address, First throws and the constructor fails.
            string HostName = Dns.GetHostName(); //得到主机名
            //从IP地址列表中取第一个IPv4类型的IP地址
            this.IPAddress = Dns.GetHostAddresses(HostName).Where(ip => ip.AddressFamily == AddressFamily.InterNetwork).First().ToString();
            // Setting IsUdpMode runs RefreshModeVisibility, which sets ConnectType to 0 and
            // TransMode to UDP for a new link.
            this.IsUdpMode = true;
            this.IsSerialPortMode = false;
            this.SendInterval = Configuration.Instance.SearchSensorInterval;
            // LinkDiag looks up its protocol factory by comparing this name with each factory's
            // protocol Name, so the value must match one exactly.
            this.ProtocolName = "TC200";
            this.UdpModeVisible = Visibility.Visible;
            this.SerialPortModeVisible = Visibility.Collapsed;
            this.DiagSensors = new ObservableCollection<Module.Sensor.Models.Sensor>();
            this.Sensors = new ObservableCollection<Module.Sensor.Models.Sensor>();
            this.DiagnoseMessages = new ObservableCollection<DiagnoseMessage>();
            // SelectedSensor starts as an empty Sensor rather than null, so bindings to its
            // members have an object to read.
            this.SelectedSensor = new Module.Sensor.Models.Sensor();
            this.SendStr = "";
            // LinkName is recomputed only when Sensors changes or RefreshName is called. Until
            // then it keeps whatever was last assigned, which is null for a new link.
            this.Sensors.CollectionChanged += (sender, args) => { this.LinkName = this.GetLinkName(); };
        }

        /// <summary>
        /// 得到传输协议
        /// </summary>
        /// <returns></returns>
        public TransmissionMode GetTransmissionMode()
        {
            // ConnectType 0 means UDP, and any other value means Serial. Setting IsUdpMode also
            // normalizes ConnectType through RefreshModeVisibility. For example, ConnectType 5
            // returns Serial and leaves ConnectType at 1. TCP is never returned.
            TransmissionMode type = TransmissionMode.UDP;
            if (this.ConnectType == 0)
            {
                type = TransmissionMode.UDP;
                this.IsUdpMode = true;
                this.IsSerialPortMode = false;
            }
            else
            {
                type = TransmissionMode.Serial;
                this.IsUdpMode = false;
                this.IsSerialPortMode = true;
            }
            return type;
        }

        /// <summary>
        /// 刷新模式可见性
        /// </summary>
        public void RefreshModeVisibility()
        {
            // This keeps ConnectType, TransMode and the two mode panels consistent with IsUdpMode:
            // UDP maps to 0 and Serial to 1, and only the matching settings panel is visible.
            if (IsUdpMode)
            {
                this.ConnectType = 0;
                this.TransMode = TransmissionMode.UDP;
                this.UdpModeVisible = Visibility.Visible;
                this.SerialPortModeVisible = Visibility.Collapsed;
            }
            else
            {
                this.ConnectType = 1;
                this.TransMode = TransmissionMode.Serial;
                this.SerialPortModeVisible = Visibility.Visible;
                this.UdpModeVisible = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 根据诊断状态刷新链路
        /// </summary>
        public void RefreshDiagState()
        {
            // DiagState is a plain auto-property with no change notification, so callers set it
            // first and then call this method to update the bound panels.
            switch (DiagState)
            {
                // Returning to View only swaps the panels and buttons. The OK and in-progress
                // icons keep their last values.
                case LinkDiagState.View:
                    this.DiagStateLabel = SensorLang.Instance.DiagingLabel;
                    this.DiagBtnVisibility = Visibility.Visible;
                    this.ReturnLinkBtnVisibility = Visibility.Collapsed;
                    this.ViewPanelVisibility = Visibility.Visible;
                    this.DiagPanelVisibility = Visibility.Collapsed;
                    break;
                case LinkDiagState.Diag:
                    this.DiagStateLabel = SensorLang.Instance.DiagingLabel;
                    this.DiagBtnVisibility = Visibility.Collapsed;
                    this.ReturnLinkBtnVisibility = Visibility.Collapsed;
                    this.ViewPanelVisibility = Visibility.Collapsed;
                    this.DiagPanelVisibility = Visibility.Visible;
                    this.DiagOkPicVisibility = Visibility.Collapsed;
                    this.DiagingPicVisibility = Visibility.Visible;
                    this.DiagResultVisibility = Visibility.Collapsed;
                    this.DiagingLabelVisibility = Visibility.Visible;
                    break;
                // Finish shows the result area and the return button, and hides the in-progress
                // icon and label.
                case LinkDiagState.Finish:
                    this.DiagStateLabel = SensorLang.Instance.DiagedLabel;
                    this.DiagBtnVisibility = Visibility.Collapsed;
                    this.ReturnLinkBtnVisibility = Visibility.Visible;
                    this.ViewPanelVisibility = Visibility.Collapsed;
                    this.DiagPanelVisibility = Visibility.Visible;
                    this.DiagOkPicVisibility = Visibility.Visible;
                    this.DiagingPicVisibility = Visibility.Collapsed;
                    this.DiagResultVisibility = Visibility.Visible;
                    this.DiagingLabelVisibility = Visibility.Collapsed;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 接收计数加1
        /// </summary>
        public void ReceiveAdd()
        {
            // If the setter throws, for example from a PropertyChanged handler, the counter is
            // reset to 0 rather than the error spreading to the caller. SendAdd follows the same
            // pattern.
            try
            {
                this.ReceiveCount += 1;
            }
            catch
            {
                this.ReceiveCount = 0;
            }
        }

        /// <summary>
        /// 发送计数加1
        /// </summary>
        public void SendAdd()
        {
            try
            {
                this.SendCount += 1;
            }
            catch
            {
                this.SendCount = 0;
            }
        }

        /// <summary>
        /// 刷新链路名
        /// </summary>
        public void RefreshName()
        {
            this.LinkName = this.GetLinkName();
        }

        /// <summary>
        /// 得到链路名
        /// </summary>
        /// <returns></returns>
        public string GetLinkName()
        {
            string name = "";
            // For UDP with ports 8001 and 9001 and three sensors, the name is "8001:9001(3)". For
            // serial it has the form port name:baud rate(count). Any other TransMode gives "".
            switch (TransMode)
            {
                case TransmissionMode.UDP:
                    name = string.Format("{0}:{1}({2})", DestinationUdpPort, LocalListenUdpPort, Sensors.Count);
                    break;
                case TransmissionMode.Serial:
                    name = string.Format("{0}:{1}({2})", ComPortName, Baudrate, Sensors.Count);
                    break;
                // TCP is formatted from the UDP port fields, the same way as the UDP case.
                case TransmissionMode.TCP:
                    name = string.Format("{0}:{1}({2})", DestinationUdpPort, LocalListenUdpPort, Sensors.Count);
                    break;
                default:
                    break;
            }
            return name;
        }

        /// <summary>
        /// 诊断时的采集Tick事件
        /// </summary>
        public void Gather_Tick(object sender, TickEventArgs e)
        {
            // Once a run has finished, any further tick detaches the controller, clears the
            // targets and stops the diagnostic gatherer. IsDiaged is not reset by LinkDiag, so its
            // value when a run starts decides how that run's first tick is handled.
            if (IsDiaged)
            {
                if (this.DiagGather != null)
                {
                    this.DiagGather.Controller = null;
                    this.DiagGather.Targets.Clear();
                    this.DiagGather.Stop();
                }
            }
            else
            {
                // Two reports count as the same sensor when their controller addresses match. If
                // the protocol implements ILineNumber, the line numbers must match as well.
                Func<ITarget, bool> isSame = null;
                if (this.DiagGather.Protocol is ILineNumber)
                {
                    isSame = t => t.ControllerAddress == e.Target.ControllerAddress && t.LineNumber == e.Target.LineNumber;
                }
                else
                {
                    isSame = t => t.ControllerAddress == e.Target.ControllerAddress;
                }
                // The cast relies on LinkDiag adding only Sensor copies as targets. The protocol
                // message is applied to that copy before its StateId is read.
                Sensor sensor = (Sensor)e.Target;
                InfUtility.SetProperties(e.ProtocolMessage, sensor);
                // A timed-out sensor gets the timeout state name, a fixed orange background and a
                // visible diagnosis button.
                if (sensor.StateId == SensorState.Timeout)
                {
                    sensor.SensorState = SensorMediator.Instance.BasicSensorStates[SensorState.Timeout].StateName;
                    sensor.BackgroundColor = "#F66E00";
                    sensor.DiagBtnVisibility = Visibility.Visible;
                }
                else
                {
                    // Any state other than timeout is shown as Normal, using the normal state's
                    // name and colour, and its diagnosis button is hidden.
                    sensor.SensorState = SensorMediator.Instance.BasicSensorStates[SensorState.Normal].StateName;
                    sensor.BackgroundColor = SensorMediator.Instance.BasicSensorStates[SensorState.Normal].Color;
                    sensor.DiagBtnVisibility = Visibility.Collapsed;
                }
                this.CurrentSensor = sensor;
                try
                {
                    // A sensor that is already listed is not added again, so repeated reports do
                    // not raise the progress. The add runs through the application dispatcher, the
                    // thread on which a collection bound to WPF controls has to be changed. Any
                    // exception here is ignored, and the progress check below still runs.
                    if (!this.DiagSensors.Any(s => isSame(s)))
                    {
                        System.Windows.Application.Current.Dispatcher.Invoke(new Action<Sensor>(this.DiagSensors.Add), sensor);
                    }
                }
                catch
                {
                }
                // Progress counts distinct sensors reported. With three sensors reporting A, B, A,
                // C, progress goes 1, 2, 2, 3, and the run finishes on C.
                this.DiagProgress = this.DiagSensors.Count;
                if (this.DiagProgress >= this.Sensors.Count)
                {
                    // Timeouts are counted among the sensors that reported, and every other
                    // configured sensor counts as normal. With three sensors and one timeout, the
                    // result is 1 timeout and 2 normal.
                    this.DiagTimeoutCount = this.DiagSensors.Where(v => v.StateId == SensorState.Timeout).Count();
                    this.DiagNormalCount = this.Sensors.Count - this.DiagTimeoutCount;
                    // The diagnostic gatherer is stopped before the normal gatherer is restarted.
                    // The state is set to Finish before RefreshDiagState because that method only
                    // reads DiagState. Setting IsDiaged sends any later tick to the stop branch
                    // above.
                    this.DiagGather.Controller = null;
                    this.DiagGather.Targets.Clear();
                    this.DiagGather.Stop();
                    if (this.GatherBase != null)
                        this.GatherBase.Run();
                    this.DiagState = LinkDiagState.Finish;
                    this.IsDiaged = true;
                    this.RefreshDiagState();
                }
            }
        }

        /// <summary>
        /// 链路诊断
        /// </summary>
        public void LinkDiag()
        {
            // Earlier results and progress are cleared, and the normal gatherer is stopped, so
            // that only the diagnostic gatherer uses the link during the run.
            this.DiagSensors.Clear();
            this.DiagProgress = 0;
            if (this.GatherBase != null)
            {
                this.GatherBase.Stop();
            }
            // A protocol is created from each factory only to compare its name with ProtocolName.
            // If no factory matches, First throws and no run starts. The gatherer then gets its
            // own protocol instance from a second CreateProtocol call.
            Factory factory = Factory.GetFactories().First(f => f.CreateProtocol().Name.Equals(this.ProtocolName));
            GatherBase gather = factory.CreateGather();
            gather.Protocol = factory.CreateProtocol();
            // DiagGather is assigned before the Tick handler is attached and before the run
            // starts, because Gather_Tick reads DiagGather.Protocol and stops DiagGather.
            this.DiagGather = gather;
            gather.Transmitter = GatherHelper.CreateTransmitter(this);
            gather.SendInterval = this.SendInterval;
            DiagGather.Tick += new EventHandler<TickEventArgs>(this.Gather_Tick);
            // Targets are copies, so the states written during diagnosis go to DiagSensors and
            // leave the items in Sensors unchanged.
            foreach (Sensor sensor in Sensors)
            {
                Sensor copy = new Sensor();
                InfUtility.SetProperties(sensor, copy);
                DiagGather.Targets.Add(copy);
            }
            gather.Run();
        }
    }
}
