/*
 * Holds the six colours for an offering popup's border, background, glow, diamonds, title and
 * description.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class OfferingPopupColorProfile : TallowBehaviour
	{
		[Header("Offering Popup Color Profile")]
		public Color borderColor;
		public Color fancyBackgroundColor;
		public Color topGlowColor;
		public Color diamondColor;
		public Color titleColor;
		public Color descriptionColor;
	}
}
