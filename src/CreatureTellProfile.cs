/*
 * Holds the eye and glow colours that CreatureTell fades towards.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class CreatureTellProfile : TallowBehaviour
	{
		[Header("Creature Tell Profile")]
		public Color eyeColor;
		public Color glowColor;
	}
}
