namespace Tallowmere2
{
	/// <summary>
	/// Constants shared by the account and enemy level-up readers and writers.
	/// </summary>
	public static class Constant
	{
		/// <summary>Ends a header-byte stream; no field header uses 255.</summary>
		public const byte NetDataReader_End = 255;
	}
}
