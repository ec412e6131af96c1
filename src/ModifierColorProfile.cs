/*
 * Holds three inspector-assigned colors for main text, extra text and bullets.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class ModifierColorProfile : TallowBehaviour
	{
		[Header("Modifier Color Profile")]
		public Color mainTextColor;
		public Color extraTextColor;
		public Color bulletColor;
	}
}
