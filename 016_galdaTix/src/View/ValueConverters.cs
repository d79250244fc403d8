/*
 * Value converters for WPF bindings turn model values into display text: booleans into Yes or No,
 * enum members into their Description text, and collections of symptoms, strings or EKG findings
 * into comma-separated lists. Only the enum converter keeps state, a per-instance cache that lets
 * its ConvertBack map a display text back to an enum member. Every other ConvertBack throws, so
 * those converters suit only bindings that never write back.
 */
namespace galdaTix.View
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Controls;
    using System.Windows.Data;

    using galdaTix.Model;


    /// <summary>
    /// Shows a bool or a non-null nullable bool as Yes or No; a null input yields null, so the
    /// bound element shows nothing.
    /// </summary>
    public class BoolToYesNoConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(
            object         value, 
            Type           target_type, 
            object         parameter, 
            System.Globalization.CultureInfo culture)
        {
            string s = null;
            if (value is bool?)
            {
                bool? b = (bool?)value;
                if (b.HasValue)
                {
                    s = b.Value ? "Yes" : "No";
                }
            }
            else if (value is bool)
            {
                s = (bool)value  ? "Yes" : "No";
            }
            return s;
        }

        public object ConvertBack(
            object       value, 
            Type         target_type, 
            object       parameter, 
            System.Globalization.CultureInfo culture)
        {
            // Throwing here means a binding that pushes edited text back to the source would fail.
            throw  new System.NotImplementedException();
        }

        #endregion // IValueConverter Members
    }

    /// <summary>
    /// Shows an enum member's Description attribute text, falling back to the member name, and maps
    /// that text back to the member.
    /// </summary>
    public class EnumDisplayConverter : IValueConverter
    {
        #region Data
        /// <summary>
        /// Holds both directions in one dictionary: each converted enum value keys its display
        /// text, and each display text keys the enum value, so ConvertBack can find a value only
        /// after this instance has converted it.
        /// </summary>
        private readonly Dictionary<Object, Object> _enumXRef = new Dictionary<object, object>();
        #endregion // Data
        #region IValueConverter Members

        public object Convert(
            Object value, 
            Type targetType, 
            object parameter, 
            System.Globalization.CultureInfo culture)
        {
            // A null value returns the empty string rather than null; any non-null value that is
            // not an enum throws ArgumentException.
            string s = String.Empty;
            if (value != null)
            {
                s = value.ToString();
                if (value is System.Enum)
                {
                    if (_enumXRef.ContainsKey(value))
                    {
                        s = (string)_enumXRef[value];
                    }
                    else
                    {
                        Type type = value.GetType();
                        // GetField with the member name finds the field carrying the attribute;
                        // for a member named Acute with Description "Acute onset" the text becomes
                        // "Acute onset", while a member without the attribute keeps its name.
                        FieldInfo fi = type.GetField(value.ToString());
                        object[] attrs = fi.GetCustomAttributes(
                            typeof(DescriptionAttribute), false);
                        if (attrs.Length != 0)
                        {
                            DescriptionAttribute attr =
                                (DescriptionAttribute)attrs[0];
                            s = attr.Description;
                        }
                        // Add to the cross reference.
                        _enumXRef.Add(value, s);
                        // When two enum values share a display text, the text maps back to the
                        // value converted most recently.
                        _enumXRef[s] = value;
                    }
                }
                else throw
                    new ArgumentException("Can not convert non-Enum type.");
            }
            return s;
        }

        public object ConvertBack(
            Object value, 
            Type targetType, 
            object parameter, 
            System.Globalization.CultureInfo culture)
        {
            // Looks the text up in the cache first, so "Acute onset" returns Acute; text never
            // produced by Convert is parsed as a member name of targetType, and a non-string value
            // passes through unchanged.
            Enum e;
            if (value is String)
            {
                if (_enumXRef.ContainsKey(value))
                {
                    e = (Enum)_enumXRef[value];
                }
                else
                {
                    // Enum.Parse throws ArgumentException when the text is neither cached nor a
                    // member name of targetType.
                    e = (Enum)Enum.Parse(targetType, (string)value);
                }
            }
            else return value;
            return e;
        }

        #endregion // IValueConverter Members
    }
    /// <summary>
    /// Joins each symptom's ToString text with ", "; input that is not an ObservableCollection of
    /// AMISymptom, or is empty, gives null.
    /// </summary>
    public class SymptomsToStringConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(
            object       value, 
            Type         target_type, 
            object       parameter, 
            System.Globalization.CultureInfo culture)
        {
            string s = null;
            ObservableCollection<AMISymptom> symptom_collection = value as ObservableCollection<AMISymptom>;
            if (symptom_collection != null && symptom_collection.Count > 0)
            {
                var list_s = symptom_collection.Select(
                    symptom => symptom.ToString()).ToArray();
                s = String.Join(", ", list_s);
            }
            return s;
        }

        public object ConvertBack(
            object        value, 
            Type          target_type, 
            object        parameter, 
            System.Globalization.CultureInfo culture)
        {
            throw new System.NotImplementedException();
        }

        #endregion // IValueConverter Members
    }
    /// <summary>
    /// Joins plain strings in collection order, so "chest pain" and "nausea" become "chest pain,
    /// nausea"; an empty or other-typed input gives null.
    /// </summary>
    public class StringCollectionToStringConverter : IValueConverter
    {
        #region IValueConverter Members

        public  object Convert(
            object       value, 
            Type         target_type, 
            object       parameter, 
            System.Globalization.CultureInfo culture)
        {
            string s = null;
            ObservableCollection<String> thestringlist = value as ObservableCollection<String>;
            if (thestringlist != null && thestringlist.Count > 0)
            {
                var list_s = thestringlist.ToArray() ;
                s = string.Join(", ", list_s);
            }
            return s;
        }

        public object ConvertBack(
            object        value, 
            Type          target_type, 
            object        parameter, 
            System.Globalization.CultureInfo culture)
        {
            throw new System.NotImplementedException();
        }

        #endregion // IValueConverter Members
    }

    /// <summary>
    /// Joins the Description of each record's EKGFinding, skipping records whose EKGFinding is
    /// null; three records with the middle one null give "A, C", and if every finding is null the
    /// result is an empty string, not null.
    /// </summary>
    public class EKGFindingsToStringConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(
            object       value, 
            Type         target_type, 
            object       parameter, 
            System.Globalization.CultureInfo culture)
        {
            string s = null;
            ObservableCollection<EKGFindingRecord> ekgFinding_collection = value as ObservableCollection<EKGFindingRecord>;
            if (ekgFinding_collection != null && ekgFinding_collection.Count > 0)
            {
                var list_s = ekgFinding_collection.Where(ekgf => ekgf.EKGFinding != null).Select(
                    ekgf => ekgf.EKGFinding.Description).ToArray();

                s = String.Join(", ", list_s);
            }
            return s;
        }

        public object ConvertBack(
            object        value, 
            Type          target_type, 
            object        parameter, 
            System.Globalization.CultureInfo culture)
        {
            throw new System.NotImplementedException();
        }

        #endregion // IValueConverter Members
    }

}
