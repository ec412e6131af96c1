using UnityEngine;

namespace Tallowmere2
{
	// These are powerups that can be locked if the player is playing a fresh save file.
	// This is what the player must do to unlock their ability to obtain a new upgrade.
	// Achievements for each of these exist, so progress towards them will transfer between different saves.
	public enum LockedAreaID : ushort
	{
		/// <summary>
		/// Null at 0 means nothing is locked; values are implicit, so new areas go at the end.
		/// </summary>
		Null,
		Wisp,
		DarkCorruption,
		LovelyHairball,
		Electric,
		SpeedyKitten,
		MasterBeam_Temperament,
		Leaf,
		StormCloud,
		Multishot,
	}
}
