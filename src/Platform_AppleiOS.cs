/*
 * iOS platform on Platform_CloudOnce, adding three Inspector sprites that are never read in this
 * class.
 */
using UnityEngine;
using static Tallowmere2.ExtensionMethods;

namespace Tallowmere2
{
	public class Platform_AppleiOS : Platform_CloudOnce
	{
		[Header("iOS")]

		public Sprite									sprite_gameCenter;

		public Sprite									sprite_iCloud;

		public Sprite									sprite_disk;
	}
}
