/*
 * Binding converter that picks a button icon name from a boolean use flag.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Infrastructure.Models;

namespace Module.Sensor.Converters
{
    class UseStateConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            // True shows the disable button's icon and false the enable icon; the value must be a
            // bool.
            return (bool)value ? InfLang.Instance.DisableButton.IconName : InfLang.Instance.EnableButton.IconName;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            CultureInfo culture)
        {
            return value;
        }
    }
}
