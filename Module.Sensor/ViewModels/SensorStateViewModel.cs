/*
 * Runs the sensor status list and its area filter, where area id 0 stands for all areas.
 * AreaFilter and InitSensorStateArea store the chosen id in SensorMediator.CurrentStateAreaId and,
 * when it changes, call SensorStateShowingSensorsAddSwitch for every sensor, so the shared
 * SensorStateShowingSensors collection the view binds to is updated by the mediator. They then set
 * the text colour and selection icon of the all-areas entry and of each Area, so exactly one entry
 * looks selected. SensorDetailShow opens the operate window for a clicked sensor.
 */
using Infrastructure;
using Microsoft.Practices.Prism.Commands;
using Module.Sensor.Helpers;
using Module.Sensor.Models;
using Module.Sensor.Views;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System;

namespace Module.Sensor.ViewModels
{
    /// <summary>
    /// StateViewModel
    /// </summary>
    public class SensorStateViewModel : SensorViewModelBase
    {
        #region "字段"

        /// <summary>
        /// 区域
        /// </summary>
        private int currentSelectedAreaId;

        /// <summary>
        /// 全部区域的传感器数
        /// </summary>
        private int allAreaSensorCount;

        /// <summary>
        /// 全部区域的传感器选中图片显示与否
        /// </summary>
        private Visibility totalSelectedImgVisibility;

        /// <summary>
        /// 全部区域的文字颜色
        /// </summary>
        private string totalAreaNameColor;

        #endregion "字段"

        #region "属性/索引器"

        /// <summary>
        /// AllAreaSensorCount
        /// </summary>
        public int AllAreaSensorCount
        {
            get { return this.allAreaSensorCount; }
            set
            {
                this.allAreaSensorCount = value;
                this.RaisePropertyChanged("AllAreaSensorCount");
            }
        }

        /// <summary>
        /// TotalSelectedImgVisibility
        /// </summary>
        public Visibility TotalSelectedImgVisibility
        {
            get { return this.totalSelectedImgVisibility; }
            set
            {
                this.totalSelectedImgVisibility = value;
                this.RaisePropertyChanged("TotalSelectedImgVisibility");
            }
        }

        /// <summary>
        /// TotalAreaNameColor
        /// </summary>
        public string TotalAreaNameColor
        {
            get { return this.totalAreaNameColor; }
            set
            {
                this.totalAreaNameColor = value;
                this.RaisePropertyChanged("TotalAreaNameColor");
            }
        }

        /// <summary>
        /// 区域集合
        /// </summary>
        public ObservableCollection<Area> Areas { get; set; }

        /// <summary>
        /// 传感器集合
        /// </summary>
        public ObservableCollection<Models.Sensor> SensorStateShowingSensors { get; set; }

        /// <summary>
        /// 区域切换
        /// </summary>
        public DelegateCommand<object> AreaFilterCommand { get; set; }

        #endregion "属性/索引器"

        /// <summary>
        /// 构造函数
        /// </summary>
        public SensorStateViewModel()
        {
            // The all-areas entry starts highlighted with white text and a visible icon, the same
            // state InitSensorStateArea sets.
            this.TotalSelectedImgVisibility = Visibility.Visible;
            this.TotalAreaNameColor = "#FFFFFFFF";

            // Both are the mediator's own collections, so changes the mediator makes show up in
            // the view without copying.
            this.Areas = SensorMediator.Instance.Areas;
            this.SensorStateShowingSensors = SensorMediator.Instance.SensorStateShowingSensors;
            this.AreaFilterCommand = new DelegateCommand<object>(this.AreaFilter);
        }

        /// <summary>
        /// 初始化列表头部显示
        /// </summary>
        /// <param name="dg">DG</param>
        public void InitDGListHeader(DataGrid dg)
        {
            if (dg == null)
            {
                return;
            }

            // This grid has six columns, the operate grid's layout without the time column, and
            // needs at least that many.
            dg.Columns[0].Header = LangConfig.EqupNoLabel;
            dg.Columns[1].Header = LangConfig.EqupPositionLabel;
            dg.Columns[2].Header = LangConfig.AreaNameLabel;
            dg.Columns[3].Header = LangConfig.MonitorObjLabel;
            dg.Columns[4].Header = LangConfig.GasConcentrationLabel;
            dg.Columns[5].Header = LangConfig.SensorStateLabel;
        }

        /// <summary>
        /// 区域切换
        /// </summary>
        /// <param name="oId">区域ID</param>
        public void AreaFilter(object oId)
        {
            // Convert.ToInt32 accepts a boxed number or a numeric string, and a null parameter
            // becomes 0, which selects all areas.
            int areaId = Convert.ToInt32(oId);
            // Clicking the area already selected returns at once. Because the field starts at 0, a
            // first click on all areas is also ignored.
            if (this.currentSelectedAreaId == areaId)
            {
                return;
            }

            // Id 0 is handed to InitSensorStateArea, which sets the field and highlights itself.
            if (areaId == 0)
            {
                this.InitSensorStateArea();
                return;
            }
            this.currentSelectedAreaId = areaId;

            // The mediator keeps its own current id, and the sensors are rescanned only when it
            // differs, which skips repeated rebuilding.
            if (this.currentSelectedAreaId != SensorMediator.Instance.CurrentStateAreaId)
            {
                SensorMediator.Instance.CurrentStateAreaId = this.currentSelectedAreaId;

                foreach (Models.Sensor sensor in SensorMediator.Instance.AllSensors)
                {
                    SensorMediator.Instance.SensorStateShowingSensorsAddSwitch(sensor);
                }
            }
       
            // Any real area being chosen dims the all-areas entry.
            this.TotalSelectedImgVisibility = Visibility.Collapsed;
            this.TotalAreaNameColor = "#FF555555";

            // If no area has this id, the mediator still switches, but no area is highlighted and
            // the earlier highlight stays.
            Area area = this.Areas.FirstOrDefault(v => v.AreaId == areaId);
            if (area != null)
            {
                // Every area is dimmed first, so only the chosen one ends up white with its icon
                // shown.
                foreach (Area a in this.Areas)
                {
                    a.AreaNameColor = "#FF555555";
                    a.SelectedImgVisibility = Visibility.Collapsed;
                }

                area.AreaNameColor = "#FFFFFFFF";
                area.SelectedImgVisibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// 初始化区域选中为全部区域
        /// </summary>
        public void InitSensorStateArea()
        {
            // The field is reset before the comparison, so the sensors are rescanned only when the
            // mediator was on another area.
            this.currentSelectedAreaId = 0;
            if (this.currentSelectedAreaId != SensorMediator.Instance.CurrentStateAreaId)
            {
                SensorMediator.Instance.CurrentStateAreaId = this.currentSelectedAreaId;

                foreach (Models.Sensor sensor in SensorMediator.Instance.AllSensors)
                {
                    SensorMediator.Instance.SensorStateShowingSensorsAddSwitch(sensor);
                }
            }
       
            this.TotalSelectedImgVisibility = Visibility.Visible;
            this.TotalAreaNameColor = "#FFFFFFFF";

            // In all-areas mode no single area is highlighted.
            foreach (Area area in this.Areas)
            {
                area.AreaNameColor = "#FF555555";
                area.SelectedImgVisibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 传感器详细点击后打开窗口
        /// </summary>
        /// <param name="obj">传感器</param>
        public void SensorDetailShow(object obj)
        {
            // The as cast ignores a null or non-Sensor parameter, so no window opens for it.
            Models.Sensor sensor = obj as Models.Sensor;
            if (sensor != null)
            {
                // The detail window is given the current window, so it opens over this view.
                new SensorOperateWindow().ShowWindow(sensor, this.CurrentWindow);
            }
        }
    }
}
