/*
 * Ushort intermission identifiers; Null is 0, InternetConnectionDown 4.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum IntermissionID : ushort
	{
		Null,

		Bathtub,
		CookingPot,
		Guillotine,
		InternetConnectionDown,
	}
}
