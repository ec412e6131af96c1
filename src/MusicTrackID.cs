/*
 * Ushort music track identifiers in two blocks: music tracks from Title at 1 to Sanctuary at 8,
 * and ambience from 1000.
 */
using UnityEngine;

namespace Tallowmere2
{
	public enum MusicTrackID : ushort
	{
		Null,

		Title = 1,
		TallowmereKeep,
		GameOverSadHarp,
		BlueDistrict,
		FireGrotto,
		Sewers,
		Graveyard,
		Sanctuary,

		Ambience_AbandonedHall = 1000,
		/// <summary>
		/// Follows Ambience_AbandonedHall at 1000, so this is 1001; WarehouseHorror is 1008.
		/// </summary>
		AloneInTheDark,
		Demonic,
		HauntedChurch,
		HauntedCorridor,
		Horror,
		HospitalHorror,
		InTheVents,
		WarehouseHorror,
	}
}
