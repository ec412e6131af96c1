using System.Text;

namespace Tallowmere2
{
	/// <summary>
	/// Fresh objects for building text: each call returns a new StringBuilder, so builders can be
	/// nested inside each other's arguments.
	/// </summary>
	public static class New
	{
		public static StringBuilder StringBuilder()
		{
			return new StringBuilder();
		}

		public static StringBuilder StringBuilder(string theString)
		{
			return new StringBuilder(theString);
		}

		/// <summary>Starts with the value's text, e.g. a number: New.StringBuilder(10) holds "10".</summary>
		public static StringBuilder StringBuilder(object value)
		{
			return new StringBuilder().Append(value);
		}
	}
}
