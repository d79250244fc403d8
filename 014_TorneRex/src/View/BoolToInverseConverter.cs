/*
 * Inverts a bool for WPF bindings: true becomes false and false becomes true, while null or any
 * non-bool value yields null. ConvertBack throws, so it only supports one-way bindings.
 */
using System;
using System.Windows.Data;

namespace TorneRex.View
{
    public class BoolToInverseConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool? b = value as bool?;

            bool? ret = null;

            if (b.HasValue)
            {
                ret = !b;
            }

            return ret;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
