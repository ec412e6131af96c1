namespace Tallowmere2
{
	/// <summary>
	/// Header bytes shared by the damage readers and writers.
	/// </summary>
	public static class HeaderByte
	{
		/// <summary>Ends a damage blob or damage profile; no field header uses 255.</summary>
		public const byte EndingByte = 255;
	}
}
