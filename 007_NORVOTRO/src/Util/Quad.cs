/*
 * Holds four values whose ordering and equality come from an ordinal comparison of each item's
 * ToString text. Items are compared from Item1 to Item4, and the first difference decides.
 */
using System;

namespace NORVOTRO.Util
{
	public class Quad<T, TU, TV, TW> : IComparable, IEquatable<Quad<T, TU, TV, TW>>
    {
        public T Item1 { get; private set; }
        public TU Item2 { get; set; }
		public TV Item3 { get; set; }
		public TW Item4 { get; set; }

		#region Contructors

		public static Quad<T, TU, TV, TW> Create(T t, TU u, TV v, TW w)
		{
			var quad = new Quad<T, TU, TV, TW> {Item1 = t, Item2 = u, Item3 = v, Item4 = w};
		    return quad;
		}

        /// <summary>
        /// Builds a new Quad holding the same four item values; reference-type items are shared,
        /// not copied.
        /// </summary>
        public Quad<T, TU, TV, TW> Clone()
        {
            return Create(Item1, Item2, Item3, Item4);
        }
        #endregion

        public int CompareTo(object obj)
        {
            if (obj.GetType() == GetType())
            {
                var vcObj = obj as Quad<T, TU, TV, TW>;
                return (CompareTo(vcObj));
            }
            throw new ApplicationException("Quad<T,U,V,W>: CompareTo(Object).  Object is not a Quad<T,U,V,W>.");
		}

		public int CompareTo(Quad<T, TU, TV, TW> to)
		{
			// Comparing text rather than values orders numbers as strings, so "10" sorts before
			// "9" because '1' is less than '9'.
			int rc = String.CompareOrdinal(Item1.ToString(), to.Item1.ToString());
			if (rc != 0) return rc;

			rc = String.CompareOrdinal(Item2.ToString(), to.Item2.ToString());
			if (rc != 0) return rc;
			
			rc = String.CompareOrdinal(Item3.ToString(), to.Item3.ToString());
			
			if (rc == 0)
			{
				rc = String.CompareOrdinal(Item4.ToString(), to.Item4.ToString());
			}

			return rc;
		}

		public bool Equals(Quad<T, TU, TV, TW> x)
		{
			return this.CompareTo(x) == 0;
		}
    }
}
