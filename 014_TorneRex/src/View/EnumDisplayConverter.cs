/*
 * Converts enum values to display text for WPF bindings and back again. Convert shows a member's
 * Description attribute, or its name when it has none, and caches the pair both ways in one
 * dictionary. ConvertBack first looks the text up there, and otherwise parses it as a member name
 * of the target type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Data;

namespace TorneRex.View
{
    public class EnumDisplayConverter : IValueConverter
    {
        #region Data
        /// <summary>
        /// Holds value-to-text and text-to-value entries side by side; enum keys and string keys
        /// never collide.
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
            string s = String.Empty;
            // A null value converts to an empty string; any value that is not an enum throws.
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
                        // The first time a value is seen, its field is looked up by name. For
                        // example, a member with the Description "Entered in Error" shows that
                        // text, and the text is then cached so it maps back to the member.
                        Type type = value.GetType();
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
            Enum e;
            if (value is String)
            {
                // Only text that Convert has already produced is found here; otherwise Enum.Parse
                // needs a member name and throws on display text it cannot match.
                if (_enumXRef.ContainsKey(value))
                {
                    e = (Enum)_enumXRef[value];
                }
                else
                {
                    e = (Enum)Enum.Parse(targetType, (string)value);
                }
            }
            else return value;
            return e;
        }

        #endregion // IValueConverter Members
    }
}
