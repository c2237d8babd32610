/*
 * Holds one camera row's connection fields plus the runtime state that the screens bind to. Each
 * field with a backing variable raises a change notice under its property name so that bindings
 * refresh. CameraId, CameraBrand and CellNumber are plain properties that notify nothing. The
 * brand and the preset list are filled by CameraMediator after loading. CheckData is the minimum
 * check before saving.
 */
using System.Collections.ObjectModel;
using Infrastructure.Models;
using Module.Camera.Brands;

namespace Module.Camera.Models
{
    /// <summary>
    /// 摄像头：连接信息（存于Camera表）、品牌接口、预置点及界面状态
    /// </summary>
    public class Camera : ModelBase
    {
        private string cameraName;
        private string brandName;
        private string ipAddress;
        private int port;
        private string userName;
        private string password;
        private int channel;
        private bool isView;
        private bool isReadOnly;
        /// <summary>
        /// Starts true, so a new or loaded camera can be edited until a preview begins.
        /// </summary>
        private bool isEnabled = true;
        private string selectedPresetName;
        private int selectedPresetIndex;
        /// <summary>
        /// Read-only and created with the object, so the list is never null and bindings keep the
        /// same instance; callers add and remove items instead of replacing it.
        /// </summary>
        private readonly ObservableCollection<CameraSensor> cameraSensors = new ObservableCollection<CameraSensor>();

        public int CameraId { get; set; }

        public string CameraName
        {
            get { return cameraName; }
            // The string passed must match the property name exactly, or bound controls will not
            // refresh.
            set { cameraName = value; RaisePropertyChanged("CameraName"); }
        }

        /// <summary>
        /// 品牌名，与某一品牌的ChineseName相同
        /// </summary>
        public string BrandName
        {
            get { return brandName; }
            set { brandName = value; RaisePropertyChanged("BrandName"); }
        }

        public string IPAddress
        {
            get { return ipAddress; }
            set { ipAddress = value; RaisePropertyChanged("IPAddress"); }
        }

        public int Port
        {
            get { return port; }
            set { port = value; RaisePropertyChanged("Port"); }
        }

        public string UserName
        {
            get { return userName; }
            set { userName = value; RaisePropertyChanged("UserName"); }
        }

        public string Password
        {
            get { return password; }
            set { password = value; RaisePropertyChanged("Password"); }
        }

        /// <summary>
        /// 通道号
        /// </summary>
        public int Channel
        {
            get { return channel; }
            set { channel = value; RaisePropertyChanged("Channel"); }
        }

        /// <summary>
        /// Set by CameraMediator from BrandName; it raises no change notice, so replacing it later
        /// does not update bindings.
        /// </summary>
        public ICameraBrand CameraBrand { get; set; }

        /// <summary>
        /// 所在视频格子编号
        /// </summary>
        public int CellNumber { get; set; }

        /// <summary>
        /// 是否在预览中
        /// </summary>
        public bool IsView
        {
            get { return isView; }
            set { isView = value; RaisePropertyChanged("IsView"); }
        }

        /// <summary>
        /// 预览中为真
        /// </summary>
        public bool IsReadOnly
        {
            get { return isReadOnly; }
            set { isReadOnly = value; RaisePropertyChanged("IsReadOnly"); }
        }

        /// <summary>
        /// 可编辑、删除时为真，预览中为假
        /// </summary>
        public bool IsEnabled
        {
            get { return isEnabled; }
            set { isEnabled = value; RaisePropertyChanged("IsEnabled"); }
        }

        public string SelectedPresetName
        {
            get { return selectedPresetName; }
            set { selectedPresetName = value; RaisePropertyChanged("SelectedPresetName"); }
        }

        public int SelectedPresetIndex
        {
            get { return selectedPresetIndex; }
            set { selectedPresetIndex = value; RaisePropertyChanged("SelectedPresetIndex"); }
        }

        /// <summary>
        /// 此摄像头的预置点
        /// </summary>
        public ObservableCollection<CameraSensor> CameraSensors
        {
            get { return cameraSensors; }
        }

        /// <summary>
        /// 名称、品牌与地址都已填写时为真
        /// </summary>
        public bool CheckData()
        {
            // Port, channel and credentials are not checked. A name of "Gate" with a brand but an
            // IPAddress of "" gives false, while whitespace-only values pass because only null or
            // empty is rejected.
            return !string.IsNullOrEmpty(CameraName) && !string.IsNullOrEmpty(BrandName) && !string.IsNullOrEmpty(IPAddress);
        }
    }
}
