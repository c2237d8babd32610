/*
 * Binding converter that turns a numeric connection-type value into a TransmissionMode.
 */
#region Using Directives

using System;
using System.Globalization;
using System.Windows.Data;
using Transmission;

#endregion

namespace Module.Sensor.Converters
{
    public class ConnectTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            // The value's text is parsed, so 0 or "0" gives Serial and any other integer, such as
            // 1, gives TCP.
            return int.Parse(value.ToString()) == 0 ? TransmissionMode.Serial : TransmissionMode.TCP;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            return value;
        }
    }
}
