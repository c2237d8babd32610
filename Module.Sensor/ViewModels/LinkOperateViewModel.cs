/*
 * Lets a user create or edit a sensor communication link through a bound form. The constructor
 * fills the port, baud-rate and protocol choices and starts with a blank Link. CheckData writes
 * per-property messages into an ErrorsContainer, and the string indexer reads them back.
 * SaveLinkInfo either copies the form onto the matching link already held by SensorMediator,
 * restarting any gather bound to it, or registers a new link with a fresh gather. ResetLinkInfo
 * restores the form from the stored link or from defaults. CurrentLink is only a working copy; the
 * mediator's Links collection holds the stored objects.
 */
using Gather;
using Infrastructure;
using Infrastructure.Models;
using Infrastructure.Views;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Module.Sensor.Helpers;
using Module.Sensor.Models;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Linq;
using System.Net.NetworkInformation;
using System.Windows;
using Configuration = Module.Sensor.Models.Configuration;

namespace Module.Sensor.ViewModels
{
    public class LinkOperateViewModel : SensorViewModelBase
    {
        private ErrorsContainer<string> errorsContainer;
        private string operateName;
        /// <summary>
        /// Kept apart from CurrentLink and only copied into Link.Baudrate, as its Value, when a
        /// non-UDP link is saved.
        /// </summary>
        private Mapper<int, int> baudrate;
        private Link currentLink;
        #region 属性

        /// <summary>
        /// Chooses between update and add in SaveLinkInfo, and between reload and clearing in
        /// ResetLinkInfo, so callers set it before using either method.
        /// </summary>
        public bool IsEditing { get; set; }

        public IEnumerable<string> AvailableComPortNames { get; private set; }
        public IEnumerable<Mapper<int, int>> AvailableBaudrates { get; private set; }
        public IEnumerable<IProtocol> AvailableProtocols { get; private set; }

        public String OperateName
        {
            get { return operateName; }
            set { operateName = value; RaisePropertyChanged("OperateName"); }
        }
        public Mapper<int, int> Baudrate
        {
            get { return baudrate; }
            set { baudrate = value; RaisePropertyChanged("Baudrate"); }
        }
        public Link CurrentLink
        {
            get { return currentLink; }
            set { currentLink = value; RaisePropertyChanged("CurrentLink"); }
        }

        #endregion

        #region 构造函数

        public LinkOperateViewModel()
            : base()
        {
            // Passing RaisePropertyChanged means each error change raises a change notification
            // for that property name, so bindings query the indexer again.
            errorsContainer = new ErrorsContainer<string>(RaisePropertyChanged);
            AvailableComPortNames = SerialPort.GetPortNames();
            // Each factory creates one protocol, and only the protocols are exposed, sorted by
            // Name. The query is deferred, so every enumeration calls CreateProtocol again.
            AvailableProtocols = Factory.GetFactories().Select(f => new { f, p = f.CreateProtocol() }).OrderBy(b => b.p.Name).Select(b => b.p);
            AvailableBaudrates = Configuration.Instance.AvailableBaudrates;
            CurrentLink = new Link();
            // Defaults to the first port and the first configured baud rate; either is null when
            // its list is empty.
            CurrentLink.ComPortName = AvailableComPortNames.FirstOrDefault();
            Baudrate = Configuration.Instance.AvailableBaudrates.FirstOrDefault();
        }

        #endregion

        #region 方法

        /// <summary>
        /// 保存链路信息
        /// </summary>
        /// <returns>成功返回true,失败返回false</returns>
        public bool SaveLinkInfo()
        {
            bool ret = false;

            // On failure the messages are already in errorsContainer, and false is returned before
            // any processing box appears.
            if (!CheckData())
            {
                return ret;
            }

            var w = new MessageBoxWindow(new Infrastructure.ViewModels.MessageBoxViewModel() { ParentWindow = CurrentWindow, MessageBoxText = InfLang.ProcessingLabel });
            w.Show();

            Link link = new Link();
            if (IsEditing)
            {
                // In edit mode the blank Link is replaced by the stored object with the same
                // LinkId, so changes land on the instance the mediator already uses. If no link
                // matches, nothing is saved and false is returned.
                link = SensorMediator.Instance.Links.FirstOrDefault(v => v.LinkId == CurrentLink.LinkId);
                if (link != null)
                {
                    // SetProperties copies from the first argument to the second, so here form
                    // values flow onto the stored link; ResetLinkInfo reverses the order.
                    InfUtility.SetProperties(CurrentLink, link);
                    // UDP links carry no baud rate, so the selected rate is applied only in other
                    // modes.
                    if (!link.IsUdpMode)
                    {
                        link.Baudrate = Baudrate.Value;
                    }
                    link.RefreshName();
                    SensorMediator.Instance.Repository.UpdateLink(link);
                    // A gather found by LinkId is stopped and removed before its replacement is
                    // built from the updated settings and started, so the old one is halted before
                    // the new one runs.
                    var gather = SensorMediator.Instance.Gathers.FirstOrDefault(v => v.LinkId == link.LinkId);
                    if (gather != null)
                    {
                        gather.Stop();
                        SensorMediator.Instance.Gathers.Remove(gather);
                        link.GatherBase = GatherHelper.CreateGather(link);
                        link.GatherBase.Run();
                    }
                    w.Close();
                    ret = true;
                }
            }
            else
            {
                // A new link is refused when LinkHelper reports an equal link already exists; the
                // processing box is closed before the prompt.
                if (LinkHelper.IsExistSameLink(CurrentLink))
                {
                    w.Close();
                    ShowPrompt("已经存在相同链路信息！");
                    return false;
                }
                else
                {
                    InfUtility.SetProperties(CurrentLink, link);

                    if (!link.IsUdpMode)
                    {
                        link.Baudrate = Baudrate.Value;
                    }
                    // The new link is registered and given a gather, but unlike the edit path, Run
                    // is not called here.
                    SensorMediator.Instance.AddLink(link);
                    link.GatherBase = GatherHelper.CreateGather(link);
                    w.Close();
                    ret = true;
                }
            }
            return ret;
        }

        /// <summary>
        /// 重置链路信息
        /// </summary>
        public void ResetLinkInfo()
        {
            if (IsEditing)
            {
                // Copies the stored link back over CurrentLink, dropping unsaved edits; Baudrate
                // is left as it is in this branch.
                var link = SensorMediator.Instance.Links.FirstOrDefault(v => v.LinkId == CurrentLink.LinkId);
                if (link != null)
                {
                    InfUtility.SetProperties(link, CurrentLink);
                }
            }
            else
            {
                CurrentLink = new Link();
                CurrentLink.ComPortName = AvailableComPortNames.FirstOrDefault();
                Baudrate = Configuration.Instance.AvailableBaudrates.FirstOrDefault();
            }
        }

        /// <summary>
        /// 检查数据合法性
        /// </summary>
        /// <returns></returns>
        public bool CheckData()
        {
            // Messages for every Link property are cleared first, so each call reports only the
            // failures found in this run.
            if (errorsContainer.HasErrors)
            {
                foreach (var p in typeof(Link).GetProperties())
                {
                    errorsContainer.ClearErrors(p.Name);
                }
            }

            //检查查询传感器周期值
            if (CurrentLink.SendInterval < Configuration.Instance.SearchSensorIntervalMin)
            {
                errorsContainer.SetErrors(() => CurrentLink.SendInterval, new string[] { LangConfig.InvalidSearchSensorIntervalLabel });
            }

            //检查端口号
            Boolean isExist = Transmission.TransmitterPool.Instance.IsAvailableUdpPort(CurrentLink.DestinationUdpPort);
            // The UDP port is checked in every mode, and port 0 always counts as invalid whatever
            // the pool answered.
            if (CurrentLink.DestinationUdpPort == 0)
            {
                isExist = false;
            }
            if (!isExist)
            {
                errorsContainer.SetErrors(() => CurrentLink.DestinationUdpPort, new string[] { LangConfig.InvalidLocalUdpPortLabel });
            }
            //检查ip地址
            if (CurrentLink.IsUdpMode)
            {
                System.Net.IPAddress ip;
                // Only in UDP mode must IPAddress parse; any text that TryParse rejects is
                // flagged.
                bool isIp = System.Net.IPAddress.TryParse(CurrentLink.IPAddress, out ip);
                if (!isIp)
                {
                    errorsContainer.SetErrors(() => CurrentLink.IPAddress, new string[] { LangConfig.InvalidIpAddressQuantityLabel });
                }
            }
            //检查串口号
            if (CurrentLink.IsSerialPortMode)
            {
                // Checked against the ports present now rather than the list captured at
                // construction, ignoring case, so "com3" matches "COM3".
                if (!SerialPort.GetPortNames().Any(p => p.Equals(CurrentLink.ComPortName, StringComparison.InvariantCultureIgnoreCase)))
                {
                    errorsContainer.SetErrors(() => CurrentLink.ComPortName, new string[] { LangConfig.InvalidComPortLabel });
                }
            }

            // True only when none of the checks above added a message.
            if (!errorsContainer.HasErrors)
            {
                return true;
            }
            return false;
        }

        #endregion

        #region IDateError 接口

        public string Error
        {
            get { return ""; }
        }

        /// <summary>
        /// Returns the property's messages joined by newlines, or an empty string when the
        /// container holds no errors at all.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                if (errorsContainer.HasErrors)
                {
                    IEnumerable<string> errorList = errorsContainer.GetErrors(columnName);
                    return String.Join("\n", errorList);
                }
                return String.Empty;
            }
        }

        #endregion
    }
}
