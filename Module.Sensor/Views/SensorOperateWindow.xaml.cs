using System.Windows;
using Infrastructure;
using Infrastructure.Base;
using Module.Sensor.Helpers;
using Module.Sensor.ViewModels;

namespace Module.Sensor.Views
{
    public partial class SensorOperateWindow : WindowBase
    {
        public SensorOperateWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the sensor's details, edit form, charts and message history modally over owner,
        /// which may be null.
        /// </summary>
        public void ShowWindow(Models.Sensor sensor, Window owner)
        {
            this.ParentWindow = owner;
            this.Loaded += (sender, args) =>
            {
                this.LoadDataContext<SensorOperateViewModel>(vm =>
                {
                    vm.ShowSensor(sensor);
                    vm.InitDGListHeader(this.dgList);
                    ChartControlHelper.InitChartCtrl(sensor, this.nowChart);
                    ChartControlHelper.InitChartCtrl(sensor, this.historyChart);

                    this.btnEdit.Click += (b, e) => vm.EditCurrentSensor();
                    this.btnCancel.Click += (b, e) => vm.CancelEditCurrentSensor();
                    this.btnReset.Click += (b, e) => vm.ResetEditSensor();
                    this.btnSave.Click += (b, e) => vm.SaveEditSensor();
                    this.btnSilence.Click += (b, e) => vm.SendSensorSilence();
                    this.btnResetCommand.Click += (b, e) => vm.SendSensorReset();
                    this.btnExport.Click += (b, e) => vm.OpenExportHistoryWindow();
                });
            };
            this.ShowDialog();
        }
    }
}
