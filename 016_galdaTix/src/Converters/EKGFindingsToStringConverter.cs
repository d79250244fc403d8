/*
 * Turns a bound collection of EKG finding records into one comma-separated string of their finding
 * descriptions for display, and supports only that direction.
 */
using System;
using System.Linq;
using System.Windows.Data;

using System.Collections.ObjectModel;
using System.Globalization;
using galdaTix.Model;

namespace galdaTix.Converters
{
    public class EKGFindingsToStringConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string ekgfs = null;
            ObservableCollection<EKGFindingRecord> findings = value as ObservableCollection<EKGFindingRecord>;
            // Anything other than a non-empty ObservableCollection of EKGFindingRecord, including
            // null, yields null rather than an empty string.
            if ((findings != null) && (findings.Count > 0))
            {
                // Records with no EKGFinding are skipped. For example, records with descriptions
                // "A" and "B" plus one record with no finding give "A, B".
                var findingsArray = findings
                    .Where(ekgf => ekgf.EKGFinding != null)
                    .Select(ekgf => ekgf.EKGFinding.Description)
                    .ToArray();

                ekgfs = string.Join(", ", findingsArray);
            }
            return ekgfs;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion IValueConverter Members
    }
}
