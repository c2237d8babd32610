/*
 * Keeps a live concentration chart for a limited number of sensors. AddLineSeries and
 * RemoveLineSeries create or drop one LineSeries2D per sensor id, both in SensorSeries and on
 * ChartSensor's diagram, and show the chart while any series exists. Gather_Tick appends each
 * valid reading of a charted sensor as a point, trimming the oldest once a series passes the
 * configured point limit. InitChartSensor has to run first, since the other methods do nothing
 * without a chart; point and series updates go through DispatcherHelper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using DevExpress.Xpf.Charts;
using Gather;
using Infrastructure.Helpers;
using Infrastructure.ViewModels;
using Infrastructure.Views;
using Module.Sensor.Models;

namespace Module.Sensor.Handlers
{
    public class OrgChartHandler
    {
        /// <summary>
        /// Series per sensor id; its keys decide which sensors Gather_Tick charts, and an empty
        /// dictionary makes every tick return at once.
        /// </summary>
        public Dictionary<int, LineSeries2D> SensorSeries;

        public static OrgChartHandler Instance { get; private set; }

        public ChartControl ChartSensor { get; set; }

        static OrgChartHandler()
        {
            Instance = new OrgChartHandler();
        }

        private OrgChartHandler()
        {
            SensorSeries = new Dictionary<int, LineSeries2D>();
        }


        public void Gather_Tick(object sender, TickEventArgs e)
        {
            if (Instance.SensorSeries.Count == 0)
                return;

            var sensor = (Models.Sensor) e.Target;
            // Timeouts, missing messages and NaN concentrations add no point.
            if (e.IsTimeout || e.ProtocolMessage == null || double.IsNaN(e.ProtocolMessage.Concentration))
                return;

            int sensorId = sensor.SensorId;
            if (!Instance.SensorSeries.ContainsKey(sensorId))
                return;

            // BeginInvoke queues the update without waiting, so the series is looked up again
            // inside, where it may already have been removed.
            DispatcherHelper.DispatcherBeginInvoke(() =>
                                                   {
                                                       if (Instance.SensorSeries.Count == 0)
                                                           return;

                                                       if (Instance.SensorSeries.ContainsKey(sensorId))
                                                       {
                                                           Instance.SensorSeries[sensorId].Points.Add(
                                                               new SeriesPoint(e.ProtocolMessage.MessageTime,
                                                                               e.ProtocolMessage.Concentration));

                                                           // Once a series passes LineSeriesMaxPoints, each new
                                                           // point drops the oldest; with a limit of 100, the
                                                           // 101st point removes the first.
                                                           if (Instance.SensorSeries[sensorId].Points.Count >
                                                               Configuration.Instance.LineSeriesMaxPoints)
                                                               Instance.SensorSeries[sensorId].Points.
                                                                   RemoveAt(0);
                                                       }
                                                   });
        }

        /// <summary>
        /// Resets the chart to half the primary screen width, hidden and without series, and
        /// forgets every tracked sensor.
        /// </summary>
        public void InitChartSensor(ChartControl chart)
        {
            // Only the first chart passed in is kept; later calls reset that same chart and ignore
            // the argument.
            if (ChartSensor == null)
                ChartSensor = chart;

            ChartSensor.Width = SystemParameters.PrimaryScreenWidth * 0.5;
            ChartSensor.Visibility = Visibility.Collapsed;
            ChartSensor.Diagram.Series.Clear();

            SensorSeries.Clear();
        }

        public void AddLineSeries(Models.Sensor sensorVM)
        {
            // The checkbox flag is cleared first and set again only when a series is about to be
            // added.
            sensorVM.IsOrgChartShowChecked = false;

            if (ChartSensor == null || SensorSeries.Keys.Contains(sensorVM.SensorId))
                return;

            // At the limit the user gets a message box and nothing is added.
            if (SensorSeries.Count >= Configuration.Instance.LineSeriesMaxCounts)
            {
                new MessageBoxWindow(new MessageBoxViewModel {MessageBoxText = "一次最多查看5条设备实时曲线，请重新选择！"}).ShowDialog();
                return;
            }

            ChartSensor.Visibility = Visibility.Visible;
            sensorVM.IsOrgChartShowChecked = true;
            DispatcherHelper.DispatcherInvoke(() =>
                                              {
                                                  var lineSeries = new LineSeries2D
                                                                       {
                                                                           DisplayName = sensorVM.SensorName,
                                                                           Uid = sensorVM.ToString(),
                                                                           ArgumentScaleType = ScaleType.DateTime,
                                                                           ArgumentDataMember = "MessageTime",
                                                                           ValueDataMember = "Concentration",
                                                                           CrosshairLabelPattern = " {V}%LEL  {A}  [" + sensorVM.SensorName + "]",
                                                                           MarkerVisible = true
                                                                       };

                                                  // Checked again on the dispatcher thread, because
                                                  // two calls can both pass the earlier check before
                                                  // either adds its series.
                                                  if (SensorSeries.Keys.Contains(sensorVM.SensorId))
                                                      return;

                                                  ChartSensor.Diagram.Series.Add(lineSeries);
                                                  SensorSeries.Add(sensorVM.SensorId, lineSeries);
                                              });
        }

        public void RemoveLineSeries(Models.Sensor sensor)
        {
            if (ChartSensor == null)
                return;

            // Sensors without a series are ignored, and their flag is left as it is.
            if (SensorSeries.ContainsKey(sensor.SensorId))
            {
                sensor.IsOrgChartShowChecked = false;
                DispatcherHelper.DispatcherInvoke(() =>
                                                  {
                                                      ChartSensor.Diagram.Series.Remove(
                                                          SensorSeries[sensor.SensorId]);
                                                      SensorSeries.Remove(sensor.SensorId);

                                                      // Removing the last series hides the chart again.
                                                      if (SensorSeries.Count == 0)
                                                          ChartSensor.Visibility = Visibility.Collapsed;
                                                  });
            }
        }
    }
}
