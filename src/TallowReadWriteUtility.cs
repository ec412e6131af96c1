namespace Tallowmere2
{
	/// <summary>
	/// Constants for structs written to and read from bytes.
	/// </summary>
	public static class TallowReadWriteUtility
	{
		/// <summary>Ends a struct's header-byte stream; no field header uses 255.</summary>
		public const byte HeaderByte_StructEnd = 255;
	}
}
