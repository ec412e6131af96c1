using System.Text;
using UnityEngine;

namespace Tallowmere2
{
	// A more modern version of this might use DateTime or similar, but this suffices for now
	[System.Serializable]
	public class Date
	{
		[Header("Date")]
		[Range(2017f, 2020f)] public ushort year;
		public Month month;
		[Range(1f, 31f)] public byte day;

		/// <summary>
		/// Formats as day, month, year, for example "5 March, 2018".
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = New.StringBuilder((ushort)day);
			sb.Add(" ").Add(month).Add(", ").Add(year.ToString());
			return sb.ToString();
		}
	}
}
