/*
 * Formats an ObservableCollection of strings as one comma-separated string for display, converting
 * in one direction only.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace TorneRex.View
{
    public class StringCollectionToStringConverter : IValueConverter
    {
        public object Convert(object value, Type target_type, object parameter, CultureInfo culture)
        {
            string convertedString = null;
            var collection = value as ObservableCollection<string>;
            // Any other value type, null or an empty collection gives null; for example, items a
            // and b give "a, b".
            if (collection != null && collection.Count > 0)
            {
                var items = collection.ToArray();
                convertedString = string.Join(", ", items);
            }
            return convertedString;
        }

        public object ConvertBack(object value, Type target_type, object parameter, CultureInfo culture)
        {
            // Converting back always throws, so bindings using this converter need to be one-way.
            throw new NotSupportedException();
        }
    }
}
