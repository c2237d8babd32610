/*
 * Holds one serial server's identity, network settings and ports, plus an edit flag and button
 * visibilities for a view. The edit flag, the button visibilities and the current port notify
 * bindings when they change. The plain settings do not notify, so a view sees their changes only
 * when it reads them again. The constructor starts the server in view mode with an empty port
 * list.
 */
using Infrastructure.Models;
using System.Collections.ObjectModel;
using System.Windows;
namespace Module.Sensor.Models
{
    public class SerialServer : ModelBase
    {
        public int DefaultPortIndex { get; set; }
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
        /// PortCount is stored on its own and is not derived from the size of SerialServerPorts.
        /// </summary>
        public int PortCount { get; set; }
        public int Index { get; set; }
        public int No { get; set; }
        public string ModelName { get; set; }
        /// <summary>
        /// 设备MAC地址
        /// </summary>
        public string MACAddress { get; set; }
        /// <summary>
        /// 设备IP地址
        /// </summary>
        public string IPAddress { get; set; }
        /// <summary>
        /// 子网掩码
        /// </summary>
        public string Netmask { get; set; }
        /// <summary>
        /// 网关
        /// </summary>
        public string Gateway { get; set; }

        /// <summary>
        /// 服务器名称
        /// </summary>
        public string ServerName { get; set; }

        SerialServerPort currentSerialServerPort;
        /// <summary>
        /// The selected port; its setter notifies so views can follow the selection.
        /// </summary>
        public SerialServerPort CurrentSerialServerPort 
        {
            get
            {
                return currentSerialServerPort;
            }
            set
            {
                currentSerialServerPort = value;
                RaisePropertyChanged("CurrentSerialServerPort");
            }
        }
        /// <summary>
        /// Created empty in the constructor. The setter raises no notification, so bindings follow
        /// changes to the collection's contents rather than replacement of the collection.
        /// </summary>
        public ObservableCollection<SerialServerPort> SerialServerPorts
        {
            get;
            set;
        }
        public SerialServer()
        {
            // Edit button shown and save button collapsed is the starting view mode; IsEdit stays
            // at its default of false.
            EditBtnVisibility = Visibility.Visible;
            SaveBtnVisibility = Visibility.Collapsed;
            SerialServerPorts = new ObservableCollection<SerialServerPort>();
        }
    }
}
