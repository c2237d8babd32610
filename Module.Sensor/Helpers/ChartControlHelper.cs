/*
 * Draws a sensor's two alarm thresholds on a chart's Y axis as constant lines: WarnLow in orange
 * and WarnHigh in red. Each label uses a BasicSensorStates name read by position (entries 2 and
 * 3), followed by the value and unit.
 */
using DevExpress.Xpf.Charts;
using System.Windows.Media;
using Module.Sensor.Models;

namespace Module.Sensor.Helpers
{
    public class ChartControlHelper
    {
        /// <summary>
        /// 初始化ChartControl图元编辑器
        /// </summary>
        public static void InitChartCtrl(Models.Sensor sensorInfo, ChartControl chart)
        {
            if (chart != null)
            {
                //警报门限和下限门限的线条
                Axis2D yAxis = ((XYDiagram2D)chart.Diagram).AxisY;
                // Clears old lines first so repeat calls replace the thresholds instead of adding
                // more.
                yAxis.ConstantLinesBehind.Clear();

                // With WarnLow 20 and GasUnit "%LEL", the label is the state name followed by
                // "(20%LEL)".
                ConstantLine warnLow = new ConstantLine(sensorInfo.WarnLow, string.Format("{0}({1}{2})",
                               SensorMediator.Instance.BasicSensorStates[2].StateName, sensorInfo.WarnLow, sensorInfo.GasUnit));
                warnLow.Brush = new SolidColorBrush(Colors.Orange);
                warnLow.Title.Foreground = new SolidColorBrush(Colors.Orange);

                ConstantLine warnHigh = new ConstantLine(sensorInfo.WarnHigh, string.Format("{0}({1}{2})",
                    SensorMediator.Instance.BasicSensorStates[3].StateName, sensorInfo.WarnHigh, sensorInfo.GasUnit));
                warnHigh.Brush = new SolidColorBrush(Colors.Red);
                warnHigh.Title.Foreground = new SolidColorBrush(Colors.Red);
                yAxis.ConstantLinesBehind.AddRange(new ConstantLine[] { warnLow, warnHigh });
            }
        }
    }
}
