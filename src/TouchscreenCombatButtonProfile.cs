/*
 * Keeps one TouchscreenCombatButton reference, named origCombatButton.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class TouchscreenCombatButtonProfile : TallowBehaviour
	{
		[Header( "Touchscreen Combat Button Profile" )]

		public TouchscreenCombatButton origCombatButton;
	}
}
