/*
 * Describes one port of a serial server: its number and id, a timeout, a baud mapping, raw I/O
 * setting bytes and UDP forwarding settings. It also carries the same edit flag and button
 * visibilities as the server. The constructor fills in the raw settings and creates a UDP_Info,
 * which brings four destination entries with it.
 */
using Infrastructure;
using Infrastructure.Models;
using System.Windows;
namespace Module.Sensor.Models
{
    public class SerialServerPort : ModelBase
    {
        bool isEdit;
        public bool IsEdit
        {
            get
            {
                return isEdit;
            }
            set
            {
                isEdit = value;
                RaisePropertyChanged("IsEdit");
            }

        }

        Visibility editBtnVisibility;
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

        Visibility saveBtnVisibility;
        public Visibility SaveBtnVisibility
        {
            get
            {
                return saveBtnVisibility;
            }
            set
            {
                saveBtnVisibility = value;
                RaisePropertyChanged("SaveBtnVisibility");
            }
        }

        /// <summary>
        /// Never null after construction, because the constructor creates it. Replacing it raises
        /// no change notification.
        /// </summary>
        public UDP_Info UDP_Info { get; set; }

        public int PortNo { get; set; }
        public string PortId
        {
            get;
            set;
        }

        public ushort ForceTimeout
        {
            get;
            set;
        }
        /// <summary>
        /// 波特率
        /// </summary>
        public Mapper<int, int> Baudrate { get; set; }
        /// <summary>
        /// 波特率 --->用于和串口服务器直接交互的Baudrate
        /// </summary>
        public byte IOBaud { get; set; }
        /// <summary>
        /// 同上
        /// </summary>
        public byte IOMode { get; set; }
        public byte IOFlowctrl { get; set; }

        public SerialServerPort()
        {
            // Starts in view mode, with the same button arrangement as SerialServer.
            EditBtnVisibility = Visibility.Visible;
            SaveBtnVisibility = Visibility.Collapsed;
            // The byte defaults and the timeout are literal values that are kept exactly as given.
            IOBaud = (byte)0;
            IOMode = (byte)3;
            IOFlowctrl = (byte)0;
            ForceTimeout = 200;
            UDP_Info = new UDP_Info();
        }

    }
}
