/*
 * Contract letting callers ask which of two kinds an awardable item is.
 */
using UnityEngine;

namespace Tallowmere2
{
	public interface IAwardableItem
	{
		bool IsMonoBehaviour { get; }
		bool IsBasicClass { get; }
	}
}
