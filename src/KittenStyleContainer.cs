/*
 * Holds one kitten style's appearance data. When its style is chosen, Kitten calls it to swap
 * renderer sprites and to shift the kitten's body origin.
 */
using UnityEngine;

namespace Tallowmere2
{
public class KittenStyleContainer : TallowBehaviour
{
	[Header("Kitten Style Container")]
	public	KittenStyle		style;
	[Header("Custom Sprites")]
	public	bool			usesCustomSprites;
	public	Sprite			headSprite;
	public	Sprite			eyeSprite;
	public	Sprite			bodySprite;
	public	Sprite			tailSprite;
	[Header("Glow")]
	public	bool			usesGlow;
	public	Color			glowColor;
	[Header("Offsets")]
	public	float			verticalOffset;
		
	// -- SETUP
	
	public void ApplySpritesToRenderers(Kitten kitten)
	{
		// Only sprites that are assigned replace the kitten's current ones. Unassigned slots keep
		// whatever sprite the renderer already has.
		if (usesCustomSprites)
		{
			if (headSprite) 	kitten.headRenderer.sprite = headSprite;
			if (eyeSprite) 		kitten.eyeRenderer.sprite = eyeSprite;
			if (bodySprite) 	kitten.bodyRenderer.sprite = bodySprite;
			if (tailSprite) 	kitten.tailRenderer.sprite = tailSprite;
		}
	}

	public void ApplyOffsets(Kitten kitten)
	{
		// The shift is added to the current position, so each call moves creatureBodyZero by
		// another verticalOffset. A zero offset skips the write entirely.
		if (verticalOffset != 0)
		{
			Vector2 position = kitten.creatureBodyZero.position;
			kitten.creatureBodyZero.position = position.Plus(0, verticalOffset);
		}
	}
}
}
