/*
 * Byte loading speeds; the default 0 is Regular.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum LoadingSpeed : byte
	{
		Regular,
		Quick,
	}
}
