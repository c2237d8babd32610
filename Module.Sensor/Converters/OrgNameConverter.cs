/*
 * Binding converter that shows an area id as the name AreaHelper returns for it.
 */
#region Using Directives

using System;
using System.Globalization;
using System.Windows.Data;
using Module.Sensor.Helpers;

#endregion

namespace Module.Sensor.Converters
{
    public class OrgNameConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            // Convert.ToInt32 accepts a number or numeric string; ConvertBack hands the value back
            // unchanged.
            return AreaHelper.GetAreaName(System.Convert.ToInt32(value));
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            return value;
        }
    }
}
