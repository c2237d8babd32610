/*
 * Runs the sensor management screen: a sensor list filtered by link, multi-select for enabling,
 * disabling and deleting, editing of one sensor, and a one-key hardware setup. ExistSensors is a
 * separate collection refilled by ReloadSensors from either all sensors (link id 0) or one link's
 * sensors; currentSelectedLinkId remembers which, and LinkFilter, DeleteSensors and the add window
 * reload through it. Selection lives on each sensor's IsManageChecked flag, while edits go into
 * EditSensorInfo and reach CurrentSensorInfo only in SaveEditSensor, which then saves through the
 * repository. Most actions return quietly when CanUseable is false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using Module.Sensor.Models;
using Microsoft.Practices.Prism.Commands;
using Module.Sensor.Views;
using Module.Sensor.Helpers;
using System.Windows.Controls;
using System.Windows;
using Infrastructure.Views;
using Infrastructure;

namespace Module.Sensor.ViewModels
{
    using Sensor = Module.Sensor.Models.Sensor;

    /// <summary>
    /// 设备管理界面视图模型类
    /// </summary>
    public class SensorManageViewModel : SensorViewModelBase
    {
        /// <summary>
        /// 选中链路的序号
        /// </summary>
        private int currentSelectedLinkId;
        /// <summary>
        /// 全部设备图标框可见性
        /// </summary>
        private Visibility totalSelectedImgVisibility;
        /// <summary>
        /// 全部设备文本块背景色
        /// </summary>
        private string totalTxtBColor;
        /// <summary>
        /// 编辑按钮可见性
        /// </summary>
        private Visibility editBtnVisibility;
        /// <summary>
        /// 取消按钮可见性
        /// </summary>
        private Visibility cancelBtnVisibility;
        /// <summary>
        /// 当前选中设备的信息
        /// </summary>
        private Sensor currentSensorInfo;
        /// <summary>
        /// 修改的设备信息
        /// </summary>
        private Sensor editSensorInfo;
        /// <summary>
        /// 设备信息是否编辑
        /// </summary>
        private bool isSensorEdit;
        /// <summary>
        /// 修改设备采用的当前模式
        /// </summary>
        private bool isSelectAll;
        /// <summary>
        /// 设备数量
        /// </summary>
        private int allSensorCount;
        #region 属性
        /// <summary>
        /// 全部设备图标框可见性
        /// </summary>
        public Visibility TotalSelectedImgVisibility
        {
            get
            {
                return totalSelectedImgVisibility;
            }
            set
            {
                totalSelectedImgVisibility = value;
                RaisePropertyChanged("TotalSelectedImgVisibility");
            }
        }
        /// <summary>
        /// 全部设备文本块背景色
        /// </summary>
        public string TotalTxtBColor
        {
            get
            {
                return totalTxtBColor;
            }
            set
            {
                totalTxtBColor = value;
                RaisePropertyChanged("TotalTxtBColor");
            }
        }
        public Visibility EditBtnVisibility
        {
            get
            {
                return editBtnVisibility;
            }
            set
            {
                editBtnVisibility = value;
                RaisePropertyChanged("EditBtnVisibility");
            }
        }

        public Visibility CancelBtnVisibility
        {
            get
            {
                return cancelBtnVisibility;
            }
            set
            {
                cancelBtnVisibility = value;
                RaisePropertyChanged("CancelBtnVisibility");
            }
        }

        /// <summary>
        /// 当前选中设备的信息
        /// </summary>
        public Sensor CurrentSensorInfo
        {
            get
            {
                return currentSensorInfo;
            }
            set
            {
                currentSensorInfo = value;
                RaisePropertyChanged("CurrentSensorInfo");
            }
        }
        /// <summary>
        /// 修改的设备信息
        /// </summary>
        public Sensor EditSensorInfo
        {
            get
            {
                return editSensorInfo;
            }
            set
            {
                editSensorInfo = value;
                RaisePropertyChanged("EditSensorInfo");
            }
        }

        /// <summary>
        /// 设备信息是否编辑
        /// </summary>
        public bool IsSensorEdit
        {
            get
            {
                return isSensorEdit;
            }
            set
            {
                isSensorEdit = value;
                RaisePropertyChanged("IsSensorEdit");
            }
        }

        /// <summary>
        /// 修改设备采用的当前模式
        /// </summary>
        public bool IsSelectAll
        {
            get
            {
                return isSelectAll;
            }
            set
            {
                isSelectAll = value;
                RaisePropertyChanged("IsSelectAll");
            }
        }
        /// <summary>
        /// 设备数量
        /// </summary>
        public int AllSensorCount
        {
            get
            {
                return allSensorCount;
            }
            set
            {
                allSensorCount = value;
                RaisePropertyChanged("AllSensorCount");
            }
        }
        /// <summary>
        /// 链路集合
        /// </summary>
        public ObservableCollection<Link> Links { get; set; }
        /// <summary>
        /// 设备列表
        /// </summary>
        public ObservableCollection<Sensor> ExistSensors { get; set; }
        /// <summary>
        /// 设备列表
        /// </summary>
        public ObservableCollection<Area> Areas { get; set; }
        #endregion

        #region 命令
        /// <summary>
        /// 链路选择命令
        /// </summary>
        public DelegateCommand<object> LinkFilterCommand { get; set; }

        /// <summary>
        /// The string parameter picks the action: "Enable" turns the checked sensors on, any other
        /// value stops them.
        /// </summary>
        public DelegateCommand<string> SensorStopCommand { get; set; }

        /// <summary>
        /// Receives the header check box state; true checks and false unchecks every sensor in the
        /// current, filtered list.
        /// </summary>
        public DelegateCommand<bool?> CheckAllCommand { get; set; }
        #endregion
        /// <summary>
        /// 构造函数
        /// </summary>
        public SensorManageViewModel()
        {
            // Starts with the all-sensors entry highlighted, the screen in view mode and an empty
            // edit buffer.
            TotalSelectedImgVisibility = System.Windows.Visibility.Visible;
            TotalTxtBColor = "#FFFFFFFF";
            EditBtnVisibility = System.Windows.Visibility.Visible;
            CancelBtnVisibility = System.Windows.Visibility.Collapsed;
            EditSensorInfo = new Sensor();
            LinkFilterCommand = new DelegateCommand<object>(LinkFilter);
            SensorStopCommand = new DelegateCommand<string>(SensorStop);
            CheckAllCommand = new DelegateCommand<bool?>(CheckAll);
            Links = SensorMediator.Instance.Links;
            Areas = SensorMediator.Instance.Areas;
            AllSensorCount = SensorMediator.Instance.AllSensors.Count;
            // Keeps AllSensorCount in step with AllSensors as sensors are added or removed, while
            // ExistSensors below is filled once here and afterwards changes only through
            // ReloadSensors.
            SensorMediator.Instance.AllSensors.CollectionChanged +=
                (o, e) =>
                {
                    AllSensorCount = SensorMediator.Instance.AllSensors.Count;
                };
            ExistSensors = new ObservableCollection<Sensor>();
            foreach (Sensor s in SensorMediator.Instance.AllSensors)
            {
                ExistSensors.Add(s);
            }
        }

        #region 方法
        public void InitDGListHeader(DataGrid dg)
        {
            if (dg == null)
                return;
            // Needs a grid with at least twelve columns; column 0 keeps its header and columns 1
            // to 11 get labels from LangConfig.
            dg.Columns[1].Header = LangConfig.EqupNoLabel;
            dg.Columns[2].Header = LangConfig.EqupPositionLabel;
            dg.Columns[3].Header = LangConfig.AreaNameLabel;
            dg.Columns[4].Header = LangConfig.MonitorObjLabel;
            dg.Columns[5].Header = LangConfig.GasUnitLabel;
            dg.Columns[6].Header = LangConfig.SensorStateLabel;
            dg.Columns[7].Header = LangConfig.ProtocolNameLabel;
            dg.Columns[8].Header = LangConfig.ControllerAddressLabel;
            dg.Columns[9].Header = LangConfig.LineNumberLabel;
            dg.Columns[10].Header = LangConfig.SensorAddressLabel;
            dg.Columns[11].Header = LangConfig.UseStateLabel;
        }

        /// <summary>
        /// 初始化设备列表界面
        /// </summary>
        public void InitListSensors()
        {
            // Id 0 selects the whole sensor list, so this shows every sensor and clears any link
            // filter.
            currentSelectedLinkId = 0;
            ReloadSensors(currentSelectedLinkId);
        }

        /// <summary>
        /// 重新加载链路下设备
        /// </summary>
        /// <param name="LinkId">链路标号</param>
        private void ReloadSensors(int LinkId)
        {
            // Clears and refills instead of replacing ExistSensors, so anything bound to the
            // collection sees the change. An id with no matching link leaves the list empty. The
            // sensors are the mediator's own objects, so changes to them show in every list.
            ExistSensors.Clear();
            ObservableCollection<Sensor> sensors = new ObservableCollection<Sensor>();
            if (LinkId == 0)
            {
                sensors = SensorMediator.Instance.AllSensors;
            }
            else
            {
                Link link = SensorMediator.Instance.Links.FirstOrDefault(v => v.LinkId == LinkId);
                if (link != null)
                {
                    sensors = link.Sensors;
                }
            }
            foreach (Sensor s in sensors)
            {
                ExistSensors.Add(s);
            }
        }
        /// <summary>
        /// 编辑设备
        /// </summary>
        public void EditCurrentSensor()
        {
            if (!CanUseable)
                return;
            // Edit mode only sets IsSensorEdit and swaps which of the edit and cancel buttons is
            // shown; nothing is copied or saved here.
            IsSensorEdit = true;
            EditBtnVisibility = System.Windows.Visibility.Collapsed;
            CancelBtnVisibility = System.Windows.Visibility.Visible;
        }
        
        /// <summary>
        /// 取消编辑
        /// </summary>
        public void CancelEditCurrentSensor()
        {
            
            if (!CanUseable)
                return;
            // EditSensorInfo is left untouched, so values typed before cancelling remain until
            // ResetEditSensor or a save.
            IsSensorEdit = false;
            EditBtnVisibility = System.Windows.Visibility.Visible;
            CancelBtnVisibility = System.Windows.Visibility.Collapsed;
            
        }
        /// <summary>
        /// 重置修改
        /// </summary>
        public void ResetEditSensor()
        {
            if (!CanUseable)
                return;
            if (CurrentSensorInfo != null)
            {
                InfUtility.SetProperties(CurrentSensorInfo, EditSensorInfo);
            }
        }
        /// <summary>
        /// 保存修改执行方法
        /// </summary>
        public void SaveEditSensor()
        {
            if (!CanUseable)
                return;
            if (CurrentSensorInfo == null)
                return;
            // A processing notice is shown modeless and closed after the repository call, so it
            // stays up while the sensor is saved.
            MessageBoxWindow msgWin = new MessageBoxWindow(
                new Infrastructure.ViewModels.MessageBoxViewModel
                {
                    ParentWindow = CurrentWindow,
                    MessageBoxText = InfLang.ProcessingLabel,
                });
            msgWin.Show();
            // An empty edited area keeps the current one. The sensor is removed from the old area
            // before being added to the new one, so it never sits in two areas.
            if (CurrentSensorInfo.Area != null && EditSensorInfo.Area != null && CurrentSensorInfo.Area.AreaId != EditSensorInfo.Area.AreaId)
            {
                // 将之前所属的区域的删除
                CurrentSensorInfo.Area.Sensors.Remove(CurrentSensorInfo);
            }
            if (EditSensorInfo.Area != null && (CurrentSensorInfo.Area == null || CurrentSensorInfo.Area.AreaId != EditSensorInfo.Area.AreaId))
            {
                // 添加当前区域; a stopped sensor keeps out of its area's list until it is enabled.
                if (!CurrentSensorInfo.IsStop) EditSensorInfo.Area.Sensors.Add(CurrentSensorInfo);
                CurrentSensorInfo.Area = EditSensorInfo.Area;
            }
            // The remaining fields are copied one by one; a field not listed here is not taken
            // from the edit buffer. RefreshSensorName runs after them, so the name is built from
            // the new values.
            CurrentSensorInfo.GasUnit = EditSensorInfo.GasUnit;
            CurrentSensorInfo.SensorNo = EditSensorInfo.SensorNo;
            CurrentSensorInfo.Position = EditSensorInfo.Position;
            CurrentSensorInfo.ControllerAddress = EditSensorInfo.ControllerAddress;
            CurrentSensorInfo.LineNumber = EditSensorInfo.LineNumber;
            CurrentSensorInfo.GasName = EditSensorInfo.GasName;
            CurrentSensorInfo.WarnLow = EditSensorInfo.WarnLow;
            CurrentSensorInfo.WarnHigh = EditSensorInfo.WarnHigh;
            CurrentSensorInfo.RangeHigh = EditSensorInfo.RangeHigh;
            CurrentSensorInfo.RangeLow = EditSensorInfo.RangeLow;
            CurrentSensorInfo.RefreshSensorName();
            SensorMediator.Instance.Repository.ModifySensor(CurrentSensorInfo);
            msgWin.Close();
            ShowPrompt("修改设备信息成功！");

        }

        private void CheckAll(bool? isAll)
        {
            // isAll must carry a value. Only sensors in ExistSensors, the filtered list, are
            // changed; hidden sensors keep their flags.
            if (isAll.Value)
            {
                foreach (Sensor s in ExistSensors)
                {
                    s.IsManageChecked = true;
                }
            }
            else
            {
                foreach (Sensor s in ExistSensors)
                {
                    s.IsManageChecked = false;
                }
            }
        }
        public void LinkFilter(object oId)
        {
            int LinkId = Convert.ToInt32(oId);
            // Choosing the link already shown does nothing and keeps the checked sensors.
            if (currentSelectedLinkId == LinkId)
            {
                return;
            }
            IsSelectAll = false;
            // Every sensor in AllSensors is unchecked, including those the new filter hides, so no
            // hidden selection carries into stop or delete.
            foreach (Sensor sensor in SensorMediator.Instance.AllSensors)
            {
                sensor.IsManageChecked = false;
            }
            if (LinkId == 0)
            {
                TotalSelectedImgVisibility = System.Windows.Visibility.Visible;
                TotalTxtBColor = "#FFFFFFFF";
                // InitListSensors sets currentSelectedLinkId back to 0 and reloads all sensors;
                // every link entry is then shown unselected.
                InitListSensors();
                foreach (Link link in Links)
                {
                    link.TxtBColor = "#FF555555";
                    link.SelectedImgVisibility = System.Windows.Visibility.Collapsed;
                }
            }
            else
            {
                // The id is stored before the lookup; when no link has it, only the all entry is
                // dimmed and the list is not reloaded.
                currentSelectedLinkId = LinkId;
                TotalSelectedImgVisibility = System.Windows.Visibility.Collapsed;
                TotalTxtBColor = "#FF555555";
                Link link = SensorMediator.Instance.Links.FirstOrDefault(v => v.LinkId == LinkId);
                if (link != null)
                {
                    ReloadSensors(currentSelectedLinkId);
                    foreach (Link l in Links)
                    {
                        l.TxtBColor = "#FF555555";
                        l.SelectedImgVisibility = System.Windows.Visibility.Collapsed;
                    }
                    // All link entries are reset first so exactly one link, the chosen one, ends
                    // up highlighted.
                    link.TxtBColor = "#FFFFFFFF";
                    link.SelectedImgVisibility = System.Windows.Visibility.Visible;
                }
            }
        }

        public void SensorStop(string type)
        {
            if (!CanUseable)
                return;
            int selectCount = 0;
            // Counts over AllSensors rather than ExistSensors; since LinkFilter unchecks
            // everything on each filter change, the checked sensors are those ticked since then.
            foreach (Sensor sensor in SensorMediator.Instance.AllSensors)
            {
                if (sensor.IsManageChecked)
                {
                    selectCount++;
                }
            }
            if (selectCount == 0)
            {
                ShowPrompt(LangConfig.SelectSensorLabel);
                return;
            }
            // Any type other than "Enable" disables. Each sensor is also added to or removed from
            // its area's list, when it has an area. Saving runs on background tasks, which are
            // waited for at the end so that a failed save is not lost silently.
            var saves = new List<System.Threading.Tasks.Task>();
            if (type.Equals("Enable"))
            {
                for (int i = 0; i < SensorMediator.Instance.AllSensors.Count; i++)
                {
                    // The loop indexes AllSensors; each task captures the sensor variable declared
                    // in the loop body, so every task saves its own sensor and not the last one.
                    Sensor sensor = SensorMediator.Instance.AllSensors[i];
                    if (sensor.IsManageChecked)
                    {
                        sensor.IsManageChecked = false;
                        sensor.IsStop = false;
                        sensor.RefreshStopColor();
                        SensorMediator.Instance.SensorStateShowingSensorsAddSwitch(sensor);
                        // The Contains check keeps a sensor that is already listed from being
                        // added to its area a second time.
                        if (sensor.Area != null && !sensor.Area.Sensors.Contains(sensor))
                            sensor.Area.Sensors.Add(sensor);
                        saves.Add(System.Threading.Tasks.Task.Factory.StartNew(() =>
                        {
                            SensorMediator.Instance.Repository.ModifySensor(sensor);
                        }));
                    }
                }
            }
            else
            {
                for (int i = 0; i < SensorMediator.Instance.AllSensors.Count; i++)
                {
                    Sensor sensor = SensorMediator.Instance.AllSensors[i];
                    if (sensor.IsManageChecked)
                    {
                        sensor.IsManageChecked = false;
                        sensor.IsStop = true;
                        sensor.RefreshStopColor();
                        SensorMediator.Instance.SensorStateShowingSensorsRemove(sensor);
                        if (sensor.Area != null)
                            sensor.Area.Sensors.Remove(sensor);
                        saves.Add(System.Threading.Tasks.Task.Factory.StartNew(() =>
                        {
                            SensorMediator.Instance.Repository.ModifySensor(sensor);
                        }));
                    }
                }
            }
            // Rethrows any save failure as an AggregateException after all tasks finish, and
            // blocks the screen until then.
            System.Threading.Tasks.Task.WaitAll(saves.ToArray());
        }
        /// <summary>
        /// 删除设备执行方法
        /// </summary>
        public void DeleteSensors()
        {
            if (!CanUseable)
                return;
            int selectCount = 0;
            // As in SensorStop, checked sensors are counted over all sensors, and no confirmation
            // is asked when none is checked.
            foreach (Sensor sensor in SensorMediator.Instance.AllSensors)
            {
                if (sensor.IsManageChecked)
                {
                    selectCount++;
                }
            }
            if (selectCount == 0)
            {
                ShowPrompt(LangConfig.SelectSensorLabel);
                return;
            }
            MessageBoxWindow msgBox = new MessageBoxWindow(
                new Infrastructure.ViewModels.MessageBoxViewModel
                {
                    ParentWindow = CurrentWindow,
                    MessageBoxText = LangConfig.ConfirmDelSensorLabel,
                    MsgBoxBtnType=InfMessageBoxButton.YesNO,
                });
            msgBox.ShowDialog();
            // Sensors are removed only on Yes; any other result leaves everything as it was.
            if (msgBox.Result == InfMessageBoxResult.Yes)
            {
                MessageBoxWindow msgWin = new MessageBoxWindow(
                    new Infrastructure.ViewModels.MessageBoxViewModel
                    {
                        ParentWindow = CurrentWindow,
                        MessageBoxText = InfLang.ProcessingLabel,
                    });
                msgWin.Show();
                // i only moves past sensors that are kept: the loop relies on RemoveSensor taking
                // the sensor out of AllSensors, which shifts the next one into slot i. For flags
                // [true, false, true] it removes at 0, steps past the kept sensor, then removes at
                // 1.
                for (int i = 0; i < SensorMediator.Instance.AllSensors.Count; )
                {
                    Sensor sensor = SensorMediator.Instance.AllSensors[i];
                    if (sensor.IsManageChecked)
                    {
                        SensorMediator.Instance.RemoveSensor(sensor);
                    }
                    else
                        i++;
                }
                // IsSelectAll is cleared since the checked sensors are gone.
                IsSelectAll = false;
                msgWin.Close();
                // If the selected link is no longer in Links, the filter falls back to all
                // sensors; either way the list is reloaded so deleted sensors leave ExistSensors.
                if (currentSelectedLinkId != 0)
                {
                    // 当前选中的链路下无设备，链路相关链路选择全部
                    if (SensorMediator.Instance.Links.FirstOrDefault(v => v.LinkId == currentSelectedLinkId) == null)
                    {
                        TotalSelectedImgVisibility = System.Windows.Visibility.Visible;
                        TotalTxtBColor = "#FFFFFFFF";
                        currentSelectedLinkId = 0;
                    }
                    ReloadSensors(currentSelectedLinkId);
                }
                else
                    ReloadSensors(currentSelectedLinkId);
            }
        }
        /// <summary>
        /// 开始扫描
        /// </summary>
        public void OneKeyInit()
        {
            if (!CanUseable)
                return;
            MessageBoxWindow confirmWin = new MessageBoxWindow(
                new Infrastructure.ViewModels.MessageBoxViewModel
                {
                    ParentWindow = CurrentWindow,
                    MessageBoxText = LangConfig.HardWareInitLabel,
                    MsgBoxBtnType=InfMessageBoxButton.YesNO,
                });
            confirmWin.ShowDialog();
            if (confirmWin.Result == InfMessageBoxResult.Yes)
            {
            // After the modal confirmation, a modeless processing notice stays open through the
            // whole hardware setup and closes just before the add-sensor window opens.
            MessageBoxWindow msgWin = new MessageBoxWindow(
                new Infrastructure.ViewModels.MessageBoxViewModel
                {
                    ParentWindow = CurrentWindow,
                    MessageBoxText = InfLang.ProcessingLabel,
                });
            msgWin.Show();
            // 先搜索串口服务器
            DSCIHelper.SerialServerSearch();
            // 查询串口服务器的端口设置信息
            for (int i = 0; i < SensorMediator.Instance.SerialServers.Count; i++)
            {
                // Servers are read from the mediator after the search; null entries are skipped.
                SerialServer serialServer = SensorMediator.Instance.SerialServers[i];
                if (serialServer != null)
                {
                    for (int j = 0; j < serialServer.PortCount;j++ )
                    {
                        Link link = new Link();
                        SerialServerPort port = serialServer.SerialServerPorts[j];
                        // Each port gets the same fixed timeout, baud, mode and flow-control codes
                        // before its UDP target is set.
                        port.ForceTimeout = 200;
                        port.IOBaud = 10;
                        port.IOMode = 3;
                        port.IOFlowctrl = 0;
                        port.UDP_Info.UDP_Items[0].IPAddress = "192.168.127.58";
                        // For server No and port j the destination UDP port is 8001 + (No-1)*100 +
                        // j and the local one 9001 + (No-1)*100 + j; No 2 and j 3 give 8104 and
                        // 9104. Ports of different servers stay apart while PortCount is at most
                        // 100.
                        port.UDP_Info.UDP_Items[0].DestinatioLink = (ushort)(8001 + (serialServer.No - 1) * 100 + j);
                        port.UDP_Info.LocalUDPPort = (ushort)(9001 + (serialServer.No - 1) * 100 + j);
                        // The new Link copies the server's address and the two UDP ports just set
                        // on the port.
                        link.IPAddress = serialServer.IPAddress;
                        link.DestinationUdpPort = (int)port.UDP_Info.UDP_Items[0].DestinatioLink;
                        link.LocalListenUdpPort = port.UDP_Info.LocalUDPPort;
                        // 如果有相同设置的链路则不添加
                        if (!LinkHelper.IsExistSameLink(link))
                        {
                            // The gather object is created only after the link is added to the
                            // mediator, and not at all for a link that repeats an existing one.
                            SensorMediator.Instance.AddLink(link);
                            link.GatherBase = GatherHelper.CreateGather(link);
                        }
                    }
                    // Settings are written once per server after all its ports are filled in; a
                    // prompt appears only when SerialServerSet returns true.
                    if (DSCIHelper.SerialServerSet(serialServer, true))
                    {
                        ShowPrompt(LangConfig.SetOkLabel);
                    }
                }
            }
            NetworkCardHelper.NetworkCardSearch();
            // Only the first network card found gets the fixed addresses; with no card this step
            // is skipped.
            NetworkCard card = SensorMediator.Instance.NetworkCards.FirstOrDefault();
            if (card != null)
            {
                card.IPAddress = "192.168.127.58";
                card.IPSubnet = "255.255.255.0";
                card.DefaultIPGateway = "192.168.127.1";
                card.FirstDNS = "0.0.0.0";
                card.SecondDNS = "0.0.0.0";
                NetworkCardHelper.NetworkCardSet(card);
            }
            msgWin.Close();
            // Setup always ends by opening the add-sensor window, whatever the server and card
            // steps returned.
            OpenSensorAddWindow();
            }
        }
        /// <summary>
        /// 打开设备添加窗口
        /// </summary>
        public void OpenSensorAddWindow()
        {
            if (!CanUseable)
                return;
            // ShowDialog blocks until the window closes; its WindowClosed handler shows the
            // sender's text as a prompt and reloads the list with the current filter so added
            // sensors appear.
            SensorAddWindow win = new SensorAddWindow();
            win.WindowClosed +=
                (s, e) =>
                {
                    ShowPrompt(s.ToString());
                    ReloadSensors(currentSelectedLinkId);
                };
            win.ShowDialog();
        }
        #endregion
    }
}
