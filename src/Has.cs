using System.Collections;

namespace Tallowmere2
{
	/// <summary>
	/// Null-safe length tests: false for null and for empty.
	/// </summary>
	public static class Has
	{
		public static bool Length(string theString)
		{
			return !string.IsNullOrEmpty(theString);
		}

		public static bool Length(ICollection collection)
		{
			return collection != null && collection.Count > 0;
		}
	}
}
