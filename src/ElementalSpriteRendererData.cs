/*
 * A serializable bundle of one target SpriteRenderer plus a sprite and a color for each of five
 * elements: physical, fire, arcane, poison and lightning.
 */
using System;
using UnityEngine;

namespace Tallowmere2
{
	[Serializable]
	public struct ElementalSpriteRendererData
	{
		public SpriteRenderer spriteRenderer;

		public Sprite physicalSprite;
		public Color physicalColor;

		public Sprite fireSprite;
		public Color fireColor;

		public Sprite arcaneSprite;
		public Color arcaneColor;

		public Sprite poisonSprite;
		public Color poisonColor;

		public Sprite lightningSprite;
		public Color lightningColor;
	}
}
