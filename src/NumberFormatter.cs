using System.Globalization;

namespace Tallowmere2
{
	/// <summary>
	/// Whole numbers with thousands separators, e.g. 1234567 gives "1,234,567".
	/// </summary>
	public static class NumberFormatter
	{
		public static string FormatNumber(long number)
		{
			return number.ToString("#,0", CultureInfo.InvariantCulture);
		}
	}
}
