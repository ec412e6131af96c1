using UnityEngine;

namespace Tallowmere2
{
	/// <summary>
	/// Centered is 0 and is the default.
	/// </summary>
	public enum InputPromptTextAlignment : byte
	{
		Centered, 
		Left, // Aligned to the left glyph's left border.
	}
}
