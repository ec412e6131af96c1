using UnityEngine;

namespace Tallowmere2
{
	// each structs will have a link to the actual runtime fadable sprite renderer after this class is instantiated
	public struct FadableSpriteRenderer
	{
		public SpriteRenderer spriteRenderer;
		public Color origColor;
		public Color nullColor;

		/// <summary>
		/// The renderer's current colour is saved as the colour to restore, and a fully transparent
		/// copy of it is the fade target.
		/// </summary>
		public FadableSpriteRenderer(SpriteRenderer newSpriteRenderer)
		{	
			spriteRenderer			= newSpriteRenderer;
			origColor				= spriteRenderer.color;
			nullColor				= origColor;
			nullColor.a				= 0f;
		}
		
		/// <summary>
		/// A percentage of 0 gives the original colour and 1 gives fully transparent; values in
		/// between lerp the alpha.
		/// </summary>
		public void UpdateColor(float percentage)
		{
			spriteRenderer.color	= Color.Lerp(origColor, nullColor, percentage);
		}
		
		public void RestoreOrigColor() { spriteRenderer.color = origColor; }
	}
}
