/*
 * Holds the display and location state of one area tile, with its sensors, in a form that WPF
 * bindings can follow: most settable properties raise PropertyChanged through ModelBase. The
 * constructor sets the default look and sizes the tile from the primary screen width and the zoom
 * levels in SensorMediator.Instance.Config. It also ties Count to the Sensors collection and makes
 * the area its own CurrentArea and the only item of TileContentSources. RefreshBreatheStyle turns
 * a sensor state id into one visible outer frame. Moved turns view coordinates into stored
 * coordinates using the map zoom level and saves the area on a background task.
 */
using Infrastructure;
using Infrastructure.Models;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;

namespace Module.Sensor.Models
{
    /// <summary>
    /// 区域模型
    /// </summary>
    public class Area : ModelBase
    {
        /// <summary>
        /// 正常外框可见性
        /// </summary>
        private Visibility normalOuterVisibility;

        /// <summary>
        /// 未定义外框可见性
        /// </summary>
        private Visibility unNormalOuterVisibility;

        /// <summary>
        /// 低警外框可见性
        /// </summary>
        private Visibility lowAlarmOuterVisibility;

        /// <summary>
        /// 高警外框可见性
        /// </summary>
        private Visibility highAlarmOuterVisibility;

        /// <summary>
        /// 状态区域可见性
        /// </summary>
        private Visibility stateAreaVisibility;

        /// <summary>
        /// 选中传感器状态数量
        /// </summary>
        private int selectedSensorStateCount;

        /// <summary>
        /// 报警数量
        /// </summary>
        private int alarmCount;

        /// <summary>
        /// 告警区域可见性
        /// </summary>
        private Visibility alarmAreaVisibility;

        /// <summary>
        /// 选中图标可见性
        /// </summary>
        private Visibility selectedImgVisibility;

        /// <summary>
        /// 区域名颜色
        /// </summary>
        private string areaNameColor;

        /// <summary>
        /// 状态颜色
        /// </summary>
        private string stateColor;

        /// <summary>
        /// 区域状态计数
        /// </summary>
        private int areaStateCount;

        /// <summary>
        /// 区域宽度
        /// </summary>
        private double areaWidth;

        /// <summary>
        /// 区域高度
        /// </summary>
        private double areaHeight;

        /// <summary>
        /// 区域按钮宽度
        /// </summary>
        private double areaBtnWidth;

        /// <summary>
        /// 区域按钮高度
        /// </summary>
        private double areaBtnHeight;

        /// <summary>
        /// 磁贴宽度
        /// </summary>
        private double tileWidth;

        /// <summary>
        /// 磁贴高度
        /// </summary>
        private double tileHeight;

        /// <summary>
        /// 区域名称
        /// </summary>
        private string areaName;

        /// <summary>
        /// 背景图片
        /// </summary>
        private string imgUrl;

        /// <summary>
        /// 计数
        /// </summary>
        private int count;

        /// <summary>
        /// 正常外框可见性
        /// </summary>
        public Visibility NormalOuterVisibility
        {
            // Each notifying setter in this class stores the value and then raises PropertyChanged
            // with a hard-coded name, even when the value has not changed. Each name string must
            // match its property name exactly, or bindings to that property stop updating.
            get { return this.normalOuterVisibility; }
            set
            {
                this.normalOuterVisibility = value;
                this.RaisePropertyChanged("NormalOuterVisibility");
            }
        }

        /// <summary>
        /// 未定义外框可见性
        /// </summary>
        public Visibility UnNormalOuterVisibility
        {
            get { return this.unNormalOuterVisibility; }
            set
            {
                this.unNormalOuterVisibility = value;
                this.RaisePropertyChanged("UnNormalOuterVisibility");
            }
        }

        /// <summary>
        /// 低警外框可见性
        /// </summary>
        public Visibility LowAlarmOuterVisibility
        {
            get { return this.lowAlarmOuterVisibility; }
            set
            {
                this.lowAlarmOuterVisibility = value;
                this.RaisePropertyChanged("LowAlarmOuterVisibility");
            }
        }

        /// <summary>
        /// 高警外框可见性
        /// </summary>
        public Visibility HighAlarmOuterVisibility
        {
            get { return this.highAlarmOuterVisibility; }
            set
            {
                this.highAlarmOuterVisibility = value;
                this.RaisePropertyChanged("HighAlarmOuterVisibility");
            }
        }

        /// <summary>
        /// 状态区域可见性
        /// </summary>
        public Visibility StateAreaVisibility
        {
            get { return this.stateAreaVisibility; }
            set
            {
                this.stateAreaVisibility = value;
                this.RaisePropertyChanged("StateAreaVisibility");
            }
        }

        /// <summary>
        /// 选中传感器状态数量
        /// </summary>
        public int SelectedSensorStateCount
        {
            get { return this.selectedSensorStateCount; }
            set
            {
                this.selectedSensorStateCount = value;
                this.RaisePropertyChanged("SelectedSensorStateCount");
            }
        }

        /// <summary>
        /// 报警数量
        /// </summary>
        public int AlarmCount
        {
            get { return this.alarmCount; }
            set
            {
                this.alarmCount = value;
                this.RaisePropertyChanged("AlarmCount");
            }
        }

        /// <summary>
        /// 告警区域可见性
        /// </summary>
        public Visibility AlarmAreaVisibility
        {
            get { return this.alarmAreaVisibility; }
            set
            {
                this.alarmAreaVisibility = value;
                this.RaisePropertyChanged("AlarmAreaVisibility");
            }
        }

        /// <summary>
        /// 选中图标可见性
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
        /// 区域名颜色
        /// </summary>
        public string AreaNameColor
        {
            get { return areaNameColor; }
            set
            {
                areaNameColor = value;
                this.RaisePropertyChanged("AreaNameColor");
            }
        }

        /// <summary>
        /// 状态颜色
        /// </summary>
        public string StateColor
        {
            get { return stateColor; }
            set
            {
                stateColor = value;
                this.RaisePropertyChanged("StateColor");
            }
        }

        /// <summary>
        /// 区域状态计数
        /// </summary>
        public int AreaStateCount
        {
            get { return areaStateCount; }
            set
            {
                areaStateCount = value;
                this.RaisePropertyChanged("AreaStateCount");
            }
        }

        /// <summary>
        /// 区域ID
        /// </summary>
        public int AreaId { get; set; }

        /// <summary>
        /// 父ID
        /// </summary>
        public int ParentId { get; set; }

        /// <summary>
        /// 区域宽度
        /// </summary>
        public double AreaWidth
        {
            get { return areaWidth; }
            set
            {
                areaWidth = value;
                this.RaisePropertyChanged("AreaWidth");
            }
        }

        /// <summary>
        /// 区域高度
        /// </summary>
        public double AreaHeight
        {
            get { return areaHeight; }
            set
            {
                areaHeight = value;
                this.RaisePropertyChanged("AreaHeight");
            }
        }

        /// <summary>
        /// 区域按钮宽度
        /// </summary>
        public double AreaBtnWidth
        {
            get { return areaBtnWidth; }
            set
            {
                areaBtnWidth = value;
                this.RaisePropertyChanged("AreaBtnWidth");
            }
        }

        /// <summary>
        /// 区域按钮高度
        /// </summary>
        public double AreaBtnHeight
        {
            get { return areaBtnHeight; }
            set
            {
                areaBtnHeight = value;
                this.RaisePropertyChanged("AreaBtnHeight");
            }
        }

        /// <summary>
        /// 磁贴宽度
        /// </summary>
        public double TileWidth
        {
            get { return tileWidth; }
            set
            {
                tileWidth = value;
                this.RaisePropertyChanged("TileWidth");
            }
        }

        /// <summary>
        /// 磁贴高度
        /// </summary>
        public double TileHeight
        {
            get { return tileHeight; }
            set
            {
                tileHeight = value;
                this.RaisePropertyChanged("TileHeight");
            }
        }

        /// <summary>
        /// 区域名称
        /// </summary>
        public string AreaName
        {
            get { return areaName; }
            set
            {
                // Null is stored as "", so a binding or string call on AreaName never receives
                // null.
                areaName = value == null ? "" : value;
                this.RaisePropertyChanged("AreaName");
            }
        }

        /// <summary>
        /// 背景图片
        /// </summary>
        public string ImgUrl
        {
            get { return imgUrl; }
            set
            {
                // Null is stored as "" here too, so an image binding gets an empty path rather
                // than null.
                imgUrl = value == null ? "" : value;
                this.RaisePropertyChanged("ImgUrl");
            }
        }

        /// <summary>
        /// 经度
        /// </summary>
        public double Longitude { get; set; }

        /// <summary>
        /// 纬度
        /// </summary>
        public double Latitude { get; set; }

        /// <summary>
        /// 视图经度
        /// </summary>
        public double ViewLongitude { get; set; }

        /// <summary>
        /// 视图纬度
        /// </summary>
        public double ViewLatitude { get; set; }

        /// <summary>
        /// 计数
        /// </summary>
        public int Count
        {
            // Count follows Sensors.Count through the CollectionChanged handler that the
            // constructor attaches, so it is not normally set by hand.
            get { return count; }
            set
            {
                count = value;
                this.RaisePropertyChanged("Count");
            }
        }

        /// <summary>
        /// 移动完成委托
        /// </summary>
        public Action<double, double> MovedAction { get; set; }

        /// <summary>
        /// 当前区域
        /// </summary>
        public Area CurrentArea { get; set; }

        /// <summary>
        /// 传感器集合
        /// </summary>
        public ObservableCollection<Sensor> Sensors { get; set; }

        /// <summary>
        /// 磁贴内容源
        /// </summary>
        public ObservableCollection<Area> TileContentSources { get; set; }

        /// <summary>
        /// 构造函数
        /// </summary>
        public Area()
        {
            // MovedAction points at Moved by default, so invoking the delegate with any
            // coordinates runs the same save path as calling Moved directly.
            this.MovedAction = Moved;
            // A new area starts with only the normal frame shown, which matches what
            // RefreshBreatheStyle produces for SensorState.Normal.
            this.NormalOuterVisibility = Visibility.Visible;
            this.UnNormalOuterVisibility = Visibility.Collapsed;
            this.LowAlarmOuterVisibility = Visibility.Collapsed;
            this.HighAlarmOuterVisibility = Visibility.Collapsed;
            this.StateAreaVisibility = Visibility.Visible;
            this.AlarmAreaVisibility = Visibility.Visible;
            this.SelectedImgVisibility = Visibility.Collapsed;
            this.AreaNameColor = "#FF555555";
            this.AreaName = "";
            this.ImgUrl = "";
            // RefreshWidth and RefreshHeight read SensorMediator.Instance.Config, so that
            // configuration must exist before any Area is constructed.
            this.RefreshWidth();
            this.RefreshHeight();
            this.Sensors = new ObservableCollection<Module.Sensor.Models.Sensor>();
            // Four area cells share the screen width after a 100-pixel margin. On a 1920-pixel
            // screen, AreaWidth = 1820 / 4 = 455 and AreaHeight = 455 * 27 / 29 ≈ 423.6.
            this.AreaWidth = (SystemParameters.PrimaryScreenWidth - 100) / 4;
            this.AreaHeight = AreaWidth * 27 / 29;
            // The button sits inside the area cell. With the 455 × 423.6 example, the button is
            // 439 wide and about 373.6 high.
            this.AreaBtnWidth = AreaWidth - 16;
            this.AreaBtnHeight = AreaHeight - 50;
            // The area refers to itself here and is the only item of TileContentSources, so a view
            // bound to either one shows this same instance.
            this.CurrentArea = this;
            this.TileContentSources = new ObservableCollection<Area>();
            this.TileContentSources.Add(this);
            // The handler is attached to the collection created above. If a different collection
            // is later assigned to Sensors, it is not tracked, and Count keeps its last value.
            this.Sensors.CollectionChanged += (sender, args) => { this.Count = this.Sensors.Count; };
        }

        /// <summary>
        /// 得到区域气体名称
        /// </summary>
        /// <returns></returns>
        public string GetAreaGasName()
        {
            // Names are collected in first-seen order with duplicates dropped. For gas names "CO",
            // "CO", "H2S", the string grows to "CO，" and then "CO，H2S，". The second "CO" is
            // skipped because splitting "CO，" gives ["CO", ""]. Splitting the empty starting
            // string gives [""], which is why an empty name always counts as already listed.
            string areaGasName = "";
            foreach (var item in Sensors)
            {
                // Each name is compared with the whole names already listed; an empty name is
                // never listed.
                if (Array.IndexOf(areaGasName.Split('，'), item.GasName) < 0)
                {
                    areaGasName += item.GasName + "，";
                }
            }
            // Only the trailing full-width comma is removed, so the example above returns
            // "CO，H2S". With no sensors, no comma is found and "" is returned.
            int lastIndex = areaGasName.LastIndexOf('，');
            return lastIndex < 0 ? areaGasName : areaGasName.Remove(lastIndex, 1);
        }

        /// <summary>
        /// 刷新呼吸样式
        /// </summary>
        /// <param name="styleId"></param>
        public void RefreshBreatheStyle(int styleId)
        {
            // Each known state leaves exactly one of the four outer frames visible, so the view
            // shows a single frame at a time.
            switch (styleId)
            {
                case SensorState.Normal: // 正常
                    this.NormalOuterVisibility = Visibility.Visible;
                    this.UnNormalOuterVisibility = Visibility.Collapsed;
                    this.LowAlarmOuterVisibility = Visibility.Collapsed;
                    this.HighAlarmOuterVisibility = Visibility.Collapsed;
                    break;
                case SensorState.Abnormal: // 未定义
                    this.NormalOuterVisibility = Visibility.Collapsed;
                    this.UnNormalOuterVisibility = Visibility.Visible;
                    this.LowAlarmOuterVisibility = Visibility.Collapsed;
                    this.HighAlarmOuterVisibility = Visibility.Collapsed;
                    break;
                case SensorState.Alarm1: // 低警
                    this.NormalOuterVisibility = Visibility.Collapsed;
                    this.UnNormalOuterVisibility = Visibility.Collapsed;
                    this.LowAlarmOuterVisibility = Visibility.Visible;
                    this.HighAlarmOuterVisibility = Visibility.Collapsed;
                    break;
                case SensorState.Alarm2: // 高警
                    this.NormalOuterVisibility = Visibility.Collapsed;
                    this.UnNormalOuterVisibility = Visibility.Collapsed;
                    this.LowAlarmOuterVisibility = Visibility.Collapsed;
                    this.HighAlarmOuterVisibility = Visibility.Visible;
                    break;
                // Any other state id leaves all four frames exactly as they were.
                default:
                    break;
            }
        }

        /// <summary>
        /// 移动完成
        /// </summary>
        /// <param name="longitude"></param>
        /// <param name="latitude"></param>
        public void Moved(double longitude, double latitude)
        {
            try
            {
                // The stored position comes from ViewLongitude and ViewLatitude divided by the
                // current map zoom level, not from the arguments. For example, ViewLongitude 300
                // at zoom level 2 stores Longitude 150.
                this.Longitude = this.ViewLongitude / SensorMediator.Instance.MapZoomLevel;
                this.Latitude = this.ViewLatitude / SensorMediator.Instance.MapZoomLevel;
                // The repository update runs on a thread-pool task and does not block the caller.
                // The surrounding catch only covers the synchronous part, so an exception thrown
                // inside UpdateArea is not caught by it.
                Task.Factory.StartNew(() =>
                {
                    SensorMediator.Instance.Repository.UpdateArea(this);
                });
            }
            catch
            {
            }
        }

        /// <summary>
        /// 刷新宽度
        /// </summary>
        public void RefreshWidth()
        {
            // The screen width loses 20 pixels on each side plus 10 pixels for each gap between
            // tiles, and the rest is shared by HorizontalZoomLevel tiles. On a 1920-pixel screen
            // at level 4: (1920 − 40 − 30) / 4 = 462.5.
            this.TileWidth = (SystemParameters.PrimaryScreenWidth - 20 * 2 - (SensorMediator.Instance.Config.HorizontalZoomLevel - 1) * 10) / SensorMediator.Instance.Config.HorizontalZoomLevel;
        }

        /// <summary>
        /// 刷新高度
        /// </summary>
        public void RefreshHeight()
        {
            // Each vertical zoom step adds 30 pixels to a 70-pixel base. At level 3, TileHeight =
            // 3 * 30 + 70 = 160.
            this.TileHeight = SensorMediator.Instance.Config.VerticalZoomLevel * 30 + 70;
        }
    }
}
