/*
 * Supplies XAML with the members of an enum type as value and description pairs, each description
 * coming from EnumDisplayConverter. Lists are built once per type and kept in a static cache
 * shared by all instances, so later uses of the same type return the cached list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Markup;

namespace TorneRex.View
{
    public class EnumListMarkupExtension : MarkupExtension
    {
        public class EnumMember
        {
            public string Description { get; set; }

            public object Value { get; set; }
        }

        private Type _enumType;

        private readonly EnumDisplayConverter _enumDisplayConverter;

        public EnumListMarkupExtension(Type enumType)
        {
            if (enumType == null)
                throw new ArgumentNullException("enumType");

            EnumType = enumType;
          
            _enumDisplayConverter = new EnumDisplayConverter();
        }

        public Type EnumType
        {
            get { return _enumType; }
            private set
            {
                if (_enumType == value)
                    return;

                // A nullable enum type is accepted: validation and value listing use its
                // underlying enum, but the nullable type itself is stored and used as the cache
                // key.
                var enumType = Nullable.GetUnderlyingType(value) ?? value;

                if (enumType.IsEnum == false)
                    throw new ArgumentException("Type must be an Enum.");

                _enumType = value;
            }
        }

        private static Dictionary<Type, IList<EnumMember>> _lists = new Dictionary<Type, IList<EnumMember>>();

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            IList<EnumMember> list = null;
            Type type = this._enumType;
            // The cache is read without a lock; two callers may both build a list for a new type,
            // and only the first to take the lock stores its list while the other still returns
            // its own.
            if (_lists.ContainsKey(type))
            {
                list = _lists[type];
            }
            else
            {
                IEnumerable<object> enumValues = Enum.GetValues(Nullable.GetUnderlyingType(type) ?? type).Cast<object>();

                list = enumValues.Select(enumValue => new EnumMember {Value = enumValue, Description = GetDescription(enumValue) })
                                          .ToList();

                lock (_lists)
                {
                    if (!_lists.ContainsKey(type))
                        _lists.Add(type, list);
                }
                
            }
            return list;
        }

        private string GetDescription(object enumValue)
        {
            return (string)_enumDisplayConverter.Convert(enumValue, null, null, null);
        }
    }
}
