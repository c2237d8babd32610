/*
 * Binding converter that turns a numeric sensor state into what SensorHelper.GetSensorState
 * returns for it.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Module.Sensor.Helpers;

namespace Module.Sensor.Converters
{
    public class SensorStateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            // The value is turned into text and parsed, so it must read as an integer.
            return SensorHelper.GetSensorState(int.Parse(value.ToString()));
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            return value;
        }
    }
}
