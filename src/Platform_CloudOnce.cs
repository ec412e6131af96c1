/*
 * Platform subclass that only adds one Inspector sprite, alertBoxTitleSprite.
 */
using UnityEngine;

namespace Tallowmere2
{
	public class Platform_CloudOnce : Platform
	{
		[Header("CloudOnce")]

		public Sprite									alertBoxTitleSprite;
	}
}
