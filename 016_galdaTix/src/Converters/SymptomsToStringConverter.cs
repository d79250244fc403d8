/*
 * Turns a collection of AMISymptom objects into one display string for data binding. It returns
 * null for anything that is not a non-empty ObservableCollection<AMISymptom>, and converting back
 * is not supported.
 */
using System;
using System.Linq;
using System.Windows.Data;
using System.Collections.ObjectModel;
using galdaTix.Model;

namespace galdaTix.Converters
{
    public class SymptomsToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            ObservableCollection<AMISymptom> symptoms = value as ObservableCollection<AMISymptom>;

            if (symptoms != null && symptoms.Count > 0)
            {
                // Each symptom contributes its own text, joined with a comma and space, so
                // symptoms A and B give "A, B".
                string[] selSymptoms = symptoms.Select(s => s.ToString()).ToArray();
                return String.Join(", ", selSymptoms);                
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
