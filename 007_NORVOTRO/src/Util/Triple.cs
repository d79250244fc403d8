/*
 * Holds three values compared field by field, in the order Item1, Item2, Item3, by ordinal
 * comparison of their ToString text. Equals is true when that comparison gives 0.
 */
using System;

namespace NORVOTRO.Util
{
	public class Triple<T, TU, TV> : IComparable, IEquatable<Triple<T, TU, TV>>
    {
        public T Item1 { get; private set; }
        public TU Item2 { get; set; }
		public TV Item3 { get; set; }

		#region Contructors

		public static Triple<T, TU, TV> Create(T t, TU u, TV v)
		{
			var triple = new Triple<T, TU, TV> { Item1 = t, Item2 = u, Item3 = v };
			return triple;
		}
		#endregion

        public int CompareTo(object obj)
        {
            // Only an object of exactly the same runtime type is compared; anything else raises
            // ApplicationException.
            if (obj.GetType() == GetType())
            {
                var vcObj = obj as Triple<T, TU, TV>;
                return (CompareTo(vcObj));
            }
            throw new ApplicationException("Tuple<T,U, V>: CompareTo(Object).  Object is not a Triple<T,U,V>.");
        }

		public int CompareTo(Triple<T, TU, TV> to)
		{
			// Ties fall through to the next item, so ("a","b","c") sorts before ("a","b","d").
			int rc = String.CompareOrdinal(Item1.ToString(), to.Item1.ToString());
			if (rc != 0) return rc;

			rc = String.CompareOrdinal(Item2.ToString(), to.Item2.ToString());

			if (rc == 0)
			{
				rc = String.CompareOrdinal(Item3.ToString(), to.Item3.ToString());
			}

			return rc;
		}

		public bool Equals(Triple<T, TU, TV> x)
		{
			return this.CompareTo(x) == 0;
		}
    }
}
