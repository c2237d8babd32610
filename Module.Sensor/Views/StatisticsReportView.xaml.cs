using System;
using System.Collections.Generic;
using System.Windows.Controls;
using DevExpress.Xpf.Charts;
using Infrastructure;
using Module.Sensor.Models;
using Module.Sensor.ViewModels;

namespace Module.Sensor.Views
{
    /// <summary>
    /// The daily alarm counts, daily alarm totals and per-area alarm totals, each of the week or,
    /// when checked, of the month, with a low and a high alarm line.
    /// </summary>
    public partial class StatisticsReportView : UserControl
    {
        public StatisticsReportView()
        {
            InitializeComponent();
            this.Loaded += (sender, args) =>
            {
                // The statistics are read again, once, each time the view is shown.
                SensorMediator.Instance.ReStatisticsReport();
                if (!(this.countPanel.DataContext is AlarmCountViewModel))
                {
                    this.countPanel.LoadDataContext<AlarmCountViewModel>(vm => Show(this.countChart, this.countCheck, vm.SensorStates, vm.ChangeAlarmCount));
                    this.timesPanel.LoadDataContext<AlarmTimesViewModel>(vm => Show(this.timesChart, this.timesCheck, vm.SensorStates, vm.ChangeAlarmTimes));
                    this.areaPanel.LoadDataContext<AlarmAreaViewModel>(vm => Show(this.areaChart, this.areaCheck, vm.SensorStates, vm.ChangeAlarmArea));
                }
                else
                {
                    ((AlarmCountViewModel)this.countPanel.DataContext).ChangeAlarmCount();
                    ((AlarmTimesViewModel)this.timesPanel.DataContext).ChangeAlarmTimes();
                    ((AlarmAreaViewModel)this.areaPanel.DataContext).ChangeAlarmArea();
                }
            };
        }

        /// <summary>
        /// The lines are named after the low and high alarm states, the third and fourth basic
        /// states; the check box switches between week and month.
        /// </summary>
        private static void Show(ChartControl chart, CheckBox check, IList<SensorState> states, Action change)
        {
            chart.Diagram.Series[0].DisplayName = states[2].StateName;
            chart.Diagram.Series[1].DisplayName = states[3].StateName;
            check.Click += (s, e) => change();
            change();
        }
    }
}
