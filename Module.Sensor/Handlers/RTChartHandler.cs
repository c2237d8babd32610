/*
 * Shows live concentration curves on one DevExpress chart, with one LineSeries2D per sensor stored
 * in SensorSeries by SensorId. InitChartSensor must run first: it attaches the chart, collapses
 * it, and clears both the diagram and the dictionary. AddLineSeries and RemoveLineSeries keep the
 * diagram's series and the dictionary in step on the dispatcher. They also toggle the chart's
 * visibility and the sensor's IsRTChartShowChecked flag. Gather_Tick appends each valid reading to
 * its sensor's series and drops the oldest point once the configured limit is passed.
 */
using System;
using System.Collections.Generic;
using Infrastructure.Helpers;
using Gather;
using DevExpress.Xpf.Charts;
using System.Linq;
using Infrastructure.Views;
using Infrastructure.ViewModels;
using Module.Sensor.Models;


namespace Module.Sensor.Handlers
{
    public class RTChartHandler
    {

        //存储key：SensorModel.SensorId,value：对应的线条
        public Dictionary<int, LineSeries2D> SensorSeries;
        public static RTChartHandler Instance { get; private set; }

        static RTChartHandler()
        {
            Instance = new RTChartHandler();
        }
        private RTChartHandler()
        {
            SensorSeries = new Dictionary<int, LineSeries2D>();
        }
        public void Gather_Tick(object sender, TickEventArgs e)
        {
            // Returns early when no curve is shown, so readings queue no dispatcher work.
            if (Instance.SensorSeries.Count == 0)
            {
                return;
            }
            // A direct cast, so a Target that is not a Sensor throws here.
            Models.Sensor sensor = (Models.Sensor)e.Target;

            // Skips timeouts, missing messages and NaN concentrations, so gaps add no points.
            if (!e.IsTimeout && e.ProtocolMessage != null && !Double.IsNaN(e.ProtocolMessage.Concentration))
            {
                //这个lambda表达式外部的变量一定要赋局部变量。
                int sensorId = sensor.SensorId;
                if (Instance.SensorSeries.ContainsKey(sensorId))
                {
                    // The delegate is queued and runs later, so the series may be gone by then,
                    // hence the repeated checks inside.
                    DispatcherHelper.DispatcherBeginInvoke(() =>
                        {
                            if (Instance.SensorSeries.Count == 0)
                            {
                                return;
                            }
                            if (Instance.SensorSeries.ContainsKey(sensorId))
                            {
                                Instance.SensorSeries[sensorId].Points.Add(new SeriesPoint(e.ProtocolMessage.MessageTime, e.ProtocolMessage.Concentration));
                                //防止点数量无限增加
                                if (Instance.SensorSeries[sensorId].Points.Count > Configuration.Instance.LineSeriesMaxPoints)
                                {
                                    // Drops one point per added point. With a limit of 100, the
                                    // 101st point pushes the count to 101 and the oldest point is
                                    // removed, leaving 100.
                                    Instance.SensorSeries[sensorId].Points.RemoveAt(0);
                                }
                            }
                        });
                }
            }
        }

        private ChartControl chartSensor;
        public ChartControl ChartSensor
        {
            get
            {
                return chartSensor;
            }
            set
            {
                chartSensor = value;
            }
        }

        public void InitChartSensor(ChartControl chart)
        {
            // Only the first chart passed in is kept, but the kept chart is still resized,
            // collapsed and cleared on every call.
            if (ChartSensor == null)
            {
                ChartSensor = chart;
            }
            // Half the primary screen height.
            this.ChartSensor.Height = System.Windows.SystemParameters.PrimaryScreenHeight * 0.5;
            this.ChartSensor.Visibility = System.Windows.Visibility.Collapsed;
            ChartSensor.Diagram.Series.Clear();
            SensorSeries.Clear();
        }
        public void AddLineSeries(Models.Sensor sensorVM)
        {
            if (ChartSensor == null)
            {
                return;
            }

            // A sensor that already has a curve is ignored.
            if (SensorSeries.Keys.Contains(sensorVM.SensorId))
            {
                return;
            }

            // The cap on curves comes from Configuration.Instance.LineSeriesMaxCounts.
            if (SensorSeries.Count >= Configuration.Instance.LineSeriesMaxCounts)
            {
                //最多显示5条设备的曲线
                MessageBoxWindow window = new MessageBoxWindow(new MessageBoxViewModel()
                {
                    MessageBoxText = "一次最多查看5条设备实时曲线，请重新选择！",
                });
                window.ShowDialog();
                return;
            }
            // The chart is shown and the sensor is marked checked before the series is added.
            this.ChartSensor.Visibility = System.Windows.Visibility.Visible;
            sensorVM.IsRTChartShowChecked = true;
            DispatcherHelper.DispatcherInvoke(() =>
                {
                    LineSeries2D newSeries = new LineSeries2D
                    {
                        DisplayName = sensorVM.SensorName,
                        Uid = sensorVM.ToString(),
                        ArgumentScaleType = ScaleType.DateTime,
                        ArgumentDataMember = "MessageTime",
                        ValueDataMember = "Concentration",
                        CrosshairLabelPattern = " {V}%LEL  {A}  [" + sensorVM.SensorName + "]",
                        MarkerVisible = true,
                    };
                    // Checked again inside the delegate so a series added after the outer check is
                    // not added twice; Dictionary.Add would throw on a duplicate key.
                    if (SensorSeries.Keys.Contains(sensorVM.SensorId))
                    {
                        return;
                    }
                    this.ChartSensor.Diagram.Series.Add(newSeries);
                    SensorSeries.Add(sensorVM.SensorId, newSeries);
                });
        }
        public void RemoveLineSeries(Models.Sensor sensor)
        {
            if (ChartSensor == null)
            {
                return;
            }

            if (SensorSeries.ContainsKey(sensor.SensorId))
            {
                sensor.IsRTChartShowChecked = false;
                DispatcherHelper.DispatcherInvoke(() =>
                    {
                        // Removes the series from the diagram and the dictionary together so both
                        // stay in step.
                        ChartSensor.Diagram.Series.Remove(SensorSeries[sensor.SensorId]);
                        SensorSeries.Remove(sensor.SensorId);

                        if (SensorSeries.Count == 0)
                        {
                            // Hides the chart once the last curve is removed.
                            this.ChartSensor.Visibility = System.Windows.Visibility.Collapsed;
                        }
                    });
            }
        }
    }
}
