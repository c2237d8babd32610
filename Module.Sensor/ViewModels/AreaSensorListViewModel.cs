/*
 * Backs the list of one area's sensors: the view sets CurrentArea through ShowAreaList, labels the
 * grid columns and opens sensor details. It can also switch the shared region back to the
 * all-areas list.
 */
using System.Windows.Controls;
using Module.Sensor.Models;
using Module.Sensor.Views;
using Microsoft.Practices.Prism.Regions;

namespace Module.Sensor.ViewModels
{
    public class AreaSensorListViewModel : SensorViewModelBase
    {
        public Area CurrentArea
        {
            get { return currentArea; }
            set
            {
                currentArea = value;
                RaisePropertyChanged("CurrentArea");
            }
        }
        private Area currentArea;

        private IRegionManager regionManager;

        public AreaSensorListViewModel(IRegionManager regionManager)
        {
            this.regionManager = regionManager;
        }

        /// <summary>
        /// Expects at least seven columns in this order; the seventh shows the protocol name, which
        /// the alarm grid does not have.
        /// </summary>
        public void InitDGListHeader(DataGrid dg)
        {
            if (dg == null)
                return;

            dg.Columns[0].Header = LangConfig.EqupNoLabel;
            dg.Columns[1].Header = LangConfig.EqupPositionLabel;
            dg.Columns[2].Header = LangConfig.AreaNameLabel;
            dg.Columns[3].Header = LangConfig.MonitorObjLabel;
            dg.Columns[4].Header = LangConfig.GasConcentrationLabel;
            dg.Columns[5].Header = LangConfig.SensorStateLabel;
            dg.Columns[6].Header = LangConfig.ProtocolNameLabel;
        }

        /// <summary>
        /// A null area is ignored, and the area shown before stays shown.
        /// </summary>
        public void ShowAreaList(Area areaModel)
        {
            if (areaModel != null)
                CurrentArea = areaModel;
        }

        /// <summary>
        /// Replaces this view in AreaSensorListRegion with the all-areas list.
        /// </summary>
        public void ShowAllList()
        {
            this.regionManager.RequestNavigate("AreaSensorListRegion",
                new System.Uri(typeof(AreaSensorAllListView).FullName, System.UriKind.Relative));
        }

        /// <summary>
        /// Non-sensor objects are ignored, and the detail window gets no owner.
        /// </summary>
        public void SensorDetailShow(object obj)
        {
            var sensor = obj as Sensor.Models.Sensor;
            if (sensor != null)
            {
                var sensorOperateWindow = new SensorOperateWindow();
                sensorOperateWindow.ShowWindow(sensor, null);
            }
        }
    }
}
