/*
 * Converts a bound value to Visibility one way only: text that parses to a nonzero int gives
 * Visible, while "0" or non-numeric text such as "abc" gives Collapsed; ConvertBack throws.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace NORVOTRO.Util
{
    public class HideAListBox : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value.ToString().ToIntDef(0) == 0 ? Visibility.Collapsed : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
