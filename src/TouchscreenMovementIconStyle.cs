/*
 * Describes one touchscreen movement icon style: a byte index, a localised name, and solid, glow
 * and shadow sprites.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class TouchscreenMovementIconStyle : TallowBehaviour
	{
		[Header( "TouchscreenMovementIconStyle" )]
		
		public byte index;
		
		public LanguageString languageString_name;
		
		public Sprite sprite_solid;
		public Sprite sprite_glow;
		public Sprite sprite_shadow;
	}
}
