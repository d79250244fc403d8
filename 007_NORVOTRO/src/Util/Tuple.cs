/*
 * Pairs two values, with Item1 settable only through Create, and orders pairs by the ordinal text
 * of Item1, then Item2. Inside NORVOTRO.Util, an unqualified Tuple refers to this class rather
 * than System.Tuple.
 */
using System;

namespace NORVOTRO.Util
{
    public class Tuple<T, TU> : IComparable, IEquatable<Tuple<T, TU>>
    {
        public T Item1 { get; private set; }
        public TU Item2 { get; set; }

        #region Contructors

		public static Tuple<T, TU> Create(T t, TU u)
		{
            var tuple = new Tuple<T, TU>();
			tuple.Item1 = t;
			tuple.Item2 = u;
            return tuple;
		}
        #endregion

        public int CompareTo(object obj)
        {
            if (obj.GetType() == GetType())
            {
                var vcObj = obj as Tuple<T, TU>;
                return (CompareTo(vcObj));
            }
            throw new ApplicationException("Tuple<T,U>: CompareTo(Object).  Object is not a Tuple<T,U>.");
        }

        public int CompareTo(Tuple<T, TU> to)
        {
            int rc = String.CompareOrdinal(Item1.ToString(), to.Item1.ToString());

            if (rc == 0)
            {
                rc = String.CompareOrdinal(Item2.ToString(), to.Item2.ToString());
            }

            return rc;
        }

        /// <summary>
        /// Equality follows CompareTo, so two items with the same ToString text count as equal even
        /// when the objects differ.
        /// </summary>
        public bool Equals(Tuple<T, TU> x)
		{
			return this.CompareTo(x) == 0;
		}

    }
}
