/*
 * Backs the channel configuration screen: one channel view model per entry in
 * PortableConfig.ChannelPrefixs, numbered from 1, with the selected one held in CurrentChannelItem
 * and highlighted in the mediator's PortableChannelList. Open or closed states of all channels
 * travel as one byte bitmask, channel n at bit n-1. A "BGK" reply from the device stores that mask
 * as text in PortableMediator.Instance.ChannelStateNum and sets the selected channel's open flags;
 * ChannelAdminSave rebuilds the mask from that stored text, replacing only the selected channel's
 * bit with its edited IsOpen. The ASN, BNA and BUS host items and the FDT view model are read and
 * written as one group.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Infrastructure;
using Microsoft.Practices.Prism.Commands;
using CommonServiceLocator;
using Module.Portable.Models;
using Module.Portable.Transmission;

namespace Module.Portable.ViewModels
{
    /// <summary>
    /// 便携式综合ViewModel
    /// </summary>
    public class PortableManageViewModel : PortableViewModelBase
    {
        #region constructor

        public PortableManageViewModel()
        {
            GasUnites = PortableConfig.GasUnites;
            PortableChannelList = PortableMediator.Instance.PortableChannelList;
            ChannelSelectCommand = new DelegateCommand<object>(ChannelSelect);
            // The first list entry is highlighted to match the default selection of channel 1 set
            // just below.
            var item = PortableMediator.Instance.PortableChannelList.FirstOrDefault();
            if (item != null)
            {
                item.TxtBColor = "#FFFFFFFF";
                item.SelectedImgVisibility = Visibility.Visible;
            }
            CurrentSelectedChannelId = 1; //默认选中第一通道
            // ASN is editable only for this operator role, matching PortableSave, which writes ASN
            // only in that case.
            IsASNEnabled = PortableConfig.IsCalrorenOperator;
            ASN = HostConfigurationItemViewModel.Create("ASN");
            BNA = HostConfigurationItemViewModel.Create("BNA");
            BUS = HostConfigurationItemViewModel.Create("BUS");
            FDT = ServiceLocator.Current.GetInstance<FdtViewModel>();
            Channels = CreateChannels();
            // Starts on the first created channel, whose id is 1, in step with
            // CurrentSelectedChannelId.
            CurrentChannelItem = Channels.FirstOrDefault();

            #region event bind
            port = ServiceLocator.Current.GetInstance<ISerialPort>();
            port.DataReceived += port_DataReceived;
            #endregion
        }

        #endregion

        #region Event Handlers

        void port_DataReceived(object sender, ReceivedEventArgs e)
        {
            // The port is shared, so only complete "BGK ... end." replies are handled here; all
            // other lines are left to other listeners.
            if (e.Text.StartsWith("BGK") && e.Text.EndsWith("end."))
            {
                var dataItems = e.Text.Split(new string[] { "," }, StringSplitOptions.None);
                var v = dataItems[1];
                // The second field is parsed as an int and cast to byte, keeping its low eight
                // bits; e.g. "5" is 0b101, meaning channels 1 and 3 open, and "257" becomes 1.
                var value = (byte)int.Parse(v);
                // Kept as the raw text; ChannelAdminSave parses this stored value again when it
                // rebuilds the mask.
                PortableMediator.Instance.ChannelStateNum = v;
                // e.g. mask 5 with channel 3 selected: 5 shifted right by 2 is 1, so the channel
                // is shown open.
                if (GetbitValue(value, CurrentSelectedChannelId) == 1)
                {
                    // IsOpen and IsClose are always set as opposites.
                    CurrentChannelItem.IsOpen = true;
                    CurrentChannelItem.IsClose = false;
                }
                else
                {
                    CurrentChannelItem.IsOpen = false;
                    CurrentChannelItem.IsClose = true;
                }
            }
        }

        #endregion

        #region private method

        private IEnumerable<ChannelConfigurationItemViewModel> CreateChannels()
        {
            // Empty entries are dropped, so "a,,b" yields two channels with ids 1 and 2; ids
            // follow position in the list, not the prefix text.
            var prefixs = PortableConfig.ChannelPrefixs.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
            int id = 1;
            var channels = new List<ChannelConfigurationItemViewModel>();
            foreach (var p in prefixs)
            {
                var vm = ServiceLocator.Current.GetInstance<ChannelConfigurationItemViewModel>();
                vm.ChannelId = id;
                id++;
                // Each channel's commands are built from its own prefix.
                vm.BuildCommandActions(p);
                channels.Add(vm);
            }
            return channels;
        }

        private void ChannelSelect(object oId)
        {
            // The command parameter goes through Convert.ToInt32, so a boxed int or a numeric
            // string both work.
            var channelId = Convert.ToInt32(oId);
            // Re-selecting the current channel changes nothing.
            if (CurrentSelectedChannelId != channelId)
            {
                CurrentSelectedChannelId = channelId;

                //update column config value
                var channelVM = Channels.FirstOrDefault(v => v.ChannelId == channelId);
                if (channelVM != null)
                {
                    // Passing through null first means bound views see two changes, the first to
                    // null, before the new channel.
                    CurrentChannelItem = null;
                    CurrentChannelItem = channelVM;
                }

                //highlight current item
                var item = PortableMediator.Instance.PortableChannelList.FirstOrDefault(v => v.ChannelId == channelId);
                // If the mediator has no entry for this id, highlights are left as they were.
                if (item != null)
                {
                    foreach (var v in PortableChannelList)
                    {
                        v.TxtBColor = "#FF555555";
                        v.SelectedImgVisibility = Visibility.Collapsed;
                    }
                    item.TxtBColor = "#FFFFFFFF";
                    item.SelectedImgVisibility = Visibility.Visible;
                }
            }
        }

        #endregion

        #region public method

        public void ChannelRead()
        {
            // The BGK request goes out with the channel read so port_DataReceived can refresh the
            // open flags of the selected channel.
            port.WriteLine("read,BGK,end.");
            CurrentChannelItem.Read();
            ShowPrompt(InfLang.ProcessingLabel);
        }

        public void ChannelUserSave()
        {
            CurrentChannelItem.UserWrite();
        }

        public void ChannelAdminSave()
        {
            if (!CanUseable)
                return;
            byte data = 0;
            // e.g. stored "5", four channels, channel 2 selected with IsOpen true: bit 1 is kept
            // (1), bit 2 is set (3), bit 3 is kept (7), bit 4 stays clear, giving 7.
            var value = (byte)int.Parse(PortableMediator.Instance.ChannelStateNum);
            for (int i = 1; i <= Channels.Count(); i++)
            {
                if (CurrentSelectedChannelId != i)
                    data = SetbitValue(data, i, GetbitValue(value, i) == 1);
                else
                    data = SetbitValue(data, i, CurrentChannelItem.IsOpen);
            }
            // AdminWrite receives the whole rebuilt mask, not only the selected channel's bit.
            CurrentChannelItem.AdminWrite(data);
        }

        public void PortableRead()
        {
            ASN.Read();
            BNA.Read();
            BUS.Read();
            FDT.Read();
            ShowPrompt(InfLang.ProcessingLabel);
        }

        public void PortableSave()
        {
            // ASN is written only for this operator role; BNA, BUS and FDT are written every time.
            if (PortableConfig.IsCalrorenOperator)
                ASN.Write();
            BNA.Write();
            BUS.Write();
            FDT.Write();
            ShowPrompt(InfLang.ProcessingLabel);
        }

        #endregion

        #region tools method

        /// <summary>
        /// 获取指定位置的值
        /// </summary>
        /// <param name="input"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        private int GetbitValue(byte input, int index)
        {
            // The index is 1-based: index 1 reads bit 0 and index 0 also reads bit 0; e.g. input 6
            // (0b110) with index 2 gives 6 shifted right by 1 is 3, and 3 AND 1 is 1.
            return (index > 0 ? input >> (index - 1) : input) & 1;
        }

        /// <summary>
        /// 设置指定位为指定的值
        /// </summary>
        /// <param name="data"></param>
        /// <param name="index"></param>
        /// <param name="flag"></param>
        /// <returns></returns>
        private byte SetbitValue(byte data, int index, bool flag)
        {
            // For index 1 and up this equals 1 shifted left by index-1, e.g. index 4 gives 2
            // shifted left by 2, which is 8, matching GetbitValue; index 0 gives a mask of 0,
            // leaving data unchanged.
            int checker = index < 2 ? index : 2 << (index - 2);
            if (flag)
                return (byte)(data | checker);
            // Clearing ANDs with the inverted mask, so only the chosen bit goes to 0.
            return (byte)(data & ~checker);
        }
        #endregion

        #region  properties

        private bool isASNEnabled;
        /// <summary>
        /// Each setter here raises a change notification even when the new value equals the old
        /// one.
        /// </summary>
        public bool IsASNEnabled
        {
            get { return isASNEnabled; }
            set
            {
                isASNEnabled = value;
                RaisePropertyChanged("IsASNEnabled");
            }
        }

        private int currentSelectedChannelId;
        public int CurrentSelectedChannelId
        {
            get
            {
                return currentSelectedChannelId;
            }
            set
            {
                currentSelectedChannelId = value;
                RaisePropertyChanged("CurrentSelectedChannelId");
            }
        }

        private string serialNumber;
        /// <summary>
        /// 设备序列号
        /// </summary>
        public string SerialNumber
        {
            get
            {
                return serialNumber;
            }
            set
            {
                serialNumber = value;
                RaisePropertyChanged("SerialNumber");
            }
        }

        /// <summary>
        /// 便携仪操作员
        /// </summary>
        private string portableOperator;
        public string PortableOperator
        {
            get { return portableOperator; }
            set
            {
                portableOperator = value;
                RaisePropertyChanged("PortableOperator");
            }
        }

        /// <summary>
        /// 便携仪所在位置
        /// </summary>
        private string location;
        public string Location
        {
            get { return location; }
            set
            {
                location = value;
                RaisePropertyChanged("Location");
            }
        }

        public ObservableCollection<PortableChannel> PortableChannelList { get; set; }

        public DelegateCommand<object> ChannelSelectCommand { get; set; }

        public HostConfigurationItemViewModel ASN { get; protected set; }

        public HostConfigurationItemViewModel BNA { get; protected set; }

        public HostConfigurationItemViewModel BUS { get; protected set; }

        public FdtViewModel FDT { get; protected set; }

        private ChannelConfigurationItemViewModel currentChannelItem;

        /// <summary>
        /// 通道视图模型
        /// </summary>
        public ChannelConfigurationItemViewModel CurrentChannelItem
        {
            get { return currentChannelItem; }
            set
            {
                currentChannelItem = value;
                RaisePropertyChanged("CurrentChannelItem");
            }
        }

        public IEnumerable<Mapper<int, string>> GasUnites { get; private set; }

        public IEnumerable<ChannelConfigurationItemViewModel> Channels { get; private set; }

        /// <summary>
        /// Shared serial port resolved once in the constructor; used both to send the BGK request
        /// and to receive its reply.
        /// </summary>
        private ISerialPort port;

        #endregion
    }
}
