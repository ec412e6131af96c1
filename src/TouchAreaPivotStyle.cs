namespace Tallowmere2
{
	/// <summary>
	/// Null is zero, so an unset pivot is distinct from Top.
	/// </summary>
	public enum TouchAreaPivotStyle : byte
	{
		Null,
		/// <summary>
		/// also the most common style
		/// </summary>
		Top,
		/// <summary>
		/// bottom left corner
		/// </summary>
		BottomLeft,
		BottomRight,
	}
}
