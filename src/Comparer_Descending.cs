/*
 * Reverses default ordering by comparing y to x, so sorts run descending.
 */
using System.Collections.Generic;

namespace Tallowmere2
{
	public class Comparer_Descending<T> : IComparer<T>
	{
		public int Compare(T x, T y)
		{
			int compareResult = Comparer<T>.Default.Compare(y, x);
			return compareResult;
		}
	}
}
