using UnityEngine;

namespace Tallowmere2
{
	/// <summary>
	/// Inherit is 0, so an unset flag takes the parent's mode by default.
	/// </summary>
	public enum ForceBool : byte
	{
		Inherit, // Not a bool flag; use the mode of whatever parent structure owns the flag.
		ForceTrue, // Flag should be true.
		ForceFalse, // Flag should be false.
	}
}
