namespace galdaTix.Util {
    using System;
    using System.Collections.Generic;
    
    
    public static class EnumHelpers
    {
        // Cache to contain the lists of enumeration values 
        private static readonly Dictionary<Type, object> Lists = new Dictionary<Type, object>();

        public static IList<T> GetEnumList<T>()
        {
            
            // For a type that is not an enumeration, Enum.GetValues throws ArgumentException.
            var enumType = typeof(T);
            // If we already have a list of the values, return from cache 
            if (Lists.ContainsKey(enumType)) { return (IList<T>)Lists[enumType]; }
            // Create a list to contain the enumeration's values 
            var valueList = new List<T>();
            foreach (var enumValue in Enum.GetValues(enumType))
            {
                valueList.Add((T)enumValue);
            }
            // Save the list in the cache 
            lock (Lists)
            {
                // Checked again inside the lock because another thread may have added the type
                // meanwhile; that caller then gets its own list while later calls get the cached
                // one.
                if (!Lists.ContainsKey(enumType)) { Lists.Add(enumType, valueList); }
            }
            return valueList;
        }
    }
}
