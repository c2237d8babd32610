/*
 * Backs the area map screen. It shares the mediator's area list, holds one CurrentArea with its
 * map image path, and opens windows for sensor details and for moving sensors. The constructor
 * starts on the first area, which is null when there are none. ShowArea loads an area's map and
 * resets each sensor's view coordinates from its stored ones. Moving works through each sensor's
 * IsAreaMoveChecked flag, which ResetSelectSensor clears and MoveSelectSensor needs set on at
 * least one sensor of CurrentArea.
 */
using System;
using System.Linq;
using System.Collections.ObjectModel;
using Module.Sensor.Models;
using Microsoft.Practices.Prism.Commands;
using Module.Sensor.Views;

namespace Module.Sensor.ViewModels
{
    using Sensor = Module.Sensor.Models.Sensor;

    /// <summary>
    /// 传感器区域图界面视图模型类
    /// </summary>
    public class SensorAreaViewModel : SensorViewModelBase
    {
        /// <summary>
        /// 当前区域地图路径
        /// </summary>
        private string mapUri;
        /// <summary>
        /// 当前区域
        /// </summary>
        private Area currentArea;

        /// <summary>
        /// 当前区域地图路径
        /// </summary>
        public string MapUri
        {
            get
            {
                return mapUri;
            }
            set
            {
                mapUri = value;
                RaisePropertyChanged("MapUri");
            }
        }
        /// <summary>
        /// 当前区域
        /// </summary>
        public Area CurrentArea
        {
            get
            {
                return currentArea;
            }
            set
            {
                currentArea = value;
                RaisePropertyChanged("CurrentArea");
            }
        }
        /// <summary>
        /// 设备区域列表
        /// </summary>
        public ObservableCollection<Area> Areas { get; set; }
        public DelegateCommand<object> SensorDetailShowCommand { get; set; }
        public SensorAreaViewModel()
        {
            Areas = SensorMediator.Instance.Areas;
            // FirstOrDefault leaves CurrentArea null when no areas exist; ResetSelectSensor and
            // MoveSelectSensor read CurrentArea.Sensors and need it set.
            CurrentArea = SensorMediator.Instance.Areas.FirstOrDefault();
            SensorDetailShowCommand = new DelegateCommand<object>(SensorShow);
        }
        /// <summary>
        /// 显示区域方法，绘制出设备
        /// </summary>
        public void ShowArea(Area areaModel)
        {
            if (areaModel != null)
            {
                // 设置当前视图标题
                WindowTitle = CurrentArea.AreaName;
                MapUri = areaModel.ImgUrl;
                foreach (Sensor s in areaModel.Sensors)
                {
                    // Copies the stored longitude and latitude into the view values, so the map
                    // starts from each sensor's stored position when the area is shown.
                    s.OrgViewLongitude = s.OrgLongitude;
                    s.OrgViewLatitude = s.OrgLatitude;
                }
            }
        }

        public void SensorShow(object obj)
        {
            
            // The parameter is turned into a sensor id with Convert.ToInt32; an id with no match
            // in AllSensors opens no window.
            SensorDetailShow(Convert.ToInt32(obj));
        }
        /// <summary>
        /// 设备详情显示方法
        /// </summary>
        /// <param name="sensorId">设备编号</param>
        public void SensorDetailShow(int sensorId)
        {
            Sensor sensor = SensorMediator.Instance.AllSensors.FirstOrDefault(v => v.SensorId == sensorId);
            if (sensor != null)
            {
                SensorOperateWindow sensorWin = new SensorOperateWindow();
                // The window gets the sensor object itself, shared with the mediator, together
                // with the current window as its owner.
                sensorWin.ShowWindow(sensor, CurrentWindow);
            }
        }

        public void ResetSelectSensor()
        {
            foreach (Sensor sensor in CurrentArea.Sensors)
            {
                sensor.IsAreaMoveChecked = false;
            }
        }

        public void MoveSelectSensor()
        {
            // Only the count of checked sensors is used here; the move window receives the whole
            // CurrentArea.
            int selCount = 0;
            foreach (Sensor sensor in CurrentArea.Sensors)
            {
                if (sensor.IsAreaMoveChecked)
                    selCount++;
            }
            if (selCount == 0)
            {
                ShowPrompt(LangConfig.SelectSensorLabel);
                return;
            }
            SensorMoveWindow win = new SensorMoveWindow();
            // The window reports through its sender's ToString, which is shown as a prompt once it
            // closes.
            win.WindowClosed +=
                (s, e) => { ShowPrompt(s.ToString()); };
            win.ShowMoveWindow(CurrentArea, CurrentWindow);
        }
    }
}
