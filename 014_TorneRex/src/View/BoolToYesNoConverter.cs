/*
 * One-way WPF converter showing a boolean as "Yes" or "No". A null value or a non-boolean value
 * yields null, so the bound field shows nothing.
 */
using System;
using System.Windows;
using System.Windows.Data;

using Logger = TorneRex.VueCentric.Logging.Logger;

namespace TorneRex.View
{
    public class BoolToYesNoConverter : IValueConverter
    {
        public object Convert(object value, Type target_type, object parameter, System.Globalization.CultureInfo culture)
        {
            string return_value = null;

            // A boxed bool also matches bool?, so true gives "Yes" and false gives "No" here. A
            // null value fails the type test and falls through to return null.
            if (value is bool?)
            {
                bool? data = (bool?)value;

                if (data != null)
                {
                    return_value = (data.Value) ? "Yes" : "No";
                }
            }
            else if (value is bool)
            {
                bool data = (bool)value;
                return_value = (data) ? "Yes" : "No";
            }

            return return_value;
        }

        public object ConvertBack(object value, Type target_type, object parameter, System.Globalization.CultureInfo culture)
        {
            // Binding back from text is not supported, so the converter only suits one-way
            // bindings.
            throw new NotSupportedException();
        }
    }
}
