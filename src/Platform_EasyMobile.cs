/*
 * Platform subclass that only adds one Inspector sprite, alertBoxTitleSprite.
 */
using UnityEngine;
using static Tallowmere2.ExtensionMethods;

namespace Tallowmere2
{
	public class Platform_EasyMobile : Platform
	{
		[Header("Easy Mobile")]

		public Sprite									alertBoxTitleSprite;
	}
}
