namespace Tallowmere2
{
	/// <summary>
	/// Header bytes of client data.
	/// </summary>
	public static class DataWrapper_Client
	{
		/// <summary>A header with no payload: readers skip it. Field headers start at 1 and 255 ends a stream.</summary>
		public const byte HeaderByte_Null = 0;
	}
}
