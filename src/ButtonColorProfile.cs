/*
 * Holds the colour that Button.Awake gives every side binding image.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class ButtonColorProfile : TallowBehaviour
	{
		public Color bindingColor;
	}
}
